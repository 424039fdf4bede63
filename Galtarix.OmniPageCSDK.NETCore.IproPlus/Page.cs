using System;
using System.Security;
using Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Galtarix.OmniPageCSDK.IproPlus
{
#pragma warning disable 1591
    #region Page Class
    /// <summary>
    /// A class that represents a page in a document.
    /// </summary>
    public class Page : CoClass
    {
        #region Delegates
        /// <summary>
        /// Each field holds a delegate bound in the constructor to one native vtable slot. Each is
        /// invoked with pInterface as its first argument. They are hidden from the editor and
        /// debugger but stay internal, so other classes in the assembly can call them. The
        /// declaration order here does not matter; the read order in the constructor does.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
        internal GetPageNumberDelegate pGetPageNumber;
        [EditorBrowsable( EditorBrowsableState.Never )]
        [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
        internal GetActiveDelegate pGetActive;
        [EditorBrowsable( EditorBrowsableState.Never )]
        [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
        internal GetPreprocessedDelegate pGetPreprocessed;
        [EditorBrowsable( EditorBrowsableState.Never )]
        [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
        internal GetRecognizedDelegate pGetRecognized;
        [EditorBrowsable( EditorBrowsableState.Never )]
        [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
        internal GetImageDelegate pGetImage;
        [EditorBrowsable( EditorBrowsableState.Never )]
        [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
        internal GetUserZonesDelegate pGetUserZones;
        [EditorBrowsable( EditorBrowsableState.Never )]
        [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
        internal GetOCRZonesDelegate pGetOCRZones;
        [EditorBrowsable( EditorBrowsableState.Never )]
        [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
        internal GetStatisticsDelegate pGetStatistics;
        [EditorBrowsable( EditorBrowsableState.Never )]
        [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
        internal GetEngineDelegate pGetEngine;
        [EditorBrowsable( EditorBrowsableState.Never )]
        [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
        internal GetDocumentDelegate pGetDocument;
        [EditorBrowsable( EditorBrowsableState.Never )]
        [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
        internal GetFrameCountDelegate pGetFrameCount;
        [EditorBrowsable( EditorBrowsableState.Never )]
        [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
        internal CharactersDelegate pCharacters;
        [EditorBrowsable( EditorBrowsableState.Never )]
        [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
        internal CharacterArrayDelegate pCharacterArray;
        [EditorBrowsable( EditorBrowsableState.Never )]
        [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
        internal SetSelectedDelegate pSetSelected;
        [EditorBrowsable( EditorBrowsableState.Never )]
        [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
        internal GetSelectedDelegate pGetSelected;
        [EditorBrowsable( EditorBrowsableState.Never )]
        [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
        internal SetNoteDelegate pSetNote;
        [EditorBrowsable( EditorBrowsableState.Never )]
        [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
        internal GetNoteDelegate pGetNote;
        [EditorBrowsable( EditorBrowsableState.Never )]
        [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
        internal SetFindAdditionalZonesDelegate pSetFindAdditionalZones;
        [EditorBrowsable( EditorBrowsableState.Never )]
        [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
        internal GetFindAdditionalZonesDelegate pGetFindAdditionalZones;
        [EditorBrowsable( EditorBrowsableState.Never )]
        [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
        internal SaveImageDelegate pSaveImage;
        [EditorBrowsable( EditorBrowsableState.Never )]
        [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
        internal SaveImageAreaDelegate pSaveImageArea;
        [EditorBrowsable( EditorBrowsableState.Never )]
        [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
        internal RemoveLinesDelegate pRemoveLines;
        [EditorBrowsable( EditorBrowsableState.Never )]
        [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
        internal ImagePreprocessDelegate pImagePreprocess;
        [EditorBrowsable( EditorBrowsableState.Never )]
        [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
        internal ApplyPreprocessTemplateDelegate pApplyPreprocessTemplate;
        [EditorBrowsable( EditorBrowsableState.Never )]
        [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
        internal ApplyZoneTemplateDelegate pApplyZoneTemplate;
        [EditorBrowsable( EditorBrowsableState.Never )]
        [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
        internal ApplyFormTemplateDelegate pApplyFormTemplate;
        [EditorBrowsable( EditorBrowsableState.Never )]
        [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
        internal SaveFormTemplateDelegate pSaveFormTemplate;
        [EditorBrowsable( EditorBrowsableState.Never )]
        [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
        internal RecommendUserZoneDelegate pRecommendUserZone;
        [EditorBrowsable( EditorBrowsableState.Never )]
        [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
        internal LocateZonesDelegate pLocateZones;
        [EditorBrowsable( EditorBrowsableState.Never )]
        [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
        internal CreateFormTemplateDelegate pCreateFormTemplate;
        [EditorBrowsable( EditorBrowsableState.Never )]
        [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
        internal RecognizeDelegate pRecognize;
        [EditorBrowsable( EditorBrowsableState.Never )]
        [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
        internal ConvertResultsDelegate pConvertResults;
        [EditorBrowsable( EditorBrowsableState.Never )]
        [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
        internal CDRemoveDelegate pCDRemove;
        [EditorBrowsable( EditorBrowsableState.Never )]
        [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
        internal CDCountDelegate pCDCount;
        [EditorBrowsable( EditorBrowsableState.Never )]
        [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
        internal CDNameDelegate pCDName;
        [EditorBrowsable( EditorBrowsableState.Never )]
        [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
        internal CDSetDataDelegate pCDSetData;
        [EditorBrowsable( EditorBrowsableState.Never )]
        [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
        internal CDGetDataDelegate pCDGetData;
        [EditorBrowsable( EditorBrowsableState.Never )]
        [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
        internal CopyPageDelegate pCopyPage;
        [EditorBrowsable( EditorBrowsableState.Never )]
        [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
        internal MovePageDelegate pMovePage;
        [EditorBrowsable( EditorBrowsableState.Never )]
        [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
        internal DetectFillingMethodDelegate pDetectFillingMethod;
        [EditorBrowsable( EditorBrowsableState.Never )]
        [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
        internal DetectDropoutColorWeightsDelegate pDetectDropoutColorWeights;
        [EditorBrowsable( EditorBrowsableState.Never )]
        [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
        internal GetFrameInfoDelegate pGetFrameInfo;
        [EditorBrowsable( EditorBrowsableState.Never )]
        [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
        internal ConvertToDirectTXTDelegate pConvertToDirectTXT;
        [EditorBrowsable( EditorBrowsableState.Never )]
        [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
        internal GetKeepZoneOrderDelegate pGetKeepZoneOrder;
        [EditorBrowsable( EditorBrowsableState.Never )]
        [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
        internal SetKeepZoneOrderDelegate pSetKeepZoneOrder;
        [EditorBrowsable( EditorBrowsableState.Never )]
        [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
        internal GetBookmarkedDelegate pGetBookmarked;
        [EditorBrowsable( EditorBrowsableState.Never )]
        [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
        internal SetBookmarkedDelegate pSetBookmarked;
        [EditorBrowsable( EditorBrowsableState.Never )]
        [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
        internal GetStateDelegate pGetState;
        [EditorBrowsable( EditorBrowsableState.Never )]
        [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
        internal GetUniqueIDDelegate pGetUniqueID;
        [EditorBrowsable( EditorBrowsableState.Never )]
        [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
        internal GetBackgroundZonesDelegate pGetBackgroundZones;
        [EditorBrowsable( EditorBrowsableState.Never )]
        [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
        internal GetRealTimeZoneManagerDelegate pGetRealTimeZoneManager;
        [EditorBrowsable( EditorBrowsableState.Never )]
        [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
        internal GetPreprocessInfoDelegate pGetPreprocessInfo;
        [EditorBrowsable( EditorBrowsableState.Never )]
        [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
        internal GetLanguageDelegate pGetLanguage;
        [EditorBrowsable( EditorBrowsableState.Never )]
        [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
        internal CheckFormTemplateDelegate pCheckFormTemplate;
        [EditorBrowsable( EditorBrowsableState.Never )]
        [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
        internal GetClassificationInfoDelegate pGetClassificationInfo;
        [EditorBrowsable( EditorBrowsableState.Never )]
        [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
        internal GetClassificationProjectDelegate pGetClassificationProject;
        [EditorBrowsable( EditorBrowsableState.Never )]
        [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
        internal GetAppliedTemplateDelegate pGetAppliedTemplate;
        #endregion

        [EditorBrowsable( EditorBrowsableState.Never )]
        [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
        override internal VTable VTable
        {
            // The base class reaches the native function table through this property.
            get { return vtable; }
        }

        /// <summary>
        /// The table is created at field initialization, before the constructor body runs, so the
        /// constructor can call Initialize on it directly.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
        internal VTable vtable = new VTable();
        [SecuritySafeCritical]
        internal Page( IntPtr ptrinterface, bool addref )
        {
            pInterface = ptrinterface;
            // Initialize has to run after pInterface is assigned, because it is given that
            // pointer. The pointer it returns is the cursor that each ReadFunction call below
            // moves forward one slot at a time.
            IntPtr pCurrent = vtable.Initialize( pInterface, false );
            // Each ReadFunction takes the next slot and moves pCurrent past it, so these reads
            // must follow the native interface's method order exactly. Moving, inserting or
            // removing one line shifts every later delegate onto the wrong function. That function
            // then runs with a mismatched signature instead of failing with an error.
            pGetPageNumber = vtable.ReadFunction<GetPageNumberDelegate>( ref pCurrent );
            pGetActive = vtable.ReadFunction<GetActiveDelegate>( ref pCurrent );
            pGetPreprocessed = vtable.ReadFunction<GetPreprocessedDelegate>( ref pCurrent );
            pGetRecognized = vtable.ReadFunction<GetRecognizedDelegate>( ref pCurrent );
            pGetImage = vtable.ReadFunction<GetImageDelegate>( ref pCurrent );
            pGetUserZones = vtable.ReadFunction<GetUserZonesDelegate>( ref pCurrent );
            pGetOCRZones = vtable.ReadFunction<GetOCRZonesDelegate>( ref pCurrent );
            pGetStatistics = vtable.ReadFunction<GetStatisticsDelegate>( ref pCurrent );
            pGetEngine = vtable.ReadFunction<GetEngineDelegate>( ref pCurrent );
            pGetDocument = vtable.ReadFunction<GetDocumentDelegate>( ref pCurrent );
            pGetFrameCount = vtable.ReadFunction<GetFrameCountDelegate>( ref pCurrent );
            pCharacters = vtable.ReadFunction<CharactersDelegate>( ref pCurrent );
            pCharacterArray = vtable.ReadFunction<CharacterArrayDelegate>( ref pCurrent );
            pSetSelected = vtable.ReadFunction<SetSelectedDelegate>( ref pCurrent );
            pGetSelected = vtable.ReadFunction<GetSelectedDelegate>( ref pCurrent );
            pSetNote = vtable.ReadFunction<SetNoteDelegate>( ref pCurrent );
            pGetNote = vtable.ReadFunction<GetNoteDelegate>( ref pCurrent );
            pSetFindAdditionalZones = vtable.ReadFunction<SetFindAdditionalZonesDelegate>( ref pCurrent );
            pGetFindAdditionalZones = vtable.ReadFunction<GetFindAdditionalZonesDelegate>( ref pCurrent );
            pSaveImage = vtable.ReadFunction<SaveImageDelegate>( ref pCurrent );
            pSaveImageArea = vtable.ReadFunction<SaveImageAreaDelegate>( ref pCurrent );
            pRemoveLines = vtable.ReadFunction<RemoveLinesDelegate>( ref pCurrent );
            pImagePreprocess = vtable.ReadFunction<ImagePreprocessDelegate>( ref pCurrent );
            pApplyPreprocessTemplate = vtable.ReadFunction<ApplyPreprocessTemplateDelegate>( ref pCurrent );
            pApplyZoneTemplate = vtable.ReadFunction<ApplyZoneTemplateDelegate>( ref pCurrent );
            pApplyFormTemplate = vtable.ReadFunction<ApplyFormTemplateDelegate>( ref pCurrent );
            pSaveFormTemplate = vtable.ReadFunction<SaveFormTemplateDelegate>( ref pCurrent );
            pRecommendUserZone = vtable.ReadFunction<RecommendUserZoneDelegate>( ref pCurrent );
            pLocateZones = vtable.ReadFunction<LocateZonesDelegate>( ref pCurrent );
            pCreateFormTemplate = vtable.ReadFunction<CreateFormTemplateDelegate>( ref pCurrent );
            pRecognize = vtable.ReadFunction<RecognizeDelegate>( ref pCurrent );
            pConvertResults = vtable.ReadFunction<ConvertResultsDelegate>( ref pCurrent );
            pCDRemove = vtable.ReadFunction<CDRemoveDelegate>( ref pCurrent );
            pCDCount = vtable.ReadFunction<CDCountDelegate>( ref pCurrent );
            pCDName = vtable.ReadFunction<CDNameDelegate>( ref pCurrent );
            pCDSetData = vtable.ReadFunction<CDSetDataDelegate>( ref pCurrent );
            pCDGetData = vtable.ReadFunction<CDGetDataDelegate>( ref pCurrent );
            pCopyPage = vtable.ReadFunction<CopyPageDelegate>( ref pCurrent );
            pMovePage = vtable.ReadFunction<MovePageDelegate>( ref pCurrent );
            pDetectFillingMethod = vtable.ReadFunction<DetectFillingMethodDelegate>( ref pCurrent );
            pDetectDropoutColorWeights = vtable.ReadFunction<DetectDropoutColorWeightsDelegate>( ref pCurrent );
            pGetFrameInfo = vtable.ReadFunction<GetFrameInfoDelegate>( ref pCurrent );
            pConvertToDirectTXT = vtable.ReadFunction<ConvertToDirectTXTDelegate>( ref pCurrent );
            pGetKeepZoneOrder = vtable.ReadFunction<GetKeepZoneOrderDelegate>( ref pCurrent );
            pSetKeepZoneOrder = vtable.ReadFunction<SetKeepZoneOrderDelegate>( ref pCurrent );
            pGetBookmarked = vtable.ReadFunction<GetBookmarkedDelegate>( ref pCurrent );
            pSetBookmarked = vtable.ReadFunction<SetBookmarkedDelegate>( ref pCurrent );
            pGetState = vtable.ReadFunction<GetStateDelegate>( ref pCurrent );
            pGetUniqueID = vtable.ReadFunction<GetUniqueIDDelegate>( ref pCurrent );
            pGetBackgroundZones = vtable.ReadFunction<GetBackgroundZonesDelegate>( ref pCurrent );
            // This slot is read like the others so that pGetPreprocessInfo and every read after it
            // land on their own slots. Taking this line out would shift all of them.
            pGetRealTimeZoneManager = vtable.ReadFunction<GetRealTimeZoneManagerDelegate>( ref pCurrent );
            pGetPreprocessInfo = vtable.ReadFunction<GetPreprocessInfoDelegate>( ref pCurrent );
            pGetLanguage = vtable.ReadFunction<GetLanguageDelegate>( ref pCurrent );
            pCheckFormTemplate = vtable.ReadFunction<CheckFormTemplateDelegate>( ref pCurrent );
            pGetClassificationInfo = vtable.ReadFunction<GetClassificationInfoDelegate>( ref pCurrent );
            pGetClassificationProject = vtable.ReadFunction<GetClassificationProjectDelegate>( ref pCurrent );
            pGetAppliedTemplate = vtable.ReadFunction<GetAppliedTemplateDelegate>( ref pCurrent );

            // Wrappers built from out pointers in this class are created with addref false. Under
            // COM reference rules the callee has already counted the reference it hands out, so
            // the wrapper takes that reference over. Passing true for such a pointer would count
            // one reference too many.
            if( addref )
            {
                vtable.pAddRef( pInterface );
            }
        }
#pragma warning restore 1591

        #region Methods
        /// <summary>
        /// Provides active image of the page in image file format.
        /// </summary>
        /// <param name="Image"> 
        /// <para>Parameter of type <see cref="Image"/> [out]</para>
        /// Image</param>    
        /// <seealso cref="Image"/>
        [SecuritySafeCritical]
        public void GetImage( out Image Image )
        {
            IntPtr pImage;
            // ThrowExceptionForHR throws only for failure HRESULTs. Success codes other than zero
            // pass through silently, so the out pointer can still be zero after this line.
            Marshal.ThrowExceptionForHR( pGetImage( pInterface, out pImage ) );
            // A zero pointer from a successful call becomes null, not an exception, so callers
            // must check the out value. The same pattern is used by every out-object method in
            // this class.
            Image = pImage == IntPtr.Zero ? null : new Image( pImage, false );
        }

        /// <summary>
        /// Provides collection of user zones.
        /// </summary>
        /// <param name="UserZones"> 
        /// <para>Parameter of type <see cref="UserZones"/> [out]</para>
        /// User zones</param>    
        /// <seealso cref="UserZones"/>
        [SecuritySafeCritical]
        public void GetUserZones( out UserZones UserZones )
        {
            IntPtr pUserZones;
            Marshal.ThrowExceptionForHR( pGetUserZones( pInterface, out pUserZones ) );
            UserZones = pUserZones == IntPtr.Zero ? null : new UserZones( pUserZones, false );
        }

        /// <summary>
        /// Provides collection of OCR zones.
        /// </summary>
        /// <param name="OCRZones"> 
        /// <para>Parameter of type <see cref="OCRZones"/> [out]</para>
        /// OCR zones</param>    
        /// <seealso cref="OCRZones"/>
        [SecuritySafeCritical]
        public void GetOCRZones( out OCRZones OCRZones )
        {
            IntPtr pOCRZones;
            Marshal.ThrowExceptionForHR( pGetOCRZones( pInterface, out pOCRZones ) );
            OCRZones = pOCRZones == IntPtr.Zero ? null : new OCRZones( pOCRZones, false );
        }

        /// <summary>
        /// Provides recognition statistics.
        /// </summary>
        /// <param name="Statistics"> 
        /// <para>Parameter of type <see cref="Statistics"/> [out]</para>
        /// Page statistics</param>    
        /// <seealso cref="Statistics"/>
        [SecuritySafeCritical]
        public void GetStatistics( out Statistics Statistics )
        {
            IntPtr pStatistics;
            Marshal.ThrowExceptionForHR( pGetStatistics( pInterface, out pStatistics ) );
            Statistics = pStatistics == IntPtr.Zero ? null : new Statistics( pStatistics, false );
        }

        /// <summary>
        /// Provides recognition engine.
        /// </summary>
        /// <param name="Engine"> 
        /// <para>Parameter of type <see cref="Engine"/> [out]</para>
        /// Recognition engine</param>    
        /// <seealso cref="Engine"/>
        [SecuritySafeCritical]
        public void GetEngine( out Engine Engine )
        {
            IntPtr pEngine;
            Marshal.ThrowExceptionForHR( pGetEngine( pInterface, out pEngine ) );
            Engine = pEngine == IntPtr.Zero ? null : new Engine( pEngine, false );
        }

        /// <summary>
        /// Provides a reference to the document containing this page.
        /// </summary>
        /// <param name="Document"> 
        /// <para>Parameter of type <see cref="Document"/> [out]</para>
        /// Container document</param>    
        /// <seealso cref="Document"/>
        [SecuritySafeCritical]
        public void GetDocument( out Document Document )
        {
            IntPtr pDocument;
            Marshal.ThrowExceptionForHR( pGetDocument( pInterface, out pDocument ) );
            Document = pDocument == IntPtr.Zero ? null : new Document( pDocument, false );
        }

        /// <summary>
        /// Provides recognized characters.
        /// </summary>
        /// <param name="OCRZoneIndex"> 
        /// <para>Parameter of type <see cref="System.Int32"/> [optional, in]</para>
        /// Index of OCR zone. It can provide selected character(s) when divided</param>    
        /// <param name="CellNumber"> 
        /// <para>Parameter of type <see cref="System.Int32"/> [optional, in]</para>
        /// The order number of a character in the Cells collection. It can provide selected character(s) when a cell corresponds to one character</param>    
        /// <param name="Characters"> 
        /// <para>Parameter of type <see cref="Characters"/> [out]</para>
        /// Characters collection object</param>    
        /// <seealso cref="Characters"/>
        [SecuritySafeCritical]
        public void Characters( [Optional]
        object OCRZoneIndex, [Optional]
        object CellNumber, out Characters Characters )
        {
            var pOCRZoneIndex = Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.Variant.ToVariant( OCRZoneIndex );
            var pCellNumber = Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.Variant.ToVariant( CellNumber );
            IntPtr pCharactersObject;
            Marshal.ThrowExceptionForHR( pCharacters( pInterface, pOCRZoneIndex, pCellNumber, out pCharactersObject ) );
            // The variants are cleared only after the native call has used them. Clearing them
            // earlier would hand the method emptied arguments.
            pOCRZoneIndex.Clear();
            pCellNumber.Clear();
            Characters = pCharactersObject == IntPtr.Zero ? null : new Characters( pCharactersObject, false );
        }

        /// <summary>
        /// Provides recognized characters as an array.
        /// </summary>
        /// <param name="OCRZoneIndex"> 
        /// <para>Parameter of type <see cref="System.Int32"/> [optional, in]</para>
        /// Index of OCR zone. It can provide selected character(s) when divided</param>    
        /// <param name="CellNumber"> 
        /// <para>Parameter of type <see cref="System.Int32"/> [optional, in]</para>
        /// The order number of a character in the Cells collection. It can provide selected character(s) when a cell corresponds to one character</param>    
        /// <param name="CharacterArray"> 
        /// <para>Parameter of type <see cref="IPROCHARACTER"/>[] [out] </para>
        /// Reference to an array containing data for recognized Character's substructures</param>    
        /// <seealso cref="IPROCHARACTER"/>
        [SecuritySafeCritical]
        public IPROCHARACTER[] CharacterArray( [Optional]
        object OCRZoneIndex, [Optional]
        object CellNumber )
        {
            var pOCRZoneIndex = Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.Variant.ToVariant( OCRZoneIndex );
            var pCellNumber = Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.Variant.ToVariant( CellNumber );
            IPROCHARACTER[] Result;
            Marshal.ThrowExceptionForHR( pCharacterArray( pInterface, pOCRZoneIndex, pCellNumber, out Result ) );
            // The variants are cleared after the call, once the native side has read them, and
            // before the result array is returned.
            pOCRZoneIndex.Clear();
            pCellNumber.Clear();
            return Result;
        }

        /// <summary>
        /// Saves a page in a file
        /// </summary>
        /// <param name="FileName"> 
        /// <para>Parameter of type <see cref="System.String"/> [in]</para>
        /// Path and the name of the saved file</param>    
        /// <param name="Format"> 
        /// <para>Parameter of type <see cref="IMF_FORMAT"/> [in]</para>
        /// Save format</param>    
        /// <param name="IMAGEINDEX"> 
        /// <para>Parameter of type <see cref="IMAGEINDEX"/> [optional, in]</para>
        /// Page image index</param>    
        /// <param name="Append"> 
        /// <para>Parameter of type <see cref="System.Boolean"/> [optional, in]</para>
        /// If True, the page is appended at the end of a file, otherwise, saved in a new file</param>    
        /// <seealso cref="IMF_FORMAT"/>
        [SecuritySafeCritical]
        public void SaveImage( string FileName, IMF_FORMAT Format, IMAGEINDEX IMAGEINDEX = IMAGEINDEX.II_CURRENT, bool Append = false )
        {
            // Append crosses the boundary as a short using -1 for true and 0 for false, the same
            // encoding as the flag properties.
            Marshal.ThrowExceptionForHR( pSaveImage( pInterface, FileName, Format, IMAGEINDEX, (short)( Append ? -1 : 0 ) ) );
        }

        /// <summary>
        /// Saves a part of a page as an image into a file
        /// </summary>
        /// <param name="FileName"> 
        /// <para>Parameter of type <see cref="System.String"/> [in]</para>
        /// Path and the name of the saved file</param>    
        /// <param name="Format"> 
        /// <para>Parameter of type <see cref="IMF_FORMAT"/> [in]</para>
        /// Save <see cref="IMF_FORMAT"/> <br></br>
        /// <b>NOTE</b>: IMF_DIBWIN<b>,</b> IMF_DIBPM are not used with this method</param>    
        /// <param name="Rect"> [in, ref]
        /// Region to be saved</param>    
        /// <param name="IMAGEINDEX"> 
        /// <para>Parameter of type <see cref="IMAGEINDEX"/> [optional, in]</para>
        /// Page image index</param>    
        /// <param name="Append"> 
        /// <para>Parameter of type <see cref="System.Boolean"/> [optional, in]</para>
        /// If True, the page is appended at the end of a file, otherwise, saved in a new file</param>    
        /// <seealso cref="IMF_FORMAT, IMAGEINDEX, IPRORECT"/>
        [SecuritySafeCritical]
        public void SaveImageArea( string FileName, IMF_FORMAT Format, ref IPRORECT Rect, IMAGEINDEX IMAGEINDEX = IMAGEINDEX.II_CURRENT, bool Append = false )
        {
            // Append is sent as a -1/0 short. Rect goes by ref, so the native side reads the
            // caller's rectangle in place.
            Marshal.ThrowExceptionForHR( pSaveImageArea( pInterface, FileName, Format, ref Rect, IMAGEINDEX, (short)( Append ? -1 : 0 ) ) );
        }

        /// <summary>
        /// Removes lines from the page image.
        /// </summary>
        /// <param name="RemovedLines"> 
        /// <para>Parameter of type <see cref="RemovedLines"/> [out]</para>
        /// List of removed lines</param>    
        /// <seealso cref="RemovedLines"/>
        [SecuritySafeCritical]
        public void RemoveLines( out RemovedLines RemovedLines )
        {
            IntPtr pRemovedLines;
            Marshal.ThrowExceptionForHR( pRemoveLines( pInterface, out pRemovedLines ) );
            RemovedLines = pRemovedLines == IntPtr.Zero ? null : new RemovedLines( pRemovedLines, false );
        }

        /// <summary>
        /// Preprocesses a page.
        /// </summary>
        [SecuritySafeCritical]
        public void ImagePreprocess()
        {
            Marshal.ThrowExceptionForHR( pImagePreprocess( pInterface ) );
        }

        /// <summary>
        /// Applies an image preprocessing template to the page.
        /// </summary>
        /// <param name="Name"> 
        /// <para>Parameter of type <see cref="System.String"/> [in]</para>
        /// Template name</param>    
        /// <param name="Embedded"> 
        /// <para>Parameter of type <see cref="System.Boolean"/> [in]</para>
        /// If True, Template parameter defines a disk file to read the template from</param>    
        [SecuritySafeCritical]
        public void ApplyPreprocessTemplate( string Name, bool Embedded )
        {
            // Embedded is sent as a -1/0 short, not a .NET bool.
            Marshal.ThrowExceptionForHR( pApplyPreprocessTemplate( pInterface, Name, (short)( Embedded ? -1 : 0 ) ) );
        }

        /// <summary>
        /// Applies zone template to the page.
        /// </summary>
        /// <param name="Name"> 
        /// <para>Parameter of type <see cref="System.String"/> [in]</para>
        /// Template name</param>    
        /// <param name="Embedded"> 
        /// <para>Parameter of type <see cref="System.Boolean"/> [in]</para>
        /// If True, Template parameter defines a disk file to read the template from</param>    
        [SecuritySafeCritical]
        public void ApplyZoneTemplate( string Name, bool Embedded )
        {
            // Embedded is sent as a -1/0 short, not a .NET bool.
            Marshal.ThrowExceptionForHR( pApplyZoneTemplate( pInterface, Name, (short)( Embedded ? -1 : 0 ) ) );
        }

        /// <summary>
        /// Applies a form template to the page.
        /// </summary>
        /// <param name="Name"> 
        /// <para>Parameter of type <see cref="System.String"/> [in]</para>
        /// Template name</param>    
        /// <param name="Embedded"> 
        /// <para>Parameter of type <see cref="System.Boolean"/> [in]</para>
        /// If True, Template parameter defines a disk file to read the template from</param>    
        [SecuritySafeCritical]
        public void ApplyFormTemplate( string Name, bool Embedded )
        {
            // Embedded is sent as a -1/0 short, not a .NET bool.
            Marshal.ThrowExceptionForHR( pApplyFormTemplate( pInterface, Name, (short)( Embedded ? -1 : 0 ) ) );
        }

        /// <summary>
        /// Saves form template of the page to a file or into CD.
        /// </summary>
        /// <param name="Name"> 
        /// <para>Parameter of type <see cref="System.String"/> [in]</para>
        /// Template file name or CD element name</param>    
        /// <param name="Embedded"> 
        /// <para>Parameter of type <see cref="System.Boolean"/> [in]</para>
        /// If True, Template parameter defines a disk file to save the template, otherwise, string parameter defines a CD element name</param>    
        [SecuritySafeCritical]
        public void SaveFormTemplate( string Name, bool Embedded )
        {
            // Embedded is sent as a -1/0 short, not a .NET bool.
            Marshal.ThrowExceptionForHR( pSaveFormTemplate( pInterface, Name, (short)( Embedded ? -1 : 0 ) ) );
        }

        /// <summary>
        /// Recommends a user zone in a point.
        /// </summary>
        /// <param name="x"> 
        /// <para>Parameter of type <see cref="System.Int32"/> [in]</para>
        /// X-coordinate</param>    
        /// <param name="y"> 
        /// <para>Parameter of type <see cref="System.Int32"/> [in]</para>
        /// Y-coordinate</param>    
        /// <param name="Rect"> 
        /// <para>Parameter of type <see cref="IPRORECT"/> [out]</para>
        /// Bounding rectangle of recommended zone</param>    
        /// <returns> A value of type <see cref="ZONETYPE"/></returns>
        /// <seealso cref="IPRORECT, ZONETYPE"/>
        [SecuritySafeCritical]
        public ZONETYPE RecommendUserZone( int x, int y, out IPRORECT Rect )
        {
            ZONETYPE ZONETYPE;
            // Both results come straight from the native out parameters with no checks. A ZONETYPE
            // value outside the declared members is returned unchanged, because C# enums accept
            // any value of their underlying type.
            Marshal.ThrowExceptionForHR( pRecommendUserZone( pInterface, x, y, out Rect, out ZONETYPE ) );
            return ZONETYPE;
        }

        /// <summary>
        /// Locates zones on the page image.
        /// </summary>
        [SecuritySafeCritical]
        public void LocateZones()
        {
            Marshal.ThrowExceptionForHR( pLocateZones( pInterface ) );
        }

        /// <summary>
        /// Creates a form template based on the page zone markup.
        /// </summary>
        [SecuritySafeCritical]
        public void CreateFormTemplate()
        {
            Marshal.ThrowExceptionForHR( pCreateFormTemplate( pInterface ) );
        }

        /// <summary>
        /// Recognizes the content of a single page.
        /// </summary>
        [SecuritySafeCritical]
        public void Recognize()
        {
            Marshal.ThrowExceptionForHR( pRecognize( pInterface ) );
        }

        /// <summary>
        /// Converts the recognition results.
        /// </summary>
        /// <param name="FileName"> 
        /// <para>Parameter of type <see cref="System.String"/> [optional, in]</para>
        /// Path and the name of the converted file</param>    
        /// <param name="Converter"> 
        /// <para>Parameter of type <see cref="Converter"/> [optional, in]</para>
        /// Converter that is used to convert results. If null - inner converter used</param>    
        /// <seealso cref="Converter"/>
        [SecuritySafeCritical]
        public void ConvertResults( string FileName = "", Converter Converter = null )
        {
            // A null Converter is passed as a zero pointer. The doc comment says this makes the
            // native side use its inner converter.
            Marshal.ThrowExceptionForHR( pConvertResults( pInterface, FileName, Converter == null ? IntPtr.Zero : Converter.pInterface ) );
        }

        /// <summary>
        /// Removes current element of data exchange - CD element.
        /// </summary>
        /// <param name="Type"> 
        /// <para>Parameter of type <see cref="CD_TYPE"/> [in]</para>
        /// One of the CD element types</param>    
        /// <param name="Name"> 
        /// <para>Parameter of type <see cref="System.String"/> [in]</para>
        /// Name of the element in CD</param>    
        /// <seealso cref="CD_TYPE"/>
        [SecuritySafeCritical]
        public void CDRemove( CD_TYPE Type, string Name )
        {
            Marshal.ThrowExceptionForHR( pCDRemove( pInterface, Type, Name ) );
        }

        /// <summary>
        /// Defines the quantity of elements of the specified type in CD.
        /// </summary>
        /// <param name="Type"> 
        /// <para>Parameter of type <see cref="CD_TYPE"/> [in]</para>
        /// One of the CD element types</param>    
        /// <returns> Number of elements of the specified type</returns>
        /// <seealso cref="CD_TYPE"/>
        [SecuritySafeCritical]
        public int CDCount( CD_TYPE Type )
        {
            int Count;
            // Count is returned as the native side reports it, with no validation. CDName takes an
            // index among the elements of the same Type.
            Marshal.ThrowExceptionForHR( pCDCount( pInterface, Type, out Count ) );
            return Count;
        }

        /// <summary>
        /// Defines the name of the element with the specified index.
        /// </summary>
        /// <param name="Type"> 
        /// <para>Parameter of type <see cref="CD_TYPE"/> [in]</para>
        /// One of the CD element types</param>    
        /// <param name="Index"> 
        /// <para>Parameter of type <see cref="System.Int32"/> [in]</para>
        /// Index of the element</param>    
        /// <returns> Name of the element</returns>
        /// <seealso cref="CD_TYPE"/>
        [SecuritySafeCritical]
        public string CDName( CD_TYPE Type, int Index )
        {
            string Name;
            // The name comes back through the BSTR marshaler. The index is not checked on the
            // managed side.
            Marshal.ThrowExceptionForHR( pCDName( pInterface, Type, Index, out Name ) );
            return Name;
        }

        /// <summary>
        /// Sets data for the CD element.
        /// </summary>
        /// <param name="Type"> 
        /// <para>Parameter of type <see cref="CD_TYPE"/> [in]</para>
        /// One of the CD element types</param>    
        /// <param name="Name"> 
        /// <para>Parameter of type <see cref="System.String"/> [in]</para>
        /// Name of the element in CD</param>    
        /// <param name="Data"> 
        /// <para>Parameter of type <see cref="System.Object"/> [in]</para>
        /// Data of the element in CD</param>    
        /// <seealso cref="CD_TYPE"/>
        [SecuritySafeCritical]
        public void CDSetData( CD_TYPE Type, string Name, object Data )
        {
            Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.Variant pData = Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.Variant.ToVariant( Data );
            Marshal.ThrowExceptionForHR( pCDSetData( pInterface, Type, Name, pData ) );
            // The data variant is cleared after the native call has consumed it.
            pData.Clear();
        }

        /// <summary>
        /// Gets data for element from CD.
        /// </summary>
        /// <param name="Type"> 
        /// <para>Parameter of type <see cref="CD_TYPE"/> [in]</para>
        /// One of the CD element types</param>    
        /// <param name="Name"> 
        /// <para>Parameter of type <see cref="System.String"/> [in]</para>
        /// Name of the element in CD</param>    
        /// <returns> Data of the element in CD</returns>
        /// <seealso cref="CD_TYPE"/>
        [SecuritySafeCritical]
        public Object CDGetData( CD_TYPE Type, string Name )
        {
            Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.Variant pData;
            Marshal.ThrowExceptionForHR( pCDGetData( pInterface, Type, Name, out pData ) );
            // ToObject must run before Clear, because the managed value is taken from the
            // variant's contents and Clear then empties them. Reversing the two lines would return
            // an empty result.
            object Data = pData.ToObject();
            pData.Clear();
            return Data;
        }

        /// <summary>
        /// This method is used to copy a page
        /// </summary>
        /// <param name="Document"> 
        /// <para>Parameter of type <see cref="Document"/> [in]</para>
        /// Document in which the page will be copied</param>    
        /// <param name="PageIndex"> 
        /// <para>Parameter of type <see cref="System.Int32"/> [optional, in]</para>
        /// Location where to insert a page (-1 to CopyPage at the end of the document) or Variant_Empty</param>    
        /// <seealso cref="Document"/>
        [SecuritySafeCritical]
        public void CopyPage( Document Document, [Optional]
        object PageIndex )
        {
            var pPageIndex = Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.Variant.ToVariant( PageIndex );
            // A null Document is not rejected here; it is passed as a zero pointer, and the native
            // method's HRESULT decides the outcome.
            Marshal.ThrowExceptionForHR( pCopyPage( pInterface, Document == null ? IntPtr.Zero : Document.pInterface, pPageIndex ) );
            pPageIndex.Clear();
        }

        /// <summary>
        /// This method is used to move a page
        /// </summary>
        /// <param name="Document"> 
        /// <para>Parameter of type <see cref="Document"/> [in]</para>
        /// Document in which the page will be moved</param>    
        /// <param name="PageIndex"> 
        /// <para>Parameter of type <see cref="System.Int32"/> [optional, in]</para>
        /// Location where to insert a page (-1 to MovePage at the end of the document) or Variant_Empty</param>    
        /// <seealso cref="Document"/>
        [SecuritySafeCritical]
        public void MovePage( Document Document, [Optional]
        object PageIndex )
        {
            var pPageIndex = Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.Variant.ToVariant( PageIndex );
            // A null Document is passed as a zero pointer; any rejection comes back from the
            // native side as a failed HRESULT.
            Marshal.ThrowExceptionForHR( pMovePage( pInterface, Document == null ? IntPtr.Zero : Document.pInterface, pPageIndex ) );
            pPageIndex.Clear();
        }

        /// <summary>
        /// Detects type of page background.
        /// </summary>
        [SecuritySafeCritical]
        public void DetectFillingMethod()
        {
            Marshal.ThrowExceptionForHR( pDetectFillingMethod( pInterface ) );
        }

        /// <summary>
        /// Finds dropout color without black over whole page and returns its weight coefficients.
        /// </summary>
        /// <param name="WRed"> 
        /// <para>Parameter of type <see cref="System.Int32"/> [out] </para>
        /// Red weight coefficient of color</param>    
        /// <param name="WGreen"> 
        /// <para>Parameter of type <see cref="System.Int32"/> [out] </para>
        /// Green weight coefficient of color</param>    
        /// <param name="WBlue"> 
        /// <para>Parameter of type <see cref="System.Int32"/> [out] </para>
        /// Blue weight coefficient of color</param>    
        /// <param name="Rect"> [in, ref]
        /// Rectangle to detect a dropout color (use whole page instead of a part, if the parameter is empty rectangle)</param>    
        /// <param name="CSImgIndex"> 
        /// <para>Parameter of type <see cref="IMAGEINDEX"/> [optional, in]</para>
        /// Page image index</param>    
        /// <seealso cref="IPRORECT, IMAGEINDEX"/>
        [SecuritySafeCritical]
        public void DetectDropoutColorWeights( out int WRed, out int WGreen, out int WBlue, ref IPRORECT Rect, IMAGEINDEX CSImgIndex = IMAGEINDEX.II_CURRENT )
        {
            // Rect goes by ref so the native side reads it in place. Per the doc comment, an empty
            // rectangle makes the detection cover the whole page.
            Marshal.ThrowExceptionForHR( pDetectDropoutColorWeights( pInterface, out WRed, out WGreen, out WBlue, ref Rect, CSImgIndex ) );
        }

        /// <summary>
        /// This function is used to obtain frame information and data
        /// </summary>
        /// <param name="Index"> 
        /// <para>Parameter of type <see cref="System.Int32"/> [in]</para>
        /// The order number of an element in the collection</param>    
        /// <param name="Image"> 
        /// <para>Parameter of type <see cref="IMAGEINDEX"/> [optional, in]</para>
        /// Image</param>    
        /// <returns> A value of type <see cref="IPROFRAME"/></returns>
        /// <seealso cref="IPROFRAME, IMAGEINDEX"/>
        [SecuritySafeCritical]
        public IPROFRAME GetFrameInfo( int Index, IMAGEINDEX Image = IMAGEINDEX.II_CURRENT )
        {
            IPROFRAME FrameInfo;
            // Index is not range-checked here. An index outside the page's frames surfaces only as
            // a failed HRESULT from the native call.
            Marshal.ThrowExceptionForHR( pGetFrameInfo( pInterface, Index, Image, out FrameInfo ) );
            return FrameInfo;
        }

        /// <summary>
        /// Converts the page to a direct text file.
        /// </summary>
        /// <param name="FileName"> 
        /// <para>Parameter of type <see cref="System.String"/> [in]</para>
        /// Output file name</param>    
        /// <param name="Format"> 
        /// <para>Parameter of type <see cref="DTXTOUTPUTFORMATS"/> [in]</para>
        /// Direct text output format</param>    
        /// <seealso cref="DTXTOUTPUTFORMATS"/>
        [SecuritySafeCritical]
        public void ConvertToDirectTXT( string FileName, DTXTOUTPUTFORMATS Format )
        {
            Marshal.ThrowExceptionForHR( pConvertToDirectTXT( pInterface, FileName, Format ) );
        }

        /// <summary>
        /// Compares two object instances.
        /// </summary>
        /// <param name="obj"> 
        /// <para>Parameter of type <see cref="System.Object"/> [in]</para>
        /// The object to compare with the current object</param>    
        /// <returns> Return value of type <see cref="System.Boolean"/>. </returns>
        [SecuritySafeCritical]
        public override bool Equals( object obj )
        {
            // Two pages are equal when their native unique IDs match, so two separate wrappers
            // around the same native page compare equal. A null or non-Page argument returns false
            // before any native call is made. Otherwise UniqueID is read from both pages, and
            // either read can throw if the native call fails.
            Page page = obj as Page;
            if( page == null || page.UniqueID != this.UniqueID )
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Retrieves the unique identifier of the specified object.
        /// </summary>
        /// <returns> Return value of type <see cref="System.Int32"/>. </returns>
        [SecuritySafeCritical]
        public override int GetHashCode()
        {
            // This agrees with Equals because both use UniqueID. The ID is fetched from the native
            // page on every call, not cached, so a page used as a hash key must keep its ID for as
            // long as it is stored.
            return this.UniqueID;
        }

        /// <summary>
        /// Provides a collection of background zones.
        /// </summary>
        /// <param name="BackgroundZones"> [out]
        /// Background zones</param>    
        /// <seealso cref="BackgroundZones"/>
        [SecuritySafeCritical]
        public void GetBackgroundZones( out BackgroundZones BackgroundZones )
        {
            IntPtr pBackgroundZones;
            Marshal.ThrowExceptionForHR( pGetBackgroundZones( pInterface, out pBackgroundZones ) );
            BackgroundZones = pBackgroundZones == IntPtr.Zero ? null : new BackgroundZones( pBackgroundZones, false );
        }

        /// <summary>
        /// Checks the template in memory to be valid.
        /// </summary>
        [SecuritySafeCritical]
        public string CheckFormTemplate()
        {
            string XML;
            Marshal.ThrowExceptionForHR( pCheckFormTemplate( pInterface, out XML ) );
            // The result text comes back through the BSTR marshaler. A success HRESULT is not
            // taken to mean the template is valid; the returned text carries the check result.
            return XML;
        }

        /// <summary>
        /// Returns the classification project, if the page has been classified.
        /// </summary>
        /// <param name="Confidence"> 
        /// <para>Parameter of type <see cref="System.Int32"/> [out] </para>
        /// Page classification confidence</param>    
        /// <param name="ClassCount"> 
        /// <para>Parameter of type <see cref="System.Int32"/> [out] </para>
        /// Number of classes</param>    
        /// <returns> Name of classification project</returns>
        [SecuritySafeCritical]
        public string GetClassificationProject( out int Confidence, out int ClassCount )
        {
            string Project;
            // Both counts and the project name are filled by the native call. On a failure HRESULT
            // the method throws instead of returning them.
            Marshal.ThrowExceptionForHR( pGetClassificationProject( pInterface, out Confidence, out ClassCount, out Project ) );
            return Project;
        }

        /// <summary>
        /// Returns the classified form template, if exists and the page classified successfully.
        /// </summary>
        /// <param name="Confidence"> 
        /// <para>Parameter of type <see cref="System.Int32"/> [out] </para>
        /// Page classification confidence</param>    
        /// <param name="PageNumber"> 
        /// <para>Parameter of type <see cref="System.Int32"/> [out] </para>
        /// Page index</param>    
        /// <returns> Name of the applied template</returns>
        [SecuritySafeCritical]
        public string GetAppliedTemplate( out int Confidence, out int PageNumber )
        {
            string Template;
            // Confidence and PageNumber are filled together with the template name in a single
            // native call.
            Marshal.ThrowExceptionForHR( pGetAppliedTemplate( pInterface, out Confidence, out PageNumber, out Template ) );
            return Template;
        }
        #endregion
        #region Properties
        /// <summary>
        /// Provides the page activity flag.
        /// </summary>
        /// <seealso cref="System.Boolean"/>
        public bool Active
        {
            [SecuritySafeCritical]
            get
            {
                short Active;
                Marshal.ThrowExceptionForHR( pGetActive( pInterface, out Active ) );
                // The native flag is a short in the VARIANT_BOOL style, where -1 means true. Only
                // exactly -1 maps to true; 0, 1 or any other value reads as false.
                if( Active != (short) -1 )
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Provides access to bookmarking.
        /// </summary>
        /// <seealso cref="System.Boolean"/>
        public bool Bookmarked
        {
            [SecuritySafeCritical]
            get
            {
                short Bookmark;
                Marshal.ThrowExceptionForHR( pGetBookmarked( pInterface, out Bookmark ) );
                // Same rule as Active: only -1 reads as true.
                if( Bookmark != (short) -1 )
                {
                    return false;
                }

                return true;
            }

            [SecuritySafeCritical]
            set
            {
                // The setter sends -1 for true and 0 for false, which is the same encoding the
                // getter tests for, so a written value reads back unchanged.
                Marshal.ThrowExceptionForHR( pSetBookmarked( pInterface, (short) ( value ? -1 : 0 ) ) );
            }
        }

        /// <summary>
        /// Returns the detailed classification information, including all page classifications and applied templates information.
        /// </summary>
        /// <seealso cref="DOCCLASSIFICATIONINFO"/>
        public DOCCLASSIFICATIONINFO[] ClassificationInfo
        {
            [SecuritySafeCritical]
            get
            {
                DOCCLASSIFICATIONINFO[] Info;
                // The array is built by the custom marshaler named on
                // GetClassificationInfoDelegate. No further conversion happens here.
                Marshal.ThrowExceptionForHR( pGetClassificationInfo( pInterface, out Info ) );
                return Info;
            }
        }

        /// <summary>
        /// Provides access to Find Additional Zones flag.
        /// </summary>
        /// <seealso cref="System.Boolean"/>
        public bool FindAdditionalZones
        {
            [SecuritySafeCritical]
            get
            {
                short Find;
                Marshal.ThrowExceptionForHR( pGetFindAdditionalZones( pInterface, out Find ) );
                // Same rule as Active: only -1 reads as true.
                if( Find != (short) -1 )
                {
                    return false;
                }

                return true;
            }

            [SecuritySafeCritical]
            set
            {
                // Uses the -1/0 short encoding that the getter expects.
                Marshal.ThrowExceptionForHR( pSetFindAdditionalZones( pInterface, (short) ( value ? -1 : 0 ) ) );
            }
        }



        /// <summary>
        /// Provides frame number in multiframe image.
        /// </summary>
        /// <seealso cref="System.Int32"/>
        public int FrameCount
        {
            [SecuritySafeCritical]
            get
            {
                int FrameCount;
                Marshal.ThrowExceptionForHR( pGetFrameCount( pInterface, out FrameCount ) );
                // Read from the native page on every access; this class does not cache it.
                return FrameCount;
            }
        }


        /// <summary>
        /// Provides access to the Keep final recognition zones in initial order flag.
        /// </summary>
        /// <seealso cref="System.Boolean"/>
        public bool KeepZoneOrder
        {
            [SecuritySafeCritical]
            get
            {
                short Keep;
                Marshal.ThrowExceptionForHR( pGetKeepZoneOrder( pInterface, out Keep ) );
                // Same rule as Active: only -1 reads as true.
                if( Keep != (short) -1 )
                {
                    return false;
                }

                return true;
            }

            [SecuritySafeCritical]
            set
            {
                // Uses the -1/0 short encoding that the getter expects.
                Marshal.ThrowExceptionForHR( pSetKeepZoneOrder( pInterface, (short) ( value ? -1 : 0 ) ) );
            }
        }

        /// <summary>
        /// Provides access to the current document languages.
        /// </summary>
        /// <seealso cref="LANGUAGES,"/>
        public LANGUAGES[] Language
        {
            [SecuritySafeCritical]
            get
            {
                LANGUAGES[] Language;
                // The language values are returned as the marshaler produced them, with no range
                // check against the LANGUAGES members.
                Marshal.ThrowExceptionForHR( pGetLanguage( pInterface, out Language ) );
                return Language;
            }
        }


        /// <summary>
        /// Provides access to the page note.
        /// </summary>
        /// <seealso cref="System.String"/>
        public string Note
        {
            [SecuritySafeCritical]
            get
            {
                string Note;
                Marshal.ThrowExceptionForHR( pGetNote( pInterface, out Note ) );
                return Note;
            }

            [SecuritySafeCritical]
            set
            {
                // The string goes through the BSTR marshaler named in SetNoteDelegate.
                Marshal.ThrowExceptionForHR( pSetNote( pInterface, value ) );
            }
        }

        /// <summary>
        /// Provides page number in the parent document.
        /// </summary>
        /// <seealso cref="System.Int32"/>
        public int PageNumber
        {
            [SecuritySafeCritical]
            get
            {
                int Number;
                // Read from the native page on every access rather than cached, so a cached copy
                // elsewhere can go stale after the page is moved.
                Marshal.ThrowExceptionForHR( pGetPageNumber( pInterface, out Number ) );
                return Number;
            }
        }

        /// <summary>
        /// Provides the image preprocessing information.
        /// </summary>
        /// <seealso cref="PREPROCINFO"/>
        public PREPROCINFO PreprocessInfo
        {
            [SecuritySafeCritical]
            get
            {
                PREPROCINFO Info;
                Marshal.ThrowExceptionForHR( pGetPreprocessInfo( pInterface, out Info ) );
                return Info;
            }
        }

        /// <summary>
        /// Provides flag if the page has been preprocessed.
        /// </summary>
        /// <seealso cref="System.Boolean"/>
        public bool Preprocessed
        {
            [SecuritySafeCritical]
            get
            {
                short Preprocessed;
                Marshal.ThrowExceptionForHR( pGetPreprocessed( pInterface, out Preprocessed ) );
                // Same rule as Active: only -1 reads as true.
                if( Preprocessed != (short) -1 )
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Provides flag if the page has been recognized.
        /// </summary>
        /// <seealso cref="System.Boolean"/>
        public bool Recognized
        {
            [SecuritySafeCritical]
            get
            {
                short Recognized;
                Marshal.ThrowExceptionForHR( pGetRecognized( pInterface, out Recognized ) );
                // Same rule as Active: only -1 reads as true.
                if( Recognized != (short) -1 )
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Provides access to the flag defining if the page is selected in the document.
        /// </summary>
        /// <seealso cref="System.Boolean"/>
        public bool Selected
        {
            [SecuritySafeCritical]
            get
            {
                short Selected;
                Marshal.ThrowExceptionForHR( pGetSelected( pInterface, out Selected ) );
                // Same rule as Active: only -1 reads as true.
                if( Selected != (short) -1 )
                {
                    return false;
                }

                return true;
            }

            [SecuritySafeCritical]
            set
            {
                // Uses the -1/0 short encoding that the getter expects.
                Marshal.ThrowExceptionForHR( pSetSelected( pInterface, (short) ( value ? -1 : 0 ) ) );
            }
        }

        /// <summary>
        /// Provides the page state.
        /// </summary>
        /// <seealso cref="System.Int32"/>
        public int State
        {
            [SecuritySafeCritical]
            get
            {
                int Flags;
                Marshal.ThrowExceptionForHR( pGetState( pInterface, out Flags ) );
                // The state is returned as raw flag bits; nothing here maps them to named values.
                return Flags;
            }
        }

        /// <summary>
        /// Provides unique page identifier.
        /// </summary>
        /// <seealso cref="System.Int32"/>
        public int UniqueID
        {
            [SecuritySafeCritical]
            get
            {
                int UniqueID;
                // Equals and GetHashCode both depend on this value, so each of them makes a native
                // call through this getter.
                Marshal.ThrowExceptionForHR( pGetUniqueID( pInterface, out UniqueID ) );
                return UniqueID;
            }
        }
        #endregion

#pragma warning disable 1591
        #region Delegate Types
        /// <summary>
        /// Every delegate takes the interface pointer first and returns the HRESULT as an int.
        /// Parameter types and order must match the native method in the slot it is bound to,
        /// because nothing checks the match at run time. Strings cross through NativeBstrMarshaler,
        /// which is named by its full assembly identity, so that text must match the marshaler
        /// assembly exactly for the type to resolve.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate int ApplyFormTemplateDelegate( [In] IntPtr pInterface, [In] [MarshalAs( UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42" )] string Name, [In] short Embedded );
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate int ApplyPreprocessTemplateDelegate( [In] IntPtr pInterface, [In] [MarshalAs( UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42" )] string Name, [In] short Embedded );
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate int ApplyZoneTemplateDelegate( [In] IntPtr pInterface, [In] [MarshalAs( UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42" )] string Name, [In] short Embedded );
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate int CDCountDelegate( [In] IntPtr pInterface, [In] CD_TYPE Type, out int Count );
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate int CDGetDataDelegate( [In] IntPtr pInterface, [In] CD_TYPE Type, [In] [MarshalAs( UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42" )] string Name, out Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.Variant Data );
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate int CDNameDelegate( [In] IntPtr pInterface, [In] CD_TYPE Type, [In] int Index, [MarshalAs( UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42" )] out string Name );
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate int CDRemoveDelegate( [In] IntPtr pInterface, [In] CD_TYPE Type, [In] [MarshalAs( UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42" )] string Name );
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate int CDSetDataDelegate( [In] IntPtr pInterface, [In] CD_TYPE Type, [In] [MarshalAs( UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42" )] string Name, [In] Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.Variant Data );
        /// <summary>
        /// This array marshaler is named without an assembly, so the runtime looks for it in the
        /// assembly that declares the delegate.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate int CharacterArrayDelegate( [In] IntPtr pInterface, [In] Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.Variant OCRZoneIndex, [In] Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.Variant CellNumber, [MarshalAs( UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.IPROCHARACTERArrayMarshaler" )] out IPROCHARACTER[] CharacterArray );
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate int CharactersDelegate( [In] IntPtr pInterface, [In] Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.Variant OCRZoneIndex, [In] Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.Variant CellNumber, out IntPtr Characters );
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate int CheckFormTemplateDelegate( [In] IntPtr pInterface, [MarshalAs( UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42" )] out string XML );
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate int ConvertResultsDelegate( [In] IntPtr pInterface, [In] [MarshalAs( UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42" )] string FileName, [In] IntPtr Converter );
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate int ConvertToDirectTXTDelegate( [In] IntPtr pInterface, [In] [MarshalAs( UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42" )] string FileName, [In] DTXTOUTPUTFORMATS Format );
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate int CopyPageDelegate( [In] IntPtr pInterface, [In] IntPtr Document, [In] Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.Variant PageIndex );
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate int CreateFormTemplateDelegate( [In] IntPtr pInterface );
        /// <summary>
        /// The three weights are out-only, and Rect is in and by ref. This order must match the
        /// native slot exactly.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate int DetectDropoutColorWeightsDelegate( [In] IntPtr pInterface, out int WRed, out int WGreen, out int WBlue, [In] ref IPRORECT Rect, [In] IMAGEINDEX CSImgIndex );
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate int DetectFillingMethodDelegate( [In] IntPtr pInterface );
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate int GetActiveDelegate( [In] IntPtr pInterface, out short Active );
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate int GetAppliedTemplateDelegate( [In] IntPtr pInterface, out int Confidence, out int PageNumber, [MarshalAs( UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42" )] out string Template );
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate int GetBackgroundZonesDelegate( [In] IntPtr pInterface, out IntPtr BackgroundZones );
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate int GetBookmarkedDelegate( [In] IntPtr pInterface, out short Bookmark );
        /// <summary>
        /// As with the character array, this marshaler is resolved in the declaring assembly
        /// because no assembly is named.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate int GetClassificationInfoDelegate( [In] IntPtr pInterface, [MarshalAs( UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.DOCCLASSIFICATIONINFOArrayMarshaler" )] out DOCCLASSIFICATIONINFO[] Info );
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate int GetClassificationProjectDelegate( [In] IntPtr pInterface, out int Confidence, out int ClassCount, [MarshalAs( UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42" )] out string Project );
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate int GetDocumentDelegate( [In] IntPtr pInterface, out IntPtr Document );
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate int GetEngineDelegate( [In] IntPtr pInterface, out IntPtr Engine );
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate int GetFindAdditionalZonesDelegate( [In] IntPtr pInterface, out short Find );
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate int GetFrameCountDelegate( [In] IntPtr pInterface, out int FrameCount );
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate int GetFrameInfoDelegate( [In] IntPtr pInterface, [In] int Index, [In] IMAGEINDEX Image, out IPROFRAME FrameInfo );
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate int GetImageDelegate( [In] IntPtr pInterface, out IntPtr Image );
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate int GetKeepZoneOrderDelegate( [In] IntPtr pInterface, out short Keep );
        /// <summary>
        /// The language list arrives as a native safe array and is converted by the safe-array
        /// marshaler named here.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate int GetLanguageDelegate( [In] IntPtr pInterface, [MarshalAs( UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeSafeArrayMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42" )] out LANGUAGES[] Language );
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate int GetNoteDelegate( [In] IntPtr pInterface, [MarshalAs( UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42" )] out string Note );
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate int GetOCRZonesDelegate( [In] IntPtr pInterface, out IntPtr OCRZones );
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate int GetPageNumberDelegate( [In] IntPtr pInterface, out int Number );
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate int GetPreprocessInfoDelegate( [In] IntPtr pInterface, out PREPROCINFO Info );
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate int GetPreprocessedDelegate( [In] IntPtr pInterface, out short Preprocessed );
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate int GetRealTimeZoneManagerDelegate();
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate int GetRecognizedDelegate( [In] IntPtr pInterface, out short Recognized );
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate int GetSelectedDelegate( [In] IntPtr pInterface, out short Selected );
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate int GetStateDelegate( [In] IntPtr pInterface, out int Flags );
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate int GetStatisticsDelegate( [In] IntPtr pInterface, out IntPtr Statistics );
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate int GetUniqueIDDelegate( [In] IntPtr pInterface, out int UniqueID );
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate int GetUserZonesDelegate( [In] IntPtr pInterface, out IntPtr UserZones );
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate int ImagePreprocessDelegate( [In] IntPtr pInterface );
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate int LocateZonesDelegate( [In] IntPtr pInterface );
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate int MovePageDelegate( [In] IntPtr pInterface, [In] IntPtr Document, [In] Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.Variant PageIndex );
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate int RecognizeDelegate( [In] IntPtr pInterface );
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate int RecommendUserZoneDelegate( [In] IntPtr pInterface, [In] int x, [In] int y, out IPRORECT Rect, out ZONETYPE ZONETYPE );
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate int RemoveLinesDelegate( [In] IntPtr pInterface, out IntPtr RemovedLines );
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate int SaveFormTemplateDelegate( [In] IntPtr pInterface, [In] [MarshalAs( UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42" )] string Name, [In] short Embedded );
        /// <summary>
        /// Rect sits between Format and IMAGEINDEX here, unlike SaveImageDelegate, to match this
        /// slot's native parameter order.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate int SaveImageAreaDelegate( [In] IntPtr pInterface, [In] [MarshalAs( UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42" )] string FileName, [In] IMF_FORMAT Format, [In] ref IPRORECT Rect, [In] IMAGEINDEX IMAGEINDEX, [In] short Append );
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate int SaveImageDelegate( [In] IntPtr pInterface, [In] [MarshalAs( UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42" )] string FileName, [In] IMF_FORMAT Format, [In] IMAGEINDEX IMAGEINDEX, [In] short Append );
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate int SetBookmarkedDelegate( [In] IntPtr pInterface, [In] short value );
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate int SetFindAdditionalZonesDelegate( [In] IntPtr pInterface, [In] short value );
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate int SetKeepZoneOrderDelegate( [In] IntPtr pInterface, [In] short value );
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate int SetNoteDelegate( [In] IntPtr pInterface, [In] [MarshalAs( UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42" )] string value );
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal delegate int SetSelectedDelegate( [In] IntPtr pInterface, [In] short value );
        #endregion
    }
    #endregion
#pragma warning restore 1591
}
