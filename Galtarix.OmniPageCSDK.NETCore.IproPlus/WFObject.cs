/*
 * Holds a native COM interface pointer, binding its IUnknown slots through its own VTable and
 * taking a reference only when addref is true.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Security;

namespace Galtarix.OmniPageCSDK.IproPlus
{
    public class WFObject : CoClass
    {
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal override VTable VTable => vtable;

        [EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal VTable vtable = new VTable();
        [SecuritySafeCritical]
        internal WFObject(IntPtr ptrinterface, Boolean addref)
        {
            pInterface = ptrinterface;
            // Binds pAddRef, so it must run before the AddRef call below.
            vtable.Initialize(pInterface, false);
            if (addref)
                vtable.pAddRef(pInterface);
        }
    }
}
