using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers;

namespace Galtarix.OmniPageCSDK.IproPlus
{
	/// <summary>
	/// IPagesObj interface wrapper class.
	/// </summary>
	public class Pages : CoClass, IEnumerable 
	{
		#region Delegates

		/// <summary>
		/// Every native delegate takes the raw interface pointer first and returns an HRESULT as
		/// Int32. The public wrappers pass that value to Marshal.ThrowExceptionForHR, so any
		/// failure code becomes an exception and success codes pass through.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
			unsafe internal delegate Int32 Get_NewEnumDelegate([In]IntPtr pInterface,
				[Out]out IntPtr pEnum);

		/// <summary>
		/// The out pointer arrives already referenced for the caller, which is why GetItem wraps it
		/// with addref false. Wrapping it with true would leak one reference per call.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
			unsafe internal delegate Int32 GetItemDelegate([In]IntPtr pInterface,
				[In]Int32 Index,
				[Out]out IntPtr Page);

		[EditorBrowsable(EditorBrowsableState.Never)]
			unsafe internal delegate Int32 GetCountDelegate([In]IntPtr pInterface,
				[Out]out Int32 Count);

		[EditorBrowsable(EditorBrowsableState.Never)]
			unsafe internal delegate Int32 GetEngineDelegate([In]IntPtr pInterface,
				[Out]out IntPtr Engine);

		[EditorBrowsable(EditorBrowsableState.Never)]
			unsafe internal delegate Int32 GetDocumentDelegate([In]IntPtr pInterface,
				[Out]out IntPtr Document);

		[EditorBrowsable(EditorBrowsableState.Never)]
			unsafe internal delegate Int32 SetActivePageIndexDelegate([In]IntPtr pInterface,
				[In]Int32 value);

		[EditorBrowsable(EditorBrowsableState.Never)]
			unsafe internal delegate Int32 GetActivePageIndexDelegate([In]IntPtr pInterface,
				[Out]out Int32 Index);

		[EditorBrowsable(EditorBrowsableState.Never)]
			unsafe internal delegate Int32 RemoveDelegate([In]IntPtr pInterface,
				[In]Variant Item);

		[EditorBrowsable(EditorBrowsableState.Never)]
			unsafe internal delegate Int32 MoveAtDelegate([In]IntPtr pInterface,
				[In]Variant OldPosition,
				[In]Variant NewPosition);

		[EditorBrowsable(EditorBrowsableState.Never)]
			unsafe internal delegate Int32 SelectAllDelegate([In]IntPtr pInterface);

		[EditorBrowsable(EditorBrowsableState.Never)]
			unsafe internal delegate Int32 DeselectAllDelegate([In]IntPtr pInterface);

		/// <summary>
		/// PageFlags and Mask form the filter described on CopyPages. Document is the destination's
		/// raw interface pointer, and PageIndex travels as a Variant so it can be left unset.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
			unsafe internal delegate Int32 CopyPagesDelegate([In]IntPtr pInterface,
				[In]PAGESTATE PageFlags,
				[In]PAGESTATE Mask,
				[In]IntPtr Document,
				[In]Variant PageIndex);

		[EditorBrowsable(EditorBrowsableState.Never)]
			unsafe internal delegate Int32 MovePagesDelegate([In]IntPtr pInterface,
				[In]PAGESTATE PageFlags,
				[In]PAGESTATE Mask,
				[In]IntPtr Document,
				[In]Variant PageIndex);

		[EditorBrowsable(EditorBrowsableState.Never)]
			unsafe internal delegate Int32 RemovePagesDelegate([In]IntPtr pInterface,
				[In]PAGESTATE PageFlags,
				[In]PAGESTATE Mask);

		[EditorBrowsable(EditorBrowsableState.Never)]
			unsafe internal delegate Int32 RemoveAllPagesDelegate([In]IntPtr pInterface);

		[EditorBrowsable(EditorBrowsableState.Never)]
			unsafe internal delegate Int32 CopyAllPagesDelegate([In]IntPtr pInterface,
				[In]IntPtr Document,
				[In]Variant PageIndex);

		[EditorBrowsable(EditorBrowsableState.Never)]
			unsafe internal delegate Int32 MoveAllPagesDelegate([In]IntPtr pInterface,
				[In]IntPtr Document,
				[In]Variant PageIndex);

		[EditorBrowsable(EditorBrowsableState.Never)]
			unsafe internal delegate Int32 ItemByUniqueIDDelegate([In]IntPtr pInterface,
				[In]Int32 ID,
				[Out]out IntPtr Page);

		[EditorBrowsable(EditorBrowsableState.Never)]
			unsafe internal delegate Int32 CountByStateDelegate([In]IntPtr pInterface,
				[In]PAGESTATE PageFlags,
				[In]PAGESTATE Mask,
				[Out]out Int32 Count);

