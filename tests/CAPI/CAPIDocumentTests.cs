/*
 * Integration tests that drive the engine's C API from end to end. Images are drawn with
 * ImageMagick's convert into one temporary folder per run, recognized into document files through
 * RecAPIPlus, and the results are checked as text, HTML, written files and RECERR codes.
 * ClassifierHost binds kernelapi entry points that the tests call directly to build a classifier
 * project, which the RecAPI getters then read back. The folder and the invoice image are static
 * and are made once, when the class is first used, then shared by every test.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using Galtarix.OmniPageCSDK.ArgTypes;
using Galtarix.OmniPageCSDK.CAPI;
using Galtarix.OmniPageCSDK.Objects;
using Xunit;

namespace Galtarix.OmniPageCSDK.Tests.CAPI
{
    // the host's part: a classifier project is made by the program that hands its handle to the C API
    static class ClassifierHost
    {
        /// <summary>
        /// Each binding must match the native export's Unicode strings and StdCall convention; each
        /// returns a RECERR, and of these the tests check only the project creation.
        /// </summary>
        [DllImport("kernelapi", EntryPoint = "kRecCreateDCProject", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static extern RECERR kRecCreateDCProject(Int32 sid, String pFolder, out IntPtr hDCProject);

        [DllImport("kernelapi", EntryPoint = "kRecCloseDCProject", CallingConvention = CallingConvention.StdCall)]
        internal static extern RECERR kRecCloseDCProject(IntPtr hDCProject);

        [DllImport("kernelapi", EntryPoint = "kRecCreateDCClass", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static extern RECERR kRecCreateDCClass(IntPtr hDCProject, String pName, out IntPtr hDCClass);

        [DllImport("kernelapi", EntryPoint = "kRecAddDCDocument", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static extern RECERR kRecAddDCDocument(IntPtr hDCClass, String pPath, Int32 nPage, out IntPtr hDCDocument);

        [DllImport("kernelapi", EntryPoint = "kRecSetDCClassAttribute", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static extern RECERR kRecSetDCClassAttribute(IntPtr hDCClass, String pKey, String pValue);

        [DllImport("kernelapi", EntryPoint = "kRecSetDCDocumentAttribute", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static extern RECERR kRecSetDCDocumentAttribute(IntPtr hDCDocument, String pKey, String pValue);

        [DllImport("kernelapi", EntryPoint = "kRecSetDCMetaWords", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static extern RECERR kRecSetDCMetaWords(IntPtr hDCProject, LANGUAGES lang, String pMetaWordsXml);

        [DllImport("kernelapi", EntryPoint = "kRecSetDCStopWords", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static extern RECERR kRecSetDCStopWords(IntPtr hDCProject, LANGUAGES lang, String pStopWords);
    }

    public partial class CAPITests
    {
        /// <summary>
        /// A fresh, uniquely named folder per run; names such as export.HTML are reused across
        /// tests, which works because xUnit runs the facts of one class one after another.
        /// </summary>
        static readonly string folder = Directory.CreateTempSubdirectory("capi-tests").FullName;

        // an image of the lines, made with ImageMagick
        static string Image(string name, params string[] lines)
        {
            string file = Path.Combine(folder, name + ".png");
            // The height grows by 80 pixels per line plus 80 of margin: three lines give a
            // 1400x320 canvas.
            var convert = new ProcessStartInfo("convert") { ArgumentList = { "-size", "1400x" + (80 * lines.Length + 80), "xc:white", "-font", "DejaVu-Sans", "-pointsize", "36", "-fill", "black" } };
            for (int i = 0; i < lines.Length; i++)
            {
                convert.ArgumentList.Add("-annotate");
                // Each line's baseline sits 80 pixels below the previous one, at x 50: for three
                // lines, y is 90, 170 and 250, all inside the 320-pixel canvas.
                convert.ArgumentList.Add("+50+" + (90 + 80 * i));
                convert.ArgumentList.Add(lines[i]);
            }
            convert.ArgumentList.Add(file);
            // Waits so that the PNG is written in full before any engine call reads it.
            Process.Start(convert).WaitForExit();
            return file;
        }

        /// <summary>
        /// Declared after folder: static initializers run in text order, and Image needs folder
        /// already set.
        /// </summary>
        static readonly string invoice = Image("invoice", "Invoice 2041 for the office", "Total amount due: 420 EUR", "Please pay the invoice soon.");

        /// <summary>
        /// Recognizes the images into a new document file with no progress callback, then opens it;
        /// the caller owns the handle and closes it with RecCloseDoc.
        /// </summary>
        static IntPtr Document(string name, params string[] images)
        {
            string file = Path.Combine(folder, name + ".capidoc");
            IntPtr doc;
            CSDKException.Check(RecAPIPlus.RecProcessPagesEx(0, file, images, null));
            CSDKException.Check(RecAPIPlus.RecOpenDoc(0, file, out doc));
            return doc;
        }

        /// <summary>
        /// Setting the output format for settings ID 0 changes it for every later call on that ID;
        /// the result is read from export.&lt;format&gt;, which each call overwrites.
        /// </summary>
        static string Convert(IntPtr doc, string format)
        {
            string file = Path.Combine(folder, "export." + format);
            CSDKException.Check(RecAPIPlus.RecSetOutputFormat(0, format));
            CSDKException.Check(RecAPIPlus.RecConvert2Doc(0, doc, file));
            return File.ReadAllText(file);
        }

        [Fact]
        public void DocumentsAndPages()
        {
            Run(() =>
            {
                string doc1 = Path.Combine(folder, "pages.capidoc"), letter = Image("letter", "Dear customer");
                int progress = 0, count;
                // The third path does not exist: the call as a whole returns API_FILEOPEN_ERR, yet
                // the other two images are still processed and the callback's last percent is 100.
                Assert.Equal(RECERR.API_FILEOPEN_ERR, RecAPIPlus.RecProcessPagesEx(0, doc1, new[] { invoice, letter, "/no/such.png" }, new ONETOUCH_CB((page, percent, context) => progress = percent)));
                RECERR[] errors;
                RecAPIPlus.RecGetRPPErrorList(out errors);
                // One code per input, in input order, so the failing path can be told from the
                // ones that worked.
                Assert.Equal(new[] { RECERR.REC_OK, RECERR.REC_OK, RECERR.API_FILEOPEN_ERR }, errors);
                Assert.Equal(100, progress);

                IntPtr doc, page, stored;
                CSDKException.Check(RecAPIPlus.RecOpenDoc(0, doc1, out doc));
                // Taking indexes as zero-based, as the asserts below bear out: the document starts
                // as invoice, letter; inserting the letter at 0 gives letter, invoice, letter;
                // moving page 0 to 2 gives invoice, letter, letter; updating 0 with the letter
                // gives three letters; deleting 1 leaves two.
                CSDKException.Check(RecAPIPlus.RecGetPage(0, doc, 1, out page));
                CSDKException.Check(RecAPIPlus.RecInsertPage(0, doc, page, 0));
                CSDKException.Check(RecAPIPlus.RecMovePage(0, doc, 0, 2));
                CSDKException.Check(RecAPIPlus.RecUpdatePage(0, doc, 0, page));
                CSDKException.Check(RecAPIPlus.RecDeletePage(0, doc, 1));
                // Store 7 goes with the document into the saved copy: it is read back from the
                // copy below, and after it is deleted the same read gives API_PARAMETER_ERR.
                CSDKException.Check(RecAPIPlus.RecCreatePageStore(0, doc, 7, page));
                CSDKException.Check(RecAPIPlus.RecFormatPageStore(0, page));
                // The handle from RecGetPage is the caller's to free; the pages inserted and
                // updated from it stay in the document, as the copy's page count shows.
                RecAPI.kRecFreeImg(page);
                string doc2 = Path.Combine(folder, "copy.capidoc");
                CSDKException.Check(RecAPIPlus.RecSaveDoc(0, doc, doc2));
                CSDKException.Check(RecAPIPlus.RecCloseDoc(0, doc));

                CSDKException.Check(RecAPIPlus.RecOpenDoc(0, doc2, out doc));
                CSDKException.Check(RecAPIPlus.RecGetPageCount(0, doc, out count));
                Assert.Equal(2, count);
                // In Text output a form feed separates pages, and each page's text ends in a
                // newline.
                Assert.Equal("Dear customer\n\fDear customer\n", Convert(doc, "Text"));
                STATISTIC statistic;
                CSDKException.Check(RecAPIPlus.RecGetPageStatistics(0, doc, 0, out statistic));
                // "Dear customer" is one line of two words, and its 12 characters count the
                // letters without the space.
                Assert.Equal((1, 2, 12), (statistic.lines, statistic.words, statistic.characters));
                CSDKException.Check(RecAPIPlus.RecGetPageStore(0, doc, 7, out stored));
                CSDKException.Check(RecAPIPlus.RecDeletePageStore(0, doc, 7));
                Assert.Equal(RECERR.API_PARAMETER_ERR, RecAPIPlus.RecGetPageStore(0, doc, 7, out stored));
                CSDKException.Check(RecAPIPlus.RecCloseDoc(0, doc));
                // Deletion comes after the close; afterwards the file is gone from disk.
                CSDKException.Check(RecAPIPlus.RecDeleteDoc(doc2));
                Assert.False(File.Exists(doc2));

                string workflow = Path.Combine(folder, "job.wf"), output = Path.Combine(folder, "job.txt");
                // The workflow file holds one Key=value line each for the input image, the
                // document file and the output file.
                File.WriteAllText(workflow, "Input=" + letter + "\nDocument=" + Path.Combine(folder, "job.capidoc") + "\nOutput=" + output + "\n");
                CSDKException.Check(RecAPIPlus.RecExecuteWorkflow(0, workflow));
                Assert.Equal("Dear customer\n", File.ReadAllText(output));

                string form = Image("form", "Order form", "Name:"), filled = Image("filled", "Order form", "Name: Alice Smith"), data = Path.Combine(folder, "forms.dtxt");
                // Of the two templates, the filled page is matched to the form, not the letter:
                // the data file names the filled image and the form, then the recognized field
                // line.
                CSDKException.Check(RecAPIPlus.RecProcessFormPagesTemplate(0, new[] { letter, form }, new[] { filled }, data));
                Assert.Equal("[" + filled + "] " + form + "\nName: Alice Smith\n", File.ReadAllText(data));
                // A range of 2-3 on the one-page form PNG is rejected with API_PARAMETER_ERR.
                Assert.Equal(RECERR.API_PARAMETER_ERR, RecAPIPlus.RecProcessFormPagesPDF(0, form, "2-3", new[] { filled }, data));
            });
        }

        [Fact]
        public void Export()
        {
            Run(() =>
            {
                OutputFormats formats = new SettingCollection().OutputFormats;
                // RecGetAllOutputFormats takes RecGetNextOutputFormat's APIP_NOMORE_WARN as the end of the list
                Assert.Equal(new[] { "Text", "HTML" }, formats.Cast<string>());
                // Current chooses the format that the level and the Title setting below apply to.
                formats.Current = "HTML";
                formats.OutputLevel = OUTPUTLEVEL.OUTLEVEL_ADVANCED;
                Assert.Equal((OUTPUTLEVEL.OUTLEVEL_ADVANCED, "html"), (formats.OutputLevel, formats["HTML"].extension));
                // The title's angle brackets come out escaped as &lt; and &gt; in the exported
                // head.
                formats.SettingNode["Title"].StringValue = "Invoice <2041>";
                IntPtr doc = Document("export", invoice);
                string html = Convert(doc, "HTML");
                Assert.StartsWith("<html><head><title>Invoice &lt;2041&gt;</title></head><body>\n<p>Invoice 2041 for the office</p>\n<p>Total amount due: 420 EUR</p>", html);
                RecAPIPlus.RecCloseDoc(0, doc);
            });
        }

        [Fact]
        public void FindHighlightAndRedactText()
        {
            Run(() =>
            {
                IntPtr doc = Document("find", invoice), finder;
                FoundText first, second, none;
                // FTF_DEFAULT ignores case, so "INVOICE" matches "Invoice". With 1 as the last
                // number each hit carries one word of context either side: the first, at word 0,
                // has none before it, giving "Invoice 2041".
                Assert.Equal(RECERR.REC_OK, RecAPIPlus.RecFindTextFirst(doc, RecAPIPlus.FT_FIRST, RecAPIPlus.FT_FIRST, new[] { "INVOICE", "EUR" }, FindTextFlags.FTF_DEFAULT, 1, out finder, out first));
                Assert.Equal((0, 0, "Invoice 2041"), (first.page, first.position, first.text));
                Assert.InRange(first.rect.left, 40, 60);
                Assert.Equal(RECERR.REC_OK, RecAPIPlus.RecFindTextNext(finder, out second));
                // Position 9 is EUR's word index on the page, counting from Invoice at 0 through
                // 420 at 8; the context runs past the line end to "Please".
                Assert.Equal((9, "420 EUR Please"), (second.position, second.text));
                // The third hit is the lowercase "invoice" in the last line; after it the finder
                // reports APIP_NOMORE_WARN.
                Assert.Equal(RECERR.REC_OK, RecAPIPlus.RecFindTextNext(finder, out none));
                Assert.Equal(RECERR.APIP_NOMORE_WARN, RecAPIPlus.RecFindTextNext(finder, out none));
                CSDKException.Check(RecAPIPlus.RecProcessText(finder, second, FindTextAction.FTA_HIGHLIGHT, true));
                // Only the matched word is marked, not its context.
                Assert.Contains("420 <mark>EUR</mark></p>", Convert(doc, "HTML"));
                // The redaction is only queued on the finder; RecExecuteRedaction applies it after
                // the finder is closed, replacing the seven letters of "Invoice" with seven X
                // characters and leaving "2041".
                CSDKException.Check(RecAPIPlus.RecRedactText(finder, first));
                CSDKException.Check(RecAPIPlus.RecFindTextClose(finder));
                CSDKException.Check(RecAPIPlus.RecExecuteRedaction(doc));
                Assert.StartsWith("XXXXXXX 2041 for the office\n", Convert(doc, "Text"));
                // With case matching, nothing is found: the capitalized "Invoice" has been
                // redacted and the remaining one is lowercase.
                Assert.Equal(RECERR.APIP_NOMORE_WARN, RecAPIPlus.RecFindTextFirst(doc, 0, 0, new[] { "Invoice" }, FindTextFlags.FTF_MATCHCASE, 0, out finder, out none));
                RecAPIPlus.RecFindTextClose(finder);
                RecAPIPlus.RecCloseDoc(0, doc);
            });
        }

        [Fact]
        public void Scanning()
        {
            Run(() =>
            {
                string[] scanners;
                // Listing scanners before kRecScanInit fails with API_INIT_ERR, so the init must
                // come first.
                Assert.Equal(RECERR.API_INIT_ERR, RecAPI.kRecGetAllScanners(out scanners));
                CSDKException.Check(RecAPI.kRecScanInit(null, SCAN_INI.SI_DEFAULT, null));
                CSDKException.Check(RecAPI.kRecGetScanners(0, out scanners));
                // Single throws unless exactly one scanner is listed.
                CSDKException.Check(RecAPI.kRecSetScannerSelected(0, scanners.Single()));
                string selected, model;
                RecAPI.kRecGetScannerSelected(0, out selected);
                RecAPI.kRecGetScannerModel(0, out model);
                Assert.Equal(scanners[0], selected);
                Assert.Equal(scanners[0], model);
                RSDPP[] papers;
                RSDPO[] orientations;
                CSDKException.Check(RecAPI.kRecGetScannerSizesSupported(0, out papers, out orientations, RSDPS.PS_ADF));
                Assert.Equal(new[] { RSDPP.PP_A4, RSDPP.PP_LETTER }, papers);

                new SettingCollection()["Kernel.Scanner.Resolution"].IntValue = 100;
                // At the 100 dpi set above, 5827 by 8268 gives the 582 by 826 pixel BMP checked
                // below, that is 5827 × 100 / 1000 rounded down, so sizes here are in thousandths
                // of an inch.
                CSDKException.Check(RecAPI.kRecSetScanPaperSize(0, new SIZE { cx = 5827, cy = 8268 }));
                string file = Path.Combine(folder, "scan.bmp");
                int pages = 0;
                CSDKException.Check(RecAPI.kRecScanPages(0, file, IMF_FORMAT.FF_BMP, new ONETOUCH_CB((page, percent, context) => pages++)));
                byte[] bmp = File.ReadAllBytes(file);
                // The callback runs once per page; offsets 18 and 22 of a BMP file hold the
                // BITMAPINFOHEADER width and height.
                Assert.Equal((1, 582, 826), (pages, BitConverter.ToInt32(bmp, 18), BitConverter.ToInt32(bmp, 22)));
                // A 2000-wide area at 100 dpi gives 2000 × 100 / 1000 = 200 pixels.
                CSDKException.Check(RecAPI.kRecSetScanArea(0, new RECT { left = 0, top = 0, right = 2000, bottom = 1000 }));
                CSDKException.Check(RecAPI.kRecScanPages(0, file, IMF_FORMAT.FF_BMP, null));
                Assert.Equal(200, BitConverter.ToInt32(File.ReadAllBytes(file), 18));
            });
        }

        [Fact]
        public void DocumentClassifier()
        {
            Run(() =>
            {
                IntPtr project, invoices, letters, doc, missing;
                // Only this call is checked; the class folder becomes a subfolder of the project
                // folder named after the class.
                CSDKException.Check(ClassifierHost.kRecCreateDCProject(0, folder, out project));
                ClassifierHost.kRecCreateDCClass(project, "Invoices", out invoices);
                ClassifierHost.kRecCreateDCClass(project, "Letters", out letters);
                ClassifierHost.kRecAddDCDocument(invoices, invoice, 0, out doc);
                ClassifierHost.kRecAddDCDocument(letters, Image("letter2", "Dear customer, thank you"), 0, out missing);
                // A missing file with page 2 is still added, with a document handle the getters
                // below read.
                ClassifierHost.kRecAddDCDocument(letters, "/no/such.png", 2, out missing);
                ClassifierHost.kRecSetDCClassAttribute(invoices, "Department", "Accounts");
                ClassifierHost.kRecSetDCClassAttribute(invoices, "Retention", "10 years");
                ClassifierHost.kRecSetDCDocumentAttribute(doc, "Customer", "Galtarix");
                ClassifierHost.kRecSetDCStopWords(project, LANGUAGES.LANG_ENG, "the for");
                ClassifierHost.kRecSetDCMetaWords(project, LANGUAGES.LANG_ENG, "<metawords><word>invoice</word></metawords>");

                string text, key, value, path;
                int page;
                RecAPI.kRecGetDCClassFolder(invoices, out text);
                Assert.Equal(Path.Combine(folder, "Invoices"), text);
                // The getter takes the previous key and returns the next one in the order the
                // attributes were set: Department is followed by Retention, and after Retention
                // comes APIP_NOMORE_WARN.
                Assert.Equal(RECERR.REC_OK, RecAPI.kRecGetNextDCClassAttribute(invoices, "Department", out key, out value));
                Assert.Equal(("Retention", "10 years"), (key, value));
                Assert.Equal(RECERR.APIP_NOMORE_WARN, RecAPI.kRecGetNextDCClassAttribute(invoices, "Retention", out key, out value));
                RecAPI.kRecGetDCDocumentAttribute(doc, "Customer", out value);
                // The original path and page are kept as given, even though the file does not
                // exist.
                RecAPI.kRecGetDCDocumentOriginalPath(missing, out path, out page);
                Assert.Equal(("Galtarix", "/no/such.png", 2), (value, path, page));
                RecAPI.kRecGetDCDocumentWarnings(missing, out text);
                Assert.Equal("document /no/such.png: original file not found\n", text);
                RecAPI.kRecCheckDCProject(0, project, out text);
                // The missing document still counts toward Letters' two documents and adds a
                // warning line to the report.
                Assert.Equal("class Invoices: 1 document(s)\nclass Letters: 2 document(s)\ndocument /no/such.png: original file not found\n", text);
                RecAPI.kRecGetDCStopWords(project, LANGUAGES.LANG_ENG, out text);
                Assert.Equal("the for", text);
                RecAPI.kRecGetDCMetaWords(project, LANGUAGES.LANG_ENG, out text);
                Assert.Equal("<metawords><word>invoice</word></metawords>", text);
                RecAPI.kRecGetDCClassNGrams(invoices, LANGUAGES.LANG_ENG, out text);
                Assert.Contains("<ngram count=\"1\">total amount</ngram>", text);
                // "for the" is made up only of the stop words set above and does not appear among
                // the n-grams.
                Assert.DoesNotContain("for the", text);
                // The query image shares "amount due" and "EUR" with the invoice and is classified
                // as Invoices.
                Assert.Equal(RECERR.REC_OK, RecAPI.ClassifyPageT(folder, Image("query", "Amount due: 99 EUR"), out text));
                Assert.Equal("Invoices", text);
                ClassifierHost.kRecCloseDCProject(project);
            });
        }

        [Fact]
        public void FormatsCellsBarcodesAndPageCache()
        {
            Run(() =>
            {
                // each answer is freed once, by the wrapper with kRecFree: a second free would abort the process
                string extensions = null;
                for (int i = 0; i < 1000; i++)
                    CSDKException.Check(RecAPI.kRecGetImgFileExtensions(IMF_FORMAT.FF_JPG, out extensions));
                Assert.Equal("jpg;jpeg", extensions);

                IntPtr doc = Document("cells", invoice), page;
                RecAPIPlus.RecGetPage(0, doc, 0, out page);
                CELL_INFO cell;
                CSDKException.Check(RecAPI.kRecGetOCRCellInfo(page, IMAGEINDEX.II_CURRENT, 0, 6, out cell));
                Assert.Equal((1, 1), (cell.row, cell.col));
                Assert.True(cell.rect.top > 100 && cell.rect.right > cell.rect.left);
                // The page handle stays in use after its document is closed: it is the source of
                // the page files below and is freed only at the end.
                RecAPIPlus.RecCloseDoc(0, doc);

                BAR_ENA[] types;
                // Clearing entry 3 of the AutoTypes set shows up as BAR_DIS at index 3 of the 41
                // returned types, while index 2 stays BAR_EN.
                new SettingCollection()["Kernel.Barcode.AutoTypes"].BoolSet[(RECERR)3] = false;
                CSDKException.Check(RecAPI.kRecGetAutoBarTypes(0, out types));
                Assert.Equal((41, BAR_ENA.BAR_EN, BAR_ENA.BAR_DIS), (types.Length, types[2], types[3]));

                // more pages than PageCache holds: the oldest is written back to its page file and freed
                string[] files = Enumerable.Range(0, Environment.ProcessorCount + 1).Select(i => Path.Combine(folder, "page" + i + ".pf")).ToArray();
                foreach (string file in files)
                {
                    CSDKException.Check(Engine.kRecCreatePageFile(0, page, file));
                    // Dated in the year 2000 so that a write-back shows up as a newer year, while
                    // an untouched file keeps 2000.
                    File.SetLastWriteTime(file, new DateTime(2000, 1, 1));
                }
                // Pages are opened in file order, so pages[0] is the oldest in the cache.
                Page[] pages = files.Select(file => new Page(file)).ToArray();
                // Polls up to 100 times at 50 ms, about 5 seconds, for the eviction to zero hpage,
                // so a write-back that finishes after the constructors return still passes.
                for (int wait = 0; wait < 100 && pages[0].hpage != IntPtr.Zero; wait++)
                    Thread.Sleep(50);
                Assert.Equal(IntPtr.Zero, pages[0].hpage);
                Assert.NotEqual(2000, File.GetLastWriteTime(files[0]).Year);
                // The second file still carries the year 2000, so only the oldest page was written
                // back.
                Assert.Equal(2000, File.GetLastWriteTime(files[1]).Year);
                RecAPI.kRecFreeImg(page);
            });
        }
    }
}
