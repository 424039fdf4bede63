/*
 * Declares, inside the Document class, the delegate types used to call a native document object
 * and to report its events back to subscribers. Each internal delegate describes one native
 * method: the raw interface pointer comes first, then the inputs, then any outputs as out
 * parameters, and an int comes back as the call's result code, so a native function pointer can be
 * invoked through it. String parameters pass through a custom marshaler named by
 * assembly-qualified type name, and other native objects come back as bare IntPtr values. The five
 * public handler delegates hand event subscribers the Document, and two of them let the subscriber
 * write a value back.
 */
using System;
using System.Runtime.InteropServices;
using System.Reflection.Emit;
using System.ComponentModel;
using System.Runtime.InteropServices.ComTypes;
using Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers;
namespace Galtarix.OmniPageCSDK.IproPlus
{
    public partial class Document : CoClass
    {
        /// <summary>
        /// EditorBrowsable(Never) keeps these delegates out of IntelliSense. The pieces of
        /// MarshalType are all constants, so the compiler joins them into one type name, as
        /// attribute arguments must be constant. The runtime looks that marshaler type up by name
        /// in the named assembly when a call is marshalled. Renaming the marshaler class or its
        /// assembly therefore breaks every string parameter declared this way. Here Type selects
        /// what is set, Name is the string key and Data carries the value.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int CDSetDataDelegate( [ In ] System.IntPtr pInterface, [ In ] CD_TYPE Type, [ In ] [ MarshalAs( UnmanagedType.CustomMarshaler, MarshalType = "" + "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler" + ", " + "Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers" + ", Version=" + "21.1.0.0" + ", Culture=neutral, PublicKeyToken=" + "60828db85fc49b42" ) ] string Name, [ In ] Variant Data );
        
        /// <summary>
        /// CanContinue is passed by ref, so the raising code reads back whatever the handler
        /// assigned. With several subscribers on one multicast delegate, the same variable passes
        /// through each handler in turn and the last write wins. If no handler assigns it, the
        /// value the raiser passed in stays.
        /// </summary>
        public delegate void CanContinueHandler(  Document Document, int UniqueID,  ref bool CanContinue );
        
        /// <summary>
        /// Page and Zone locate the checked Word, and Opinion is passed by ref so the handler can
        /// replace the verdict. As with CanContinue, an unassigned Opinion keeps the value the
        /// raising code put in, and among several subscribers the last write wins.
        /// </summary>
        public delegate void CheckHandler(  Document Document, int Page, int Zone,  string Word,  ref CHECKWORDRETURNCODE Opinion );
        
        /// <summary>
        /// Takes only the interface pointer, so the int return is the only thing the call reports.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int CleanBuffersDelegate( [ In ] System.IntPtr pInterface );
        
        /// <summary>
        /// No inputs or outputs besides the interface pointer; the outcome is seen only through the
        /// returned int.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int ClearModifiedDelegate( [ In ] System.IntPtr pInterface );
        
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int CloseDelegate( [ In ] System.IntPtr pInterface );
        
        /// <summary>
        /// FileName is marshalled in as a string. Converter is a raw pointer to another native
        /// object, which the caller must supply already live. Pages is a Variant, so one parameter
        /// can carry different forms of page selection. The parameter order here (name, converter,
        /// pages) differs from ProcessPagesDelegate, so the two must not be treated as
        /// interchangeable.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int ConvertResultsDelegate( [ In ] System.IntPtr pInterface, [ In ] [ MarshalAs( UnmanagedType.CustomMarshaler, MarshalType = "" + "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler" + ", " + "Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers" + ", Version=" + "21.1.0.0" + ", Culture=neutral, PublicKeyToken=" + "60828db85fc49b42" ) ] string FileName, [ In ] System.IntPtr Converter, [ In ] Variant Pages );
        
