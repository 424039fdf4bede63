/*
 * Wraps a native collection of recognition languages. It counts and indexes them, enumerates them
 * as RecognitionLanguage wrappers, enables or disables all of them at once, queries character
 * support, and relays a language-changed notification from native code to managed handlers. The
 * constructor reads nine function pointers from the native table in a fixed order, then creates an
 * events sink that holds only a weak reference back to this wrapper. Subscribing to
 * OnLanguageChanged stores the handler and advises the sink; the sink's callback looks up the
 * wrapper, runs each handler and returns 0 to native code. Dispose and the finalizer both call
 * UnadviseAll before dropping the sink.
 */
using System;
using System.Security;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Galtarix.OmniPageCSDK.IproPlus
{
    /// <summary>
    /// Implements the non-generic IEnumerable through GetEnumerator, which hands the native
    /// enumerator to Enumerator&lt;RecognitionLanguage&gt;.
    /// </summary>
    public class RecognitionLanguages : CoClass, System.Collections.IEnumerable
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal RecognitionLanguages.Get_NewEnumDelegate pGet_NewEnum;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal RecognitionLanguages.GetItemDelegate pGetItem;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal RecognitionLanguages.GetCountDelegate pGetCount;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal RecognitionLanguages.GetEngineDelegate pGetEngine;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal RecognitionLanguages.GetDocumentDelegate pGetDocument;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal RecognitionLanguages.DisableAllDelegate pDisableAll;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal RecognitionLanguages.EnableAllDelegate pEnableAll;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal RecognitionLanguages.SupportedCharactersDelegate pSupportedCharacters;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal RecognitionLanguages.EnabledCharactersDelegate pEnabledCharacters;
        /// <summary>
        /// Managed multicast list of subscribers. It lives on this wrapper, not on the sink, so the
        /// sink reaches it only through its weak parent reference.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal RecognitionLanguages.LanguageChangedHandler pLanguageChanged;
        /// <summary>
        /// Created at the end of the constructor and set to null by Dispose or the finalizer, which
        /// is why both check it for null first.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal RecognitionLanguages.IRecognitionLanguagesEvents pIRecognitionLanguagesEvents;
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal override VTable VTable { get { return this.vtable; } }
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal VTable vtable = new VTable();

        [SecuritySafeCritical]
        internal RecognitionLanguages(IntPtr ptrinterface, bool addref)
        {
            this.pInterface = ptrinterface;
            IntPtr intPtr = vtable.Initialize(pInterface, false);
            // Nine reads share one by-ref cursor, so, as in RecognitionLanguage, the line order
            // fixes the native slot each delegate binds to.
            pGet_NewEnum = vtable.ReadFunction<RecognitionLanguages.Get_NewEnumDelegate>(ref intPtr);
            pGetItem = vtable.ReadFunction<RecognitionLanguages.GetItemDelegate>(ref intPtr);
            pGetCount = vtable.ReadFunction<RecognitionLanguages.GetCountDelegate>(ref intPtr);
            pGetEngine = vtable.ReadFunction<RecognitionLanguages.GetEngineDelegate>(ref intPtr);
            pGetDocument = vtable.ReadFunction<RecognitionLanguages.GetDocumentDelegate>(ref intPtr);
            pDisableAll = vtable.ReadFunction<RecognitionLanguages.DisableAllDelegate>(ref intPtr);
            pEnableAll = vtable.ReadFunction<RecognitionLanguages.EnableAllDelegate>(ref intPtr);
            pSupportedCharacters = vtable.ReadFunction<RecognitionLanguages.SupportedCharactersDelegate>(ref intPtr);
            pEnabledCharacters = vtable.ReadFunction<RecognitionLanguages.EnabledCharactersDelegate>(ref intPtr);

            // The optional extra reference is taken after the reads and before the sink is
            // created.
            if (addref)
               vtable.pAddRef(pInterface);

            // Created last; the sink holds this wrapper weakly, so it does not keep the wrapper
            // alive.
            this.pIRecognitionLanguagesEvents = new IRecognitionLanguagesEvents(this);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate Int32 Get_NewEnumDelegate([In] IntPtr pInterface, out IntPtr pEnum);
        [SecuritySafeCritical]
        public System.Collections.IEnumerator GetEnumerator()
        {
            IntPtr Private_Enum;
            Marshal.ThrowExceptionForHR(this.pGet_NewEnum(this.pInterface, out Private_Enum));

            // A zero enumerator pointer returns null instead of an enumerator; a nonzero pointer
            // is handed to Enumerator<RecognitionLanguage>.
            if (Private_Enum != IntPtr.Zero)
                return new Enumerator<RecognitionLanguage>(Private_Enum);
            else
                return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate Int32 GetItemDelegate([In] IntPtr pInterface, [In] Int32 Index, out IntPtr Language);
        [SecuritySafeCritical]
        public void GetItem(System.Int32 Index, out RecognitionLanguage Language)
        {
            IntPtr Private_Language;
            // The index is passed to native code unchanged. An out-of-range value is reported only
            // through the HRESULT the native side returns, which then throws here.
            Marshal.ThrowExceptionForHR(this.pGetItem(this.pInterface, Index, out Private_Language));
            
            // A zero pointer gives a null Language; otherwise the wrapper takes the pointer with
            // addref false.
            if (Private_Language == IntPtr.Zero)
                Language = null;
            else
                Language = new RecognitionLanguage(Private_Language, false);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate Int32 GetEngineDelegate([In] IntPtr pInterface, out IntPtr Engine);
        [SecuritySafeCritical]
        public void GetEngine(out Engine Engine)
        {
            IntPtr Private_Engine;
            Marshal.ThrowExceptionForHR(this.pGetEngine(this.pInterface, out Private_Engine));
            
            // Same zero-to-null handling as GetItem, applied to the engine pointer.
            if (Private_Engine == IntPtr.Zero)
                Engine = null;
            else
                Engine = new Engine(Private_Engine, false);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate Int32 GetDocumentDelegate([In] IntPtr pInterface, out IntPtr Document);
        [SecuritySafeCritical]
        public void GetDocument(out Document Document)
        {
            IntPtr Private_Document;
            Marshal.ThrowExceptionForHR(this.pGetDocument(this.pInterface, out Private_Document));
            
            // Same zero-to-null handling, applied to the document pointer.
            if (Private_Document == IntPtr.Zero)
                Document = null;
            else
                Document = new Document(Private_Document, false);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate Int32 DisableAllDelegate([In] IntPtr pInterface);
        [SecuritySafeCritical]
        public void DisableAll()
        {
            // Only the HRESULT is checked; no language state is read back or cached here.
            Marshal.ThrowExceptionForHR(this.pDisableAll(this.pInterface));
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate Int32 EnableAllDelegate([In] IntPtr pInterface);
        [SecuritySafeCritical]
        public void EnableAll()
        {
            Marshal.ThrowExceptionForHR(this.pEnableAll(this.pInterface));
        }

        /// <summary>
        /// Both arrays cross the boundary through the custom safe-array marshaler: Characters goes
        /// in as 16-bit values, and the bool array comes back from native code.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate Int32 SupportedCharactersDelegate([In] IntPtr pInterface, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeSafeArrayMarshaler))] UInt16[] Characters, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeSafeArrayMarshaler))] out bool[] Supported);
        [SecuritySafeCritical]
        public bool[] SupportedCharacters(UInt16[] Characters)
        {
            bool[] Private_Supported;
            // The returned array is whatever the marshaler produced; this method does not compare
            // its length with Characters.
            Marshal.ThrowExceptionForHR(this.pSupportedCharacters(this.pInterface, Characters, out Private_Supported));

            return Private_Supported;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate Int32 EnabledCharactersDelegate([In] IntPtr pInterface, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeSafeArrayMarshaler))] UInt16[] Characters, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeSafeArrayMarshaler))] out bool[] Enabled);
        [SecuritySafeCritical]
        public bool[] EnabledCharacters(UInt16[] Characters)
        {
            bool[] Private_Enabled;
            // Works like SupportedCharacters but calls the enabled-characters slot; the result is
            // likewise returned unchecked.
            Marshal.ThrowExceptionForHR(this.pEnabledCharacters(this.pInterface, Characters, out Private_Enabled));

            return Private_Enabled;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate Int32 GetCountDelegate([In] IntPtr pInterface, out Int32 Count);
        public Int32 Count
        {
            [SecuritySafeCritical]
            get 
            {
                Int32 Private_Count;
                // Asked of native code on every read, so the count is never stale in the wrapper.
                Marshal.ThrowExceptionForHR(this.pGetCount(this.pInterface, out Private_Count));
               
                return Private_Count;
            }
        }

        /// <summary>
        /// Handlers receive the language and a bool already converted from the native 16-bit flag.
        /// </summary>
        public delegate void LanguageChangedHandler(LANGUAGES Language, System.Boolean Enabled);
        public event LanguageChangedHandler OnLanguageChanged
        {
            add
            {
                // The handler is combined before Advise, so a notification arriving just after
                // advising already finds it.
                pLanguageChanged += value;
                pIRecognitionLanguagesEvents.Advise(this);
            }
            remove
            {
                pLanguageChanged -= value;
                // Unadvise runs on every removal, even for a handler that was never added, because
                // the subtraction does not report whether anything was removed.
                pIRecognitionLanguagesEvents.Unadvise(this);
            }
        }

        [Guid("0F3DA56E-6C42-43F1-A1A4-B3377B39AE13")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal class IRecognitionLanguagesEvents : Galtarix.OmniPageCSDK.IproPlus.Callback
        {
            /// <summary>
            /// Kept in a field so the delegate stays reachable while the sink exists. Native code
            /// holds only the function pointer made from it, and that pointer does not keep the
            /// delegate alive.
            /// </summary>
            internal IRecognitionLanguagesEvents.LanguageChangedDelegate pLanguageChanged;
            /// <summary>
            /// A weak reference with trackResurrection false, so a sink kept alive by native code
            /// does not keep the wrapper alive.
            /// </summary>
            internal System.WeakReference<RecognitionLanguages> pParent;

            internal delegate Int32 LanguageChangedDelegate([In] IntPtr pInterface, [In] LANGUAGES Language, [In] Int16 Enabled);
            internal Int32 LanguageChanged([In] IntPtr pInterface, [In] LANGUAGES Language, [In] Int16 Enabled)
            {
                RecognitionLanguages Private_Parent = null;
                // If the wrapper has been collected, TryGetTarget leaves the target null, and the
                // callback does nothing but return 0.
                pParent.TryGetTarget(out Private_Parent);
                if (Private_Parent != null && Private_Parent.pLanguageChanged != null)
                {
                    // Walks the invocation list instead of invoking the multicast delegate, so
                    // each handler runs in its own try block. An exception in one handler neither
                    // stops the others nor propagates back into native code.
                    foreach (LanguageChangedHandler Private_Delegate in Private_Parent.pLanguageChanged.GetInvocationList())
                    {
                        if (Private_Delegate != null)
                        {
                            try
                            {
                                // Only -1 becomes true, matching the Enabled property's encoding;
                                // for example, a native 1 reaches handlers as false.
                                Private_Delegate(Language, Enabled == (Int16)(-1) ? true : false);
                            }
                            catch { }
                        }
                    }
                }
               
                // Returns 0 (S_OK) whatever the handlers did, including when there were none.
                return 0;
            }
            
            [SecuritySafeCritical]
            internal IRecognitionLanguagesEvents(RecognitionLanguages parent)
            {
                pParent = new System.WeakReference<RecognitionLanguages>(parent, false);
            }

            /// <summary>
            /// Field order is the native table layout: the three IUnknown slots, then the single
            /// event method. The setters let the base class fill the first three slots.
            /// </summary>
            internal struct VTABLE : Galtarix.OmniPageCSDK.IproPlus.Callback.IVTable
            {
                public IntPtr pQueryInterface;
                public IntPtr pAddRef;
                public IntPtr pRelease;
                public IntPtr pLanguageChanged;
                
                public void SetQueryInterface(IntPtr ptr) { this.pQueryInterface = ptr; }
                public void SetAddRef(IntPtr ptr) { this.pAddRef = ptr; }
                public void SetRelease(IntPtr ptr) { this.pRelease = ptr; }
            }

            [SecuritySafeCritical]
            internal override void CreateInterface()
            {
                IRecognitionLanguagesEvents.VTABLE Private_VTable = new IRecognitionLanguagesEvents.VTABLE();
                // The delegate is stored in the field before its pointer is taken, so it cannot be
                // collected while native code may call through that pointer.
                pLanguageChanged = new LanguageChangedDelegate(this.LanguageChanged);
                Private_VTable.pLanguageChanged = Marshal.GetFunctionPointerForDelegate(pLanguageChanged);

                // The struct, with its event slot filled, is passed to the base class, which
                // builds the native interface from it.
                base.CreateInterface<IRecognitionLanguagesEvents.VTABLE>(Private_VTable);
            }
        }

        [SecuritySafeCritical]
        public override void Dispose()
        {
            if (pIRecognitionLanguagesEvents != null)
            {
                // UnadviseAll runs before the sink is dropped. Nulling the field makes a second
                // Dispose skip this block.
                this.pIRecognitionLanguagesEvents.UnadviseAll(this);
                this.pIRecognitionLanguagesEvents = null;
            }
            // base.Dispose runs last, after the sink has been detached.
            base.Dispose();
        }

        [SecuritySafeCritical]
        ~RecognitionLanguages()
        {
            // The finalizer repeats only the detach step; unlike Dispose, it does not call
            // base.Dispose.
            if (pIRecognitionLanguagesEvents != null)
            {
                this.pIRecognitionLanguagesEvents.UnadviseAll(this);
                this.pIRecognitionLanguagesEvents = null;
            }
        }
    } // Class
} //Namespace
