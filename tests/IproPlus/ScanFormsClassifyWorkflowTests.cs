using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Galtarix.OmniPageCSDK.IproPlus;
using Xunit;

namespace Galtarix.OmniPageCSDK.Tests.IproPlus
{
    // the scanning, form, classifier, workflow and interop jobs on the engine stand-in, then the classifier's record and string arrays
    public class ScanFormsClassifyWorkflowTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance per test, so each test gets its own engine, folder and empty
        /// document.
        /// </summary>
        readonly Engine engine = new Engine();
        readonly string folder = Directory.CreateTempSubdirectory("iproplus").FullName;
        readonly Document doc;

        public ScanFormsClassifyWorkflowTests()
        {
            engine.Init("Galtarix", "ScanFormsClassifyWorkflowTests");
            engine.GetDocuments(out Documents documents);
            documents.Add(out doc);
        }

        public void Dispose()
        {
            // The document is released before the engine that made it.
            doc.Dispose();
            engine.Dispose();
            Directory.Delete(folder, true);
        }

        // a page image of the text, as tesseract's text2image draws it (850 x 1100 at 100 dpi)
        string Form(string name, string text)
        {
            string path = Path.Combine(folder, name);
            File.WriteAllText(path + ".txt", text);
            // Output is redirected so the tool's messages stay off the test console.
            var start = new ProcessStartInfo("text2image") { RedirectStandardError = true, RedirectStandardOutput = true };
            // ArgumentList passes each argument whole, so the font name with its space needs no
            // quoting.
            foreach (string arg in new[] { "--text=" + path + ".txt", "--outputbase=" + path, "--font=DejaVu Sans", "--fonts_dir=/usr/share/fonts",
                "--ptsize=14", "--resolution=100", "--xsize=850", "--ysize=1100", "--margin=50" })
                start.ArgumentList.Add(arg);
            using (Process p = Process.Start(start)) p.WaitForExit();
            // text2image names its image after --outputbase with a .tif extension.
            return path + ".tif";
        }

        Page Recognized(string file)
        {
            Page page = doc.LoadImage(file, -1, 0);
            // Forms and the classifier work on recognised pages, so every page is recognised as
            // soon as it loads.
            page.Recognize();
            return page;
        }

        const string Invoice = "INVOICE\nInvoice number 4711\nTotal amount due 120 EUR\nPayment within thirty days\n";
        const string Order = "PURCHASE ORDER\nOrder number 815\nQuantity ordered twelve boxes\nDeliver to main warehouse\n";
        const string FilledInvoice = "INVOICE\nInvoice number 5012\nTotal amount due 75 EUR\nPayment within thirty days\n";

        [Fact]
        public void ScanABlankPageIntoADocument()
        {
            engine.GetScanners(out Scanners scanners);
            // Single fails unless exactly one scanner is present.
            Scanner scanner = scanners.Cast<Scanner>().Single();
            var events = new List<string>();
            scanner.OnScanInitFinished += (s, error) => events.Add("init " + error);
            // The handler leaves go as it is, so the scan runs to the end.
            scanner.OnScanProgress += (Scanner s, int percent, ref bool go) => events.Add("progress " + percent);
            scanner.OnScanFinished += (s, error) => events.Add("finished " + error);
            scanner.Init(false);
            scanner.Resolution = 200;
            scanner.GetStandardPaperSize(RSDPP.PP_LETTER, out int width, out int height);
            scanner.SetPaperSize(width, height);

            doc.ScanImage(scanner, -1).GetImage(out Image image);
            image.ImageInfo(IMAGEINDEX.II_CURRENT, out ImageInfo info);

            // Letter paper is 8.5 x 11 inches, so at 200 dpi the page is 8.5 * 200 = 1700 by 11 *
            // 200 = 2200 pixels.
            Assert.Equal((1700, 2200, 200), (info.Width, info.Height, info.DPIX));
            Assert.Equal(1, doc.Pages.Count);
            // The expected sequence is one init, progress at 0, 50 and 100, and one finish, all
            // with error 0 and in that order.
            Assert.Equal(new[] { "init 0", "progress 0", "progress 50", "progress 100", "finished 0" }, events);
            Assert.Contains(scanner.SupportedPapers(RSDPS.PS_FLATBED), p => p.PaperSize == RSDPP.PP_LETTER && p.Width == width && p.Height == height);
        }

