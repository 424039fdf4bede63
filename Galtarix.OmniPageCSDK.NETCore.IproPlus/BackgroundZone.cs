/*
 * Wraps a native zone object, described as a non-pure-white background area, and exposes it to
 * managed code through delegates bound to the entries of its native function table. The
 * constructor reads that table once, in slot order, into the delegate fields. Every later method
 * or property passes the stored interface pointer to one of those delegates, and
 * Marshal.ThrowExceptionForHR turns a failing HRESULT into an exception. Nothing is cached, and
 * Equals and GetHashCode both key on the native UniqueID.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.ComponentModel;
using System.Diagnostics;

namespace Galtarix.OmniPageCSDK.IproPlus
{
    /// <summary>
    /// Access information about special background zone containing non-pure white background. Zone rectangles describe non-pure white background zones that cannot be removed.
    /// </summary>
    public class BackgroundZone : CoClass
    {
        /// <summary>
        /// These delegate fields hold the native functions that the constructor reads from the
        /// function table. They stay null until the constructor has run, and each wrapper method or
        /// property calls exactly one of them.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetEngineDelegate pGetEngine;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetDocumentDelegate pGetDocument;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetTypeDelegate pGetType;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetBoundingRectDelegate pGetBoundingRect;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetRectCountDelegate pGetRectCount;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetPointCountDelegate pGetPointCount;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal RectDelegate pRect;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal PointDelegate pPoint;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetUniqueIDDelegate pGetUniqueID;

        /// <summary>
        /// Per-instance table reader: the constructor steps through its slots, and it also supplies
        /// pAddRef.
        /// </summary>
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
        internal BackgroundZone(IntPtr ptrinterface, bool addref)
        {
            pInterface = ptrinterface;
            // Initialize yields the starting position in current, and each ReadFunction call below
            // advances it through the ref parameter.
            var current = vtable.Initialize(pInterface, false);

            // These reads must stay in this order, which follows the native slot order, not the
            // alphabetical order of the delegate declarations below. Swapping two lines would bind
            // a field to the wrong native entry with the wrong signature.
            pGetEngine = vtable.ReadFunction<GetEngineDelegate>(ref current);
            pGetDocument = vtable.ReadFunction<GetDocumentDelegate>(ref current);
            pGetType = vtable.ReadFunction<GetTypeDelegate>(ref current);
            pGetBoundingRect = vtable.ReadFunction<GetBoundingRectDelegate>(ref current);
            pGetRectCount = vtable.ReadFunction<GetRectCountDelegate>(ref current);
            pGetPointCount = vtable.ReadFunction<GetPointCountDelegate>(ref current);
            pRect = vtable.ReadFunction<RectDelegate>(ref current);
            pPoint = vtable.ReadFunction<PointDelegate>(ref current);
            pGetUniqueID = vtable.ReadFunction<GetUniqueIDDelegate>(ref current);

            // When addref is true, the wrapper takes its own reference on the native object.
            // GetEngine and GetDocument pass false because, under COM rules, a pointer returned
            // through an out parameter already carries a reference for the receiver.
            if (addref)
            {
                var err = vtable.pAddRef(pInterface);
            }

        }

        // ############## METHODS ##############

        [SecuritySafeCritical]
        public void GetEngine(out Engine Engine)
        {
            IntPtr piOut;
            var err = pGetEngine(pInterface, out piOut);
            Marshal.ThrowExceptionForHR(err);
            // A zero pointer yields null. A non-zero one is wrapped with addref false, so the new
            // Engine holds the reference handed out by the native call.
            Engine = (piOut == IntPtr.Zero) ? null : new Engine(piOut, false);
        }

        [SecuritySafeCritical]
        public void GetDocument(out Document Document)
        {
            IntPtr piOut;
            var err = pGetDocument(pInterface, out piOut);
            Marshal.ThrowExceptionForHR(err);
            // Same null and reference handling as GetEngine.
            Document = (piOut == IntPtr.Zero) ? null : new Document(piOut, false);
        }

        [SecuritySafeCritical]
        public IPRORECT Rect(int Index)
        {
            IPRORECT rcOut;
            // Index is passed to native code with no managed range check. Any failing HRESULT the
            // native side returns for it surfaces on the next line as an exception.
            var err = pRect(pInterface, Index, out rcOut);
            Marshal.ThrowExceptionForHR(err);
            return rcOut;
        }

        [SecuritySafeCritical]
        public IPROPOINT Point(int Index)
        {
            IPROPOINT ptOut;
            // Same pattern as Rect: Index is unchecked and a failing HRESULT becomes an exception.
            var err = pPoint(pInterface, Index, out ptOut);
            Marshal.ThrowExceptionForHR(err);
            return ptOut;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetBoundingRectDelegate([In]IntPtr pInterface, out IPRORECT BoundingRect);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetDocumentDelegate([In]IntPtr pInterface, out IntPtr Document);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetEngineDelegate([In]IntPtr pInterface, out IntPtr Engine);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetPointCountDelegate([In]IntPtr pInterface, out int PointCount);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetRectCountDelegate([In]IntPtr pInterface, out int RectCount);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetTypeDelegate([In]IntPtr pInterface, out ZONETYPE Type);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetUniqueIDDelegate([In]IntPtr pInterface, out int UniqueID);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int PointDelegate([In]IntPtr pInterface, [In]int Index, out IPROPOINT Point);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int RectDelegate([In]IntPtr pInterface, [In]int Index, out IPRORECT Rect);

        // ############## end ##############


        // ############## PROPERTIES ##############

        [SecuritySafeCritical]
        public override bool Equals(object obj)
        {
            // Identity is the native UniqueID, not the interface pointer. Two wrappers around
            // different pointers compare equal when their IDs match, and a null or
            // non-BackgroundZone argument gives false. Both sides read UniqueID from native code,
            // so either read can throw.
            var ab = obj as BackgroundZone;

            if (ab == null)
            {
                return false;
            }
            if (ab.UniqueID != UniqueID)
            {
                return false;
            }
            return true;
        }

        [SecuritySafeCritical]
        public override int GetHashCode()
        {
            // Returns the same UniqueID that Equals compares, so equal zones hash alike.
            return this.UniqueID;
        }

        public IPRORECT BoundingRect
        {
            [SecuritySafeCritical]
            get
            {
                IPRORECT p0;
                // Like every property here, this reads from the native object on each access, so
                // repeated reads each cost a native call and reflect the current native state.
                var err = pGetBoundingRect(pInterface, out p0);
                Marshal.ThrowExceptionForHR(err);
                return p0;
            }
        }

        public int PointCount
        {
            [SecuritySafeCritical]
            get
            {
                int p0;
                var err = pGetPointCount(pInterface, out p0);
                Marshal.ThrowExceptionForHR(err);
                return p0;
            }
        }

        public int RectCount
        {
            [SecuritySafeCritical]
            get
            {
                int p0;
                var err = pGetRectCount(pInterface, out p0);
                Marshal.ThrowExceptionForHR(err);
                return p0;
            }
        }

        public ZONETYPE Type
        {
            [SecuritySafeCritical]
            get
            {
                ZONETYPE p0;
                var err = pGetType(pInterface, out p0);
                Marshal.ThrowExceptionForHR(err);
                return p0;
            }
        }

        public int UniqueID
        {
            [SecuritySafeCritical]
            get
            {
                int p0;
                // Equals and GetHashCode depend on this value, so a failing HRESULT here makes
                // those overrides throw too.
                var err = pGetUniqueID(pInterface, out p0);
                Marshal.ThrowExceptionForHR(err);
                return p0;
            }
        }

        // ############## end ##############
    }
}
