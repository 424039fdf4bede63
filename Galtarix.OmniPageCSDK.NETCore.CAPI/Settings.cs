/*
 * Looks up engine settings handles by name through kRecSettingGetHandle and keeps them in static
 * fields: InitHandles fills Kernel and InitHandlesPlus fills APIPlus, and each throws when the
 * lookup fails.
 */
using System;
using Galtarix.OmniPageCSDK.ArgTypes;

namespace Galtarix.OmniPageCSDK.CAPI
{
    /// <summary>
    /// Handles of the engine's settings roots, looked up again after each RecInitPlus.
    /// </summary>
    internal static class Settings
    {
        internal static IntPtr Kernel;
        internal static IntPtr APIPlus;

        internal static void InitHandles()
        {
            Kernel = Handle("Kernel");
        }

        internal static void InitHandlesPlus()
        {
            APIPlus = Handle("APIPlus");
        }

        static IntPtr Handle(string name)
        {
            IntPtr handle;
            RECERR rc = RecAPI.kRecSettingGetHandle(name, out handle);
            // Only negative codes count as failure; zero or positive codes return the handle.
            if ((int)rc < 0)
                throw new InvalidOperationException(name + ": " + rc);
            return handle;
        }
    }
}
