/*
 * Shared interop shapes: IVTable lets Callback.CreateInterface<T> fill the three leading IUnknown
 * slots of any subclass's vtable struct before it is copied.
 */
using System;
using System.Runtime.InteropServices;
using Galtarix.OmniPageCSDK.IproPlus.OCRServer;

namespace Galtarix.OmniPageCSDK.IproPlus.OCRServer
{
	internal delegate UInt32 AddRefReleaseDelegate([In] IntPtr ptr);

	internal interface IVTable
	{
		void SetQueryInterface(IntPtr ptr);
		void SetAddRef(IntPtr ptr);
		void SetRelease(IntPtr ptr);
	}

	internal delegate int QueryInterfaceDelegate([In] IntPtr ptr, [In] ref Guid guid, out IntPtr pvObject);
}
