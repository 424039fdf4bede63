/*
 * Builds a native object that an event source can call back into, and connects it to the source's
 * connection point or disconnects it. CreateInterface<T> writes a filled vtable struct, and a
 * one-field object that points to it, into unmanaged memory. Advise creates that object lazily,
 * finds the connection point for the subclass's type GUID, registers pThis and keeps the cookie
 * for Unadvise. A count makes only the first Advise connect and only the last Unadvise disconnect.
 * Dispose frees the unmanaged memory only once that count is back to zero.
 */
using System;
using System.Runtime.InteropServices;

namespace Galtarix.OmniPageCSDK.IproPlus
{
	internal abstract class Callback : IDisposable
	{
		internal interface IVTable
		{
			void SetQueryInterface(IntPtr ptr);
			void SetAddRef(IntPtr ptr);
			void SetRelease(IntPtr ptr);
		}

		private IntPtr pThis = IntPtr.Zero;
		private IntPtr pVTable = IntPtr.Zero;

		private uint cookie = 0;
		private int refcount = 0;

		/// <summary>
		/// Kept in a field so the delegate stays reachable for as long as native code may call the
		/// function pointer made from it.
		/// </summary>
		private Delegate delegateQueryInterface;

		/// <summary>
		/// AddRef and Release share one stub that always returns 1, so native reference counting
		/// never frees this object; its memory goes only through Dispose.
		/// </summary>
		private static Delegate delegateAddRefRelease = new AddRefReleaseDelegate(AddRefRelease);
		private static IntPtr pAddRefRelease = Marshal.GetFunctionPointerForDelegate(delegateAddRefRelease);

		private static Guid guidCPC = new Guid("B196B284-BAB4-101A-B69C-00AA00341D07");

		private IntPtr pConnectionPoint = IntPtr.Zero;
		private AddRefReleaseDelegate pReleaseCP;

		private UnadviseDelegate pUnadvise;

		internal abstract void CreateInterface();

		/// <summary>
		/// Answers every interface ID, known or not, with the same pThis and 0 (success), without
		/// adding a reference.
		/// </summary>
		internal int QueryInterface([In] IntPtr ptr, [In] ref Guid guid, out IntPtr pvObject)
		{
			pvObject = pThis;
			return 0;
		}

		private static UInt32 AddRefRelease([In] IntPtr ptr)
		{
			return 1;
		}

		internal void CreateInterface<T>(T t) where T : struct, IVTable
		{
			delegateQueryInterface = new QueryInterfaceDelegate(QueryInterface);
			t.SetQueryInterface(Marshal.GetFunctionPointerForDelegate(delegateQueryInterface));
			t.SetAddRef(pAddRefRelease);
			t.SetRelease(pAddRefRelease);

			CINTERFACE Interface;
			// The struct is copied into fresh unmanaged memory after its three IUnknown slots are
			// set. pThis then points to a block whose only field is that table's address, which is
			// the layout a native caller expects of an object.
			Interface.pVTable = pVTable = Marshal.AllocHGlobal(Marshal.SizeOf<T>());
			Marshal.StructureToPtr(t, pVTable, false);

			pThis = Marshal.AllocHGlobal(Marshal.SizeOf<CINTERFACE>());
			Marshal.StructureToPtr(Interface, pThis, false);
		}

		internal void Advise(CoClass pThisClass)
		{
			lock (this)
			{
				// Only the first call connects; later calls just count. For example, Advise,
				// Advise, Unadvise leaves the count at 1 and the connection open.
				if (refcount++ > 0)
					return;
				try
				{
					if (pThis == IntPtr.Zero)
						CreateInterface();

					IntPtr pCPC;
					Marshal.ThrowExceptionForHR(pThisClass.VTable.pQueryInterface(pThisClass.pInterface, ref guidCPC, out pCPC));
					VTable vtableCPC = new VTable();
					// The start position is moved one entry further before the read, so the
					// delegate comes from the entry after the first one Initialize leaves ptr at.
					IntPtr ptr = vtableCPC.Initialize(pCPC, false) + VTable.PtrSize;
					FindConnectionPointDelegate pFindConnectionPoint = vtableCPC.ReadFunction<FindConnectionPointDelegate>(ref ptr);
					// Uses the runtime subclass's GUID, so each subclass selects its own
					// connection point.
					Guid guid = GetType().GUID;
					int hr = pFindConnectionPoint(pCPC, ref guid, out pConnectionPoint);
					vtableCPC.pRelease(pCPC);
					Marshal.ThrowExceptionForHR(hr);

					VTable vtableCP = new VTable();
					// Two entries are skipped here; Advise and Unadvise are then read from
					// consecutive entries.
					ptr = vtableCP.Initialize(pConnectionPoint, false) + 2 * VTable.PtrSize;
					AdviseDelegate pAdvise = vtableCP.ReadFunction<AdviseDelegate>(ref ptr);
					pUnadvise = vtableCP.ReadFunction<UnadviseDelegate>(ref ptr);
					pReleaseCP = vtableCP.pRelease;
					hr = pAdvise(pConnectionPoint, pThis, out cookie);
					// On a failed Advise, the connection point is released and zeroed before the
					// throw, so no reference is left behind.
					if (hr < 0)
					{
						pReleaseCP(pConnectionPoint);
						pConnectionPoint = IntPtr.Zero;
						Marshal.ThrowExceptionForHR(hr);
					}
				}
				catch
				{
					// Resets the count so the next Advise tries to connect again instead of
					// counting a connection that never happened.
					refcount = 0;
					throw;
				}
			}
		}

		internal int Unadvise(CoClass pThisClass)
		{
			lock (this)
			{
				// Extra calls are harmless: with no connection, nothing native is called and 0 is
				// returned.
				if (refcount == 0)
					return 0;
				if (--refcount == 0)
				{
					pUnadvise(pConnectionPoint, cookie);
					pReleaseCP(pConnectionPoint);
					pConnectionPoint = IntPtr.Zero;
					cookie = 0;
				}
				return refcount;
			}
		}

		/// <summary>
		/// Each Unadvise returns the remaining count, so a count of 3 takes three calls, and the
		/// third one disconnects.
		/// </summary>
		internal void UnadviseAll(CoClass pThisClass)
		{
			while (Unadvise(pThisClass) != 0) ;
		}

		public void Dispose()
		{
			// While still connected, the source may call through pThis, so the memory is kept
			// until the count reaches zero.
			if (refcount != 0)
				return;
			if (pThis != IntPtr.Zero)
				Marshal.FreeHGlobal(pThis);
			if (pVTable != IntPtr.Zero)
				Marshal.FreeHGlobal(pVTable);
			pThis = pVTable = IntPtr.Zero;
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
