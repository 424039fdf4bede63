/*
 * Exposes output-format options through the API-plus layer, which Engine.Init initialises only
 * when its apiplus flag is true. Current, OutputLevel and SettingNode act on the settingID of the
 * collection passed to the constructor. Formats and the name indexer ask for engine-wide format
 * data instead. Enumerating an instance yields every format name the engine reports, not just the
 * current one.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Security;
using Galtarix.OmniPageCSDK.ArgTypes;
using Galtarix.OmniPageCSDK.CAPI;

namespace Galtarix.OmniPageCSDK.Objects
{
    /// <summary>
    /// Represents class for the output format settings.
    /// </summary>
    public class OutputFormats : IEnumerable
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SettingCollection settings;

        [SecuritySafeCritical]
        internal OutputFormats(SettingCollection settings)
        {
            this.settings = settings;
        }

        /// <summary>
        /// Gets and sets the output format to be used in the new OCR jobs.
        /// </summary>
        public string Current
        {
            [SecuritySafeCritical]
            get
            {
                string format = null;

                CSDKException.Check(RecAPIPlus.RecGetOutputFormat(settings.settingID, out format), true);

                return format;
            }

            [SecuritySafeCritical]
            set
            {
                CSDKException.Check(RecAPIPlus.RecSetOutputFormat(settings.settingID, value), true);
            }
        }

        /// <summary>
        /// Gets the name of output formats, which supported by the OCR engine.
        /// </summary>
        public static string[] Formats
        {
            [SecuritySafeCritical]
            get
            {
                string[] names = null;

                CSDKException.Check(RecAPIPlus.RecGetAllOutputFormats(out names), true);

                return names;
            }
        }

        /// <summary>
        /// Queries Formats again on each call, so every new enumeration reflects the engine's list
        /// at that moment.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return Formats.GetEnumerator();
        }

        /// <summary>
        /// Looks a format up by name, such as one of the strings Formats returns.
        /// </summary>
        public OUTPUTCONVERTERINFO this[string name]
        {
            [SecuritySafeCritical]
            get
            {
                OUTPUTCONVERTERINFO info;

                CSDKException.Check(RecAPIPlus.RecGetOutputFormatInfo(name, out info), true);

                return info;
            }
        }

        public OUTPUTLEVEL OutputLevel
        {
            [SecuritySafeCritical]
            get
            {
                OUTPUTLEVEL output = OUTPUTLEVEL.OUTLEVEL_ADVANCED;

                CSDKException.Check(RecAPIPlus.RecGetOutputLevel(settings.settingID, out output), true);

                return output;
            }

            [SecuritySafeCritical]
            set
            {
                CSDKException.Check(RecAPIPlus.RecSetOutputLevel(settings.settingID, value), true);
            }
        }

        /// <summary>
        /// Each read fetches the native output-settings handle and wraps it with the same
        /// settingID, creating a new SettingNode per access.
        /// </summary>
        public SettingNode SettingNode
        {
            [SecuritySafeCritical]
            get
            {
                IntPtr item = IntPtr.Zero;

                CSDKException.Check(RecAPIPlus.RecGetOutputSettingsHandle(settings.settingID, out item), true);

                return new SettingNode(item, settings.settingID);
            }
        }
    }
}