        /// <summary>
        /// Closed, loaded and saved notifications share this shape: the Document and an int ID,
        /// with no ref or out parameter, so handlers cannot send anything back to the raiser.
        /// </summary>
        public delegate void DocumentClosedHandler(  Document Document, int UniqueID );
        
        public delegate void DocumentLoadedHandler(  Document Document, int UniqueID );
        
        public delegate void DocumentSavedHandler(  Document Document, int UniqueID );
        
        /// <summary>
        /// The flag crosses as a 16-bit short rather than bool, so the caller chooses the numeric
        /// value written.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int EnableUIModeDelegate( [ In ] System.IntPtr pInterface, [ In ] short Enable );
        
        /// <summary>
        /// The workflow is named by a single marshalled string, and the int return is the only
        /// result.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int ExecuteWorkflowDelegate( [ In ] System.IntPtr pInterface, [ In ] [ MarshalAs( UnmanagedType.CustomMarshaler, MarshalType = "" + "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler" + ", " + "Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers" + ", Version=" + "21.1.0.0" + ", Culture=neutral, PublicKeyToken=" + "60828db85fc49b42" ) ] string FileName );
        
        /// <summary>
        /// Every Get delegate follows this pattern: the property value arrives through the out
        /// parameter while the int return carries the call's outcome. Callers need both to know
        /// whether the value was filled in.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetActiveDelegate( [ In ] System.IntPtr pInterface, out short IsActive );
        
        /// <summary>
        /// The active page comes back as a raw IntPtr, not as a managed wrapper; turning it into a
        /// usable object is left to the caller.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetActivePageDelegate( [ In ] System.IntPtr pInterface, out System.IntPtr ActivePage );
        
        /// <summary>
        /// The column, graphics and table auto-zoning values are int, while the form value is a
        /// short. A shared reader for all four would have to handle both widths.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetAutoZoning_ColumnDelegate( [ In ] System.IntPtr pInterface, out int AutoZoning );
        
        /// <summary>
        /// Unlike its three siblings, this value is a short, not an int.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetAutoZoning_FormDelegate( [ In ] System.IntPtr pInterface, out short AutoZoning );
        
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetAutoZoning_GraphicsDelegate( [ In ] System.IntPtr pInterface, out int AutoZoning );
        
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetAutoZoning_TableDelegate( [ In ] System.IntPtr pInterface, out int AutoZoning );
        
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetBarcodeTypesDelegate( [ In ] System.IntPtr pInterface, out System.IntPtr BarcodeTypes );
        
        /// <summary>
        /// Returns the same IMG_CONVERSION enum type as GetConversionDelegate below, though it is a
        /// separate native method.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetBinarizationDelegate( [ In ] System.IntPtr pInterface, out IMG_CONVERSION Conversion );
        
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetBrightnessDelegate( [ In ] System.IntPtr pInterface, out int Brightness );
        
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetBrightnessThresholdDelegate( [ In ] System.IntPtr pInterface, out int BrightnessThreshold );
        
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetCheckDelegate( [ In ] System.IntPtr pInterface, out short Check );
        
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetConversionDelegate( [ In ] System.IntPtr pInterface, out IMG_CONVERSION Conversion );
        
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetCorrectionDelegate( [ In ] System.IntPtr pInterface, out short Correction );
        
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetDecompMethodDelegate( [ In ] System.IntPtr pInterface, out IMG_DECOMP DecompMethod );
        
        /// <summary>
        /// The out parameter carries the same name as its enum type. C# allows this, and it does
        /// not change how the value is marshalled.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetDefaultFillingMethodDelegate( [ In ] System.IntPtr pInterface, out FILLINGMETHOD FILLINGMETHOD );
        
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetDefaultRecognitionModuleDelegate( [ In ] System.IntPtr pInterface, out RECOGNITIONMODULE RECOGNITIONMODULE );
        
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetDeskewDelegate( [ In ] System.IntPtr pInterface, out IMG_DESKEW Deskew );
        
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetDespeckleModeDelegate( [ In ] System.IntPtr pInterface, out short DespeckleMode );
        
