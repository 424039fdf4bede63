/*
 * Wraps one native recognition-language object reached through a raw interface pointer, and
 * exposes its identifiers, names, grouping and enabled flag as managed properties and methods. The
 * constructor reads the object's function table once into typed delegate fields. Each member then
 * calls its delegate with the stored pointer, turns a failing HRESULT into an exception, and
 * converts the result. The engine and document accessors return new wrappers around the pointers
 * they receive, or null when the pointer is zero. Construction must finish before any member is
 * used, because every member relies on the delegate fields being filled.
 */
using System;
using System.Security;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Galtarix.OmniPageCSDK.IproPlus
{
    public class RecognitionLanguage : CoClass
    {
        /// <summary>
        /// These are function pointers from the native table, one per native method, bound to typed
        /// delegates in the constructor. They stay null until the constructor runs, and nothing in
        /// this class reassigns them afterwards.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal RecognitionLanguage.GetIDDelegate pGetID;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal RecognitionLanguage.GetNameDelegate pGetName;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal RecognitionLanguage.GetName_639_1Delegate pGetName_639_1;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal RecognitionLanguage.GetName_639_2BDelegate pGetName_639_2B;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal RecognitionLanguage.GetName_639_3Delegate pGetName_639_3;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal RecognitionLanguage.GetName_WinDelegate pGetName_Win;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal RecognitionLanguage.GetUsableModuleDelegate pGetUsableModule;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal RecognitionLanguage.GetLanguageGroupDelegate pGetLanguageGroup;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal RecognitionLanguage.GetContinentDelegate pGetContinent;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal RecognitionLanguage.GetWinLangIDDelegate pGetWinLangID;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal RecognitionLanguage.SetEnabledDelegate pSetEnabled;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal RecognitionLanguage.GetEnabledDelegate pGetEnabled;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal RecognitionLanguage.GetEngineDelegate pGetEngine;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal RecognitionLanguage.GetDocumentDelegate pGetDocument;
        
        /// <summary>
        /// Returns the per-instance vtable field, so any caller going through the base-class
        /// property sees the same table that this constructor initialised.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal override VTable VTable { get { return this.vtable; } }
        /// <summary>
        /// Created per instance during field initialisation, before the constructor body runs, so
        /// Initialize can be called on it straight away.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal VTable vtable = new VTable();

        /// <summary>
        /// Binds the wrapper to ptrinterface and takes an extra native reference only when addref
        /// is true. The accessors in this file pass false, because they wrap pointers handed back
        /// through out parameters.
        /// </summary>
        [SecuritySafeCritical]
        internal RecognitionLanguage(IntPtr ptrinterface, bool addref)
        {
            // pInterface is the receiver passed as the first argument to every native call in this
            // class.
            this.pInterface = ptrinterface;
            // Initialize yields the starting cursor for the function reads below.
            IntPtr intPtr = vtable.Initialize(pInterface, false);
            // Each ReadFunction takes the cursor by ref, so the next read continues where this one
            // stopped. The order of these fourteen lines therefore decides which native slot each
            // delegate is bound to, and inserting or reordering a line shifts every later binding.
            pGetID = vtable.ReadFunction<RecognitionLanguage.GetIDDelegate>(ref intPtr);
            pGetName = vtable.ReadFunction<RecognitionLanguage.GetNameDelegate>(ref intPtr);
            pGetName_639_1 = vtable.ReadFunction<RecognitionLanguage.GetName_639_1Delegate>(ref intPtr);
            pGetName_639_2B = vtable.ReadFunction<RecognitionLanguage.GetName_639_2BDelegate>(ref intPtr);
            pGetName_639_3 = vtable.ReadFunction<RecognitionLanguage.GetName_639_3Delegate>(ref intPtr);
            pGetName_Win = vtable.ReadFunction<RecognitionLanguage.GetName_WinDelegate>(ref intPtr);
            pGetUsableModule = vtable.ReadFunction<RecognitionLanguage.GetUsableModuleDelegate>(ref intPtr);
            pGetLanguageGroup = vtable.ReadFunction<RecognitionLanguage.GetLanguageGroupDelegate>(ref intPtr);
            pGetContinent = vtable.ReadFunction<RecognitionLanguage.GetContinentDelegate>(ref intPtr);
            pGetWinLangID = vtable.ReadFunction<RecognitionLanguage.GetWinLangIDDelegate>(ref intPtr);
            pSetEnabled = vtable.ReadFunction<RecognitionLanguage.SetEnabledDelegate>(ref intPtr);
            pGetEnabled = vtable.ReadFunction<RecognitionLanguage.GetEnabledDelegate>(ref intPtr);
            pGetEngine = vtable.ReadFunction<RecognitionLanguage.GetEngineDelegate>(ref intPtr);
            pGetDocument = vtable.ReadFunction<RecognitionLanguage.GetDocumentDelegate>(ref intPtr);

            // The extra reference is taken only after all the reads, and only when the caller
            // asked for it.
            if (addref)
               vtable.pAddRef(pInterface);
        }

        /// <summary>
        /// Native signature: the first argument is the interface pointer, the HRESULT comes back as
        /// Int32, and the engine arrives as a raw pointer.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate Int32 GetEngineDelegate([In] IntPtr pInterface, out IntPtr Engine);
        [SecuritySafeCritical]
        public void GetEngine(out Engine Engine)
        {
            IntPtr Private_Engine;
            // ThrowExceptionForHR throws for a negative HRESULT and returns for success codes, so
            // the out pointer is examined only after a successful call.
            Marshal.ThrowExceptionForHR(this.pGetEngine(this.pInterface, out Private_Engine));
            
            // A zero pointer becomes null rather than a wrapper. Otherwise the wrapper is built
            // with addref false, taking over the pointer as it was returned.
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
            // Same pattern as GetEngine: a failing HRESULT throws, a zero pointer yields null, and
            // a nonzero pointer is wrapped without an extra reference.
            Marshal.ThrowExceptionForHR(this.pGetDocument(this.pInterface, out Private_Document));
            
            if (Private_Document == IntPtr.Zero)
                Document = null;
            else
                Document = new Document(Private_Document, false);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate Int32 GetContinentDelegate([In] IntPtr pInterface, out CONTINENT CONTINENT);
        public CONTINENT Continent
        {
            [SecuritySafeCritical]
            get 
            {
                CONTINENT Private_CONTINENT;
                // Read from the native object on every get; nothing is cached in the wrapper.
                Marshal.ThrowExceptionForHR(this.pGetContinent(this.pInterface, out Private_CONTINENT));
               
                return Private_CONTINENT;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate Int32 GetEnabledDelegate([In] IntPtr pInterface, out Int16 Enabled);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate Int32 SetEnabledDelegate([In] IntPtr pInterface, [In] Int16 value);
        public System.Boolean Enabled
        {
            [SecuritySafeCritical]
            get 
            {
                Int16 Private_Enabled;
                // The native flag is a 16-bit value rather than a bool, so the conversion is done
                // by hand below.
                Marshal.ThrowExceptionForHR(this.pGetEnabled(this.pInterface, out Private_Enabled));
               
                // Native true is -1, so only exactly -1 maps to true. Zero gives false, and any
                // other value, for example 1, also gives false.
                if (Private_Enabled != (Int16)(-1))
                    return false;

                return true;
            }
            [SecuritySafeCritical]
            set
            {
                // Writes -1 for true and 0 for false, the same encoding the getter checks for.
                Marshal.ThrowExceptionForHR(this.pSetEnabled(this.pInterface, value ? (Int16)(-1) : (Int16)0));
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate Int32 GetIDDelegate([In] IntPtr pInterface, out LANGUAGES ID);
        public LANGUAGES ID
        {
            [SecuritySafeCritical]
            get 
            {
                LANGUAGES Private_ID;
                // The enum value is copied out as native code wrote it. Marshalling an enum does
                // not validate it, so it may lie outside the named LANGUAGES members.
                Marshal.ThrowExceptionForHR(this.pGetID(this.pInterface, out Private_ID));
               
                return Private_ID;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate Int32 GetLanguageGroupDelegate([In] IntPtr pInterface, out BASIC_LANGUAGE_CHARSET Group);
        public BASIC_LANGUAGE_CHARSET LanguageGroup
        {
            [SecuritySafeCritical]
            get 
            {
                BASIC_LANGUAGE_CHARSET Private_Group;
                // Like ID, the group is passed through without any check on its value.
                Marshal.ThrowExceptionForHR(this.pGetLanguageGroup(this.pInterface, out Private_Group));
               
                return Private_Group;
            }
        }

        /// <summary>
        /// The BSTR returned by the native call is turned into a managed string by the custom
        /// marshaler named in the attribute. The same marshaler serves all five name getters in
        /// this class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate Int32 GetNameDelegate([In] IntPtr pInterface, [Out, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler))] out string Name);
        public string Name
        {
            [SecuritySafeCritical]
            get 
            {
                string Private_Name;
                // A failing HRESULT throws before Private_Name is returned, so callers never see a
                // partially filled result.
                Marshal.ThrowExceptionForHR(this.pGetName(this.pInterface, out Private_Name));
               
                return Private_Name;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate Int32 GetName_639_1Delegate([In] IntPtr pInterface, [Out, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler))] out string Name);
        public string Name_639_1
        {
            [SecuritySafeCritical]
            get 
            {
                string Private_Name;
                Marshal.ThrowExceptionForHR(this.pGetName_639_1(this.pInterface, out Private_Name));
               
                return Private_Name;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate Int32 GetName_639_2BDelegate([In] IntPtr pInterface, [Out, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler))] out string Name);
        public string Name_639_2B
        {
            [SecuritySafeCritical]
            get 
            {
                string Private_Name;
                Marshal.ThrowExceptionForHR(this.pGetName_639_2B(this.pInterface, out Private_Name));
               
                return Private_Name;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate Int32 GetName_639_3Delegate([In] IntPtr pInterface, [Out, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler))] out string Name);
        public string Name_639_3
        {
            [SecuritySafeCritical]
            get 
            {
                string Private_Name;
                Marshal.ThrowExceptionForHR(this.pGetName_639_3(this.pInterface, out Private_Name));
               
                return Private_Name;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate Int32 GetName_WinDelegate([In] IntPtr pInterface, [Out, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler))] out string Name);
        public string Name_Win
        {
            [SecuritySafeCritical]
            get 
            {
                string Private_Name;
                Marshal.ThrowExceptionForHR(this.pGetName_Win(this.pInterface, out Private_Name));
               
                return Private_Name;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate Int32 GetUsableModuleDelegate([In] IntPtr pInterface, out RM_FLAGS Module);
        public RM_FLAGS UsableModule
        {
            [SecuritySafeCritical]
            get 
            {
                RM_FLAGS Private_Module;
                // The flags value is returned exactly as native code wrote it, with no masking.
                Marshal.ThrowExceptionForHR(this.pGetUsableModule(this.pInterface, out Private_Module));
               
                return Private_Module;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate Int32 GetWinLangIDDelegate([In] IntPtr pInterface, out Int32 WinLangID);
        public Int32 WinLangID
        {
            [SecuritySafeCritical]
            get 
            {
                Int32 Private_WinLangID;
                // WinLangID is a plain Int32 copied from native code with no range check.
                Marshal.ThrowExceptionForHR(this.pGetWinLangID(this.pInterface, out Private_WinLangID));
               
                return Private_WinLangID;
            }
        }

    } // Class
} //Namespace
