/*
 * Wraps a native document object: its properties call native getter and setter pointers and turn
 * failing HRESULTs into exceptions, and two nested callback classes let native code call managed
 * methods through vtables built in code. Subscribing to a public event adds the handler to a
 * multicast field on Document and calls Advise on the matching callback object. Native code then
 * calls into IDocumentEvents or IDocumentCheckEvents, which find the Document through a weak
 * reference and invoke each subscriber in turn. Dispose and the finalizer call UnadviseAll on both
 * callback objects and clear them, and Dispose then hands off to the base class.
 */
using System;
using Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers;
using System.ComponentModel;
using System.Security;
using System.Runtime.InteropServices;

#pragma warning disable IDE1006 // Naming Styles
#pragma warning disable CA1401 // P/Invokes should not be visible
#pragma warning disable CA1060 // Move pinvokes to native methods class

namespace Galtarix.OmniPageCSDK.IproPlus
{
    public partial class Document : CoClass
    {

        /// <summary>
        /// Every property here follows one pattern: the native accessor writes its result through
        /// an out parameter and returns an HRESULT, which Marshal.ThrowExceptionForHR checks before
        /// the value is used.
        /// </summary>
        public LANGUAGES SpellLanguage
        {
            [SecuritySafeCritical]
            get
            {
                LANGUAGES pRetVal;
                // ThrowExceptionForHR throws only for failure codes (negative values) and returns
                // for zero or positive ones, so a success code other than S_OK still returns
                // pRetVal normally.
                Marshal.ThrowExceptionForHR(pGetSpellLanguage(pInterface, out pRetVal));
                return pRetVal;
            }
            [SecuritySafeCritical]
            set
            {
                // No managed validation is done on the value; a value the native setter rejects is
                // reported only through its HRESULT, which becomes an exception here.
                Marshal.ThrowExceptionForHR(pSetSpellLanguage(pInterface, value));
            }
        }

        public string Title
        {
            [SecuritySafeCritical]
            get
            {
                string pRetVal;
                Marshal.ThrowExceptionForHR(pGetTitle(pInterface, out pRetVal));
                return pRetVal;
            }
            [SecuritySafeCritical]
            set
            {
                Marshal.ThrowExceptionForHR(pSetTitle(pInterface, value));
            }
        }

        public RMTRADEOFF TradeOff
        {
            [SecuritySafeCritical]
            get
            {
                RMTRADEOFF pRetVal;
                Marshal.ThrowExceptionForHR(pGetTradeOff(pInterface, out pRetVal));
                return pRetVal;
            }
            [SecuritySafeCritical]
            set
            {
                Marshal.ThrowExceptionForHR(pSetTradeOff(pInterface, value));
            }
        }

        public LANGUAGES UILang
        {
            [SecuritySafeCritical]
            get
            {
                LANGUAGES pRetVal;
                Marshal.ThrowExceptionForHR(pGetUILang(pInterface, out pRetVal));
                return pRetVal;
            }
            [SecuritySafeCritical]
            set
            {
                Marshal.ThrowExceptionForHR(pSetUILang(pInterface, value));
            }
        }

        /// <summary>
        /// Read-only here. The callback methods below receive a separate UniqueID argument from
        /// native code, alongside the document pointer.
        /// </summary>
        public int UniqueID
        {
            [SecuritySafeCritical]
            get
            {
                int pRetVal;
                Marshal.ThrowExceptionForHR(pGetUniqueID(pInterface, out pRetVal));
                return pRetVal;
            }
        }

        /// <summary>
        /// The handle is passed through as a raw IntPtr, and nothing in this wrapper releases it.
        /// </summary>
        public IntPtr WindowHandle
        {
            [SecuritySafeCritical]
            get
            {
                IntPtr pRetVal;
                Marshal.ThrowExceptionForHR(pGetWindowHandle(pInterface, out pRetVal));
                return pRetVal;
            }
            [SecuritySafeCritical]
            set
            {
                Marshal.ThrowExceptionForHR(pSetWindowHandle(pInterface, value));
            }
        }

        /// <summary>
        /// Read-only, with no setter exposed.
        /// </summary>
        public string WorkingFileName
        {
            [SecuritySafeCritical]
            get
            {
                string pRetVal;
                Marshal.ThrowExceptionForHR(pGetWorkingFileName(pInterface, out pRetVal));
                return pRetVal;
            }
        }

