/*
 * Integration tests that drive external programs. soffice builds .odt inputs from text. mono runs
 * ConvertToPDFHost.exe on a job XML, with the LibreOffice install path read from a registry kept
 * in a folder. pdftotext reads back the PDF. A further test loads the host's ConvertToPDF.dll and
 * checks its Design enums through their type converters. Each test object gets its own temporary
 * folder, which Dispose deletes.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Xunit;

namespace Galtarix.OmniPageCSDK.Tests.ConvertToPDF
{
    // PDF-1 through the host's part (examples/ConvertToPDFHost) under Mono, with Debian's LibreOffice behind stubs/uno;
    // PDF-2 on the Design enums of the net48 ConvertToPDF assembly, loaded here
    public class ConvertToPDFTests : IDisposable
    {
        /// <summary>
        /// FindRoot walks up parent folders from the test binaries until it finds the one holding
        /// the solution file.
        /// </summary>
        static readonly string Root = FindRoot(AppContext.BaseDirectory);
        /// <summary>
        /// Picks the build configuration from the test's own path. For example, a base directory of
        /// …/bin/Debug/net8.0/ is trimmed, its parent is …/bin/Debug, and GetFileName gives
        /// "Debug", so the host is looked for in examples/ConvertToPDFHost/bin/Debug/net48.
        /// </summary>
        static readonly string HostDir = Path.Combine(Root, "examples", "ConvertToPDFHost", "bin", Path.GetFileName(Path.GetDirectoryName(AppContext.BaseDirectory.TrimEnd('/'))), "net48");
        readonly string dir = Directory.CreateTempSubdirectory("cvpdf").FullName;

        static string FindRoot(string path) => File.Exists(Path.Combine(path, "GaltarixOmniPageCSDK.sln")) ? path : FindRoot(Path.GetDirectoryName(path.TrimEnd('/')));

        public void Dispose() => Directory.Delete(dir, true);

        /// <summary>
        /// stdout is read to the end before WaitForExit, so a child that fills the pipe cannot
        /// stall. The wait is capped at 120000 ms (two minutes) and fails the test on timeout. The
        /// exit code is not checked, and setup can change the start info, such as its environment,
        /// before the process starts.
        /// </summary>
        static string Run(string file, string arguments, Action<ProcessStartInfo> setup = null)
        {
            ProcessStartInfo info = new ProcessStartInfo(file, arguments) { RedirectStandardOutput = true };
            setup?.Invoke(info);
            using Process process = Process.Start(info);
            string output = process.StandardOutput.ReadToEnd();
            Assert.True(process.WaitForExit(120000));
            return output;
        }

        // a document written by LibreOffice itself from the given text lines
        string MakeDocument(string name, params string[] lines)
        {
            File.WriteAllLines(Path.Combine(dir, name + ".txt"), lines);
            // UserInstallation puts the LibreOffice profile in the test folder. The odt is written
            // to dir under the same base name.
            Run("soffice", $"--headless -env:UserInstallation=file://{dir}/profile --convert-to odt --outdir {dir} {dir}/{name}.txt");
            return Path.Combine(dir, name + ".odt");
        }

        // the host's part run on a job item with the given elements; the machine's registry setting lives in the test's folder
        (string stdout, XDocument response) RunJob(params XElement[] elements)
        {
            string registry = Path.Combine(dir, "registry", "LocalMachine", "software", "libreoffice", "uno", "installpath");
            Directory.CreateDirectory(registry);
            // values.xml gives that key a default (empty-named) string value pointing to
            // stubs/libreoffice under the repository root.
            new XElement("values", new XElement("value", new XAttribute("name", ""), new XAttribute("type", "string"), Path.Combine(Root, "stubs", "libreoffice"))).Save(Path.Combine(registry, "values.xml"));
            string response = Path.Combine(dir, "response.xml");
            // The job names where the host writes its response XML. That file is loaded after the
            // process exits.
            new XElement("JobItem", new XAttribute("id", "test"), elements, new XElement("OutputXML", new XAttribute("value", response))).Save(Path.Combine(dir, "job.xml"));
            string stdout = Run("mono", $"{HostDir}/ConvertToPDFHost.exe {dir}/job.xml", info => info.Environment["MONO_REGISTRY_PATH"] = Path.Combine(dir, "registry"));
            return (stdout, XDocument.Load(response));
        }

        [Fact]
        public void ConvertsDocumentToPdfWithPageRange()
        {
            // 120 lines make the document longer than one page, and PageRange "2" exports the
            // second page only.
            string input = MakeDocument("report", Enumerable.Range(1, 120).Select(i => $"report line {i}").ToArray());
            string output = Path.Combine(dir, "report.pdf");

            (string stdout, XDocument response) = RunJob(new XElement("Input", new XAttribute("value", input)), new XElement("Output", new XAttribute("value", output)),
                new XElement("Property", new XAttribute("propertyname", "PageRange"), new XAttribute("value", "2")));

            // This stdout line marks a job that finished without error.
            Assert.Contains("Error: 0x00000000", stdout);
            Assert.Equal(output, (string)response.Root.Element("JobResult").Element("Output").Attribute("file"));
            string text = Run("pdftotext", $"{output} -");
            Assert.Contains("report line 100", text);
            Assert.DoesNotContain("report line 1\n", text);
        }

        [Fact]
        public void JobWithoutInputEndsInFatalError()
        {
            (string stdout, XDocument response) = RunJob(new XElement("Output", new XAttribute("value", Path.Combine(dir, "none.pdf"))));

            // A job with no Input element ends with a FatalError naming the exception type, not
            // the success line.
            Assert.DoesNotContain("Error: 0x00000000", stdout);
            XElement fatal = response.Root.Element("JobResult").Element("FatalError");
            Assert.Equal("Galtarix.OmniPageCSDK.IproPlus.ParameterNotOptionalException", (string)fatal.Attribute("exception"));
        }

        [Fact]
        public void DocumentLibreOfficeCannotLoadIsARuntimeError()
        {
            // Nothing is written to this path, so LibreOffice's load fails.
            string input = Path.Combine(dir, "missing.odt");

            (string stdout, XDocument response) = RunJob(new XElement("Input", new XAttribute("value", input)), new XElement("Output", new XAttribute("value", Path.Combine(dir, "missing.pdf"))));

            XElement error = response.Root.Element("JobResult").Element("RuntimeError");
            Assert.Equal("Load", (string)error.Attribute("operation"));
            Assert.Equal(input, (string)error.Attribute("file"));
            Assert.Contains("type detection failed", (string)error.Attribute("message"));
        }

        [Fact]
        public void DesignEnumsShowAndParseTheirDescriptions()
        {
            // For each Design enum value, the converter's invariant text must equal the value's
            // Description attribute, and converting that text back must give the same value.
            Assembly design = Assembly.LoadFrom(Path.Combine(HostDir, "ConvertToPDF.dll"));
            foreach (string name in new[] { "PDFVERSION", "PDFIMAGERESOLUTION", "PDFFORMSTYPE", "PDFPRINTING", "PDFCHANGES", "PDFVIEWSELECTION" })
            {
                Type type = design.GetType("ConvertToPDF.Design." + name);
                TypeConverter converter = TypeDescriptor.GetConverter(type);
                foreach (object value in Enum.GetValues(type))
                {
                    string text = converter.ConvertToInvariantString(value);
                    Assert.Equal(type.GetField(value.ToString()).GetCustomAttribute<DescriptionAttribute>().Description, text);
                    Assert.Equal(value, converter.ConvertFromInvariantString(text));
                }
            }
        }
    }
}
