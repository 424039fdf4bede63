/*
 * Wraps a native COM-style collection of background zones in a managed class. The constructor
 * reads six function pointers from the interface's vtable, in a fixed order, into delegate fields.
 * Each public member calls one of them with the stored interface pointer and passes the returned
 * HRESULT to Marshal.ThrowExceptionForHR, so a failure code becomes an exception. Returned
 * non-null pointers are wrapped in BackgroundZone, Engine, Document or Enumerator objects, and a
 * null pointer yields null.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
namespace Galtarix.OmniPageCSDK.IproPlus
{
	public class BackgroundZones : CoClass, IEnumerable
	{
		[SecuritySafeCritical]
		internal BackgroundZones(IntPtr ptrinterface, bool addref)
		{
			this.pInterface = ptrinterface;
			// Initialize returns a cursor into the vtable, and each ReadFunction call takes the
			// next slot and advances it through the ref argument. The reads below must therefore
			// follow the native slot order: enumerator, item, count, engine, document, item by ID.
			IntPtr intPtr = this.vtable.Initialize(this.pInterface, false);
			this.pGet_NewEnum = this.vtable.ReadFunction<BackgroundZones.Get_NewEnumDelegate>(ref intPtr);
			this.pGetItem = this.vtable.ReadFunction<BackgroundZones.GetItemDelegate>(ref intPtr);
			this.pGetCount = this.vtable.ReadFunction<BackgroundZones.GetCountDelegate>(ref intPtr);
			this.pGetEngine = this.vtable.ReadFunction<BackgroundZones.GetEngineDelegate>(ref intPtr);
			this.pGetDocument = this.vtable.ReadFunction<BackgroundZones.GetDocumentDelegate>(ref intPtr);
			this.pItemByUniqueID = this.vtable.ReadFunction<BackgroundZones.ItemByUniqueIDDelegate>(ref intPtr);
			// With addref true the wrapper takes an extra reference through the vtable's AddRef;
			// with false no reference is added.
			if (addref)
			{
				this.vtable.pAddRef(this.pInterface);
			}
		}
		[SecuritySafeCritical]
		public IEnumerator GetEnumerator()
		{
			IntPtr ptr = IntPtr.Zero;
			Marshal.ThrowExceptionForHR(this.pGet_NewEnum(this.pInterface, out ptr));
			IEnumerator result = null;
			// A null enumerator pointer returned with a success code makes this method return
			// null, not an empty enumerator.
			if (ptr != IntPtr.Zero)
			{
				result = new Enumerator<BackgroundZone>(ptr);
			}
			return result;
		}
		[SecuritySafeCritical]
		public void GetItem(int Index, out BackgroundZone BackgroundZone)
		{
			IntPtr ptr = IntPtr.Zero;
			Marshal.ThrowExceptionForHR(this.pGetItem(this.pInterface, Index, out ptr));
			// The item is wrapped with addref false, so no extra reference is taken on the
			// returned pointer.
			BackgroundZone = ((!(ptr == IntPtr.Zero)) ? new BackgroundZone(ptr, false) : null);
		}
		[SecuritySafeCritical]
		public void GetEngine(out Engine Engine)
		{
			IntPtr ptr = IntPtr.Zero;
			Marshal.ThrowExceptionForHR(this.pGetEngine(this.pInterface, out ptr));
			Engine = ((!(ptr == IntPtr.Zero)) ? new Engine(ptr, false) : null);
		}
		[SecuritySafeCritical]
		public void GetDocument(out Document Document)
		{
			IntPtr ptr = IntPtr.Zero;
			Marshal.ThrowExceptionForHR(this.pGetDocument(this.pInterface, out ptr));
			Document = ((!(ptr == IntPtr.Zero)) ? new Document(ptr, false) : null);
		}
		[SecuritySafeCritical]
		public void ItemByUniqueID(int ID, out BackgroundZone BackgroundZone)
		{
			IntPtr ptr = IntPtr.Zero;
			Marshal.ThrowExceptionForHR(this.pItemByUniqueID(this.pInterface, ID, out ptr));
			// Looks a zone up by its ID rather than its position; a null pointer returned with a
			// success code gives a null zone.
			BackgroundZone = ((!(ptr == IntPtr.Zero)) ? new BackgroundZone(ptr, false) : null);
		}
		public int Count
		{
			[SecuritySafeCritical]
			get
			{
				int result;
				// The count comes straight from the native call on every read and is never cached.
				Marshal.ThrowExceptionForHR(this.pGetCount(this.pInterface, out result));
				return result;
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal VTable vtable = new VTable();
		[EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal BackgroundZones.Get_NewEnumDelegate pGet_NewEnum;
		[EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal BackgroundZones.GetItemDelegate pGetItem;
		[EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal BackgroundZones.GetCountDelegate pGetCount;
		[EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal BackgroundZones.GetEngineDelegate pGetEngine;
		[EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal BackgroundZones.GetDocumentDelegate pGetDocument;
		[EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal BackgroundZones.ItemByUniqueIDDelegate pItemByUniqueID;
		[EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal override VTable VTable
		{
			get
			{
				return this.vtable;
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int Get_NewEnumDelegate([In] IntPtr pInterface, out IntPtr pEnum);
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetItemDelegate([In] IntPtr pInterface, [In] int Index, out IntPtr BackgroundZone);
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetCountDelegate([In] IntPtr pInterface, out int Count);
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetEngineDelegate([In] IntPtr pInterface, out IntPtr Engine);
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetDocumentDelegate([In] IntPtr pInterface, out IntPtr Document);
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int ItemByUniqueIDDelegate([In] IntPtr pInterface, [In] int ID, out IntPtr BackgroundZone);
	}
}