        [Fact]
        public void MatchAPageWithTheTemplatesOfASavedLibrary()
        {
            Page invoice = Recognized(Form("invoice", Invoice)), order = Recognized(Form("order", Order));
            invoice.GetUserZones(out UserZones zones);
            // The zone is added before the page becomes a template, so the template carries it and
            // Apply copies it onto the filled page.
            zones.Add(ZONETYPE.WT_FLOW, -1, out UserZone zone);
            IPRORECT rect = new IPRORECT { left = 100, top = 300, right = 900, bottom = 400 };
            zone.AddRect(ref rect);
            engine.GetFormTemplateLibraries(out FormTemplateLibraries libraries);
            libraries.Add("Forms", out FormTemplateLibrary library);
            library.Add(invoice, "bills", out FormTemplate _);
            // The order template goes in with no folder. Only the invoice is filed under "bills".
            library.Add(order, "", out FormTemplate _);
            string file = Path.Combine(folder, "forms.ftl");
            library.Save(file);

            // Matching runs on the library read back from the file, so it checks what Save wrote.
            libraries.Open(file, FormTemplateLibrary: out FormTemplateLibrary reopened);
            Page filled = Recognized(Form("filled", FilledInvoice));
            reopened.Match(filled, FormTemplates: out MatchingFormTemplates matches);
            matches.GetBestMatch(out MatchingFormTemplate best);
            best.Apply(filled);
            filled.GetUserZones(out UserZones applied);
            applied.GetItem(0, out UserZone copy);

            // Template names are the image file name followed by the page number.
            Assert.Equal(new[] { "invoice.tif 1", "order.tif 1" }, reopened.Cast<FormTemplate>().Select(t => t.Name));
            Assert.Equal(("invoice.tif 1", "bills"), (best.Name, best.Folder));
            Assert.True(best.Confidence > matches.Cast<MatchingFormTemplate>().Last().Confidence);
            // The applied zone keeps the rectangle from 100,300 to 900,400 exactly.
            Assert.Equal(rect, copy.BoundingRect);
        }

        [Fact]
        public void ClassifyAPage()
        {
            engine.GetDocumentClassifierProjects(out DocumentClassifierProjects projects);
            projects.Add("Mail", DocumentClassifierProject: out DocumentClassifierProject project);
            project.Add("Invoices", out DocumentClassifierClass invoices);
            project.Add("Orders", out DocumentClassifierClass orders);
            invoices.AddPage(Recognized(Form("invoice", Invoice)), out DocumentClassifierDocument sample);
            sample.SetAttribute("Vendor", "Galtarix");
            orders.AddPage(Recognized(Form("order", Order)), out DocumentClassifierDocument _);
            // Train only after both classes have a sample page.
            project.Train();

            project.ClassifyPage(Recognized(Form("filled", FilledInvoice)), out DocumentClassifierClass predicted, out int confidence,
                out DOCCLASSIFICATIONINFO[] result, out bool confident);

            Assert.Equal(("Invoices", true), (predicted.Name, confident));
            Assert.Equal(new[] { "Invoices", "Orders" }, result.Select(r => r.ClassName));
            // The predicted class leads the result, its confidence is the one returned, and it
            // beats the next class.
            Assert.True(result[0].ConfidenceLevel == confidence && confidence > result[1].ConfidenceLevel);
            Assert.Equal(new[] { new DCATTRIBUTE { Key = "Vendor", Value = "Galtarix" } }, sample.Attributes);
        }

