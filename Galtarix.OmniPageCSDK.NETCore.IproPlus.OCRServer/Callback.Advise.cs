/*
 * Keeps a reference-counted connection-point subscription for this callback. The first Advise
 * creates the native callback object if needed, looks up the connection point through
 * IConnectionPointContainer, calls IConnectionPoint::Advise and stores the cookie. Later calls
 * only count. Unadvise undoes the subscription when the count returns to zero. The function
 * pointers for FindConnectionPoint, Unadvise and both Release methods are read from the first
 * vtables seen and reused.
 */
using System;
using System.Runtime.InteropServices;

namespace Galtarix.OmniPageCSDK.IproPlus.OCRServer
{
	internal abstract partial class Callback
	{
		internal int Advise(CoClass pThisClass)
		{
			if (refcount == 0)
			{
				if (pThis == IntPtr.Zero)
					CreateInterface();

				IntPtr pCP = FindConnectionPoint(pThisClass);
				// Advise is slot 5 of IConnectionPoint, after the three IUnknown slots,
				// GetConnectionInterface and GetConnectionPointContainer.
				IntPtr ptr = Marshal.ReadIntPtr(pCP) + 5 * VTable.PtrSize;
				int hr = new VTable().ReadFunction<AdviseDelegate>(ref ptr)(pCP, pThis, out cookie);
				// The connection point is released before the HRESULT is checked, so a failed
				// Advise does not keep it. The count stays 0 after a throw.
				pReleaseCP(pCP);
				Marshal.ThrowExceptionForHR(hr);
			}
			return ++refcount;
		}

		internal int Unadvise(CoClass pThisClass)
		{
			// Extra Unadvise calls at zero do nothing and return 0.
			if (refcount == 0)
				return 0;
			if (--refcount == 0)
			{
				IntPtr pCP = FindConnectionPoint(pThisClass);
				pUnadvise(pCP, cookie);
				pReleaseCP(pCP);
				cookie = 0;
			}
			return refcount;
		}

		public void Dispose()
		{
			// FreeHGlobal does nothing for IntPtr.Zero. Zeroing both pointers makes a later Advise
			// rebuild the interface.
			Marshal.FreeHGlobal(pThis);
			Marshal.FreeHGlobal(pVTable);
			pThis = pVTable = IntPtr.Zero;
		}

		private IntPtr FindConnectionPoint(CoClass pThisClass)
		{
			IntPtr pCPC;
			IntPtr pCP;
			Marshal.ThrowExceptionForHR(pThisClass.VTable.pQueryInterface(pThisClass.pInterface, ref guidCPC, out pCPC));
			if (pFindConnectionPoint == null)
			{
				VTable vtable = new VTable();
				// Initialize returns slot 3, EnumConnectionPoints, so one more step reaches
				// FindConnectionPoint in slot 4.
				IntPtr ptr = vtable.Initialize(pCPC, false) + VTable.PtrSize;
				pReleaseCPC = vtable.pRelease;
				pFindConnectionPoint = vtable.ReadFunction<FindConnectionPointDelegate>(ref ptr);
			}

			// The connection point is chosen by the GUID of this callback's runtime class.
			Guid guid = GetType().GUID;
			int hr = pFindConnectionPoint(pCPC, ref guid, out pCP);
			// The container is released whether or not the lookup succeeded.
			pReleaseCPC(pCPC);
			Marshal.ThrowExceptionForHR(hr);
			if (pUnadvise == null)
			{
				VTable vtable = new VTable();
				// After the three IUnknown slots, three more steps pass GetConnectionInterface,
				// GetConnectionPointContainer and Advise to reach Unadvise in slot 6.
				IntPtr ptr = vtable.Initialize(pCP, false) + 3 * VTable.PtrSize;
				pReleaseCP = vtable.pRelease;
				pUnadvise = vtable.ReadFunction<UnadviseDelegate>(ref ptr);
			}
			return pCP;
		}
	}
}
