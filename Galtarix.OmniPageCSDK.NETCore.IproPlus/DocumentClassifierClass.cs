/*
 * Wraps a native document-classifier object, reached through a raw interface pointer, as a managed
 * collection of DocumentClassifierDocument items, with accessors for name, visibility, attributes,
 * n-grams and warnings. The constructor reads the native function table once into delegate fields.
 * Each public member then calls one of those delegates with pInterface, turns a failing HRESULT
 * into an exception through Marshal.ThrowExceptionForHR, and wraps any returned interface pointer
 * in a new managed wrapper, or in null for a zero pointer. The native side reports added and
 * removed documents through the nested IDocumentClassifierClassEvents sink, which holds its parent
 * only weakly and forwards each call to the handlers subscribed through OnDocumentAdded and
 * OnDocumentRemoved. Dispose or the finalizer unhooks that sink, and Dispose then lets the base
 * class release the interface.
 */
namespace Galtarix.OmniPageCSDK.IproPlus {

	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Runtime.InteropServices;
	using Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers;

	/// <summary>
	/// Enumerating an instance with foreach goes through GetEnumerator below, which yields
	/// DocumentClassifierDocument wrappers over the native enumerator, while Count and GetItem give
	/// indexed access to the same collection.
	/// </summary>
	public class DocumentClassifierClass: CoClass, IEnumerable {

		/* Local interface support */