        /// <summary>
        /// Type picks which property is read. Value uses the same custom marshaler in the out
        /// direction, so the marshaler turns the returned native string into a managed string.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetDocumentPropertyDelegate( [ In ] System.IntPtr pInterface, [ In ] DOCUMENT_PROPERTY Type, [ MarshalAs( UnmanagedType.CustomMarshaler, MarshalType = "" + "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler" + ", " + "Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers" + ", Version=" + "21.1.0.0" + ", Culture=neutral, PublicKeyToken=" + "60828db85fc49b42" ) ] out string Value );
        
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetDownSampleDelegate( [ In ] System.IntPtr pInterface, out short DownSample );
        
        /// <summary>
        /// Reads three weights in one call: red, green and blue each arrive through their own out
        /// int.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetDropoutColorWeightsDelegate( [ In ] System.IntPtr pInterface, out int Red, out int Green, out int Blue );
        
        /// <summary>
        /// The engine object is returned as a bare pointer; no managed wrapper is created here.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetEngineDelegate( [ In ] System.IntPtr pInterface, out System.IntPtr Engine );
        
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetFaxCorrectionDelegate( [ In ] System.IntPtr pInterface, out short FaxCorrection );
        
        /// <summary>
        /// The file name comes back through the marshaler as a managed string. Compare
        /// GetWorkingFileNameDelegate, which has the same shape but reads a different native
        /// method.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetFileNameDelegate( [ In ] System.IntPtr pInterface, [ MarshalAs( UnmanagedType.CustomMarshaler, MarshalType = "" + "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler" + ", " + "Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers" + ", Version=" + "21.1.0.0" + ", Culture=neutral, PublicKeyToken=" + "60828db85fc49b42" ) ] out string FileName );
        
        /// <summary>
        /// The filter comes in two forms: this one as a CHR_FILTER enum, and GetFilterPlusDelegate
        /// as a marshalled string.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetFilterDelegate( [ In ] System.IntPtr pInterface, out CHR_FILTER Filter );
        
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetFilterPlusDelegate( [ In ] System.IntPtr pInterface, [ MarshalAs( UnmanagedType.CustomMarshaler, MarshalType = "" + "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler" + ", " + "Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers" + ", Version=" + "21.1.0.0" + ", Culture=neutral, PublicKeyToken=" + "60828db85fc49b42" ) ] out string Filter );
        
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetFindBarZonesDelegate( [ In ] System.IntPtr pInterface, out short FindBarZones );
        
        /// <summary>
        /// Page and Position give where the search starts. WordList is a Variant holding the words
        /// to look for, Flags adjusts the search, and WordEnvLen is passed as an int. The result is
        /// a native object pointer in SearchText, not a managed list.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetFindTextDelegate( [ In ] System.IntPtr pInterface, [ In ] int Page, [ In ] int Position, [ In ] Variant WordList, [ In ] FINDTEXTFLAG Flags, [ In ] int WordEnvLen, out System.IntPtr SearchText );
        
        /// <summary>
        /// The HNR box height, space and width are read one value at a time through separate
        /// methods, each as an int.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetHNRBoxHeightDelegate( [ In ] System.IntPtr pInterface, out int BoxHeight );
        
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetHNRBoxSpaceDelegate( [ In ] System.IntPtr pInterface, out int BoxSpace );
        
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetHNRBoxWidthDelegate( [ In ] System.IntPtr pInterface, out int BoxWidth );
        
        /// <summary>
        /// Unlike the three box sizes, this value is a short.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetHNRSpaceIncludedDelegate( [ In ] System.IntPtr pInterface, out short SpaceIncluded );
        
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetHNRStyleDelegate( [ In ] System.IntPtr pInterface, out HNR_STYLE Style );
        
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetInversionDelegate( [ In ] System.IntPtr pInterface, out IMG_INVERT Inversion );
        
