/*
 * Wraps the language options of one settings collection, converting between the native 127-slot
 * enable array and arrays of LANGUAGES values. Instance members that change options go through
 * Settings.settingID, and the Settings setter keeps that property non-null. The indexer and the
 * static Find overloads query native language data without any settings. Every native status is
 * passed to CSDKException.Check.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Security;
using System.Text;
using Galtarix.OmniPageCSDK.ArgTypes;
using Galtarix.OmniPageCSDK.CAPI;

namespace Galtarix.OmniPageCSDK.Objects
{
    /// <summary>
    /// Represents class for the languages settings.
    /// </summary>
    public class Languages
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SettingCollection settings;

        /// <summary>
        /// Each index among the first 127 whose slot is EN becomes that index cast to LANGUAGES, in
        /// ascending order, so the input must hold at least 127 entries. Example: slots 0 and 5 set
        /// to EN give {(LANGUAGES)0, (LANGUAGES)5}; no EN slot gives an empty array.
        /// </summary>
        [SecuritySafeCritical]
        internal static LANGUAGES[] Convert(LANG_ENA[] langena)
        {
            var enabled_languages = new List<LANGUAGES>();

            for (int it = 0, count = 127; it < count; ++it)
            {
                if (langena[it] == LANG_ENA.EN)
                {
                    enabled_languages.Add((LANGUAGES)it);
                }
            }

            return enabled_languages.ToArray();
        }

        /// <summary>
        /// Is used for the languages setting initialization.
        /// </summary>
        /// <param name="settings"> Refers to <see cref="Objects.SettingCollection"/>.</param>
        [SecuritySafeCritical]
        public Languages(SettingCollection settings = null)
        {
            Settings = settings;
        }

        public SettingCollection Settings
        {
            [SecuritySafeCritical]
            get
            {
                return settings;
            }

            [SecuritySafeCritical]
            set
            {
                // A null value is replaced with a new SettingCollection, so every instance member
                // can dereference Settings.
                settings = value == null ? new SettingCollection() : value;
            }
        }

        /// <summary>
        /// Gets and sets the language(s) which will be used during recognition.
        /// </summary>
        public LANGUAGES[] Current
        {
            [SecuritySafeCritical]
            get
            {
                var langena = new LANG_ENA[127];

                CSDKException.Check(RecAPI.kRecGetLanguages(Settings.settingID, langena), true);

                return Convert(langena);
            }

            [SecuritySafeCritical]
            set
            {
                // Each listed language sets its own slot to EN, so duplicates and order make no
                // difference; unlisted slots keep the array's default, and the native call
                // receives the whole array. Every value must be below 127 to index it.
                var langena = new LANG_ENA[127];

                foreach (LANGUAGES lang in value)
                {
                    langena[(int)lang] = LANG_ENA.EN;
                }

                CSDKException.Check(RecAPI.kRecSetLanguages(Settings.settingID, langena), true);
            }
        }

        /// <summary>
        /// Allows a user to manage the language(s), which will be used during recognition.
        /// </summary>
        /// <param name="action">
        /// Provides action which should be performed for selected language's parameter.
        /// </param>
        /// <param name="language">
        /// Provides language, which parameter should be changed.
        /// </param>
        [SecuritySafeCritical]
        public void Manage(MANAGE_LANG action, LANGUAGES language)
        {
            CSDKException.Check(RecAPI.kRecManageLanguages(Settings.settingID, action, language), true);
        }

        /// <summary>
        /// Sets and gets the flag, which allows Languages to determine whether single language is used for recognition or not.
        /// </summary>
        public bool SingleLanguageDetection
        {
            [SecuritySafeCritical]
            get
            {
                bool singleEnabled = false;

                CSDKException.Check(RecAPI.kRecGetSingleLanguageDetection(Settings.settingID, ref singleEnabled), true);

                return singleEnabled;
            }

            [SecuritySafeCritical]
            set
            {
                CSDKException.Check(RecAPI.kRecSetSingleLanguageDetection(Settings.settingID, value), true);
            }
        }

        public string LanguagesPlus
        {
            [SecuritySafeCritical]
            get
            {
                // The builder is created empty and filled by the native call; its text is returned
                // as is.
                StringBuilder getLanguagesPlus = new StringBuilder();

                CSDKException.Check(RecAPI.kRecGetLanguagesPlus(Settings.settingID, getLanguagesPlus), true);

                return getLanguagesPlus.ToString();
            }

            [SecuritySafeCritical]
            set
            {
                CSDKException.Check(RecAPI.kRecSetLanguagesPlus(Settings.settingID, value), true);
            }
        }

        /// <summary>
        /// The lookup uses only the language argument, not Settings.
        /// </summary>
        public LANGUAGE_INFO this[LANGUAGES language]
        {
            [SecuritySafeCritical]
            get
            {
                LANGUAGE_INFO info = new LANGUAGE_INFO();

                CSDKException.Check(RecAPI.kRecGetLanguageInfo(language, ref info), true);

                return info;
            }
        }

        [SecuritySafeCritical]
        public static LANGUAGES Find(string language)
        {
            LANGUAGES lang = LANGUAGES.LANG_UNKNOWN;

            CSDKException.Check(RecAPI.kRecFindLanguage(language, ref lang), true);

            return lang;
        }

        /// <summary>
        /// Returns the language the native call reports, and fills languages from the enable array
        /// that the same call supplies, through Convert.
        /// </summary>
        [SecuritySafeCritical]
        public static LANGUAGES Find(LANGUAGE_CODE coding, string name, out LANGUAGES[] languages)
        {
            LANGUAGES lang = LANGUAGES.LANG_UNKNOWN;

            LANG_ENA[] langena = null;

            CSDKException.Check(RecAPI.kRecFindLanguageEx(coding, name, ref lang, ref langena), true);

            languages = Convert(langena);

            return lang;
        }

        /// <summary>
        /// Same lookup without the enable array, for callers that need only the single language.
        /// </summary>
        [SecuritySafeCritical]
        public static LANGUAGES Find(LANGUAGE_CODE coding, string name)
        {
            LANGUAGES lang = LANGUAGES.LANG_UNKNOWN;

            CSDKException.Check(RecAPI.kRecFindLanguageEx(coding, name, ref lang), true);

            return lang;
        }

        /// <summary>
        /// Returns every language whose slot the native call sets to EN for the given info; the
        /// result can be empty.
        /// </summary>
        [SecuritySafeCritical]
        public static LANGUAGES[] Find(LANGUAGE_INFO info)
        {
            LANG_ENA[] langena = null;

            CSDKException.Check(RecAPI.kRecFindLanguages(info, ref langena), true);

            return Convert(langena);
        }
    }
}
