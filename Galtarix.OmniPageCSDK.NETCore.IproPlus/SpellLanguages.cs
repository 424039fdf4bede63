/*
 * Wraps the native collection of spell-checking languages, giving a count, indexed access,
 * enumeration and the owning engine. The constructor binds four delegates from the interface's
 * function table in slot order and can add a reference. Each member calls its delegate with the
 * stored interface pointer and throws through Marshal.ThrowExceptionForHR when the HRESULT reports
 * failure. Items come back as SpellLanguage wrappers, either one at a time from GetItem or through
 * an Enumerator<SpellLanguage> built over the native enumerator pointer. A zero pointer returned
 * with a success code becomes null.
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
    /// SpellLanguages ..............
    /// </summary>
    public class SpellLanguages : CoClass, IEnumerable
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

        /// <summary>
        /// Declared ahead of the constructor but bound like the others; its out pointer is handed
        /// to Enumerator&lt;SpellLanguage&gt;.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int Get_NewEnumDelegate([In]IntPtr pInterface, out IntPtr pEnum);

        /// <summary>
        /// COM class constructor ....
        /// </summary>
        [SecuritySafeCritical]
        internal SpellLanguages(IntPtr ptrinterface, bool addref)
        {
            pInterface = ptrinterface;
            // Each ReadFunction call below advances this by-ref cursor, so the order (enumerator,
            // item, count, engine) must stay in step with the native slot order.
            IntPtr pDelegates = vtable.Initialize(pInterface, false);

            // Interface delegates ....
            pGet_NewEnum = vtable.ReadFunction<Get_NewEnumDelegate>(ref pDelegates);
            pGetItem = vtable.ReadFunction<GetItemDelegate>(ref pDelegates);
            pGetCount = vtable.ReadFunction<GetCountDelegate>(ref pDelegates);
            pGetEngine = vtable.ReadFunction<GetEngineDelegate>(ref pDelegates);

            // Callers pass false for pointers already referenced through a native out parameter;
            // true adds a reference owned by this wrapper.
            if (addref) vtable.pAddRef(pInterface); // addref if needed ...
        }

        /// <summary>
        /// Returns an enumerator for the collection
        /// </summary>
        [SecuritySafeCritical]
        public IEnumerator GetEnumerator()
        {
            // A success HRESULT with a zero pointer makes this method return null rather than an
            // enumerator.
            Marshal.ThrowExceptionForHR(pGet_NewEnum(pInterface, out var pEnum));
            return (pEnum == IntPtr.Zero) ? null : new Enumerator<SpellLanguage>(pEnum);
        }

        [SecuritySafeCritical]
        public void GetItem(Int32 Index, out SpellLanguage SpellLanguage)
        {
            // Index reaches the native side unchanged, with no range check here; only the returned
            // HRESULT decides whether an exception is thrown.
            Marshal.ThrowExceptionForHR(pGetItem(pInterface, Index, out var ptrSpellLanguage));
            // The item pointer already carries a reference, so the SpellLanguage wrapper takes it
            // over with addref false; a zero pointer gives null.
            SpellLanguage = (ptrSpellLanguage == IntPtr.Zero) ? null : new SpellLanguage(ptrSpellLanguage, false);
        }

        [SecuritySafeCritical]
        public void GetEngine(out Engine Engine)
        {
            Marshal.ThrowExceptionForHR(pGetEngine(pInterface, out var ptrEngine));
            // Failure throws, a zero pointer gives null, and any other pointer is wrapped without
            // another AddRef.
            Engine = (ptrEngine == IntPtr.Zero) ? null : new Engine(ptrEngine, false);
        }

        /// <summary>
        /// Returns the number of items in the collection.
        /// </summary>
        public Int32 Count
        {
            // The count is fetched from the native side on every read and is never cached, so it
            // reflects the collection at the time of the call.
            [SecuritySafeCritical]get { Marshal.ThrowExceptionForHR(pGetCount(pInterface, out var Count)); return Count; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetEngineDelegate([In] IntPtr pInterface, out IntPtr Engine);
        /// <summary>
        /// Index is passed by value as a 32-bit integer, and the item comes back as a raw interface
        /// pointer for GetItem to wrap.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetItemDelegate([In] IntPtr pInterface, [In] Int32 Index, out IntPtr SpellLanguage);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetCountDelegate([In] IntPtr pInterface, out Int32 Count);
    }
}
