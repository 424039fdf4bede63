/*
 * Main calls the engine in a fixed order: licence key, two Init attempts, an authorization check,
 * a settings round trip through a file, and language selection, followed by an optional
 * recognition pass. The same SettingCollection goes to Recognize, which takes its output format
 * from it. Only CSDKException is caught: during the first Init and the authorization check it is
 * reported and ignored, and from Recognize it is turned into exit code 1. ForceQuit runs before
 * the exit code is returned.
 */
using System;
using System.IO;
using System.Linq;
using Galtarix.OmniPageCSDK.ArgTypes;
using Galtarix.OmniPageCSDK.CAPI;
using Galtarix.OmniPageCSDK.Objects;

// The C API and Objects example: starts the engine, reads and changes a setting, chooses a language; given an
// image file, turns it into a document, finds a word in it and converts it to a text file.
// Usage: CAPIExample [image file [word]]
class Program
{
    static int Main(string[] args)
    {
        // The key is set before Init, so the first Init attempt uses it, and a refusal is only
        // printed.
        Engine.SetLicenseKey("licence.lcxz", "ABCD-1234");
        try
        {
            Engine.Init("Galtarix", "CAPIExample");
        }
        catch (CSDKException e)
        {
            Console.WriteLine("Init with a licence key: refused, " + e.Message);
        }

        // This second Init is outside any try, so a failure here ends the program.
        Engine.Init("Galtarix", "CAPIExample", apiplus: true);
        Console.WriteLine("Init without a licence: engine version " + Engine.Version + ", serial number \"" + Engine.SerialNumber + "\"");
        foreach (KRECMODULEINFO module in Engine.ModulesInfo)
            Console.WriteLine("  module " + module.name + " " + module.version + ": " + module.initcode);
        try
        {
            // A failure is printed as its RECERR code and the program goes on.
            Engine.TestAuthorized(1);
        }
        catch (CSDKException e)
        {
            Console.WriteLine("TestAuthorized: " + e.RECERR);
        }

        SettingCollection settings = new SettingCollection();
        SettingNode threads = settings["APIPlus.OCRThreadCount"];
        Console.WriteLine("Setting " + threads.Name + " = " + threads.IntValue + " (default " + threads.DefaultIntValue + ")");
        // The value is set through the Objects wrapper and then read through the C API call below,
        // so the two printed values can be compared.
        threads.IntValue = 4;
        int count;
        RecAPIPlus.RecGetOCRThreadCount(0, out count);
        Console.WriteLine("Changed to " + threads.SymbolicValue + ", RecGetOCRThreadCount: " + count + ", default: " + threads.IsDefault);
        string file = Path.Combine(Path.GetTempPath(), "CAPIExample.sts");
        // The file is saved before the reset, so loading it afterwards can bring back the changed
        // value.
        CSDKException.Check(RecAPIPlus.RecSaveSettings(0, file));
        CSDKException.Check(RecAPIPlus.RecSetDefaultSettings(0));
        Console.WriteLine("Saved to " + file + " (" + File.ReadAllText(file).Trim() + "), reset to " + threads.IntValue);
        CSDKException.Check(RecAPIPlus.RecLoadSettings(0, file));
        Console.WriteLine("Loaded back: " + threads.IntValue);

        Languages languages = new Languages(settings);
        Console.WriteLine("Languages: " + string.Join(", ", languages.Current));
        // English is named by its enum value and German is looked up by name through
        // Languages.Find.
        languages.Current = new LANGUAGES[] { LANGUAGES.LANG_ENG, Languages.Find("German") };
        Console.WriteLine("Chosen: " + languages.LanguagesPlus + " = " + string.Join(", ", languages.Current.Select(l => languages[l].name)));

        int exit = 0;
        try
        {
            // Recognition runs only when an image path is given, and the search word defaults to
            // "the". Exception types other than CSDKException are not caught here.
            if (args.Length > 0)
                Recognize(settings, args[0], args.Length > 1 ? args[1] : "the");
        }
        catch (CSDKException e)
        {
            Console.WriteLine("Failed: " + e.Message);
            exit = 1;
        }

        Engine.ForceQuit();
        return exit;
    }

    static void Recognize(SettingCollection settings, string image, string word)
    {
        // The document sits beside the image with the extension changed, so scan.tif gives
        // scan.capidoc.
        string document = Path.ChangeExtension(image, ".capidoc");
        RECERR rc = RecAPIPlus.RecProcessPagesEx(0, document, new string[] { image },
            new ONETOUCH_CB((page, percent, context) => Console.WriteLine("  page " + page + " done, " + percent + " %")));
        RECERR[] errors;
        // The per-file error list is read and printed before Check, so it appears even when
        // processing failed.
        RecAPIPlus.RecGetRPPErrorList(out errors);
        Console.WriteLine("RecProcessPagesEx " + image + " -> " + document + ": " + rc + ", per file: " + string.Join(", ", errors));
        CSDKException.Check(rc);

        IntPtr doc;
        int pages;
        STATISTIC statistic;
        CSDKException.Check(RecAPIPlus.RecOpenDoc(0, document, out doc));
        CSDKException.Check(RecAPIPlus.RecGetPageCount(0, doc, out pages));
        CSDKException.Check(RecAPIPlus.RecGetPageStatistics(0, doc, 0, out statistic));
        Console.WriteLine("Document: " + pages + " page(s); page 0: " + statistic.lines + " lines, " + statistic.words + " words, "
            + statistic.characters + " characters, confidence " + statistic.confidence + "; pages processed: " + Engine.ProcessedPageCount);

        IntPtr finder;
        FoundText found;
        rc = RecAPIPlus.RecFindTextFirst(doc, RecAPIPlus.FT_FIRST, RecAPIPlus.FT_FIRST, new string[] { word }, FindTextFlags.FTF_DEFAULT, 2, out finder, out found);
        // Each match advances through RecFindTextNext until the result is no longer REC_OK, and
        // that final code is printed as the reason the search ended.
        for (; rc == RECERR.REC_OK; rc = RecAPIPlus.RecFindTextNext(finder, out found))
        {
            Console.WriteLine("Found \"" + word + "\" on page " + found.page + ", word " + found.position + ", at (" + found.rect.left + "," + found.rect.top
                + ")-(" + found.rect.right + "," + found.rect.bottom + "): \"" + found.text + "\"");
        }
        Console.WriteLine("Search ended: " + rc);
        RecAPIPlus.RecFindTextClose(finder);

        OutputFormats formats = settings.OutputFormats;
        formats.Current = "Text";
        // The output extension comes from the chosen format's own entry, so the text file name
        // follows whichever format is current.
        string text = Path.ChangeExtension(image, "." + formats[formats.Current].extension);
        CSDKException.Check(RecAPIPlus.RecConvert2Doc(0, doc, text));
        Console.WriteLine("Formats: " + string.Join(", ", OutputFormats.Formats) + "; converted to " + formats.Current + ", " + text + ":");
        Console.Write(File.ReadAllText(text));
        CSDKException.Check(RecAPIPlus.RecCloseDoc(0, doc));
    }
}
