using System;

namespace Galtarix.OmniPageCSDK.Objects
{
    /// <summary>
    /// A page of the engine (HPAGE) and the settings it is processed with.
    /// </summary>
    public class Page
    {
        internal IntPtr hpage;

        public SettingCollection Settings { get; internal set; }

        /// <summary>
        /// Opens a page file. PageCache keeps the page: when more pages are loaded than it holds, it writes the
        /// oldest back to its page file and frees it.
        /// </summary>
        internal Page(string pagefile, SettingCollection settings = null)
        {
            Settings = settings ?? new SettingCollection();
            CSDKException.Check(Engine.kRecOpenPageFileX(Settings.settingID, pagefile, out hpage, 0));
            PageCache.Push(this);
        }
    }
}
