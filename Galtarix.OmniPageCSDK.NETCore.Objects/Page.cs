using System;

namespace Galtarix.OmniPageCSDK.Objects
{
    /// <summary>
    /// A page of the engine (HPAGE) opened from a page file. PageCache keeps it: when more pages are loaded than it
    /// holds, it writes the oldest back to its page file and frees it.
    /// </summary>
    internal class Page
    {
        internal IntPtr hpage;

        internal readonly SettingCollection Settings = new SettingCollection();

        internal Page(string pagefile)
        {
            // A failed open throws before Push, so only opened pages enter the cache.
            CSDKException.Check(Engine.kRecOpenPageFileX(Settings.settingID, pagefile, out hpage, 0));
            PageCache.Push(this);
        }
    }
}
