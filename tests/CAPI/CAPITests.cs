/*
 * Tests for the C API wrapper. Each test body runs inside Run, which initialises the one
 * process-wide engine with the APIPLUS module and force-quits it afterwards, so the next test
 * starts from an uninitialised engine. The tests cover how init and licence errors are reported,
 * engine facts and paths, and a stream handler that keeps settings files in memory. They also
 * cover the setting tree (typed nodes, clone, copy, save, reload, defaults, delete) and how
 * languages are chosen and looked up.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Galtarix.OmniPageCSDK.ArgTypes;
using Galtarix.OmniPageCSDK.CAPI;
using Galtarix.OmniPageCSDK.Objects;
using Xunit;

namespace Galtarix.OmniPageCSDK.Tests.CAPI
{
    // One class: the C API engine is one per process, so these run one after the other.
    public partial class CAPITests
    {
        /// <summary>
        /// Init comes first and ForceQuit sits in finally, so a failed assertion inside job still
        /// shuts the engine down. Without that, the next test's Init would find the engine still
        /// running.
        /// </summary>
        static void Run(Action job)
        {
            Engine.Init("Galtarix", "Tests", apiplus: true);
            try
            {
                job();
            }
            finally
            {
                Engine.ForceQuit();
            }
        }

        [Fact]
        public void StartAndStop()
        {
            Run(() =>
            {
                // The error comes back as a CSDKException whose RECERR property holds the code.
                // APIPLUS reports REC_OK as its init code because Run passes apiplus: true.
                Assert.Equal(RECERR.RCERR_OEMFEAUNAVAIL, Assert.Throws<CSDKException>(() => Engine.TestAuthorized(1)).RECERR);
                Assert.Equal(RECERR.REC_OK, Engine.ModulesInfo.Single(m => m.name == "APIPLUS").initcode);
            });
            // This is outside Run, after ForceQuit. A raw C call now returns API_INIT_ERR instead
            // of throwing, which shows the engine really is down.
            string serial = null;
            Assert.Equal(RECERR.API_INIT_ERR, RecAPI.kRecGetSerialNumber(ref serial));
        }

        [Fact]
        public void LicenceSetBeforeInitMakesInitFail()
        {
            // A key set before Init makes Init throw. The exception message is the error name
            // followed by its code in hex, and Engine.RECERR keeps that last error after the
            // throw.
            Engine.SetLicenseKey("licence.lcxz", "ABCD-1234");
            CSDKException e = Assert.Throws<CSDKException>(() => Engine.Init("Galtarix", "Tests"));
            Assert.Equal(RECERR.API_LICENSEVALIDATION_ERR, e.RECERR);
            Assert.Equal("API_LICENSEVALIDATION_ERR (0x80040003)", e.Message);
            Assert.Equal(RECERR.API_LICENSEVALIDATION_ERR, Engine.RECERR);
            // The three-argument overload also leaves Init failing.
            Engine.SetLicenseKey("licence.lcxz", "21", "ABCD-1234");
            Assert.Throws<CSDKException>(() => Engine.Init("Galtarix", "Tests"));
            // A later Init through Run still succeeds and reports the wrapper's own
            // RECAPI_VERSION.
            Run(() => Assert.Equal(RecAPI.RECAPI_VERSION, Engine.Version));
        }

        [Fact]
        public void EngineFactsAndPaths()
        {
            Run(() =>
            {
                Assert.Equal("", Engine.SerialNumber);
                Assert.Equal(RECERR.REC_OK, Engine.SetLibraryPath(AppContext.BaseDirectory));
                // A folder that does not exist is reported through the return value,
                // API_PARAMETER_ERR, not through an exception.
                Assert.Equal(RECERR.API_PARAMETER_ERR, Engine.SetDataPath("/no/such/folder"));
                Assert.Equal(RECERR.REC_OK, RecAPIPlus.RecSetOCRThreadCount(0, 3));
                int threads;
                RecAPIPlus.RecGetOCRThreadCount(0, out threads);
                Assert.Equal(3, threads);

                // settings files go through the stream handler
                var files = new Dictionary<string, MemoryStream>();
                var handles = new Dictionary<IntPtr, MemoryStream>();
                // Open for writing stores a fresh stream under the name. Open for reading wraps a
                // copy of the stored bytes, so reading never moves the stored stream. A handle is
                // the count plus one, so the first handle is 1. Read and Write copy between the
                // native buffer and a managed array with Marshal.Copy. Read returns the bytes
                // read, which is 0 at the end.
                Engine.SetIOStreamHandler(new IOStreamCB
                {
                    Open = (name, write) => { var s = write != 0 ? files[name] = new MemoryStream() : new MemoryStream(files[name].ToArray()); IntPtr h = (IntPtr)(handles.Count + 1); handles[h] = s; return h; },
                    Read = (h, buf, len) => { var b = new byte[len]; int n = handles[h].Read(b, 0, len); Marshal.Copy(b, 0, buf, n); return n; },
                    Write = (h, buf, len) => { var b = new byte[len]; Marshal.Copy(buf, b, 0, len); handles[h].Write(b, 0, len); return len; },
                    Close = h => handles.Remove(h)
                });
                // The settings file exists only in the files dictionary, not on disk.
                Assert.Equal(RECERR.REC_OK, RecAPIPlus.RecSaveSettings(0, "in-memory.sts"));
                // The handler is cleared before the check, so later file I/O goes to disk again.
                Engine.SetIOStreamHandler(null);
                Assert.Equal("APIPlus.OCRThreadCount=3\n", System.Text.Encoding.UTF8.GetString(files["in-memory.sts"].ToArray()));
            });
        }

        /// <summary>
        /// Enum type for a custom setting. Its member names become the setting's symbolic values,
        /// for example "Draft".
        /// </summary>
        enum Quality { Draft = 1, Fine = 2 }

        [Fact]
        public void Settings()
        {
            Run(() =>
            {
                var settings = new SettingCollection();
                SettingNode apiplus = settings["APIPlus"];
                Assert.Contains("APIPlus.OutputLevel", apiplus.Cast<SettingNode>().Select(n => n.Name));
                Assert.Equal(new[] { "OUTLEVEL_BASIC", "OUTLEVEL_ADVANCED" }, apiplus["OutputLevel"].Enums.Cast<SEnumTypeElement>().Select(e => e.id));

                // The dotted names put the three nodes under a new "APIPlus.Example" branch, which
                // holds no value of its own.
                var quality = new SettingNode(apiplus, "Example.Quality", 0, Quality.Fine);
                // STSF_DONTSAVE keeps Weights out of the saved file, which is why it is missing
                // from the text checked below.
                var weights = new SettingNode(apiplus, "Example.Weights", STSFLAGS.STSF_DONTSAVE, new double[] { 0.5, 1.5 });
                var title = new SettingNode(apiplus, "Example.Title", 0, "none");
                Assert.False(settings["APIPlus.Example"].HasSetting);
                quality.EnumValue = Quality.Draft;
                weights.DoubleArray[1] = 2.5;
                title.StringValue = "Zürich";
                // An array's symbolic value is its items joined by commas: 0.5 and 2.5 give
                // "0.5,2.5".
                Assert.Equal(new[] { "Draft", "0.5,2.5", "Zürich" }, new[] { quality.SymbolicValue, weights.SymbolicValue, title.StringValue });
                Assert.Equal(STSFLAGS.STSF_DONTSAVE, weights.Flags);
                // The default is kept apart from the current value, so index 1 still defaults to
                // 1.5 after being set to 2.5.
                Assert.Equal(1.5, weights.DoubleArray.DefaultAt(1));
                // 7 is neither Draft (1) nor Fine (2), so setting it throws.
                Assert.Throws<CSDKException>(() => quality.IntValue = 7);

                quality.Clone("Quality2");
                Assert.Equal("APIPlus.Example.Quality", settings["APIPlus.Example.Quality2"].CloneOrigin.Name);
                // The value is copied into collection 1. A separate SettingCollection(1) object
                // then reads Draft, which is 1.
                quality.Copy(new SettingCollection(1), false);
                Assert.Equal((int)Quality.Draft, new SettingCollection(1)["APIPlus.Example.Quality"].IntValue);

                string file = Path.GetTempFileName();
                settings["APIPlus.Example"].Save(file, false, false);
                // The saved text lists Quality, Title and then the clone Quality2, each with its
                // symbolic value. Weights is left out.
                Assert.Equal("APIPlus.Example.Quality=Draft\nAPIPlus.Example.Title=Zürich\nAPIPlus.Example.Quality2=Draft\n", File.ReadAllText(file));
                settings["APIPlus.Example"].SetToDefault(true);
                Assert.True(quality.IsDefault);
                // Loading the file undoes the reset and brings back "Zürich", so the non-ASCII
                // text survives the round trip.
                Assert.Equal(RECERR.REC_OK, RecAPIPlus.RecLoadSettings(0, file));
                Assert.Equal("Zürich", title.StringValue);
                File.Delete(file);

                settings["APIPlus.Example"].Delete(true);
                // The node objects outlive the deleted settings, and reading one afterwards throws
                // STSMN_NOSETTING_ERR.
                Assert.Equal(RECERR.STSMN_NOSETTING_ERR, Assert.Throws<CSDKException>(() => quality.IntValue).RECERR);
            });
        }

        [Fact]
        public void SymbolicValueLongerThanTheFirstBuffer()
        {
            Run(() =>
            {
                string text = new string('x', 100);
                // Checks that a 100-character value comes back whole through SymbolicValue.
                var node = new SettingNode(new SettingCollection()["APIPlus"], "Long", 0, text, false);
                Assert.Equal(text, node.SymbolicValue);
            });
        }

        [Fact]
        public void Languages()
        {
            Run(() =>
            {
                var languages = new Languages();
                // A new Languages object starts with English only.
                Assert.Equal(new[] { LANGUAGES.LANG_ENG }, languages.Current);
                languages.Manage(MANAGE_LANG.ADD_LANG, LANGUAGES.LANG_POL);
                // Appending "+fr" to the LanguagesPlus string adds French. Current then lists the
                // languages in ENG, FRE, POL order, not in the order they were added.
                languages.LanguagesPlus = languages.LanguagesPlus + "+fr";
                Assert.Equal(new[] { LANGUAGES.LANG_ENG, LANGUAGES.LANG_FRE, LANGUAGES.LANG_POL }, languages.Current);
                languages.SingleLanguageDetection = true;
                Assert.True(languages.SingleLanguageDetection);
                Assert.Equal(1250, languages[LANGUAGES.LANG_POL].codepage);
                Assert.Equal(LANGUAGES.LANG_GER, Objects.Languages.Find("ger"));
                LANGUAGES[] matches;
                // Find by name prefix "D" returns the first match, Dutch, and puts every match
                // (Dutch, then Danish) in matches.
                Assert.Equal(LANGUAGES.LANG_DUT, Objects.Languages.Find(LANGUAGE_CODE.LCODE_NAME, "D", out matches));
                Assert.Equal(new[] { LANGUAGES.LANG_DUT, LANGUAGES.LANG_DAN }, matches);
                // Find by a LANGUAGE_INFO with codepage 1250 returns every language using that
                // codepage.
                Assert.Equal(new[] { LANGUAGES.LANG_POL, LANGUAGES.LANG_CZH }, Objects.Languages.Find(new LANGUAGE_INFO { codepage = 1250 }));
                Assert.Equal(RECERR.API_PARAMETER_ERR, Assert.Throws<CSDKException>(() => Objects.Languages.Find("Klingon")).RECERR);
            });
        }
    }
}
