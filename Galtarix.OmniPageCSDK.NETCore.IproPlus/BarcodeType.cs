/*
 * Wraps a native COM interface pointer for one barcode type and exposes its calls as ordinary .NET
 * members. The constructor binds six delegates from the interface's function table in slot order.
 * Every member then calls one of those delegates with the stored interface pointer and turns a
 * failing HRESULT into an exception through Marshal.ThrowExceptionForHR. Enabled converts between
 * bool and the 16-bit COM boolean form, and ID and Name pass the native values straight back.
 * GetEngine and GetDocument wrap the pointers they receive in new wrapper objects, or give null
 * when the pointer is zero.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Security;
using System.Runtime.InteropServices;

using Microsoft.Win32.SafeHandles;

using Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers;

namespace Galtarix.OmniPageCSDK.IproPlus
{
    /// <summary>
    /// BarcodeType coclass ..............
    /// </summary>
    public class BarcodeType : CoClass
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
        internal GetIDDelegate pGetID;
        [EditorBrowsable(EditorBrowsableState.Never)][DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetNameDelegate pGetName;
        [EditorBrowsable(EditorBrowsableState.Never)][DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetEnabledDelegate pGetEnabled;
        [EditorBrowsable(EditorBrowsableState.Never)][DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetEnabledDelegate pSetEnabled;
        [EditorBrowsable(EditorBrowsableState.Never)][DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetEngineDelegate pGetEngine;
        [EditorBrowsable(EditorBrowsableState.Never)][DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetDocumentDelegate pGetDocument;

        /// <summary>
        /// COM class constructor ....
        /// </summary>
        [SecuritySafeCritical]
        internal BarcodeType(IntPtr ptrinterface, bool addref)
        {
            // The pointer must be stored first, because Initialize and every later delegate call
            // take it.
            pInterface = ptrinterface;
            // Initialize returns the position of the first interface-specific slot. The
            // ReadFunction calls below all take it by ref as one shared cursor, so their order
            // decides which native slot each delegate binds to. Reordering them would bind
            // delegates to the wrong native functions.
            IntPtr pDelegates = vtable.Initialize(pInterface, false);

            // Interface delegates ....
            pGetID = vtable.ReadFunction<GetIDDelegate>(ref pDelegates);
            pGetName = vtable.ReadFunction<GetNameDelegate>(ref pDelegates);
            pGetEnabled = vtable.ReadFunction<GetEnabledDelegate>(ref pDelegates);
            pSetEnabled = vtable.ReadFunction<SetEnabledDelegate>(ref pDelegates);
            pGetEngine = vtable.ReadFunction<GetEngineDelegate>(ref pDelegates);
            pGetDocument = vtable.ReadFunction<GetDocumentDelegate>(ref pDelegates);

            // Callers pass false for pointers that came back through a native out parameter, which
            // under COM rules already carry a reference for the caller; true adds one so that this
            // wrapper holds its own.
            if (addref) vtable.pAddRef(pInterface); // addref if needed ...
        }

        [SecuritySafeCritical]
        public void GetEngine(out Engine Engine)
        {
            // ThrowExceptionForHR throws only for failure HRESULTs, so a success code that comes
            // with a zero pointer reaches the next line and yields null.
            Marshal.ThrowExceptionForHR(pGetEngine(pInterface, out var ptrEngine));
            // The wrapper is built with addref false because the returned pointer already carries
            // the reference taken by the native side.
            Engine = (ptrEngine == IntPtr.Zero) ? null : new Engine(ptrEngine, false);
        }

        [SecuritySafeCritical]
        public void GetDocument(out Document Document)
        {
            // Same pattern as GetEngine: failure throws, a zero pointer gives null, and any other
            // pointer is taken over without another AddRef.
            Marshal.ThrowExceptionForHR(pGetDocument(pInterface, out var ptrDocument));
            Document = (ptrDocument == IntPtr.Zero) ? null : new Document(ptrDocument, false);
        }

        /// <summary>
        /// True if this type of barcodes should be detected.
        /// </summary>
        public bool Enabled
        {
            // The native value is a 16-bit COM boolean, and only exactly -1 maps to true. A value
            // of 0 gives false, and so would any other value, such as 1.
            [SecuritySafeCritical]get { Marshal.ThrowExceptionForHR(pGetEnabled(pInterface, out var aEnabled)); return (aEnabled == -1) ? true : false; }
            // Writes -1 for true and 0 for false, the two values the getter above distinguishes.
            [SecuritySafeCritical]set { Marshal.ThrowExceptionForHR(pSetEnabled(pInterface, (Int16)(value == false ? 0 : -1))); }
        }

        /// <summary>
        /// Defines the barcode type to which this instance of BarcodeType corresponds.
        /// </summary>
        public BAR_TYPE ID
        {
            // The enum is filled directly from the out parameter, so a value that BAR_TYPE names
            // no member for still comes back unchanged.
            [SecuritySafeCritical]get { Marshal.ThrowExceptionForHR(pGetID(pInterface, out var aID)); return aID; }
        }

        /// <summary>
        /// Returns the name of this type of barcode.
        /// </summary>
        public string Name
        {
            // The string is produced by NativeBstrMarshaler from what the native call writes; on a
            // failing HRESULT the exception is thrown before any value is returned.
            [SecuritySafeCritical]get { Marshal.ThrowExceptionForHR(pGetName(pInterface, out var aName)); return aName; }
        }

        /// <summary>
        /// Each delegate mirrors one native slot. The interface pointer comes first, and the int
        /// result is the HRESULT that the members above check.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetDocumentDelegate([In] IntPtr pInterface, out IntPtr Document);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetEnabledDelegate([In] IntPtr pInterface, out Int16 Enabled);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetEngineDelegate([In] IntPtr pInterface, out IntPtr Engine);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetIDDelegate([In] IntPtr pInterface, out BAR_TYPE ID);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetNameDelegate([In] IntPtr pInterface, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeBstrMarshaler))] out string Name);
        /// <summary>
        /// The new state is passed by value in the same 16-bit form that GetEnabledDelegate
        /// returns.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetEnabledDelegate([In] IntPtr pInterface, [In] Int16 value);
    }
}
