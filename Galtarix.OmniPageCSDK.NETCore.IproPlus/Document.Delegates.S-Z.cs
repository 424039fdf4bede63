/*
 * Declares the signatures the Document wrapper uses on both sides of its native boundary. Four
 * public handler types are what subscribers implement to hear about statistics, thumbnail, title
 * and zoning-settings changes. The internal types are function-pointer shapes for calls into
 * native code. Each internal signature takes the raw interface pointer first, then the call's own
 * arguments, and returns an int result code instead of throwing, so whatever invokes one must
 * check that integer itself. Strings pass through a custom marshaler, enumerations and flags cross
 * as their declared integer types, and the internal types are hidden from editor completion.
 */
using global::System;
using global::System.Runtime.InteropServices;
using global::System.Runtime.CompilerServices;
using System.CodeDom.Compiler;
using System.ComponentModel;
using Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers;
namespace Galtarix.OmniPageCSDK.IproPlus
{
    public partial class Document : CoClass
    {
        #region delegates
        /// <summary>
        /// Every public handler receives the raising Document together with an integer UniqueID, so
        /// one method can subscribe to several documents and still tell which one fired.
        /// </summary>
        public delegate void StatisticsChangedHandler(Document Document, int UniqueID);
        /// <summary>
        /// Width, Height and BackColor arrive with the notice itself. BackColor is an unsigned
        /// 32-bit value, the same type as the Color argument of SetThumbnailImgInfoDelegate, so a
        /// handler can compare the two without conversion.
        /// </summary>
        public delegate void ThumbnailsChangedHandler(Document Document, int UniqueID, int Width, int Height, uint BackColor);
        /// <summary>
        /// The new title is delivered as a string in the call, so a handler does not need to read
        /// it back from the document.
        /// </summary>
        public delegate void TitleChangedHandler(Document Document, int UniqueID, string Title);
        public delegate void ZoningSettingsChangedHandler(Document Document, int UniqueID);
        /// <summary>
        /// pInterface is the native instance the call acts on, and the delegate does nothing to
        /// keep its owner alive, so the pointer must stay valid for the whole call. The MarshalType
        /// string is resolved by name when the call runs. Its assembly name, version and public key
        /// token must therefore match the marshaler assembly actually deployed, or the failure
        /// shows up as a type-load error at run time, not at compile time. The five Variant
        /// arguments go by value as Variant structs, so differently typed values can travel through
        /// one parameter type.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SaveImagesDelegate(
                [In] IntPtr pInterface,
                [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] 
                    string FileName, 
                [In] IMF_FORMAT Format, 
                [In] Variant MultiPage, 
                [In] Variant Range, 
                [In] Variant NumberingBase, 
                [In] Variant NumberingDigits, 
                [In] Variant IMAGEINDEX);
        /// <summary>
        /// Only the target file name crosses the boundary. Success or failure is known only from
        /// the returned int.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SaveSettingsDelegate(
                [In] IntPtr pInterface,
                [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")]  
                    string SettingFile);
        /// <summary>
        /// UsedScanner goes in as a raw pointer, not a managed object. FirstPage is an out pointer
        /// that the native side writes, and the wrapper receives only that address. Building a page
        /// object from it and managing its lifetime is up to the caller.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int ScanImageDelegate(
                [In] IntPtr pInterface,
                [In] IntPtr UsedScanner, 
                [In] int InsertPos, 
                [Out] out IntPtr FirstPage);
        /// <summary>
        /// Flag-like settings such as this one are declared as a 16-bit short, so the native side
        /// receives exactly that width. Declaring them as bool would change the marshaled size,
        /// because bool marshals by default as a 4-byte value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetActiveDelegate(
                [In] IntPtr pInterface, 
                [In] short value);
        /// <summary>
        /// The Column, Graphics and Table setters take int while the Form setter takes short. Each
        /// width must keep matching its native setter, because a mismatched width makes the
        /// argument read wrongly.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetAutoZoning_ColumnDelegate(
                [In] IntPtr pInterface, 
                [In] int value);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetAutoZoning_FormDelegate(
                [In] IntPtr pInterface, 
                [In] short value);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetAutoZoning_GraphicsDelegate(
                [In] IntPtr pInterface, 
                [In] int value);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetAutoZoning_TableDelegate(
                [In] IntPtr pInterface, 
                [In] int value);
        /// <summary>
        /// Binarization and Conversion both take the IMG_CONVERSION type, so values of that one
        /// enumeration serve both setters.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetBinarizationDelegate(
                [In] IntPtr pInterface, 
                [In] IMG_CONVERSION value);
        /// <summary>
        /// Brightness and BrightnessThreshold are separate setters with plain int arguments. The
        /// signature sets no range on either value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetBrightnessDelegate(
                [In] IntPtr pInterface, 
                [In] int value);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetBrightnessThresholdDelegate(
                [In] IntPtr pInterface, 
                [In] int value);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetCheckDelegate(
                [In] IntPtr pInterface, 
                [In] short value);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetConversionDelegate(
                [In] IntPtr pInterface,
                [In] IMG_CONVERSION value);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetCorrectionDelegate(
                [In] IntPtr pInterface,
                [In] short value);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetDecompMethodDelegate(
                [In] IntPtr pInterface, 
                [In] IMG_DECOMP value);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetDefaultFillingMethodDelegate(
                [In] IntPtr pInterface, 
                [In] FILLINGMETHOD value);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetDefaultRecognitionModuleDelegate(
                [In] IntPtr pInterface, 
                [In] RECOGNITIONMODULE value);
        /// <summary>
        /// No argument follows the interface pointer, so the returned code is the only result this
        /// call produces.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetDefaultsDelegate(
                [In] IntPtr pInterface);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetDeskewDelegate(
                [In] IntPtr pInterface, 
                [In] IMG_DESKEW value);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetDespeckleModeDelegate(
                [In] IntPtr pInterface, 
                [In] short value);
        /// <summary>
        /// Type selects which document property is set, and Value always travels as a string
        /// whatever that property holds. Any parsing is left to the native side.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetDocumentPropertyDelegate(
                [In] IntPtr pInterface, 
                [In] DOCUMENT_PROPERTY Type,
                [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] 
                    string Value);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetDownSampleDelegate(
                [In] IntPtr pInterface, 
                [In] short value);
        /// <summary>
        /// All three weights cross in one call, so they change together rather than through three
        /// separate setters.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetDropoutColorWeightsDelegate(
                [In] IntPtr pInterface, 
                [In] int Red, 
                [In] int Green, 
                [In] int Blue);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetFaxCorrectionDelegate(
                [In] IntPtr pInterface,
                [In] short value);
        /// <summary>
        /// SetFilter takes the CHR_FILTER enumeration while SetFilterPlus takes a string. They are
        /// separate entry points, and neither converts into the other here.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetFilterDelegate(
                [In] IntPtr pInterface,
                [In] CHR_FILTER value);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetFilterPlusDelegate(
                [In] IntPtr pInterface, 
                [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] 
                    string value);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetFindBarZonesDelegate(
                 [In]IntPtr pInterface, 
                [In] short value);
        /// <summary>
        /// HNR box height, spacing and width each have their own single-int setter, so they change
        /// one call at a time. HNRSpaceIncluded is a short flag, and HNRStyle takes an HNR_STYLE
        /// value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetHNRBoxHeightDelegate(
                [In] IntPtr pInterface, 
                [In] int value);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetHNRBoxSpaceDelegate(
                [In] IntPtr pInterface, 
                [In] int value);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetHNRBoxWidthDelegate(
                [In] IntPtr pInterface, 
                [In] int value);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetHNRSpaceIncludedDelegate(
                [In] IntPtr pInterface, 
                [In] short value);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetHNRStyleDelegate(
                [In] IntPtr pInterface, 
                [In] HNR_STYLE value);
        /// <summary>
        /// Inversion, Deskew, Rotation, ResEnhancement and DecompMethod each take their own
        /// enumeration, which crosses as its underlying integer.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetInversionDelegate(
                [In] IntPtr pInterface,
                [In] IMG_INVERT value);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetKeepOCRImageDelegate(
                [In] IntPtr pInterface,
                [In] short value);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetKeepOriginalImageDelegate(
                [In] IntPtr pInterface, 
                [In] short value);
        /// <summary>
        /// The language selection travels as one string. No list or structure is marshaled here, so
        /// any splitting happens in native code.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetLanguagePlusDelegate(
                [In] IntPtr pInterface, 
                [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] 
                    string value);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetLegalPleadingDelegate(
                [In] IntPtr pInterface, 
                [In] short value);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetLookForHeaderFooterDelegate(
                [In] IntPtr pInterface, 
                [In] short value);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetLookForHyperlinksDelegate(
                [In] IntPtr pInterface, 
                [In] short value);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetMORFaxDelegate(
                [In] IntPtr pInterface, 
                [In] short value);
        /// <summary>
        /// Missing and rejection symbols are passed as whole strings, and nothing in these
        /// signatures limits them to a single character.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetMissingSymbolDelegate(
                [In] IntPtr pInterface, 
                [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] 
                    string value);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetNongriddedTableDetectDelegate(
                [In] IntPtr pInterface, 
                [In] short value);
        /// <summary>
        /// The thread count is a plain int with no range check in the signature, so zero, negative
        /// or oversized values reach native code unchanged.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetOCRThreadCountDelegate(
                [In] IntPtr pInterface, 
                [In] int value);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetOMRFillDelegate(
                [In] IntPtr pInterface, 
                [In] short value);
        /// <summary>
        /// OMRFrame and OMRSensitivity take their own enumerations, while OMRFill is a short flag.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetOMRFrameDelegate(
                [In] IntPtr pInterface, 
                [In] OMR_FRAME value);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetOMRSensitivityDelegate(
                [In] IntPtr pInterface, 
                [In] OMR_SENSE value);
        /// <summary>
        /// A Name paired with a short Embedded flag is the shape shared by the preprocess-template,
        /// training-data, zone-template and user-dictionary setters.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetPreprocessTemplateDelegate(
                [In] IntPtr pInterface, 
                [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] 
                    string Name, 
                [In] short Embedded);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetRejectionSymbolDelegate(
                [In] IntPtr pInterface, 
                [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] 
                    string value);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetResEnhancementDelegate(
                [In] IntPtr pInterface, 
                [In] IMG_RESENH value);
        /// <summary>
        /// RetainColors takes a RETAINCOLOR value rather than a flag, so it can hold more than two
        /// states.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetRetainColorsDelegate(
                [In] IntPtr pInterface, 
                [In] RETAINCOLOR value);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetRotationDelegate(
                [In] IntPtr pInterface, 
                [In] IMG_ROTATE value);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetSingleLanguageDetectionDelegate(
                [In] IntPtr pInterface,
                [In] short value);
        /// <summary>
        /// The slope is a single int with no unit or range fixed by the signature.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetSlopeDelegate(
                [In]IntPtr pInterface, 
                [In] int value);
        /// <summary>
        /// SpellLanguage and UILang both take the LANGUAGES type, so one set of values serves both.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetSpellLanguageDelegate(
                [In] IntPtr pInterface, 
                [In] LANGUAGES value);
        /// <summary>
        /// Info is passed as a raw pointer to memory the caller prepares. ComAliasName only records
        /// the COM type name for tooling and does not change how the uint Color is marshaled.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetThumbnailImgInfoDelegate(
                [In] IntPtr pInterface, 
                [In] IntPtr Info, 
                [In, ComAliasName("stdole.OLE_COLOR")] uint Color);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetTitleDelegate(
                [In] IntPtr pInterface, 
                [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] 
                    string value);
        /// <summary>
        /// TradeOff takes an RMTRADEOFF value, and DefaultRecognitionModule and
        /// DefaultFillingMethod likewise each take their own enumeration.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetTradeOffDelegate(
                [In] IntPtr pInterface, 
                [In] RMTRADEOFF value);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetTrainingDataDelegate(
                [In] IntPtr pInterface, 
                [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] 
                    string Name, 
                [In] short Embedded);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetUILangDelegate(
                [In] IntPtr pInterface, 
                [In] LANGUAGES value);
        /// <summary>
        /// This setter extends the Name and Embedded pair with a SectionName passed as a Variant,
        /// so the section can be given in whatever form the Variant holds.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetUserDictionaryDelegate(
                [In] IntPtr pInterface, 
                [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] 
                    string Name, 
                [In] short Embedded, 
                [In] Variant SectionName);
        /// <summary>
        /// The handle is an IntPtr, so it keeps the full pointer width of the process, 64 bits in a
        /// 64-bit process, and is not cut to 32 bits.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetWindowHandleDelegate(
                [In] IntPtr pInterface,
                [In] IntPtr value);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetZoneTemplateDelegate(
                [In] IntPtr pInterface, 
                [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] 
                    string Name, 
                [In] short Embedded);
        /// <summary>
        /// All zoning flags go as one int in a single call, so changing one means passing the
        /// complete value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetZoningFlagsDelegate(
                [In] IntPtr pInterface, 
                [In] int value);

        
        #endregion
	}
}
