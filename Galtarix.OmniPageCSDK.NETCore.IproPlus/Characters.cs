using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security;
using System.Runtime.Versioning;
using System.Collections;
using System.Collections.Generic;
namespace Galtarix.OmniPageCSDK.IproPlus
{
    /// <summary>
    /// Collection wrapper over native characters. It implements only the nongeneric IEnumerable, so
    /// items come back as object and must be cast to Character.
    /// </summary>
    public class Characters : CoClass, System.Collections.IEnumerable
    {
        /// <summary>
        /// All fields are internal to this assembly
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never),System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] internal Get_NewEnumDelegate pGet_NewEnum ;
        [EditorBrowsable(EditorBrowsableState.Never),System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] internal GetItemDelegate pGetItem ;
        [EditorBrowsable(EditorBrowsableState.Never),System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] internal GetCountDelegate pGetCount ;
        [EditorBrowsable(EditorBrowsableState.Never),System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] internal GetEngineDelegate pGetEngine ;
        [EditorBrowsable(EditorBrowsableState.Never),System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] internal GetDocumentDelegate pGetDocument ;
        [EditorBrowsable(EditorBrowsableState.Never),System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] internal GetOCRZoneIndexDelegate pGetOCRZoneIndex ;
        [EditorBrowsable(EditorBrowsableState.Never),System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] internal GetCellNumberDelegate pGetCellNumber ;
        [EditorBrowsable(EditorBrowsableState.Never), System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] internal override VTable VTable
        { 
            get
            {
                return vtable ;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never), System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] internal VTable vtable = new VTable() ;
        [SecuritySafeCritical]
        internal Characters(IntPtr ptrinterface, bool addref) 
        {
            pInterface = ptrinterface ;
            // The slot-order rule applies here too. Each read advances the cursor one slot, so
            // this sequence must match the native interface exactly.
            IntPtr cursor = vtable.Initialize(pInterface, false) ;
            pGet_NewEnum = vtable.ReadFunction<Get_NewEnumDelegate>(ref cursor) ;
            pGetItem = vtable.ReadFunction<GetItemDelegate>(ref cursor) ;
            pGetCount = vtable.ReadFunction<GetCountDelegate>(ref cursor) ;
            pGetEngine = vtable.ReadFunction<GetEngineDelegate>(ref cursor) ;
            pGetDocument = vtable.ReadFunction<GetDocumentDelegate>(ref cursor) ;
            pGetOCRZoneIndex = vtable.ReadFunction<GetOCRZoneIndexDelegate>(ref cursor) ;
            pGetCellNumber = vtable.ReadFunction<GetCellNumberDelegate>(ref cursor) ;
            if (addref) 
            {
                vtable.pAddRef(pInterface) ;
            }
        }


        /// <summary>
        ///  (Please refer to the OnlineHelp for the detailed API description)
        /// </summary>
		[SecuritySafeCritical]
		public IEnumerator GetEnumerator() 
		{
            IntPtr pEnum  ;
            Marshal.ThrowExceptionForHR(pGet_NewEnum(pInterface, out pEnum)) ;
            // A zero enumerator pointer yields null. A foreach over this object would then throw
            // NullReferenceException on the first MoveNext.
            return pEnum==IntPtr.Zero ? null : new Enumerator<Character>(pEnum) ;
		}


        [EditorBrowsable(EditorBrowsableState.Never)] internal delegate int Get_NewEnumDelegate([In] IntPtr  pInterface, out IntPtr pEnum) ;
        /// <summary>
        ///  (Please refer to the OnlineHelp for the detailed API description)
        /// </summary>
        [SecuritySafeCritical]
        public void GetItem(int Index, out Character Character)
        {
            IntPtr character  ;
            // Index is passed on unchecked. Its base and bounds are decided natively, and any
            // failure HRESULT is thrown here.
            Marshal.ThrowExceptionForHR(pGetItem(pInterface, Index, out character)) ;
            // The returned pointer already carries a reference, hence addref false. Each call
            // creates a separate wrapper that must be disposed independently.
            Character = character==IntPtr.Zero ? null : new Character(character, false) ;
        }


        [EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetItemDelegate([In] IntPtr  pInterface, [In] int Index, out IntPtr Character) ;
        [EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetCountDelegate([In] IntPtr  pInterface, out int Count) ;
        /// <summary>
        ///   Returns the engine that created this component.  (Please refer to the OnlineHelp for the detailed API description)
        /// </summary>
        [SecuritySafeCritical]
        public void GetEngine(out Engine Engine)
        {
            IntPtr engine  ;
            Marshal.ThrowExceptionForHR(pGetEngine(pInterface, out engine)) ;
            Engine = engine==IntPtr.Zero ? null : new Engine(engine, false) ;
        }


        [EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetEngineDelegate([In] IntPtr  pInterface, out IntPtr Engine) ;
        /// <summary>
        ///   Retrieves the document object that contains this component  (Please refer to the OnlineHelp for the detailed API description)
        /// </summary>
        [SecuritySafeCritical]
        public void GetDocument(out Document Document)
        {
            IntPtr document  ;
            Marshal.ThrowExceptionForHR(pGetDocument(pInterface, out document)) ;
            Document = document==IntPtr.Zero ? null : new Document(document, false) ;
        }


        [EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetDocumentDelegate([In] IntPtr  pInterface, out IntPtr Document) ;
        /// <summary>
        ///   Returns the number of the cell in the bitmap in which the character is situated  (Please refer to the OnlineHelp for the detailed API description)
        /// </summary>
        public int CellNumber
        {
            [SecuritySafeCritical]
            get
            {
                int Number ;
                // CellNumber and OCRZoneIndex belong to the collection as a whole and are read
                // afresh from native code on every access.
                Marshal.ThrowExceptionForHR(pGetCellNumber(pInterface, out Number)) ;
                return Number ;
            }
        }

        /// <summary>
        ///   Defines the number of characters in a collection.  (Please refer to the OnlineHelp for the detailed API description)
        /// </summary>
        public int Count
        {
            [SecuritySafeCritical]
            get
            {
                int Count ;
                // Count is queried natively on each read, so using it as a loop condition costs
                // one native call per iteration.
                Marshal.ThrowExceptionForHR(pGetCount(pInterface, out Count)) ;
                return Count ;
            }
        }

        /// <summary>
        ///   Retrieves the index of theOCR zone that contains the character  (Please refer to the OnlineHelp for the detailed API description)
        /// </summary>
        public int OCRZoneIndex
        {
            [SecuritySafeCritical]
            get
            {
                int Index ;
                Marshal.ThrowExceptionForHR(pGetOCRZoneIndex(pInterface, out Index)) ;
                return Index ;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetOCRZoneIndexDelegate([In] IntPtr  pInterface, out int Index) ;
        [EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetCellNumberDelegate([In] IntPtr  pInterface, out int Number) ;
    }
}
