/*
 * Runs the built IWR.dll as a separate dotnet process in a temp folder holding input.xml, then
 * checks its exit code, its standard output and the files it leaves. MakeFolder writes input.xml,
 * naming the input file, the status folder, the output clean.tif and a page selection, and creates
 * the status folder. The tests cover a cleanup job that copies the input unchanged, a missing
 * input that prints a runtime error and exits non-zero, an empty or malformed page selection being
 * dropped, and, by reflection into IWR.Program, a Done event for another job's ID being ignored.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Xunit;

namespace Galtarix.OmniPageCSDK.Tests.OCRServer
{
	// IWR started in a folder holding input.xml, as the README starts it
	public class IWRTests
	{
		private static string MakeFolder(string inputFile, string selectedPages, string statusFolder = "status")
		{
			// Each call makes a fresh, uniquely named folder; the tests do not delete it.
			string dir = Directory.CreateTempSubdirectory("iwr").FullName;
			Directory.CreateDirectory(Path.Combine(dir, statusFolder));
			new XElement("ArgsString", new XElement("input",
				new XElement("InputFilePath", inputFile),
				new XElement("StatusFolderPath", statusFolder),
				new XElement("OutputFilePath", "clean.tif"),
				new XElement("SelectedPages", selectedPages))).Save(Path.Combine(dir, "input.xml"));
			return dir;
		}

		private static (int exit, string output) RunIWR(string dir)
		{
			// The dotnet host runs IWR.dll from the test output directory. WorkingDirectory lets
			// IWR find input.xml and resolve the relative paths inside it.
			ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "IWR.dll"))
			{
				WorkingDirectory = dir,
				RedirectStandardOutput = true
			};
			using Process process = Process.Start(start);
			// Reading standard output to its end before WaitForExit keeps the child from blocking
			// on a full output pipe.
			string output = process.StandardOutput.ReadToEnd();
			// The 60-second limit makes a hung IWR fail the test instead of stalling the run.
			Assert.True(process.WaitForExit(60000));
			return (process.ExitCode, output);
		}

		// a Windows-style status folder (backslashes) must reach the job's JSON argument escaped
		[Theory]
		[InlineData("status")]
		[InlineData(@"scans\status")]
		public void ImageCleanup_WritesOutputAndResponse_AndReportsDone(string statusFolder)
		{
			string dir = MakeFolder("scan.tif", "<2:3>", statusFolder);
			// Byte i is i * 7 cast to byte, so values wrap modulo 256 across 3000 bytes; the
			// output must match byte for byte.
			byte[] image = Enumerable.Range(0, 3000).Select(i => (byte)(i * 7)).ToArray();
			File.WriteAllBytes(Path.Combine(dir, "scan.tif"), image);

			(int exit, string output) = RunIWR(dir);

			Assert.Equal(0, exit);
			Assert.Equal(image, File.ReadAllBytes(Path.Combine(dir, "clean.tif")));
			// Exactly one response file must appear in the status folder, and its name without
			// extension is the job ID.
			string response = Assert.Single(Directory.GetFiles(Path.Combine(dir, statusFolder)));
			Assert.Equal("clean.tif", (string)XDocument.Load(response).Descendants("Output").Single().Attribute("file"));
			string id = Path.GetFileNameWithoutExtension(response);
			Assert.Contains("Event Done: " + id, output);
			// The printed path joins the status folder and the file name with a forward slash,
			// even when the folder is written with a backslash.
			Assert.Contains(statusFolder + "/" + id + ".xml", output);
			XElement input = XDocument.Load(Path.Combine(dir, "input.xml")).Root.Element("input");
			// "<2:3>" is rewritten into Page elements with values 2, 3 and 4, and the
			// SelectedPages element is removed.
			Assert.Equal(new[] { "2", "3", "4" }, input.Element("Pages").Elements("Page").Select(p => (string)p.Attribute("value")));
			Assert.Null(input.Element("SelectedPages"));
		}

		[Fact]
		public void MissingInputFile_PrintsRuntimeError_AndExitsNonZero()
		{
			string dir = MakeFolder("missing.tif", "<1:1>");

			(int exit, string output) = RunIWR(dir);

			Assert.NotEqual(0, exit);
			// The error line prints job 0 followed by the HResult as a signed decimal.
			Assert.Contains("Job: 0. " + unchecked((int)0x80070002), output);
			// The runtime error is printed as tab-indented lines: message, then operation, then
			// file.
			Assert.Contains("\tNo such file or directory\n\tLoad\n\tmissing.tif", output);
			Assert.False(File.Exists(Path.Combine(dir, "clean.tif")));
		}

		[Theory]
		[InlineData("")]
		[InlineData("<a:b>")]
		public void EmptyOrMalformedSelectedPages_LeavesOtherNodes_AndJobRuns(string selectedPages)
		{
			string dir = MakeFolder("scan.tif", selectedPages);
			File.WriteAllText(Path.Combine(dir, "scan.tif"), "image");

			(int exit, string output) = RunIWR(dir);

			Assert.Equal(0, exit);
			XElement input = XDocument.Load(Path.Combine(dir, "input.xml")).Root.Element("input");
			// Only the three path elements remain: SelectedPages is removed and no Pages element
			// is added.
			Assert.Equal(new[] { "InputFilePath", "StatusFolderPath", "OutputFilePath" }, input.Elements().Select(e => e.Name.LocalName));
			Assert.Equal(new[] { "scan.tif", "status", "clean.tif" }, input.Elements().Select(e => e.Value));
			Assert.Equal("image", File.ReadAllText(Path.Combine(dir, "clean.tif")));
		}

		[Fact]
		public void DoneForAnotherJobsID_IsIgnored()
		{
			// Passing true makes GetType throw if the IWR assembly or type cannot be loaded.
			Type program = Type.GetType("IWR.Program, IWR", true);
			// The private static ID is set so the handler has a job of its own to compare against.
			program.GetField("ID", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, "this job");
			// The call carries a non-matching ID and a runtime error of 5, so neither the error
			// nor the signal may be taken up.
			program.GetMethod("OCRService_Done", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null,
				new object[] { "another job", 0, new int[] { 0 }, new int[][] { new int[] { 5 } }, null, new string[] { "r.xml" } });

			Assert.Equal(0, program.GetField("Err", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
			// WaitOne(0) returns at once; false means the done semaphore was not released.
			Assert.False(((Semaphore)program.GetField("done", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).WaitOne(0));
		}
	}
}