        /// <summary>
        /// Whether the OCR image is kept is read as a short. The same shape is used for the
        /// original image just below.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetKeepOCRImageDelegate( [ In ] System.IntPtr pInterface, out short Keep );
        
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetKeepOriginalImageDelegate( [ In ] System.IntPtr pInterface, out short Keep );
        
        /// <summary>
        /// The language comes back as a marshalled string here, while GetSpellLanguageDelegate and
        /// GetUILangDelegate return the LANGUAGES enum.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetLanguagePlusDelegate( [ In ] System.IntPtr pInterface, [ MarshalAs( UnmanagedType.CustomMarshaler, MarshalType = "" + "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler" + ", " + "Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers" + ", Version=" + "21.1.0.0" + ", Culture=neutral, PublicKeyToken=" + "60828db85fc49b42" ) ] out string Language );
        
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetLegalPleadingDelegate( [ In ] System.IntPtr pInterface, out short LegalPleading );
        
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetLookForHeaderFooterDelegate( [ In ] System.IntPtr pInterface, out short LookFor );
        
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetLookForHyperlinksDelegate( [ In ] System.IntPtr pInterface, out short LookFor );
        
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetMORFaxDelegate( [ In ] System.IntPtr pInterface, out short MORFax );
        
        /// <summary>
        /// The symbol is returned as a managed string through the custom marshaler.
        /// GetRejectionSymbolDelegate has the same shape.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetMissingSymbolDelegate( [ In ] System.IntPtr pInterface, [ MarshalAs( UnmanagedType.CustomMarshaler, MarshalType = "" + "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler" + ", " + "Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers" + ", Version=" + "21.1.0.0" + ", Culture=neutral, PublicKeyToken=" + "60828db85fc49b42" ) ] out string Symbol );
        
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetModifiedDelegate( [ In ] System.IntPtr pInterface, out short Modified );
        
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetNongriddedTableDetectDelegate( [ In ] System.IntPtr pInterface, out short Detect );
        
        /// <summary>
        /// The thread count is read as a plain int.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetOCRThreadCountDelegate( [ In ] System.IntPtr pInterface, out int Count );
        
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetOMRFillDelegate( [ In ] System.IntPtr pInterface, out short Fill );
        
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetOMRFrameDelegate( [ In ] System.IntPtr pInterface, out OMR_FRAME Frame );
        
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetOMRSensitivityDelegate( [ In ] System.IntPtr pInterface, out OMR_SENSE Sensitivity );
        
        /// <summary>
        /// The pages collection is returned as a raw pointer, as are the other collection-like
        /// results here (barcode types, recognition languages, vertical dictionaries).
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetPagesDelegate( [ In ] System.IntPtr pInterface, out System.IntPtr Pages );
        
        /// <summary>
        /// Two outputs come from one call: the template name as a string and a short Embedded
        /// value. GetTrainingDataDelegate and GetZoneTemplateDelegate use the same two-output
        /// shape.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetPreprocessTemplateDelegate( [ In ] System.IntPtr pInterface, [ MarshalAs( UnmanagedType.CustomMarshaler, MarshalType = "" + "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler" + ", " + "Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers" + ", Version=" + "21.1.0.0" + ", Culture=neutral, PublicKeyToken=" + "60828db85fc49b42" ) ] out string Name, out short Embedded );
        
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetRecognitionLanguagesDelegate( [ In ] System.IntPtr pInterface, out System.IntPtr RecognitionLanguages );
        
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetRejectionSymbolDelegate( [ In ] System.IntPtr pInterface, [ MarshalAs( UnmanagedType.CustomMarshaler, MarshalType = "" + "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler" + ", " + "Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers" + ", Version=" + "21.1.0.0" + ", Culture=neutral, PublicKeyToken=" + "60828db85fc49b42" ) ] out string Symbol );
        
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetResEnhancementDelegate( [ In ] System.IntPtr pInterface, out IMG_RESENH ResEnhancement );
        
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetRetainColorsDelegate( [ In ] System.IntPtr pInterface, out RETAINCOLOR Color );
        
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetRotationDelegate( [ In ] System.IntPtr pInterface, out IMG_ROTATE Rotation );
        
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetSettingManagerDelegate( [ In ] System.IntPtr pInterface, out System.IntPtr SettingManager );
        
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetSingleLanguageDetectionDelegate( [ In ] System.IntPtr pInterface, out short LanguageDetection );
        
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetSlopeDelegate( [ In ] System.IntPtr pInterface, out int Slope );
        
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetSpellLanguageDelegate( [ In ] System.IntPtr pInterface, out LANGUAGES Language );
        
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetStatisticsDelegate( [ In ] System.IntPtr pInterface, out System.IntPtr Statistics );
        