        /// <summary>
        /// The raw int is passed through both ways with no managed interpretation of its value.
        /// </summary>
        public int ZoningFlags
        {
            [SecuritySafeCritical]
            get
            {
                int pRetVal;
                Marshal.ThrowExceptionForHR(pGetZoningFlags(pInterface, out pRetVal));
                return pRetVal;
            }
            [SecuritySafeCritical]
            set
            {
                Marshal.ThrowExceptionForHR(pSetZoningFlags(pInterface, value));
            }
        }

        /// <summary>
        /// UnadviseAll runs while the base object is still alive, because base.Dispose comes last.
        /// Nulling each field makes a second Dispose, or the finalizer running later, skip the
        /// unhooking.
        /// </summary>
        [SecuritySafeCritical]
        public override void Dispose()
        {
            if (this.pIDocumentEvents != null)
            {
                this.pIDocumentEvents.UnadviseAll(this);
                this.pIDocumentEvents = null;
            }
            if (this.pIDocumentCheckEvents != null)
            {
                this.pIDocumentCheckEvents.UnadviseAll(this);
                this.pIDocumentCheckEvents = null;
            }
            base.Dispose();
        }

        /// <summary>
        /// Repeats the unhooking from Dispose but does not call base.Dispose. It runs on the
        /// finalizer thread, so anything UnadviseAll touches must tolerate being called from there.
        /// The null checks make it a no-op after Dispose.
        /// </summary>
        [SecuritySafeCritical]
        ~Document()
        {
            if (this.pIDocumentEvents != null)
            {
                this.pIDocumentEvents.UnadviseAll(this);
                this.pIDocumentEvents = null;
            }
            if (this.pIDocumentCheckEvents != null)
            {
                this.pIDocumentCheckEvents.UnadviseAll(this);
                this.pIDocumentCheckEvents = null;
            }
        }

        /// <summary>
        /// Managed implementation of a native callback interface identified by this Guid. Each
        /// instance holds only a weak reference to its Document, so native code holding the
        /// callback does not by itself keep the Document alive.
        /// </summary>
        [Guid("2B115926-1E3D-43CD-9C9B-2113963D01C7"), EditorBrowsable(EditorBrowsableState.Never)]
        internal class IDocumentEvents : Callback
        {

            /// <summary>
            /// This and the following delegate fields keep the delegates whose function pointers go
            /// into the vtable reachable, so the garbage collector cannot reclaim them while native
            /// code may still call the pointers. The callback methods read subscribers from the
            /// Document's own same-named fields, not from these.
            /// </summary>
            internal IDocumentEvents.DocumentLoadedDelegate pDocumentLoaded;

            internal IDocumentEvents.DocumentSavedDelegate pDocumentSaved;

            internal IDocumentEvents.DocumentClosedDelegate pDocumentClosed;

            internal IDocumentEvents.ThumbnailsChangedDelegate pThumbnailsChanged;

            internal IDocumentEvents.StatisticsChangedDelegate pStatisticsChanged;

            internal IDocumentEvents.TitleChangedDelegate pTitleChanged;

            internal IDocumentEvents.ZoningSettingsChangedDelegate pZoningSettingsChanged;

            internal IDocumentEvents.CanContinueDelegate pCanContinue;

            /// <summary>
            /// trackResurrection is false, so the target stops being available as soon as the
            /// Document becomes unreachable, even before its finalizer runs.
            /// </summary>
            internal WeakReference<Document> pParent;