        [Fact]
        public void AnUntrainedProjectDoesNotClassify()
        {
            engine.GetDocumentClassifierProjects(out DocumentClassifierProjects projects);
            projects.Add("Mail", DocumentClassifierProject: out DocumentClassifierProject project);
            // With one class and no sample pages, training leaves the project untrained with two
            // warnings, and classifying then throws.
            project.Add("Invoices", out DocumentClassifierClass _);
            project.Train();

            Assert.False(project.Trained);
            Assert.Equal(2, project.Warnings.Length);
            Assert.ThrowsAny<Exception>(() => project.ClassifyText("invoice", out DocumentClassifierClass _, out int _, out DOCCLASSIFICATIONINFO[] _, out bool _));
        }

        /// <summary>
        /// Two classes with one recognised sample page each, then trained. The save test and the
        /// file test both use it.
        /// </summary>
        DocumentClassifierProject TrainedProject(out DocumentClassifierProjects projects)
        {
            engine.GetDocumentClassifierProjects(out projects);
            projects.Add("Mail", DocumentClassifierProject: out DocumentClassifierProject project);
            project.Add("Invoices", out DocumentClassifierClass invoices);
            project.Add("Orders", out DocumentClassifierClass orders);
            invoices.AddPage(Recognized(Form("invoice", Invoice)), out DocumentClassifierDocument _);
            orders.AddPage(Recognized(Form("order", Order)), out DocumentClassifierDocument _);
            project.Train();
            return project;
        }

        [Fact]
        public void ASavedProjectOpenedBackClassifiesAPageTheSameWay()
        {
            DocumentClassifierProject project = TrainedProject(out DocumentClassifierProjects projects);
            string file = Path.Combine(folder, "mail.dcp");
            project.Save(file);
            // The reopened project lives beside the original, and both classify the same
            // recognised page.
            projects.Open(file, DocumentClassifierProject: out DocumentClassifierProject reopened);
            Page filled = Recognized(Form("filled", FilledInvoice));

            project.ClassifyPage(filled, out DocumentClassifierClass predicted, out int confidence, out DOCCLASSIFICATIONINFO[] result, out bool _);
            reopened.ClassifyPage(filled, out DocumentClassifierClass again, out int confidenceAgain, out DOCCLASSIFICATIONINFO[] resultAgain, out bool _);

            Assert.Equal((predicted.Name, confidence), (again.Name, confidenceAgain));
            // Arrays compare item by item, so every class name and confidence must match.
            Assert.Equal(result, resultAgain);
        }

        [Fact]
        public void ClassifyFileAgreesWithClassifyPageOnTheSameImage()
        {
            DocumentClassifierProject project = TrainedProject(out DocumentClassifierProjects _);
            string file = Form("filled", FilledInvoice);

            project.ClassifyPage(Recognized(file), out DocumentClassifierClass predicted, out int confidence, out DOCCLASSIFICATIONINFO[] result, out bool confident);
            // Classifying straight from the file must give the same class, confidence, flag and
            // ranking as loading and recognising the page first.
            project.ClassifyFile(file, 0, out DocumentClassifierClass fromFile, out int fileConfidence, out DOCCLASSIFICATIONINFO[] fileResult, out bool fileConfident);

            Assert.Equal((predicted.Name, confidence, confident), (fromFile.Name, fileConfidence, fileConfident));
            Assert.Equal(result, fileResult);
        }

