/*
 * Drives the Engine object through xUnit, one test per job. Each test gets its own Engine,
 * initialised in the constructor, and a temporary folder; Dispose disposes the engine and then
 * deletes the folder. Most tests fetch a collection through an engine Get method with an out
 * parameter, change it, and read it back as a typed list through All. Settings and user
 * dictionaries are saved into the folder, reset, and loaded again to show the state survives.
 * Failing calls are expected to throw COMException, whose HResult GetErrorInfo maps back to an
 * error name and description.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Galtarix.OmniPageCSDK.IproPlus;
using Xunit;

namespace Galtarix.OmniPageCSDK.Tests.IproPlus
{
    // the engine jobs on the engine stand-in, then the rules they rest on
    public class EngineJobTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so no engine state or folder is
        /// shared between tests.
        /// </summary>
        readonly Engine engine = new Engine();
        /// <summary>
        /// CreateTempSubdirectory makes a uniquely named directory under the system temp path;
        /// FullName gives an absolute path that later Path.Combine calls build on.
        /// </summary>
        readonly string folder = Directory.CreateTempSubdirectory("iproplus").FullName;

        /// <summary>
        /// Every test relies on this Init having already run; the second argument comes back as
        /// ProductName in StartTheEngine.
        /// </summary>
        public EngineJobTests() => engine.Init("Galtarix", "EngineJobTests");

        public void Dispose()
        {
            engine.Dispose();
            // The deletion is recursive (true), so the settings and dictionary files the tests
            // wrote go with the folder.
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Cast throws InvalidCastException if any item is not a T. ToList walks the collection
        /// once, so the result can be counted, indexed and queried repeatedly.
        /// </summary>
        static List<T> All<T>(System.Collections.IEnumerable collection) => collection.Cast<T>().ToList();

        [Fact]
        public void StartTheEngine()
        {
            // These values are set before SaveSettings so they are written to the file.
            // SetDefaults then resets them to 0 and English, and LoadSettings must restore 1500
            // and German for the later assertion to hold.
            engine.TimeOut = 1500;
            engine.WindowHandle = new IntPtr(42);
            engine.UILang = LANGUAGES.LANG_GER;
            engine.SetDialogFolderPath(DIALOG_FOLDER.DF_IMAGES, "/data/images");
            string file = Path.Combine(folder, "engine.sts");
            engine.SaveSettings(file);
            engine.SetDefaults();
            Assert.Equal((0, LANGUAGES.LANG_ENG), (engine.TimeOut, engine.UILang));
            engine.LoadSettings(file);
            IntPtr helpWindow = IntPtr.Zero;
            // The handler keeps the window argument of OnHelp. ScannerWizard receives
            // engine.WindowHandle, so the assertion below expects the wizard to raise OnHelp with
            // that same window, 42.
            engine.OnHelp += (caller, window, type, item) => helpWindow = window;
            engine.GetScanners(out Scanners scanners);
            scanners.ScannerWizard("EngineJobTests", engine.WindowHandle);

            // Both handles are cast to long so they compare against the literal 42.
            Assert.Equal((1500, LANGUAGES.LANG_GER, 42L, 42L), (engine.TimeOut, engine.UILang, (long)engine.WindowHandle, (long)helpWindow));
            // ProcessID must equal the test's own process ID, so the engine runs in-process; 2101
            // is also the version every module reports in ListTheModules.
            Assert.Equal(("EngineJobTests", Environment.ProcessId, 2101), (engine.ProductName, engine.ProcessID, engine.Version));
            Assert.Equal("/data/images", engine.GetDialogFolderPath(DIALOG_FOLDER.DF_IMAGES));
            Assert.True(engine.IsMultiPageFormat(IMF_FORMAT.FF_TIFG4));
            Assert.False(engine.IsMultiPageFormat(IMF_FORMAT.FF_JPG));
        }

        [Fact]
        public void ListTheModules()
        {
            ModuleInfos modules;
            engine.GetModuleInfos(out modules);
            List<ModuleInfo> all = All<ModuleInfo>(modules);

            // Matching Count against the enumerated items shows that enumeration neither skips nor
            // repeats an item.
            Assert.Equal(modules.Count, all.Count);
            Assert.Contains(KRECMODULES.INFO_OCR, all.Select(m => m.ID));
            // Every module must report both MS_LOADED and the engine's version.
            Assert.All(all, m => Assert.Equal((MODULESTATUS.MS_LOADED, 2101), (m.InitCode, m.Version)));
        }

        [Fact]
        public void ChooseLanguages()
        {
            RecognitionLanguages languages;
            engine.GetRecognitionLanguages(out languages);
            var changes = new List<(LANGUAGES, bool)>();
            // Each change event appends one (language, enabled) pair, so the list records order as
            // well as content.
            languages.OnLanguageChanged += (language, enabled) => changes.Add((language, enabled));
            // German is found by its three-letter code; Single throws if no language or more than
            // one has that code.
            RecognitionLanguage german = All<RecognitionLanguage>(languages).Single(l => l.Name_639_2B == "ger");
            german.Enabled = true;
            // Per the expected list, enabling German raises one event and DisableAll raises one
            // for each language still enabled, English and then German. Languages that were
            // already disabled raise nothing.
            languages.DisableAll();

            Assert.Equal(new[] { (LANGUAGES.LANG_GER, true), (LANGUAGES.LANG_ENG, false), (LANGUAGES.LANG_GER, false) }, changes);
            Assert.Equal((LANGUAGES.LANG_GER, "German", 0x0407), (german.ID, german.Name, german.WinLangID));

            SpellLanguages spell;
            UILanguages ui;
            VerticalDictionaries verticals;
            VerticalDictionary legal;
            engine.GetSpellLanguages(out spell);
            engine.GetUILanguages(out ui);
            engine.GetVerticalDictionaries(out verticals);
            verticals.GetItem("Legal (German)", out legal);
            legal.Enabled = true;
            Assert.Contains(LANGUAGES.LANG_FRE, All<SpellLanguage>(spell).Select(l => l.ID));
            Assert.Contains("Italian", All<UILanguage>(ui).Select(l => l.Name));
            Assert.Equal((LANGUAGES.LANG_GER, "Legal (German)"), (legal.Language, All<VerticalDictionary>(verticals).Single(v => v.Enabled).Name));
            languages.Dispose();
        }

        [Fact]
        public void ChooseBarcodeTypes()
        {
            BarcodeTypes types;
            BarcodeType qr;
            engine.GetBarcodeTypes(out types);
            // Disabling everything first leaves QR as the only enabled type once it is switched on
            // below.
            types.DisableAll();
            // GetItem takes a position, and BAR_QR's integer value is used as that position, so
            // item order here follows the enum values.
            types.GetItem((int)BAR_TYPE.BAR_QR, out qr);
            qr.Enabled = true;

            Assert.Equal(new[] { BAR_TYPE.BAR_QR }, All<BarcodeType>(types).Where(t => t.Enabled).Select(t => t.ID));
            // Count must equal the integer value of BAR_SIZE.
            Assert.Equal(((int)BAR_TYPE.BAR_SIZE, "QR Code"), (types.Count, qr.Name));
            types.EnableAll();
            Assert.All(All<BarcodeType>(types), t => Assert.True(t.Enabled));
        }

        [Fact]
        public void ManageSettings()
        {
            SettingManager settings;
            SettingNode node, uiLang;
            engine.GetSettingManager(out settings);
            // Allowed values and their names are parallel arrays, so 1 is "fast", 2 is "balanced"
            // and 4 is "exact". The default is 2.
            settings.AddEnumSetting("Test.Output.Mode", 2, new[] { 1, 2, 4 }, new[] { "fast", "balanced", "exact" }, STSAPICONSTANTS.STSFLG_DEFAULT, out node);
            settings.AddArraySetting("Test.Margins", new[] { 10, 20 }, STSAPICONSTANTS.STSFLG_DEFAULT, out _);
            settings.SetSettingValue("Test.Output.Mode", 0, "exact");
            // Index 1 replaces only the second element, turning {10, 20} into {10, 25}.
            settings.SetSettingValue("Test.Margins", 1, 25);
            string file = Path.Combine(folder, "settings.sts");
            settings.Save(file);

            Assert.Equal((4, 2, "exact", STSTYPES.STS_ENUM), ((int)node.GetValue(), (int)node.DefaultValue(), node.SymbolicValue, node.Type));
            Assert.Equal(new[] { 10, 25 }, (int[])settings.GetSettingValue("Test.Margins"));
            object values, names;
            node.GetEnumInfo(out values, out names);
            Assert.Equal(new[] { 1, 2, 4 }, (int[])values);
            Assert.Equal(new[] { "fast", "balanced", "exact" }, (string[])names);
            settings.GetItem("Engine.UILang", out uiLang);
            Assert.Equal(("UILang", "Engine.UILang", 0), (uiLang.Name, uiLang.FullName, (int)uiLang.GetValue()));
            // The dotted names form a tree: the top level enumerates only the existing Engine node
            // and the new Test node.
            Assert.Equal(new[] { "Engine", "Test" }, All<SettingNode>(settings).Select(n => n.Name));
            // The saved file holds the setting as one tab-separated line: name, type, 0 and the
            // value 4.
            Assert.Contains("Test.Output.Mode\tenum\t0\t4", File.ReadAllLines(file));

            // SetDefaults would return Mode to 2 and Margins to {10, 20}, so reading back 4 and 25
            // shows that Load restored the saved file.
            settings.SetDefaults();
            settings.Load(file);
            Assert.Equal((4, 25), ((int)settings.GetSettingValue("Test.Output.Mode"), (int)settings.GetSettingValue("Test.Margins", 1)));
        }

        [Fact]
        public void KeepUserDictionaries()
        {
            UDManager ud;
            UDSections sections;
            UDSection names;
            UDItems items;
            engine.GetUDManager(out ud);
            // Create opens a new, empty dictionary; the sections and items below belong to it.
            ud.Create();
            ud.GetUDSections(out sections);
            sections.Add("Names", out names);
            names.GetUDItems(out items);
            items.Add("Zoltan", ITEMATTRIBUTE.WALITERAL, out _);
            items.Add("Anna", ITEMATTRIBUTE.WALITERAL, out _);
            items.Add("Bea", ITEMATTRIBUTE.WALITERAL, out _);
            // Removal is by value and keeps the remaining items in insertion order: Anna, then
            // Bea.
            items.Remove("Zoltan");
            Assert.True(ud.IsDirty);
            string file = Path.Combine(folder, "names.ud");
            ud.SaveAs(file);
            ud.Close();
            Assert.Equal(0, sections.Count);

            ud.Open(file);
            UDSection found;
            sections.GetItem("Names", out found);
            found.GetUDItems(out items);
            // After Open, Name is the path that was opened and IsDirty is false again.
            Assert.Equal((file, false), (ud.Name, ud.IsDirty));
            Assert.Equal(new[] { "Anna", "Bea" }, All<UDItem>(items).Select(i => i.Value));
            Assert.Equal(ITEMATTRIBUTE.WALITERAL, All<UDItem>(items)[0].Attribute);
        }

        [Fact]
        public void AnErrorFromTheEngineBecomesAnExceptionItsErrorInfoNames()
        {
            SettingManager settings;
            engine.GetSettingManager(out settings);
            // An unknown setting name surfaces as a COMException rather than a null value.
            COMException e = Assert.Throws<COMException>(() => settings.GetSettingValue("No.Such.Setting"));
            string name;
            // GetErrorInfo returns the description and passes the symbolic name through the out
            // parameter.
            string description = engine.GetErrorInfo(e.HResult, out name);
            Assert.Equal(("IPRO_NOT_FOUND_ERR", "No item with that index or name."), (name, description));
            Assert.Throws<COMException>(() => engine.UILang = LANGUAGES.LANG_ICE); // not a UI language
            Assert.Throws<COMException>(() => engine.LoadSettings(Path.Combine(folder, "missing.sts")));
        }

        [Fact]
        public void AnEnumeratorWalksEveryItemOnce()
        {
            RecognitionLanguages languages;
            engine.GetRecognitionLanguages(out languages);
            var seen = new List<LANGUAGES>();
            // The enumerator is driven by hand; Current is typed object, so each item is cast.
            var walk = languages.GetEnumerator();
            while (walk.MoveNext())
                seen.Add(((RecognitionLanguage)walk.Current).ID);
            // After Reset, a single MoveNext must land on the first item again.
            walk.Reset();
            walk.MoveNext();

            // Item IDs must run 0, 1, 2 and so on up to Count - 1: each position appears once, in
            // order, and equals the ID.
            Assert.Equal(Enumerable.Range(0, languages.Count).Select(i => (LANGUAGES)i), seen);
            Assert.Equal(LANGUAGES.LANG_ENG, ((RecognitionLanguage)walk.Current).ID);
        }

        [Fact]
        public void EventsStopAfterTheLastHandlerIsRemoved()
        {
            RecognitionLanguages languages;
            RecognitionLanguage french;
            engine.GetRecognitionLanguages(out languages);
            languages.GetItem((int)LANGUAGES.LANG_FRE, out french);
            int calls = 0;
            // The first handler adds 1 and the second adds 10, so the total shows which handlers
            // ran on each change.
            RecognitionLanguages.LanguageChangedHandler first = (l, e) => calls++, second = (l, e) => calls += 10;
            languages.OnLanguageChanged += first;
            languages.OnLanguageChanged += second;
            french.Enabled = true;
            languages.OnLanguageChanged -= first;
            french.Enabled = false;
            languages.OnLanguageChanged -= second;
            french.Enabled = true;

            // First change, both handlers: 11. Second change, only second: 10. Third change, none:
            // 0. Total 21.
            Assert.Equal(11 + 10, calls);
        }

        [Fact]
        public void ALicenceIsRefused()
        {
            COMException byKey = Assert.Throws<COMException>(() => engine.Init("Galtarix", "EngineJobTests", "", "ABCD-1234"));
            COMException byFile = Assert.Throws<COMException>(() => engine.Init("Galtarix", "EngineJobTests", "licence.lcxz"));
            COMException loaded = Assert.Throws<COMException>(() => engine.LoadLicenseFile("licence.lcxz", 1, 2));
            string name;
            engine.GetErrorInfo(loaded.HResult, out name);

            Assert.Equal("IPRO_LICENSE_ERR", name);
            // Refusal by key, by file at Init, and through LoadLicenseFile all give the same
            // HResult.
            Assert.Equal(new[] { loaded.HResult, loaded.HResult }, new[] { byKey.HResult, byFile.HResult });
            Assert.Equal("", engine.SerialNumber);
        }
    }
}
