/*
 * Wraps a native COM interface for one spell-checking language, exposing its LANGUAGES identifier
 * and the engine it belongs to. The constructor binds two delegates from the function table in
 * slot order. Both members call through the stored interface pointer and throw through
 * Marshal.ThrowExceptionForHR on a failing HRESULT.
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
    /// SpellLanguage class ..............
    /// </summary>
    public class SpellLanguage : CoClass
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
        internal GetEngineDelegate pGetEngine;

        /// <summary>
        /// COM class constructor ....
        /// </summary>
        [SecuritySafeCritical]
        internal SpellLanguage(IntPtr ptrinterface, bool addref)
        {
            pInterface = ptrinterface;
            // The two ReadFunction calls share this position as a by-ref cursor, so ID must be
            // read before Engine to match the native slot order.
            IntPtr pDelegates = vtable.Initialize(pInterface, false);

            // Interface delegates ....
            pGetID = vtable.ReadFunction<GetIDDelegate>(ref pDelegates);
            pGetEngine = vtable.ReadFunction<GetEngineDelegate>(ref pDelegates);

            // Pass true only when the caller does not already own a reference to the pointer.
            if (addref) vtable.pAddRef(pInterface); // addref if needed ...
        }

        [SecuritySafeCritical]
        public void GetEngine(out Engine Engine)
        {
            Marshal.ThrowExceptionForHR(pGetEngine(pInterface, out var ptrEngine));
            // A zero pointer gives null; any other pointer is wrapped with addref false, taking
            // over the reference the native call returned.
            Engine = (ptrEngine == IntPtr.Zero) ? null : new Engine(ptrEngine, false);
        }

        public LANGUAGES ID
        {
            // The identifier is copied straight from the out parameter, so values that LANGUAGES
            // names no member for pass through unchanged.
            [SecuritySafeCritical]get { Marshal.ThrowExceptionForHR(pGetID(pInterface, out var aID)); return aID; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetEngineDelegate([In] IntPtr pInterface, out IntPtr Engine);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetIDDelegate([In] IntPtr pInterface, out LANGUAGES ID);
    }
}
