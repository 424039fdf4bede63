/*
 * Holds the delegates bound from a native object's vtable, with the three IUnknown slots first;
 * Initialized tells callers whether binding has already happened.
 */
using System;
using System.Runtime.InteropServices;
using Galtarix.OmniPageCSDK.IproPlus.OCRServer;

namespace Galtarix.OmniPageCSDK.IproPlus.OCRServer
{
	internal partial class VTable
	{
		/// <summary>
		/// Width of one vtable slot: 8 bytes in a 64-bit process, 4 bytes in a 32-bit one.
		/// </summary>
		private static int size = Marshal.SizeOf<IntPtr>();

		private bool initialized = false;

		public QueryInterfaceDelegate pQueryInterface;

		public AddRefReleaseDelegate pAddRef;

		public AddRefReleaseDelegate pRelease;

		public bool Initialized => initialized;

		public static int PtrSize => size;
	}
}
