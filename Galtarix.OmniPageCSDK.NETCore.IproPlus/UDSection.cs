/*
 * Wraps the native interface of a single UD section. It binds three vtable entries to delegates
 * and exposes the section's name, its UDItems collection and an Engine. Each result is checked
 * with Marshal.ThrowExceptionForHR, and a returned pointer is wrapped only when it is non-zero.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.ComponentModel;
using System.Diagnostics;
namespace Galtarix.OmniPageCSDK.IproPlus
{
	public class UDSection : CoClass
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetNameDelegate pGetName;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetUDItemsDelegate pGetUDItems;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetEngineDelegate pGetEngine;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal override VTable VTable => vtable;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal VTable vtable = new VTable();

		[SecuritySafeCritical]
		internal UDSection(IntPtr ptrinterface, bool addref)
		{
			pInterface = ptrinterface;
			// The three ReadFunction calls consume consecutive slots starting from the cursor that
			// Initialize returns, so their order must follow the native layout.
			IntPtr ptr = vtable.Initialize(pInterface, false);
			pGetName = vtable.ReadFunction<GetNameDelegate>(ref ptr);
			pGetUDItems = vtable.ReadFunction<GetUDItemsDelegate>(ref ptr);
			pGetEngine = vtable.ReadFunction<GetEngineDelegate>(ref ptr);
			// With addref false the wrapper adopts an existing reference, as it does when
			// UDSections.GetItem or Add builds one from an out pointer.
			if (addref)
			{
				vtable.pAddRef(pInterface);
			}
		}

		[SecuritySafeCritical]
		public void GetUDItems(out UDItems UDItems)
		{
			IntPtr outptr = default(IntPtr);
			Marshal.ThrowExceptionForHR(pGetUDItems(pInterface, out outptr));
			// A zero pointer gives null; otherwise the UDItems wrapper adopts the returned
			// reference without an AddRef.
			UDItems = ((outptr == IntPtr.Zero) ? null : new UDItems(outptr, false));
		}

		[SecuritySafeCritical]
		public void GetEngine(out Engine Engine)
		{
			IntPtr outptr = default(IntPtr);
			Marshal.ThrowExceptionForHR(pGetEngine(pInterface, out outptr));
			Engine = ((outptr == IntPtr.Zero) ? null : new Engine(outptr, false));
		}

		public string Name
		{
			[SecuritySafeCritical]
			get
			{
				string result = default(string);
				Marshal.ThrowExceptionForHR(pGetName(pInterface, out result));
				return result;
			}
		}

		/// <summary>
		/// Each delegate returns the native HRESULT as int. GetNameDelegate receives its string as
		/// a BSTR through NativeBstrMarshaler.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetEngineDelegate([In] IntPtr pInterface, out IntPtr Engine);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetNameDelegate([In] IntPtr pInterface, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeMarshalers.NativeBstrMarshaler))] out string Name);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetUDItemsDelegate([In] IntPtr pInterface, out IntPtr UDItems);
	}
}
