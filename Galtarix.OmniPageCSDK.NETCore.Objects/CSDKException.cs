using System;
using Galtarix.OmniPageCSDK.ArgTypes;

namespace Galtarix.OmniPageCSDK.Objects
{
    /// <summary>
    /// The error an engine call returned.
    /// </summary>
    public class CSDKException : Exception
    {
        public RECERR RECERR { get; private set; }

        internal CSDKException(RECERR recerr)
            : base(string.Format("{0} (0x{1:X8})", recerr, (int)recerr))
        {
            RECERR = recerr;
        }

        /// <summary>
        /// Throws when <paramref name="recerr"/> is an error (negative); with <paramref name="lasterror"/> it is also kept as <see cref="Engine.RECERR"/>.
        /// </summary>
        public static void Check(RECERR recerr, bool lasterror = false)
        {
            // The code is recorded before any throw, so Engine.RECERR also holds codes that raise.
            if (lasterror)
            {
                Engine.RECERR = recerr;
            }

            // Only negative codes throw; zero and positive codes return normally.
            if ((int)recerr < 0)
            {
                throw new CSDKException(recerr);
            }
        }
    }
}
