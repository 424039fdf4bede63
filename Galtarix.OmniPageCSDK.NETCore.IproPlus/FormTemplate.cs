/*
 * Wraps a native form template object reached through a raw interface pointer, so that each
 * managed call becomes a call through a function pointer read from that object's vtable. The
 * constructor reads fifteen slots, in a fixed order, into delegate fields. Each native-backed
 * member then passes pInterface as the first argument, turns a failing HRESULT into an exception,
 * and converts the out value. Interface pointers the native side returns are wrapped in new
 * Engine, FormTemplateLibrary or UserZones objects without an extra AddRef, and a zero pointer
 * becomes null. Equality and hashing both rest on the native UniqueID.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers;

namespace Galtarix.OmniPageCSDK.IproPlus
{
    /// <summary>
    /// Instances are created only through the internal constructor, from an interface pointer that
    /// the wrapper keeps in pInterface.
    /// </summary>
    public class FormTemplate : CoClass
    {

        /// <summary>
        /// Returns the engine that owns this template, or null when the native call succeeds but
        /// yields a zero pointer.
        /// </summary>
        [SecuritySafeCritical]
		public void GetEngine(out Engine Engine)
		{
			IntPtr ppRetVal;
			// Marshal.ThrowExceptionForHR throws for any failure HRESULT (negative value), so
			// ppRetVal is read only after a successful call; success codes such as 0 or 1 pass
			// through.
			Marshal.ThrowExceptionForHR(this.pGetEngine(this.pInterface, out ppRetVal));
			// Passing false for addref means the new wrapper takes the pointer as returned and
			// makes no AddRef of its own.
			Engine = (ppRetVal != IntPtr.Zero) ? new Engine(ppRetVal, false) : null;
		}

		
        /// <summary>
        ///		<para>Determines whether the specified object is equal to the current object.</para>
        /// </summary>
        [SecuritySafeCritical]
		public override bool Equals(object obj)
		{
			// Two distinct managed wrappers around the same native object compare equal, because
			// identity comes from the native side and not from the reference; null or a
			// non-FormTemplate gives false.
			FormTemplate ot = obj as FormTemplate;
			// Each side's UniqueID makes a native call, so Equals can throw if either call fails.
			return ot != null && ot.UniqueID == this.UniqueID;
		}

		
        /// <summary>
        ///		<para>Serves as a hash function for a particular type.</para>
        /// </summary>
        [SecuritySafeCritical]
		public override int GetHashCode()
		{
			// Hashes the same UniqueID that Equals compares, so equal wrappers always produce
			// equal hash codes; this also makes a native call on every use.
			return this.UniqueID.GetHashCode();
		}

        /// <summary>
        /// Same pattern as GetEngine: a zero result pointer gives a null library.
        /// </summary>
        [SecuritySafeCritical]
		public void GetLibrary(out FormTemplateLibrary Library)
		{
			IntPtr ppRetVal;
			Marshal.ThrowExceptionForHR(this.pGetLibrary(this.pInterface, out ppRetVal));
			Library = (ppRetVal != IntPtr.Zero) ? new FormTemplateLibrary(ppRetVal, false) : null;
		}

        [SecuritySafeCritical]
		public void GetUserZones(out UserZones UserZones)
		{
			IntPtr ppRetVal;
			Marshal.ThrowExceptionForHR(this.pGetUserZones(this.pInterface, out ppRetVal));
			UserZones = (ppRetVal != IntPtr.Zero) ? new UserZones(ppRetVal, false) : null;
		}

        [SecuritySafeCritical]
		public void Apply(Page Page)
		{
			// A null Page is sent as IntPtr.Zero; what the native side does with a zero page
			// pointer is up to it, and any failure surfaces as an exception.
			Marshal.ThrowExceptionForHR(this.pApply(this.pInterface, (Page != null) ? Page.pInterface : IntPtr.Zero));
		}

        [SecuritySafeCritical]
		public void Save(string Template, Document EmbeddingDocument = null)
		{
			// Template is marshaled to a BSTR by NativeBstrMarshaler; leaving EmbeddingDocument
			// null passes IntPtr.Zero in its slot.
			Marshal.ThrowExceptionForHR(this.pSave(this.pInterface, Template, (EmbeddingDocument != null) ? EmbeddingDocument.pInterface : IntPtr.Zero));
		}

        [SecuritySafeCritical]
		public void SaveToPage(Page Page)
		{
			// SaveToPage and LoadFromPage send the page's pointer the same way, with null becoming
			// IntPtr.Zero.
			Marshal.ThrowExceptionForHR(this.pSaveToPage(this.pInterface, (Page != null) ? Page.pInterface : IntPtr.Zero));
		}

        [SecuritySafeCritical]
		public void LoadFromPage(Page Page)
		{
			Marshal.ThrowExceptionForHR(this.pLoadFromPage(this.pInterface, (Page != null) ? Page.pInterface : IntPtr.Zero));
		}

        /// <summary>
        ///		<para>Indicates whether the user can change this form template.</para>
        /// </summary>
		public bool Editable
		{
            [SecuritySafeCritical]
			get
			{
				short pRetVal;
				Marshal.ThrowExceptionForHR(this.pGetEditable(this.pInterface, out pRetVal));
				// The native flag is a 16-bit COM boolean where true is -1, so only -1 maps to
				// true; for example 0 or 1 both yield false.
				return pRetVal == -1;
			}
		}
		
        /// <summary>
        ///		<para>Folder path associated with this object.</para>
        /// </summary>
		public string Folder
		{
            [SecuritySafeCritical]
			get
			{
				string pRetVal;
				Marshal.ThrowExceptionForHR(this.pGetFolder(this.pInterface, out pRetVal));
				return pRetVal;
			}
            [SecuritySafeCritical]
			set
			{
				// The managed string is converted to a BSTR by the custom marshaler declared on
				// SetFolderDelegate.
				Marshal.ThrowExceptionForHR(this.pSetFolder(this.pInterface, value));
			}
		}
		
        /// <summary>
        ///		<para>Name associated with this form template.</para>
        /// </summary>
		public string Name
		{
            [SecuritySafeCritical]
			get
			{
				string pRetVal;
				Marshal.ThrowExceptionForHR(this.pGetName(this.pInterface, out pRetVal));
				return pRetVal;
			}
            [SecuritySafeCritical]
			set
			{
				Marshal.ThrowExceptionForHR(this.pSetName(this.pInterface, value));
			}
		}
		
        /// <summary>
        ///		<para>Page this template is associated with.</para>
        /// </summary>
		public int Page
		{
            // Unlike the Apply and SaveToPage parameters, this property is a plain int and not a
            // Page wrapper.
            [SecuritySafeCritical]
			get
			{
				int pRetVal;
				Marshal.ThrowExceptionForHR(this.pGetPage(this.pInterface, out pRetVal));
				return pRetVal;
			}
            [SecuritySafeCritical]
			set
			{
				Marshal.ThrowExceptionForHR(this.pSetPage(this.pInterface, value));
			}
		}
		
        /// <summary>
        ///		<para>The unique ID of the object.</para>
        /// </summary>
		public IntPtr UniqueID
		{
            [SecuritySafeCritical]
			get
			{
				// The pointer-sized value is only compared and hashed here and is never
				// dereferenced.
				IntPtr pRetVal;
				Marshal.ThrowExceptionForHR(this.pGetUniqueID(this.pInterface, out pRetVal));
				return pRetVal;
			}
		}


		
		// ----------------------------------------------------------------------------
		// Function Pointer Delegate Definitions
		// ----------------------------------------------------------------------------
		
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal unsafe delegate int ApplyDelegate([In] IntPtr pInterface, [In] IntPtr Page);
		/// <summary>
		/// The native call reports Editable as a short rather than a bool, which is why the
		/// property tests for -1.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal unsafe delegate int GetEditableDelegate([In] IntPtr pInterface, out short Editable);
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal unsafe delegate int GetEngineDelegate([In] IntPtr pInterface, out IntPtr Engine);
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal unsafe delegate int GetFolderDelegate([In] IntPtr pInterface, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef=typeof(NativeBstrMarshaler))] out string Folder);
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal unsafe delegate int GetLibraryDelegate([In] IntPtr pInterface, out IntPtr Library);
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal unsafe delegate int GetNameDelegate([In] IntPtr pInterface, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef=typeof(NativeBstrMarshaler))] out string Name);
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal unsafe delegate int GetPageDelegate([In] IntPtr pInterface, out int Page);
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal unsafe delegate int GetUniqueIDDelegate([In] IntPtr pInterface, out IntPtr UniqueID);
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal unsafe delegate int GetUserZonesDelegate([In] IntPtr pInterface, out IntPtr UserZones);
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal unsafe delegate int LoadFromPageDelegate([In] IntPtr pInterface, [In] IntPtr Page);
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal unsafe delegate int SaveDelegate([In] IntPtr pInterface, [In] [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef=typeof(NativeBstrMarshaler))] string Template, [In] IntPtr EmbeddingDocument);
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal unsafe delegate int SaveToPageDelegate([In] IntPtr pInterface, [In] IntPtr Page);
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal unsafe delegate int SetFolderDelegate([In] IntPtr pInterface, [In] [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef=typeof(NativeBstrMarshaler))] string value);
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal unsafe delegate int SetNameDelegate([In] IntPtr pInterface, [In] [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef=typeof(NativeBstrMarshaler))] string value);
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal unsafe delegate int SetPageDelegate([In] IntPtr pInterface, [In] int value);
		
		
		// ----------------------------------------------------------------------------
		// Function Delegate Pointers
		// ----------------------------------------------------------------------------
		
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetEngineDelegate pGetEngine;
		/// <summary>
		/// Each delegate field holds one function read from the vtable. Its declared signature must
		/// match the native slot exactly, since every call goes through it with an HRESULT return.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetUniqueIDDelegate pGetUniqueID;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetEditableDelegate pGetEditable;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetNameDelegate pGetName;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal SetNameDelegate pSetName;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetFolderDelegate pGetFolder;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal SetFolderDelegate pSetFolder;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetPageDelegate pGetPage;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal SetPageDelegate pSetPage;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetLibraryDelegate pGetLibrary;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetUserZonesDelegate pGetUserZones;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal ApplyDelegate pApply;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal SaveDelegate pSave;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal SaveToPageDelegate pSaveToPage;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal LoadFromPageDelegate pLoadFromPage;



		// ----------------------------------------------------------------------------
		// Implementation Details
		// ----------------------------------------------------------------------------


		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal VTable vtable = new VTable();

		/// <summary>
		/// With addref false the wrapper adopts the caller's reference; with true it takes one of
		/// its own through the base AddRef slot.
		/// </summary>
		[SecuritySafeCritical]
		internal FormTemplate(IntPtr ptrinterface, bool addref)
		{
			pInterface = ptrinterface;
			// Initialize returns the address from which the interface-specific slots are read;
			// each ReadFunction call consumes one slot and advances ptr.
			IntPtr ptr = vtable.Initialize(pInterface, false);
			// These reads are order-dependent: swapping two lines would bind a delegate to the
			// wrong native function, with mismatched arguments.
			pGetEngine = vtable.ReadFunction<GetEngineDelegate>(ref ptr);
			pGetUniqueID = vtable.ReadFunction<GetUniqueIDDelegate>(ref ptr);
			pGetEditable = vtable.ReadFunction<GetEditableDelegate>(ref ptr);
			pGetName = vtable.ReadFunction<GetNameDelegate>(ref ptr);
			pSetName = vtable.ReadFunction<SetNameDelegate>(ref ptr);
			pGetFolder = vtable.ReadFunction<GetFolderDelegate>(ref ptr);
			pSetFolder = vtable.ReadFunction<SetFolderDelegate>(ref ptr);
			pGetPage = vtable.ReadFunction<GetPageDelegate>(ref ptr);
			pSetPage = vtable.ReadFunction<SetPageDelegate>(ref ptr);
			pGetLibrary = vtable.ReadFunction<GetLibraryDelegate>(ref ptr);
			pGetUserZones = vtable.ReadFunction<GetUserZonesDelegate>(ref ptr);
			pApply = vtable.ReadFunction<ApplyDelegate>(ref ptr);
			pSave = vtable.ReadFunction<SaveDelegate>(ref ptr);
			pSaveToPage = vtable.ReadFunction<SaveToPageDelegate>(ref ptr);
			pLoadFromPage = vtable.ReadFunction<LoadFromPageDelegate>(ref ptr);
			// The AddRef is done only after all slots are read, so a wrapper that failed during
			// slot reading has taken no extra reference.
			if (addref)
			{
				vtable.pAddRef(pInterface);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal override VTable VTable
		{
			get
			{
				// Hands this instance's vtable to the CoClass base, which relies on it for the
				// shared interface slots such as AddRef.
				return this.vtable;
			}
		}
		
    }
}
