/*
 * Wraps a native document object behind managed methods and properties. The constructor reads each
 * function pointer of the object's method table, in order, into a delegate field. Each public
 * member then calls one delegate with pInterface, converts its arguments and results, and turns a
 * failing HRESULT into an exception. Booleans cross as -1/0 shorts. Optional or loosely typed
 * arguments go as Variants that are cleared right after the call. Returned object pointers come
 * back as new Page, Engine and similar wrappers, or null for a zero pointer.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers;

namespace Galtarix.OmniPageCSDK.IproPlus
{
    public partial class Document : CoClass
    {
        #region fields
        /// <summary>
        /// Each delegate field holds one native method of the document object and is bound once in
        /// the constructor. The attributes hide these fields from IntelliSense and the debugger.
        /// Every public member passes pInterface as the delegate's first argument.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal ApplyFormTemplateDelegate pApplyFormTemplate;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal ApplyPreprocessTemplateDelegate pApplyPreprocessTemplate;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal ApplyZoneTemplateDelegate pApplyZoneTemplate;
        /// <summary>
        /// The CD delegates take a CD_TYPE selector first, so one set of calls serves each kind
        /// that enum names.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal CDCountDelegate pCDCount;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal CDExportDelegate pCDExport;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal CDGetDataDelegate pCDGetData;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal CDImportDelegate pCDImport;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal CDNameDelegate pCDName;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal CDNameExDelegate pCDNameEx;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal CDRemoveDelegate pCDRemove;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal CDSetDataDelegate pCDSetData;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal CleanBuffersDelegate pCleanBuffers;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal ClearModifiedDelegate pClearModified;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal CloseDelegate pClose;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal ConvertResultsDelegate pConvertResults;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal EnableUIModeDelegate pEnableUIMode;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal ExecuteWorkflowDelegate pExecuteWorkflow;
        /// <summary>
        /// The getter and setter of one property are separate fields read from separate table
        /// entries; pGetActive pairs with pSetActive, which is bound much later.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetActiveDelegate pGetActive;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetActivePageDelegate pGetActivePage;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetAutoZoning_ColumnDelegate pGetAutoZoning_Column;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetAutoZoning_FormDelegate pGetAutoZoning_Form;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetAutoZoning_GraphicsDelegate pGetAutoZoning_Graphics;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetAutoZoning_TableDelegate pGetAutoZoning_Table;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetBarcodeTypesDelegate pGetBarcodeTypes;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetBinarizationDelegate pGetBinarization;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetBrightnessDelegate pGetBrightness;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetBrightnessThresholdDelegate pGetBrightnessThreshold;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetCheckDelegate pGetCheck;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetConversionDelegate pGetConversion;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetCorrectionDelegate pGetCorrection;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetDecompMethodDelegate pGetDecompMethod;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetDefaultFillingMethodDelegate pGetDefaultFillingMethod;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetDefaultRecognitionModuleDelegate pGetDefaultRecognitionModule;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetDeskewDelegate pGetDeskew;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetDespeckleModeDelegate pGetDespeckleMode;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetDocumentPropertyDelegate pGetDocumentProperty;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetDownSampleDelegate pGetDownSample;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetDropoutColorWeightsDelegate pGetDropoutColorWeights;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetEngineDelegate pGetEngine;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetFaxCorrectionDelegate pGetFaxCorrection;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetFileNameDelegate pGetFileName;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetFilterDelegate pGetFilter;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetFilterPlusDelegate pGetFilterPlus;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetFindBarZonesDelegate pGetFindBarZones;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetFindTextDelegate pGetFindText;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetHNRBoxHeightDelegate pGetHNRBoxHeight;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetHNRBoxSpaceDelegate pGetHNRBoxSpace;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetHNRBoxWidthDelegate pGetHNRBoxWidth;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetHNRSpaceIncludedDelegate pGetHNRSpaceIncluded;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetHNRStyleDelegate pGetHNRStyle;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetInversionDelegate pGetInversion;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetKeepOCRImageDelegate pGetKeepOCRImage;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetKeepOriginalImageDelegate pGetKeepOriginalImage;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetLanguagePlusDelegate pGetLanguagePlus;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetLegalPleadingDelegate pGetLegalPleading;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetLookForHeaderFooterDelegate pGetLookForHeaderFooter;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetLookForHyperlinksDelegate pGetLookForHyperlinks;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetMORFaxDelegate pGetMORFax;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetMissingSymbolDelegate pGetMissingSymbol;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetModifiedDelegate pGetModified;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetNongriddedTableDetectDelegate pGetNongriddedTableDetect;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetOCRThreadCountDelegate pGetOCRThreadCount;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetOMRFillDelegate pGetOMRFill;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetOMRFrameDelegate pGetOMRFrame;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetOMRSensitivityDelegate pGetOMRSensitivity;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetPagesDelegate pGetPages;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetPreprocessTemplateDelegate pGetPreprocessTemplate;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetRecognitionLanguagesDelegate pGetRecognitionLanguages;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetRejectionSymbolDelegate pGetRejectionSymbol;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetResEnhancementDelegate pGetResEnhancement;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetRetainColorsDelegate pGetRetainColors;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetRotationDelegate pGetRotation;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetSettingManagerDelegate pGetSettingManager;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetSingleLanguageDetectionDelegate pGetSingleLanguageDetection;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetSlopeDelegate pGetSlope;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetSpellLanguageDelegate pGetSpellLanguage;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetStatisticsDelegate pGetStatistics;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetThumbnailImgInfoDelegate pGetThumbnailImgInfo;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetTitleDelegate pGetTitle;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetTradeOffDelegate pGetTradeOff;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetTrainingDataDelegate pGetTrainingData;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetUILangDelegate pGetUILang;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetUniqueIDDelegate pGetUniqueID;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetUserDictionaryDelegate pGetUserDictionary;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetVerticalDictionariesDelegate pGetVerticalDictionaries;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetWFHandlerDelegate pGetWFHandler;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetWindowHandleDelegate pGetWindowHandle;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetWorkingFileNameDelegate pGetWorkingFileName;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetZoneTemplateDelegate pGetZoneTemplate;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetZoningFlagsDelegate pGetZoningFlags;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal ImagePreprocessDelegate pImagePreprocess;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal LoadBitmapDelegate pLoadBitmap;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal LoadImageDelegate pLoadImage;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal LoadSettingsDelegate pLoadSettings;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal LocateZonesDelegate pLocateZones;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal OpenDelegate pOpen;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal ProcessPagesDelegate pProcessPages;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal RecognizeDelegate pRecognize;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SaveDelegate pSave;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SaveImagesDelegate pSaveImages;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SaveSettingsDelegate pSaveSettings;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal ScanImageDelegate pScanImage;
        /// <summary>
        /// Setter delegates start here. Their entries come after all the getters and the load, save
        /// and scan entries, not next to their matching getters.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetActiveDelegate pSetActive;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetAutoZoning_ColumnDelegate pSetAutoZoning_Column;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetAutoZoning_FormDelegate pSetAutoZoning_Form;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetAutoZoning_GraphicsDelegate pSetAutoZoning_Graphics;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetAutoZoning_TableDelegate pSetAutoZoning_Table;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetBinarizationDelegate pSetBinarization;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetBrightnessDelegate pSetBrightness;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetBrightnessThresholdDelegate pSetBrightnessThreshold;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetCheckDelegate pSetCheck;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetConversionDelegate pSetConversion;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetCorrectionDelegate pSetCorrection;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetDecompMethodDelegate pSetDecompMethod;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetDefaultFillingMethodDelegate pSetDefaultFillingMethod;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetDefaultRecognitionModuleDelegate pSetDefaultRecognitionModule;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetDefaultsDelegate pSetDefaults;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetDeskewDelegate pSetDeskew;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetDespeckleModeDelegate pSetDespeckleMode;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetDocumentPropertyDelegate pSetDocumentProperty;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetDownSampleDelegate pSetDownSample;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetDropoutColorWeightsDelegate pSetDropoutColorWeights;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetFaxCorrectionDelegate pSetFaxCorrection;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetFilterDelegate pSetFilter;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetFilterPlusDelegate pSetFilterPlus;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetFindBarZonesDelegate pSetFindBarZones;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetHNRBoxHeightDelegate pSetHNRBoxHeight;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetHNRBoxSpaceDelegate pSetHNRBoxSpace;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetHNRBoxWidthDelegate pSetHNRBoxWidth;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetHNRSpaceIncludedDelegate pSetHNRSpaceIncluded;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetHNRStyleDelegate pSetHNRStyle;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetInversionDelegate pSetInversion;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetKeepOCRImageDelegate pSetKeepOCRImage;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetKeepOriginalImageDelegate pSetKeepOriginalImage;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetLanguagePlusDelegate pSetLanguagePlus;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetLegalPleadingDelegate pSetLegalPleading;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetLookForHeaderFooterDelegate pSetLookForHeaderFooter;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetLookForHyperlinksDelegate pSetLookForHyperlinks;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetMORFaxDelegate pSetMORFax;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetMissingSymbolDelegate pSetMissingSymbol;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetNongriddedTableDetectDelegate pSetNongriddedTableDetect;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetOCRThreadCountDelegate pSetOCRThreadCount;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetOMRFillDelegate pSetOMRFill;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetOMRFrameDelegate pSetOMRFrame;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetOMRSensitivityDelegate pSetOMRSensitivity;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetPreprocessTemplateDelegate pSetPreprocessTemplate;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetRejectionSymbolDelegate pSetRejectionSymbol;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetResEnhancementDelegate pSetResEnhancement;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetRetainColorsDelegate pSetRetainColors;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetRotationDelegate pSetRotation;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetSingleLanguageDetectionDelegate pSetSingleLanguageDetection;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetSlopeDelegate pSetSlope;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetSpellLanguageDelegate pSetSpellLanguage;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetThumbnailImgInfoDelegate pSetThumbnailImgInfo;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetTitleDelegate pSetTitle;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetTradeOffDelegate pSetTradeOff;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetTrainingDataDelegate pSetTrainingData;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetUILangDelegate pSetUILang;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetUserDictionaryDelegate pSetUserDictionary;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetWindowHandleDelegate pSetWindowHandle;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetZoneTemplateDelegate pSetZoneTemplate;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetZoningFlagsDelegate pSetZoningFlags;
        /// <summary>
        /// Handler fields for the document's events; the constructor does not set them.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal DocumentLoadedHandler pDocumentLoaded;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal DocumentSavedHandler pDocumentSaved;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal DocumentClosedHandler pDocumentClosed;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal ThumbnailsChangedHandler pThumbnailsChanged;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal StatisticsChangedHandler pStatisticsChanged;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal TitleChangedHandler pTitleChanged;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal ZoningSettingsChangedHandler pZoningSettingsChanged;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal CanContinueHandler pCanContinue;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal CheckHandler pCheck;
        /// <summary>
        /// Event sink objects, built at the end of the constructor with a reference back to this
        /// Document.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal IDocumentEvents pIDocumentEvents;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal IDocumentCheckEvents pIDocumentCheckEvents;
        /// <summary>
        /// CoClass.Release and CoClass.ToVariant reach the AddRef and Release entries through this
        /// override.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal override VTable VTable => vtable;
        /// <summary>
        /// Created by a field initializer, so it exists before the constructor body calls
        /// Initialize on it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal VTable vtable = new VTable();
        #endregion

        /// <summary>
        /// Binds this wrapper to a native document pointer. With addref false, the wrapper takes
        /// over a reference the caller already holds; with true, it adds one of its own.
        /// </summary>
        [SecuritySafeCritical]
        internal Document(IntPtr ptrinterface, bool addref)
        {
            // pInterface is set first, so if a later step throws, finalization still reaches
            // Release, which skips the call while VTable.pRelease is unset.
            pInterface = ptrinterface;
            // Initialize fills the vtable's shared entries and returns the position of the first
            // entry read below. Each ReadFunction takes the entry at ptr and moves ptr past it.
            IntPtr ptr = vtable.Initialize(pInterface, false);
            // The 162 reads below must match the native table slot for slot. Inserting, dropping
            // or reordering one read shifts every later delegate onto the wrong function. For
            // example, pGetActive is the 18th read and pSetActive the 103rd.
            pApplyFormTemplate = vtable.ReadFunction<ApplyFormTemplateDelegate>(ref ptr);
            pApplyPreprocessTemplate = vtable.ReadFunction<ApplyPreprocessTemplateDelegate>(ref ptr);
            pApplyZoneTemplate = vtable.ReadFunction<ApplyZoneTemplateDelegate>(ref ptr);
            pCDCount = vtable.ReadFunction<CDCountDelegate>(ref ptr);
            pCDExport = vtable.ReadFunction<CDExportDelegate>(ref ptr);
            pCDGetData = vtable.ReadFunction<CDGetDataDelegate>(ref ptr);
            pCDImport = vtable.ReadFunction<CDImportDelegate>(ref ptr);
            pCDName = vtable.ReadFunction<CDNameDelegate>(ref ptr);
            pCDNameEx = vtable.ReadFunction<CDNameExDelegate>(ref ptr);
            pCDRemove = vtable.ReadFunction<CDRemoveDelegate>(ref ptr);
            pCDSetData = vtable.ReadFunction<CDSetDataDelegate>(ref ptr);
            pCleanBuffers = vtable.ReadFunction<CleanBuffersDelegate>(ref ptr);
            pClearModified = vtable.ReadFunction<ClearModifiedDelegate>(ref ptr);
            pClose = vtable.ReadFunction<CloseDelegate>(ref ptr);
            pConvertResults = vtable.ReadFunction<ConvertResultsDelegate>(ref ptr);
            pEnableUIMode = vtable.ReadFunction<EnableUIModeDelegate>(ref ptr);
            pExecuteWorkflow = vtable.ReadFunction<ExecuteWorkflowDelegate>(ref ptr);
            pGetActive = vtable.ReadFunction<GetActiveDelegate>(ref ptr);
            pGetActivePage = vtable.ReadFunction<GetActivePageDelegate>(ref ptr);
            pGetAutoZoning_Column = vtable.ReadFunction<GetAutoZoning_ColumnDelegate>(ref ptr);
            pGetAutoZoning_Form = vtable.ReadFunction<GetAutoZoning_FormDelegate>(ref ptr);
            pGetAutoZoning_Graphics = vtable.ReadFunction<GetAutoZoning_GraphicsDelegate>(ref ptr);
            pGetAutoZoning_Table = vtable.ReadFunction<GetAutoZoning_TableDelegate>(ref ptr);
            pGetBarcodeTypes = vtable.ReadFunction<GetBarcodeTypesDelegate>(ref ptr);
            pGetBinarization = vtable.ReadFunction<GetBinarizationDelegate>(ref ptr);
            pGetBrightness = vtable.ReadFunction<GetBrightnessDelegate>(ref ptr);
            pGetBrightnessThreshold = vtable.ReadFunction<GetBrightnessThresholdDelegate>(ref ptr);
            pGetCheck = vtable.ReadFunction<GetCheckDelegate>(ref ptr);
            pGetConversion = vtable.ReadFunction<GetConversionDelegate>(ref ptr);
            pGetCorrection = vtable.ReadFunction<GetCorrectionDelegate>(ref ptr);
            pGetDecompMethod = vtable.ReadFunction<GetDecompMethodDelegate>(ref ptr);
            pGetDefaultFillingMethod = vtable.ReadFunction<GetDefaultFillingMethodDelegate>(ref ptr);
            pGetDefaultRecognitionModule = vtable.ReadFunction<GetDefaultRecognitionModuleDelegate>(ref ptr);
            pGetDeskew = vtable.ReadFunction<GetDeskewDelegate>(ref ptr);
            pGetDespeckleMode = vtable.ReadFunction<GetDespeckleModeDelegate>(ref ptr);
            pGetDocumentProperty = vtable.ReadFunction<GetDocumentPropertyDelegate>(ref ptr);
            pGetDownSample = vtable.ReadFunction<GetDownSampleDelegate>(ref ptr);
            pGetDropoutColorWeights = vtable.ReadFunction<GetDropoutColorWeightsDelegate>(ref ptr);
            pGetEngine = vtable.ReadFunction<GetEngineDelegate>(ref ptr);
            pGetFaxCorrection = vtable.ReadFunction<GetFaxCorrectionDelegate>(ref ptr);
            pGetFileName = vtable.ReadFunction<GetFileNameDelegate>(ref ptr);
            pGetFilter = vtable.ReadFunction<GetFilterDelegate>(ref ptr);
            pGetFilterPlus = vtable.ReadFunction<GetFilterPlusDelegate>(ref ptr);
            pGetFindBarZones = vtable.ReadFunction<GetFindBarZonesDelegate>(ref ptr);
            pGetFindText = vtable.ReadFunction<GetFindTextDelegate>(ref ptr);
            pGetHNRBoxHeight = vtable.ReadFunction<GetHNRBoxHeightDelegate>(ref ptr);
            pGetHNRBoxSpace = vtable.ReadFunction<GetHNRBoxSpaceDelegate>(ref ptr);
            pGetHNRBoxWidth = vtable.ReadFunction<GetHNRBoxWidthDelegate>(ref ptr);
            pGetHNRSpaceIncluded = vtable.ReadFunction<GetHNRSpaceIncludedDelegate>(ref ptr);
            pGetHNRStyle = vtable.ReadFunction<GetHNRStyleDelegate>(ref ptr);
            pGetInversion = vtable.ReadFunction<GetInversionDelegate>(ref ptr);
            pGetKeepOCRImage = vtable.ReadFunction<GetKeepOCRImageDelegate>(ref ptr);
            pGetKeepOriginalImage = vtable.ReadFunction<GetKeepOriginalImageDelegate>(ref ptr);
            pGetLanguagePlus = vtable.ReadFunction<GetLanguagePlusDelegate>(ref ptr);
            pGetLegalPleading = vtable.ReadFunction<GetLegalPleadingDelegate>(ref ptr);
            pGetLookForHeaderFooter = vtable.ReadFunction<GetLookForHeaderFooterDelegate>(ref ptr);
            pGetLookForHyperlinks = vtable.ReadFunction<GetLookForHyperlinksDelegate>(ref ptr);
            // The reads follow ordinal name order: GetMORFax comes before GetMissingSymbol because
            // 'O' sorts before 'i', and GetTradeOff comes before GetTrainingData. A
            // case-insensitive sort would misplace such entries.
            pGetMORFax = vtable.ReadFunction<GetMORFaxDelegate>(ref ptr);
            pGetMissingSymbol = vtable.ReadFunction<GetMissingSymbolDelegate>(ref ptr);
            pGetModified = vtable.ReadFunction<GetModifiedDelegate>(ref ptr);
            pGetNongriddedTableDetect = vtable.ReadFunction<GetNongriddedTableDetectDelegate>(ref ptr);
            pGetOCRThreadCount = vtable.ReadFunction<GetOCRThreadCountDelegate>(ref ptr);
            pGetOMRFill = vtable.ReadFunction<GetOMRFillDelegate>(ref ptr);
            pGetOMRFrame = vtable.ReadFunction<GetOMRFrameDelegate>(ref ptr);
            pGetOMRSensitivity = vtable.ReadFunction<GetOMRSensitivityDelegate>(ref ptr);
            pGetPages = vtable.ReadFunction<GetPagesDelegate>(ref ptr);
            pGetPreprocessTemplate = vtable.ReadFunction<GetPreprocessTemplateDelegate>(ref ptr);
            pGetRecognitionLanguages = vtable.ReadFunction<GetRecognitionLanguagesDelegate>(ref ptr);
            pGetRejectionSymbol = vtable.ReadFunction<GetRejectionSymbolDelegate>(ref ptr);
            pGetResEnhancement = vtable.ReadFunction<GetResEnhancementDelegate>(ref ptr);
            pGetRetainColors = vtable.ReadFunction<GetRetainColorsDelegate>(ref ptr);
            pGetRotation = vtable.ReadFunction<GetRotationDelegate>(ref ptr);
            pGetSettingManager = vtable.ReadFunction<GetSettingManagerDelegate>(ref ptr);
            pGetSingleLanguageDetection = vtable.ReadFunction<GetSingleLanguageDetectionDelegate>(ref ptr);
            pGetSlope = vtable.ReadFunction<GetSlopeDelegate>(ref ptr);
            pGetSpellLanguage = vtable.ReadFunction<GetSpellLanguageDelegate>(ref ptr);
            pGetStatistics = vtable.ReadFunction<GetStatisticsDelegate>(ref ptr);
            pGetThumbnailImgInfo = vtable.ReadFunction<GetThumbnailImgInfoDelegate>(ref ptr);
            pGetTitle = vtable.ReadFunction<GetTitleDelegate>(ref ptr);
            pGetTradeOff = vtable.ReadFunction<GetTradeOffDelegate>(ref ptr);
            pGetTrainingData = vtable.ReadFunction<GetTrainingDataDelegate>(ref ptr);
            pGetUILang = vtable.ReadFunction<GetUILangDelegate>(ref ptr);
            pGetUniqueID = vtable.ReadFunction<GetUniqueIDDelegate>(ref ptr);
            pGetUserDictionary = vtable.ReadFunction<GetUserDictionaryDelegate>(ref ptr);
            pGetVerticalDictionaries = vtable.ReadFunction<GetVerticalDictionariesDelegate>(ref ptr);
            pGetWFHandler = vtable.ReadFunction<GetWFHandlerDelegate>(ref ptr);
            pGetWindowHandle = vtable.ReadFunction<GetWindowHandleDelegate>(ref ptr);
            pGetWorkingFileName = vtable.ReadFunction<GetWorkingFileNameDelegate>(ref ptr);
            pGetZoneTemplate = vtable.ReadFunction<GetZoneTemplateDelegate>(ref ptr);
            pGetZoningFlags = vtable.ReadFunction<GetZoningFlagsDelegate>(ref ptr);
            pImagePreprocess = vtable.ReadFunction<ImagePreprocessDelegate>(ref ptr);
            pLoadBitmap = vtable.ReadFunction<LoadBitmapDelegate>(ref ptr);
            pLoadImage = vtable.ReadFunction<LoadImageDelegate>(ref ptr);
            pLoadSettings = vtable.ReadFunction<LoadSettingsDelegate>(ref ptr);
            pLocateZones = vtable.ReadFunction<LocateZonesDelegate>(ref ptr);
            pOpen = vtable.ReadFunction<OpenDelegate>(ref ptr);
            pProcessPages = vtable.ReadFunction<ProcessPagesDelegate>(ref ptr);
            pRecognize = vtable.ReadFunction<RecognizeDelegate>(ref ptr);
            pSave = vtable.ReadFunction<SaveDelegate>(ref ptr);
            pSaveImages = vtable.ReadFunction<SaveImagesDelegate>(ref ptr);
            pSaveSettings = vtable.ReadFunction<SaveSettingsDelegate>(ref ptr);
            pScanImage = vtable.ReadFunction<ScanImageDelegate>(ref ptr);
            // Setters follow the scan entry rather than sitting beside their getters, so adding a
            // property means touching two distant places in this sequence.
            pSetActive = vtable.ReadFunction<SetActiveDelegate>(ref ptr);
            pSetAutoZoning_Column = vtable.ReadFunction<SetAutoZoning_ColumnDelegate>(ref ptr);
            pSetAutoZoning_Form = vtable.ReadFunction<SetAutoZoning_FormDelegate>(ref ptr);
            pSetAutoZoning_Graphics = vtable.ReadFunction<SetAutoZoning_GraphicsDelegate>(ref ptr);
            pSetAutoZoning_Table = vtable.ReadFunction<SetAutoZoning_TableDelegate>(ref ptr);
            pSetBinarization = vtable.ReadFunction<SetBinarizationDelegate>(ref ptr);
            pSetBrightness = vtable.ReadFunction<SetBrightnessDelegate>(ref ptr);
            pSetBrightnessThreshold = vtable.ReadFunction<SetBrightnessThresholdDelegate>(ref ptr);
            pSetCheck = vtable.ReadFunction<SetCheckDelegate>(ref ptr);
            pSetConversion = vtable.ReadFunction<SetConversionDelegate>(ref ptr);
            pSetCorrection = vtable.ReadFunction<SetCorrectionDelegate>(ref ptr);
            pSetDecompMethod = vtable.ReadFunction<SetDecompMethodDelegate>(ref ptr);
            pSetDefaultFillingMethod = vtable.ReadFunction<SetDefaultFillingMethodDelegate>(ref ptr);
            pSetDefaultRecognitionModule = vtable.ReadFunction<SetDefaultRecognitionModuleDelegate>(ref ptr);
            // SetDefaults has no getter. It sits between SetDefaultRecognitionModule and SetDeskew
            // because 'R' sorts before 's' and "Defa" before "Desk".
            pSetDefaults = vtable.ReadFunction<SetDefaultsDelegate>(ref ptr);
            pSetDeskew = vtable.ReadFunction<SetDeskewDelegate>(ref ptr);
            pSetDespeckleMode = vtable.ReadFunction<SetDespeckleModeDelegate>(ref ptr);
            pSetDocumentProperty = vtable.ReadFunction<SetDocumentPropertyDelegate>(ref ptr);
            pSetDownSample = vtable.ReadFunction<SetDownSampleDelegate>(ref ptr);
            pSetDropoutColorWeights = vtable.ReadFunction<SetDropoutColorWeightsDelegate>(ref ptr);
            pSetFaxCorrection = vtable.ReadFunction<SetFaxCorrectionDelegate>(ref ptr);
            pSetFilter = vtable.ReadFunction<SetFilterDelegate>(ref ptr);
            pSetFilterPlus = vtable.ReadFunction<SetFilterPlusDelegate>(ref ptr);
            pSetFindBarZones = vtable.ReadFunction<SetFindBarZonesDelegate>(ref ptr);
            pSetHNRBoxHeight = vtable.ReadFunction<SetHNRBoxHeightDelegate>(ref ptr);
            pSetHNRBoxSpace = vtable.ReadFunction<SetHNRBoxSpaceDelegate>(ref ptr);
            pSetHNRBoxWidth = vtable.ReadFunction<SetHNRBoxWidthDelegate>(ref ptr);
            pSetHNRSpaceIncluded = vtable.ReadFunction<SetHNRSpaceIncludedDelegate>(ref ptr);
            pSetHNRStyle = vtable.ReadFunction<SetHNRStyleDelegate>(ref ptr);
            pSetInversion = vtable.ReadFunction<SetInversionDelegate>(ref ptr);
            pSetKeepOCRImage = vtable.ReadFunction<SetKeepOCRImageDelegate>(ref ptr);
            pSetKeepOriginalImage = vtable.ReadFunction<SetKeepOriginalImageDelegate>(ref ptr);
            pSetLanguagePlus = vtable.ReadFunction<SetLanguagePlusDelegate>(ref ptr);
            pSetLegalPleading = vtable.ReadFunction<SetLegalPleadingDelegate>(ref ptr);
            pSetLookForHeaderFooter = vtable.ReadFunction<SetLookForHeaderFooterDelegate>(ref ptr);
            pSetLookForHyperlinks = vtable.ReadFunction<SetLookForHyperlinksDelegate>(ref ptr);
            pSetMORFax = vtable.ReadFunction<SetMORFaxDelegate>(ref ptr);
            pSetMissingSymbol = vtable.ReadFunction<SetMissingSymbolDelegate>(ref ptr);
            pSetNongriddedTableDetect = vtable.ReadFunction<SetNongriddedTableDetectDelegate>(ref ptr);
            pSetOCRThreadCount = vtable.ReadFunction<SetOCRThreadCountDelegate>(ref ptr);
            pSetOMRFill = vtable.ReadFunction<SetOMRFillDelegate>(ref ptr);
            pSetOMRFrame = vtable.ReadFunction<SetOMRFrameDelegate>(ref ptr);
            pSetOMRSensitivity = vtable.ReadFunction<SetOMRSensitivityDelegate>(ref ptr);
            pSetPreprocessTemplate = vtable.ReadFunction<SetPreprocessTemplateDelegate>(ref ptr);
            pSetRejectionSymbol = vtable.ReadFunction<SetRejectionSymbolDelegate>(ref ptr);
            pSetResEnhancement = vtable.ReadFunction<SetResEnhancementDelegate>(ref ptr);
            pSetRetainColors = vtable.ReadFunction<SetRetainColorsDelegate>(ref ptr);
            pSetRotation = vtable.ReadFunction<SetRotationDelegate>(ref ptr);
            pSetSingleLanguageDetection = vtable.ReadFunction<SetSingleLanguageDetectionDelegate>(ref ptr);
            pSetSlope = vtable.ReadFunction<SetSlopeDelegate>(ref ptr);
            pSetSpellLanguage = vtable.ReadFunction<SetSpellLanguageDelegate>(ref ptr);
            pSetThumbnailImgInfo = vtable.ReadFunction<SetThumbnailImgInfoDelegate>(ref ptr);
            pSetTitle = vtable.ReadFunction<SetTitleDelegate>(ref ptr);
            pSetTradeOff = vtable.ReadFunction<SetTradeOffDelegate>(ref ptr);
            pSetTrainingData = vtable.ReadFunction<SetTrainingDataDelegate>(ref ptr);
            pSetUILang = vtable.ReadFunction<SetUILangDelegate>(ref ptr);
            pSetUserDictionary = vtable.ReadFunction<SetUserDictionaryDelegate>(ref ptr);
            pSetWindowHandle = vtable.ReadFunction<SetWindowHandleDelegate>(ref ptr);
            pSetZoneTemplate = vtable.ReadFunction<SetZoneTemplateDelegate>(ref ptr);
            pSetZoningFlags = vtable.ReadFunction<SetZoningFlagsDelegate>(ref ptr);
            // The reference is added only after every entry is bound, through the pAddRef entry
            // that Initialize filled.
            if (addref)
                vtable.pAddRef(pInterface);
            // The event sinks are made last, so each one sees a Document whose delegates are all
            // bound.
            pIDocumentEvents = new IDocumentEvents(this);
            pIDocumentCheckEvents = new IDocumentCheckEvents(this);
        }

        #region members

        /// <summary>
        /// Embedded crosses as -1 for true and 0 for false. The Pages variant is cleared before the
        /// HRESULT is checked, so it is released even when the call fails.
        /// </summary>
        [SecuritySafeCritical]
        public void ApplyFormTemplate(string Name, bool Embedded, [Optional] object Pages)
        {
            Variant _Pages = ToVariant(Pages);
            int hr = pApplyFormTemplate(pInterface, Name, Embedded ? (short)-1 : (short)0, _Pages);
            // Clear runs before ThrowExceptionForHR. Reversing the two would skip the Clear
            // whenever the call fails.
            _Pages.Clear();
            Marshal.ThrowExceptionForHR(hr);
        }

        /// <summary>
        /// Same steps as ApplyFormTemplate, through the preprocess-template entry. A CoClass object
        /// in Pages goes in as VT_UNKNOWN with a reference added for the variant.
        /// </summary>
        [SecuritySafeCritical]
        public void ApplyPreprocessTemplate(string Name, bool Embedded, [Optional] object Pages)
        {
            Variant _Pages = ToVariant(Pages);
            int hr = pApplyPreprocessTemplate(pInterface, Name, Embedded ? (short)-1 : (short)0, _Pages);
            _Pages.Clear();
            Marshal.ThrowExceptionForHR(hr);
        }

        /// <summary>
        /// Pages is optional. When a caller omits it, C# supplies Type.Missing, which goes to
        /// Variant.ToVariant because it is not a CoClass.
        /// </summary>
        [SecuritySafeCritical]
        public void ApplyZoneTemplate(string Name, bool Embedded, [Optional] object Pages)
        {
            Variant _Pages = ToVariant(Pages);
            int hr = pApplyZoneTemplate(pInterface, Name, Embedded ? (short)-1 : (short)0, _Pages);
            _Pages.Clear();
            Marshal.ThrowExceptionForHR(hr);
        }

        /// <summary>
        /// Returns the count the native call writes. If the call fails, the throw comes before any
        /// value is returned.
        /// </summary>
        [SecuritySafeCritical]
        public int CDCount(CD_TYPE Type)
        {
            int _Count;
            Marshal.ThrowExceptionForHR(pCDCount(pInterface, Type, out _Count));
            return _Count;
        }

        /// <summary>
        /// Type, Name and FileName pass straight through without checks here, so a null or empty
        /// name reaches the native side as it is. A failing HRESULT becomes an exception.
        /// </summary>
        [SecuritySafeCritical]
        public void CDExport(CD_TYPE Type, string Name, string FileName)
        {
            Marshal.ThrowExceptionForHR(pCDExport(pInterface, Type, Name, FileName));
        }

        /// <summary>
        /// If the call fails, the throw happens before _Data is read or cleared.
        /// </summary>
        [SecuritySafeCritical]
        public object CDGetData(CD_TYPE Type, string Name)
        {
            Variant _Data;
            Marshal.ThrowExceptionForHR(pCDGetData(pInterface, Type, Name, out _Data));
            // ToObject copies the result into a managed object before Clear, so the returned value
            // does not depend on the native variant afterwards.
            object Data = _Data.ToObject();
            _Data.Clear();
            return Data;
        }

        /// <summary>
        /// Counterpart of CDExport, with the same three arguments, through its own table entry.
        /// </summary>
        [SecuritySafeCritical]
        public void CDImport(CD_TYPE Type, string Name, string FileName)
        {
            Marshal.ThrowExceptionForHR(pCDImport(pInterface, Type, Name, FileName));
        }

        /// <summary>
        /// Index is passed unchanged. Its base and range are the native side's, and a bad index
        /// shows up only as a thrown HRESULT, if the native call returns one.
        /// </summary>
        [SecuritySafeCritical]
        public string CDName(CD_TYPE Type, int Index)
        {
            string _Name;
            Marshal.ThrowExceptionForHR(pCDName(pInterface, Type, Index, out _Name));
            return _Name;
        }

        /// <summary>
        /// Like CDName, but it also yields FullPath. Both out parameters are assigned only after
        /// the call has succeeded.
        /// </summary>
        [SecuritySafeCritical]
        public void CDNameEx(CD_TYPE Type, int Index, out string Name, out string FullPath)
        {
            string _Name;
            string _FullPath;
            Marshal.ThrowExceptionForHR(pCDNameEx(pInterface, Type, Index, out _Name, out _FullPath));
            Name = _Name;
            FullPath = _FullPath;
        }

        /// <summary>
        /// Removes by name within the given CD_TYPE; a failing HRESULT throws.
        /// </summary>
        [SecuritySafeCritical]
        public void CDRemove(CD_TYPE Type, string Name)
        {
            Marshal.ThrowExceptionForHR(pCDRemove(pInterface, Type, Name));
        }

        /// <summary>
        /// Data may be any value ToVariant accepts; a CoClass goes in as VT_UNKNOWN. The variant is
        /// cleared before the HRESULT check.
        /// </summary>
        [SecuritySafeCritical]
        public void CDSetData(CD_TYPE Type, string Name, object Data)
        {
            Variant _Data = ToVariant(Data);
            int hr = pCDSetData(pInterface, Type, Name, _Data);
            _Data.Clear();
            Marshal.ThrowExceptionForHR(hr);
        }

        /// <summary>
        /// Takes no arguments besides the object pointer; a failure throws.
        /// </summary>
        [SecuritySafeCritical]
        public void CleanBuffers()
        {
            Marshal.ThrowExceptionForHR(pCleanBuffers(pInterface));
        }

        /// <summary>
        /// Takes no arguments; Modified, which has no setter, is the related read in this class.
        /// </summary>
        [SecuritySafeCritical]
        public void ClearModified()
        {
            Marshal.ThrowExceptionForHR(pClearModified(pInterface));
        }

        /// <summary>
        /// Calls the native close only. pInterface stays set, and the wrapper's reference is still
        /// released by Dispose or the finalizer.
        /// </summary>
        [SecuritySafeCritical]
        public void Close()
        {
            Marshal.ThrowExceptionForHR(pClose(pInterface));
        }

        /// <summary>
        /// A null Converter is passed as a zero pointer rather than rejected. Otherwise the
        /// converter's own pInterface is passed without adding a reference.
        /// </summary>
        [SecuritySafeCritical]
        public void ConvertResults(string FileName, Converter Converter, [Optional] object Pages)
        {
            Variant _Pages = ToVariant(Pages);
            int hr = pConvertResults(pInterface, FileName, Converter == null ? IntPtr.Zero : Converter.pInterface, _Pages);
            _Pages.Clear();
            Marshal.ThrowExceptionForHR(hr);
        }

        /// <summary>
        /// Enable crosses as -1 for true and 0 for false, as every bool argument does in this
        /// class.
        /// </summary>
        [SecuritySafeCritical]
        public void EnableUIMode(bool Enable)
        {
            Marshal.ThrowExceptionForHR(pEnableUIMode(pInterface, Enable ? (short)-1 : (short)0));
        }

        /// <summary>
        /// FileName passes unchanged to the native call; a failing HRESULT throws.
        /// </summary>
        [SecuritySafeCritical]
        public void ExecuteWorkflow(string FileName)
        {
            Marshal.ThrowExceptionForHR(pExecuteWorkflow(pInterface, FileName));
        }

        /// <summary>
        /// Reads true only for exactly -1, so a native 1 would read false. The setter writes -1 or
        /// 0 through pSetActive, a separate table entry.
        /// </summary>
        public bool Active
        {
            [SecuritySafeCritical]
            get
            {
                short _IsActive;
                Marshal.ThrowExceptionForHR(pGetActive(pInterface, out _IsActive));
                return _IsActive == -1;
            }
            [SecuritySafeCritical]
            set
            {
                Marshal.ThrowExceptionForHR(pSetActive(pInterface, value ? (short)-1 : (short)0));
            }
        }

        /// <summary>
        /// Returns null when the native side writes a zero pointer. Otherwise a new Page wraps the
        /// pointer with addref false and takes over the reference the out parameter carries, so
        /// each read yields a distinct Page to dispose.
        /// </summary>
        public Page ActivePage
        {
            [SecuritySafeCritical]
            get
            {
                IntPtr _ActivePage;
                Marshal.ThrowExceptionForHR(pGetActivePage(pInterface, out _ActivePage));
                // Building a new wrapper on every read means two reads give two objects, and
                // reference equality between them is always false.
                return _ActivePage == IntPtr.Zero ? null : new Page(_ActivePage, false);
            }
        }

        /// <summary>
        /// A plain int, passed both ways unchanged. The column, graphics and table settings are
        /// ints, while AutoZoning_Form is a -1/0 flag.
        /// </summary>
        public int AutoZoning_Column
        {
            [SecuritySafeCritical]
            get
            {
                int _AutoZoning;
                Marshal.ThrowExceptionForHR(pGetAutoZoning_Column(pInterface, out _AutoZoning));
                return _AutoZoning;
            }
            [SecuritySafeCritical]
            set
            {
                Marshal.ThrowExceptionForHR(pSetAutoZoning_Column(pInterface, value));
            }
        }

        /// <summary>
        /// The only AutoZoning member carried as a -1/0 short: true writes -1, and a read is true
        /// only for -1.
        /// </summary>
        public bool AutoZoning_Form
        {
            [SecuritySafeCritical]
            get
            {
                short _AutoZoning;
                Marshal.ThrowExceptionForHR(pGetAutoZoning_Form(pInterface, out _AutoZoning));
                return _AutoZoning == -1;
            }
            [SecuritySafeCritical]
            set
            {
                Marshal.ThrowExceptionForHR(pSetAutoZoning_Form(pInterface, value ? (short)-1 : (short)0));
            }
        }

        /// <summary>
        /// An int in both directions, through its own getter and setter entries.
        /// </summary>
        public int AutoZoning_Graphics
        {
            [SecuritySafeCritical]
            get
            {
                int _AutoZoning;
                Marshal.ThrowExceptionForHR(pGetAutoZoning_Graphics(pInterface, out _AutoZoning));
                return _AutoZoning;
            }
            [SecuritySafeCritical]
            set
            {
                Marshal.ThrowExceptionForHR(pSetAutoZoning_Graphics(pInterface, value));
            }
        }

        /// <summary>
        /// An int in both directions; nothing here restricts the value before it is sent.
        /// </summary>
        public int AutoZoning_Table
        {
            [SecuritySafeCritical]
            get
            {
                int _AutoZoning;
                Marshal.ThrowExceptionForHR(pGetAutoZoning_Table(pInterface, out _AutoZoning));
                return _AutoZoning;
            }
            [SecuritySafeCritical]
            set
            {
                Marshal.ThrowExceptionForHR(pSetAutoZoning_Table(pInterface, value));
            }
        }

        /// <summary>
        /// Read-only. Each get returns a fresh BarcodeTypes wrapper, or null for a zero pointer.
        /// </summary>
        public BarcodeTypes BarcodeTypes
        {
            [SecuritySafeCritical]
            get
            {
                IntPtr _BarcodeTypes;
                Marshal.ThrowExceptionForHR(pGetBarcodeTypes(pInterface, out _BarcodeTypes));
                return _BarcodeTypes == IntPtr.Zero ? null : new BarcodeTypes(_BarcodeTypes, false);
            }
        }

        /// <summary>
        /// Shares the IMG_CONVERSION type with Conversion but uses its own pair of entries, so the
        /// two settings are read and written separately.
        /// </summary>
        public IMG_CONVERSION Binarization
        {
            [SecuritySafeCritical]
            get
            {
                IMG_CONVERSION _Conversion;
                Marshal.ThrowExceptionForHR(pGetBinarization(pInterface, out _Conversion));
                return _Conversion;
            }
            [SecuritySafeCritical]
            set
            {
                Marshal.ThrowExceptionForHR(pSetBinarization(pInterface, value));
            }
        }

        /// <summary>
        /// No range is applied here: any int is passed on, and a rejection shows up only as an
        /// exception from the HRESULT.
        /// </summary>
        public int Brightness
        {
            [SecuritySafeCritical]
            get
            {
                int _Brightness;
                Marshal.ThrowExceptionForHR(pGetBrightness(pInterface, out _Brightness));
                return _Brightness;
            }
            [SecuritySafeCritical]
            set
            {
                Marshal.ThrowExceptionForHR(pSetBrightness(pInterface, value));
            }
        }

        /// <summary>
        /// An int passed through unchanged, like Brightness but through its own entries.
        /// </summary>
        public int BrightnessThreshold
        {
            [SecuritySafeCritical]
            get
            {
                int _BrightnessThreshold;
                Marshal.ThrowExceptionForHR(pGetBrightnessThreshold(pInterface, out _BrightnessThreshold));
                return _BrightnessThreshold;
            }
            [SecuritySafeCritical]
            set
            {
                Marshal.ThrowExceptionForHR(pSetBrightnessThreshold(pInterface, value));
            }
        }

        /// <summary>
        /// Bool flag: the setter writes -1 or 0, and the getter is true only for -1.
        /// </summary>
        public bool Check
        {
            [SecuritySafeCritical]
            get
            {
                short _Check;
                Marshal.ThrowExceptionForHR(pGetCheck(pInterface, out _Check));
                return _Check == -1;
            }
            [SecuritySafeCritical]
            set
            {
                Marshal.ThrowExceptionForHR(pSetCheck(pInterface, value ? (short)-1 : (short)0));
            }
        }

        /// <summary>
        /// IMG_CONVERSION passed by value in both directions; see Binarization for the separate
        /// setting of the same type.
        /// </summary>
        public IMG_CONVERSION Conversion
        {
            [SecuritySafeCritical]
            get
            {
                IMG_CONVERSION _Conversion;
                Marshal.ThrowExceptionForHR(pGetConversion(pInterface, out _Conversion));
                return _Conversion;
            }
            [SecuritySafeCritical]
            set
            {
                Marshal.ThrowExceptionForHR(pSetConversion(pInterface, value));
            }
        }

        /// <summary>
        /// Bool flag carried as a -1/0 short.
        /// </summary>
        public bool Correction
        {
            [SecuritySafeCritical]
            get
            {
                short _Correction;
                Marshal.ThrowExceptionForHR(pGetCorrection(pInterface, out _Correction));
                return _Correction == -1;
            }
            [SecuritySafeCritical]
            set
            {
                Marshal.ThrowExceptionForHR(pSetCorrection(pInterface, value ? (short)-1 : (short)0));
            }
        }

        /// <summary>
        /// IMG_DECOMP passed by value; an undefined enum value is not filtered here and reaches the
        /// native call.
        /// </summary>
        public IMG_DECOMP DecompMethod
        {
            [SecuritySafeCritical]
            get
            {
                IMG_DECOMP _DecompMethod;
                Marshal.ThrowExceptionForHR(pGetDecompMethod(pInterface, out _DecompMethod));
                return _DecompMethod;
            }
            [SecuritySafeCritical]
            set
            {
                Marshal.ThrowExceptionForHR(pSetDecompMethod(pInterface, value));
            }
        }

        /// <summary>
        /// FILLINGMETHOD value passed through unchanged in both directions.
        /// </summary>
        public FILLINGMETHOD DefaultFillingMethod
        {
            [SecuritySafeCritical]
            get
            {
                FILLINGMETHOD _FILLINGMETHOD;
                Marshal.ThrowExceptionForHR(pGetDefaultFillingMethod(pInterface, out _FILLINGMETHOD));
                return _FILLINGMETHOD;
            }
            [SecuritySafeCritical]
            set
            {
                Marshal.ThrowExceptionForHR(pSetDefaultFillingMethod(pInterface, value));
            }
        }

        /// <summary>
        /// RECOGNITIONMODULE value passed through unchanged in both directions.
        /// </summary>
        public RECOGNITIONMODULE DefaultRecognitionModule
        {
            [SecuritySafeCritical]
            get
            {
                RECOGNITIONMODULE _RECOGNITIONMODULE;
                Marshal.ThrowExceptionForHR(pGetDefaultRecognitionModule(pInterface, out _RECOGNITIONMODULE));
                return _RECOGNITIONMODULE;
            }
            [SecuritySafeCritical]
            set
            {
                Marshal.ThrowExceptionForHR(pSetDefaultRecognitionModule(pInterface, value));
            }
        }

        /// <summary>
        /// IMG_DESKEW value passed by value; a failing HRESULT on set throws, and the previous
        /// value is whatever the native side kept.
        /// </summary>
        public IMG_DESKEW Deskew
        {
            [SecuritySafeCritical]
            get
            {
                IMG_DESKEW _Deskew;
                Marshal.ThrowExceptionForHR(pGetDeskew(pInterface, out _Deskew));
                return _Deskew;
            }
            [SecuritySafeCritical]
            set
            {
                Marshal.ThrowExceptionForHR(pSetDeskew(pInterface, value));
            }
        }

        /// <summary>
        /// A -1/0 flag; any native value other than -1 reads as false.
        /// </summary>
        public bool DespeckleMode
        {
            [SecuritySafeCritical]
            get
            {
                short _DespeckleMode;
                Marshal.ThrowExceptionForHR(pGetDespeckleMode(pInterface, out _DespeckleMode));
                return _DespeckleMode == -1;
            }
            [SecuritySafeCritical]
            set
            {
                Marshal.ThrowExceptionForHR(pSetDespeckleMode(pInterface, value ? (short)-1 : (short)0));
            }
        }

        /// <summary>
        /// Takes the DOCUMENT_PROPERTY selector, so it is a method rather than a property;
        /// SetDocumentProperty writes the same selector.
        /// </summary>
        [SecuritySafeCritical]
        public string GetDocumentProperty(DOCUMENT_PROPERTY Type)
        {
            string _Value;
            Marshal.ThrowExceptionForHR(pGetDocumentProperty(pInterface, Type, out _Value));
            return _Value;
        }

        /// <summary>
        /// Bool flag carried as a -1/0 short.
        /// </summary>
        public bool DownSample
        {
            [SecuritySafeCritical]
            get
            {
                short _DownSample;
                Marshal.ThrowExceptionForHR(pGetDownSample(pInterface, out _DownSample));
                return _DownSample == -1;
            }
            [SecuritySafeCritical]
            set
            {
                Marshal.ThrowExceptionForHR(pSetDownSample(pInterface, value ? (short)-1 : (short)0));
            }
        }

        /// <summary>
        /// The three weights arrive in one call. If it fails, the throw comes before any out
        /// parameter is assigned. SetDropoutColorWeights writes all three at once.
        /// </summary>
        [SecuritySafeCritical]
        public void GetDropoutColorWeights(out int Red, out int Green, out int Blue)
        {
            int _Red;
            int _Green;
            int _Blue;
            Marshal.ThrowExceptionForHR(pGetDropoutColorWeights(pInterface, out _Red, out _Green, out _Blue));
            Red = _Red;
            Green = _Green;
            Blue = _Blue;
        }

        /// <summary>
        /// Read-only. Returns a new Engine wrapper each time, or null for a zero pointer.
        /// </summary>
        public Engine Engine
        {
            [SecuritySafeCritical]
            get
            {
                IntPtr _Engine;
                Marshal.ThrowExceptionForHR(pGetEngine(pInterface, out _Engine));
                return _Engine == IntPtr.Zero ? null : new Engine(_Engine, false);
            }
        }

        /// <summary>
        /// Bool flag carried as a -1/0 short.
        /// </summary>
        public bool FaxCorrection
        {
            [SecuritySafeCritical]
            get
            {
                short _FaxCorrection;
                Marshal.ThrowExceptionForHR(pGetFaxCorrection(pInterface, out _FaxCorrection));
                return _FaxCorrection == -1;
            }
            [SecuritySafeCritical]
            set
            {
                Marshal.ThrowExceptionForHR(pSetFaxCorrection(pInterface, value ? (short)-1 : (short)0));
            }
        }

        /// <summary>
        /// Read-only string from the native getter; this class has no setter for it.
        /// </summary>
        public string FileName
        {
            [SecuritySafeCritical]
            get
            {
                string _FileName;
                Marshal.ThrowExceptionForHR(pGetFileName(pInterface, out _FileName));
                return _FileName;
            }
        }

        /// <summary>
        /// CHR_FILTER value in both directions; FilterPlus is a separate string setting with its
        /// own entries.
        /// </summary>
        public CHR_FILTER Filter
        {
            [SecuritySafeCritical]
            get
            {
                CHR_FILTER _Filter;
                Marshal.ThrowExceptionForHR(pGetFilter(pInterface, out _Filter));
                return _Filter;
            }
            [SecuritySafeCritical]
            set
            {
                Marshal.ThrowExceptionForHR(pSetFilter(pInterface, value));
            }
        }

        /// <summary>
        /// String setting read and written through its own pair of entries; a null value is handed
        /// to the native call as it is.
        /// </summary>
        public string FilterPlus
        {
            [SecuritySafeCritical]
            get
            {
                string _Filter;
                Marshal.ThrowExceptionForHR(pGetFilterPlus(pInterface, out _Filter));
                return _Filter;
            }
            [SecuritySafeCritical]
            set
            {
                Marshal.ThrowExceptionForHR(pSetFilterPlus(pInterface, value));
            }
        }

        /// <summary>
        /// Bool flag: true crosses as -1, false as 0.
        /// </summary>
        public bool FindBarZones
        {
            [SecuritySafeCritical]
            get
            {
                short _FindBarZones;
                Marshal.ThrowExceptionForHR(pGetFindBarZones(pInterface, out _FindBarZones));
                return _FindBarZones == -1;
            }
            [SecuritySafeCritical]
            set
            {
                Marshal.ThrowExceptionForHR(pSetFindBarZones(pInterface, value ? (short)-1 : (short)0));
            }
        }

        /// <summary>
        /// Returns the native pointer as a raw IntPtr, without wrapping it. WordList is converted
        /// to a variant and cleared before the HRESULT check, and the pointer is returned only on
        /// success.
        /// </summary>
        [SecuritySafeCritical]
        public IntPtr GetFindText(int Page, int Position, object WordList, FINDTEXTFLAG Flags, int WordEnvLen)
        {
            Variant _WordList = ToVariant(WordList);
            IntPtr _SearchText;
            int hr = pGetFindText(pInterface, Page, Position, _WordList, Flags, WordEnvLen, out _SearchText);
            _WordList.Clear();
            Marshal.ThrowExceptionForHR(hr);
            return _SearchText;
        }

        /// <summary>
        /// Int passed unchanged in both directions.
        /// </summary>
        public int HNRBoxHeight
        {
            [SecuritySafeCritical]
            get
            {
                int _BoxHeight;
                Marshal.ThrowExceptionForHR(pGetHNRBoxHeight(pInterface, out _BoxHeight));
                return _BoxHeight;
            }
            [SecuritySafeCritical]
            set
            {
                Marshal.ThrowExceptionForHR(pSetHNRBoxHeight(pInterface, value));
            }
        }

        /// <summary>
        /// Int passed unchanged in both directions, through its own entries.
        /// </summary>
        public int HNRBoxSpace
        {
            [SecuritySafeCritical]
            get
            {
                int _BoxSpace;
                Marshal.ThrowExceptionForHR(pGetHNRBoxSpace(pInterface, out _BoxSpace));
                return _BoxSpace;
            }
            [SecuritySafeCritical]
            set
            {
                Marshal.ThrowExceptionForHR(pSetHNRBoxSpace(pInterface, value));
            }
        }

        /// <summary>
        /// Int passed unchanged in both directions, through its own entries.
        /// </summary>
        public int HNRBoxWidth
        {
            [SecuritySafeCritical]
            get
            {
                int _BoxWidth;
                Marshal.ThrowExceptionForHR(pGetHNRBoxWidth(pInterface, out _BoxWidth));
                return _BoxWidth;
            }
            [SecuritySafeCritical]
            set
            {
                Marshal.ThrowExceptionForHR(pSetHNRBoxWidth(pInterface, value));
            }
        }

        /// <summary>
        /// Bool flag carried as a -1/0 short; a read of 1 would be false.
        /// </summary>
        public bool HNRSpaceIncluded
        {
            [SecuritySafeCritical]
            get
            {
                short _SpaceIncluded;
                Marshal.ThrowExceptionForHR(pGetHNRSpaceIncluded(pInterface, out _SpaceIncluded));
                return _SpaceIncluded == -1;
            }
            [SecuritySafeCritical]
            set
            {
                Marshal.ThrowExceptionForHR(pSetHNRSpaceIncluded(pInterface, value ? (short)-1 : (short)0));
            }
        }

        /// <summary>
        /// HNR_STYLE value passed through in both directions.
        /// </summary>
        public HNR_STYLE HNRStyle
        {
            [SecuritySafeCritical]
            get
            {
                HNR_STYLE _Style;
                Marshal.ThrowExceptionForHR(pGetHNRStyle(pInterface, out _Style));
                return _Style;
            }
            [SecuritySafeCritical]
            set
            {
                Marshal.ThrowExceptionForHR(pSetHNRStyle(pInterface, value));
            }
        }

        /// <summary>
        /// IMG_INVERT value passed through in both directions.
        /// </summary>
        public IMG_INVERT Inversion
        {
            [SecuritySafeCritical]
            get
            {
                IMG_INVERT _Inversion;
                Marshal.ThrowExceptionForHR(pGetInversion(pInterface, out _Inversion));
                return _Inversion;
            }
            [SecuritySafeCritical]
            set
            {
                Marshal.ThrowExceptionForHR(pSetInversion(pInterface, value));
            }
        }

        /// <summary>
        /// Bool flag; set to true writes -1.
        /// </summary>
        public bool KeepOCRImage
        {
            [SecuritySafeCritical]
            get
            {
                short _Keep;
                Marshal.ThrowExceptionForHR(pGetKeepOCRImage(pInterface, out _Keep));
                return _Keep == -1;
            }
            [SecuritySafeCritical]
            set
            {
                Marshal.ThrowExceptionForHR(pSetKeepOCRImage(pInterface, value ? (short)-1 : (short)0));
            }
        }

        /// <summary>
        /// Bool flag with its own entries, separate from KeepOCRImage.
        /// </summary>
        public bool KeepOriginalImage
        {
            [SecuritySafeCritical]
            get
            {
                short _Keep;
                Marshal.ThrowExceptionForHR(pGetKeepOriginalImage(pInterface, out _Keep));
                return _Keep == -1;
            }
            [SecuritySafeCritical]
            set
            {
                Marshal.ThrowExceptionForHR(pSetKeepOriginalImage(pInterface, value ? (short)-1 : (short)0));
            }
        }

        /// <summary>
        /// String passed unchanged in both directions.
        /// </summary>
        public string LanguagePlus
        {
            [SecuritySafeCritical]
            get
            {
                string _Language;
                Marshal.ThrowExceptionForHR(pGetLanguagePlus(pInterface, out _Language));
                return _Language;
            }
            [SecuritySafeCritical]
            set
            {
                Marshal.ThrowExceptionForHR(pSetLanguagePlus(pInterface, value));
            }
        }

        /// <summary>
        /// Bool flag carried as a -1/0 short.
        /// </summary>
        public bool LegalPleading
        {
            [SecuritySafeCritical]
            get
            {
                short _LegalPleading;
                Marshal.ThrowExceptionForHR(pGetLegalPleading(pInterface, out _LegalPleading));
                return _LegalPleading == -1;
            }
            [SecuritySafeCritical]
            set
            {
                Marshal.ThrowExceptionForHR(pSetLegalPleading(pInterface, value ? (short)-1 : (short)0));
            }
        }

        /// <summary>
        /// Bool flag carried as a -1/0 short.
        /// </summary>
        public bool LookForHeaderFooter
        {
            [SecuritySafeCritical]
            get
            {
                short _LookFor;
                Marshal.ThrowExceptionForHR(pGetLookForHeaderFooter(pInterface, out _LookFor));
                return _LookFor == -1;
            }
            [SecuritySafeCritical]
            set
            {
                Marshal.ThrowExceptionForHR(pSetLookForHeaderFooter(pInterface, value ? (short)-1 : (short)0));
            }
        }

        /// <summary>
        /// Bool flag carried as a -1/0 short, separate from LookForHeaderFooter.
        /// </summary>
        public bool LookForHyperlinks
        {
            [SecuritySafeCritical]
            get
            {
                short _LookFor;
                Marshal.ThrowExceptionForHR(pGetLookForHyperlinks(pInterface, out _LookFor));
                return _LookFor == -1;
            }
            [SecuritySafeCritical]
            set
            {
                Marshal.ThrowExceptionForHR(pSetLookForHyperlinks(pInterface, value ? (short)-1 : (short)0));
            }
        }

        /// <summary>
        /// Bool flag carried as a -1/0 short.
        /// </summary>
        public bool MORFax
        {
            [SecuritySafeCritical]
            get
            {
                short _MORFax;
                Marshal.ThrowExceptionForHR(pGetMORFax(pInterface, out _MORFax));
                return _MORFax == -1;
            }
            [SecuritySafeCritical]
            set
            {
                Marshal.ThrowExceptionForHR(pSetMORFax(pInterface, value ? (short)-1 : (short)0));
            }
        }

        /// <summary>
        /// String passed unchanged in both directions; its getter's entry sits before GetModified
        /// in the table.
        /// </summary>
        public string MissingSymbol
        {
            [SecuritySafeCritical]
            get
            {
                string _Symbol;
                Marshal.ThrowExceptionForHR(pGetMissingSymbol(pInterface, out _Symbol));
                return _Symbol;
            }
            [SecuritySafeCritical]
            set
            {
                Marshal.ThrowExceptionForHR(pSetMissingSymbol(pInterface, value));
            }
        }

        /// <summary>
        /// Read-only flag, true only for a native -1.
        /// </summary>
        public bool Modified
        {
            [SecuritySafeCritical]
            get
            {
                short _Modified;
                Marshal.ThrowExceptionForHR(pGetModified(pInterface, out _Modified));
                return _Modified == -1;
            }
        }

        /// <summary>
        /// Bool flag carried as a -1/0 short.
        /// </summary>
        public bool NongriddedTableDetect
        {
            [SecuritySafeCritical]
            get
            {
                short _Detect;
                Marshal.ThrowExceptionForHR(pGetNongriddedTableDetect(pInterface, out _Detect));
                return _Detect == -1;
            }
            [SecuritySafeCritical]
            set
            {
                Marshal.ThrowExceptionForHR(pSetNongriddedTableDetect(pInterface, value ? (short)-1 : (short)0));
            }
        }

        /// <summary>
        /// An int passed unchanged. Zero or negative counts are not filtered here; any rejection
        /// comes back as a thrown HRESULT.
        /// </summary>
        public int OCRThreadCount
        {
            [SecuritySafeCritical]
            get
            {
                int _Count;
                Marshal.ThrowExceptionForHR(pGetOCRThreadCount(pInterface, out _Count));
                return _Count;
            }
            [SecuritySafeCritical]
            set
            {
                Marshal.ThrowExceptionForHR(pSetOCRThreadCount(pInterface, value));
            }
        }

        /// <summary>
        /// Bool flag carried as a -1/0 short.
        /// </summary>
        public bool OMRFill
        {
            [SecuritySafeCritical]
            get
            {
                short _Fill;
                Marshal.ThrowExceptionForHR(pGetOMRFill(pInterface, out _Fill));
                return _Fill == -1;
            }
            [SecuritySafeCritical]
            set
            {
                Marshal.ThrowExceptionForHR(pSetOMRFill(pInterface, value ? (short)-1 : (short)0));
            }
        }

        /// <summary>
        /// OMR_FRAME value passed through in both directions.
        /// </summary>
        public OMR_FRAME OMRFrame
        {
            [SecuritySafeCritical]
            get
            {
                OMR_FRAME _Frame;
                Marshal.ThrowExceptionForHR(pGetOMRFrame(pInterface, out _Frame));
                return _Frame;
            }
            [SecuritySafeCritical]
            set
            {
                Marshal.ThrowExceptionForHR(pSetOMRFrame(pInterface, value));
            }
        }

        /// <summary>
        /// OMR_SENSE value passed through in both directions.
        /// </summary>
        public OMR_SENSE OMRSensitivity
        {
            [SecuritySafeCritical]
            get
            {
                OMR_SENSE _Sensitivity;
                Marshal.ThrowExceptionForHR(pGetOMRSensitivity(pInterface, out _Sensitivity));
                return _Sensitivity;
            }
            [SecuritySafeCritical]
            set
            {
                Marshal.ThrowExceptionForHR(pSetOMRSensitivity(pInterface, value));
            }
        }

        /// <summary>
        /// Read-only. Each get wraps the returned pointer in a new Pages object, or returns null
        /// for zero.
        /// </summary>
        public Pages Pages
        {
            [SecuritySafeCritical]
            get
            {
                IntPtr _Pages;
                Marshal.ThrowExceptionForHR(pGetPages(pInterface, out _Pages));
                return _Pages == IntPtr.Zero ? null : new Pages(_Pages, false);
            }
        }

        /// <summary>
        /// Name and Embedded come back together, and Embedded is true only for -1.
        /// SetPreprocessTemplate writes the same pair.
        /// </summary>
        [SecuritySafeCritical]
        public void GetPreprocessTemplate(out string Name, out bool Embedded)
        {
            string _Name;
            short _Embedded;
            Marshal.ThrowExceptionForHR(pGetPreprocessTemplate(pInterface, out _Name, out _Embedded));
            Name = _Name;
            Embedded = _Embedded == -1;
        }

        /// <summary>
        /// Read-only; a new wrapper per read, or null for a zero pointer.
        /// </summary>
        public RecognitionLanguages RecognitionLanguages
        {
            [SecuritySafeCritical]
            get
            {
                IntPtr _RecognitionLanguages;
                Marshal.ThrowExceptionForHR(pGetRecognitionLanguages(pInterface, out _RecognitionLanguages));
                return _RecognitionLanguages == IntPtr.Zero ? null : new RecognitionLanguages(_RecognitionLanguages, false);
            }
        }

        /// <summary>
        /// String passed unchanged in both directions, with its own entries apart from
        /// MissingSymbol.
        /// </summary>
        public string RejectionSymbol
        {
            [SecuritySafeCritical]
            get
            {
                string _Symbol;
                Marshal.ThrowExceptionForHR(pGetRejectionSymbol(pInterface, out _Symbol));
                return _Symbol;
            }
            [SecuritySafeCritical]
            set
            {
                Marshal.ThrowExceptionForHR(pSetRejectionSymbol(pInterface, value));
            }
        }

        /// <summary>
        /// IMG_RESENH value passed through in both directions.
        /// </summary>
        public IMG_RESENH ResEnhancement
        {
            [SecuritySafeCritical]
            get
            {
                IMG_RESENH _ResEnhancement;
                Marshal.ThrowExceptionForHR(pGetResEnhancement(pInterface, out _ResEnhancement));
                return _ResEnhancement;
            }
            [SecuritySafeCritical]
            set
            {
                Marshal.ThrowExceptionForHR(pSetResEnhancement(pInterface, value));
            }
        }

        /// <summary>
        /// RETAINCOLOR value passed through in both directions.
        /// </summary>
        public RETAINCOLOR RetainColors
        {
            [SecuritySafeCritical]
            get
            {
                RETAINCOLOR _Color;
                Marshal.ThrowExceptionForHR(pGetRetainColors(pInterface, out _Color));
                return _Color;
            }
            [SecuritySafeCritical]
            set
            {
                Marshal.ThrowExceptionForHR(pSetRetainColors(pInterface, value));
            }
        }

        /// <summary>
        /// IMG_ROTATE value passed through in both directions.
        /// </summary>
        public IMG_ROTATE Rotation
        {
            [SecuritySafeCritical]
            get
            {
                IMG_ROTATE _Rotation;
                Marshal.ThrowExceptionForHR(pGetRotation(pInterface, out _Rotation));
                return _Rotation;
            }
            [SecuritySafeCritical]
            set
            {
                Marshal.ThrowExceptionForHR(pSetRotation(pInterface, value));
            }
        }

        /// <summary>
        /// Read-only; a new SettingManager wrapper per read, or null for a zero pointer.
        /// </summary>
        public SettingManager SettingManager
        {
            [SecuritySafeCritical]
            get
            {
                IntPtr _SettingManager;
                Marshal.ThrowExceptionForHR(pGetSettingManager(pInterface, out _SettingManager));
                return _SettingManager == IntPtr.Zero ? null : new SettingManager(_SettingManager, false);
            }
        }

        /// <summary>
        /// Bool flag carried as a -1/0 short.
        /// </summary>
        public bool SingleLanguageDetection
        {
            [SecuritySafeCritical]
            get
            {
                short _LanguageDetection;
                Marshal.ThrowExceptionForHR(pGetSingleLanguageDetection(pInterface, out _LanguageDetection));
                return _LanguageDetection == -1;
            }
            [SecuritySafeCritical]
            set
            {
                Marshal.ThrowExceptionForHR(pSetSingleLanguageDetection(pInterface, value ? (short)-1 : (short)0));
            }
        }

        /// <summary>
        /// An int passed unchanged; negative values are not rejected here.
        /// </summary>
        public int Slope
        {
            [SecuritySafeCritical]
            get
            {
                int _Slope;
                Marshal.ThrowExceptionForHR(pGetSlope(pInterface, out _Slope));
                return _Slope;
            }
            [SecuritySafeCritical]
            set
            {
                Marshal.ThrowExceptionForHR(pSetSlope(pInterface, value));
            }
        }

        /// <summary>
        /// Read-only; a new Statistics wrapper per read, or null for a zero pointer.
        /// </summary>
        public Statistics Statistics
        {
            [SecuritySafeCritical]
            get
            {
                IntPtr _Statistics;
                Marshal.ThrowExceptionForHR(pGetStatistics(pInterface, out _Statistics));
                return _Statistics == IntPtr.Zero ? null : new Statistics(_Statistics, false);
            }
        }

        /// <summary>
        /// Info becomes a new ImageInfo, or null for a zero pointer, and Color is the uint written
        /// by the call. SetThumbnailImgInfo takes the same pair.
        /// </summary>
        [SecuritySafeCritical]
        public void GetThumbnailImgInfo(out ImageInfo Info, out uint Color)
        {
            IntPtr _Info;
            uint _Color;
            Marshal.ThrowExceptionForHR(pGetThumbnailImgInfo(pInterface, out _Info, out _Color));
            Info = _Info == IntPtr.Zero ? null : new ImageInfo(_Info, false);
            Color = _Color;
        }

        /// <summary>
        /// Same shape as GetPreprocessTemplate: a name plus a -1/0 flag, assigned only after
        /// success.
        /// </summary>
        [SecuritySafeCritical]
        public void GetTrainingData(out string Name, out bool Embedded)
        {
            string _Name;
            short _Embedded;
            Marshal.ThrowExceptionForHR(pGetTrainingData(pInterface, out _Name, out _Embedded));
            Name = _Name;
            Embedded = _Embedded == -1;
        }

        /// <summary>
        /// SectionName comes back as a variant. On failure the throw comes before the variant is
        /// touched.
        /// </summary>
        [SecuritySafeCritical]
        public void GetUserDictionary(out string Name, out bool Embedded, out object SectionName)
        {
            string _Name;
            short _Embedded;
            Variant _SectionName;
            Marshal.ThrowExceptionForHR(pGetUserDictionary(pInterface, out _Name, out _Embedded, out _SectionName));
            Name = _Name;
            Embedded = _Embedded == -1;
            // ToObject copies the section name out before Clear releases the variant.
            SectionName = _SectionName.ToObject();
            _SectionName.Clear();
        }

        /// <summary>
        /// Read-only; a new wrapper per read, or null for a zero pointer.
        /// </summary>
        public VerticalDictionaries VerticalDictionaries
        {
            [SecuritySafeCritical]
            get
            {
                IntPtr _VerticalDictionaries;
                Marshal.ThrowExceptionForHR(pGetVerticalDictionaries(pInterface, out _VerticalDictionaries));
                return _VerticalDictionaries == IntPtr.Zero ? null : new VerticalDictionaries(_VerticalDictionaries, false);
            }
        }

        /// <summary>
        /// Read-only; a new WFHandler wrapper per read, or null for a zero pointer.
        /// </summary>
        public WFHandler WFHandler
        {
            [SecuritySafeCritical]
            get
            {
                IntPtr _WFHandler;
                Marshal.ThrowExceptionForHR(pGetWFHandler(pInterface, out _WFHandler));
                return _WFHandler == IntPtr.Zero ? null : new WFHandler(_WFHandler, false);
            }
        }

        /// <summary>
        /// Same shape as the other template getters: a name plus a flag that is true only for -1.
        /// </summary>
        [SecuritySafeCritical]
        public void GetZoneTemplate(out string Name, out bool Embedded)
        {
            string _Name;
            short _Embedded;
            Marshal.ThrowExceptionForHR(pGetZoneTemplate(pInterface, out _Name, out _Embedded));
            Name = _Name;
            Embedded = _Embedded == -1;
        }

        /// <summary>
        /// Pages is optional and converted to a variant; the variant is cleared before the HRESULT
        /// check.
        /// </summary>
        [SecuritySafeCritical]
        public void ImagePreprocess([Optional] object Pages)
        {
            Variant _Pages = ToVariant(Pages);
            int hr = pImagePreprocess(pInterface, _Pages);
            _Pages.Clear();
            Marshal.ThrowExceptionForHR(hr);
        }

        /// <summary>
        /// A null Bitmap is passed as a zero pointer. The returned page is wrapped, or null if the
        /// native side writes zero.
        /// </summary>
        [SecuritySafeCritical]
        public Page LoadBitmap(MemoryBitmap Bitmap, int InsertPos)
        {
            IntPtr _Page;
            Marshal.ThrowExceptionForHR(pLoadBitmap(pInterface, Bitmap == null ? IntPtr.Zero : Bitmap.pInterface, InsertPos, out _Page));
            return _Page == IntPtr.Zero ? null : new Page(_Page, false);
        }

        /// <summary>
        /// InsertPos and IMAGEINDEX pass through unchanged. The page pointer the call writes is
        /// wrapped, or null if it is zero.
        /// </summary>
        [SecuritySafeCritical]
        public Page LoadImage(string FileName, int InsertPos, int IMAGEINDEX)
        {
            IntPtr _FirstPage;
            Marshal.ThrowExceptionForHR(pLoadImage(pInterface, FileName, InsertPos, IMAGEINDEX, out _FirstPage));
            return _FirstPage == IntPtr.Zero ? null : new Page(_FirstPage, false);
        }

        /// <summary>
        /// SettingFile passes unchanged; a failing HRESULT throws.
        /// </summary>
        [SecuritySafeCritical]
        public void LoadSettings(string SettingFile)
        {
            Marshal.ThrowExceptionForHR(pLoadSettings(pInterface, SettingFile));
        }

        /// <summary>
        /// Optional Pages variant, cleared before the HRESULT check as in Recognize and
        /// ImagePreprocess.
        /// </summary>
        [SecuritySafeCritical]
        public void LocateZones([Optional] object Pages)
        {
            Variant _Pages = ToVariant(Pages);
            int hr = pLocateZones(pInterface, _Pages);
            _Pages.Clear();
            Marshal.ThrowExceptionForHR(hr);
        }

        /// <summary>
        /// DocName passes unchanged; a failing HRESULT throws.
        /// </summary>
        [SecuritySafeCritical]
        public void Open(string DocName)
        {
            Marshal.ThrowExceptionForHR(pOpen(pInterface, DocName));
        }

        /// <summary>
        /// Images is not marked optional, unlike Pages elsewhere, but it is converted and cleared
        /// the same way. A null Converter becomes a zero pointer.
        /// </summary>
        [SecuritySafeCritical]
        public void ProcessPages(object Images, string OutputFileName, Converter Converter)
        {
            Variant _Images = ToVariant(Images);
            int hr = pProcessPages(pInterface, _Images, OutputFileName, Converter == null ? IntPtr.Zero : Converter.pInterface);
            _Images.Clear();
            Marshal.ThrowExceptionForHR(hr);
        }

        /// <summary>
        /// Optional Pages variant, converted before and cleared after the call, ahead of the
        /// HRESULT check.
        /// </summary>
        [SecuritySafeCritical]
        public void Recognize([Optional] object Pages)
        {
            Variant _Pages = ToVariant(Pages);
            int hr = pRecognize(pInterface, _Pages);
            _Pages.Clear();
            Marshal.ThrowExceptionForHR(hr);
        }

        /// <summary>
        /// DocName is a variant, so it can be omitted or given as a string; when omitted, C#
        /// supplies Type.Missing.
        /// </summary>
        [SecuritySafeCritical]
        public void Save([Optional] object DocName)
        {
            Variant _DocName = ToVariant(DocName);
            int hr = pSave(pInterface, _DocName);
            _DocName.Clear();
            Marshal.ThrowExceptionForHR(hr);
        }

        /// <summary>
        /// The five optional variants are built in argument order, passed together, and each is
        /// cleared before the HRESULT check.
        /// </summary>
        [SecuritySafeCritical]
        public void SaveImages(string FileName, IMF_FORMAT Format, [Optional] object MultiPage, [Optional] object Range, [Optional] object NumberingBase, [Optional] object NumberingDigits, [Optional] object IMAGEINDEX)
        {
            Variant _MultiPage = ToVariant(MultiPage);
            Variant _Range = ToVariant(Range);
            Variant _NumberingBase = ToVariant(NumberingBase);
            Variant _NumberingDigits = ToVariant(NumberingDigits);
            Variant _IMAGEINDEX = ToVariant(IMAGEINDEX);
            int hr = pSaveImages(pInterface, FileName, Format, _MultiPage, _Range, _NumberingBase, _NumberingDigits, _IMAGEINDEX);
            // All five Clears run whatever hr is, because the throw comes only after them.
            _MultiPage.Clear();
            _Range.Clear();
            _NumberingBase.Clear();
            _NumberingDigits.Clear();
            _IMAGEINDEX.Clear();
            Marshal.ThrowExceptionForHR(hr);
        }

        /// <summary>
        /// SettingFile passes unchanged; the counterpart of LoadSettings.
        /// </summary>
        [SecuritySafeCritical]
        public void SaveSettings(string SettingFile)
        {
            Marshal.ThrowExceptionForHR(pSaveSettings(pInterface, SettingFile));
        }

        /// <summary>
        /// A null UsedScanner is passed as a zero pointer. The returned page is wrapped, or null
        /// for zero.
        /// </summary>
        [SecuritySafeCritical]
        public Page ScanImage(Scanner UsedScanner, int InsertPos)
        {
            IntPtr _FirstPage;
            Marshal.ThrowExceptionForHR(pScanImage(pInterface, UsedScanner == null ? IntPtr.Zero : UsedScanner.pInterface, InsertPos, out _FirstPage));
            return _FirstPage == IntPtr.Zero ? null : new Page(_FirstPage, false);
        }

        /// <summary>
        /// No arguments; its entry sits among the setters.
        /// </summary>
        [SecuritySafeCritical]
        public void SetDefaults()
        {
            Marshal.ThrowExceptionForHR(pSetDefaults(pInterface));
        }

        /// <summary>
        /// Writes the string for the given DOCUMENT_PROPERTY selector; read back with
        /// GetDocumentProperty.
        /// </summary>
        [SecuritySafeCritical]
        public void SetDocumentProperty(DOCUMENT_PROPERTY Type, string Value)
        {
            Marshal.ThrowExceptionForHR(pSetDocumentProperty(pInterface, Type, Value));
        }

        /// <summary>
        /// All three weights go in one call and are not range-checked here.
        /// </summary>
        [SecuritySafeCritical]
        public void SetDropoutColorWeights(int Red, int Green, int Blue)
        {
            Marshal.ThrowExceptionForHR(pSetDropoutColorWeights(pInterface, Red, Green, Blue));
        }

        /// <summary>
        /// Embedded crosses as -1 or 0 alongside the name.
        /// </summary>
        [SecuritySafeCritical]
        public void SetPreprocessTemplate(string Name, bool Embedded)
        {
            Marshal.ThrowExceptionForHR(pSetPreprocessTemplate(pInterface, Name, Embedded ? (short)-1 : (short)0));
        }

        /// <summary>
        /// A null Info passes a zero pointer; otherwise Info's pInterface is passed without adding
        /// a reference.
        /// </summary>
        [SecuritySafeCritical]
        public void SetThumbnailImgInfo(ImageInfo Info, uint Color)
        {
            Marshal.ThrowExceptionForHR(pSetThumbnailImgInfo(pInterface, Info == null ? IntPtr.Zero : Info.pInterface, Color));
        }

        /// <summary>
        /// Embedded crosses as -1 or 0 alongside the name.
        /// </summary>
        [SecuritySafeCritical]
        public void SetTrainingData(string Name, bool Embedded)
        {
            Marshal.ThrowExceptionForHR(pSetTrainingData(pInterface, Name, Embedded ? (short)-1 : (short)0));
        }

        /// <summary>
        /// SectionName is optional and sent as a variant, cleared before the HRESULT check.
        /// </summary>
        [SecuritySafeCritical]
        public void SetUserDictionary(string Name, bool Embedded, [Optional] object SectionName)
        {
            Variant _SectionName = ToVariant(SectionName);
            int hr = pSetUserDictionary(pInterface, Name, Embedded ? (short)-1 : (short)0, _SectionName);
            _SectionName.Clear();
            Marshal.ThrowExceptionForHR(hr);
        }

        /// <summary>
        /// Embedded crosses as -1 or 0 alongside the name; GetZoneTemplate reads the pair back.
        /// </summary>
        [SecuritySafeCritical]
        public void SetZoneTemplate(string Name, bool Embedded)
        {
            Marshal.ThrowExceptionForHR(pSetZoneTemplate(pInterface, Name, Embedded ? (short)-1 : (short)0));
        }
        #endregion
    }
}