        [Fact]
        public void RunAWorkflow()
        {
            WFHandler handler = doc.WFHandler;
            handler.GetWFProgress(out WFProgress progress);
            var events = new List<string>();
            handler.OnWorkflowBegin += h => events.Add("begin");
            handler.OnWorkflowInfo += (h, severity, tag) => events.Add(severity + " " + tag.InfoText);
            handler.OnWorkflowEnd += h => events.Add("end");
            progress.OnStepStateChanged += (h, step, state) => events.Add(step + " " + state);
            progress.OnProgress += (h, percent) => events.Add(percent + "%");
            string input = Form("invoice", Invoice), output = Path.Combine(folder, "invoice.txt"), saved = Path.Combine(folder, "invoice.wf");
            handler.CreateWF(0, "", "");
            handler.AddWFInput(input);
            handler.AddWFOutput(output, "Text");
            // LoadWF replaces this description with the one read from the saved file, so the steps
            // asserted below come from the file.
            handler.FinalizeWF(true, out WFDescInfo description);
            handler.SaveWF(saved);
            handler.LoadWF(saved, out description);

            handler.StartWorkflow(true, WFPROCMODE.WFPM_NORMAL, out WFProcInfo process);

            Assert.Contains("Total amount due 120 EUR", File.ReadAllText(output));
            Assert.Equal(new[] { WFSTEP_TYPE.WFSTEP_LOAD, WFSTEP_TYPE.WFSTEP_OCR, WFSTEP_TYPE.WFSTEP_EXPORT },
                Enumerable.Range(0, description.StepCount).Select(i => description.QueryStepInfo(i, out bool _, out string _)));
            Assert.Equal((WFORIGIN.WFORIGIN_FILE, WFEXEC_STATE.WFEXEC_FINISHED, true), (description.Origin, process.WFExecState, description.PageInWF(0)));
            // Progress follows each of the three steps: 100 * 1 / 3 = 33, 100 * 2 / 3 = 66, then
            // 100. The load and export steps each add one info.
            Assert.Equal(new[] { "begin", "0 WFEXEC_RUNNING", "WFS_INFO 1 pages loaded from " + input, "0 WFEXEC_FINISHED", "33%",
                "1 WFEXEC_RUNNING", "1 WFEXEC_FINISHED", "66%", "2 WFEXEC_RUNNING", "WFS_INFO " + output + " written with Text",
                "2 WFEXEC_FINISHED", "100%", "end" }, events);
        }

        [Fact]
        public void AWorkflowStoppedWhileItRunsEndsStopped()
        {
            WFHandler handler = doc.WFHandler;
            handler.GetWFProgress(out WFProgress progress);
            var events = new List<string>();
            progress.OnStepStateChanged += (h, step, state) =>
            {
                events.Add(step + " " + state);
                // Stopping on the first running step still lets step 0 finish. The workflow then
                // returns to ready without exporting, so no output file appears.
                if (state == WFEXEC_STATE.WFEXEC_RUNNING) h.StopWorkflow();
            };
            handler.OnWorkflowStateChanged += (h, state) => events.Add(state.ToString());
            handler.OnWorkflowEnd += h => events.Add("end");
            string output = Path.Combine(folder, "stopped.txt");
            handler.CreateWF(0, "", "");
            handler.AddWFInput(Form("invoice", Invoice));
            handler.AddWFOutput(output, "Text");
            handler.FinalizeWF(false, out WFDescInfo description);

            handler.StartWorkflow(true, WFPROCMODE.WFPM_NORMAL, out WFProcInfo process);

            Assert.Equal((WFEXEC_STATE.WFEXEC_READY, false, false), (process.WFExecState, handler.Running, File.Exists(output)));
            // The workflow's own running state comes before step 0's.
            Assert.Equal(new[] { "WFEXEC_RUNNING", "0 WFEXEC_RUNNING", "0 WFEXEC_FINISHED", "WFEXEC_READY", "end" }, events);
        }

        [Fact]
        public void AMissingInputFailsTheWorkflowAtItsLoadStep()
        {
            WFHandler handler = doc.WFHandler;
            var infos = new List<WFSEVERITY>();
            handler.OnWorkflowInfo += (h, severity, tag) => infos.Add(severity);
            handler.CreateWF(0, "", "");
            // No output is added, so the workflow has only two steps, load and OCR.
            handler.AddWFInput(Path.Combine(folder, "missing.tif"));
            handler.FinalizeWF(false, out WFDescInfo description);

            handler.StartWorkflow(true, WFPROCMODE.WFPM_NORMAL, out WFProcInfo process);
            description.QueryInfoTagsSeverity(out WFSEVERITY worst);

            Assert.Equal((WFEXEC_STATE.WFEXEC_FAILED, WFSEVERITY.WFS_ERROR, 2), (process.WFExecState, worst, description.StepCount));
            // Only the failing load step reports, with one error.
            Assert.Equal(new[] { WFSEVERITY.WFS_ERROR }, infos);
        }

