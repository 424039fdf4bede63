/*
 * Wraps a native COM interface that reports one module's identifier, status code and version,
 * along with the engine it belongs to. The constructor binds four delegates from the function
 * table in slot order. Each property or method calls one of those delegates with the stored
 * interface pointer and converts a failing HRESULT into an exception through
 * Marshal.ThrowExceptionForHR. No value is cached, so every read is a fresh native call.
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
    /// ModuleInfo class ..............
    /// </summary>
    public class ModuleInfo : CoClass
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
        internal GetInitCodeDelegate pGetInitCode;
        [EditorBrowsable(EditorBrowsableState.Never)][DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetVersionDelegate pGetVersion;
        [EditorBrowsable(EditorBrowsableState.Never)][DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetEngineDelegate pGetEngine;

        /// <summary>
        /// COM class constructor ....
        /// </summary>
        [SecuritySafeCritical]
        internal ModuleInfo(IntPtr ptrinterface, bool addref)
        {
            pInterface = ptrinterface;
            // The ReadFunction calls below share this position as a by-ref cursor, so their order
            // (ID, InitCode, Version, Engine) must match the native slot order.
            IntPtr pDelegates = vtable.Initialize(pInterface, false);

            // Interface delegates ....
            pGetID = vtable.ReadFunction<GetIDDelegate>(ref pDelegates);
            pGetInitCode = vtable.ReadFunction<GetInitCodeDelegate>(ref pDelegates);
            pGetVersion = vtable.ReadFunction<GetVersionDelegate>(ref pDelegates);
            pGetEngine = vtable.ReadFunction<GetEngineDelegate>(ref pDelegates);

            // Pass true only when the caller does not already own a reference to the pointer;
            // pointers taken from native out parameters already carry one.
            if (addref) vtable.pAddRef(pInterface); // addref if needed ...
        }

        [SecuritySafeCritical]
        public void GetEngine(out Engine Engine)
        {
            Marshal.ThrowExceptionForHR(pGetEngine(pInterface, out var ptrEngine));
            // A zero pointer with a success HRESULT gives null; any other pointer is wrapped with
            // addref false, taking over the reference already returned.
            Engine = (ptrEngine == IntPtr.Zero) ? null : new Engine(ptrEngine, false);
        }

        public KRECMODULES ID
        {
            // ID, InitCode and Version are copied straight from out parameters, so enum values
            // that have no named member pass through unchanged.
            [SecuritySafeCritical]get { Marshal.ThrowExceptionForHR(pGetID(pInterface, out var aID)); return aID; }
        }

        public MODULESTATUS InitCode
        {
            [SecuritySafeCritical]get { Marshal.ThrowExceptionForHR(pGetInitCode(pInterface, out var aInitCode)); return aInitCode; }
        }

        public Int32 Version
        {
            // Version is the raw 32-bit integer the native side writes, with no decoding done
            // here.
            [SecuritySafeCritical]get { Marshal.ThrowExceptionForHR(pGetVersion(pInterface, out var aVersion)); return aVersion; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetEngineDelegate([In] IntPtr pInterface, out IntPtr Engine);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetIDDelegate([In] IntPtr pInterface, out KRECMODULES ID);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetInitCodeDelegate([In] IntPtr pInterface, out MODULESTATUS InitCode);
        /// <summary>
        /// Each delegate returns the HRESULT as int and takes the interface pointer as its first
        /// argument.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetVersionDelegate([In] IntPtr pInterface, out Int32 Version);
    }
}