        /// <summary>
        /// Info is a raw pointer. Color is marked with ComAliasName as stdole.OLE_COLOR and held as
        /// uint, so all 32 bits arrive without a sign.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetThumbnailImgInfoDelegate( [ In ] System.IntPtr pInterface, out System.IntPtr Info, [ ComAliasName( "stdole.OLE_COLOR" ) ] out uint Color );
        
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetTitleDelegate( [ In ] System.IntPtr pInterface, [ MarshalAs( UnmanagedType.CustomMarshaler, MarshalType = "" + "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler" + ", " + "Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers" + ", Version=" + "21.1.0.0" + ", Culture=neutral, PublicKeyToken=" + "60828db85fc49b42" ) ] out string Title );
        
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetTradeOffDelegate( [ In ] System.IntPtr pInterface, out RMTRADEOFF TradeOff );
        
        /// <summary>
        /// Same name-plus-Embedded shape as the template getters.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetTrainingDataDelegate( [ In ] System.IntPtr pInterface, [ MarshalAs( UnmanagedType.CustomMarshaler, MarshalType = "" + "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler" + ", " + "Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers" + ", Version=" + "21.1.0.0" + ", Culture=neutral, PublicKeyToken=" + "60828db85fc49b42" ) ] out string Name, out short Embedded );
        
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetUILangDelegate( [ In ] System.IntPtr pInterface, out LANGUAGES UILang );
        
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetUniqueIDDelegate( [ In ] System.IntPtr pInterface, out int ID );
        
        /// <summary>
        /// Extends the name-plus-Embedded shape with a third output, SectionName, delivered as a
        /// Variant rather than through the string marshaler.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetUserDictionaryDelegate( [ In ] System.IntPtr pInterface, [ MarshalAs( UnmanagedType.CustomMarshaler, MarshalType = "" + "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler" + ", " + "Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers" + ", Version=" + "21.1.0.0" + ", Culture=neutral, PublicKeyToken=" + "60828db85fc49b42" ) ] out string Name, out short Embedded, out Variant SectionName );
        
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetVerticalDictionariesDelegate( [ In ] System.IntPtr pInterface, out System.IntPtr VerticalDictionaries );
        
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetWFHandlerDelegate( [ In ] System.IntPtr pInterface, out System.IntPtr WFHandler );
        
        /// <summary>
        /// The handle is an IntPtr, so its width follows the process: 4 bytes in a 32-bit process
        /// and 8 bytes in a 64-bit one.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetWindowHandleDelegate( [ In ] System.IntPtr pInterface, out System.IntPtr Handle );
        
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetWorkingFileNameDelegate( [ In ] System.IntPtr pInterface, [ MarshalAs( UnmanagedType.CustomMarshaler, MarshalType = "" + "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler" + ", " + "Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers" + ", Version=" + "21.1.0.0" + ", Culture=neutral, PublicKeyToken=" + "60828db85fc49b42" ) ] out string FileName );
        
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetZoneTemplateDelegate( [ In ] System.IntPtr pInterface, [ MarshalAs( UnmanagedType.CustomMarshaler, MarshalType = "" + "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler" + ", " + "Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers" + ", Version=" + "21.1.0.0" + ", Culture=neutral, PublicKeyToken=" + "60828db85fc49b42" ) ] out string Name, out short Embedded );
        
