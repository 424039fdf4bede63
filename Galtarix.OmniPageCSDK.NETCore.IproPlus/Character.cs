using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security;
using System.Runtime.Versioning;
namespace Galtarix.OmniPageCSDK.IproPlus
{
    /// <summary>
    /// Wraps one native character interface pointer. Every member calls straight through a function
    /// read from that pointer's vtable, so each property read is a fresh native call and nothing is
    /// cached on the managed side.
    /// </summary>
    public class Character : CoClass
    {
        /// <summary>
        /// All fields are internal to this assembly
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never),System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] internal GetleftDelegate pGetleft ;
        [EditorBrowsable(EditorBrowsableState.Never),System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] internal GettopDelegate pGettop ;
        [EditorBrowsable(EditorBrowsableState.Never),System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] internal GetWidthDelegate pGetWidth ;
        [EditorBrowsable(EditorBrowsableState.Never),System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] internal GetHeightDelegate pGetHeight ;
        [EditorBrowsable(EditorBrowsableState.Never),System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] internal GetBaseDelegate pGetBase ;
        [EditorBrowsable(EditorBrowsableState.Never),System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] internal GetCodeDelegate pGetCode ;
        [EditorBrowsable(EditorBrowsableState.Never),System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] internal GetConfidenceDelegate pGetConfidence ;
        [EditorBrowsable(EditorBrowsableState.Never),System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] internal GetCertainWordDelegate pGetCertainWord ;
        [EditorBrowsable(EditorBrowsableState.Never),System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] internal GetFontSizeDelegate pGetFontSize ;
        [EditorBrowsable(EditorBrowsableState.Never),System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] internal GetFontDelegate pGetFont ;
        [EditorBrowsable(EditorBrowsableState.Never),System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] internal GetDataDelegate pGetData ;
        [EditorBrowsable(EditorBrowsableState.Never),System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] internal GetLanguageDelegate pGetLanguage ;
        [EditorBrowsable(EditorBrowsableState.Never),System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] internal GetLanguage2Delegate pGetLanguage2 ;
        [EditorBrowsable(EditorBrowsableState.Never),System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] internal GetForeColorDelegate pGetForeColor ;
        [EditorBrowsable(EditorBrowsableState.Never),System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] internal GetBackColorDelegate pGetBackColor ;
        [EditorBrowsable(EditorBrowsableState.Never),System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] internal GetEngineDelegate pGetEngine ;
        [EditorBrowsable(EditorBrowsableState.Never),System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] internal GetDocumentDelegate pGetDocument ;
        [EditorBrowsable(EditorBrowsableState.Never),System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] internal GetGuessesDelegate pGetGuesses ;
        [EditorBrowsable(EditorBrowsableState.Never),System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] internal GetSuggestionsDelegate pGetSuggestions ;
        [EditorBrowsable(EditorBrowsableState.Never),System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] internal GetSpaceInfoDelegate pGetSpaceInfo ;

        /// <summary>
        /// CoClass reaches AddRef and Release for the wrapped pointer through this property, so it
        /// must return the same table the constructor filled.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] internal override VTable VTable
        { 
            get
            {
                return vtable ;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never), System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] internal VTable vtable = new VTable() ;
        /// <summary>
        /// With addref false the wrapper takes over a reference the caller already holds, as with
        /// out pointers returned by native calls. With addref true it takes a new one. Either way,
        /// Dispose or the finalizer releases exactly one.
        /// </summary>
        [SecuritySafeCritical]
        internal Character(IntPtr ptrinterface, bool addref) 
        {
            pInterface = ptrinterface ;
            // The cursor starts at this interface's first own slot, and each ReadFunction call
            // moves it on by one slot. These reads must therefore stay in the native slot order.
            // Inserting, removing or swapping a line binds every later delegate to the wrong
            // native function. The order of the field declarations above does not matter.
            IntPtr cursor = vtable.Initialize(pInterface, false) ;
            pGetleft = vtable.ReadFunction<GetleftDelegate>(ref cursor) ;
            pGettop = vtable.ReadFunction<GettopDelegate>(ref cursor) ;
            pGetWidth = vtable.ReadFunction<GetWidthDelegate>(ref cursor) ;
            pGetHeight = vtable.ReadFunction<GetHeightDelegate>(ref cursor) ;
            pGetBase = vtable.ReadFunction<GetBaseDelegate>(ref cursor) ;
            pGetCode = vtable.ReadFunction<GetCodeDelegate>(ref cursor) ;
            pGetConfidence = vtable.ReadFunction<GetConfidenceDelegate>(ref cursor) ;
            pGetCertainWord = vtable.ReadFunction<GetCertainWordDelegate>(ref cursor) ;
            pGetFontSize = vtable.ReadFunction<GetFontSizeDelegate>(ref cursor) ;
            pGetFont = vtable.ReadFunction<GetFontDelegate>(ref cursor) ;
            pGetData = vtable.ReadFunction<GetDataDelegate>(ref cursor) ;
            pGetLanguage = vtable.ReadFunction<GetLanguageDelegate>(ref cursor) ;
            pGetLanguage2 = vtable.ReadFunction<GetLanguage2Delegate>(ref cursor) ;
            pGetForeColor = vtable.ReadFunction<GetForeColorDelegate>(ref cursor) ;
            pGetBackColor = vtable.ReadFunction<GetBackColorDelegate>(ref cursor) ;
            pGetEngine = vtable.ReadFunction<GetEngineDelegate>(ref cursor) ;
            pGetDocument = vtable.ReadFunction<GetDocumentDelegate>(ref cursor) ;
            pGetGuesses = vtable.ReadFunction<GetGuessesDelegate>(ref cursor) ;
            pGetSuggestions = vtable.ReadFunction<GetSuggestionsDelegate>(ref cursor) ;
            pGetSpaceInfo = vtable.ReadFunction<GetSpaceInfoDelegate>(ref cursor) ;
            if (addref) 
            {
                vtable.pAddRef(pInterface) ;
            }
        }


        /// <summary>
        ///   Returns the engine that created this component.  (Please refer to the OnlineHelp for the detailed API description)
        /// </summary>
        [SecuritySafeCritical]
        public void GetEngine(out Engine pValue)
        {
            IntPtr value  ;
            // ThrowExceptionForHR throws only for failure HRESULTs. Success codes, including
            // nonzero ones, fall through with whatever value the native call wrote.
            Marshal.ThrowExceptionForHR(pGetEngine(pInterface, out value)) ;
            // A zero pointer yields null rather than a wrapper around nothing. addref is false
            // because, under COM rules, an interface pointer returned through an out parameter
            // already carries a reference for the caller. Each call makes a separate wrapper that
            // must be disposed on its own.
            pValue = value==IntPtr.Zero ? null : new Engine(value, false) ;
        }


        /// <summary>
        /// Retrieves the document object that contains this character 
        /// </summary>
        [SecuritySafeCritical]
        public void GetDocument(out Document pValue)
        {
            IntPtr value  ;
            Marshal.ThrowExceptionForHR(pGetDocument(pInterface, out value)) ;
            pValue = value==IntPtr.Zero ? null : new Document(value, false) ;
        }


        /// <summary>
        /// Every delegate here mirrors one native slot. The first argument is the interface pointer
        /// itself, and the int result is the HRESULT.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetDocumentDelegate([In] IntPtr  pInterface, out IntPtr pValue) ;
        /// <summary>
        ///   Retrieve the space information for this character, if any  (Please refer to the OnlineHelp for the detailed API description)
        /// </summary>
        [SecuritySafeCritical]
        public void GetSpaceInfo(out int Count, out int Type)
        {
            // Both values are passed through exactly as the native side reports them, with no
            // range check.
            Marshal.ThrowExceptionForHR(pGetSpaceInfo(pInterface, out Count, out Type)) ;
        }


        [EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetSpaceInfoDelegate([In] IntPtr  pInterface, out int Count, out int Type) ;
        /// <summary>
        ///   Retrieves the color behind this character  (Please refer to the OnlineHelp for the detailed API description)
        /// </summary>
        public uint BackColor
        {
            // The native type is OLE_COLOR, read as unsigned so the high byte is kept as is and no
            // sign extension happens when the value is widened.
            [SecuritySafeCritical]
            get
            {
                uint Color ;
                Marshal.ThrowExceptionForHR(pGetBackColor(pInterface, out Color)) ;
                return Color ;
            }
        }

        /// <summary>
        ///   Returns the number of pixels between the bottom of this character and the baseline.  (Please refer to the OnlineHelp for the detailed API description)
        /// </summary>
        public int Base
        {
            [SecuritySafeCritical]
            get
            {
                int Base ;
                Marshal.ThrowExceptionForHR(pGetBase(pInterface, out Base)) ;
                return Base ;
            }
        }

        /// <summary>
        ///   Indicates whether the word in which this character is a part is a dictionary-certain word.  (Please refer to the OnlineHelp for the detailed API description)
        /// </summary>
        public bool CertainWord
        {
            [SecuritySafeCritical]
            get
            {
                // This must stay a short: the native flag is a 16-bit VARIANT_BOOL, and a wider
                // type would not match the slot's signature.
                short CertainWord ;
                Marshal.ThrowExceptionForHR(pGetCertainWord(pInterface, out CertainWord)) ;
                // VARIANT_BOOL true is -1, written here as 0xffff, and false is 0. Only exactly -1
                // maps to true, so any other nonzero value reads as false.
                return CertainWord==unchecked((short)0xffff) ;
            }
        }

        /// <summary>
        ///   Returns the character code for this character.  (Please refer to the OnlineHelp for the detailed API description)
        /// </summary>
        public int Code
        {
            [SecuritySafeCritical]
            get
            {
                int Code ;
                Marshal.ThrowExceptionForHR(pGetCode(pInterface, out Code)) ;
                return Code ;
            }
        }

        /// <summary>
        ///   Returns the OCR recognition confidence level.  (Please refer to the OnlineHelp for the detailed API description)
        /// </summary>
        public int Confidence
        {
            [SecuritySafeCritical]
            get
            {
                int Confidence ;
                Marshal.ThrowExceptionForHR(pGetConfidence(pInterface, out Confidence)) ;
                return Confidence ;
            }
        }

        /// <summary>
        ///   References a function to identify which post-recognition processes have taken place.  (Please refer to the OnlineHelp for the detailed API description)
        /// </summary>
        public int Data
        {
            [SecuritySafeCritical]
            get
            {
                int Data ;
                Marshal.ThrowExceptionForHR(pGetData(pInterface, out Data)) ;
                return Data ;
            }
        }

        /// <summary>
        ///   Retrieves the name of the font to which this character belongs  (Please refer to the OnlineHelp for the detailed API description)
        /// </summary>
        public int Font
        {
            [SecuritySafeCritical]
            get
            {
                int Font ;
                Marshal.ThrowExceptionForHR(pGetFont(pInterface, out Font)) ;
                return Font ;
            }
        }

        /// <summary>
        ///   References a function to retrieve the size of the font to which an OmniPage Character component belongs.  (Please refer to the OnlineHelp for the detailed API description)
        /// </summary>
        public int FontSize
        {
            [SecuritySafeCritical]
            get
            {
                int FontSize ;
                Marshal.ThrowExceptionForHR(pGetFontSize(pInterface, out FontSize)) ;
                return FontSize ;
            }
        }

        /// <summary>
        ///   Retrieves the color of this character.  (Please refer to the OnlineHelp for the detailed API description)
        /// </summary>
        public uint ForeColor
        {
            [SecuritySafeCritical]
            get
            {
                uint Color ;
                Marshal.ThrowExceptionForHR(pGetForeColor(pInterface, out Color)) ;
                return Color ;
            }
        }

        /// <summary>
        ///   References a function to return an array of OCR character alternatives  (Please refer to the OnlineHelp for the detailed API description)
        /// </summary>
        public short[] Guesses
        {
            [SecuritySafeCritical]
            get
            {
                // The array is built by the custom marshaler named in GetGuessesDelegate from the
                // native safe array.
                short[] Guesses ;
                Marshal.ThrowExceptionForHR(pGetGuesses(pInterface, out Guesses)) ;
                return Guesses ;
            }
        }

        /// <summary>
        ///   Returns the height of the character  (Please refer to the OnlineHelp for the detailed API description)
        /// </summary>
        public int Height
        {
            [SecuritySafeCritical]
            get
            {
                int Height ;
                Marshal.ThrowExceptionForHR(pGetHeight(pInterface, out Height)) ;
                return Height ;
            }
        }

        /// <summary>
        ///   Retrieves the OCR language used to confirm this character.  (Please refer to the OnlineHelp for the detailed API description)
        /// </summary>
        public LANGUAGES Language
        {
            [SecuritySafeCritical]
            get
            {
                LANGUAGES Language ;
                // LANGUAGES is marshaled as its underlying integer. A native value that no member
                // names still comes back as that number, cast to the enum.
                Marshal.ThrowExceptionForHR(pGetLanguage(pInterface, out Language)) ;
                return Language ;
            }
        }

        /// <summary>
        ///  Returns the language code of the language associated with this character object.  (Please refer to the OnlineHelp for the detailed API description)
        /// </summary>
        public int Language2
        {
            [SecuritySafeCritical]
            get
            {
                int Language2 ;
                Marshal.ThrowExceptionForHR(pGetLanguage2(pInterface, out Language2)) ;
                return Language2 ;
            }
        }

        /// <summary>
        /// Returns an array of OCR character alternatives
        /// </summary>
		public string[] Suggestions
		{
			[SecuritySafeCritical]
			get
			{
                string[] Suggestions ;
				// Same safe-array marshaler as Guesses, with string elements instead of short.
				Marshal.ThrowExceptionForHR(pGetSuggestions(pInterface, out Suggestions)) ;
				return Suggestions ;
			}
		}

        /// <summary>
        ///   Returns the width of the character  (Please refer to the OnlineHelp for the detailed API description)
        /// </summary>
        public int Width
        {
            [SecuritySafeCritical]
            get
            {
                int Width ;
                Marshal.ThrowExceptionForHR(pGetWidth(pInterface, out Width)) ;
                return Width ;
            }
        }

        /// <summary>
        ///   Returns the position of the left corner of this character.  (Please refer to the OnlineHelp for the detailed API description)
        /// </summary>
        public int left
        {
            [SecuritySafeCritical]
            get
            {
                int left ;
                Marshal.ThrowExceptionForHR(pGetleft(pInterface, out left)) ;
                return left ;
            }
        }

        /// <summary>
        ///   Returns the position of the top of this character.  (Please refer to the OnlineHelp for the detailed API description)
        /// </summary>
        public int top
        {
            [SecuritySafeCritical]
            get
            {
                int top ;
                Marshal.ThrowExceptionForHR(pGettop(pInterface, out top)) ;
                return top ;
            }
        }

        /// <summary>
        /// The order of these delegate declarations is free. Only the read order in the constructor
        /// has to follow the native slots.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetleftDelegate([In] IntPtr  pInterface, out int left) ;
        [EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GettopDelegate([In] IntPtr  pInterface, out int top) ;
        [EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetWidthDelegate([In] IntPtr  pInterface, out int Width) ;
        [EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetHeightDelegate([In] IntPtr  pInterface, out int Height) ;
        [EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetBaseDelegate([In] IntPtr  pInterface, out int Base) ;
        [EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetCodeDelegate([In] IntPtr  pInterface, out int Code) ;
        [EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetConfidenceDelegate([In] IntPtr  pInterface, out int Confidence) ;
        /// <summary>
        /// short matches the 16-bit VARIANT_BOOL the native slot writes.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetCertainWordDelegate([In] IntPtr  pInterface, out short CertainWord) ;
        [EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetFontSizeDelegate([In] IntPtr  pInterface, out int FontSize) ;
        [EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetFontDelegate([In] IntPtr  pInterface, out int Font) ;
        [EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetDataDelegate([In] IntPtr  pInterface, out int Data) ;
        [EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetLanguageDelegate([In] IntPtr  pInterface, out LANGUAGES Language) ;
        [EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetLanguage2Delegate([In] IntPtr  pInterface, out int Language2) ;
        /// <summary>
        /// ComAliasName only records the native type name. The marshaling itself is decided by the
        /// uint parameter.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetForeColorDelegate([In] IntPtr  pInterface, [ComAliasName("stdole.OLE_COLOR")]out uint Color) ;
        [EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetBackColorDelegate([In] IntPtr  pInterface, [ComAliasName("stdole.OLE_COLOR")]out uint Color) ;
        [EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetEngineDelegate([In] IntPtr  pInterface, out IntPtr pValue) ;
        /// <summary>
        /// MarshalType is an assembly-qualified type name. Its assembly name, version and public
        /// key token must match the marshaler assembly actually shipped, or the runtime cannot load
        /// the marshaler and the call fails when it is made.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetGuessesDelegate([In] IntPtr  pInterface, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeSafeArrayMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")]out short[] Guesses) ;
        [EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetSuggestionsDelegate([In] IntPtr  pInterface, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeSafeArrayMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")]out string[] Suggestions) ;
    }
}
