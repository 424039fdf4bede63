namespace Galtarix.OmniPageCSDK.IproPlus
{
	using Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers;
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Runtime.InteropServices;
	using System.Security;

	/// <summary>
	/// <p> This object is a collection of user dictionary items.
	/// </p>
	/// </summary>
	public class UDItems:CoClass, IEnumerable
	{
		/// <summary> API function for retrieving _NewEnum</summary>
		[EditorBrowsable(EditorBrowsableState.Never)] [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Get_NewEnumDelegate pGet_NewEnum;
		/// <summary> API function for retrieving Item</summary>
		[EditorBrowsable(EditorBrowsableState.Never)] [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetItemDelegate pGetItem;
		/// <summary> API function for retrieving Count</summary>
		[EditorBrowsable(EditorBrowsableState.Never)] [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetCountDelegate pGetCount;
		/// <summary> API function for retrieving Engine</summary>
		[EditorBrowsable(EditorBrowsableState.Never)] [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetEngineDelegate pGetEngine;
		/// <summary> API function for retrieving NewIndex</summary>
		[EditorBrowsable(EditorBrowsableState.Never)] [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetNewIndexDelegate pGetNewIndex;
		/// <summary> API function for Add method</summary>
		[EditorBrowsable(EditorBrowsableState.Never)] [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal AddDelegate pAdd;
		/// <summary> API function for Remove method</summary>
		[EditorBrowsable(EditorBrowsableState.Never)] [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal RemoveDelegate pRemove;
		/// <summary> API function for RemoveAll method</summary>
		[EditorBrowsable(EditorBrowsableState.Never)] [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal RemoveAllDelegate pRemoveAll;
		/// <summary> Access to the API function table</summary>
		[EditorBrowsable(EditorBrowsableState.Never)] [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal override VTable VTable { get { return vtable; } }
		/// <summary> API function table</summary>
		[EditorBrowsable(EditorBrowsableState.Never)] [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal VTable vtable = new VTable();
		/// <summary>
		/// Instantiates an instance of UDItems, another Co-Class object
		/// </summary>
		/// <param name="ptrinterface">Pointer to the interface</param>
		/// <param name="addref">Indicates whether interface should be referenced on marshalling or not</param>
		[SecuritySafeCritical]
		internal UDItems(IntPtr ptrinterface, bool addref)
		{
			pInterface = ptrinterface;
			IntPtr ptr = vtable.Initialize(pInterface, false);
			// The native slot order is _NewEnum, Item, Count, Engine, NewIndex, then Add, Remove
			// and RemoveAll. Reordering these reads binds each delegate to a neighbouring slot
			// with a different signature.
			this.pGet_NewEnum = vtable.ReadFunction<Get_NewEnumDelegate>(ref ptr);
			this.pGetItem = vtable.ReadFunction<GetItemDelegate>(ref ptr);
			this.pGetCount = vtable.ReadFunction<GetCountDelegate>(ref ptr);
			this.pGetEngine = vtable.ReadFunction<GetEngineDelegate>(ref ptr);
			this.pGetNewIndex = vtable.ReadFunction<GetNewIndexDelegate>(ref ptr);
			this.pAdd = vtable.ReadFunction<AddDelegate>(ref ptr);
			this.pRemove = vtable.ReadFunction<RemoveDelegate>(ref ptr);
			this.pRemoveAll = vtable.ReadFunction<RemoveAllDelegate>(ref ptr);
			// Wrappers built by this class's own methods pass false, because each out pointer
			// already holds the caller's reference.
			if (addref) vtable.pAddRef(pInterface);
		}
		/// <returns>Receives enumerator object for use with for each cycle.</returns>
		[SecuritySafeCritical]
		public IEnumerator GetEnumerator()
		{
			IntPtr outptr;
			// The native enumerator object is fetched anew on every call, so each foreach starts
			// from its own fresh enumerator.
			Marshal.ThrowExceptionForHR(this.pGet_NewEnum(pInterface,
				out outptr));
			// A zero pointer yields null, not an empty enumerator. Elements are surfaced as UDItem
			// through the generic argument.
			return (outptr == IntPtr.Zero) ? null : new Enumerator<UDItem>(outptr);
		}
		/// <summary>
		/// <p> The Item property is a default property of the UDItems object.
		/// </p><p> It provides direct access to the user dictionary items.
		/// </p>
		/// </summary>
		/// <param name="Index">	The item index in the collection.</param>
		/// <param name="Item">	Receives the user dictionary item object reference.</param>
		[SecuritySafeCritical]
		public void GetItem(int Index, out UDItem Item)
		{
			IntPtr outptr;
			// Index is passed through unchanged with no bounds check here. Its base and valid
			// range are decided by the native side, and a failing HRESULT for a bad index throws.
			Marshal.ThrowExceptionForHR(this.pGetItem(pInterface,
				Index, out outptr));
			Item = (outptr == IntPtr.Zero) ? null : new UDItem(outptr, false);
		}
		/// <summary>
		/// <p> The Engine property returns an engine object reference.
		/// </p>
		/// </summary>
		/// <param name="Engine">	Receives the Engine object reference.</param>
		[SecuritySafeCritical]
		public void GetEngine(out Engine Engine)
		{
			IntPtr outptr;
			Marshal.ThrowExceptionForHR(this.pGetEngine(pInterface, out outptr));
			Engine = (outptr == IntPtr.Zero) ? null : new Engine(outptr, false);
		}
		/// <summary>
		/// <p> The Add method adds an item into a the user dictionary.
		/// </p>
		/// </summary>
		/// <param name="Item">	The item to be added.</param>
		/// <param name="Flag">	The item attribute.</param>
		/// <param name="UDItem">	Receives the user dictionary item object.</param>
		[SecuritySafeCritical]
		public void Add(string Item, ITEMATTRIBUTE Flag, out UDItem UDItem)
		{
			IntPtr outptr;
			// Item travels as a BSTR through NativeBstrMarshaler. The new item's reference comes
			// back in outptr and is handed to the UDItem wrapper, hence addref false.
			Marshal.ThrowExceptionForHR(this.pAdd(pInterface,
				Item, Flag, out outptr));
			UDItem = (outptr == IntPtr.Zero) ? null : new UDItem(outptr, false);
		}
		/// <summary>
		/// <p> The Remove method removes an item from a collection.
		/// </p>
		/// </summary>
		/// <param name="Item">	The item to be removed.</param>
		/// <param name="Attribute">	The item attribute.</param>
		[SecuritySafeCritical]
		public void Remove(Object Item,
			ITEMATTRIBUTE Attribute=ITEMATTRIBUTE.WALITERAL)
		{
			// Item is an Object so that whatever ToVariant can convert can be passed in a Variant.
			// Attribute falls back to WALITERAL when the caller omits it.
			NativeMarshalers.Variant p_Item = ToVariant(Item);
			Marshal.ThrowExceptionForHR(this.pRemove(pInterface,
				p_Item, Attribute));
			// Releases what ToVariant allocated for this call, once the native call has returned
			// success.
			p_Item.Clear();
		}
		/// <summary>
		/// <p> The RemoveAll method removes all items from a collection.
		/// </p>
		/// </summary>
		[SecuritySafeCritical]
		public void RemoveAll()
		{
			// Only the native collection is affected; UDItem wrappers obtained earlier are not
			// touched here.
			Marshal.ThrowExceptionForHR(this.pRemoveAll(pInterface));
		}
		/// <summary>
		/// <p> The Count property returns the number of items in a collection.
		/// </p>
		/// </summary>
		/// <returns>Receives the number of items in the collection.</returns>
		public int Count
		{
			[SecuritySafeCritical]
			get
			{
				int RetVal;
				// Read live on every access with no caching. A loop bound should read it once and
				// keep the value, since each read is a native call.
				Marshal.ThrowExceptionForHR(this.pGetCount(pInterface,
					out RetVal));
				return RetVal;

			}
		}
		/// <summary>
		/// <p> The NewIndex property returns collection index for a new item.
		/// </p>
		/// </summary>
		/// <returns>Receives the collection index for a new item.</returns>
		public int NewIndex
		{
			[SecuritySafeCritical]
			get
			{
				int RetVal;
				// Read from the native side each time, like Count; nothing here ties it to a prior
				// Add.
				Marshal.ThrowExceptionForHR(this.pGetNewIndex(pInterface,
					out RetVal));
				return RetVal;

			}
		}

		/// <summary><p> The Add method adds an item into a the user dictionary.
		/// </p></summary>
		/// <param name="pInterface">	Pointer to interface</param>
		/// <param name="Item">	The item to be added.</param>
		/// <param name="Flag">	The item attribute.</param>
		/// <param name="UDItem">	Receives the user dictionary item object.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int AddDelegate([In] IntPtr pInterface,
			[In][MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeBstrMarshaler))] string Item,
			[In] ITEMATTRIBUTE Flag,
			[Out] out IntPtr UDItem);
		/// <summary><p> The Count property returns the number of items in a collection.
		/// </p></summary>
		/// <param name="pInterface">	Pointer to interface</param>
		/// <param name="Count">	Receives the number of items in the collection.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetCountDelegate([In] IntPtr pInterface,
			out System.Int32 Count);
		/// <summary>
		/// <p> The Engine property returns an engine object reference.
		/// </p>
		/// </summary>
		/// <param name="pInterface">	Pointer to interface</param>
		/// <param name="Engine">	Receives the Engine object reference.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetEngineDelegate([In] IntPtr pInterface,
			[Out] out IntPtr Engine);
		/// <summary><p> The Item property is a default property of the UDItems object.
		/// </p><p> It provides direct access to the user dictionary items.
		/// </p></summary>
		/// <param name="pInterface">	Pointer to interface</param>
		/// <param name="Index">	The item index in the collection.</param>
		/// <param name="Item">	Receives the user dictionary item object reference.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetItemDelegate([In] IntPtr pInterface,
			[In] System.Int32 Index,
			[Out] out IntPtr Item);
		/// <summary><p> The NewIndex property returns collection index for a new item.
		/// </p></summary>
		/// <param name="pInterface">	Pointer to interface</param>
		/// <param name="NewIndex">	Receives the collection index for a new item.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetNewIndexDelegate([In] IntPtr pInterface,
			out System.Int32 NewIndex);
		/// <param name="pInterface">	Pointer to interface</param>
		/// <param name="pEnum">	Receives the enumeration object.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int Get_NewEnumDelegate([In] IntPtr pInterface,
			[Out] out IntPtr pEnum);
		/// <summary><p> The RemoveAll method removes all items from a collection.
		/// </p></summary>
		/// <param name="pInterface">	Pointer to interface</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int RemoveAllDelegate([In] IntPtr pInterface);
		/// <summary><p> The Remove method removes an item from a collection.
		/// </p></summary>
		/// <param name="pInterface">	Pointer to interface</param>
		/// <param name="Item">	The item to be removed.</param>
		/// <param name="Attribute">	The item attribute.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int RemoveDelegate([In] IntPtr pInterface,
			[In] NativeMarshalers.Variant Item,
			[In] ITEMATTRIBUTE Attribute);
	}
}