        /// <summary>
        /// The zoning flags are read as one int.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int GetZoningFlagsDelegate( [ In ] System.IntPtr pInterface, out int Flags );
        
        /// <summary>
        /// Takes the page selection as a Variant. LocateZonesDelegate and RecognizeDelegate share
        /// this exact signature, so they differ only in which native method they are bound to.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int ImagePreprocessDelegate( [ In ] System.IntPtr pInterface, [ In ] Variant Pages );
        
        /// <summary>
        /// Bitmap is a raw native pointer, and InsertPos is passed as given. The added page is
        /// returned through Page as a pointer.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int LoadBitmapDelegate( [ In ] System.IntPtr pInterface, [ In ] System.IntPtr Bitmap, [ In ] int InsertPos, out System.IntPtr Page );
        
        /// <summary>
        /// FileName is marshalled in. InsertPos and IMAGEINDEX are passed as given. Only one
        /// pointer, FirstPage, comes back, even if the call adds more than one page.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int LoadImageDelegate( [ In ] System.IntPtr pInterface, [ In ] [ MarshalAs( UnmanagedType.CustomMarshaler, MarshalType = "" + "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler" + ", " + "Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers" + ", Version=" + "21.1.0.0" + ", Culture=neutral, PublicKeyToken=" + "60828db85fc49b42" ) ] string FileName, [ In ] int InsertPos, [ In ] int IMAGEINDEX, out System.IntPtr FirstPage );
        
        /// <summary>
        /// The settings file is named by a single marshalled string.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int LoadSettingsDelegate( [ In ] System.IntPtr pInterface, [ In ] [ MarshalAs( UnmanagedType.CustomMarshaler, MarshalType = "" + "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler" + ", " + "Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers" + ", Version=" + "21.1.0.0" + ", Culture=neutral, PublicKeyToken=" + "60828db85fc49b42" ) ] string SettingFile );
        
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int LocateZonesDelegate( [ In ] System.IntPtr pInterface, [ In ] Variant Pages );
        
        /// <summary>
        /// The document to open is given as a marshalled string, unlike SaveDelegate below, which
        /// takes a Variant.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int OpenDelegate( [ In ] System.IntPtr pInterface, [ In ] [ MarshalAs( UnmanagedType.CustomMarshaler, MarshalType = "" + "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler" + ", " + "Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers" + ", Version=" + "21.1.0.0" + ", Culture=neutral, PublicKeyToken=" + "60828db85fc49b42" ) ] string DocName );
        
        /// <summary>
        /// Images is a Variant, OutputFileName a marshalled string, and Converter a raw object
        /// pointer. The delegate's parameter order must match the native method exactly, because
        /// arguments are passed by position; it is not the same order as ConvertResultsDelegate.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int ProcessPagesDelegate( [ In ] System.IntPtr pInterface, [ In ] Variant Images, [ In ] [ MarshalAs( UnmanagedType.CustomMarshaler, MarshalType = "" + "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler" + ", " + "Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers" + ", Version=" + "21.1.0.0" + ", Culture=neutral, PublicKeyToken=" + "60828db85fc49b42" ) ] string OutputFileName, [ In ] System.IntPtr Converter );
        
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int RecognizeDelegate( [ In ] System.IntPtr pInterface, [ In ] Variant Pages );
        
        /// <summary>
        /// DocName is a Variant here, so it does not go through the string marshaler the way Open's
        /// name does.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never)]
        internal delegate int SaveDelegate( [ In ] System.IntPtr pInterface, [ In ] Variant DocName );
        
    }
}
