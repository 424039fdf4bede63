/*
 * Wraps the native collection of barcode types. It gives a count, indexed access and enumeration,
 * plus two calls that switch every type on or off at once. The constructor binds seven delegates
 * from the interface's function table in slot order and can add a reference. Each member then
 * calls its delegate with the stored interface pointer and throws through
 * Marshal.ThrowExceptionForHR when the HRESULT reports failure. Items come back as BarcodeType
 * wrappers, either one at a time from GetItem or through an Enumerator<BarcodeType> built over the
 * native enumerator pointer. The Engine and Document wrappers are built the same way.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Security;
using System.Runtime.InteropServices;

using Microsoft.Win32.SafeHandles;

using Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers;

namespace Galtarix.OmniPageCSDK.IproPlus
{
    /// <summary>
    /// BarcodeTypeCollection - COM/Wrapper Coclass ..............
    /// </summary>
    public class BarcodeTypes : CoClass, IEnumerable
    {
        /// <summary>
        /// VTable structure ....
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)][DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal VTable vtable = new VTable();
        /// <summary>
        /// Exposes this instance's own table to code that works through the CoClass base type.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)][DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal override VTable VTable { get { return vtable; } }

        /// <summary>
        /// Interface delegates ....
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)][DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Get_NewEnumDelegate pGet_NewEnum;
        [EditorBrowsable(EditorBrowsableState.Never)][DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetItemDelegate pGetItem;
        [EditorBrowsable(EditorBrowsableState.Never)][DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetCountDelegate pGetCount;
        [EditorBrowsable(EditorBrowsableState.Never)][DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetEngineDelegate pGetEngine;
        [EditorBrowsable(EditorBrowsableState.Never)][DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetDocumentDelegate pGetDocument;
        [EditorBrowsable(EditorBrowsableState.Never)][DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal EnableAllDelegate pEnableAll;
        [EditorBrowsable(EditorBrowsableState.Never)][DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal DisableAllDelegate pDisableAll;

        /// <summary>
        /// Declared ahead of the constructor, but bound like the others; the pointer it returns is
        /// handed to Enumerator&lt;BarcodeType&gt;.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int Get_NewEnumDelegate([In]IntPtr pInterface, out IntPtr pEnum);

        /// <summary>
        /// COM class constructor ....
        /// </summary>
        [SecuritySafeCritical]
        internal BarcodeTypes(IntPtr ptrinterface, bool addref)
        {
            pInterface = ptrinterface;
            // The returned position is a cursor that each ReadFunction call below advances by ref.
            // The order of those calls must therefore match the slot order of the native
            // interface, from the enumerator slot through to DisableAll.
            IntPtr pDelegates = vtable.Initialize(pInterface, false);

            // Interface delegates ....
            pGet_NewEnum = vtable.ReadFunction<Get_NewEnumDelegate>(ref pDelegates);
            pGetItem = vtable.ReadFunction<GetItemDelegate>(ref pDelegates);
            pGetCount = vtable.ReadFunction<GetCountDelegate>(ref pDelegates);
            pGetEngine = vtable.ReadFunction<GetEngineDelegate>(ref pDelegates);
            pGetDocument = vtable.ReadFunction<GetDocumentDelegate>(ref pDelegates);
            pEnableAll = vtable.ReadFunction<EnableAllDelegate>(ref pDelegates);
            pDisableAll = vtable.ReadFunction<DisableAllDelegate>(ref pDelegates);

            // Callers pass false for pointers already referenced on their behalf by a native out
            // parameter; true adds a reference owned by this wrapper.
            if (addref) vtable.pAddRef(pInterface); // addref if needed ...
        }

        /// <summary>
        /// Returns an enumerator for the collection
        /// </summary>
        [SecuritySafeCritical]
        public IEnumerator GetEnumerator()
        {
            // A success HRESULT with a zero pointer makes this method return null rather than an
            // empty enumerator.
            Marshal.ThrowExceptionForHR(pGet_NewEnum(pInterface, out var pEnum));
            return (pEnum == IntPtr.Zero) ? null : new Enumerator<BarcodeType>(pEnum);
        }

        [SecuritySafeCritical]
        public void GetItem(Int32 Index, out BarcodeType BarcodeType)
        {
            // Index goes to the native side unchanged, with no range check here; only the HRESULT
            // the native side returns for it decides whether an exception is thrown.
            Marshal.ThrowExceptionForHR(pGetItem(pInterface, Index, out var ptrBarcodeType));
            // The item pointer arrives already referenced, so the BarcodeType wrapper is built
            // with addref false; a zero pointer gives null.
            BarcodeType = (ptrBarcodeType == IntPtr.Zero) ? null : new BarcodeType(ptrBarcodeType, false);
        }

        [SecuritySafeCritical]
        public void GetEngine(out Engine Engine)
        {
            // Failure throws, a zero pointer gives null, and any other pointer is wrapped without
            // another AddRef.
            Marshal.ThrowExceptionForHR(pGetEngine(pInterface, out var ptrEngine));
            Engine = (ptrEngine == IntPtr.Zero) ? null : new Engine(ptrEngine, false);
        }

        [SecuritySafeCritical]
        public void GetDocument(out Document Document)
        {
            Marshal.ThrowExceptionForHR(pGetDocument(pInterface, out var ptrDocument));
            Document = (ptrDocument == IntPtr.Zero) ? null : new Document(ptrDocument, false);
        }

        [SecuritySafeCritical]
        public void EnableAll()
        {
            // EnableAll and DisableAll pass only the interface pointer, and their sole result is
            // the HRESULT checked here.
            Marshal.ThrowExceptionForHR(pEnableAll(pInterface));
        }

        [SecuritySafeCritical]
        public void DisableAll()
        {
            Marshal.ThrowExceptionForHR(pDisableAll(pInterface));
        }

        /// <summary>
        /// Returns the number of items in the collection.
        /// </summary>
        public Int32 Count
        {
            // The count is fetched from the native side on every read and is never cached, so it
            // reflects the collection at the moment of the call.
            [SecuritySafeCritical]get { Marshal.ThrowExceptionForHR(pGetCount(pInterface, out var Count)); return Count; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetDocumentDelegate([In] IntPtr pInterface, out IntPtr Document);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetEngineDelegate([In] IntPtr pInterface, out IntPtr Engine);
        /// <summary>
        /// Index is passed by value as a 32-bit integer, and the item comes back as a raw interface
        /// pointer for GetItem to wrap.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetItemDelegate([In] IntPtr pInterface, [In] Int32 Index, out IntPtr BarcodeType);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int EnableAllDelegate([In] IntPtr pInterface);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int DisableAllDelegate([In] IntPtr pInterface);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetCountDelegate([In] IntPtr pInterface, out Int32 Count);
    }
}
