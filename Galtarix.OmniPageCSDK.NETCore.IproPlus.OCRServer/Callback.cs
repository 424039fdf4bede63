/*
 * Builds a native-callable object out of managed delegates. A subclass overrides CreateInterface,
 * fills its own vtable struct and passes it to CreateInterface<T>, which adds the QueryInterface,
 * AddRef and Release slots. It then copies the struct into unmanaged memory and allocates a
 * one-pointer header that points at it; pThis is that header. QueryInterface returns pThis for
 * every GUID, and AddRef and Release always return 1, so native reference counts have no effect on
 * the object.
 */
using System;
using System.Runtime.InteropServices;

namespace Galtarix.OmniPageCSDK.IproPlus.OCRServer
{
	internal abstract partial class Callback : IDisposable
	{
		private IntPtr pThis = IntPtr.Zero;
		private IntPtr pVTable = IntPtr.Zero;

		private uint cookie = 0;
		private int refcount = 0;

		private Delegate delegateQueryInterface;

		/// <summary>
		/// The static field keeps the shared AddRef/Release delegate reachable for the life of the
		/// process, so pAddRefRelease stays callable from native code.
		/// </summary>
		private static Delegate delegateAddRefRelease = new AddRefReleaseDelegate(AddRefRelease);
		private static IntPtr pAddRefRelease = Marshal.GetFunctionPointerForDelegate(delegateAddRefRelease);

		private AddRefReleaseDelegate pReleaseCPC;

		private static Guid guidCPC = new Guid("B196B284-BAB4-101A-B69C-00AA00341D07");

		private FindConnectionPointDelegate pFindConnectionPoint;
		private AddRefReleaseDelegate pReleaseCP;

		private UnadviseDelegate pUnadvise;

		internal abstract void CreateInterface();

		internal int QueryInterface([In] IntPtr ptr, [In] ref Guid guid, out IntPtr pvObject)
		{
			pvObject = pThis;
			return 0;
		}

		private static UInt32 AddRefRelease([In] IntPtr ptr)
		{
			return 1;
		}

		internal void CreateInterface<T>(T t) where T : IVTable
		{
			// The delegate is stored in a field so the garbage collector cannot reclaim it while
			// native code still holds the function pointer taken from it.
			delegateQueryInterface = new QueryInterfaceDelegate(QueryInterface);
			t.SetQueryInterface(Marshal.GetFunctionPointerForDelegate(delegateQueryInterface));
			t.SetAddRef(pAddRefRelease);
			t.SetRelease(pAddRefRelease);

			CINTERFACE Interface;
			Interface.pVTable = pVTable = Marshal.AllocHGlobal(Marshal.SizeOf<T>());
			// T is a struct passed by value, so every slot must already be set in t before this
			// copy; later changes to t never reach native memory.
			Marshal.StructureToPtr(t, pVTable, false);

			// Native code treats pThis as an interface pointer: the first pointer-sized field at
			// that address is read as the vtable address.
			pThis = Marshal.AllocHGlobal(Marshal.SizeOf<CINTERFACE>());
			Marshal.StructureToPtr(Interface, pThis, false);
		}

		/// <summary>
		/// Calls Unadvise over and over until it returns 0.
		/// </summary>
		internal void UnadviseAll(CoClass pThisClass)
		{
			while (Unadvise(pThisClass) != 0) ;
		}

		private struct CINTERFACE
		{
			public IntPtr pVTable;
		}

		private delegate int AdviseDelegate([In] IntPtr ptr, [In] IntPtr callback, out uint cookie);

		private delegate int FindConnectionPointDelegate([In] IntPtr ptr, [In] ref Guid guid, out IntPtr pvObject);

		private delegate int UnadviseDelegate([In] IntPtr ptr, [In] UInt32 cookie);
	}
}
