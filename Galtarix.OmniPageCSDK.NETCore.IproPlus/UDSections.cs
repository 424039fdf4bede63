/*
 * Wraps the native collection of UD sections so it can be enumerated, looked up, counted, added to
 * and cleared from managed code. The constructor binds seven vtable entries in a fixed order.
 * GetItem and Remove convert their key to a native Variant, pass it in and clear it afterwards.
 * Add and GetItem wrap returned section pointers as UDSection objects that adopt the reference,
 * and enumeration goes through the native enumerator taken from the _NewEnum slot.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Security;
using System.ComponentModel;
using System.Diagnostics;
namespace Galtarix.OmniPageCSDK.IproPlus
{
	/// <summary>
	/// Implements the non-generic IEnumerable, so foreach over this collection types its elements
	/// as object unless a cast is given.
	/// </summary>
	public class UDSections : CoClass, IEnumerable
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Get_NewEnumDelegate pGet_NewEnum;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetItemDelegate pGetItem;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetCountDelegate pGetCount;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetEngineDelegate pGetEngine;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal AddDelegate pAdd;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal RemoveDelegate pRemove;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal RemoveAllDelegate pRemoveAll;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal override VTable VTable => vtable;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal VTable vtable = new VTable();

		[SecuritySafeCritical]
		internal UDSections(IntPtr ptrinterface, bool addref)
		{
			pInterface = ptrinterface;
			// The slots are read in sequence from the cursor that Initialize returns. The order of
			// these seven lines must match the native vtable.
			IntPtr ptr = vtable.Initialize(pInterface, false);
			pGet_NewEnum = vtable.ReadFunction<Get_NewEnumDelegate>(ref ptr);
			pGetItem = vtable.ReadFunction<GetItemDelegate>(ref ptr);
			pGetCount = vtable.ReadFunction<GetCountDelegate>(ref ptr);
			pGetEngine = vtable.ReadFunction<GetEngineDelegate>(ref ptr);
			pAdd = vtable.ReadFunction<AddDelegate>(ref ptr);
			pRemove = vtable.ReadFunction<RemoveDelegate>(ref ptr);
			pRemoveAll = vtable.ReadFunction<RemoveAllDelegate>(ref ptr);
			if (addref)
			{
				vtable.pAddRef(pInterface);
			}
		}

		[SecuritySafeCritical]
		public IEnumerator GetEnumerator()
		{
			IntPtr outptr = default(IntPtr);
			Marshal.ThrowExceptionForHR(pGet_NewEnum(pInterface, out outptr));
			// When the native enumerator pointer is zero, this returns null rather than an empty
			// enumerator.
			if (!(outptr == IntPtr.Zero))
			{
				return new Enumerator<UDSection>(outptr);
			}
			return null;
		}

		[SecuritySafeCritical]
		public void GetItem(object Item, out UDSection Section)
		{
			// Item is converted to a NativeMarshalers.Variant for the call. Clear runs after the
			// HRESULT check, so it is reached only when the call succeeds.
			NativeMarshalers.Variant variant = NativeMarshalers.Variant.ToVariant(Item);
			IntPtr outptr = default(IntPtr);
			Marshal.ThrowExceptionForHR(pGetItem(pInterface, variant, out outptr));
			variant.Clear();
			// A zero pointer gives null; otherwise the UDSection adopts the returned reference
			// because addref is false.
			Section = ((outptr == IntPtr.Zero) ? null : new UDSection(outptr, false));
		}

		[SecuritySafeCritical]
		public void GetEngine(out Engine Engine)
		{
			IntPtr outptr = default(IntPtr);
			Marshal.ThrowExceptionForHR(pGetEngine(pInterface, out outptr));
			Engine = ((outptr == IntPtr.Zero) ? null : new Engine(outptr, false));
		}

		[SecuritySafeCritical]
		public void Add(string NewSection, out UDSection Section)
		{
			IntPtr outptr = default(IntPtr);
			// NewSection is sent as a BSTR. The returned pointer, if non-zero, becomes a UDSection
			// that adopts its reference.
			Marshal.ThrowExceptionForHR(pAdd(pInterface, NewSection, out outptr));
			Section = ((outptr == IntPtr.Zero) ? null : new UDSection(outptr, false));
		}

		[SecuritySafeCritical]
		public void Remove(object Item)
		{
			// The key is converted here through CoClass.ToVariant, and the Variant is cleared
			// after the call succeeds.
			NativeMarshalers.Variant variant = CoClass.ToVariant(Item);
			Marshal.ThrowExceptionForHR(pRemove(pInterface, variant));
			variant.Clear();
		}

		[SecuritySafeCritical]
		public void RemoveAll()
		{
			// Forwards directly to native code, and a failing HRESULT surfaces as an exception.
			Marshal.ThrowExceptionForHR(pRemoveAll(pInterface));
		}

		public int Count
		{
			[SecuritySafeCritical]
			get
			{
				// Each access makes a fresh native call, so the value reflects any Add, Remove or
				// RemoveAll made since the last read.
				int Count = default(int);
				Marshal.ThrowExceptionForHR(pGetCount(pInterface, out Count));
				return Count;
			}
		}

		/// <summary>
		/// GetItem and Remove take their key as a NativeMarshalers.Variant. Every delegate here
		/// returns the native HRESULT as int, with the interface pointer first.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int AddDelegate([In] IntPtr pInterface, [In] [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeMarshalers.NativeBstrMarshaler))] string NewSection, out IntPtr Section);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetCountDelegate([In] IntPtr pInterface, out int Count);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetEngineDelegate([In] IntPtr pInterface, out IntPtr Engine);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetItemDelegate([In] IntPtr pInterface, [In] NativeMarshalers.Variant Item, out IntPtr Section);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int Get_NewEnumDelegate([In] IntPtr pInterface, out IntPtr pEnum);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int RemoveAllDelegate([In] IntPtr pInterface);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int RemoveDelegate([In] IntPtr pInterface, [In] NativeMarshalers.Variant Item);
	}
}
