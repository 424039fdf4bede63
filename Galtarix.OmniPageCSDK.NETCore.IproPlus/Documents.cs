/*
 * Wraps a native COM collection of documents for managed callers and relays the collection's
 * events back to managed handlers. The constructor reads the native interface's method pointers,
 * in vtable order, into delegates. Every method or property forwards to one of these delegates
 * with the stored interface pointer, turns a failing HRESULT into an exception through
 * Marshal.ThrowExceptionForHR, and wraps any returned interface pointer in a Document or Engine
 * object, or null for a zero pointer. Events run the other way: each add or remove accessor
 * updates a multicast delegate field on Documents and calls Advise or Unadvise on a nested
 * callback object, which exposes a native vtable of function pointers to its own methods. When
 * native code calls one of those, the callback reaches Documents through a weak reference and
 * invokes each subscribed handler. Dispose and the finalizer both disconnect that callback through
 * UnadviseAll.
 */
using System;
using System.Runtime.InteropServices;
using Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers;

namespace Galtarix.OmniPageCSDK.IproPlus
{
    /// <summary>
    /// Implements the non-generic IEnumerable so a Documents instance can be used in foreach; the
    /// elements come from the native enumerator as Document wrappers but are typed only as object.
    /// </summary>
    public class Documents :
        CoClass,
        System.Collections.IEnumerable
    {
        #region VTable
        
        /// <summary>
        /// Delegates bound to the native interface's methods, filled once by the constructor; each
        /// takes the raw interface pointer first and returns an HRESULT that the public members
        /// pass to Marshal.ThrowExceptionForHR.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal Get_NewEnumDelegate pGet_NewEnum;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal GetItemDelegate pGetItem;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal GetCountDelegate pGetCount;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal AddDelegate pAdd;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal RemoveDelegate pRemove;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal GetEngineDelegate pGetEngine;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal GetActiveDocumentModeDelegate pGetActiveDocumentMode;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal SetActiveDocumentModeDelegate pSetActiveDocumentMode;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal ItemByUniqueIDDelegate pItemByUniqueID;
        /// <summary>
        /// Multicast handler storage behind the public events. The nested callback reads these
        /// fields through its weak parent reference and walks their invocation lists, so a null
        /// field means no subscribers and the callback does nothing for that event.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal DocumentAddedHandler pDocumentAdded;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal DocumentRemovedHandler pDocumentRemoved;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal DocumentClosedHandler pDocumentClosed;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal WaitForUIModeHandler pWaitForUIMode;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal EnterUIModeHandler pEnterUIMode;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal LeaveUIModeHandler pLeaveUIMode;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal DocumentActivatedHandler pDocumentActivated;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal DocumentTitleChangedHandler pDocumentTitleChanged;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal DocumentChangedHandler pDocumentChanged;
        /// <summary>
        /// Native event sink for this collection. It is created in the constructor and set to null
        /// by Dispose or the finalizer after UnadviseAll, which lets either path skip a second
        /// disconnect.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal IDocumentsEvents pIDocumentsEvents;
        
        /// <summary>
        /// Gives the CoClass base access to this instance's vtable reader.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal override VTable VTable { get { return vtable; } }
        /// <summary>
        /// The vtable reader is created with the object and initialized in the constructor before
        /// any delegate is read from it.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal VTable vtable = new VTable();
        
        /// <summary>
        /// Takes an existing native interface pointer. When addref is true it adds its own
        /// reference, which suits a pointer the caller is only borrowing; when false it keeps the
        /// reference it was given without adding one.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        internal Documents(System.IntPtr ptrinterface, bool addref)
        {
            // pInterface is stored first so the vtable is read from this exact pointer, the same
            // one every method later passes as its first argument.
            pInterface = ptrinterface;
            // Initialize returns the slot position from which this interface's own methods are
            // read. Each ReadFunction call below reads one slot and advances ptr by ref, so these
            // lines must stay in the native method order; swapping two of them binds each delegate
            // to the other's slot.
            System.IntPtr ptr = vtable.Initialize(pInterface, false);
            pGet_NewEnum = vtable.ReadFunction<Get_NewEnumDelegate>(ref ptr);
            pGetItem = vtable.ReadFunction<GetItemDelegate>(ref ptr);
            pGetCount = vtable.ReadFunction<GetCountDelegate>(ref ptr);
            pAdd = vtable.ReadFunction<AddDelegate>(ref ptr);
            pRemove = vtable.ReadFunction<RemoveDelegate>(ref ptr);
            pGetEngine = vtable.ReadFunction<GetEngineDelegate>(ref ptr);
            pGetActiveDocumentMode = vtable.ReadFunction<GetActiveDocumentModeDelegate>(ref ptr);
            pSetActiveDocumentMode = vtable.ReadFunction<SetActiveDocumentModeDelegate>(ref ptr);
            pItemByUniqueID = vtable.ReadFunction<ItemByUniqueIDDelegate>(ref ptr);
            if (addref)
            {
                vtable.pAddRef(pInterface);
            }
            // The sink is built last, after the pointer and delegates are in place, and it holds
            // only a weak reference back to this object.
            pIDocumentsEvents = new IDocumentsEvents(this);
        }
        
        #endregion VTable
        
        #region Methods
        
        /// <summary>
        /// Each call asks native code for a fresh enumerator and wraps it in
        /// Enumerator&lt;Document&gt;. A zero pointer returned with a success HRESULT yields null
        /// rather than an empty enumerator.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public System.Collections.IEnumerator GetEnumerator()
        {
            System.IntPtr Enum;
            Marshal.ThrowExceptionForHR(pGet_NewEnum(pInterface, out Enum));
            return Enum == System.IntPtr.Zero ? null : new Enumerator<Document>(Enum);
        }
        
        /// <summary>
        /// Fetches one document by position. Range checking is left to the native method, and its
        /// failing HRESULT becomes an exception.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public void GetItem(int Index, out Document Document)
        {
            System.IntPtr _Document;
            Marshal.ThrowExceptionForHR(pGetItem(pInterface, Index, out _Document));
            // A COM out-pointer already carries a reference for the caller, so the wrapper is
            // built with addref false; a zero pointer becomes null instead of a wrapper.
            Document = _Document == System.IntPtr.Zero ? null : new Document(_Document, false);
        }
        
        /// <summary>
        /// The new document comes back under the same null-or-wrap rule as GetItem, so callers need
        /// to check for null before using it.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public void Add(out Document Document)
        {
            System.IntPtr _Document;
            Marshal.ThrowExceptionForHR(pAdd(pInterface, out _Document));
            Document = _Document == System.IntPtr.Zero ? null : new Document(_Document, false);
        }
        
        /// <summary>
        /// Item is converted to a native Variant, so it can be any value CoClass.ToVariant accepts;
        /// the native Remove decides which kinds of value it understands.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public void Remove(object Item)
        {
            Variant _Item = CoClass.ToVariant(Item);
            Marshal.ThrowExceptionForHR(pRemove(pInterface, _Item));
            // Clear runs only after the native call returns, so the Variant's contents stay valid
            // for the whole duration of that call.
            _Item.Clear();
        }
        
        /// <summary>
        /// Returns the Engine object reported by the native collection, wrapped with addref false,
        /// or null for a zero pointer.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public void GetEngine(out Engine Engine)
        {
            System.IntPtr _Engine;
            Marshal.ThrowExceptionForHR(pGetEngine(pInterface, out _Engine));
            Engine = _Engine == System.IntPtr.Zero ? null : new Engine(_Engine, false);
        }
        
        /// <summary>
        /// Looks up a document by integer ID instead of by position, with the same null-or-wrap
        /// handling as GetItem; an unknown ID surfaces as an exception only if the native side
        /// returns a failing HRESULT for it.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public void ItemByUniqueID(int UniqueID, out Document Document)
        {
            System.IntPtr _Document;
            Marshal.ThrowExceptionForHR(pItemByUniqueID(pInterface, UniqueID, out _Document));
            Document = _Document == System.IntPtr.Zero ? null : new Document(_Document, false);
        }
        
        #endregion Methods
        
        #region Properties
        
        /// <summary>
        /// Neither accessor caches anything; every get or set is a native round trip, and a failing
        /// HRESULT throws from the accessor itself.
        /// </summary>
        public ACTIVEDOCMODE ActiveDocumentMode
        {
            [System.Security.SecuritySafeCritical]
            get
            {
                ACTIVEDOCMODE _value;
                // The native getter writes the enum straight into _value. On failure
                // ThrowExceptionForHR throws before any value is returned.
                Marshal.ThrowExceptionForHR(pGetActiveDocumentMode(pInterface, out _value));
                return _value;
            }
            [System.Security.SecuritySafeCritical]
            set
            {
                // value is passed to native code unchecked, so an out-of-range enum value is
                // rejected only if the native setter returns a failing HRESULT.
                Marshal.ThrowExceptionForHR(pSetActiveDocumentMode(pInterface, value));
            }
        }
        
        /// <summary>
        /// Read fresh on every access, so the result reflects documents added or removed since the
        /// previous read.
        /// </summary>
        public System.Int32 Count
        {
            [System.Security.SecuritySafeCritical]
            get
            {
                System.Int32 _value;
                Marshal.ThrowExceptionForHR(pGetCount(pInterface, out _value));
                return _value;
            }
        }
        
        #endregion Properties
        
        #region Events
        
        /// <summary>
        /// The public handler signatures receive a managed Document wrapper and the integer ID that
        /// native code sends with it. The internal delegates declared between them describe native
        /// vtable methods, not events.
        /// </summary>
        public delegate void DocumentAddedHandler(Document Document, System.Int32 UniqueID);
        /// <summary>
        /// Signature of the native Add slot: it returns an HRESULT and writes the new document's
        /// interface pointer.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal delegate System.Int32 AddDelegate([In] System.IntPtr pInterface, out System.IntPtr Document);
        /// <summary>
        /// ActiveX event registration.
        /// </summary>
        public event DocumentAddedHandler OnDocumentAdded
        {
            add
            {
                pDocumentAdded += value;
                // Advise is called on every subscription, including a second handler for the same
                // event or for another event, and each remove calls Unadvise, so every add needs
                // to be paired with one remove.
                pIDocumentsEvents.Advise(this);
            }
            remove
            {
                pDocumentAdded -= value;
                // The handler is taken out of the field before Unadvise is called, so a callback
                // that reads the field afterwards no longer sees it.
                pIDocumentsEvents.Unadvise(this);
            }
        }
        
        public delegate void DocumentRemovedHandler(Document Document, System.Int32 UniqueID);
        /// <summary>
        /// The native Remove slot takes the item as a Variant passed by value.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal delegate System.Int32 RemoveDelegate([In] System.IntPtr pInterface, [In] Variant Item);
        /// <summary>
        /// ActiveX event registration.
        /// </summary>
        public event DocumentRemovedHandler OnDocumentRemoved
        {
            add
            {
                pDocumentRemoved += value;
                pIDocumentsEvents.Advise(this);
            }
            remove
            {
                pDocumentRemoved -= value;
                pIDocumentsEvents.Unadvise(this);
            }
        }
        
        public delegate void DocumentClosedHandler(Document Document, System.Int32 UniqueID);
        /// <summary>
        /// ItemByUniqueID slot signature: an [In] integer ID and an out interface pointer.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal delegate System.Int32 ItemByUniqueIDDelegate([In] System.IntPtr pInterface, [In] System.Int32 UniqueID, out System.IntPtr Document);
        /// <summary>
        /// ActiveX event registration.
        /// </summary>
        public event DocumentClosedHandler OnDocumentClosed
        {
            add
            {
                pDocumentClosed += value;
                pIDocumentsEvents.Advise(this);
            }
            remove
            {
                pDocumentClosed -= value;
                pIDocumentsEvents.Unadvise(this);
            }
        }
        
        public delegate void WaitForUIModeHandler(Document Document, System.Int32 UniqueID);
        /// <summary>
        /// ActiveX event registration.
        /// </summary>
        public event WaitForUIModeHandler OnWaitForUIMode
        {
            add
            {
                pWaitForUIMode += value;
                pIDocumentsEvents.Advise(this);
            }
            remove
            {
                pWaitForUIMode -= value;
                pIDocumentsEvents.Unadvise(this);
            }
        }
        
        /// <summary>
        /// This is the only handler with a writable argument. Stop is passed by ref, and the
        /// EnterUIMode callback writes whatever each handler leaves in it back to the native flag.
        /// </summary>
        public delegate void EnterUIModeHandler(Document Document, System.Int32 UniqueID, ref System.Boolean Stop);
        /// <summary>
        /// Getter slot for ActiveDocumentMode; the enum is marshalled as its underlying value.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal delegate System.Int32 GetActiveDocumentModeDelegate([In] System.IntPtr pInterface, out ACTIVEDOCMODE Mode);
        /// <summary>
        /// ActiveX event registration.
        /// </summary>
        public event EnterUIModeHandler OnEnterUIMode
        {
            add
            {
                pEnterUIMode += value;
                pIDocumentsEvents.Advise(this);
            }
            remove
            {
                pEnterUIMode -= value;
                pIDocumentsEvents.Unadvise(this);
            }
        }
        
        public delegate void LeaveUIModeHandler(Document Document, System.Int32 UniqueID);
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal delegate System.Int32 GetCountDelegate([In] System.IntPtr pInterface, out System.Int32 Count);
        /// <summary>
        /// ActiveX event registration.
        /// </summary>
        public event LeaveUIModeHandler OnLeaveUIMode
        {
            add
            {
                pLeaveUIMode += value;
                pIDocumentsEvents.Advise(this);
            }
            remove
            {
                pLeaveUIMode -= value;
                pIDocumentsEvents.Unadvise(this);
            }
        }
        
        public delegate void DocumentActivatedHandler(Document Document, System.Int32 UniqueID);
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal delegate System.Int32 GetEngineDelegate([In] System.IntPtr pInterface, out System.IntPtr Engine);
        /// <summary>
        /// ActiveX event registration.
        /// </summary>
        public event DocumentActivatedHandler OnDocumentActivated
        {
            add
            {
                pDocumentActivated += value;
                pIDocumentsEvents.Advise(this);
            }
            remove
            {
                pDocumentActivated -= value;
                pIDocumentsEvents.Unadvise(this);
            }
        }
        
        /// <summary>
        /// Title reaches handlers as a managed string; the callback's custom BSTR marshaler
        /// converts it before any handler runs.
        /// </summary>
        public delegate void DocumentTitleChangedHandler(Document Document, System.Int32 UniqueID, System.String Title);
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal delegate System.Int32 GetItemDelegate([In] System.IntPtr pInterface, [In] System.Int32 Index, out System.IntPtr Document);
        /// <summary>
        /// Enumerator slot signature; GetEnumerator hands the pointer it returns to
        /// Enumerator&lt;Document&gt;.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal delegate System.Int32 Get_NewEnumDelegate([In] System.IntPtr pInterface, out System.IntPtr pEnum);
        /// <summary>
        /// ActiveX event registration.
        /// </summary>
        public event DocumentTitleChangedHandler OnDocumentTitleChanged
        {
            add
            {
                pDocumentTitleChanged += value;
                pIDocumentsEvents.Advise(this);
            }
            remove
            {
                pDocumentTitleChanged -= value;
                pIDocumentsEvents.Unadvise(this);
            }
        }
        
        /// <summary>
        /// Both working-file paths come from the native call and are converted by the same custom
        /// BSTR marshaler as Title.
        /// </summary>
        public delegate void DocumentChangedHandler(Document Document, System.Int32 UniqueID, System.String OldWorkingFile, System.String NewWorkingFile);
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal delegate System.Int32 SetActiveDocumentModeDelegate([In] System.IntPtr pInterface, [In] ACTIVEDOCMODE value);
        /// <summary>
        /// ActiveX event registration.
        /// </summary>
        public event DocumentChangedHandler OnDocumentChanged
        {
            add
            {
                pDocumentChanged += value;
                pIDocumentsEvents.Advise(this);
            }
            remove
            {
                pDocumentChanged -= value;
                pIDocumentsEvents.Unadvise(this);
            }
        }
        
        /// <summary>
        /// Native-callable event sink. It builds a vtable of function pointers to its own methods
        /// and forwards each incoming native call to the matching handlers on its parent Documents.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [Guid("277A1866-4427-459F-9B9F-A31882F33E0E")]
        internal class IDocumentsEvents : Callback
        {
            #region Callback Methods
            
            /// <summary>
            /// Native-facing signatures. Each one takes the sink's own interface pointer first,
            /// then a raw Document pointer that may be zero, then the integer ID, and returns an
            /// HRESULT.
            /// </summary>
            internal delegate System.Int32 DocumentAddedDelegate([In] System.IntPtr pInterface, [In] System.IntPtr Document, [In] System.Int32 UniqueID);
            internal delegate System.Int32 DocumentRemovedDelegate([In] System.IntPtr pInterface, [In] System.IntPtr Document, [In] System.Int32 UniqueID);
            internal delegate System.Int32 DocumentClosedDelegate([In] System.IntPtr pInterface, [In] System.IntPtr Document, [In] System.Int32 UniqueID);
            internal delegate System.Int32 WaitForUIModeDelegate([In] System.IntPtr pInterface, [In] System.IntPtr Document, [In] System.Int32 UniqueID);
            /// <summary>
            /// Stop is a 16-bit value marshalled in and out; the callback reads -1 as true and
            /// every other value as false.
            /// </summary>
            internal delegate System.Int32 EnterUIModeDelegate([In] System.IntPtr pInterface, [In] System.IntPtr Document, [In] System.Int32 UniqueID, [In] [Out] ref System.Int16 Stop);
            internal delegate System.Int32 LeaveUIModeDelegate([In] System.IntPtr pInterface, [In] System.IntPtr Document, [In] System.Int32 UniqueID);
            internal delegate System.Int32 DocumentActivatedDelegate([In] System.IntPtr pInterface, [In] System.IntPtr Document, [In] System.Int32 UniqueID);
            /// <summary>
            /// The custom marshaler, named by a type string, turns the native BSTR argument into a
            /// System.String; the assembly named in that string must be loadable when the callback
            /// runs, or the argument cannot be marshalled.
            /// </summary>
            internal delegate System.Int32 DocumentTitleChangedDelegate([In] System.IntPtr pInterface, [In] System.IntPtr Document, [In] System.Int32 UniqueID, [In] [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers")] System.String Title);
            internal delegate System.Int32 DocumentChangedDelegate([In] System.IntPtr pInterface, [In] System.IntPtr Document, [In] System.Int32 UniqueID, [In] [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers")] System.String OldWorkingFile, [In] [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers")] System.String NewWorkingFile);
            
            /// <summary>
            /// Storing these delegate instances in fields keeps them reachable for as long as the
            /// sink is. Marshal.GetFunctionPointerForDelegate does not keep its delegate alive, and
            /// a collected delegate would leave a dangling function pointer in the native vtable.
            /// </summary>
            internal DocumentActivatedDelegate pDocumentActivated;
            internal DocumentAddedDelegate pDocumentAdded;
            internal DocumentChangedDelegate pDocumentChanged;
            internal DocumentClosedDelegate pDocumentClosed;
            internal DocumentRemovedDelegate pDocumentRemoved;
            internal DocumentTitleChangedDelegate pDocumentTitleChanged;
            internal EnterUIModeDelegate pEnterUIMode;
            internal LeaveUIModeDelegate pLeaveUIMode;
            internal WaitForUIModeDelegate pWaitForUIMode;
            /// <summary>
            /// Weak, so the sink does not keep Documents alive. Once the parent is collected, every
            /// callback finds no target and returns 0 without invoking anything.
            /// </summary>
            internal System.WeakReference<Documents> pParent;
            
            #endregion Callback Methods
            
            #region VTable
            
            /// <summary>
            /// Function-pointer table laid out sequentially like a native vtable, with the three
            /// IUnknown slots first and the event methods after them. The field order here, not the
            /// order of the delegate fields above, must match the native event interface.
            /// </summary>
            internal struct VTABLE :
                IVTable
            {
                // IUnknown
                public System.IntPtr pQueryInterface;
                public System.IntPtr pAddRef;
                public System.IntPtr pRelease;
                // External
                public System.IntPtr pDocumentAdded;
                public System.IntPtr pDocumentRemoved;
                public System.IntPtr pDocumentClosed;
                public System.IntPtr pWaitForUIMode;
                public System.IntPtr pEnterUIMode;
                public System.IntPtr pLeaveUIMode;
                public System.IntPtr pDocumentActivated;
                public System.IntPtr pDocumentTitleChanged;
                public System.IntPtr pDocumentChanged;
                /// <summary>
                /// The IVTable setters let code that knows only that interface fill the IUnknown
                /// slots without knowing the rest of this struct.
                /// </summary>
                public void SetQueryInterface(System.IntPtr ptr)
                {
                    pQueryInterface = ptr;
                }
                public void SetAddRef(System.IntPtr ptr)
                {
                    pAddRef = ptr;
                }
                public void SetRelease(System.IntPtr ptr)
                {
                    pRelease = ptr;
                }
            };
            
            #endregion VTable
            
            #region Methods
            
            /// <summary>
            /// Stores the parent only as a weak reference; the native interface is built later in
            /// CreateInterface, not here.
            /// </summary>
            [System.Security.SecuritySafeCritical]
            internal IDocumentsEvents(Documents parent)
            {
                pParent = new System.WeakReference<Documents>(parent, false);
            }
            /// <summary>
            /// Creates a delegate for each callback method, keeps it in its field, and places its
            /// function pointer in the matching VTABLE slot; the IUnknown slots are not set here.
            /// </summary>
            [System.Security.SecuritySafeCritical]
            internal override void CreateInterface()
            {
                VTABLE vtable = new VTABLE();
                pDocumentAdded = new DocumentAddedDelegate(DocumentAdded);
                vtable.pDocumentAdded = Marshal.GetFunctionPointerForDelegate(pDocumentAdded);
                pDocumentRemoved = new DocumentRemovedDelegate(DocumentRemoved);
                vtable.pDocumentRemoved = Marshal.GetFunctionPointerForDelegate(pDocumentRemoved);
                pDocumentClosed = new DocumentClosedDelegate(DocumentClosed);
                vtable.pDocumentClosed = Marshal.GetFunctionPointerForDelegate(pDocumentClosed);
                pWaitForUIMode = new WaitForUIModeDelegate(WaitForUIMode);
                vtable.pWaitForUIMode = Marshal.GetFunctionPointerForDelegate(pWaitForUIMode);
                pEnterUIMode = new EnterUIModeDelegate(EnterUIMode);
                vtable.pEnterUIMode = Marshal.GetFunctionPointerForDelegate(pEnterUIMode);
                pLeaveUIMode = new LeaveUIModeDelegate(LeaveUIMode);
                vtable.pLeaveUIMode = Marshal.GetFunctionPointerForDelegate(pLeaveUIMode);
                pDocumentActivated = new DocumentActivatedDelegate(DocumentActivated);
                vtable.pDocumentActivated = Marshal.GetFunctionPointerForDelegate(pDocumentActivated);
                pDocumentTitleChanged = new DocumentTitleChangedDelegate(DocumentTitleChanged);
                vtable.pDocumentTitleChanged = Marshal.GetFunctionPointerForDelegate(pDocumentTitleChanged);
                pDocumentChanged = new DocumentChangedDelegate(DocumentChanged);
                vtable.pDocumentChanged = Marshal.GetFunctionPointerForDelegate(pDocumentChanged);
                // The finished table is handed over only after all nine event slots are filled.
                CreateInterface<VTABLE>(vtable);
            }
            /// <summary>
            /// Every callback follows the same pattern: resolve the parent, stop if it is gone or
            /// has no handlers, then invoke each handler separately with a new Document wrapper,
            /// swallow any exception, and always report success with 0.
            /// </summary>
            internal System.Int32 DocumentAdded(
                [In] System.IntPtr pInterface,
                [In] System.IntPtr Document,
                [In] System.Int32 UniqueID)
            {
                Documents parent = null;
                // TryGetTarget leaves parent null once Documents has been collected.
                pParent.TryGetTarget(out parent);
                if (parent != null && parent.pDocumentAdded != null)
                {
                    // Calling the handlers one at a time, rather than invoking the multicast
                    // delegate once, lets the try/catch isolate them; a handler that throws does
                    // not stop the later ones from running.
                    foreach (DocumentAddedHandler d in parent.pDocumentAdded.GetInvocationList())
                    {
                        if (d != null)
                        {
                            // An exception must not propagate out of a method that native code
                            // calls through a function pointer, so any exception is discarded
                            // here.
                            try
                            {
                                // Document is an [In] pointer the sink does not own, so the
                                // wrapper is built with addref true, the opposite of the
                                // out-pointer results in the outer methods. Each handler gets its
                                // own wrapper, and a zero pointer becomes null.
                                d(Document == System.IntPtr.Zero ? null : new Document(Document, true), UniqueID);
                            }
                            catch
                            {
                                // absorb all exceptions
                            }
                        }
                    }
                }
                // 0 is S_OK, returned whether or not any handler ran or succeeded.
                return (0);
            }
            internal System.Int32 DocumentRemoved(
                [In] System.IntPtr pInterface,
                [In] System.IntPtr Document,
                [In] System.Int32 UniqueID)
            {
                Documents parent = null;
                pParent.TryGetTarget(out parent);
                if (parent != null && parent.pDocumentRemoved != null)
                {
                    foreach (DocumentRemovedHandler d in parent.pDocumentRemoved.GetInvocationList())
                    {
                        if (d != null)
                        {
                            try
                            {
                                d(Document == System.IntPtr.Zero ? null : new Document(Document, true), UniqueID);
                            }
                            catch
                            {
                                // absorb all exceptions
                            }
                        }
                    }
                }
                return (0);
            }
            internal System.Int32 DocumentClosed(
                [In] System.IntPtr pInterface,
                [In] System.IntPtr Document,
                [In] System.Int32 UniqueID)
            {
                Documents parent = null;
                pParent.TryGetTarget(out parent);
                if (parent != null && parent.pDocumentClosed != null)
                {
                    foreach (DocumentClosedHandler d in parent.pDocumentClosed.GetInvocationList())
                    {
                        if (d != null)
                        {
                            try
                            {
                                d(Document == System.IntPtr.Zero ? null : new Document(Document, true), UniqueID);
                            }
                            catch
                            {
                                // absorb all exceptions
                            }
                        }
                    }
                }
                return (0);
            }
            internal System.Int32 WaitForUIMode(
                [In] System.IntPtr pInterface,
                [In] System.IntPtr Document,
                [In] System.Int32 UniqueID)
            {
                Documents parent = null;
                pParent.TryGetTarget(out parent);
                if (parent != null && parent.pWaitForUIMode != null)
                {
                    foreach (WaitForUIModeHandler d in parent.pWaitForUIMode.GetInvocationList())
                    {
                        if (d != null)
                        {
                            try
                            {
                                d(Document == System.IntPtr.Zero ? null : new Document(Document, true), UniqueID);
                            }
                            catch
                            {
                                // absorb all exceptions
                            }
                        }
                    }
                }
                return (0);
            }
            /// <summary>
            /// Unlike the other callbacks, this one passes the ref Stop flag through the handlers
            /// one after another.
            /// </summary>
            internal System.Int32 EnterUIMode(
                [In] System.IntPtr pInterface,
                [In] System.IntPtr Document,
                [In] System.Int32 UniqueID,
                [In] [Out] ref System.Int16 Stop)
            {
                Documents parent = null;
                pParent.TryGetTarget(out parent);
                if (parent != null && parent.pEnterUIMode != null)
                {
                    foreach (EnterUIModeHandler d in parent.pEnterUIMode.GetInvocationList())
                    {
                        if (d != null)
                        {
                            try
                            {
                                // Stop is read again for each handler, so every handler sees the
                                // value the previous one left. For example, native passes 0; the
                                // first handler sets true and Stop becomes -1; the second sees
                                // true, sets false, and Stop becomes 0, which is the value native
                                // code reads.
                                System.Boolean _Stop = (Stop == -1);
                                d(Document == System.IntPtr.Zero ? null : new Document(Document, true), UniqueID, ref _Stop);
                                // Stop is written back only after the handler returns normally. If
                                // a handler throws, Stop keeps the value it had before that
                                // handler. An input such as 1 is read as false and becomes 0 once
                                // a handler completes.
                                Stop = (System.Int16)(_Stop ? -1 : 0);
                            }
                            catch
                            {
                                // absorb all exceptions
                            }
                        }
                    }
                }
                return (0);
            }
            internal System.Int32 LeaveUIMode(
                [In] System.IntPtr pInterface,
                [In] System.IntPtr Document,
                [In] System.Int32 UniqueID)
            {
                Documents parent = null;
                pParent.TryGetTarget(out parent);
                if (parent != null && parent.pLeaveUIMode != null)
                {
                    foreach (LeaveUIModeHandler d in parent.pLeaveUIMode.GetInvocationList())
                    {
                        if (d != null)
                        {
                            try
                            {
                                d(Document == System.IntPtr.Zero ? null : new Document(Document, true), UniqueID);
                            }
                            catch
                            {
                                // absorb all exceptions
                            }
                        }
                    }
                }
                return (0);
            }
            internal System.Int32 DocumentActivated(
                [In] System.IntPtr pInterface,
                [In] System.IntPtr Document,
                [In] System.Int32 UniqueID)
            {
                Documents parent = null;
                pParent.TryGetTarget(out parent);
                if (parent != null && parent.pDocumentActivated != null)
                {
                    foreach (DocumentActivatedHandler d in parent.pDocumentActivated.GetInvocationList())
                    {
                        if (d != null)
                        {
                            try
                            {
                                d(Document == System.IntPtr.Zero ? null : new Document(Document, true), UniqueID);
                            }
                            catch
                            {
                                // absorb all exceptions
                            }
                        }
                    }
                }
                return (0);
            }
            /// <summary>
            /// Title is already a managed string at this point and goes unchanged to each handler.
            /// </summary>
            internal System.Int32 DocumentTitleChanged(
                [In] System.IntPtr pInterface,
                [In] System.IntPtr Document,
                [In] System.Int32 UniqueID,
                [In] [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers")] System.String Title)
            {
                Documents parent = null;
                pParent.TryGetTarget(out parent);
                if (parent != null && parent.pDocumentTitleChanged != null)
                {
                    foreach (DocumentTitleChangedHandler d in parent.pDocumentTitleChanged.GetInvocationList())
                    {
                        if (d != null)
                        {
                            try
                            {
                                d(Document == System.IntPtr.Zero ? null : new Document(Document, true), UniqueID, Title);
                            }
                            catch
                            {
                                // absorb all exceptions
                            }
                        }
                    }
                }
                return (0);
            }
            /// <summary>
            /// Both paths go unchanged to each handler; the callback does not compare them.
            /// </summary>
            internal System.Int32 DocumentChanged(
                [In] System.IntPtr pInterface,
                [In] System.IntPtr Document,
                [In] System.Int32 UniqueID,
                [In] [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers")] System.String OldWorkingFile,
                [In] [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers")] System.String NewWorkingFile)
            {
                Documents parent = null;
                pParent.TryGetTarget(out parent);
                if (parent != null && parent.pDocumentChanged != null)
                {
                    foreach (DocumentChangedHandler d in parent.pDocumentChanged.GetInvocationList())
                    {
                        if (d != null)
                        {
                            try
                            {
                                d(Document == System.IntPtr.Zero ? null : new Document(Document, true), UniqueID, OldWorkingFile, NewWorkingFile);
                            }
                            catch
                            {
                                // absorb all exceptions
                            }
                        }
                    }
                }
                return (0);
            }
            
            #endregion Methods
        }
        
        #endregion Events
        
        #region Dispose
        
        /// <inherit />
        [System.Security.SecuritySafeCritical]
        public override void Dispose()
        {
            // The events are disconnected before base.Dispose runs, so no native callback can
            // reach the handlers during or after the base cleanup.
            if (pIDocumentsEvents != null)
            {
                pIDocumentsEvents.UnadviseAll(this);
                // Setting the field to null makes a second Dispose call, or a later finalizer run,
                // skip UnadviseAll.
                pIDocumentsEvents = null;
            }
            base.Dispose();
        }
        
        /// <inherit />
        [System.Security.SecuritySafeCritical]
        ~Documents()
        {
            // The finalizer only disconnects the event sink; unlike Dispose, it does not call
            // base.Dispose.
            if (pIDocumentsEvents != null)
            {
                pIDocumentsEvents.UnadviseAll(this);
                pIDocumentsEvents = null;
            }
        }
        
        #endregion Dispose
    }
}
