/*
 * Main keeps one Engine in a using block, so it is disposed after the optional recognition pass.
 * Event handlers are attached before the calls that can raise them. Each collection (modules,
 * languages, settings, image files, documents, converters) comes from the engine through an out
 * parameter. Recognize uses the same engine: it loads and recognises a document, prints each
 * page's characters and the document statistics, converts the document with the "Text" converter
 * and then closes it.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Galtarix.OmniPageCSDK.IproPlus;

// The IproPlus wrappers' example: starts the engine, lists the recognition languages and the modules,
// sets and reads a setting and saves the settings to a file; given an image file, it loads the file into a
// document, recognises it, prints the text and the statistics and converts it to a text file.
// Usage: IproPlusExample [settings file [image file [text file]]]
class Program
{
	static int Main(string[] args)
	{
		// args[0] is the settings file, with a temp-folder file as the default; args[1] is the
		// image and args[2] the text file.
		string settingsFile = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "IproPlusExample.sts");
		using (Engine engine = new Engine())
		{
			// The handler is attached before Init, so module changes that happen during Init are
			// printed.
			engine.OnModuleStateChange += (path, module, status) => Console.WriteLine("  module " + module + ": " + status);
			try
			{
				engine.Init("Galtarix", "IproPlusExample", "", "ABCD-1234");
			}
			catch (COMException e)
			{
				String name;
				// GetErrorInfo turns the COMException's HResult into a name and a description for
				// the message.
				String description = engine.GetErrorInfo(e.HResult, out name);
				Console.WriteLine("Init with a licence key: refused, " + name + ": " + description);
			}

			Console.WriteLine("Init without a licence:");
			// Unlike the first attempt, this Init is not guarded, so a failure here ends the
			// program.
			engine.Init("Galtarix", "IproPlusExample");
			Console.WriteLine("Engine " + engine.ProductName + ", version " + engine.Version + ", serial number \"" + engine.SerialNumber + "\", process " + engine.ProcessID);

			ModuleInfos modules;
			engine.GetModuleInfos(out modules);
			Console.WriteLine("Modules (" + modules.Count + "):");
			foreach (ModuleInfo module in modules)
				Console.WriteLine("  " + module.ID + " version " + module.Version + ": " + module.InitCode);

			RecognitionLanguages languages;
			engine.GetRecognitionLanguages(out languages);
			languages.OnLanguageChanged += (language, enabled) => Console.WriteLine("  language changed: " + language + (enabled ? " enabled" : " disabled"));
			RecognitionLanguage german;
			// The language is fetched by its enum value cast to int; it is enabled after
			// OnLanguageChanged is attached, so the change can be printed.
			languages.GetItem((int)LANGUAGES.LANG_GER, out german);
			german.Enabled = true;
			Console.WriteLine("Recognition languages (" + languages.Count + "):");
			foreach (RecognitionLanguage language in languages)
				Console.WriteLine("  " + language.ID + " " + language.Name + " (" + language.Name_639_1 + ")" + (language.Enabled ? " enabled" : ""));

			SettingManager settings;
			engine.GetSettingManager(out settings);
			settings.SetSettingValue("Engine.TimeOut", 0, 30000);
			// The value is read back both through GetSettingValue and through the engine's TimeOut
			// property.
			Console.WriteLine("Setting Engine.TimeOut set to 30000, read back: " + settings.GetSettingValue("Engine.TimeOut") + " (Engine.TimeOut " + engine.TimeOut + ")");
			engine.SaveSettings(settingsFile);
			Console.WriteLine("Settings saved to " + settingsFile + ":");
			Console.Write(File.ReadAllText(settingsFile));
			// The languages collection is disposed by hand here, before recognition, because it is
			// not in a using block.
			languages.Dispose();
			if (args.Length > 1)
				Recognize(engine, args[1], args.Length > 2 ? args[2] : Path.ChangeExtension(args[1], ".txt"));
		}
		return 0;
	}

	static void Recognize(Engine engine, string imageFile, string textFile)
	{
		ImageFiles imageFiles;
		engine.GetImageFiles(out imageFiles);
		ImageFile image;
		imageFiles.Add(imageFile, out image);
		Console.WriteLine("Image file " + image.FileName + ": " + image.Format(0) + ", " + image.PageCount + " page(s)");

		Documents documents;
		engine.GetDocuments(out documents);
		Document document;
		documents.Add(out document);
		document.LoadImage(imageFile, -1, -1);
		document.Recognize();
		foreach (Page page in document.Pages)
		{
			Image pageImage;
			page.GetImage(out pageImage);
			ImageInfo info;
			pageImage.ImageInfo(IMAGEINDEX.II_CURRENT, out info);
			// PageNumber + 1 is printed, giving a one-based page number.
			Console.WriteLine("Page " + (page.PageNumber + 1) + ": " + info.Width + "x" + info.Height + " pixels, " + info.DPIX + " dpi, " + info.BitsPerPixel + " bpp");
			Characters characters;
			// Type.Missing leaves both optional arguments at their defaults.
			page.Characters(Type.Missing, Type.Missing, out characters);
			System.Text.StringBuilder text = new System.Text.StringBuilder();
			foreach (Character character in characters)
				text.Append(char.ConvertFromUtf32(character.Code));
			Console.Write(text);
		}
		Statistics statistics = document.Statistics;
		Console.WriteLine("Statistics: " + statistics.CharNum + " characters, " + statistics.WordNum + " words, " + statistics.ZoneNum + " zones, " + statistics.RejectedCharNum + " rejected characters, " + statistics.SuspectWordNum + " suspect words, recognised in " + statistics.RecognitionTime + " ms");

		Converters converters;
		engine.GetConverters(out converters);
		Converter converter;
		converters.GetItem("Text", out converter);
		// The file written here is read back and printed, and the document is closed only after
		// that.
		document.ConvertResults(textFile, converter);
		Console.WriteLine("Converted with " + converter.DisplayName + " to " + textFile + ":");
		Console.Write(File.ReadAllText(textFile));
		document.Close();
	}
}
