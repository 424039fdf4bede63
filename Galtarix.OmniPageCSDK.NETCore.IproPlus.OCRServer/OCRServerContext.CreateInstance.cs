/*
 * Creates a COM object by getting its class factory from DllGetClassObject and calling
 * IClassFactory::CreateInstance, the first slot after IUnknown, with no outer object. It releases
 * the factory before checking the result and returns the requested interface pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace Galtarix.OmniPageCSDK.IproPlus.OCRServer
{
	public partial class OCRServerContext
	{
		internal static IntPtr CreateInstance(Guid clsid, Guid iid)
		{
			IntPtr pCF;
			IntPtr pv;
			Marshal.ThrowExceptionForHR(DllGetClassObject(ref clsid, ref iidCF, out pCF));

			VTable vtable = new VTable();
			IntPtr ptr = vtable.Initialize(pCF, false);
			int hr = vtable.ReadFunction<CreateInstanceDelegate>(ref ptr)(pCF, IntPtr.Zero, ref iid, out pv);
			vtable.pRelease(pCF);
			Marshal.ThrowExceptionForHR(hr);
			return pv;
		}
	}
}
