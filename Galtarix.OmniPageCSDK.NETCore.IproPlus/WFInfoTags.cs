/*
 * Wraps a native collection of info tags and exposes its count, indexed lookup and enumeration.
 * The constructor binds three native slots in order. GetEnumerator hands the native enumerator
 * pointer to Enumerator<WFInfoTag>, and GetItem wraps each returned pointer in a WFInfoTag, which
 * compares by unique ID. Every call checks its HRESULT through Marshal.ThrowExceptionForHR.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;

namespace Galtarix.OmniPageCSDK.IproPlus
{
    public class WFInfoTags : CoClass, IEnumerable
    {
        [EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Get_NewEnumDelegate pGet_NewEnum;
        [EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetItemDelegate pGetItem;
        [EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetCountDelegate pGetCount;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal override VTable VTable => vtable;

        [EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal VTable vtable = new VTable();
        [SecuritySafeCritical]
        internal WFInfoTags(IntPtr ptrinterface, Boolean addref)
        {
            pInterface = ptrinterface;
            // The three ReadFunction calls advance pVTable by ref, so their order must follow the
            // native slot order: enumerator, item, count.
            var pVTable = vtable.Initialize(pInterface, false);
            pGet_NewEnum = vtable.ReadFunction<Get_NewEnumDelegate>(ref pVTable);
            pGetItem     = vtable.ReadFunction<GetItemDelegate>(ref pVTable);
            pGetCount    = vtable.ReadFunction<GetCountDelegate>(ref pVTable);
            if (addref)
                vtable.pAddRef(pInterface);
        }

        #region Methods
        [SecuritySafeCritical]
        public IEnumerator GetEnumerator()
        {
            IntPtr pEnum;
            Marshal.ThrowExceptionForHR(pGet_NewEnum(pInterface, out pEnum));
            // With a success HRESULT but a zero pointer, this returns null rather than an empty
            // enumerator.
            if (pEnum != IntPtr.Zero)
                return new Enumerator<WFInfoTag>(pEnum);
            return null;
        }

        [SecuritySafeCritical]
        public void GetItem(Int32 Index, [Out]out WFInfoTag WFInfoTag)
        {
            IntPtr pResult;
            // Index is passed through unchanged; any range rule is enforced by the native side,
            // and a failing HRESULT for a bad index is thrown as an exception.
            Marshal.ThrowExceptionForHR(pGetItem(pInterface, Index, out pResult));
            // The out pointer already holds a reference, so the WFInfoTag is built with addref
            // false.
            WFInfoTag = pResult == IntPtr.Zero ? null : new WFInfoTag(pResult, false);
        }
        #endregion
        #region Properties

        public Int32 Count
        {
            [SecuritySafeCritical]
            get
            {
                // Each read queries the native collection again, so the value reflects its current
                // size.
                Int32 Count;
                Marshal.ThrowExceptionForHR(pGetCount(pInterface, out Count));
                return Count;
            }
        }

        #endregion

        #region Delegates
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate Int32 GetCountDelegate(
            [In]IntPtr pInterface,
            out Int32 Count);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate Int32 GetItemDelegate(
            [In]IntPtr pInterface,
            [In]Int32 Index,
            out IntPtr WFInfoTag);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate Int32 Get_NewEnumDelegate(
            [In]IntPtr pInterface,
            out IntPtr pEnum);
        #endregion
    }
}
