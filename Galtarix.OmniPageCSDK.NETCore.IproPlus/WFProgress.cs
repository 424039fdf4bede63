/*
 * Wraps a native workflow-progress object and turns its callbacks into three managed events. Two
 * nested Callback classes each build a native vtable whose entries point to managed delegates;
 * native code calls those entries, and the callbacks forward each call to every subscriber of the
 * matching event on the parent. The callback objects reach the parent only through a
 * WeakReference, so they do not keep it alive. Adding or removing a handler calls Advise or
 * Unadvise on the callback object. Dispose and the finalizer both call UnadviseAll on each
 * callback object once and then null the field, so a second pass skips it.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;

namespace Galtarix.OmniPageCSDK.IproPlus
{
    public class WFProgress : CoClass
    {
         #region Handlers

        /// <summary>
        /// Percent is passed to subscribers exactly as the native side reports it, with no scaling
        /// or range check here.
        /// </summary>
        public delegate void ProgressHandler(WFHandler Handler, Int32 Percent);
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal ProgressHandler pProgress;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal IWFProgressEvents pIWFProgressEvents;
        public event ProgressHandler OnProgress
        {
            add
            {
                // The handler is combined into pProgress before Advise, so a callback fired during
                // Advise already sees the new subscriber. Advise is called on every add, not only
                // the first.
                pProgress = pProgress + value;
                pIWFProgressEvents.Advise(this);
            }
            remove
            {
                // Removal follows delegate subtraction rules: removing a handler that was never
                // added leaves pProgress unchanged, yet Unadvise is still called.
                pProgress = pProgress - value;
                pIWFProgressEvents.Unadvise(this);
            }
        }
        public delegate void StepProgressHandler(WFHandler Handler, Int32 StepIndex, Int32 Percent);
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal StepProgressHandler pStepProgress;
        public delegate void StepStateChangedHandler(WFHandler Handler, Int32 StepIndex, WFEXEC_STATE State);
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal StepStateChangedHandler pStepStateChanged;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal IWFStepProgressEvents pIWFStepProgressEvents;
        public event StepProgressHandler OnStepProgress
        {
            add
            {
                pStepProgress = pStepProgress + value;
                pIWFStepProgressEvents.Advise(this);
            }
            remove
            {
                pStepProgress = pStepProgress - value;
                pIWFStepProgressEvents.Unadvise(this);
            }
        }

        /// <summary>
        /// Shares pIWFStepProgressEvents with OnStepProgress, because a single native interface
        /// carries both step callbacks.
        /// </summary>
        public event StepStateChangedHandler OnStepStateChanged
        {
            add
            {
                pStepStateChanged = pStepStateChanged + value;
                pIWFStepProgressEvents.Advise(this);
            }
            remove
            {
                pStepStateChanged = pStepStateChanged - value;
                pIWFStepProgressEvents.Unadvise(this);
            }
        }
        #endregion
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal override VTable VTable => vtable;

        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal VTable vtable = new VTable();
        [SecuritySafeCritical]
        internal WFProgress(IntPtr ptrinterface, Boolean addref)
        {
            pInterface = ptrinterface;
            // Only the base AddRef and Release slots are needed, so the returned slot position is
            // not used.
            vtable.Initialize(pInterface, false);
            if (addref)
                vtable.pAddRef(pInterface);
            // The callback objects receive this wrapper only as a weak reference, so building them
            // here creates no strong cycle back to the parent.
            pIWFProgressEvents     = new IWFProgressEvents(this);
            pIWFStepProgressEvents = new IWFStepProgressEvents(this);
        }
        #region CallBackFunctions
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Guid("0EB3DA6D-2CEA-4170-9C74-4BA546A9EDC6")]
        internal class IWFProgressEvents : Callback
        {
            #region VTables
            /// <summary>
            /// Sequential layout makes this struct match the native vtable: QueryInterface, AddRef
            /// and Release come first, then the Progress slot. Adding or reordering fields would
            /// shift every slot after them.
            /// </summary>
            [StructLayout(LayoutKind.Sequential)]
            internal struct VTABLE : IVTable
            {
                public IntPtr pQueryInterface,pAddRef,pRelease;
                public IntPtr pProgress;
                public void SetQueryInterface(IntPtr ptr) => pQueryInterface = ptr;
                public void SetAddRef(IntPtr ptr) => pAddRef = ptr;
                public void SetRelease(IntPtr ptr) => pRelease = ptr;
            }
            #endregion
            #region Delegates
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal delegate Int32 ProgressDelegate(
                [In]IntPtr pInterface,
                [In]IntPtr Handler,
                [In]Int32 Percent);
            #endregion
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal ProgressDelegate pProgress;

            #region CallBackFunctions
            /// <summary>
            /// Weak so that the native side holding this callback object does not keep the
            /// WFProgress wrapper from being collected.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal WeakReference<WFProgress> pParent;
            internal Int32 Progress(
                [In]IntPtr pInterface,
                [In]IntPtr Handler,
                [In]Int32 Percent)
            {
                WFProgress Object = null;
                // If the parent has been collected, Object stays null and the callback does
                // nothing but return 0.
                pParent.TryGetTarget(out Object);
                if (Object != null && Object.pProgress != null)
                {
                    // Each subscriber is invoked separately so that an exception from one is
                    // caught and the later subscribers still run; no exception crosses back into
                    // native code.
                    Delegate[] Delegates = Object.pProgress.GetInvocationList();
                    foreach (ProgressHandler Delegate in Delegates)
                        if (Delegate != null)
                        {
                            try
                            {
                                // A new WFHandler is built for each subscriber with addref true,
                                // because the native caller keeps ownership of the pointer it
                                // passes in.
                                Delegate(Handler == IntPtr.Zero ? null : new WFHandler(Handler, true), Percent);
                            }
                            catch
                            {
                                // do not crash the DLL because the Client app crashes
                            }
                        }
                }
                // Always reports success to the native caller, whether or not any handler ran or
                // threw.
                return 0;
            }
            #endregion
            [EditorBrowsable(EditorBrowsableState.Never)]
            [SecuritySafeCritical]
            internal IWFProgressEvents(WFProgress parent)
            {
                pParent = new WeakReference<WFProgress>(parent);
            }
            [EditorBrowsable(EditorBrowsableState.Never)]
            [SecuritySafeCritical]
            internal override void CreateInterface()
            {
                var rVTable = new VTABLE();
                // Storing the delegate in a field keeps it reachable; the pointer from
                // GetFunctionPointerForDelegate does not keep the delegate alive, and a collected
                // delegate would leave native code calling a dead pointer.
                pProgress = Progress;
                rVTable.pProgress        = Marshal.GetFunctionPointerForDelegate(pProgress);
                // The base class builds the native interface from rVTable; the Set methods let it
                // fill in the three standard slots.
                CreateInterface<VTABLE>(rVTable);
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Guid("D567AD3B-67A7-4C47-AC6E-E1E900BB5A30")]
        internal class IWFStepProgressEvents : Callback
        {
            #region VTables
            [StructLayout(LayoutKind.Sequential)]
            internal struct VTABLE : IVTable
            {
                public IntPtr pQueryInterface,pAddRef,pRelease;
                public IntPtr pStepProgress;
                /// <summary>
                /// The step-state slot follows the step-progress slot, matching the order in which
                /// CreateInterface below assigns them.
                /// </summary>
                public IntPtr pStepStateChanged;
                public void SetQueryInterface(IntPtr ptr) => pQueryInterface = ptr;
                public void SetAddRef(IntPtr ptr) => pAddRef = ptr;
                public void SetRelease(IntPtr ptr) => pRelease = ptr;
            }
            #endregion
            #region Delegates
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal delegate Int32 StepProgressDelegate(
                [In]IntPtr pInterface,
                [In]IntPtr Handler,
                [In]Int32 StepIndex,
                [In]Int32 Percent);
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal delegate Int32 StepStateChangedDelegate(
                [In]IntPtr pInterface,
                [In]IntPtr Handler,
                [In]Int32 StepIndex,
                [In]WFEXEC_STATE State);
            #endregion
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal StepProgressDelegate pStepProgress;
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal StepStateChangedDelegate pStepStateChanged;

            #region CallBackFunctions
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal WeakReference<WFProgress> pParent;
            internal Int32 StepProgress(
                [In]IntPtr pInterface,
                [In]IntPtr Handler,
                [In]Int32 StepIndex,
                [In]Int32 Percent)
            {
                WFProgress Object = null;
                // Same pattern as Progress: nothing is called once the parent is gone, and 0 is
                // always returned.
                pParent.TryGetTarget(out Object);
                if (Object != null && Object.pStepProgress != null)
                {
                    Delegate[] Delegates = Object.pStepProgress.GetInvocationList();
                    foreach (StepProgressHandler Delegate in Delegates)
                        if (Delegate != null)
                        {
                            try
                            {
                                Delegate(Handler == IntPtr.Zero ? null : new WFHandler(Handler, true), StepIndex, Percent);
                            }
                            catch
                            {
                                // do not crash the DLL because the Client app crashes
                            }
                        }
                }
                return 0;
            }
            internal Int32 StepStateChanged(
                [In]IntPtr pInterface,
                [In]IntPtr Handler,
                [In]Int32 StepIndex,
                [In]WFEXEC_STATE State)
            {
                WFProgress Object = null;
                pParent.TryGetTarget(out Object);
                // Only OnStepStateChanged subscribers are invoked here, even though they share the
                // callback object with OnStepProgress.
                if (Object != null && Object.pStepStateChanged != null)
                {
                    Delegate[] Delegates = Object.pStepStateChanged.GetInvocationList();
                    foreach (StepStateChangedHandler Delegate in Delegates)
                        if (Delegate != null)
                        {
                            try
                            {
                                Delegate(Handler == IntPtr.Zero ? null : new WFHandler(Handler, true), StepIndex, State);
                            }
                            catch
                            {
                                // do not crash the DLL because the Client app crashes
                            }
                        }
                }
                return 0;
            }
            #endregion
            [EditorBrowsable(EditorBrowsableState.Never)]
            [SecuritySafeCritical]
            internal IWFStepProgressEvents(WFProgress parent)
            {
                pParent = new WeakReference<WFProgress>(parent);
            }
            [EditorBrowsable(EditorBrowsableState.Never)]
            [SecuritySafeCritical]
            internal override void CreateInterface()
            {
                var rVTable = new VTABLE();
                pStepProgress = StepProgress;
                rVTable.pStepProgress = Marshal.GetFunctionPointerForDelegate(pStepProgress);
                // Both delegates are held in fields for as long as this object lives, for the same
                // reason as in IWFProgressEvents.
                pStepStateChanged = StepStateChanged;
                rVTable.pStepStateChanged = Marshal.GetFunctionPointerForDelegate(pStepStateChanged);
                CreateInterface<VTABLE>(rVTable);
            }
        }
        #endregion
        [SecuritySafeCritical]
        public override void Dispose()
        {
            // Each field is nulled after UnadviseAll so that a later Dispose or the finalizer does
            // not unadvise again.
            if (pIWFProgressEvents != null)
            {
                pIWFProgressEvents.UnadviseAll(this);
                pIWFProgressEvents = null;
            }
            if (pIWFStepProgressEvents != null)
            {
                pIWFStepProgressEvents.UnadviseAll(this);
                pIWFStepProgressEvents = null;
            }
            // Runs after both callback objects are unadvised, so the base cleanup happens once no
            // native callbacks are registered for this wrapper.
            base.Dispose();
        }
        [SecuritySafeCritical]
        ~WFProgress()
        {
            // Repeats the unadvise steps of Dispose for wrappers that were never disposed; fields
            // Dispose already nulled are skipped. base.Dispose is not called here.
            if (pIWFProgressEvents != null)
            {
                pIWFProgressEvents.UnadviseAll(this);
                pIWFProgressEvents = null;
            }
            if (pIWFStepProgressEvents != null)
            {
                pIWFStepProgressEvents.UnadviseAll(this);
                pIWFStepProgressEvents = null;
            }
        }


    }
}
