/*
 * Wraps a native collection of matching form templates and exposes it as a non-generic
 * IEnumerable. The constructor binds eight vtable slots, in order, to delegate fields, and each
 * member calls through one of them with pInterface, throwing on a failed HRESULT. Items come back
 * as MatchingFormTemplate wrappers created without an extra AddRef, and a zero pointer yields
 * null. Enumeration goes through a separate native enumerator object that
 * Enumerator<MatchingFormTemplate> wraps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers;

namespace Galtarix.OmniPageCSDK.IproPlus
{
    /// <summary>
    /// Being IEnumerable lets a foreach run over the collection, with each element produced by the
    /// native enumerator.
    /// </summary>
    public class MatchingFormTemplates : CoClass, IEnumerable
    {
		
        [SecuritySafeCritical]
		public IEnumerator GetEnumerator()
		{
			IntPtr ppRetVal;
			// Each call asks the native side for a fresh enumerator, so two enumerations in a row
			// start independently.
			Marshal.ThrowExceptionForHR(this.pGet_NewEnum(this.pInterface, out ppRetVal));
			if (ppRetVal != IntPtr.Zero)
			{
				return new Enumerator<MatchingFormTemplate>(ppRetVal);
			}
			// A zero enumerator pointer returns null instead of an empty enumerator.
			return null;
		}

        /// <summary>
        /// Index is passed to the native call unchanged; its base and valid range are decided
        /// there, and an out-of-range index surfaces as an exception only if the native call fails.
        /// </summary>
        [SecuritySafeCritical]
		public void GetItem(int Index, out MatchingFormTemplate FormTemplate)
		{
			IntPtr ppRetVal;
			Marshal.ThrowExceptionForHR(this.pGetItem(this.pInterface, Index, out ppRetVal));
			FormTemplate = (ppRetVal != IntPtr.Zero) ? new MatchingFormTemplate(ppRetVal, false) : null;
		}
		
        [SecuritySafeCritical]
		public void GetEngine(out Engine Engine)
		{
			IntPtr ppRetVal;
			Marshal.ThrowExceptionForHR(this.pGetEngine(this.pInterface, out ppRetVal));
			Engine = (ppRetVal != IntPtr.Zero) ? new Engine(ppRetVal, false) : null;
		}

        [SecuritySafeCritical]
		public void GetLibrary(out FormTemplateLibrary Library)
		{
			IntPtr ppRetVal;
			Marshal.ThrowExceptionForHR(this.pGetLibrary(this.pInterface, out ppRetVal));
			Library = (ppRetVal != IntPtr.Zero) ? new FormTemplateLibrary(ppRetVal, false) : null;
		}
		
        /// <summary>
        /// Returns the collection's best match as chosen by the native side, or null for a zero
        /// pointer.
        /// </summary>
        [SecuritySafeCritical]
		public void GetBestMatch(out MatchingFormTemplate FormTemplate)
		{
			IntPtr ppRetVal;
			Marshal.ThrowExceptionForHR(this.pGetBestMatch(this.pInterface, out ppRetVal));
			FormTemplate = (ppRetVal != IntPtr.Zero) ? new MatchingFormTemplate(ppRetVal, false) : null;
		}

        /// <summary>
        /// ID is passed through as a raw pointer-sized value; lookup and the not-found behavior
        /// belong to the native call.
        /// </summary>
        [SecuritySafeCritical]
		public void ItemByUniqueID(IntPtr ID, out MatchingFormTemplate FormTemplate)
		{
			IntPtr ppRetVal;
			Marshal.ThrowExceptionForHR(this.pItemByUniqueID(this.pInterface, ID, out ppRetVal));
			FormTemplate = (ppRetVal != IntPtr.Zero) ? new MatchingFormTemplate(ppRetVal, false) : null;
		}

        /// <summary>
        ///		<para>Number of loaded form templates.</para>
        /// </summary>
        public int Count
		{
            [SecuritySafeCritical]
			get
			{
				int pRetVal;
				// The count is read from the native object on every access and is not cached.
				Marshal.ThrowExceptionForHR(this.pGetCount(this.pInterface, out pRetVal));
				return pRetVal;
			}
		}
		
        /// <summary>
        ///		<para>Information string.</para>
        /// </summary>
		public string Info
		{
            [SecuritySafeCritical]
			get
			{
				string pRetVal;
				Marshal.ThrowExceptionForHR(this.pGetInfo(this.pInterface, out pRetVal));
				return pRetVal;
			}
		}


		
		// ----------------------------------------------------------------------------
		// Function Pointer Delegate Definitions
		// ----------------------------------------------------------------------------
		
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal unsafe delegate int GetBestMatchDelegate([In] IntPtr pInterface, out IntPtr FormTemplate);
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal unsafe delegate int GetCountDelegate([In] IntPtr pInterface, out int Count);
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal unsafe delegate int GetEngineDelegate([In] IntPtr pInterface, out IntPtr Engine);
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal unsafe delegate int GetInfoDelegate([In] IntPtr pInterface, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef=typeof(NativeBstrMarshaler))] out string Info);
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal unsafe delegate int GetItemDelegate([In] IntPtr pInterface, [In] int Index, out IntPtr FormTemplate);
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal unsafe delegate int GetLibraryDelegate([In] IntPtr pInterface, out IntPtr Library);
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal unsafe delegate int Get_NewEnumDelegate([In] IntPtr pInterface, out IntPtr pEnum);
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal unsafe delegate int ItemByUniqueIDDelegate([In] IntPtr pInterface, [In] IntPtr ID, out IntPtr FormTemplate);
		
		
		// ----------------------------------------------------------------------------
		// Function Delegate Pointers
		// ----------------------------------------------------------------------------
		
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Get_NewEnumDelegate pGet_NewEnum;
		/// <summary>
		/// As in FormTemplate, each field's delegate signature must match its native slot, because
		/// the HRESULT and out values are read through it.
		/// </summary>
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
		internal GetLibraryDelegate pGetLibrary;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetInfoDelegate pGetInfo;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetBestMatchDelegate pGetBestMatch;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal ItemByUniqueIDDelegate pItemByUniqueID;



		// ----------------------------------------------------------------------------
		// Implementation Details
		// ----------------------------------------------------------------------------


		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal VTable vtable = new VTable();

		/// <summary>
		/// addref decides whether the wrapper takes its own reference or adopts the caller's.
		/// </summary>
		[SecuritySafeCritical]
		internal MatchingFormTemplates(IntPtr ptrinterface, bool addref)
		{
			pInterface = ptrinterface;
			IntPtr ptr = vtable.Initialize(pInterface, false);
			// Slot order matters: each ReadFunction advances ptr by one slot, so these lines must
			// follow the native vtable layout.
			pGet_NewEnum = vtable.ReadFunction<Get_NewEnumDelegate>(ref ptr);
			pGetItem = vtable.ReadFunction<GetItemDelegate>(ref ptr);
			pGetCount = vtable.ReadFunction<GetCountDelegate>(ref ptr);
			pGetEngine = vtable.ReadFunction<GetEngineDelegate>(ref ptr);
			pGetLibrary = vtable.ReadFunction<GetLibraryDelegate>(ref ptr);
			pGetInfo = vtable.ReadFunction<GetInfoDelegate>(ref ptr);
			pGetBestMatch = vtable.ReadFunction<GetBestMatchDelegate>(ref ptr);
			pItemByUniqueID = vtable.ReadFunction<ItemByUniqueIDDelegate>(ref ptr);
			if (addref)
			{
				// Runs only after all eight slots are bound.
				vtable.pAddRef(pInterface);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal override VTable VTable
		{
			get
			{
				// Returns this instance's vtable to the CoClass base.
				return this.vtable;
			}
		}
		
    }
}