		/// <summary>
		/// The marshaler named in MarshalType builds the returned Int32[] from the native array.
		/// The type string must match that assembly's full identity exactly, or every call through
		/// this delegate fails when it is first marshaled.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
			unsafe internal delegate Int32 IndicesDelegate([In]IntPtr pInterface,
				[In]PAGESTATE PageFlags,
				[In]PAGESTATE Mask,
				[Out, MarshalAs(UnmanagedType.CustomMarshaler,
					MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeSafeArrayMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")]
				out Int32[] Indices);

		[EditorBrowsable(EditorBrowsableState.Never)]
			unsafe internal delegate Int32 UniqueIDsDelegate([In]IntPtr pInterface,
				[In]PAGESTATE PageFlags,
				[In]PAGESTATE Mask,
				[Out, MarshalAs(UnmanagedType.CustomMarshaler,
					MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeSafeArrayMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")]
				out Int32[] IDs);

		[EditorBrowsable(EditorBrowsableState.Never)]
			unsafe internal delegate Int32 SelectPagesDelegate([In]IntPtr pInterface,
				[In]PAGESTATE PageFlags,
				[In]PAGESTATE Mask);

		[EditorBrowsable(EditorBrowsableState.Never)]
			unsafe internal delegate Int32 RemoveSelectedPagesDelegate([In]IntPtr pInterface);

		[EditorBrowsable(EditorBrowsableState.Never)]
			unsafe internal delegate Int32 CopySelectedPagesDelegate([In]IntPtr pInterface,
				[In]IntPtr Document,
				[In]Variant PageIndex);

		[EditorBrowsable(EditorBrowsableState.Never)]
			unsafe internal delegate Int32 MoveSelectedPagesDelegate([In]IntPtr pInterface,
				[In]IntPtr Document,
				[In]Variant PageIndex);

		[EditorBrowsable(EditorBrowsableState.Never)]
			unsafe internal delegate Int32 SetActivePageIDDelegate([In]IntPtr pInterface,
				[In]Int32 value);

		[EditorBrowsable(EditorBrowsableState.Never)]
			unsafe internal delegate Int32 GetActivePageIDDelegate([In]IntPtr pInterface,
				[Out]out Int32 UniqueID);

		/// <summary>
		/// Int16 because a VARIANT_BOOL is 16 bits wide. An Int32 or bool here would misread the
		/// native out value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
			unsafe internal delegate Int32 GetCanUndoDelegate([In]IntPtr pInterface,
				[Out]out Int16 Can);

		[EditorBrowsable(EditorBrowsableState.Never)]
			unsafe internal delegate Int32 GetCanRedoDelegate([In]IntPtr pInterface,
				[Out]out Int16 Can);

		[EditorBrowsable(EditorBrowsableState.Never)]
			unsafe internal delegate Int32 UndoDelegate([In]IntPtr pInterface);

		[EditorBrowsable(EditorBrowsableState.Never)]
			unsafe internal delegate Int32 RedoDelegate([In]IntPtr pInterface);

		/// <summary>
		/// Public handler signatures. The first argument is a fresh wrapper for the event's source
		/// collection, or null when the native side passed no pointer.
		/// </summary>
		public delegate void ActivePageChangedHandler(Pages Pages,
			Int32 OldPageUniqueID,
			Int32 NewPageUniqueID,
			Int32 OldPageIndex,
			Int32 NewPageIndex);

		public delegate void ImageChangedHandler(Pages Pages,
			Int32 PageUniqueID,
			Int32 PageIndex);

		public delegate void PageInsertedHandler(Pages Pages,
			Int32 PageUniqueID,
			Int32 PageIndex);

		public delegate void PageMovedHandler(Pages Pages,
			Int32 PageUniqueID,
			Int32 OldPageIndex,
			Int32 NewPageIndex);

		public delegate void PageRemovedHandler(Pages Pages,
			Int32 PageUniqueID,
			Int32 PageIndex);

		public delegate void PageStateChangedHandler(Pages Pages,
			Int32 PageUniqueID,
			Int32 PageIndex,
			PAGESTATE OldPageState,
			PAGESTATE NewPageState);

		/// <summary>
		/// The arrays come straight from the marshaled native arrays and are handed to every
		/// handler without copying.
		/// </summary>
		public delegate void PagesMovedHandler(Pages Pages,
			Int32[] PageUniqueIDs,
			Int32[] OldPageIndices,
			Int32[] NewPageIndices);

		public delegate void PagesRemovedHandler(Pages Pages,
			Int32[] PageUniqueIDs,
			Int32[] PageIndices);

		public delegate void PagesReorderedHandler(Pages Pages);

		public delegate void StatisticsChangedHandler(Pages Pages,
			Int32 PageUniqueID,
			Int32 PageIndex);

		#endregion

		#region Interface variables

		/// <summary>
		/// Filled once in the constructor in slot order and never reassigned afterwards.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal Get_NewEnumDelegate pGet_NewEnum;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal GetItemDelegate pGetItem;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal GetCountDelegate pGetCount;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal GetEngineDelegate pGetEngine;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal GetDocumentDelegate pGetDocument;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal SetActivePageIndexDelegate pSetActivePageIndex;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal GetActivePageIndexDelegate pGetActivePageIndex;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal RemoveDelegate pRemove;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal MoveAtDelegate pMoveAt;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal SelectAllDelegate pSelectAll;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal DeselectAllDelegate pDeselectAll;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal CopyPagesDelegate pCopyPages;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal MovePagesDelegate pMovePages;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal RemovePagesDelegate pRemovePages;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal RemoveAllPagesDelegate pRemoveAllPages;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal CopyAllPagesDelegate pCopyAllPages;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal MoveAllPagesDelegate pMoveAllPages;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal ItemByUniqueIDDelegate pItemByUniqueID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal CountByStateDelegate pCountByState;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal IndicesDelegate pIndices;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal UniqueIDsDelegate pUniqueIDs;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal SelectPagesDelegate pSelectPages;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal RemoveSelectedPagesDelegate pRemoveSelectedPages;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal CopySelectedPagesDelegate pCopySelectedPages;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal MoveSelectedPagesDelegate pMoveSelectedPages;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal SetActivePageIDDelegate pSetActivePageID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal GetActivePageIDDelegate pGetActivePageID;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal GetCanUndoDelegate pGetCanUndo;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal GetCanRedoDelegate pGetCanRedo;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal UndoDelegate pUndo;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal RedoDelegate pRedo;
		/// <summary>
		/// These hold the multicast lists the event accessors combine into. IPagesEvents reads them
		/// through its weak parent reference when a callback arrives.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal PageStateChangedHandler pPageStateChanged;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal ActivePageChangedHandler pActivePageChanged;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal StatisticsChangedHandler pStatisticsChanged;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal PageInsertedHandler pPageInserted;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal PageRemovedHandler pPageRemoved;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal PagesRemovedHandler pPagesRemoved;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal PageMovedHandler pPageMoved;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal PagesMovedHandler pPagesMoved;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal ImageChangedHandler pImageChanged;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal PagesReorderedHandler pPagesReordered;
		/// <summary>
		/// Created once per wrapper in the constructor. It is set to null by Dispose or the
		/// finalizer, so later checks must test for null.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal IPagesEvents pIPagesEvents;

		#endregion

        /// <summary>
        /// The base class reaches the IUnknown slots through this property, so it has to return the
        /// same instance the constructor initialised.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override VTable VTable
        {
            get { return vtable; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal VTable vtable = new VTable();

        /// <summary>
        /// ptrinterface must be a live pointer to the native Pages interface. The constructor
        /// dereferences its vtable immediately and does not check for IntPtr.Zero.
        /// </summary>
        [SecuritySafeCritical]
		internal Pages(IntPtr ptrinterface, bool addref)
		{
			pInterface = ptrinterface;
			// Initialize receives false, while the addref flag below decides separately whether
			// this wrapper takes its own reference. The returned pVTable is the slot cursor that
			// the ReadFunction calls below advance.
			IntPtr pVTable = vtable.Initialize(pInterface, false);
			// Each ReadFunction reads the slot at pVTable and moves the cursor forward through
			// ref. These lines must stay in the exact order of the native interface's slots.
			// Inserting, removing or swapping one shifts every later delegate onto the wrong
			// function, and nothing here checks for that.
			pGet_NewEnum = vtable.ReadFunction<Get_NewEnumDelegate>(ref pVTable);
			pGetItem = vtable.ReadFunction<GetItemDelegate>(ref pVTable);
			pGetCount = vtable.ReadFunction<GetCountDelegate>(ref pVTable);
			pGetEngine = vtable.ReadFunction<GetEngineDelegate>(ref pVTable);
			pGetDocument = vtable.ReadFunction<GetDocumentDelegate>(ref pVTable);
			pSetActivePageIndex = vtable.ReadFunction<SetActivePageIndexDelegate>(ref pVTable);
			pGetActivePageIndex = vtable.ReadFunction<GetActivePageIndexDelegate>(ref pVTable);
			pRemove = vtable.ReadFunction<RemoveDelegate>(ref pVTable);
			pMoveAt = vtable.ReadFunction<MoveAtDelegate>(ref pVTable);
			pSelectAll = vtable.ReadFunction<SelectAllDelegate>(ref pVTable);
			pDeselectAll = vtable.ReadFunction<DeselectAllDelegate>(ref pVTable);
			pCopyPages = vtable.ReadFunction<CopyPagesDelegate>(ref pVTable);
			pMovePages = vtable.ReadFunction<MovePagesDelegate>(ref pVTable);
			pRemovePages = vtable.ReadFunction<RemovePagesDelegate>(ref pVTable);
			pRemoveAllPages = vtable.ReadFunction<RemoveAllPagesDelegate>(ref pVTable);
			pCopyAllPages = vtable.ReadFunction<CopyAllPagesDelegate>(ref pVTable);
			pMoveAllPages = vtable.ReadFunction<MoveAllPagesDelegate>(ref pVTable);
			pItemByUniqueID = vtable.ReadFunction<ItemByUniqueIDDelegate>(ref pVTable);
			pCountByState = vtable.ReadFunction<CountByStateDelegate>(ref pVTable);
			pIndices = vtable.ReadFunction<IndicesDelegate>(ref pVTable);
			pUniqueIDs = vtable.ReadFunction<UniqueIDsDelegate>(ref pVTable);
			pSelectPages = vtable.ReadFunction<SelectPagesDelegate>(ref pVTable);
			pRemoveSelectedPages = vtable.ReadFunction<RemoveSelectedPagesDelegate>(ref pVTable);
			pCopySelectedPages = vtable.ReadFunction<CopySelectedPagesDelegate>(ref pVTable);
			pMoveSelectedPages = vtable.ReadFunction<MoveSelectedPagesDelegate>(ref pVTable);
			pSetActivePageID = vtable.ReadFunction<SetActivePageIDDelegate>(ref pVTable);
			pGetActivePageID = vtable.ReadFunction<GetActivePageIDDelegate>(ref pVTable);
			pGetCanUndo = vtable.ReadFunction<GetCanUndoDelegate>(ref pVTable);
			pGetCanRedo = vtable.ReadFunction<GetCanRedoDelegate>(ref pVTable);
			pUndo = vtable.ReadFunction<UndoDelegate>(ref pVTable);
			pRedo = vtable.ReadFunction<RedoDelegate>(ref pVTable);

			// With addref true the wrapper takes its own reference on the interface. The event
			// dispatchers use true because the pointer they receive belongs to the caller for the
			// duration of the callback. GetItem, GetEngine, GetDocument and ItemByUniqueID use
			// false because their out pointers already carry a reference for the receiver.
			if (addref)
				vtable.pAddRef(pInterface);

				// Create an IPagesEvents object which we'll manage
				pIPagesEvents = new IPagesEvents(this);
		}

		#region IEnumerable members

		/// <summary>
		/// Get an enumerator for the collection.
		/// </summary>
		/// <returns>
		/// An IEnumerator interface.
		/// </returns>
		/// <exception cref="COMException">
		/// Thrown if an unexpected COM error occurs.
		/// </exception>
		/// <exception cref="SEHException">
		/// Thrown if the unmanaged COM server throws a non-COM error such as NullReferenceException.
		/// </exception>
		/// <exception cref="AccessViolationException">
		/// Thrown if the unmanaged COM server attemps to access memory outside the addressing space of the process.
		/// </exception>
		/// <exception cref="OutOfMemoryException">
		/// Thrown if insufficient memory is available to marshal or convert any data.
		/// </exception>
		[SecuritySafeCritical]
		public IEnumerator GetEnumerator()
		{
			IntPtr pEnum;
			// Any failure HRESULT throws before pEnum is examined.
			Marshal.ThrowExceptionForHR(pGet_NewEnum(pInterface, out pEnum));
			// A zero enumerator pointer gives null rather than an empty enumerator.
			return pEnum != IntPtr.Zero ? 
				new Enumerator<Page>(pEnum) : null;
		}
		#endregion

		#region IPages members

		/// <summary>
		/// Get a collection item.
		/// </summary>
		/// <remarks>
		/// Note that collections are one-based.
		/// </remarks>
		/// <param name="Index">
		/// The index of the requested item in the collection.
		/// </param>
		/// <param name="Page">
		/// The requested <b><see cref="Page">Page</see></b> item
		/// located at the position specified by the Index parameter.
		/// Is null (VBX: Nothing) if the function fails.
		/// </param>
		/// <exception cref="COMException">
		/// Thrown if an unexpected COM error occurs.
		/// </exception>
		/// <exception cref="SEHException">
		/// Thrown if the unmanaged COM server throws a non-COM error such as NullReferenceException.
		/// </exception>
		/// <exception cref="AccessViolationException">
		/// Thrown if the unmanaged COM server attemps to access memory outside the addressing space of the process.
		/// </exception>
		/// <exception cref="OutOfMemoryException">
		/// Thrown if insufficient memory is available to marshal or convert any data.
		/// </exception>
		[SecuritySafeCritical]
		public void GetItem(Int32 Index,
			out Page Page)
		{
			IntPtr pItemPtr;
			// Index is passed through unchanged. Range checking, including the one-based rule, is
			// left to the native side, whose failure HRESULT turns into an exception here.
			Marshal.ThrowExceptionForHR(pGetItem(pInterface,
				Index, out pItemPtr));
			// A zero pointer on success yields null. The wrapper takes over the reference the
			// native call handed out.
			Page = pItemPtr == IntPtr.Zero ? null : new Page(pItemPtr, false);
		}

		/// <summary>
		/// Get reference to the object that created this Pages object.
		/// </summary>
		/// <param name="Engine">
		/// An <b><see cref="Engine">Engine</see></b> object reference value.
		/// Is null (VBX: Nothing) if the function fails.
		/// </param>
		/// <exception cref="COMException">
		/// Thrown if an unexpected COM error occurs.
		/// </exception>
		/// <exception cref="SEHException">
		/// Thrown if the unmanaged COM server throws a non-COM error such as NullReferenceException.
		/// </exception>
		/// <exception cref="AccessViolationException">
		/// Thrown if the unmanaged COM server attemps to access memory outside the addressing space of the process.
		/// </exception>
		/// <exception cref="OutOfMemoryException">
		/// Thrown if insufficient memory is available to marshal or convert any data.
		/// </exception>
		[SecuritySafeCritical]
		public void GetEngine(out Engine Engine)
		{
			IntPtr pValPtr;
			Marshal.ThrowExceptionForHR(pGetEngine(pInterface, out pValPtr));
			// Same ownership as GetItem: the reference returned by the native call moves into the
			// new wrapper.
			Engine = pValPtr == IntPtr.Zero ? null : new Engine(pValPtr, false);
		}

		/// <summary>
		/// Get reference to the <b><see cref="Document">Document</see></b>
		/// object that contains the Pages object.
		/// </summary>
		/// <param name="Document">
		/// A <b><see cref="Document">Document</see></b> object reference value.
		/// Is null (VBX: Nothing) if the function fails.
		/// </param>
		/// <exception cref="COMException">
		/// Thrown if an unexpected COM error occurs.
		/// </exception>
		/// <exception cref="SEHException">
		/// Thrown if the unmanaged COM server throws a non-COM error such as NullReferenceException.
		/// </exception>
		/// <exception cref="AccessViolationException">
		/// Thrown if the unmanaged COM server attemps to access memory outside the addressing space of the process.
		/// </exception>
		/// <exception cref="OutOfMemoryException">
		/// Thrown if insufficient memory is available to marshal or convert any data.
		/// </exception>
		[SecuritySafeCritical]
		public void GetDocument(out Document Document)
		{
			IntPtr pValPtr;
			Marshal.ThrowExceptionForHR(pGetDocument(pInterface, out pValPtr));
			// Same ownership as GetItem: the reference returned by the native call moves into the
			// new wrapper.
			Document = pValPtr == IntPtr.Zero ? null : new Document(pValPtr, false);
		}

		/// <summary>
		/// Remove a specified <b><see cref="Page">Page</see></b> object from the collection.
		/// </summary>
		/// <remarks>
		/// Remove method may be called either:
		/// <br><b>1)</b> By passing as parameter object of type int with value of the page's index.
		/// In this case the method will remove the page at the specified position.</br>
		/// <br><b>2)</b> By passing as parameter reference to a <b><see cref="Page">Page</see></b> object.
		/// In this case the method will remove passed page from the collection.</br>
		/// <p>If the method fails to find the requested object in the collection it will return
		/// standard COM error that can be either:</p>
		/// <br><c>0x80029C4E (Item not Found)</c></br>
		/// <br><c>0x80070057 (Argument value wrong or out of range)</c></br>
		/// <br><c>0xC004041C (An attempt to operate upon incorrect Page specified)</c></br>
		/// </remarks>
		/// <param name="Item">
		/// [in] Index of a <b><see cref="Page">Page</see></b>
		/// object or pointer to a <b><see cref="Page">Page</see></b> object to remove.
		/// </param>
		/// <exception cref="COMException">
		/// Thrown if an unexpected COM error occurs.
		/// </exception>
		/// <exception cref="SEHException">
		/// Thrown if the unmanaged COM server throws a non-COM error such as NullReferenceException.
		/// </exception>
		/// <exception cref="AccessViolationException">
		/// Thrown if the unmanaged COM server attemps to access memory outside the addressing space of the process.
		/// </exception>
		/// <exception cref="OutOfMemoryException">
		/// Thrown if insufficient memory is available to marshal or convert any data.
		/// </exception>
		[SecuritySafeCritical]
		public void Remove(Object Item)
		{
			// An int selects by position and a Page selects by identity. ToVariant packs either
			// into the Variant the native side inspects.
			Variant pItem = ToVariant(Item);
			Marshal.ThrowExceptionForHR(pRemove(pInterface, pItem));
			// Clear releases what ToVariant put into the Variant, after the native call has
			// finished reading it.
			pItem.Clear();
		}

		/// <summary>
		/// Change position of an item in the collection.
		/// </summary>
		/// <remarks>
		/// No validation is performed for the new index value, this method will allocate
		/// any value passed as the third parameter.
		/// </remarks>
		/// <param name="OldPosition">
		/// [in] Index of the <b><see cref="Page">Page</see></b>
		/// object that should change position.
		/// </param>
		/// <param name="NewPosition">
		/// [in] New index for the <b><see cref="Page">Page</see></b> object.
		/// </param>
		/// <exception cref="COMException">
		/// Thrown if an unexpected COM error occurs.
		/// </exception>
		/// <exception cref="SEHException">
		/// Thrown if the unmanaged COM server throws a non-COM error such as NullReferenceException.
		/// </exception>
		/// <exception cref="AccessViolationException">
		/// Thrown if the unmanaged COM server attemps to access memory outside the addressing space of the process.
		/// </exception>
		/// <exception cref="OutOfMemoryException">
		/// Thrown if insufficient memory is available to marshal or convert any data.
		/// </exception>
		[SecuritySafeCritical]
		public void MoveAt(Object OldPosition,
			Object NewPosition)
		{
			// Both positions travel as Variants. NewPosition is not checked here, as the remarks
			// above note.
			Variant pOldPos = ToVariant(OldPosition);
			Variant pNewPos = ToVariant(NewPosition);
			Marshal.ThrowExceptionForHR(pMoveAt(pInterface, pOldPos, pNewPos));
			// Both Variants are released only after the native call has read them.
			pOldPos.Clear();
			pNewPos.Clear();
		}

		/// <summary>
		/// Select all <b><see cref="Page">Page</see></b> objects in the collection.
		/// </summary>
		/// <exception cref="COMException">
		/// Thrown if an unexpected COM error occurs.
		/// </exception>
		/// <exception cref="SEHException">
		/// Thrown if the unmanaged COM server throws a non-COM error such as NullReferenceException.
		/// </exception>
		/// <exception cref="AccessViolationException">
		/// Thrown if the unmanaged COM server attemps to access memory outside the addressing space of the process.
		/// </exception>
		/// <exception cref="OutOfMemoryException">
		/// Thrown if insufficient memory is available to marshal or convert any data.
		/// </exception>
		[SecuritySafeCritical]
		public void SelectAll()
		{
			Marshal.ThrowExceptionForHR(pSelectAll(pInterface));
		}

		/// <summary>
		/// Deselect all <b><see cref="Page">Page</see></b> objects in the collection.
		/// </summary>
		/// <exception cref="COMException">
		/// Thrown if an unexpected COM error occurs.
		/// </exception>
		/// <exception cref="SEHException">
		/// Thrown if the unmanaged COM server throws a non-COM error such as NullReferenceException.
		/// </exception>
		/// <exception cref="AccessViolationException">
		/// Thrown if the unmanaged COM server attemps to access memory outside the addressing space of the process.
		/// </exception>
		/// <exception cref="OutOfMemoryException">
		/// Thrown if insufficient memory is available to marshal or convert any data.
		/// </exception>
		[SecuritySafeCritical]
		public void DeselectAll()
		{
			Marshal.ThrowExceptionForHR(pDeselectAll(pInterface));
		}

		/// <summary>
		/// Copies pages specified by a filter from the collection to another <b><see cref="Document">Document</see></b> object.
		/// </summary>
		/// <remarks>
		/// Target <b><see cref="Document">Document</see></b> object must
		/// have a compatible scan driver.
		/// </remarks>
		/// <param name="PageFlags">
		/// [in] <b><see cref="PAGESTATE">PAGESTATE</see></b> bit flags
		/// combination to match against the <b><see cref="Page">Page</see></b> objects in the collection.
		/// <p>See <b><i>Remarks</i></b> for explanation of how masking is used.</p>
		/// </param>
		/// <param name="Mask">
		/// [in] <b><see cref="PAGESTATE">PAGESTATE</see></b> bit flags combination that is a mask used for testing
		/// the <b><see cref="Page">Page</see></b> objects in the collection.
		/// <p>Only those flags that are specified in this value 
		/// are tested against the corresponding bit flags of the <b><see cref="Page">Page</see></b> object.</p>
		/// <p>If the flags state corresponding to a non-zero bit in the <b><i>Mask</i></b> does not
		/// match the <b><i>PageFlags</i></b> setting, the <b><see cref="Page">Page</see></b>
		/// object is not considered as a match.</p>
		/// </param>
		/// <param name="Document">
		/// [in] A Object reference to the destination Document object.
		/// </param>
		/// <param name="PageIndex">
		/// [in, optional] Index of the destination page.
		/// <p>If the index is out of range then the page is added to the end.</p>
		/// </param>
		/// <exception cref="COMException">
		/// Thrown if an unexpected COM error occurs.
		/// </exception>
		/// <exception cref="SEHException">
		/// Thrown if the unmanaged COM server throws a non-COM error such as NullReferenceException.
		/// </exception>
		/// <exception cref="AccessViolationException">
		/// Thrown if the unmanaged COM server attemps to access memory outside the addressing space of the process.
		/// </exception>
		/// <exception cref="OutOfMemoryException">
		/// Thrown if insufficient memory is available to marshal or convert any data.
		/// </exception>
		[SecuritySafeCritical]
		public void CopyPages(PAGESTATE PageFlags,
			PAGESTATE Mask,
			Document Document,
			[Optional]Object PageIndex)
		{
			// PageIndex may be omitted. Whatever Variant.ToVariant makes of an omitted argument is
			// what the native side sees as "no index".
			Variant pPageIndex = Variant.ToVariant(PageIndex);
			Marshal.ThrowExceptionForHR(pCopyPages(pInterface, PageFlags, Mask,
				Document == null ? IntPtr.Zero : Document.pInterface, pPageIndex));
			// Released after the call, since the native side reads the Variant during it.
			pPageIndex.Clear();
		}

		/// <summary>
		/// Move pages specified by a filter from the collection to another document.
		/// </summary>
		/// <remarks>
		/// Target <b><see cref="Document">Document</see></b> object must
		/// have a compatible scan driver.
		/// </remarks>
		/// <param name="PageFlags">
		/// [in] <b><see cref="PAGESTATE">PAGESTATE</see></b> bit flags
		/// combination to match against the <b><see cref="Page">Page</see></b> objects in the collection.
		/// <p>See <b><i>Remarks</i></b> for explanation of how masking is used.</p>
		/// </param>
		/// <param name="Mask">
		/// [in] <b><see cref="PAGESTATE">PAGESTATE</see></b> bit flags combination that is a mask used for testing
		/// the <b><see cref="Page">Page</see></b> objects in the collection.
		/// <p>Only those flags that are specified in this value 
		/// are tested against the corresponding bit flags of the <b><see cref="Page">Page</see></b> object.</p>
		/// <p>If the flags state corresponding to a non-zero bit in the <b><i>Mask</i></b> does not
		/// match the <b><i>PageFlags</i></b> setting, the <b><see cref="Page">Page</see></b>
		/// object is not considered as a match.</p>
		/// </param>
		/// <param name="Document">
		/// [in] Reference to the destination <b><see cref="Document">Document</see></b> object.
		/// </param>
		/// <param name="PageIndex">
		/// [in, optional] Index of the destination page.
		/// <p>If the index is out of range then the page is added to the end.</p>
		/// <p>Default is pg_NextLast.</p>
		/// </param>
		/// <exception cref="COMException">
		/// Thrown if an unexpected COM error occurs.
		/// </exception>
		/// <exception cref="SEHException">
		/// Thrown if the unmanaged COM server throws a non-COM error such as NullReferenceException.
		/// </exception>
		/// <exception cref="AccessViolationException">
		/// Thrown if the unmanaged COM server attemps to access memory outside the addressing space of the process.
		/// </exception>
		/// <exception cref="OutOfMemoryException">
		/// Thrown if insufficient memory is available to marshal or convert any data.
		/// </exception>
		[SecuritySafeCritical]
		public void MovePages(PAGESTATE PageFlags,
			PAGESTATE Mask,
			Document Document,
			[Optional]Object PageIndex)
		{
			// Same marshaling as CopyPages: omitted PageIndex goes through Variant.ToVariant, and
			// a null Document becomes IntPtr.Zero.
			Variant pPageIndex = Variant.ToVariant(PageIndex);
			Marshal.ThrowExceptionForHR(pMovePages(pInterface, PageFlags, Mask,
				Document == null ? IntPtr.Zero : Document.pInterface, pPageIndex));
			pPageIndex.Clear();
		}

		/// <summary>
		/// Remove pages specified by a filter from the collection.
		/// </summary>
		/// <param name="PageFlags">
		/// [in] <b><see cref="PAGESTATE">PAGESTATE</see></b> bit flags
		/// combination to match against the <b><see cref="Page">Page</see></b> objects in the collection.
		/// <p>See <b><i>Remarks</i></b> for explanation of how masking is used.</p>
		/// </param>
		/// <param name="Mask">
		/// [in] <b><see cref="PAGESTATE">PAGESTATE</see></b> bit flags combination that is a mask used for testing
		/// the <b><see cref="Page">Page</see></b> objects in the collection.
		/// <p>Only those flags that are specified in this value 
		/// are tested against the corresponding bit flags of the <b><see cref="Page">Page</see></b> object.</p>
		/// <p>If the flags state corresponding to a non-zero bit in the <b><i>Mask</i></b> does not
		/// match the <b><i>PageFlags</i></b> setting, the <b><see cref="Page">Page</see></b>
		/// object is not considered as a match.</p>
		/// </param>
		/// <exception cref="COMException">
		/// Thrown if an unexpected COM error occurs.
		/// </exception>
		/// <exception cref="SEHException">
		/// Thrown if the unmanaged COM server throws a non-COM error such as NullReferenceException.
		/// </exception>
		/// <exception cref="AccessViolationException">
		/// Thrown if the unmanaged COM server attemps to access memory outside the addressing space of the process.
		/// </exception>
		/// <exception cref="OutOfMemoryException">
		/// Thrown if insufficient memory is available to marshal or convert any data.
		/// </exception>
		[SecuritySafeCritical]
		public void RemovePages(PAGESTATE PageFlags,
			PAGESTATE Mask)
		{
			// Filter rule from the remarks: a page matches when (page flags AND Mask) ==
			// PageFlags. Example: Mask 0b0110 and PageFlags 0b0010 match a page with 0b1011
			// (0b1011 AND 0b0110 = 0b0010), but not one with 0b0110. A PageFlags bit outside Mask
			// can never match.
			Marshal.ThrowExceptionForHR(pRemovePages(pInterface, PageFlags, Mask));
		}

		/// <summary>
		/// Remove all <b><see cref="Page">Page</see></b> objects in the collection.
		/// </summary>
		/// <exception cref="COMException">
		/// Thrown if an unexpected COM error occurs.
		/// </exception>
		/// <exception cref="SEHException">
		/// Thrown if the unmanaged COM server throws a non-COM error such as NullReferenceException.
		/// </exception>
		/// <exception cref="AccessViolationException">
		/// Thrown if the unmanaged COM server attemps to access memory outside the addressing space of the process.
		/// </exception>
		/// <exception cref="OutOfMemoryException">
		/// Thrown if insufficient memory is available to marshal or convert any data.
		/// </exception>
		[SecuritySafeCritical]
		public void RemoveAllPages()
		{
			// Removes every page regardless of state or selection.
			Marshal.ThrowExceptionForHR(pRemoveAllPages(pInterface));
		}

		/// <summary>
		/// Copy all <b><see cref="Page">Page</see></b> objects in the collection to another document.
		/// </summary>
		/// <remarks>
		/// Target <b><see cref="Document">Document</see></b> object must
		/// have a compatible scan driver.
		/// </remarks>
		/// <param name="Document">
		/// [in] A <b><see cref="Document">Document</see></b> object reference value.
		/// </param>
		/// <param name="PageIndex">
		/// [in, optional] Index of the page in the destination Document object.
		/// <p>If the index is out of range then the page is added to the end.</p>
		/// <p>[default = pg_NextLast]</p>
		/// </param>
		/// <exception cref="COMException">
		/// Thrown if an unexpected COM error occurs.
		/// </exception>
		/// <exception cref="SEHException">
		/// Thrown if the unmanaged COM server throws a non-COM error such as NullReferenceException.
		/// </exception>
		/// <exception cref="AccessViolationException">
		/// Thrown if the unmanaged COM server attemps to access memory outside the addressing space of the process.
		/// </exception>
		/// <exception cref="OutOfMemoryException">
		/// Thrown if insufficient memory is available to marshal or convert any data.
		/// </exception>
		[SecuritySafeCritical]
		public void CopyAllPages(Document Document,
			[Optional]Object PageIndex)
		{
			// A null Document becomes IntPtr.Zero. The Variant is released after the native call.
			Variant pPageIndex = Variant.ToVariant(PageIndex);
			Marshal.ThrowExceptionForHR(pCopyAllPages(pInterface,
				Document == null ? IntPtr.Zero : Document.pInterface, pPageIndex));
			pPageIndex.Clear();
		}

		/// <summary>
		/// Move all <b><see cref="Page">Page</see></b> objects in the collection to another document.
		/// </summary>
		/// <remarks>
		/// No physical relocation occurs in memory, a re-reference system.
		/// <br>Target <b><see cref="Document">Document</see></b> object must
		/// have a compatible scan driver.</br>
		/// </remarks>
		/// <param name="Document">
		/// [in] Reference to a <b><see cref="Document">Document</see></b> object.
		/// </param>
		/// <param name="PageIndex">
		/// [in, optional] Index of the destination page.
		/// <p>If the index is out of range then the page is added to the end.</p>
		/// <p>[default = pg_NextLast]</p>
		/// </param>
		/// <exception cref="COMException">
		/// Thrown if an unexpected COM error occurs.
		/// </exception>
		/// <exception cref="SEHException">
		/// Thrown if the unmanaged COM server throws a non-COM error such as NullReferenceException.
		/// </exception>
		/// <exception cref="AccessViolationException">
		/// Thrown if the unmanaged COM server attemps to access memory outside the addressing space of the process.
		/// </exception>
		/// <exception cref="OutOfMemoryException">
		/// Thrown if insufficient memory is available to marshal or convert any data.
		/// </exception>
		[SecuritySafeCritical]
		public void MoveAllPages(Document Document,
			[Optional]Object PageIndex)
		{
			// Same marshaling as CopyAllPages.
			Variant pPageIndex = Variant.ToVariant(PageIndex);
			Marshal.ThrowExceptionForHR(pMoveAllPages(pInterface,
				Document == null ? IntPtr.Zero : Document.pInterface, pPageIndex));
			pPageIndex.Clear();
		}

		/// <summary>
		/// Get a <b><see cref="Page">Page</see></b> object created for an image by its globally unique ID.
		/// </summary>
		/// <remarks>
		/// To retrieve a batch's <b><see cref="Document">Document</see></b> by ID, use
		/// the corresponding <c><see cref="Documents.ItemByUniqueID">Documents.ItemByUniqueID()</see></c> method.
		/// </remarks>
		/// <param name="ID">
		/// [in] Unique ID of a <b><see cref="Page">Page</see></b> object.
		/// </param>
		/// <param name="Page">
		/// [out] A <b><see cref="Page">Page</see></b> object reference value.
		/// Is null (VBX: Nothing) if the function fails.
		/// </param>
		/// <exception cref="COMException">
		/// Thrown if an unexpected COM error occurs.
		/// </exception>
		/// <exception cref="SEHException">
		/// Thrown if the unmanaged COM server throws a non-COM error such as NullReferenceException.
		/// </exception>
		/// <exception cref="AccessViolationException">
		/// Thrown if the unmanaged COM server attemps to access memory outside the addressing space of the process.
		/// </exception>
		/// <exception cref="OutOfMemoryException">
		/// Thrown if insufficient memory is available to marshal or convert any data.
		/// </exception>
		[SecuritySafeCritical]
		public void ItemByUniqueID(Int32 ID,
			out Page Page)
		{
			IntPtr pPagePtr;
			// ID is a page UniqueID, not a position. A failure HRESULT for an unknown ID throws
			// here before Page is assigned.
			Marshal.ThrowExceptionForHR(pItemByUniqueID(pInterface, ID, out pPagePtr));
			// A zero pointer on success yields null. Otherwise the wrapper takes the returned
			// reference.
			Page = pPagePtr == IntPtr.Zero ? null : new Page(pPagePtr, false);
		}

		/// <summary>
		/// Calculates the amount of pages in the collection that match the
		/// page flags passed.
		/// </summary>
		/// <remarks>
		/// The comparison is performed as follows:
		/// <p><i>Result</i> = Page.PageFlags AND <i>Mask</i>;</p>
		/// <p>Comparison : <i>(Result == PageFlags)</i></p>
		/// <p>If the comparison returns TRUE, the target object matches the requested filter.</p>
		/// </remarks>
		/// <param name="PageFlags">
		/// [in] <b><see cref="PAGESTATE">PAGESTATE</see></b> bits flags to match.
		/// </param>
		/// <param name="Mask">
		/// [in] <b><see cref="PAGESTATE">PAGESTATE</see></b> bits flags to mask.
		/// </param>
		/// <returns>
		/// Amount of pages that were found matching the passed filter parameters.
		/// </returns>
		/// <exception cref="COMException">
		/// Thrown if an unexpected COM error occurs.
		/// </exception>
		/// <exception cref="SEHException">
		/// Thrown if the unmanaged COM server throws a non-COM error such as NullReferenceException.
		/// </exception>
		/// <exception cref="AccessViolationException">
		/// Thrown if the unmanaged COM server attemps to access memory outside the addressing space of the process.
		/// </exception>
		/// <exception cref="OutOfMemoryException">
		/// Thrown if insufficient memory is available to marshal or convert any data.
		/// </exception>
		[SecuritySafeCritical]
		public Int32 CountByState(PAGESTATE PageFlags,
			PAGESTATE Mask)
		{
			Int32 pCount;
			// Uses the same masked comparison as RemovePages. Mask 0 with PageFlags 0 matches
			// every page, so the result equals Count.
			Marshal.ThrowExceptionForHR(pCountByState(pInterface, PageFlags, Mask, out pCount));
			return pCount;
		}

		/// <summary>
		/// Get the index values of pages specified by the filter.
		/// </summary>
		/// <remarks>
		/// The comparison is performed as follows:
		/// <p><i>Result</i> = Page.PageFlags AND <i>Mask</i>;</p>
		/// <p>If the comparison returns TRUE, the target object matches the requested filter.</p>
		/// </remarks>
		/// <param name="PageFlags">
		/// [in] <b><see cref="PAGESTATE">PAGESTATE</see></b> bits flags to match.
		/// </param>
		/// <param name="Mask">
		/// [in] <b><see cref="PAGESTATE">PAGESTATE</see></b> bits flags to mask.
		/// </param>
		/// <returns>
		/// Array of page indeces.
		/// </returns>
		/// <exception cref="COMException">
		/// Thrown if an unexpected COM error occurs.
		/// </exception>
		/// <exception cref="SEHException">
		/// Thrown if the unmanaged COM server throws a non-COM error such as NullReferenceException.
		/// </exception>
		/// <exception cref="AccessViolationException">
		/// Thrown if the unmanaged COM server attemps to access memory outside the addressing space of the process.
		/// </exception>
		/// <exception cref="OutOfMemoryException">
		/// Thrown if insufficient memory is available to marshal or convert any data.
		/// </exception>
		[SecuritySafeCritical]
		public Int32[] Indices(PAGESTATE PageFlags,
			PAGESTATE Mask)
		{
			Int32[] pIndices;
			// The local pIndices shadows the delegate field of the same name. Without "this." the
			// call would try to invoke the uninitialised Int32[] local and fail to compile.
			Marshal.ThrowExceptionForHR(this.pIndices(pInterface, PageFlags, Mask, out pIndices));
			// The array is whatever the marshaler produced. Its order and contents come from the
			// native side.
			return pIndices;
		}

		/// <summary>
		/// Get globally unique IDs of pages specified by the filter.
		/// </summary>
		/// <remarks>
		/// The comparison is performed as follows:
		/// <p><i>Result</i> = Page.PageFlags AND <i>Mask</i>;</p>
		/// <p>If the comparison returns TRUE, the target object matches the requested filter.</p>
		/// </remarks>
		/// <param name="PageFlags">
		/// [in] <b><see cref="PAGESTATE">PAGESTATE</see></b> bits flags to match.
		/// </param>
		/// <param name="Mask">
		/// [in] <b><see cref="PAGESTATE">PAGESTATE</see></b> bits flags to mask.
		/// </param>
		/// <returns>
		/// Array of UniqueID's for pages that were found matching the
		/// passed filter parameters.
		/// </returns>
		/// <exception cref="COMException">
		/// Thrown if an unexpected COM error occurs.
		/// </exception>
		/// <exception cref="SEHException">
		/// Thrown if the unmanaged COM server throws a non-COM error such as NullReferenceException.
		/// </exception>
		/// <exception cref="AccessViolationException">
		/// Thrown if the unmanaged COM server attemps to access memory outside the addressing space of the process.
		/// </exception>
		/// <exception cref="OutOfMemoryException">
		/// Thrown if insufficient memory is available to marshal or convert any data.
		/// </exception>
		[SecuritySafeCritical]
		public Int32[] UniqueIDs(PAGESTATE PageFlags,
			PAGESTATE Mask)
		{
			Int32[] pPageIDs;
			// Same filter as Indices but returns UniqueIDs, which can be looked up later with
			// ItemByUniqueID.
			Marshal.ThrowExceptionForHR(pUniqueIDs(pInterface, PageFlags, Mask, out pPageIDs));
			return pPageIDs;
		}

		/// <summary>
		/// Select the pages specified by a filter.
		/// </summary>
		/// <remarks>
		/// The comparison is performed as follows:
		/// <p><i>Result</i> = Page.PageFlags AND <i>Mask</i>;</p>
		/// <p>If the comparison returns TRUE, the target object matches the requested filter.</p>
		/// </remarks>
		/// <param name="PageFlags">
		/// [in] <b><see cref="PAGESTATE">PAGESTATE</see></b> bits flags to match.
		/// </param>
		/// <param name="Mask">
		/// [in] <b><see cref="PAGESTATE">PAGESTATE</see></b> bits flags to mask.
		/// </param>
		/// <exception cref="COMException">
		/// Thrown if an unexpected COM error occurs.
		/// </exception>
		/// <exception cref="SEHException">
		/// Thrown if the unmanaged COM server throws a non-COM error such as NullReferenceException.
		/// </exception>
		/// <exception cref="AccessViolationException">
		/// Thrown if the unmanaged COM server attemps to access memory outside the addressing space of the process.
		/// </exception>
		/// <exception cref="OutOfMemoryException">
		/// Thrown if insufficient memory is available to marshal or convert any data.
		/// </exception>
		[SecuritySafeCritical]
		public void SelectPages(PAGESTATE PageFlags,
			PAGESTATE Mask)
		{
			// Selects pages by the masked comparison. The selection is what RemoveSelectedPages,
			// CopySelectedPages and MoveSelectedPages act on.
			Marshal.ThrowExceptionForHR(pSelectPages(pInterface, PageFlags, Mask));
		}

		/// <summary>
		/// Remove all <b><see cref="Page">Page</see></b> objects from the collection that are selected.
		/// </summary>
		/// <exception cref="COMException">
		/// Thrown if an unexpected COM error occurs.
		/// </exception>
		/// <exception cref="SEHException">
		/// Thrown if the unmanaged COM server throws a non-COM error such as NullReferenceException.
		/// </exception>
		/// <exception cref="AccessViolationException">
		/// Thrown if the unmanaged COM server attemps to access memory outside the addressing space of the process.
		/// </exception>
		/// <exception cref="OutOfMemoryException">
		/// Thrown if insufficient memory is available to marshal or convert any data.
		/// </exception>
		[SecuritySafeCritical]
		public void RemoveSelectedPages()
		{
			// Acts only on pages selected at the time of the call, for example by SelectAll or
			// SelectPages.
			Marshal.ThrowExceptionForHR(pRemoveSelectedPages(pInterface));
		}

		/// <summary>
		/// Copies selected pages to the end of another document.
		/// </summary>
		/// <remarks>
		/// Target <b><see cref="Document">Document</see></b> object must
		/// have a compatible scan driver.
		/// </remarks>
		/// <param name="Document">
		/// [in] <b><see cref="Document">Document</see></b> object.
		/// </param>
		/// <param name="PageIndex">
		/// [in, optional] Index of the destination page.
		/// <p>If the index is out of range then the selected page is added to the end.</p>
		/// <p>[default = pg_NextLast]</p>
		/// </param>
		/// <exception cref="COMException">
		/// Thrown if an unexpected COM error occurs.
		/// </exception>
		/// <exception cref="SEHException">
		/// Thrown if the unmanaged COM server throws a non-COM error such as NullReferenceException.
		/// </exception>
		/// <exception cref="AccessViolationException">
		/// Thrown if the unmanaged COM server attemps to access memory outside the addressing space of the process.
		/// </exception>
		/// <exception cref="OutOfMemoryException">
		/// Thrown if insufficient memory is available to marshal or convert any data.
		/// </exception>
		[SecuritySafeCritical]
		public void CopySelectedPages(Document Document,
			[Optional]Object PageIndex)
		{
			// A null Document becomes IntPtr.Zero. The Variant is released after the call.
			Variant pPageIndex = Variant.ToVariant(PageIndex);
			Marshal.ThrowExceptionForHR(pCopySelectedPages(pInterface,
				Document == null ? IntPtr.Zero : Document.pInterface, pPageIndex));
			pPageIndex.Clear();
		}

		/// <summary>
		/// Moves selected pages to the end of another document.
		/// </summary>
		/// <remarks>
		/// No physical relocation occurs in memory, a re-reference system.
		/// <br>Targer <b><see cref="Document">Document</see></b> object must
		/// have a compatible scan driver.</br>
		/// </remarks>
		/// <param name="Document">
		/// [in] <b><see cref="Document">Document</see></b> object.
		/// </param>
		/// <param name="PageIndex">
		/// [in, optional] Index of the destination page.
		/// <p>If the index is out of range then the selected page is added to the end.</p>
		/// <p>[default = pg_NextLast]</p>
		/// </param>
		/// <exception cref="COMException">
		/// Thrown if an unexpected COM error occurs.
		/// </exception>
		/// <exception cref="SEHException">
		/// Thrown if the unmanaged COM server throws a non-COM error such as NullReferenceException.
		/// </exception>
		/// <exception cref="AccessViolationException">
		/// Thrown if the unmanaged COM server attemps to access memory outside the addressing space of the process.
		/// </exception>
		/// <exception cref="OutOfMemoryException">
		/// Thrown if insufficient memory is available to marshal or convert any data.
		/// </exception>
		[SecuritySafeCritical]
		public void MoveSelectedPages(Document Document,
			[Optional]Object PageIndex)
		{
			// Same marshaling as CopySelectedPages.
			Variant pPageIndex = Variant.ToVariant(PageIndex);
			Marshal.ThrowExceptionForHR(pMoveSelectedPages(pInterface,
				Document == null ? IntPtr.Zero : Document.pInterface, pPageIndex));
			pPageIndex.Clear();
		}

		/// <summary>
		/// Get/set the currently active <b><see cref="Page">Page</see></b> object in the collection.
		/// </summary>
		/// <value>
		/// A value equal to the <i>UniqueID</i> property of a
		/// <b><see cref="Page">Page</see></b> objects in the collection.
		/// No action if the specified <b><see cref="Page">Page</see></b> object was not found.
		/// </value>
		/// <exception cref="COMException">
		/// Thrown if an unexpected COM error occurs.
		/// </exception>
		/// <exception cref="SEHException">
		/// Thrown if the unmanaged COM server throws a non-COM error such as NullReferenceException.
		/// </exception>
		/// <exception cref="AccessViolationException">
		/// Thrown if the unmanaged COM server attemps to access memory outside the addressing space of the process.
		/// </exception>
		/// <exception cref="OutOfMemoryException">
		/// Thrown if insufficient memory is available to marshal or convert any data.
		/// </exception>
		public Int32 ActivePageID
		{
			[SecuritySafeCritical]
			get
			{
				Int32 pID;
				// Returns a UniqueID, not a position. Use ActivePageIndex for the position.
				Marshal.ThrowExceptionForHR(pGetActivePageID(pInterface, out pID));
				return pID;
			}

			[SecuritySafeCritical]
			set
			{
				// value is a UniqueID. Per the value remarks, an ID not in the collection leaves
				// the active page unchanged rather than failing.
				Marshal.ThrowExceptionForHR(pSetActivePageID(pInterface, value));
			}
		}

		/// <summary>
		/// Get/set the index of the active <b><see cref="Page">Page</see></b> in the collection.
		/// </summary>
		/// <value>
		/// The index of the current active <b><see cref="Page">Page</see></b> object.
		/// If there are no pages in the collection, the current page is zero.
		/// </value>
		/// <exception cref="COMException">
		/// Thrown if an unexpected COM error occurs.
		/// </exception>
		/// <exception cref="SEHException">
		/// Thrown if the unmanaged COM server throws a non-COM error such as NullReferenceException.
		/// </exception>
		/// <exception cref="AccessViolationException">
		/// Thrown if the unmanaged COM server attemps to access memory outside the addressing space of the process.
		/// </exception>
		/// <exception cref="OutOfMemoryException">
		/// Thrown if insufficient memory is available to marshal or convert any data.
		/// </exception>
		public Int32 ActivePageIndex
		{
			[SecuritySafeCritical]
			get
			{
				Int32 pIndex;
				// Per the value remarks this is zero when the collection is empty, so zero alone
				// does not mean a first page exists.
				Marshal.ThrowExceptionForHR(pGetActivePageIndex(pInterface, out pIndex));
				return pIndex;
			}

			[SecuritySafeCritical]
			set
			{
				// value is a position and is passed through unchecked. Range errors come back as a
				// failure HRESULT and throw.
				Marshal.ThrowExceptionForHR(pSetActivePageIndex(pInterface, value));
			}
		}

		/// <summary>
		/// Check whether there is a redo operation available.
		/// </summary>
		/// <value>
		/// True if redo operation may be performed; False otherwise.
		/// </value>
		/// <exception cref="COMException">
		/// Thrown if an unexpected COM error occurs.
		/// </exception>
		/// <exception cref="SEHException">
		/// Thrown if the unmanaged COM server throws a non-COM error such as NullReferenceException.
		/// </exception>
		/// <exception cref="AccessViolationException">
		/// Thrown if the unmanaged COM server attemps to access memory outside the addressing space of the process.
		/// </exception>
		/// <exception cref="OutOfMemoryException">
		/// Thrown if insufficient memory is available to marshal or convert any data.
		/// </exception>
		public Boolean CanRedo
		{
			[SecuritySafeCritical]
			get
			{
				Int16 pCan;
				Marshal.ThrowExceptionForHR(pGetCanRedo(pInterface, out pCan));
				// Only the exact VARIANT_BOOL.True value maps to true. Any other nonzero Int16 the
				// server returns reads as false.
				return pCan == ((short)VARIANT_BOOL.True) ? true : false;
			}
		}

		/// <summary>
		/// Check whether there is an undo operation available.
		/// </summary>
		/// <value>
		/// True if undo operation may be performed; False otherwise.
		/// </value>
		/// <exception cref="COMException">
		/// Thrown if an unexpected COM error occurs.
		/// </exception>
		/// <exception cref="SEHException">
		/// Thrown if the unmanaged COM server throws a non-COM error such as NullReferenceException.
		/// </exception>
		/// <exception cref="AccessViolationException">
		/// Thrown if the unmanaged COM server attemps to access memory outside the addressing space of the process.
		/// </exception>
		/// <exception cref="OutOfMemoryException">
		/// Thrown if insufficient memory is available to marshal or convert any data.
		/// </exception>
		public Boolean CanUndo
		{
			[SecuritySafeCritical]
			get
			{
				Int16 pCan;
				Marshal.ThrowExceptionForHR(pGetCanUndo(pInterface, out pCan));
				// Same rule as CanRedo: only VARIANT_BOOL.True counts. A server returning 1
				// instead would read as false.
				return pCan == ((short)VARIANT_BOOL.True) ? true : false;
			}
		}

		/// <summary>
		/// If the undo is possible undo the last change.
		/// </summary>
		/// <exception cref="COMException">
		/// Thrown if an unexpected COM error occurs.
		/// </exception>
		/// <exception cref="SEHException">
		/// Thrown if the unmanaged COM server throws a non-COM error such as NullReferenceException.
		/// </exception>
		/// <exception cref="AccessViolationException">
		/// Thrown if the unmanaged COM server attemps to access memory outside the addressing space of the process.
		/// </exception>
		/// <exception cref="OutOfMemoryException">
		/// Thrown if insufficient memory is available to marshal or convert any data.
		/// </exception>
		[SecuritySafeCritical]
		public void Undo()
		{
			// Calling this when CanUndo is false is left to the native side to handle.
			Marshal.ThrowExceptionForHR(pUndo(pInterface));
		}

		/// <summary>
		/// If the redo is possible redo the last change.
		/// </summary>
		/// <exception cref="COMException">
		/// Thrown if an unexpected COM error occurs.
		/// </exception>
		/// <exception cref="SEHException">
		/// Thrown if the unmanaged COM server throws a non-COM error such as NullReferenceException.
		/// </exception>
		/// <exception cref="AccessViolationException">
		/// Thrown if the unmanaged COM server attemps to access memory outside the addressing space of the process.
		/// </exception>
		/// <exception cref="OutOfMemoryException">
		/// Thrown if insufficient memory is available to marshal or convert any data.
		/// </exception>
		[SecuritySafeCritical]
		public void Redo()
		{
			// Calling this when CanRedo is false is left to the native side to handle.
			Marshal.ThrowExceptionForHR(pRedo(pInterface));
		}

		/// <summary>
		/// Get the count of <b><see cref="Page">Page</see></b>
		/// objects contained by the Pages collection.
		/// </summary>
		/// <value>
		/// Amount of <b><see cref="Page">Page</see></b>
		/// objects contained by the Pages collection.
		/// </value>
		/// <exception cref="COMException">
		/// Thrown if an unexpected COM error occurs.
		/// </exception>
		/// <exception cref="SEHException">
		/// Thrown if the unmanaged COM server throws a non-COM error such as NullReferenceException.
		/// </exception>
		/// <exception cref="AccessViolationException">
		/// Thrown if the unmanaged COM server attemps to access memory outside the addressing space of the process.
		/// </exception>
		/// <exception cref="OutOfMemoryException">
		/// Thrown if insufficient memory is available to marshal or convert any data.
		/// </exception>
		public Int32 Count
		{
			[SecuritySafeCritical]
			get
			{
				Int32 pCount;
				// Read live on each access. Cache it across a loop only if nothing in the loop
				// adds or removes pages.
				Marshal.ThrowExceptionForHR(pGetCount(pInterface, out pCount));
				return pCount;
			}
		}

        #endregion

		/// <summary>
		/// This event is fired every time one of the page state flags is changed.
		/// </summary>
		public event PageStateChangedHandler OnPageStateChanged
		{
			add
			{
				// The handler is combined before Advise, so an event that fires as soon as the
				// sink is connected already finds it in the list.
				pPageStateChanged += value;
				// Advise runs on every add. The add and remove paths pair one Advise with one
				// Unadvise per handler.
				pIPagesEvents.Advise(this);
			}

			remove
			{
				// The handler leaves the list before Unadvise, so no callback can reach it once
				// the remove starts.
				pPageStateChanged -= value;
				// Unadvise runs on every remove, matching the Advise made by the corresponding
				// add.
				pIPagesEvents.Unadvise(this);
			}
		}

		/// <summary>
		/// This event is fired when the active page is changed.
		/// </summary>
		public event ActivePageChangedHandler OnActivePageChanged
		{
			add
			{
				// Same pairing as OnPageStateChanged: combine, then Advise.
				pActivePageChanged += value;
				pIPagesEvents.Advise(this);
			}

			remove
			{
				// Remove from the list, then Unadvise.
				pActivePageChanged -= value;
				pIPagesEvents.Unadvise(this);
			}
		}

		/// <summary>
		/// This event is fired when the statistics properties of the page change.
		/// </summary>
		/// <remarks>
		/// Statistical property of a page is one with a name that ends with
		/// "_CONF", "_BYTE", "_CHAR", "_FLDR" or "_WORD".
		/// <p>Also a statistics changed event is raised when a page is loaded into a Pages collection.</p>
		/// </remarks>
		public event StatisticsChangedHandler OnStatisticsChanged
		{
			add
			{
				// Combine, then Advise. Per the remarks this event also fires when a page is
				// loaded into the collection.
				pStatisticsChanged += value;
				pIPagesEvents.Advise(this);
			}

			remove
			{
				// Remove from the list, then Unadvise.
				pStatisticsChanged -= value;
				pIPagesEvents.Unadvise(this);
			}
		}

		/// <summary>
		/// This event is fired when a page is inserted into the Pages object.
		/// </summary>
		public event PageInsertedHandler OnPageInserted
		{
			add
			{
				// Combine, then Advise.
				pPageInserted += value;
				pIPagesEvents.Advise(this);
			}

			remove
			{
				// Remove from the list, then Unadvise.
				pPageInserted -= value;
				pIPagesEvents.Unadvise(this);
			}
		}

		/// <summary>
		/// This event is fired when a page is removed from the Pages object.
		/// </summary>
		public event PageRemovedHandler OnPageRemoved
		{
			add
			{
				// Combine, then Advise.
				pPageRemoved += value;
				pIPagesEvents.Advise(this);
			}

			remove
			{
				// Remove from the list, then Unadvise.
				pPageRemoved -= value;
				pIPagesEvents.Unadvise(this);
			}
		}

		/// <summary>
		/// This event is fired after pages are removed from the Pages object.
		/// </summary>
		public event PagesRemovedHandler OnPagesRemoved
		{
			add
			{
				// Combine, then Advise. This is the batch counterpart of OnPageRemoved and carries
				// arrays.
				pPagesRemoved += value;
				pIPagesEvents.Advise(this);
			}

			remove
			{
				// Remove from the list, then Unadvise.
				pPagesRemoved -= value;
				pIPagesEvents.Unadvise(this);
			}
		}

		/// <summary>
		/// This event is fired when a page is moved.
		/// </summary>
		public event PageMovedHandler OnPageMoved
		{
			add
			{
				// Combine, then Advise.
				pPageMoved += value;
				pIPagesEvents.Advise(this);
			}

			remove
			{
				// Remove from the list, then Unadvise.
				pPageMoved -= value;
				pIPagesEvents.Unadvise(this);
			}
		}

		/// <summary>
		/// This event is fired when a group of pages is moved.
		/// </summary>
		public event PagesMovedHandler OnPagesMoved
		{
			add
			{
				// Combine, then Advise. This is the batch counterpart of OnPageMoved and carries
				// arrays.
				pPagesMoved += value;
				pIPagesEvents.Advise(this);
			}

			remove
			{
				// Remove from the list, then Unadvise.
				pPagesMoved -= value;
				pIPagesEvents.Unadvise(this);
			}
		}

		/// <summary>
		/// This event is fired when the image of a page is changed.
		/// </summary>
		public event ImageChangedHandler OnImageChanged
		{
			add
			{
				// Combine, then Advise.
				pImageChanged += value;
				pIPagesEvents.Advise(this);
			}

			remove
			{
				// Remove from the list, then Unadvise.
				pImageChanged -= value;
				pIPagesEvents.Unadvise(this);
			}
		}

		/// <summary>
		/// This event is fired after page objects have been reordered.
		/// </summary>
		public event PagesReorderedHandler OnPagesReordered
		{
			add
			{
				// Combine, then Advise. This event carries no page details, only the source
				// collection.
				pPagesReordered += value;
				pIPagesEvents.Advise(this);
			}

			remove
			{
				// Remove from the list, then Unadvise.
				pPagesReordered -= value;
				pIPagesEvents.Unadvise(this);
			}
		}

        #region IDisposable Members

        [SecuritySafeCritical]
        public override void Dispose()
        {
            // The null check and the assignment below make Dispose safe to call twice, and let the
            // finalizer skip the sink once Dispose has run.
            if (pIPagesEvents != null)
            {
                // The sink is detached before base.Dispose, while this wrapper is still intact.
                pIPagesEvents.UnadviseAll(this);
                pIPagesEvents = null;
            }

            base.Dispose();
        }

        [SecuritySafeCritical]
        ~Pages()
        {
            // The finalizer only detaches the sink. It can run because IPagesEvents holds its
            // parent weakly.
            if (pIPagesEvents != null)
            {
                pIPagesEvents.UnadviseAll(this);
                pIPagesEvents = null;
            }
        }
        #endregion

		#region IPagesEvents class

		/// <summary>
		/// Implementation of IPagesEvents
		/// </summary>
		[Guid("2EC30932-AC32-4948-B9F5-83850D8937CD")]
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal class IPagesEvents : Callback
		{
			/// <summary>
			/// Sequential layout makes this struct the in-memory vtable that native code calls
			/// through. Field order is the contract: the three IUnknown slots first, then the event
			/// slots in the native event interface's order.
			/// </summary>
			[StructLayout(LayoutKind.Sequential)]
				internal struct VTABLE : IVTable
			{
				public IntPtr pQueryInterface;
				public IntPtr pAddRef;
				public IntPtr pRelease;

				/// <summary>
				/// These slot positions must match the order the native source calls them in.
				/// Swapping two fields sends one event's arguments to another event's dispatcher.
				/// </summary>
				public IntPtr pPageStateChanged;
				public IntPtr pActivePageChanged;
				public IntPtr pStatisticsChanged;
				public IntPtr pPageInserted;
				public IntPtr pPageRemoved;
				public IntPtr pPagesRemoved;
				public IntPtr pPageMoved;
				public IntPtr pPagesMoved;
				public IntPtr pImageChanged;
				public IntPtr pPagesReordered;

				/// <summary>
				/// These setters let the Callback base fill the IUnknown slots without knowing the
				/// struct's layout.
				/// </summary>
				public void SetQueryInterface(IntPtr ptr)
				{
					pQueryInterface = ptr;
				}
				public void SetAddRef(IntPtr ptr)
				{
					pAddRef = ptr;
				}
				public void SetRelease(IntPtr ptr)
				{
					pRelease = ptr;
				}
			}

			/// <summary>
			/// These fields keep the marshaled delegates reachable for as long as this sink exists.
			/// See CreateInterface.
			/// </summary>
			internal PageStateChangedDelegate pPageStateChanged;
			internal ActivePageChangedDelegate pActivePageChanged;
			internal StatisticsChangedDelegate pStatisticsChanged;
			internal PageInsertedDelegate pPageInserted;
			internal PageRemovedDelegate pPageRemoved;
			internal PagesRemovedDelegate pPagesRemoved;
			internal PageMovedDelegate pPageMoved;
			internal PagesMovedDelegate pPagesMoved;
			internal ImageChangedDelegate pImageChanged;
			internal PagesReorderedDelegate pPagesReordered;

			/// <summary>
			/// A weak reference keeps the native sink from holding the Pages wrapper alive.
			/// Otherwise the finalizer, which detaches the sink, could never run while events were
			/// still advised.
			/// </summary>
			internal WeakReference<Pages> pParent;

			/// <summary>
			/// These signatures must match what the native source pushes for each event. The IntPtr
			/// Pages argument is the source collection, and the Int32 return is the HRESULT handed
			/// back to it.
			/// </summary>
			internal delegate Int32 PageStateChangedDelegate([In]IntPtr pInterface,
				[In]IntPtr Pages,
				[In]Int32 PageUniqueID,
				[In]Int32 PageIndex,
				[In]PAGESTATE OldPageState,
				[In]PAGESTATE NewPageState);

			internal delegate Int32 ActivePageChangedDelegate([In]IntPtr pInterface,
				[In]IntPtr Pages,
				[In]Int32 OldPageUniqueID,
				[In]Int32 NewPageUniqueID,
				[In]Int32 OldPageIndex,
				[In]Int32 NewPageIndex);

			internal delegate Int32 StatisticsChangedDelegate([In]IntPtr pInterface,
				[In]IntPtr Pages,
				[In]Int32 PageUniqueID,
				[In]Int32 PageIndex);

			internal delegate Int32 PageInsertedDelegate([In]IntPtr pInterface,
				[In]IntPtr Pages,
				[In]Int32 PageUniqueID,
				[In]Int32 PageIndex);

			internal delegate Int32 PageRemovedDelegate([In]IntPtr pInterface,
				[In]IntPtr Pages,
				[In]Int32 PageUniqueID,
				[In]Int32 PageIndex);

			/// <summary>
			/// The id and index lists arrive in the native array form. The marshaler named in
			/// MarshalType builds the managed Int32[] handed to the handlers. The type string is
			/// resolved by full assembly identity, so renaming or re-versioning that assembly
			/// breaks these callbacks at call time.
			/// </summary>
			internal delegate Int32 PagesRemovedDelegate([In]IntPtr pInterface,
				[In]IntPtr Pages,
				[In, MarshalAs(UnmanagedType.CustomMarshaler,
					MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeSafeArrayMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] Int32[] PageUniqueIDs,
				[In, MarshalAs(UnmanagedType.CustomMarshaler,
					MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeSafeArrayMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] Int32[] PageIndices);

			internal delegate Int32 PageMovedDelegate([In]IntPtr pInterface,
				[In]IntPtr Pages,
				[In]Int32 PageUniqueID,
				[In]Int32 OldPageIndex,
				[In]Int32 NewPageIndex);

			internal delegate Int32 PagesMovedDelegate([In]IntPtr pInterface,
				[In]IntPtr Pages,
				[In, MarshalAs(UnmanagedType.CustomMarshaler,
					MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeSafeArrayMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] Int32[] PageUniqueIDs,
				[In, MarshalAs(UnmanagedType.CustomMarshaler,
					MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeSafeArrayMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] Int32[] OldPageIndices,
				[In, MarshalAs(UnmanagedType.CustomMarshaler,
					MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeSafeArrayMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] Int32[] NewPageIndices);

			internal delegate Int32 ImageChangedDelegate([In]IntPtr pInterface,
				[In]IntPtr Pages,
				[In]Int32 PageUniqueID,
				[In]Int32 PageIndex);

			internal delegate Int32 PagesReorderedDelegate([In]IntPtr pInterface,
				[In]IntPtr Pages);

			[SecuritySafeCritical]
			internal IPagesEvents(Pages parent)
			{
				// The second argument false means the reference does not track the target past
				// finalization.
				pParent = new WeakReference<Pages>(parent, false);
			}

			[SecuritySafeCritical]
			internal override void CreateInterface()
			{
				// The IUnknown slots are left empty here, for the Callback base to fill through
				// the Set methods.
				VTABLE ifce = new VTABLE();
				// Each delegate is stored in a field as well as turned into a function pointer.
				// Marshal.GetFunctionPointerForDelegate does not keep the delegate alive, and a
				// collected delegate would leave native code calling a dead pointer.
				pPageStateChanged = new PageStateChangedDelegate(PageStateChanged);
				ifce.pPageStateChanged = Marshal.GetFunctionPointerForDelegate(pPageStateChanged);
				pActivePageChanged = new ActivePageChangedDelegate(ActivePageChanged);
				ifce.pActivePageChanged = Marshal.GetFunctionPointerForDelegate(pActivePageChanged);
				pStatisticsChanged = new StatisticsChangedDelegate(StatisticsChanged);
				ifce.pStatisticsChanged = Marshal.GetFunctionPointerForDelegate(pStatisticsChanged);
				pPageInserted = new PageInsertedDelegate(PageInserted);
				ifce.pPageInserted = Marshal.GetFunctionPointerForDelegate(pPageInserted);
				pPageRemoved = new PageRemovedDelegate(PageRemoved);
				ifce.pPageRemoved = Marshal.GetFunctionPointerForDelegate(pPageRemoved);
				pPagesRemoved = new PagesRemovedDelegate(PagesRemoved);
				ifce.pPagesRemoved = Marshal.GetFunctionPointerForDelegate(pPagesRemoved);
				pPageMoved = new PageMovedDelegate(PageMoved);
				ifce.pPageMoved = Marshal.GetFunctionPointerForDelegate(pPageMoved);
				pPagesMoved = new PagesMovedDelegate(PagesMoved);
				ifce.pPagesMoved = Marshal.GetFunctionPointerForDelegate(pPagesMoved);
				pImageChanged = new ImageChangedDelegate(ImageChanged);
				ifce.pImageChanged = Marshal.GetFunctionPointerForDelegate(pImageChanged);
				pPagesReordered = new PagesReorderedDelegate(PagesReordered);
				ifce.pPagesReordered = Marshal.GetFunctionPointerForDelegate(pPagesReordered);

				// Native code sees the struct through these pointers, so all ten event slots must
				// be filled before this call.
				this.CreateInterface<VTABLE>(ifce);
			}

			/// <summary>
			/// Private member method for dispatching to IPagesEventsHandlers
			/// </summary>
			internal Int32 PageStateChanged([In]IntPtr pInterface,
				[In]IntPtr Pages,
				[In]Int32 PageUniqueID,
				[In]Int32 PageIndex,
				[In]PAGESTATE OldPageState,
				[In]PAGESTATE NewPageState)
			{
				Pages ePages = null;
				// The parent is held weakly, so it may already have been collected. TryGetTarget
				// then leaves ePages null and the event is dropped silently.
				pParent.TryGetTarget(out ePages);
				// GetInvocationList takes a snapshot. Handlers added or removed by another handler
				// during this dispatch only take effect from the next event.
				if (ePages != null && ePages.pPageStateChanged != null)
					foreach (PageStateChangedHandler Handler in ePages.pPageStateChanged.GetInvocationList())
						if (Handler != null)
							try
							{
								// A new wrapper is built for every handler with addref true, so
								// each handler gets its own counted reference and may keep or
								// dispose it independently. The try block stops one throwing
								// handler from skipping the rest, and keeps the exception from
								// crossing back into native code.
								Handler(Pages == IntPtr.Zero ? null : new Pages(Pages, true),
									PageUniqueID,
									PageIndex,
									OldPageState,
									NewPageState);
							}
							catch
							{
							}

				// The return is always 0 (S_OK), even when the parent is gone, no handler is
				// attached, or a handler threw. The native side never sees a failure from this
				// sink.
				return 0;
			}

			/// <summary>
			/// Private member method for dispatching to IPagesEventsHandlers
			/// </summary>
			internal Int32 ActivePageChanged([In]IntPtr pInterface,
				[In]IntPtr Pages,
				[In]Int32 OldPageUniqueID,
				[In]Int32 NewPageUniqueID,
				[In]Int32 OldPageIndex,
				[In]Int32 NewPageIndex)
			{
				// Same dispatch pattern as PageStateChanged: weak parent lookup, snapshot of
				// handlers, one wrapper per handler, S_OK returned.
				Pages ePages = null;
				pParent.TryGetTarget(out ePages);
				if (ePages != null && ePages.pActivePageChanged != null)
					foreach (ActivePageChangedHandler Handler in ePages.pActivePageChanged.GetInvocationList())
						if (Handler != null)
							try
							{
								Handler(Pages == IntPtr.Zero ? null : new Pages(Pages, true),
									OldPageUniqueID,
									NewPageUniqueID,
									OldPageIndex,
									NewPageIndex);
							}
							catch
							{
							}

				return 0;
			}

			/// <summary>
			/// Private member method for dispatching to IPagesEventsHandlers
			/// </summary>
			internal Int32 StatisticsChanged([In]IntPtr pInterface,
				[In]IntPtr Pages,
				[In]Int32 PageUniqueID,
				[In]Int32 PageIndex)
			{
				Pages ePages = null;
				// Dropped silently if the parent has been collected.
				pParent.TryGetTarget(out ePages);
				if (ePages != null && ePages.pStatisticsChanged != null)
					foreach (StatisticsChangedHandler Handler in ePages.pStatisticsChanged.GetInvocationList())
						if (Handler != null)
							try
							{
								Handler(Pages == IntPtr.Zero ? null : new Pages(Pages, true),
									PageUniqueID,
									PageIndex);
							}
							catch
							{
							}

				return 0;
			}

			/// <summary>
			/// Private member method for dispatching to IPagesEventsHandlers
			/// </summary>
			internal Int32 PageInserted([In]IntPtr pInterface,
				[In]IntPtr Pages,
				[In]Int32 PageUniqueID,
				[In]Int32 PageIndex)
			{
				Pages ePages = null;
				// Dropped silently if the parent has been collected.
				pParent.TryGetTarget(out ePages);
				if (ePages != null && ePages.pPageInserted != null)
					foreach (PageInsertedHandler Handler in ePages.pPageInserted.GetInvocationList())
						if (Handler != null)
							try
							{
								Handler(Pages == IntPtr.Zero ? null : new Pages(Pages, true),
									PageUniqueID,
									PageIndex);
							}
							catch
							{
							}

				return 0;
			}

			/// <summary>
			/// Private member method for dispatching to IPagesEventsHandlers
			/// </summary>
			internal Int32 PageRemoved([In]IntPtr pInterface,
				[In]IntPtr Pages,
				[In]Int32 PageUniqueID,
				[In]Int32 PageIndex)
			{
				Pages ePages = null;
				// Dropped silently if the parent has been collected.
				pParent.TryGetTarget(out ePages);
				if (ePages != null && ePages.pPageRemoved != null)
					foreach (PageRemovedHandler Handler in ePages.pPageRemoved.GetInvocationList())
						if (Handler != null)
							try
							{
								Handler(Pages == IntPtr.Zero ? null : new Pages(Pages, true),
									PageUniqueID,
									PageIndex);
							}
							catch
							{
							}

				return 0;
			}

			/// <summary>
			/// Private member method for dispatching to IPagesEventsHandlers
			/// </summary>
			internal Int32 PagesRemoved([In]IntPtr pInterface,
				[In]IntPtr Pages,
				[In, MarshalAs(UnmanagedType.CustomMarshaler,
					MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeSafeArrayMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] Int32[] PageUniqueIDs,
				[In, MarshalAs(UnmanagedType.CustomMarshaler,
					MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeSafeArrayMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] Int32[] PageIndices)
			{
				Pages ePages = null;
				pParent.TryGetTarget(out ePages);
				if (ePages != null && ePages.pPagesRemoved != null)
					foreach (PagesRemovedHandler Handler in ePages.pPagesRemoved.GetInvocationList())
						if (Handler != null)
							try
							{
								// The same marshaled arrays go to every handler. A handler that
								// changes them changes what later handlers see.
								Handler(Pages == IntPtr.Zero ? null : new Pages(Pages, true),
									PageUniqueIDs,
									PageIndices);
							}
							catch
							{
							}

				return 0;
			}

			/// <summary>
			/// Private member method for dispatching to IPagesEventsHandlers
			/// </summary>
			internal Int32 PageMoved([In]IntPtr pInterface,
				[In]IntPtr Pages,
				[In]Int32 PageUniqueID,
				[In]Int32 OldPageIndex,
				[In]Int32 NewPageIndex)
			{
				Pages ePages = null;
				pParent.TryGetTarget(out ePages);
				if (ePages != null && ePages.pPageMoved != null)
					foreach (PageMovedHandler Handler in ePages.pPageMoved.GetInvocationList())
						if (Handler != null)
							try
							{
								Handler(Pages == IntPtr.Zero ? null : new Pages(Pages, true),
									PageUniqueID,
									OldPageIndex,
									NewPageIndex);
							}
							catch
							{
							}

				return 0;
			}

			/// <summary>
			/// Private member method for dispatching to IPagesEventsHandlers
			/// </summary>
			internal Int32 PagesMoved([In]IntPtr pInterface,
				[In]IntPtr Pages,
				[In, MarshalAs(UnmanagedType.CustomMarshaler,
					MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeSafeArrayMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] Int32[] PageUniqueIDs,
				[In, MarshalAs(UnmanagedType.CustomMarshaler,
					MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeSafeArrayMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] Int32[] OldPageIndices,
				[In, MarshalAs(UnmanagedType.CustomMarshaler,
					MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeSafeArrayMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] Int32[] NewPageIndices)
			{
				Pages ePages = null;
				pParent.TryGetTarget(out ePages);
				if (ePages != null && ePages.pPagesMoved != null)
					foreach (PagesMovedHandler Handler in ePages.pPagesMoved.GetInvocationList())
						if (Handler != null)
							try
							{
								// The same marshaled arrays go to every handler. A handler that
								// changes them changes what later handlers see.
								Handler(Pages == IntPtr.Zero ? null : new Pages(Pages, true),
									PageUniqueIDs,
									OldPageIndices,
									NewPageIndices);
							}
							catch
							{
							}

				return 0;
			}

			/// <summary>
			/// Private member method for dispatching to IPagesEventsHandlers
			/// </summary>
			internal Int32 ImageChanged([In]IntPtr pInterface,
				[In]IntPtr Pages,
				[In]Int32 PageUniqueID,
				[In]Int32 PageIndex)
			{
				Pages ePages = null;
				// Dropped silently if the parent has been collected.
				pParent.TryGetTarget(out ePages);
				if (ePages != null && ePages.pImageChanged != null)
					foreach (ImageChangedHandler Handler in ePages.pImageChanged.GetInvocationList())
						if (Handler != null)
							try
							{
								Handler(Pages == IntPtr.Zero ? null : new Pages(Pages, true),
									PageUniqueID,
									PageIndex);
							}
							catch
							{
							}

				return 0;
			}

			/// <summary>
			/// Private member method for dispatching to IPagesEventsHandlers
			/// </summary>
			internal Int32 PagesReordered([In]IntPtr pInterface,
				[In]IntPtr Pages)
			{
				Pages ePages = null;
				pParent.TryGetTarget(out ePages);
				if (ePages != null && ePages.pPagesReordered != null)
					foreach (PagesReorderedHandler Handler in ePages.pPagesReordered.GetInvocationList())
						if (Handler != null)
							try
							{
								// This is the only event whose handlers receive nothing but the
								// source wrapper.
								Handler(Pages == IntPtr.Zero ? null : new Pages(Pages, true));
							}
							catch
							{
							}

				return 0;
			}
		}
		#endregion IPagesEvents class

	}
}
