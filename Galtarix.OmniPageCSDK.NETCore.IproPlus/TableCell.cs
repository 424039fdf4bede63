/*
 * Wraps a native table-cell interface pointer in a managed object whose members forward to
 * function pointers read from that interface's vtable. The constructor binds five delegates, and
 * every public member calls one with pInterface, lets Marshal.ThrowExceptionForHR throw for a
 * failing HRESULT, and returns the out value. Engine and Document pointers are wrapped without an
 * extra AddRef, or come back as null when zero.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;

namespace Galtarix.OmniPageCSDK.IproPlus
{
	public class TableCell : CoClass
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetEngineDelegate pGetEngine;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetDocumentDelegate pGetDocument;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal RectDelegate pRect;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetTypeDelegate pGetType;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal SetTypeDelegate pSetType;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal override VTable VTable
		{
			get
			{
				return vtable;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal VTable vtable = new VTable();

		[SecuritySafeCritical]
		internal TableCell(System.IntPtr ptrinterface, bool addref)
		{
			pInterface = ptrinterface;
			// Initialize yields the cursor that each ReadFunction below advances by ref, so these
			// five reads must follow the native method order; swapping two would bind each
			// delegate to the other's function.
			var pCurrent = vtable.Initialize(pInterface, false);

			pGetEngine = vtable.ReadFunction<GetEngineDelegate>(ref pCurrent);
			pGetDocument = vtable.ReadFunction<GetDocumentDelegate>(ref pCurrent);
			pRect = vtable.ReadFunction<RectDelegate>(ref pCurrent);
			pGetType = vtable.ReadFunction<GetTypeDelegate>(ref pCurrent);
			pSetType = vtable.ReadFunction<SetTypeDelegate>(ref pCurrent);

			// With addref false the wrapper takes over a reference the caller already holds, which
			// is how GetEngine and GetDocument build their results.
			if (addref) vtable.pAddRef(pInterface);
		}

		[SecuritySafeCritical]
		public void GetEngine(out Engine Engine)
		{
			int nResult = pGetEngine(pInterface, out IntPtr ptr);
			Marshal.ThrowExceptionForHR(nResult);
			Engine = (ptr == IntPtr.Zero) ? null : new Engine(ptr, false);
		}

		[SecuritySafeCritical]
		public void GetDocument(out Document Document)
		{
			int nResult = pGetDocument(pInterface, out IntPtr ptr);
			Marshal.ThrowExceptionForHR(nResult);
			Document = (ptr == IntPtr.Zero) ? null : new Document(ptr, false);
		}

		[SecuritySafeCritical]
		public IPRORECT Rect(CELLMAPPING Mapping)
		{
			// The rectangle comes back as a struct through the out parameter, so no wrapper or
			// reference count is involved.
			int nResult = pRect(pInterface, Mapping, out IPRORECT Rect);
			Marshal.ThrowExceptionForHR(nResult);
			return Rect;
		}

		/// <summary>
		/// Each get and set calls the native cell; nothing is cached, so a get reports whatever the
		/// native side holds at that moment.
		/// </summary>
		public ZONETYPE Type
		{
			[SecuritySafeCritical]
			get
			{
				int nResult = pGetType(pInterface, out ZONETYPE Type);
				Marshal.ThrowExceptionForHR(nResult);
				return Type;
			}
			[SecuritySafeCritical]
			set
			{
				int nResult = pSetType(pInterface, value);
				Marshal.ThrowExceptionForHR(nResult);
			}
		}

		/// <summary>
		/// Each signature takes the raw interface pointer first, then inputs, then out results, and
		/// returns the HRESULT.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetDocumentDelegate([In] IntPtr pInterface, out IntPtr Document);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetEngineDelegate([In] IntPtr pInterface, out IntPtr Engine);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetTypeDelegate([In] IntPtr pInterface, out ZONETYPE Type);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int RectDelegate([In] IntPtr pInterface, [In] CELLMAPPING Mapping, out IPRORECT Rect);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int SetTypeDelegate([In] IntPtr pInterface, [In] ZONETYPE value);
	}
}