        [Fact]
        public void EngineAndDocumentCrossInteropBothWays()
        {
            ICustomMarshaler engines = EngineMarshaler.GetInstance(""), documents = DocumentMarshaler.GetInstance("");
            IntPtr pEngine = engines.MarshalManagedToNative(engine), pDocument = documents.MarshalManagedToNative(doc);
            Engine sameEngine = (Engine)engines.MarshalNativeToManaged(pEngine);
            Document sameDocument = (Document)documents.MarshalNativeToManaged(pDocument);
            // Native data is cleaned up only after converting back. The managed objects still
            // drive the same engine and document, as the title change shows.
            engines.CleanUpNativeData(pEngine);
            documents.CleanUpNativeData(pDocument);
            sameDocument.Title = "crossed";

            Assert.Equal(("ScanFormsClassifyWorkflowTests", "crossed"), (sameEngine.ProductName, doc.Title));
            // A null pointer converts back to null.
            Assert.Null(engines.MarshalNativeToManaged(IntPtr.Zero));
        }

        [Fact]
        public void ClassifierArraysComeBackWhole()
        {
            engine.GetDocumentClassifierProjects(out DocumentClassifierProjects projects);
            projects.Add("Arrays", DocumentClassifierProject: out DocumentClassifierProject project);
            project.Add("Letters", out DocumentClassifierClass letters);
            // The emoji and "für" hold non-ASCII characters, so these check that such text comes
            // back whole.
            DCNGRAM[] ngrams = { new DCNGRAM { Words = new[] { "dear", "sir 😀" }, Value = "greeting", Weight = DCNGRAMWEIGHTS.NGW_LEVEL2, left = 1, top = 2, right = 300, bottom = 40, driftCX = -5, driftCY = 6, groupID = 7 } };
            DCMETAWORD[] metawords = { new DCMETAWORD { Value = "date", Pattern = "[0-9]{4}-[0-9]{2}" }, new DCMETAWORD { Value = "ref", Pattern = "REF-.*" } };
            string[] stopwords = { "the", "and", "für" };
            letters.SetNGrams(LANGUAGES.LANG_ENG, ngrams);
            project.SetMetaWords(LANGUAGES.LANG_GER, metawords);
            project.SetStopWords(LANGUAGES.LANG_GER, stopwords);
            letters.SetAttribute("Dept", "Sales");
            // Setting a key again replaces its value and keeps its place, so Dept ends as Legal,
            // ahead of Year.
            letters.SetAttribute("Dept", "Legal");
            letters.SetAttribute("Year", "2026");

            DCNGRAM back = letters.GetNGrams(LANGUAGES.LANG_ENG).Single();
            // Words is an array, so it is compared by its items, apart from the other fields.
            Assert.Equal(ngrams[0].Words, back.Words);
            Assert.Equal((ngrams[0].Value, ngrams[0].Weight, ngrams[0].right, ngrams[0].driftCX, ngrams[0].groupID),
                (back.Value, back.Weight, back.right, back.driftCX, back.groupID));
            Assert.Equal(metawords, project.GetMetaWords(LANGUAGES.LANG_GER));
            Assert.Equal(stopwords, project.GetStopWords(LANGUAGES.LANG_GER));
            // A language with no stop words set gives an empty array.
            Assert.Empty(project.GetStopWords(LANGUAGES.LANG_ENG));
            Assert.Equal(new[] { ("Dept", "Legal"), ("Year", "2026") }, letters.Attributes.Select(a => (a.Key, a.Value)));
        }
    }
}
