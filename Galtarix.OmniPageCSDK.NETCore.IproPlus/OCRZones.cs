/*
 * Wraps a native collection of OCR zones: the constructor binds delegates to its function table,
 * and each call is forwarded with the stored interface pointer. Items come out as new OCRZone
 * wrappers, reached by position through GetItem, by unique ID through ItemByUniqueID, or through
 * GetEnumerator, which lets foreach walk the collection via IEnumerable. Count, like every call
 * here, is read from native code each time, and failing HRESULTs become exceptions.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.ComponentModel;
using System.Diagnostics;

namespace Galtarix.OmniPageCSDK.IproPlus
{
    /// <summary>
    /// Access information about the OCR Zones associated with an image
    /// </summary>
    public class OCRZones : CoClass, System.Collections.IEnumerable
    {
        /// <summary>
        /// These are function-table delegates, filled by the constructor in slot order, with the
        /// enumerator slot first.
        /// </summary>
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
        internal GetDocumentDelegate pGetDocument;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal ItemByUniqueIDDelegate pItemByUniqueID;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal VTable vtable = new VTable();

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal override VTable VTable
        {
            get { return vtable; }
        }

        [SecuritySafeCritical]
        internal OCRZones(IntPtr ptrinterface, bool addref)
        {
            pInterface = ptrinterface;
            var current = vtable.Initialize(pInterface, false);

            // The reads must follow native slot order, not the alphabetical order of the delegate
            // declarations below. Reordering them would bind a field to the wrong native function.
            pGet_NewEnum = vtable.ReadFunction<Get_NewEnumDelegate>(ref current);
            pGetItem = vtable.ReadFunction<GetItemDelegate>(ref current);
            pGetCount = vtable.ReadFunction<GetCountDelegate>(ref current);
            pGetEngine = vtable.ReadFunction<GetEngineDelegate>(ref current);
            pGetDocument = vtable.ReadFunction<GetDocumentDelegate>(ref current);
            pItemByUniqueID = vtable.ReadFunction<ItemByUniqueIDDelegate>(ref current);

            // When addref is true, an extra native reference is taken. Wrappers built here from
            // out-pointers pass false because the returned pointer already carries one.
            if (addref)
            {
                var err = vtable.pAddRef(pInterface);
            }

        }

        // ############## METHODS ##############

        /// <summary>
        /// Returns enumerator object which supports IEnumerator interface.
        /// </summary>
        [SecuritySafeCritical]
        public System.Collections.IEnumerator GetEnumerator()
        {
            IntPtr piOut;
            // Each call requests a new enumerator from native code and wraps it, and a zero
            // pointer makes this method return null.
            var err = pGet_NewEnum(pInterface, out piOut);
            Marshal.ThrowExceptionForHR(err);
            return (piOut == IntPtr.Zero) ? null : new Enumerator<OCRZone>(piOut);
        }

        /// <summary>
        /// Retrieves a OCRZone object corresponding to the OCR zone at the inputted position in the collection. The returned OCRZone object can then be used to control the appearance or behavior of the zone.
        /// </summary>
        [SecuritySafeCritical]
        public void GetItem(int Index, out OCRZone OCRZone)
        {
            IntPtr piOut;
            // Index goes to native code unchecked, so an invalid position throws only if the
            // native call reports a failing HRESULT. A zero result pointer leaves OCRZone null.
            var err = pGetItem(pInterface, Index, out piOut);
            Marshal.ThrowExceptionForHR(err);
            OCRZone = (piOut == IntPtr.Zero) ? null : new OCRZone(piOut, false);
        }

        /// <summary>
        /// Returns a Engine object corresponding to the "parent" OmniPage Native Engine.
        /// </summary>
        [SecuritySafeCritical]
        public void GetEngine(out Engine Engine)
        {
            IntPtr piOut;
            var err = pGetEngine(pInterface, out piOut);
            Marshal.ThrowExceptionForHR(err);
            // A zero pointer gives null; otherwise the new Engine keeps the reference returned by
            // the native call.
            Engine = (piOut == IntPtr.Zero) ? null : new Engine(piOut, false);
        }

        /// <summary>
        /// Returns a Document object corresponding to the image "parent" OmniPage Document.
        /// </summary>
        [SecuritySafeCritical]
        public void GetDocument(out Document Document)
        {
            IntPtr piOut;
            var err = pGetDocument(pInterface, out piOut);
            Marshal.ThrowExceptionForHR(err);
            Document = (piOut == IntPtr.Zero) ? null : new Document(piOut, false);
        }

        /// <summary>
        /// Returns the OCRZone object with the given unique id.
        /// </summary>
        [SecuritySafeCritical]
        public void ItemByUniqueID(int ID, out OCRZone OCRZone)
        {
            IntPtr piOut;
            // Looks up by ID instead of by position. An unmatched ID gives null only if native
            // code succeeds with a zero pointer; a failing HRESULT throws instead.
            var err = pItemByUniqueID(pInterface, ID, out piOut);
            Marshal.ThrowExceptionForHR(err);
            OCRZone = (piOut == IntPtr.Zero) ? null : new OCRZone(piOut, false);
        }

        /// <summary>
        /// This is the only delegate here with an explicit [Out] attribute. An out parameter is
        /// already marshaled one way, so both forms behave the same.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetCountDelegate([In] IntPtr pInterface, [Out] out int Count);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetDocumentDelegate([In]IntPtr pInterface, out IntPtr Document);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetEngineDelegate([In]IntPtr pInterface, out IntPtr Engine);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetItemDelegate([In]IntPtr pInterface, [In]int Index, out IntPtr OCRZone);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int Get_NewEnumDelegate([In]IntPtr pInterface, out IntPtr pEnum);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int ItemByUniqueIDDelegate([In]IntPtr pInterface, [In]int ID, out IntPtr OCRZone);

        // ############## end ##############


        // ############## PROPERTIES ##############

        public int Count
        {
            [SecuritySafeCritical]
            get
            {
                int p0;
                // Read from native code on every access, so a loop bounded by Count makes one
                // native call each time it checks the bound.
                var err = pGetCount(pInterface, out p0);
                Marshal.ThrowExceptionForHR(err);
                return p0;
            }
        }

        // ############## end ##############
    }
}
