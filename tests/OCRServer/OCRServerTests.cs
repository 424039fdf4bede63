/*
 * Runs ImageCleanup jobs through in-process OCRServer instances. Job builds the XML, naming input,
 * output and response files. Done stores the OnDone arguments and the thread they arrived on, then
 * sets an event the test waits on for up to 30 seconds. The tests check that each server raises
 * Done only for its own subscribers, that a removed handler is not called, that WorkingDirectory
 * and Log take effect on relative paths and the log file, and that SetLicense throws.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Xml.Linq;
using Xunit;

namespace Galtarix.OmniPageCSDK.Tests.OCRServer
{
	// the OCR server's jobs through 007's OCRServer
	public class OCRServerTests
	{
		private static string Job(string id, string input, string output, string response) =>
			new XElement("Job", new XAttribute("id", id), new XElement("JobItem", new XAttribute("type", "ImageCleanup"),
				new XElement("Input", input), new XElement("Output", output),
				new XElement("OutputXML", new XAttribute("value", response)))).ToString();

		private class Done
		{
			/// <summary>
			/// A manual-reset event stays set, so a Wait that starts after the handler has run
			/// still returns true.
			/// </summary>
			public readonly ManualResetEventSlim Raised = new ManualResetEventSlim();
			public string ID;
			public int Thread;
			public string[] ResponseXMLFiles;

			public void Handler(string ID, int StartError, int[] StartErrors, int[][] RuntimeErrors,
				string[][,] RuntimeErrorDescriptions, string[] ResponseXMLFiles)
			{
				this.ID = ID;
				this.ResponseXMLFiles = ResponseXMLFiles;
				Thread = Environment.CurrentManagedThreadId;
				Raised.Set();
			}
		}

		[Fact]
		public void Run_RaisesDoneWithItsID_OnTheServersThread_OnEachServer()
		{
			string dir = Directory.CreateTempSubdirectory("ocr").FullName;
			File.WriteAllText(Path.Combine(dir, "in.tif"), "pixels");
			using var first = new Galtarix.OmniPageCSDK.IproPlus.OCRServer.OCRServer();
			using var second = new Galtarix.OmniPageCSDK.IproPlus.OCRServer.OCRServer();
			Done done1 = new Done(), done2 = new Done(), removed = new Done();
			first.OnDone += done1.Handler;
			second.OnDone += done2.Handler;
			// This handler is added and then removed again, so it must never run.
			second.OnDone += removed.Handler;
			second.OnDone -= removed.Handler;

			first.Run(Job("A", Path.Combine(dir, "in.tif"), Path.Combine(dir, "a.tif"), Path.Combine(dir, "a.xml")), "A");
			second.Run(Job("B", Path.Combine(dir, "in.tif"), Path.Combine(dir, "b.tif"), Path.Combine(dir, "b.xml")), "B");

			// && short-circuits: if the first wait times out, the second is not attempted and the
			// assertion fails.
			Assert.True(done1.Raised.Wait(30000) && done2.Raised.Wait(30000));
			Assert.Equal(("A", "B"), (done1.ID, done2.ID));
			// Done must arrive on a thread other than the one that called Run.
			Assert.NotEqual(Environment.CurrentManagedThreadId, done1.Thread);
			Assert.Equal(new[] { Path.Combine(dir, "b.xml") }, done2.ResponseXMLFiles);
			Assert.Equal("pixels", File.ReadAllText(Path.Combine(dir, "b.tif")));
			Assert.False(removed.Raised.IsSet);
		}

		[Fact]
		public void Settings_ReachTheServer_AndSetLicenseIsRefused()
		{
			string dir = Directory.CreateTempSubdirectory("ocr").FullName;
			File.WriteAllText(Path.Combine(dir, "in.tif"), "pixels");
			using var server = new Galtarix.OmniPageCSDK.IproPlus.OCRServer.OCRServer();
			Done done = new Done();
			server.OnDone += done.Handler;

			// ProcessID equals the test's own process ID, so the server runs in-process.
			Assert.Equal(Environment.ProcessId, server.ProcessID);
			server.TimeOut = 60;
			server.CPUUsage = 50;
			server.PriorityClass = 32;
			server.Ping(true);
			// WorkingDirectory is set before Run, so the relative input, output and response paths
			// in job C resolve inside dir.
			server.WorkingDirectory = dir;
			server.Log = true;
			server.Run(Job("C", "in.tif", "out.tif", "c.xml"), "C");

			Assert.True(done.Raised.Wait(30000));
			Assert.Equal("pixels", File.ReadAllText(Path.Combine(dir, "out.tif")));
			Assert.True(File.Exists(Path.Combine(dir, "c.xml")));
			// With Log on, OCRServer.log starts with the job ID followed by a tab.
			Assert.StartsWith("C\t", File.ReadAllText(Path.Combine(dir, "OCRServer.log")));
			COMException refused = Assert.Throws<COMException>(() => server.SetLicense("licence.lcxz", "KEY-1234"));
			Assert.Equal(unchecked((int)0x80041001), refused.HResult);
		}
	}
}
