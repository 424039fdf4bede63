/*
 * Tests for the IproPlus object model. Each test gets a fresh Engine initialised in the
 * constructor, its Documents collection and a temporary folder. Dispose disposes the engine and
 * deletes the folder. Objects come back through out parameters in COM style. The helpers cast
 * enumerable collections to lists, join recognised character codes into text, add a document and
 * load an image into it, and read a page's current image info. The tests follow the order the
 * model needs: load, optionally preprocess or set zones, recognise, then read or convert results.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Galtarix.OmniPageCSDK.IproPlus;
using Xunit;

namespace Galtarix.OmniPageCSDK.Tests.IproPlus
{
    // the document jobs on the engine stand-in, on two images made for them (onepage.tif: three lines in two
    // blocks, 1000x500 at 200 dpi, 8 bpp; multipage.tif: "Page one/two/three text", 800x300, 800x300, 600x300 at
    // 300 dpi, 1 bpp), then the rules they rest on
    public class DocumentJobTests : IDisposable
    {
        /// <summary>
        /// Here gets this source file's path at compile time through CallerFilePath, so the TIFF
        /// images are found next to the source, not in the build output.
        /// </summary>
        static readonly string images = Path.GetDirectoryName(Here());
        static readonly string onePage = Path.Combine(images, "onepage.tif"), multiPage = Path.Combine(images, "multipage.tif");
        readonly Engine engine = new Engine();
        readonly string folder = Directory.CreateTempSubdirectory("iproplus-doc").FullName;
        readonly Documents documents;

        public DocumentJobTests()
        {
            engine.Init("Galtarix", "DocumentJobTests");
            engine.GetDocuments(out documents);
        }

        public void Dispose()
        {
            engine.Dispose();
            Directory.Delete(folder, true);
        }

        static string Here([CallerFilePath] string path = "") => path;

        /// <summary>
        /// Works on the non-generic IEnumerable. Cast throws if an item is not a T.
        /// </summary>
        static List<T> All<T>(System.Collections.IEnumerable collection) => collection.Cast<T>().ToList();

        /// <summary>
        /// ConvertFromUtf32 turns a code above 0xFFFF into a surrogate pair.
        /// </summary>
        static string Text(Characters characters) => string.Concat(All<Character>(characters).Select(c => char.ConvertFromUtf32(c.Code)));

        Document Load(string file)
        {
            Document document;
            documents.Add(out document);
            document.LoadImage(file, -1, -1);
            return document;
        }

        static ImageInfo Info(Page page)
        {
            Image image;
            ImageInfo info;
            page.GetImage(out image);
            image.ImageInfo(IMAGEINDEX.II_CURRENT, out info);
            return info;
        }

        [Fact]
        public void WorkWithDocuments()
        {
            // The events list records the order in which handlers fire across both documents.
            var events = new List<string>();
            documents.OnDocumentAdded += (d, id) => events.Add("added " + id);
            documents.OnDocumentRemoved += (d, id) => events.Add("removed " + id);
            documents.OnDocumentClosed += (d, id) => events.Add("closed " + id);
            Document document = Load(onePage);
            // These handlers are attached after Load, so the "added" event is already in the list
            // before them.
            document.OnTitleChanged += (d, id, title) => events.Add("title " + title);
            document.OnDocumentSaved += (d, id) => events.Add("saved " + id);
            document.Title = "Report";
            document.Brightness = 70;
            document.SetDocumentProperty(DOCUMENT_PROPERTY.DP_AUTHOR, "Ann");
            document.CDSetData(CD_TYPE.CD_STRDATA, "note", "kept");
            Page page;
            document.Pages.GetItem(0, out page);
            UserZones zones;
            page.GetUserZones(out zones);
            UserZone zone;
            zones.Add(ZONETYPE.WT_TABLE, -1, out zone);
            zone.BoundingRect = new IPRORECT { left = 10, top = 20, right = 300, bottom = 400 };
            // The edits above mark the document modified, and saving it clears the flag.
            Assert.True(document.Modified);
            string file = Path.Combine(folder, "report.opd"), settings = Path.Combine(folder, "report.sts");
            document.Save(file);
            document.SaveSettings(settings);
            Assert.False(document.Modified);

            Document opened;
            documents.Add(out opened);
            opened.OnDocumentLoaded += (d, id) => events.Add("loaded");
            opened.Open(file);
            // Reopening the saved .opd brings back the title, brightness, author, custom data,
            // page count and file name.
            Assert.Equal(("Report", 70, "Ann", "kept", 1, file), (opened.Title, opened.Brightness,
                opened.GetDocumentProperty(DOCUMENT_PROPERTY.DP_AUTHOR), (string)opened.CDGetData(CD_TYPE.CD_STRDATA, "note"), opened.Pages.Count, opened.FileName));
            opened.Pages.GetItem(0, out page);
            page.GetUserZones(out zones);
            zones.GetItem(0, out zone);
            Assert.Equal((ZONETYPE.WT_TABLE, 20, 400), (zone.Type, zone.BoundingRect.top, zone.BoundingRect.bottom));
            // SetDefaults puts brightness back to 50. Loading the .sts file restores 70, so the
            // settings file carries brightness.
            opened.SetDefaults();
            Assert.Equal(50, opened.Brightness);
            opened.LoadSettings(settings);
            Assert.Equal(70, opened.Brightness);
            Document found;
            documents.ItemByUniqueID(opened.UniqueID, out found);
            Assert.Equal(opened.UniqueID, found.UniqueID);
            // Remove by object fires "removed" and Close fires "closed". Either way the document
            // leaves the collection, so Count ends at 0.
            documents.Remove(opened);
            document.Close();

            Assert.Equal(0, documents.Count);
            // There is one "saved" entry only, from Save. The "loaded" entry has no id because its
            // handler adds none.
            Assert.Equal(new[] { "added " + document.UniqueID, "title Report", "saved " + document.UniqueID, "added " + opened.UniqueID, "loaded",
                "removed " + opened.UniqueID, "closed " + document.UniqueID }, events);
        }

        [Fact]
        public void ReadImageFiles()
        {
            ImageFiles files;
            engine.GetImageFiles(out files);
            ImageFile file;
            files.Add(multiPage, out file);
            ImageInfo info;
            // Info(2) reads the third page, since indexes start at 0.
            file.Info(2, out info);
            Assert.Equal((IMF_FORMAT.FF_TIFG4, 3), (file.Format(0), file.PageCount));
            Assert.Equal((600, 300, 300, 1), (info.Width, info.Height, info.DPIX, info.BitsPerPixel));

            Document document = Load(multiPage);
            string saved = Path.Combine(folder, "saved.tif");
            // SaveImages writes all three pages as LZW TIFF. Reading the file back shows that
            // format and the third page's width of 600.
            document.SaveImages(saved, IMF_FORMAT.FF_TIFLZW);
            ImageFile again;
            files.Add(saved, out again);
            again.Info(2, out info);
            Assert.Equal((3, IMF_FORMAT.FF_TIFLZW, 600), (document.Pages.Count, again.Format(0), info.Width));
            // Adding a file that does not exist throws a COMException.
            Assert.Throws<COMException>(() => files.Add(Path.Combine(folder, "missing.tif"), out again));
        }

        [Fact]
        public void PagesAndImages()
        {
            Document document = Load(onePage);
            Pages pages = document.Pages;
            var changed = new List<int>();
            pages.OnImageChanged += (p, id, index) => changed.Add(index);
            Page page;
            pages.GetItem(0, out page);
            Image image;
            page.GetImage(out image);
            // Turning right swaps the sides, from 1000x500 to 500x1000. Convert2BW then gives 1
            // bit per pixel and leaves the 200 dpi alone.
            image.Rotate(IMG_ROTATE.ROT_RIGHT);
            image.Convert2BW(IMG_CONVERSION.CNV_BW);
            ImageInfo info = Info(page);
            Assert.Equal((500, 1000, 1, 200), (info.Width, info.Height, info.BitsPerPixel, info.DPIX));
            Assert.True(pages.CanUndo);
            // Undo reverts only the last step, the conversion, so the page stays 500 wide at 8
            // bpp. Redo brings back 1 bpp.
            pages.Undo();
            Assert.Equal((500, 8), (Info(page).Width, Info(page).BitsPerPixel));
            pages.Redo();
            Assert.Equal(1, Info(page).BitsPerPixel);
            // Page index 0 is reported four times, once each for rotate, convert, undo and redo.
            Assert.Equal(new[] { 0, 0, 0, 0 }, changed);

            page.Note = "checked";
            page.CDSetData(CD_TYPE.CD_BINDATA, "raw", new byte[] { 1, 2, 3 });
            Assert.Equal(new byte[] { 1, 2, 3 }, (byte[])page.CDGetData(CD_TYPE.CD_BINDATA, "raw"));

            MemoryBitmaps bitmaps;
            engine.GetMemoryBitmaps(out bitmaps);
            ImageInfo bitmapInfo = new ImageInfo { Width = 5, Height = 2, BitsPerPixel = 8, DPIX = 100, DPIY = 100 };
            // 5 pixels at 8 bpp need 5 bytes, but each line is 8 bytes long (BytesPerLine 8
            // below). So 2 lines take 16 bytes, with values 15, 30, up to 240.
            byte[] bytes = Enumerable.Range(1, 16).Select(i => (byte)(i * 15)).ToArray();
            MemoryBitmap bitmap;
            bitmaps.Add(bitmapInfo, bytes, Type.Missing, out bitmap);
            object back, palette;
            ImageInfo backInfo;
            bitmap.GetBitmap(out back, out backInfo, out palette);
            Assert.Equal(bytes, (byte[])back);
            // LoadBitmap appends the bitmap as a second page.
            Page fromBitmap = document.LoadBitmap(bitmap, -1);
            Assert.Equal((2, 5, 8), (pages.Count, Info(fromBitmap).Width, backInfo.BytesPerLine));
        }

        [Fact]
        public void ImagePreprocessStraightensAPageDrawnAskew()
        {
            Document document = Load(onePage);
            Page page;
            document.Pages.GetItem(0, out page);
            Image image;
            page.GetImage(out image);
            // Deskew(60) tilts the straight page, so the first DetectSkew reads a nonzero slope.
            image.Deskew(60);
            int before, after;
            image.DetectSkew(out before);
            document.Deskew = IMG_DESKEW.DSK_AUTO;
            page.ImagePreprocess();
            image.DetectSkew(out after);
            Assert.NotEqual(0, before);
            Assert.InRange(after, -10, 10);
            // PreprocessInfo reports the slope found before straightening and no rotation.
            Assert.Equal((IMG_ROTATE.ROT_NO, before, true), (page.PreprocessInfo.Rotation, page.PreprocessInfo.Slope, page.Preprocessed));
        }

        [Fact]
        public void Zones()
        {
            Document document = Load(onePage);
            Page page;
            document.Pages.GetItem(0, out page);
            // Block detection finds the image's two blocks, with the first wholly above the
            // second.
            page.LocateZones();
            OCRZones located;
            page.GetOCRZones(out located);
            List<OCRZone> blocks = All<OCRZone>(located);
            Assert.Equal(2, blocks.Count);
            Assert.True(blocks[0].BoundingRect.bottom < blocks[1].BoundingRect.top);

            UserZones zones;
            page.GetUserZones(out zones);
            UserZone first, table;
            zones.Add(ZONETYPE.WT_FLOW, -1, out first);
            first.BoundingRect = blocks[0].BoundingRect;
            zones.Add(ZONETYPE.WT_TABLE, -1, out table);
            // The table zone covers the bottom 200 rows, 300 to 500, of the 1000-wide page.
            table.BoundingRect = new IPRORECT { left = 0, top = 300, right = 1000, bottom = 500 };
            IPRORECT cut = new IPRORECT { left = 0, top = 300, right = 500, bottom = 400 };
            // Cutting out the left half of rows 300–400 leaves the zone with two rectangles, while
            // its bounding top stays at 300.
            table.SubRect(ref cut);
            Assert.Equal((2, 2, 300), (zones.Count, table.RectCount, table.BoundingRect.top));
            TableCells cells;
            table.GetTableCells(out cells);
            // A 2x2 grid gives 4 cells. MergeColumns(0, 1, 0) joins two of them, giving 3 cells
            // while the column count stays at 2.
            cells.SetGrid(2, 2);
            cells.MergeColumns(0, 1, 0);
            Assert.Equal((3, 2), (cells.Count, cells.ColumnCount));

            // Recognition follows the user zones, so the second OCR zone comes back as a table.
            page.Recognize();
            page.GetOCRZones(out located);
            Characters characters;
            page.Characters(0, Type.Missing, out characters);
            Assert.Equal((2, ZONETYPE.WT_TABLE), (located.Count, All<OCRZone>(located)[1].Type));
            Assert.StartsWith("Hello from Galtarix", Text(characters));

            Image image;
            page.GetImage(out image);
            // A bar 800 pixels wide and 4 high.
            IPRORECT bar = new IPRORECT { left = 100, top = 450, right = 900, bottom = 454 };
            image.Fill(ref bar, 0, 0);
            IPRORECT all = new IPRORECT();
            RemovedLines lines;
            image.RemoveLines(ref all, out lines);
            RemovedLine line = All<RemovedLine>(lines).Single();
            // EndX is 899 because the rectangle's right edge of 900 is exclusive. Width is the
            // bar's height, 454 − 450 = 4.
            Assert.Equal((100, 899, 4, false), (line.StartX, line.EndX, line.Width, line.Vertical));
        }

        [Fact]
        public void RecognizeAndReadResults()
        {
            Document document = Load(multiPage);
            var statistics = new List<int>();
            // Recognize raises one statistics event per page, in page order 0, 1, 2.
            document.Pages.OnStatisticsChanged += (p, id, index) => statistics.Add(index);
            document.Recognize();
            List<Page> pages = All<Page>(document.Pages);
            Characters characters;
            pages[2].Characters(Type.Missing, Type.Missing, out characters);
            List<Character> letters = All<Character>(characters);
            IPROCHARACTER[] array = pages[2].CharacterArray();

            Assert.Equal("Page three text\n", Text(characters));
            Assert.Equal(letters.Select(c => c.Code), array.Select(c => c.Code));
            Assert.True(letters[0].left < letters[1].left && letters[1].left < letters[5].left);
            Assert.Equal(letters[0].left, array[0].left);
            Statistics pageStatistics;
            pages[2].GetStatistics(out pageStatistics);
            // "Page three text" has 3 words and 4 + 5 + 4 = 13 characters. The whole document has
            // 9 words and 11 + 11 + 13 = 35 characters.
            Assert.Equal((3, 13, 9, 35), (pageStatistics.WordNum, pageStatistics.CharNum, document.Statistics.WordNum, document.Statistics.CharNum));
            Assert.Equal(new[] { 0, 1, 2 }, statistics);

            // Engine.Links: the desktop applications for web links; Link.Image returns a COM IStream, which .NET on
            // Linux does not marshal: the wrapper's vtable leaves that slot unbound (VTable.ReadFunction)
            string applications = Directory.CreateDirectory(Path.Combine(folder, "applications")).FullName;
            File.WriteAllText(Path.Combine(applications, "browser.desktop"),
                "[Desktop Entry]\nName=Test Browser\nComment=Opens web pages\nExec=browser %U\nMimeType=text/html;x-scheme-handler/http;\n");
            string before = Environment.GetEnvironmentVariable("XDG_DATA_DIRS");
            // libc setenv changes the environment that native code reads. The finally block
            // restores the old value, or unsets the variable if it had none.
            setenv("XDG_DATA_DIRS", folder, 1);
            Links links;
            try
            {
                engine.Links(LINKTYPE.LT_URL, out links);
            }
            finally
            {
                if (before == null) unsetenv("XDG_DATA_DIRS"); else setenv("XDG_DATA_DIRS", before, 1);
            }
            // The link's IID comes from the .desktop file name without its extension.
            Link link = All<Link>(links).Single(l => l.IID == "browser");
            Assert.Equal(("Test Browser", "Opens web pages", 1), (link.Name, link.Description, link.Capa));
            Assert.Throws<NullReferenceException>(() => link.Image(false));
        }

        [DllImport("libc")]
        static extern int setenv(string name, string value, int overwrite);

        [DllImport("libc")]
        static extern int unsetenv(string name);

        [Fact]
        public void Export()
        {
            Document document = Load(onePage);
            document.Recognize();
            Converters converters;
            engine.GetConverters(out converters);
            Converter text, html, windows;
            converters.GetItem("Text", out text);
            converters.GetItem(1, out html);
            var added = new List<string>();
            // The handler is attached after the lookups, so only the clone is recorded.
            converters.OnConverterAdded += name => added.Add(name);
            converters.CloneConverter(text, "Windows text", out windows);
            ConverterProperty ending;
            windows.Item("LineEnding", out ending);
            ConverterEnumValues values;
            ending.GetEnumValues(out values);
            // The full dotted name and the short name "LineEnding" reach the same property: set as
            // "CRLF", it reads back as 1.
            windows["Windows text.LineEnding"] = "CRLF";

            string plain = Path.Combine(folder, "out.txt"), crlf = Path.Combine(folder, "crlf.txt"), page = Path.Combine(folder, "out.html");
            document.ConvertResults(plain, text);
            document.ConvertResults(crlf, windows);
            document.ConvertResults(page, html);

            Assert.Equal(new[] { "Text", "HTML", "Windows text" }, All<Converter>(converters).Select(c => c.Name));
            Assert.Equal(new[] { ("LF", 0), ("CRLF", 1) }, All<ConverterEnumValue>(values).Select(v => (v.Name, v.Value)));
            Assert.Equal((1, "Windows text"), ((int)windows["LineEnding"], added.Single()));
            // Each block's lines end in a newline, and an empty line separates the two blocks.
            Assert.Equal("Hello from Galtarix\nOmniPage stand-in test\n\nSecond block here\n", File.ReadAllText(plain));
            Assert.Equal(File.ReadAllText(plain).Replace("\n", "\r\n"), File.ReadAllText(crlf));
            // In HTML each block becomes a paragraph, and the lines inside a block are joined with
            // <br>.
            Assert.Contains("<p>Hello from Galtarix<br>\nOmniPage stand-in test</p>\n<p>Second block here</p>", File.ReadAllText(page));
        }

        [Fact]
        public void RemovingAPageOrZoneLeavesTheOthersInOrder()
        {
            Document document = Load(multiPage);
            Pages pages = document.Pages;
            List<int> ids = All<Page>(pages).Select(p => p.UniqueID).ToList();
            // Removing the middle page by index keeps the other two in their order.
            pages.Remove(1);
            Page first;
            pages.GetItem(0, out first);
            UserZones zones;
            first.GetUserZones(out zones);
            UserZone[] added = new UserZone[3];
            for (int i = 0; i < 3; i++)
                zones.Add(ZONETYPE.WT_FLOW, -1, out added[i]);
            // Removing a zone by object leaves the first and third zones in order.
            zones.Remove(added[1]);

            Assert.Equal(new[] { ids[0], ids[2] }, All<Page>(pages).Select(p => p.UniqueID));
            Assert.Equal(new[] { added[0].UniqueID, added[2].UniqueID }, All<UserZone>(zones).Select(z => z.UniqueID));
        }

        [Fact]
        public void AnItemIsFoundByIndexAndByObject()
        {
            Document document = Load(multiPage);
            Pages pages = document.Pages;
            Page last;
            pages.GetItem(2, out last);
            // MoveAt puts the last page first, so GetItem(0) returns a page with the same
            // UniqueID.
            pages.MoveAt(last, 0);
            Page moved;
            pages.GetItem(0, out moved);
            pages.Remove(moved);
            documents.Remove(0);

            Assert.Equal((last.UniqueID, 2, 0), (moved.UniqueID, pages.Count, documents.Count));
            // Once the document has been removed by index, removing it again by object throws a
            // COMException.
            Assert.Throws<COMException>(() => documents.Remove(document));
        }

        [Fact]
        public void RemovePunchHolesClearsTheHolesDetectPunchHolesFound()
        {
            // a white 600x800 page with two black discs 31 pixels across by its left edge, and below them a black
            // square of that size, which is no hole
            const int width = 600, height = 800;
            byte[] bytes = Enumerable.Repeat((byte)255, width * height).ToArray();
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                    if ((x - 40) * (x - 40) + (y - 200) * (y - 200) <= 225 || (x - 40) * (x - 40) + (y - 500) * (y - 500) <= 225
                        || (x >= 25 && x <= 55 && y >= 700 && y <= 730))
                        bytes[y * width + x] = 0;
            MemoryBitmaps bitmaps;
            engine.GetMemoryBitmaps(out bitmaps);
            MemoryBitmap bitmap;
            bitmaps.Add(new ImageInfo { Width = width, Height = height, BitsPerPixel = 8, DPIX = 100, DPIY = 100 }, bytes, Type.Missing, out bitmap);
            Document document;
            documents.Add(out document);
            Image image;
            document.LoadBitmap(bitmap, -1).GetImage(out image);

            IPRORECT[] holes = image.DetectPunchHoles(null, 20, 40);
            image.RemovePunchHoles(holes);

            // The rectangles have exclusive right and bottom edges. The disc at y 200 spans rows
            // 185–215, reported as 185 to 216. The square is not reported.
            Assert.Equal(new[] { (25, 185, 56, 216), (25, 485, 56, 516) }, holes.Select(h => (h.left, h.top, h.right, h.bottom)));
            Assert.Empty(image.DetectPunchHoles(null, 20, 40));
            // The black square is still on the page, so the page is not blank.
            Assert.False(image.IsBlank());
        }
    }
}
