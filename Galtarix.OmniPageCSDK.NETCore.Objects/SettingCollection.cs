using System;
using System.Security;
using Galtarix.OmniPageCSDK.CAPI;

namespace Galtarix.OmniPageCSDK.Objects
{
    /// <summary>
    /// A collection of setting values: the settings ID (sid) that the C API calls take.
    /// </summary>
    public class SettingCollection
    {
        internal int settingID;

        /// <summary>
        /// Without an argument the collection uses settings ID 0.
        /// </summary>
        public SettingCollection(int sid = 0)
        {
            settingID = sid;
        }

        /// <summary>
        /// The setting node with the given full name, e.g. "Kernel.Languages".
        /// </summary>
        public SettingNode this[string name]
        {
            [SecuritySafeCritical]
            get
            {
                IntPtr handle;
                // The handle is found by name alone; the node pairs it with this collection's
                // settings ID.
                CSDKException.Check(RecAPI.kRecSettingGetHandle(name, out handle));
                return new SettingNode(handle, settingID);
            }
        }

        public OutputFormats OutputFormats
        {
            [SecuritySafeCritical]
            get
            {
                // Each read gives a new wrapper sharing this collection.
                return new OutputFormats(this);
            }
        }
    }
}
