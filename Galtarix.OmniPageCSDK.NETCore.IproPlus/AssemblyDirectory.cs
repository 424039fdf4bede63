/*
 * Loads the native library on first use, caches its DllGetClassObject export as a delegate, and
 * then builds each object in two steps: get a factory for the class ID, then ask that factory for
 * the requested interface.
 */
using System;
using System.Runtime.InteropServices;

namespace Galtarix.OmniPageCSDK.IproPlus
{
	// creates engine objects from the native engine library that lies in this assembly's folder
	internal static class AssemblyDirectory
	{
		internal const string LibraryName = "IproPlus.dll";
		internal static Guid iidCF = new Guid("00000001-0000-0000-C000-000000000046");

		private static DllGetClassObjectDelegate pDllGetClassObject;

		internal static IntPtr CreateInstance(Guid clsid, Guid iid)
		{
			// Without the lock, concurrent first calls could each load the library and bind the
			// export. With it, the cached delegate is set once.
			lock (typeof(AssemblyDirectory))
			{
				if (pDllGetClassObject == null)
				{
					IntPtr library = NativeLibrary.Load(LibraryName, typeof(AssemblyDirectory).Assembly, DllImportSearchPath.AssemblyDirectory);
					pDllGetClassObject = Marshal.GetDelegateForFunctionPointer<DllGetClassObjectDelegate>(NativeLibrary.GetExport(library, "DllGetClassObject"));
				}
			}

			IntPtr pCF;
			Marshal.ThrowExceptionForHR(pDllGetClassObject(ref clsid, ref iidCF, out pCF));
			VTable vtable = new VTable();
			IntPtr ptr = vtable.Initialize(pCF, false);
			CreateInstanceDelegate pCreateInstance = vtable.ReadFunction<CreateInstanceDelegate>(ref ptr);
			IntPtr pv;
			int hr = pCreateInstance(pCF, IntPtr.Zero, ref iid, out pv);
			// The factory is released before hr is checked, so it is not leaked when
			// CreateInstance fails.
			vtable.pRelease(pCF);
			Marshal.ThrowExceptionForHR(hr);
			return pv;
		}

		internal delegate int DllGetClassObjectDelegate([In] ref Guid clsid, [In] ref Guid iid, out IntPtr pv);

		internal delegate int CreateInstanceDelegate([In] IntPtr ptr, [In] IntPtr ptrnull, [In] ref Guid iid, out IntPtr pv);
	}
}
