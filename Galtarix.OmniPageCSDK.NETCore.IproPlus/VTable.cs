using System;
using System.Runtime.InteropServices;

namespace Galtarix.OmniPageCSDK.IproPlus
{
	internal class VTable
	{
		/// <summary>
		/// Slot stride is 8 bytes in a 64-bit process and 4 in a 32-bit one.
		/// </summary>
		private static int size = Marshal.SizeOf<IntPtr>();

		public QueryInterfaceDelegate pQueryInterface;

		public AddRefReleaseDelegate pAddRef;

		public AddRefReleaseDelegate pRelease;

		public static int PtrSize => size;

		// reads the IUnknown slots and returns the address of the interface's first own slot
		// (after the four IDispatch slots too when dispatch is set)
		internal IntPtr Initialize(IntPtr pInterface, bool dispatch)
		{
			// The first pointer-sized word of a COM interface holds the address of its vtable.
			IntPtr ptr = Marshal.ReadIntPtr(pInterface);
			pQueryInterface = ReadFunction<QueryInterfaceDelegate>(ref ptr);
			pAddRef = ReadFunction<AddRefReleaseDelegate>(ref ptr);
			pRelease = ReadFunction<AddRefReleaseDelegate>(ref ptr);
			// Example on 64-bit: the three IUnknown slots take 24 bytes and dispatch skips 32
			// more, so the first own slot is at offset 56.
			if (dispatch)
				ptr += 4 * size;
			return ptr;
		}

		// an empty slot, or one whose signature this platform can't marshal (COM interfaces such as
		// Link's IStream off Windows), stays unbound
		internal T ReadFunction<T>(ref IntPtr ptr) where T : Delegate
		{
			IntPtr function = Marshal.ReadIntPtr(ptr);
			// ptr advances even when the slot is empty or fails to bind, which keeps every later
			// read aligned to its own slot.
			ptr += size;
			try
			{
				return function == IntPtr.Zero ? null : Marshal.GetDelegateForFunctionPointer<T>(function);
			}
			catch (MarshalDirectiveException)
			{
				return null;
			}
		}
	}
}
