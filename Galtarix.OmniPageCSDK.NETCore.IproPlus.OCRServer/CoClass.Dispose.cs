/*
 * Releases the held COM interface once and zeroes it, so any later Dispose does nothing.
 */
using System;

namespace Galtarix.OmniPageCSDK.IproPlus.OCRServer
{
	public abstract partial class CoClass
	{
		public virtual void Dispose()
		{
			if (pInterface != IntPtr.Zero)
				VTable.pRelease(pInterface);
			pInterface = IntPtr.Zero;
		}
	}
}
