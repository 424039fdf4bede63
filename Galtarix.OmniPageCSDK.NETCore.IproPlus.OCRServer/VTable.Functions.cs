/*
 * Reads function pointers out of a COM object's vtable. Initialize wraps the three IUnknown
 * functions and returns a pointer to the next slot, or to the slot after IDispatch's four methods
 * when dispatch is true. ReadFunction then wraps one slot at a time and advances the pointer, so
 * callers walk the slots in vtable order.
 */
using System;
using System.Runtime.InteropServices;

namespace Galtarix.OmniPageCSDK.IproPlus.OCRServer
{
	internal partial class VTable
	{
		public IntPtr Initialize(IntPtr pInterface, bool dispatch)
		{
			IntPtr ptr = Marshal.ReadIntPtr(pInterface);
			pQueryInterface = ReadFunction<QueryInterfaceDelegate>(ref ptr);
			pAddRef = ReadFunction<AddRefReleaseDelegate>(ref ptr);
			pRelease = ReadFunction<AddRefReleaseDelegate>(ref ptr);
			if (dispatch)
				ptr += 4 * PtrSize;
			initialized = true;
			return ptr;
		}

		public T ReadFunction<T>(ref IntPtr ptr) where T : Delegate
		{
			T function = Marshal.GetDelegateForFunctionPointer<T>(Marshal.ReadIntPtr(ptr));
			// Each slot is one pointer wide, so on 64-bit the pointer advances 8 bytes per slot.
			ptr += PtrSize;
			return function;
		}
	}
}
