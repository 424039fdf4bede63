/*
 * Wraps a native interface pointer and exposes six read-only values of a removed line: its start
 * and end coordinates, its width and an orientation flag. The constructor stores the pointer and
 * binds one delegate for each native getter, reading them in turn from the interface's function
 * table. Each property calls its delegate with the stored pointer, turns a failing HRESULT into an
 * exception and returns the out value. Nothing is cached, so every property read is a fresh native
 * call.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;

namespace Galtarix.OmniPageCSDK.IproPlus
{
    public class RemovedLine : CoClass
    {
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal VTable vtable = new VTable();

        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal override VTable VTable => vtable;

        /// <summary>
        /// Filled only by the constructor; each delegate takes the interface pointer, writes its
        /// value to the out parameter and returns an HRESULT.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetStartXDelegate pGetStartX;

        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetStartYDelegate pGetStartY;

        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetEndXDelegate pGetEndX;

        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetEndYDelegate pGetEndY;

        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetWidthDelegate pGetWidth;

        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetVerticalDelegate pGetVertical;

        [SecuritySafeCritical]
        internal RemovedLine(IntPtr ptrinterface, bool addref)
        {
            // pInterface is set first because it is the value handed to vtable.Initialize and to
            // every later call.
            pInterface = ptrinterface;
            var pFunction = vtable.Initialize(pInterface, false);
            // pFunction is passed by ref and shared by these six reads, so their order decides
            // which table slot each delegate gets. It must follow the native order StartX, StartY,
            // EndX, EndY, Width, Vertical, not the order in which the properties are declared.
            pGetStartX = vtable.ReadFunction<GetStartXDelegate>(ref pFunction);
            pGetStartY = vtable.ReadFunction<GetStartYDelegate>(ref pFunction);
            pGetEndX = vtable.ReadFunction<GetEndXDelegate>(ref pFunction);
            pGetEndY = vtable.ReadFunction<GetEndYDelegate>(ref pFunction);
            pGetWidth = vtable.ReadFunction<GetWidthDelegate>(ref pFunction);
            pGetVertical = vtable.ReadFunction<GetVerticalDelegate>(ref pFunction);
            // The reference count is raised here only when addref is true; the wrappers that
            // SettingManager builds from out pointers pass false.
            if (addref) vtable.pAddRef(pInterface);
        }

        public int EndX
        {
            [SecuritySafeCritical] get
            {
                // ThrowExceptionForHR throws for a failing HRESULT, so retval is returned only
                // after a successful call.
                Marshal.ThrowExceptionForHR(pGetEndX(pInterface, out var retval));
                return retval;
            }
        }

        public int EndY
        {
            [SecuritySafeCritical] get
            {
                Marshal.ThrowExceptionForHR(pGetEndY(pInterface, out var retval));
                return retval;
            }
        }

        public int StartX
        {
            [SecuritySafeCritical] get
            {
                Marshal.ThrowExceptionForHR(pGetStartX(pInterface, out var retval));
                return retval;
            }
        }

        public int StartY
        {
            [SecuritySafeCritical] get
            {
                Marshal.ThrowExceptionForHR(pGetStartY(pInterface, out var retval));
                return retval;
            }
        }

        public bool Vertical
        {
            [SecuritySafeCritical] get
            {
                Marshal.ThrowExceptionForHR(pGetVertical(pInterface, out var retval));
                // The flag follows the COM VARIANT_BOOL convention, where -1 is true and 0 is
                // false. Only -1 yields true, so any other value, such as 1, reads as false.
                return retval == -1;
            }
        }

        public int Width
        {
            [SecuritySafeCritical] get
            {
                Marshal.ThrowExceptionForHR(pGetWidth(pInterface, out var retval));
                return retval;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetEndXDelegate([In] IntPtr pInterface, out int EndX);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetEndYDelegate([In] IntPtr pInterface, out int EndY);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetStartXDelegate([In] IntPtr pInterface, out int StartX);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetStartYDelegate([In] IntPtr pInterface, out int StartY);

        /// <summary>
        /// Vertical comes back as a 16-bit short, the size of a VARIANT_BOOL, while the other
        /// getters return 32-bit ints.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetVerticalDelegate([In] IntPtr pInterface, out short Vertical);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetWidthDelegate([In] IntPtr pInterface, out int Width);
    }
}