            /// <summary>
            /// All eight event methods share this shape: resolve the Document, walk its subscriber
            /// list one delegate at a time, and return 0 (S_OK) to native code whatever happens.
            /// </summary>
            internal Int32 DocumentLoaded([In] IntPtr pInterface, [In] IntPtr Document, [In] Int32 UniqueID)
            {
                Document __target = null;
                // If the Document was already collected, TryGetTarget leaves __target null and the
                // event is dropped without error.
                pParent.TryGetTarget(out __target);
                if (__target != null)
                {
                    if (__target.pDocumentLoaded != null)
                    {
                        // Invoking the delegates one at a time, instead of calling the multicast
                        // delegate once, lets a throwing handler be isolated so later handlers
                        // still run. The invocation list is a snapshot, so handlers added or
                        // removed during dispatch affect only the next event.
                        foreach (DocumentLoadedHandler d in __target.pDocumentLoaded.GetInvocationList())
                        {
                            if (d != null)
                            {
                                // The empty catch keeps managed exceptions from propagating into
                                // the native caller. The failure is discarded, and the native side
                                // still sees success.
                                try
                                {
                                    // A fresh Document wrapper is built for each handler from the
                                    // pointer native code passed, and a zero pointer becomes null.
                                    // Two handlers of the same event therefore never share a
                                    // wrapper instance.
                                    d((Document == IntPtr.Zero) ? null : (new Document(Document, true)), UniqueID);
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }

                // Always S_OK, so a handler failure is never reported to native code.
                return 0;
            }


            internal Int32 DocumentSaved([In] IntPtr pInterface, [In] IntPtr Document, [In] Int32 UniqueID)
            {
                Document __target = null;
                pParent.TryGetTarget(out __target);
                if (__target != null)
                {
                    if (__target.pDocumentSaved != null)
                    {
                        foreach (DocumentSavedHandler d in __target.pDocumentSaved.GetInvocationList())
                        {
                            if (d != null)
                            {
                                try
                                {
                                    d((Document == IntPtr.Zero) ? null : (new Document(Document, true)), UniqueID);
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }

                return 0;
            }


            internal Int32 DocumentClosed([In] IntPtr pInterface, [In] IntPtr Document, [In] Int32 UniqueID)
            {
                Document __target = null;
                pParent.TryGetTarget(out __target);
                if (__target != null)
                {
                    if (__target.pDocumentClosed != null)
                    {
                        foreach (DocumentClosedHandler d in __target.pDocumentClosed.GetInvocationList())
                        {
                            if (d != null)
                            {
                                try
                                {
                                    d((Document == IntPtr.Zero) ? null : (new Document(Document, true)), UniqueID);
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }

                return 0;
            }


            /// <summary>
            /// Width, Height and BackColor reach handlers unchanged. BackColor is marked as an
            /// OLE_COLOR and is handed over as a raw UInt32.
            /// </summary>
            internal Int32 ThumbnailsChanged([In] IntPtr pInterface, [In] IntPtr Document, [In] Int32 UniqueID, [In] Int32 Width, [In] Int32 Height, [In, ComAliasName("stdole.OLE_COLOR")] UInt32 BackColor)
            {
                Document __target = null;
                pParent.TryGetTarget(out __target);
                if (__target != null)
                {
                    if (__target.pThumbnailsChanged != null)
                    {
                        foreach (ThumbnailsChangedHandler d in __target.pThumbnailsChanged.GetInvocationList())
                        {
                            if (d != null)
                            {
                                try
                                {
                                    d((Document == IntPtr.Zero) ? null : (new Document(Document, true)), UniqueID, Width, Height, BackColor);
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }

                return 0;
            }


            internal Int32 StatisticsChanged([In] IntPtr pInterface, [In] IntPtr Document, [In] Int32 UniqueID)
            {
                Document __target = null;
                pParent.TryGetTarget(out __target);
                if (__target != null)
                {
                    if (__target.pStatisticsChanged != null)
                    {
                        foreach (StatisticsChangedHandler d in __target.pStatisticsChanged.GetInvocationList())
                        {
                            if (d != null)
                            {
                                try
                                {
                                    d((Document == IntPtr.Zero) ? null : (new Document(Document, true)), UniqueID);
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }

                return 0;
            }


            /// <summary>
            /// Title arrives as a BSTR and is converted by NativeBstrMarshaler before the body
            /// runs, so every handler receives the same managed string.
            /// </summary>
            internal Int32 TitleChanged([In] IntPtr pInterface, [In] IntPtr Document, [In] Int32 UniqueID, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeBstrMarshaler))] string Title)
            {
                Document __target = null;
                pParent.TryGetTarget(out __target);
                if (__target != null)
                {
                    if (__target.pTitleChanged != null)
                    {
                        foreach (TitleChangedHandler d in __target.pTitleChanged.GetInvocationList())
                        {
                            if (d != null)
                            {
                                try
                                {
                                    d((Document == IntPtr.Zero) ? null : (new Document(Document, true)), UniqueID, Title);
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }

                return 0;
            }


            internal Int32 ZoningSettingsChanged([In] IntPtr pInterface, [In] IntPtr Document, [In] Int32 UniqueID)
            {
                Document __target = null;
                pParent.TryGetTarget(out __target);
                if (__target != null)
                {
                    if (__target.pZoningSettingsChanged != null)
                    {
                        foreach (ZoningSettingsChangedHandler d in __target.pZoningSettingsChanged.GetInvocationList())
                        {
                            if (d != null)
                            {
                                try
                                {
                                    d((Document == IntPtr.Zero) ? null : (new Document(Document, true)), UniqueID);
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }

                return 0;
            }


            /// <summary>
            /// CanContinue is an Int16 where -1 means true and anything else false. It is converted
            /// for each handler and written back after it, so handlers form a chain. For example,
            /// native sends -1, handler A sets false so CanContinue becomes 0, and handler B then
            /// starts from false and can set it back to true.
            /// </summary>
            internal Int32 CanContinue([In] IntPtr pInterface, [In] IntPtr Document, [In] Int32 UniqueID, [In, Out] ref Int16 CanContinue)
            {
                Document __target = null;
                pParent.TryGetTarget(out __target);
                if (__target != null)
                {
                    if (__target.pCanContinue != null)
                    {
                        foreach (CanContinueHandler d in __target.pCanContinue.GetInvocationList())
                        {
                            if (d != null)
                            {
                                try
                                {
                                    // Only exactly -1 reads as true; any other value, such as 1,
                                    // reads as false.
                                    Boolean CanContinueVal = (CanContinue == -1) ? true : false;
                                    d((Document == IntPtr.Zero) ? null : (new Document(Document, true)), UniqueID, ref CanContinueVal);
                                    // The write-back sits inside the try, so if a handler throws,
                                    // the value left by the previous handler (or sent by native
                                    // code) stands.
                                    CanContinue = (short)(CanContinueVal ? -1 : 0);
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }

                return 0;
            }


            /// <summary>
            /// Stores only a weak link to the parent. The vtable is not built here; that happens in
            /// CreateInterface.
            /// </summary>
            [SecuritySafeCritical]
            internal IDocumentEvents(Document parent)
            {
                this.pParent = new WeakReference<Document>(parent, false);
            }


            /// <summary>
            /// Each managed callback method is wrapped in a delegate, stored in a field to keep it
            /// reachable, and converted to a native function pointer. Slot order in VTABLE must
            /// match the native interface, because native code calls the methods by position.
            /// </summary>
            [SecuritySafeCritical]
            internal override void CreateInterface()
            {
                IDocumentEvents.VTABLE vTABLE = new IDocumentEvents.VTABLE();
                this.pDocumentLoaded = new IDocumentEvents.DocumentLoadedDelegate(this.DocumentLoaded);
                vTABLE.pDocumentLoaded = Marshal.GetFunctionPointerForDelegate<IDocumentEvents.DocumentLoadedDelegate>(this.pDocumentLoaded);
                this.pDocumentSaved = new IDocumentEvents.DocumentSavedDelegate(this.DocumentSaved);
                vTABLE.pDocumentSaved = Marshal.GetFunctionPointerForDelegate<IDocumentEvents.DocumentSavedDelegate>(this.pDocumentSaved);
                this.pDocumentClosed = new IDocumentEvents.DocumentClosedDelegate(this.DocumentClosed);
                vTABLE.pDocumentClosed = Marshal.GetFunctionPointerForDelegate<IDocumentEvents.DocumentClosedDelegate>(this.pDocumentClosed);
                this.pThumbnailsChanged = new IDocumentEvents.ThumbnailsChangedDelegate(this.ThumbnailsChanged);
                vTABLE.pThumbnailsChanged = Marshal.GetFunctionPointerForDelegate<IDocumentEvents.ThumbnailsChangedDelegate>(this.pThumbnailsChanged);
                this.pStatisticsChanged = new IDocumentEvents.StatisticsChangedDelegate(this.StatisticsChanged);
                vTABLE.pStatisticsChanged = Marshal.GetFunctionPointerForDelegate<IDocumentEvents.StatisticsChangedDelegate>(this.pStatisticsChanged);
                this.pTitleChanged = new IDocumentEvents.TitleChangedDelegate(this.TitleChanged);
                vTABLE.pTitleChanged = Marshal.GetFunctionPointerForDelegate<IDocumentEvents.TitleChangedDelegate>(this.pTitleChanged);
                this.pZoningSettingsChanged = new IDocumentEvents.ZoningSettingsChangedDelegate(this.ZoningSettingsChanged);
                vTABLE.pZoningSettingsChanged = Marshal.GetFunctionPointerForDelegate<IDocumentEvents.ZoningSettingsChangedDelegate>(this.pZoningSettingsChanged);
                this.pCanContinue = new IDocumentEvents.CanContinueDelegate(this.CanContinue);
                vTABLE.pCanContinue = Marshal.GetFunctionPointerForDelegate<IDocumentEvents.CanContinueDelegate>(this.pCanContinue);
                // Hands the filled struct to the generic base method. The struct implements
                // Callback.IVTable, whose setters fill the three IUnknown slots that are not set
                // above.
                this.CreateInterface<IDocumentEvents.VTABLE>(vTABLE);
            }


            /// <summary>
            /// Each delegate mirrors one native method: the first argument is the interface pointer
            /// the call came through, and the Int32 result is the HRESULT returned to the caller.
            /// </summary>
            internal delegate Int32 DocumentLoadedDelegate([In] IntPtr pInterface, [In] IntPtr Document, [In] Int32 UniqueID);


            internal delegate Int32 DocumentSavedDelegate([In] IntPtr pInterface, [In] IntPtr Document, [In] Int32 UniqueID);


            internal delegate Int32 DocumentClosedDelegate([In] IntPtr pInterface, [In] IntPtr Document, [In] Int32 UniqueID);


            internal delegate Int32 ThumbnailsChangedDelegate([In] IntPtr pInterface, [In] IntPtr Document, [In] Int32 UniqueID, [In] Int32 Width, [In] Int32 Height, [In, ComAliasName("stdole.OLE_COLOR")] UInt32 BackColor);


            internal delegate Int32 StatisticsChangedDelegate([In] IntPtr pInterface, [In] IntPtr Document, [In] Int32 UniqueID);


            internal delegate Int32 TitleChangedDelegate([In] IntPtr pInterface, [In] IntPtr Document, [In] Int32 UniqueID, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeBstrMarshaler))] String Title);


            internal delegate Int32 ZoningSettingsChangedDelegate([In] IntPtr pInterface, [In] IntPtr Document, [In] Int32 UniqueID);


            /// <summary>
            /// The ref Int16 is an in/out slot, so the native caller sees the value left after the
            /// last handler has run.
            /// </summary>
            internal delegate Int32 CanContinueDelegate([In] IntPtr pInterface, [In] IntPtr Document, [In] Int32 UniqueID, [In, Out] ref Int16 CanContinue);


            /// <summary>
            /// The struct's sequential field order is the vtable: the three IUnknown pointers
            /// first, then the interface methods in declaration order. Reordering or inserting a
            /// field shifts every later slot and makes native code call the wrong method.
            /// </summary>
            internal struct VTABLE : Callback.IVTable
            {

                public IntPtr pQueryInterface;

                public IntPtr pAddRef;

                public IntPtr pRelease;

                public IntPtr pDocumentLoaded;

                public IntPtr pDocumentSaved;

                public IntPtr pDocumentClosed;

                public IntPtr pThumbnailsChanged;

                public IntPtr pStatisticsChanged;

                public IntPtr pTitleChanged;

                public IntPtr pZoningSettingsChanged;

                public IntPtr pCanContinue;

                /// <summary>
                /// These setters for the IUnknown slots are exposed through Callback.IVTable, so
                /// code holding the struct as that interface can fill them.
                /// </summary>
                public void SetQueryInterface(IntPtr ptr)
                {
                    this.pQueryInterface = ptr;
                }


                public void SetAddRef(IntPtr ptr)
                {
                    this.pAddRef = ptr;
                }


                public void SetRelease(IntPtr ptr)
                {
                    this.pRelease = ptr;
                }
            }
        }

        /// <summary>
        /// The handler joins the Document's multicast field, and Advise is called once per add.
        /// Remove mirrors this with one Unadvise per remove, including when the handler was never
        /// added and -= left the list unchanged.
        /// </summary>
        public event DocumentLoadedHandler OnDocumentLoaded
        {
            add
            {
                this.pDocumentLoaded += value;
                // Advise is called after the handler is stored, so a callback arriving right after
                // advising already finds it in the list.
                this.pIDocumentEvents.Advise(this);
            }


            remove
            {
                this.pDocumentLoaded -= value;
                this.pIDocumentEvents.Unadvise(this);
            }
        }

        public event DocumentSavedHandler OnDocumentSaved
        {
            add
            {
                this.pDocumentSaved += value;
                this.pIDocumentEvents.Advise(this);
            }


            remove
            {
                this.pDocumentSaved -= value;
                this.pIDocumentEvents.Unadvise(this);
            }
        }

        public event DocumentClosedHandler OnDocumentClosed
        {
            add
            {
                this.pDocumentClosed += value;
                this.pIDocumentEvents.Advise(this);
            }


            remove
            {
                this.pDocumentClosed -= value;
                this.pIDocumentEvents.Unadvise(this);
            }
        }

        public event ThumbnailsChangedHandler OnThumbnailsChanged
        {
            add
            {
                this.pThumbnailsChanged += value;
                this.pIDocumentEvents.Advise(this);
            }


            remove
            {
                this.pThumbnailsChanged -= value;
                this.pIDocumentEvents.Unadvise(this);
            }
        }

        public event StatisticsChangedHandler OnStatisticsChanged
        {
            add
            {
                this.pStatisticsChanged += value;
                this.pIDocumentEvents.Advise(this);
            }


            remove
            {
                this.pStatisticsChanged -= value;
                this.pIDocumentEvents.Unadvise(this);
            }
        }

        public event TitleChangedHandler OnTitleChanged
        {
            add
            {
                this.pTitleChanged += value;
                this.pIDocumentEvents.Advise(this);
            }


            remove
            {
                this.pTitleChanged -= value;
                this.pIDocumentEvents.Unadvise(this);
            }
        }

        public event ZoningSettingsChangedHandler OnZoningSettingsChanged
        {
            add
            {
                this.pZoningSettingsChanged += value;
                this.pIDocumentEvents.Advise(this);
            }


            remove
            {
                this.pZoningSettingsChanged -= value;
                this.pIDocumentEvents.Unadvise(this);
            }
        }

        /// <summary>
        /// Subscribers take part in the chain described at CanContinue: each one can read and
        /// overwrite the running decision.
        /// </summary>
        public event CanContinueHandler OnCanContinue
        {
            add
            {
                this.pCanContinue += value;
                this.pIDocumentEvents.Advise(this);
            }


            remove
            {
                this.pCanContinue -= value;
                this.pIDocumentEvents.Unadvise(this);
            }
        }

        /// <summary>
        /// A second callback interface with a single method, Check. It uses the same weak-parent,
        /// per-handler dispatch as IDocumentEvents, with its own Guid and vtable.
        /// </summary>
        [Guid("B5FF4DF8-CE01-4F3A-AEFA-6030DAF74959"), EditorBrowsable(EditorBrowsableState.Never)]
        internal class IDocumentCheckEvents : Callback
        {

            internal IDocumentCheckEvents.CheckDelegate pCheck;

            internal WeakReference<Document> pParent;

            /// <summary>
            /// Opinion is passed by reference straight through to each handler, so a later handler
            /// sees and can override an earlier handler's answer. With no subscribers, or with a
            /// collected Document, native code gets Opinion back exactly as it sent it.
            /// </summary>
            internal Int32 Check([In] IntPtr pInterface, [In] IntPtr Document, [In] Int32 Page, [In] Int32 Zone, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeBstrMarshaler))] String Word, [In, Out] ref CHECKWORDRETURNCODE Opinion)
            {
                Document __target = null;
                pParent.TryGetTarget(out __target);
                if (__target != null)
                {
                    if (__target.pCheck != null)
                    {
                        foreach (CheckHandler d in __target.pCheck.GetInvocationList())
                        {
                            if (d != null)
                            {
                                try
                                {
                                    // Unlike CanContinue, the CHECKWORDRETURNCODE value is shared
                                    // directly with no conversion, so a handler that writes
                                    // Opinion and then throws still leaves its write in place.
                                    d((Document == IntPtr.Zero) ? null : (new Document(Document, true)), Page, Zone, Word, ref Opinion);
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }

                return 0;
            }


            [SecuritySafeCritical]
            internal IDocumentCheckEvents(Document parent)
            {
                this.pParent = new WeakReference<Document>(parent, false);
            }


            /// <summary>
            /// Built the same way as IDocumentEvents.CreateInterface but with one method slot;
            /// pCheck keeps that delegate reachable.
            /// </summary>
            [SecuritySafeCritical]
            internal override void CreateInterface()
            {
                IDocumentCheckEvents.VTABLE vTABLE = new IDocumentCheckEvents.VTABLE();
                this.pCheck = new IDocumentCheckEvents.CheckDelegate(this.Check);
                vTABLE.pCheck = Marshal.GetFunctionPointerForDelegate<IDocumentCheckEvents.CheckDelegate>(this.pCheck);
                this.CreateInterface<IDocumentCheckEvents.VTABLE>(vTABLE);
            }


            internal delegate Int32 CheckDelegate([In] IntPtr pInterface, [In] IntPtr Document, [In] Int32 Page, [In] Int32 Zone, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeBstrMarshaler))] String Word, [In, Out] ref CHECKWORDRETURNCODE Opinion);


            /// <summary>
            /// Four slots: the three IUnknown pointers, then Check.
            /// </summary>
            internal struct VTABLE : Callback.IVTable
            {

                public IntPtr pQueryInterface;

                public IntPtr pAddRef;

                public IntPtr pRelease;

                public IntPtr pCheck;

                public void SetQueryInterface(IntPtr ptr)
                {
                    this.pQueryInterface = ptr;
                }


                public void SetAddRef(IntPtr ptr)
                {
                    this.pAddRef = ptr;
                }


                public void SetRelease(IntPtr ptr)
                {
                    this.pRelease = ptr;
                }
            }
        }

        /// <summary>
        /// Advise and Unadvise go to the check callback object, which is separate from the one used
        /// by the document events.
        /// </summary>
        public event CheckHandler OnCheck
        {
            add
            {
                this.pCheck += value;
                this.pIDocumentCheckEvents.Advise(this);
            }


            remove
            {
                this.pCheck -= value;
                this.pIDocumentCheckEvents.Unadvise(this);
            }
        }

        /// <summary>
        /// This and the next two signatures describe native methods that take a template name as a
        /// BSTR via NativeBstrMarshaler, an Int16 Embedded argument and the pages as a Variant, and
        /// return an HRESULT.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate Int32 ApplyFormTemplateDelegate([In] IntPtr pInterface, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeBstrMarshaler))] String Name, [In] Int16 Embedded, [In] Variant Pages);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate Int32 ApplyPreprocessTemplateDelegate([In] IntPtr pInterface, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeBstrMarshaler))] String Name, [In] Int16 Embedded, [In] Variant Pages);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate Int32 ApplyZoneTemplateDelegate([In] IntPtr pInterface, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeBstrMarshaler))] String Name, [In] Int16 Embedded, [In] Variant Pages);

        /// <summary>
        /// The CD* signatures share a CD_TYPE selector. CDCount returns its result through an out
        /// Int32, and CDName and CDNameEx take an Index with the same selector.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate Int32 CDCountDelegate([In] IntPtr pInterface, [In] CD_TYPE Type, out Int32 Count);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate Int32 CDExportDelegate([In] IntPtr pInterface, [In] CD_TYPE Type, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeBstrMarshaler))] String Name, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeBstrMarshaler))] String FileName);

        /// <summary>
        /// Data comes back as an out Variant, and the name goes in as a BSTR.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate Int32 CDGetDataDelegate([In] IntPtr pInterface, [In] CD_TYPE Type, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeBstrMarshaler))] String Name, out Variant Data);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate Int32 CDImportDelegate([In] IntPtr pInterface, [In] CD_TYPE Type, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeBstrMarshaler))] String Name, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeBstrMarshaler))] String FileName);

        /// <summary>
        /// The name is returned through an out BSTR converted by NativeBstrMarshaler.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate Int32 CDNameDelegate([In] IntPtr pInterface, [In] CD_TYPE Type, [In] Int32 Index, [Out, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeBstrMarshaler))] out String Name);

        /// <summary>
        /// Returns two strings, the name and a full path, through separate out BSTRs.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate Int32 CDNameExDelegate([In] IntPtr pInterface, [In] CD_TYPE Type, [In] Int32 Index, [Out, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeBstrMarshaler))] out String Name, [Out, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeBstrMarshaler))] out String FullPath);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate Int32 CDRemoveDelegate([In] IntPtr pInterface, [In] CD_TYPE Type, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeBstrMarshaler))] String Name);
    }
}