		[EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)] internal Get_NewEnumDelegate pGet_NewEnum;
		[EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)] internal GetItemDelegate pGetItem;
		[EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)] internal GetCountDelegate pGetCount;
		[EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)] internal GetEngineDelegate pGetEngine;
		[EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)] internal GetProjectDelegate pGetProject;
		[EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)] internal GetEditableDelegate pGetEditable;
		[EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)] internal GetUniqueIDDelegate pGetUniqueID;
		[EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)] internal GetNameDelegate pGetName;
		[EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)] internal SetNameDelegate pSetName;
		[EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)] internal GetHiddenDelegate pGetHidden;
		[EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)] internal SetHiddenDelegate pSetHidden;
		[EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)] internal GetAttributesDelegate pGetAttributes;
		[EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)] internal GetWarningsDelegate pGetWarnings;
		[EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)] internal GetNGramsDelegate pGetNGrams;
		[EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)] internal SetNGramsDelegate pSetNGrams;
		[EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)] internal GetAttributeDelegate pGetAttribute;
		[EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)] internal SetAttributeDelegate pSetAttribute;
		[EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)] internal RemoveDelegate pRemove;
		[EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)] internal ItemByUniqueIDDelegate pItemByUniqueID;
		[EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)] internal AddFileDelegate pAddFile;
		[EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)] internal AddImageDelegate pAddImage;
		[EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)] internal AddPageDelegate pAddPage;
		/// <summary>
		/// These two hold the managed subscribers for the outgoing events. They start null, change
		/// only through the event accessors below, and the nested sink reads them each time the
		/// native side fires.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)] internal DocumentAddedHandler pDocumentAdded;
		[EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)] internal DocumentRemovedHandler pDocumentRemoved;

		/// <summary>
		/// Created in the constructor and set to null by Dispose or the finalizer right after
		/// UnadviseAll, so the null checks there run the unhook at most once for each instance.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)] internal IDocumentClassifierClassEvents pIDocumentClassifierClassEvents = null;

		[EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal override VTable VTable {
			get {
				return vtable;
			}
		}

		/// <summary>
		/// Function-table wrapper exposed to the base class through the VTable override; the
		/// constructor also takes pAddRef from it when asked to add a reference.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)] internal VTable vtable = new VTable();

		/// <summary>
		/// Every native entry returns an HRESULT as int. Interface pointers travel as IntPtr and
		/// booleans as short, and strings and arrays pass through the named custom marshalers.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int Get_NewEnumDelegate( [In] IntPtr pInterface, out IntPtr pEnum);
		[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetItemDelegate( [In] IntPtr pInterface, [In] Int32 Index, out IntPtr Document);
		[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetCountDelegate( [In] IntPtr pInterface, out Int32 Count);
		[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetEngineDelegate( [In] IntPtr pInterface, out IntPtr Engine);
		[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetProjectDelegate( [In] IntPtr pInterface, out IntPtr Project);
		[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetEditableDelegate( [In] IntPtr pInterface, out short Editable);
		[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetUniqueIDDelegate( [In] IntPtr pInterface, out IntPtr UniqueID);
		[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetNameDelegate( [In] IntPtr pInterface, [MarshalAs( UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] out String Name);
		[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int SetNameDelegate( [In] IntPtr pInterface, [In, MarshalAs( UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] String value);
		[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetHiddenDelegate( [In] IntPtr pInterface, out short Hidden);
		[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int SetHiddenDelegate( [In] IntPtr pInterface, [In] short value);
		[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetAttributesDelegate( [In] IntPtr pInterface, [MarshalAs( UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.DCATTRIBUTEArrayMarshaler")] out DCATTRIBUTE[] Attributes);
		[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetWarningsDelegate( [In] IntPtr pInterface, [MarshalAs( UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeSafeArrayMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] out String[] Warnings);
		[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetNGramsDelegate( [In] IntPtr pInterface, [In] LANGUAGES Language, [MarshalAs( UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.DCNGRAMArrayMarshaler")] out DCNGRAM[] NGrams);
		[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int SetNGramsDelegate( [In] IntPtr pInterface, [In] LANGUAGES Language, [In, MarshalAs( UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.DCNGRAMArrayMarshaler")] DCNGRAM[] NGrams);
		[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetAttributeDelegate( [In] IntPtr pInterface, [In, MarshalAs( UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] String Key, [MarshalAs( UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] out String Value);
		[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int SetAttributeDelegate( [In] IntPtr pInterface, [In, MarshalAs( UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] String Key, [In, MarshalAs( UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] String Value);
		[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int RemoveDelegate( [In] IntPtr pInterface, [In] Variant IndexOrDocument);
		[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int ItemByUniqueIDDelegate( [In] IntPtr pInterface, [In] IntPtr ID, out IntPtr Document);
		[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int AddFileDelegate( [In] IntPtr pInterface, [In, MarshalAs( UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] String File, [In] Int32 Page, out IntPtr Document);
		[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int AddImageDelegate( [In] IntPtr pInterface, [In] IntPtr File, [In] Int32 Page, out IntPtr Document);
		[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int AddPageDelegate( [In] IntPtr pInterface, [In] IntPtr Page, out IntPtr Document);

		[System.Security.SecuritySafeCritical]  // auto-generated
		internal DocumentClassifierClass( IntPtr ptrinterface, bool addref) : base( ) {
			pInterface = ptrinterface;

			IntPtr ptrvtable = vtable.Initialize( pInterface, false);

			// Each ReadFunction call takes the next entry from ptrvtable, which is passed by ref,
			// so this sequence must follow the native slot order exactly. Swapping two lines would
			// bind a delegate to the wrong native function and call it with the wrong signature.
			pGet_NewEnum = vtable.ReadFunction<Get_NewEnumDelegate>( ref ptrvtable);
			pGetItem = vtable.ReadFunction<GetItemDelegate>( ref ptrvtable);
			pGetCount = vtable.ReadFunction<GetCountDelegate>( ref ptrvtable);
			pGetEngine = vtable.ReadFunction<GetEngineDelegate>( ref ptrvtable);
			pGetProject = vtable.ReadFunction<GetProjectDelegate>( ref ptrvtable);
			pGetEditable = vtable.ReadFunction<GetEditableDelegate>( ref ptrvtable);
			pGetUniqueID = vtable.ReadFunction<GetUniqueIDDelegate>( ref ptrvtable);
			pGetName = vtable.ReadFunction<GetNameDelegate>( ref ptrvtable);
			pSetName = vtable.ReadFunction<SetNameDelegate>( ref ptrvtable);
			pGetHidden = vtable.ReadFunction<GetHiddenDelegate>( ref ptrvtable);
			pSetHidden = vtable.ReadFunction<SetHiddenDelegate>( ref ptrvtable);
			pGetAttributes = vtable.ReadFunction<GetAttributesDelegate>( ref ptrvtable);
			pGetWarnings = vtable.ReadFunction<GetWarningsDelegate>( ref ptrvtable);
			pGetNGrams = vtable.ReadFunction<GetNGramsDelegate>( ref ptrvtable);
			pSetNGrams = vtable.ReadFunction<SetNGramsDelegate>( ref ptrvtable);
			pGetAttribute = vtable.ReadFunction<GetAttributeDelegate>( ref ptrvtable);
			pSetAttribute = vtable.ReadFunction<SetAttributeDelegate>( ref ptrvtable);
			pRemove = vtable.ReadFunction<RemoveDelegate>( ref ptrvtable);
			pItemByUniqueID = vtable.ReadFunction<ItemByUniqueIDDelegate>( ref ptrvtable);
			pAddFile = vtable.ReadFunction<AddFileDelegate>( ref ptrvtable);
			pAddImage = vtable.ReadFunction<AddImageDelegate>( ref ptrvtable);
			pAddPage = vtable.ReadFunction<AddPageDelegate>( ref ptrvtable);

			if ( addref) {
				vtable.pAddRef( pInterface);
			}

			// setup default outgoing events handler
			pIDocumentClassifierClassEvents = new IDocumentClassifierClassEvents( this);
		}

		/* Local methods */

		[System.Security.SecuritySafeCritical]  // auto-generated
		public IEnumerator GetEnumerator( ) {
			// Returns null rather than an enumerator when the native call succeeds but supplies a
			// zero pointer. Otherwise the generic Enumerator takes the returned pointer and
			// produces DocumentClassifierDocument items.
			IntPtr pEnum;
			Marshal.ThrowExceptionForHR( pGet_NewEnum( pInterface, out pEnum));

			if ( pEnum != IntPtr.Zero) {
				return new Enumerator<DocumentClassifierDocument>( pEnum);
			}
			else {
				return null;
			}
		}

		[System.Security.SecuritySafeCritical]  // auto-generated
		public void GetItem( Int32 Index, out DocumentClassifierDocument Document) {
			IntPtr pDocument;
			Marshal.ThrowExceptionForHR( pGetItem( pInterface, Index, out pDocument));

			Document = (pDocument == IntPtr.Zero) ? null : new DocumentClassifierDocument( pDocument, false);
		}

		[System.Security.SecuritySafeCritical]  // auto-generated
		public void GetEngine( out Engine Engine) {
			IntPtr pEngine;
			Marshal.ThrowExceptionForHR( pGetEngine( pInterface, out pEngine));

			Engine = (pEngine == IntPtr.Zero) ? null : new Engine( pEngine, false);
		}

		[System.Security.SecuritySafeCritical]  // auto-generated
		public void GetProject( out DocumentClassifierProject Project) {
			IntPtr pProject;
			Marshal.ThrowExceptionForHR( pGetProject( pInterface, out pProject));

			Project = (pProject == IntPtr.Zero) ? null : new DocumentClassifierProject( pProject, false);
		}

		[System.Security.SecuritySafeCritical]  // auto-generated
		public override Boolean Equals( System.Object o) {
			DocumentClassifierClass target = o as DocumentClassifierClass;
			if (( target == null) || ( target.UniqueID != this.UniqueID)) {
				return false;
			}
			else {
				return true;
			}
		}

		[System.Security.SecuritySafeCritical]  // auto-generated
		public override Int32 GetHashCode( ) {
			return ( Int32) UniqueID;
		}

		[System.Security.SecuritySafeCritical]  // auto-generated
		public DCNGRAM[] GetNGrams( LANGUAGES Language) {
			DCNGRAM[] NGrams;
			Marshal.ThrowExceptionForHR( pGetNGrams( pInterface, Language, out NGrams));

			return NGrams;
		}

		[System.Security.SecuritySafeCritical]  // auto-generated
		public void SetNGrams( LANGUAGES Language, DCNGRAM[] NGrams) {
			Marshal.ThrowExceptionForHR( pSetNGrams( pInterface, Language, NGrams));

		}

		[System.Security.SecuritySafeCritical]  // auto-generated
		public String GetAttribute( String Key) {
			String Value;
			Marshal.ThrowExceptionForHR( pGetAttribute( pInterface, Key, out Value));

			return Value;
		}

		[System.Security.SecuritySafeCritical]  // auto-generated
		public void SetAttribute( String Key, String Value) {
			Marshal.ThrowExceptionForHR( pSetAttribute( pInterface, Key, Value));

		}

		[System.Security.SecuritySafeCritical]  // auto-generated
		public void Remove( Object IndexOrDocument) {
			Variant IndexOrDocumenttmp = ToVariant( IndexOrDocument);
			Marshal.ThrowExceptionForHR( pRemove( pInterface, IndexOrDocumenttmp));
			IndexOrDocumenttmp.Clear();

		}

		[System.Security.SecuritySafeCritical]  // auto-generated
		public void ItemByUniqueID( IntPtr ID, out DocumentClassifierDocument Document) {
			IntPtr pDocument;
			Marshal.ThrowExceptionForHR( pItemByUniqueID( pInterface, ID, out pDocument));

			Document = (pDocument == IntPtr.Zero) ? null : new DocumentClassifierDocument( pDocument, false);
		}

		[System.Security.SecuritySafeCritical]  // auto-generated
		public void AddFile( String File, Int32 Page, out DocumentClassifierDocument Document) {
			IntPtr pDocument;
			Marshal.ThrowExceptionForHR( pAddFile( pInterface, File, Page, out pDocument));

			Document = (pDocument == IntPtr.Zero) ? null : new DocumentClassifierDocument( pDocument, false);
		}

		[System.Security.SecuritySafeCritical]  // auto-generated
		public void AddImage( ImageFile File, Int32 Page, out DocumentClassifierDocument Document) {
			IntPtr pDocument;
			Marshal.ThrowExceptionForHR( pAddImage( pInterface, ( File == null) ? IntPtr.Zero : File.pInterface, Page, out pDocument));

			Document = (pDocument == IntPtr.Zero) ? null : new DocumentClassifierDocument( pDocument, false);
		}

		[System.Security.SecuritySafeCritical]  // auto-generated
		public void AddPage( Page Page, out DocumentClassifierDocument Document) {
			IntPtr pDocument;
			Marshal.ThrowExceptionForHR( pAddPage( pInterface, ( Page == null) ? IntPtr.Zero : Page.pInterface, out pDocument));

			Document = (pDocument == IntPtr.Zero) ? null : new DocumentClassifierDocument( pDocument, false);
		}

		/* Exported methods */

		public DCATTRIBUTE[] Attributes {
			[System.Security.SecuritySafeCritical]  // auto-generated
			get {
				DCATTRIBUTE[] Attributes;
				Marshal.ThrowExceptionForHR( pGetAttributes( pInterface, out Attributes));

				return Attributes;
			}
		}

		/// <summary>
		/// Fetched from the native side on every access rather than cached, so a value read before
		/// AddFile, AddImage, AddPage or Remove can differ from a later read.
		/// </summary>
		public Int32 Count {
			[System.Security.SecuritySafeCritical]  // auto-generated
			get {
				Int32 Count;
				Marshal.ThrowExceptionForHR( pGetCount( pInterface, out Count));

				return Count;
			}
		}

		public Boolean Editable {
			[System.Security.SecuritySafeCritical]  // auto-generated
			get {
				short Editable;
				Marshal.ThrowExceptionForHR( pGetEditable( pInterface, out Editable));

				// The native value is a VARIANT_BOOL-style short. Only -1 reads as true, so any
				// other nonzero value reads as false.
				return Editable == -1;
			}
		}

		public Boolean Hidden {
			[System.Security.SecuritySafeCritical]  // auto-generated
			get {
				short Hidden;
				Marshal.ThrowExceptionForHR( pGetHidden( pInterface, out Hidden));

				// Uses the same rule as Editable: only -1 counts as true.
				return Hidden == -1;
			}
			[System.Security.SecuritySafeCritical]  // auto-generated
			set {
				// true is written as 0 - 1, which is -1, and false as 0, matching exactly what the
				// getter tests for.
				Marshal.ThrowExceptionForHR( pSetHidden( pInterface, ( Int16) ( value ? ( 0 - 1) : 0)));

			}
		}

		public String Name {
			[System.Security.SecuritySafeCritical]  // auto-generated
			get {
				String Name;
				Marshal.ThrowExceptionForHR( pGetName( pInterface, out Name));

				return Name;
			}
			[System.Security.SecuritySafeCritical]  // auto-generated
			set {
				// The string reaches the native side through NativeBstrMarshaler.
				Marshal.ThrowExceptionForHR( pSetName( pInterface, value));

			}
		}

		/// <summary>
		/// Pointer-sized identifier used by Equals and GetHashCode, as well as by ItemByUniqueID
		/// and the event handlers.
		/// </summary>
		public IntPtr UniqueID {
			[System.Security.SecuritySafeCritical]  // auto-generated
			get {
				IntPtr UniqueID;
				Marshal.ThrowExceptionForHR( pGetUniqueID( pInterface, out UniqueID));

				return UniqueID;
			}
		}

		public String[] Warnings {
			[System.Security.SecuritySafeCritical]  // auto-generated
			get {
				String[] Warnings;
				// The strings come back as a managed array through NativeSafeArrayMarshaler.
				Marshal.ThrowExceptionForHR( pGetWarnings( pInterface, out Warnings));

				return Warnings;
			}
		}

		/* Event support */

		public delegate void DocumentAddedHandler( DocumentClassifierDocument Document, IntPtr UniqueID);
		/// <summary>
		/// Both handler types receive the affected document, or null when the native side sends a
		/// zero pointer, together with its UniqueID.
		/// </summary>
		public delegate void DocumentRemovedHandler( DocumentClassifierDocument Document, IntPtr UniqueID);

		public event DocumentAddedHandler OnDocumentAdded {
			// Each subscription updates the multicast field first and then calls Advise, so the
			// handler is already in place when the sink is connected. Each removal calls Unadvise
			// once, whether or not value had been subscribed.
			add {
				pDocumentAdded += value;
				pIDocumentClassifierClassEvents.Advise( this);
			}
			remove {
				pDocumentAdded -= value;
				pIDocumentClassifierClassEvents.Unadvise( this);
			}
		}

		public event DocumentRemovedHandler OnDocumentRemoved {
			// Mirrors OnDocumentAdded for the removal handlers: the field is updated before Advise
			// or Unadvise.
			add {
				pDocumentRemoved += value;
				pIDocumentClassifierClassEvents.Advise( this);
			}
			remove {
				pDocumentRemoved -= value;
				pIDocumentClassifierClassEvents.Unadvise( this);
			}
		}

		/* Outgoing interface IDocumentClassifierClassEvents */

		[System.Security.SecuritySafeCritical]  // auto-generated
		public override void Dispose() {
			// unhook default outgoing events handler here in order to call Release before finalization
			if ( pIDocumentClassifierClassEvents != null) {
				// Unhooking here, before base.Dispose, lets the sink disconnect while the native
				// interface is still held. Setting the field to null makes a later finalizer run
				// or a second Dispose skip this block.
				pIDocumentClassifierClassEvents.UnadviseAll( this);
				pIDocumentClassifierClassEvents = null;
			}
			base.Dispose( );
		}
		[System.Security.SecuritySafeCritical]  // auto-generated
		~DocumentClassifierClass( ) {
			// unhook default outgoing events handler here in case Dispose is not called
			if ( pIDocumentClassifierClassEvents != null) {
				// Runs only the unhook and does not call base.Dispose. The null check skips the
				// block when Dispose has already done this work.
				pIDocumentClassifierClassEvents.UnadviseAll( this);
				pIDocumentClassifierClassEvents = null;
			}
		}

		/// <summary>
		/// Managed implementation of the outgoing event interface: the native classifier calls its
		/// two entries, and they fan out to the parent's subscribed handlers.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Guid( "FF07AA74-B926-45AB-9D54-078B7A00322B")]
		internal class IDocumentClassifierClassEvents: Callback {

			internal delegate int DocumentAddedDelegate( [In] IntPtr pInterface, [In] IntPtr Document, [In] IntPtr UniqueID);
			internal delegate int DocumentRemovedDelegate( [In] IntPtr pInterface, [In] IntPtr Document, [In] IntPtr UniqueID);

			internal DocumentAddedDelegate pDocumentAdded;
			internal DocumentRemovedDelegate pDocumentRemoved;

			/// <summary>
			/// Held weakly so that this sink, which the native side can keep alive, does not keep
			/// the parent wrapper from being collected and finalized. Finalization is what triggers
			/// the unhook when Dispose is never called.
			/// </summary>
			internal WeakReference<DocumentClassifierClass> pParent;

			/// <summary>
			/// Nothing is called when the parent is gone or has no handlers. Each handler gets its
			/// own new document wrapper built with addref true, because the native side only lends
			/// Document for this call. Each handler runs in its own try, so one handler that throws
			/// neither stops the others nor lets an exception cross back into native code. The
			/// result is always 0, a success HRESULT.
			/// </summary>
			internal int DocumentAdded( [In] IntPtr pInterface, [In] IntPtr Document, [In] IntPtr UniqueID) {
				DocumentClassifierClass parent = null;
				pParent.TryGetTarget( out parent);
				if (( parent != null) && ( parent.pDocumentAdded != null)) {
					foreach (DocumentAddedHandler callback in parent.pDocumentAdded.GetInvocationList( )) {
						if ( callback != null) {
							try {
								callback( (Document == IntPtr.Zero) ? null : new DocumentClassifierDocument( Document, true), UniqueID);
							}
							catch {
							}
						}
					}
				}
				return 0;
			}

			/// <summary>
			/// Uses the same dispatch as DocumentAdded, over the removal handlers and with the same
			/// swallowing of exceptions and a constant 0 result.
			/// </summary>
			internal int DocumentRemoved( [In] IntPtr pInterface, [In] IntPtr Document, [In] IntPtr UniqueID) {
				DocumentClassifierClass parent = null;
				pParent.TryGetTarget( out parent);
				if (( parent != null) && ( parent.pDocumentRemoved != null)) {
					foreach (DocumentRemovedHandler callback in parent.pDocumentRemoved.GetInvocationList( )) {
						if ( callback != null) {
							try {
								callback( (Document == IntPtr.Zero) ? null : new DocumentClassifierDocument( Document, true), UniqueID);
							}
							catch {
							}
						}
					}
				}
				return 0;
			}

			/// <summary>
			/// Field order is the memory layout the native side reads: the three IUnknown slots
			/// first, then the two event entries in interface order. Reordering the fields would
			/// route native calls to the wrong method.
			/// </summary>
			internal struct VTABLE: Callback.IVTable {
				public IntPtr pQueryInterface;
				public IntPtr pAddRef;
				public IntPtr pRelease;
				public IntPtr pDocumentAdded;
				public IntPtr pDocumentRemoved;

				/// <summary>
				/// These setters let the base Callback fill in the three IUnknown slots, which this
				/// class does not implement itself.
				/// </summary>
				public void SetQueryInterface( IntPtr ptr) {
					this.pQueryInterface = ptr;
				}
				public void SetAddRef( IntPtr ptr) {
					this.pAddRef = ptr;
				}
				public void SetRelease( IntPtr ptr) {
					this.pRelease = ptr;
				}
			}

			[System.Security.SecuritySafeCritical]  // auto-generated
			internal IDocumentClassifierClassEvents( DocumentClassifierClass parent) {
				pParent = new WeakReference<DocumentClassifierClass>( parent);
			}

			[System.Security.SecuritySafeCritical]  // auto-generated
			internal override void CreateInterface( ) {
				VTABLE vtableIDocumentClassifierClassEvents = new VTABLE( );
				pDocumentAdded = new DocumentAddedDelegate( this.DocumentAdded);
				vtableIDocumentClassifierClassEvents.pDocumentAdded = Marshal.GetFunctionPointerForDelegate( pDocumentAdded);
				pDocumentRemoved = new DocumentRemovedDelegate( this.DocumentRemoved);
				vtableIDocumentClassifierClassEvents.pDocumentRemoved = Marshal.GetFunctionPointerForDelegate( pDocumentRemoved);
				base.CreateInterface( vtableIDocumentClassifierClassEvents);
			}
		}

	}

}
