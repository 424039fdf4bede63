/*
 * Wraps a native COM-style object that holds a set of document classifier classes, and exposes its
 * methods as typed .NET calls, properties and events. The constructor reads one function pointer
 * per native method from the object's table, in a fixed order, into delegate fields. Most public
 * members then call their delegate with pInterface and turn a failure HRESULT into an exception
 * through Marshal.ThrowExceptionForHR. They also wrap returned pointers in wrapper objects and map
 * VARIANT_BOOL shorts so that only -1 means true. Events are stored in delegate fields here and
 * raised by a nested sink whose table native code calls; the sink reaches the project only through
 * a weak reference, and Dispose and the finalizer detach it.
 */
namespace Galtarix.OmniPageCSDK.IproPlus
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;
    using System.Security;
    using Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers;
  
    /// <summary>
    /// Implementing IEnumerable lets foreach walk the project's classes through the native
    /// enumerator obtained in GetEnumerator. Count and GetItem give indexed access through separate
    /// native calls.
    /// </summary>
    public class DocumentClassifierProject : CoClass, IEnumerable
    {
        
        /// <summary>
        /// Cursor over the native function table. The constructor reads method slots from it, the
        /// VTable override hands it to the CoClass base, and its pAddRef slot is used when the
        /// constructor is asked to add a reference.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal VTable vtable = new VTable();
        /// <summary>
        /// Each delegate field from here to pWaitForClassification is bound to one native method by
        /// the constructor. Which native slot a field receives depends only on the order of the
        /// ReadFunction calls there, not on the order of these declarations.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Get_NewEnumDelegate pGet_NewEnum;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetItemDelegate pGetItem;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetCountDelegate pGetCount;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetEngineDelegate pGetEngine;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetUniqueIDDelegate pGetUniqueID;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetEditableDelegate pGetEditable;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetDirtyDelegate pGetDirty;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetNameDelegate pGetName;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetNameDelegate pSetName;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetTrainedDelegate pGetTrained;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetWarningsDelegate pGetWarnings;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetConfidenceThresholdDelegate pGetConfidenceThreshold;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetConfidenceThresholdDelegate pSetConfidenceThreshold;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetSettingManagerDelegate pGetSettingManager;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetAlienClassDelegate pGetAlienClass;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetClassifierDelegate pGetClassifier;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetClassifierDelegate pSetClassifier;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetCacheDelegate pSetCache;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetTypeDelegate pGetType;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetTypeDelegate pSetType;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetMetaWordsDelegate pGetMetaWords;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetMetaWordsDelegate pSetMetaWords;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetDefaultMetaWordsDelegate pGetDefaultMetaWords;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetStopWordsDelegate pGetStopWords;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetStopWordsDelegate pSetStopWords;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetDefaultStopWordsDelegate pGetDefaultStopWords;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SaveDelegate pSave;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal AddDelegate pAdd;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal RemoveDelegate pRemove;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal ItemByUniqueIDDelegate pItemByUniqueID;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal CheckDelegate pCheck;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal CalculateBestConfidenceDelegate pCalculateBestConfidence;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal TrainDelegate pTrain;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal CancelAsynchronousCallDelegate pCancelAsynchronousCall;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal WaitForTrainedDelegate pWaitForTrained;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal ClearCacheDelegate pClearCache;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetDecisionDelegate pGetDecision;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetDecisionByNameDelegate pGetDecisionByName;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal ClassifyPageDelegate pClassifyPage;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal ClassifyTextDelegate pClassifyText;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal ClassifyFileDelegate pClassifyFile;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal ClassifyImageDelegate pClassifyImage;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal WaitForClassificationDelegate pWaitForClassification;
        /// <summary>
        /// Subscriber lists behind the public events. The add and remove accessors combine handlers
        /// into these, and the nested sink reads them through its weak reference to the project
        /// each time native code raises an event.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal ClassAddedHandler pClassAdded;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal ClassRemovedHandler pClassRemoved;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal ClassNameChangedHandler pClassNameChanged;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal ProjectTrainedHandler pProjectTrained;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal ProgressHandler pProgress;
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal ClassificationReadyHandler pClassificationReady;
       
        /// <summary>
        /// Event sink created once in the constructor with a weak back-reference to this project.
        /// Dispose and the finalizer set it to null after UnadviseAll, so whichever runs first
        /// detaches it and later runs skip the step.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal IDocumentClassifierProjectEvents pIDocumentClassifierProjectEvents;
       
        /// <summary>
        /// Returns the table filled by the constructor, so the base class works on the same slots.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal override VTable VTable
        {
            get { return vtable; }
        }
        /// <summary>
        /// Binds the wrapper to a native pointer. vtable.Initialize returns the position the method
        /// slots are read from, and each ReadFunction call reads one delegate at vtptr and advances
        /// it by ref. The calls must therefore follow the native interface's slot order exactly:
        /// inserting, dropping or swapping one line shifts every later field onto the wrong native
        /// function. With addref true, one extra reference is taken through pAddRef. Wrappers built
        /// from out-parameters in this class pass false, while event callbacks pass true. The event
        /// sink is created last.
        /// </summary>
        [SecuritySafeCritical]
        internal DocumentClassifierProject(IntPtr ptrinterface, bool addref) { pInterface = ptrinterface; IntPtr vtptr = vtable.Initialize(pInterface, false);pGet_NewEnum = vtable.ReadFunction<Get_NewEnumDelegate>(ref vtptr);pGetItem = vtable.ReadFunction<GetItemDelegate>(ref vtptr);pGetCount = vtable.ReadFunction<GetCountDelegate>(ref vtptr);pGetEngine = vtable.ReadFunction<GetEngineDelegate>(ref vtptr);pGetUniqueID = vtable.ReadFunction<GetUniqueIDDelegate>(ref vtptr);pGetEditable = vtable.ReadFunction<GetEditableDelegate>(ref vtptr);pGetDirty = vtable.ReadFunction<GetDirtyDelegate>(ref vtptr);pGetName = vtable.ReadFunction<GetNameDelegate>(ref vtptr);pSetName = vtable.ReadFunction<SetNameDelegate>(ref vtptr);pGetTrained = vtable.ReadFunction<GetTrainedDelegate>(ref vtptr);pGetWarnings = vtable.ReadFunction<GetWarningsDelegate>(ref vtptr);pGetConfidenceThreshold = vtable.ReadFunction<GetConfidenceThresholdDelegate>(ref vtptr);pSetConfidenceThreshold = vtable.ReadFunction<SetConfidenceThresholdDelegate>(ref vtptr);pGetSettingManager = vtable.ReadFunction<GetSettingManagerDelegate>(ref vtptr);pGetAlienClass = vtable.ReadFunction<GetAlienClassDelegate>(ref vtptr);pGetClassifier = vtable.ReadFunction<GetClassifierDelegate>(ref vtptr);pSetClassifier = vtable.ReadFunction<SetClassifierDelegate>(ref vtptr);pSetCache = vtable.ReadFunction<SetCacheDelegate>(ref vtptr);pGetType = vtable.ReadFunction<GetTypeDelegate>(ref vtptr);pSetType = vtable.ReadFunction<SetTypeDelegate>(ref vtptr);pGetMetaWords = vtable.ReadFunction<GetMetaWordsDelegate>(ref vtptr);pSetMetaWords = vtable.ReadFunction<SetMetaWordsDelegate>(ref vtptr);pGetDefaultMetaWords = vtable.ReadFunction<GetDefaultMetaWordsDelegate>(ref vtptr);pGetStopWords = vtable.ReadFunction<GetStopWordsDelegate>(ref vtptr);pSetStopWords = vtable.ReadFunction<SetStopWordsDelegate>(ref vtptr);pGetDefaultStopWords = vtable.ReadFunction<GetDefaultStopWordsDelegate>(ref vtptr);pSave = vtable.ReadFunction<SaveDelegate>(ref vtptr);pAdd = vtable.ReadFunction<AddDelegate>(ref vtptr);pRemove = vtable.ReadFunction<RemoveDelegate>(ref vtptr);pItemByUniqueID = vtable.ReadFunction<ItemByUniqueIDDelegate>(ref vtptr);pCheck = vtable.ReadFunction<CheckDelegate>(ref vtptr);pCalculateBestConfidence = vtable.ReadFunction<CalculateBestConfidenceDelegate>(ref vtptr);pTrain = vtable.ReadFunction<TrainDelegate>(ref vtptr);pCancelAsynchronousCall = vtable.ReadFunction<CancelAsynchronousCallDelegate>(ref vtptr);pWaitForTrained = vtable.ReadFunction<WaitForTrainedDelegate>(ref vtptr);pClearCache = vtable.ReadFunction<ClearCacheDelegate>(ref vtptr);pGetDecision = vtable.ReadFunction<GetDecisionDelegate>(ref vtptr);pGetDecisionByName = vtable.ReadFunction<GetDecisionByNameDelegate>(ref vtptr);pClassifyPage = vtable.ReadFunction<ClassifyPageDelegate>(ref vtptr);pClassifyText = vtable.ReadFunction<ClassifyTextDelegate>(ref vtptr);pClassifyFile = vtable.ReadFunction<ClassifyFileDelegate>(ref vtptr);pClassifyImage = vtable.ReadFunction<ClassifyImageDelegate>(ref vtptr);pWaitForClassification = vtable.ReadFunction<WaitForClassificationDelegate>(ref vtptr);if (addref) vtable.pAddRef(pInterface);pIDocumentClassifierProjectEvents = new IDocumentClassifierProjectEvents(this); }
        
        /// <summary>
        /// Asks the native object for a new enumerator on each call and wraps it as an Enumerator
        /// of DocumentClassifierClass. A zero pointer yields null rather than an empty enumerator,
        /// so callers that iterate by hand must check for null.
        /// </summary>
        [SecuritySafeCritical]
        public IEnumerator GetEnumerator() { IntPtr retval; Marshal.ThrowExceptionForHR(pGet_NewEnum(pInterface, out retval)); return retval != IntPtr.Zero ? new Enumerator<DocumentClassifierClass>(retval) : null; }
        
        /// <summary>
        /// Whatever value NameOrIndex holds is converted to a VARIANT for the call, and that
        /// VARIANT is cleared after the native call. The class pointer is wrapped with addref
        /// false, following the COM rule that an out-pointer already carries a reference for the
        /// caller. A zero pointer gives a null Class.
        /// </summary>
        [SecuritySafeCritical]
        public void GetItem(object NameOrIndex, out DocumentClassifierClass Class) { NativeMarshalers.Variant NameOrIndextmp = NativeMarshalers.Variant.ToVariant(NameOrIndex);IntPtr Classtmp;Marshal.ThrowExceptionForHR(pGetItem(pInterface, NameOrIndextmp, out Classtmp));NameOrIndextmp.Clear();Class = Classtmp != IntPtr.Zero ? new DocumentClassifierClass(Classtmp, false) : null; }
        
        /// <summary>
        /// Same out-pointer pattern: a zero pointer gives null, otherwise a new Engine wrapper that
        /// adds no reference.
        /// </summary>
        [SecuritySafeCritical]
        public void GetEngine(out Engine Engine) { IntPtr Enginetmp;Marshal.ThrowExceptionForHR(pGetEngine(pInterface, out Enginetmp));Engine = Enginetmp != IntPtr.Zero ? new Engine(Enginetmp, false) : null; }
       
        /// <summary>
        /// Two wrappers are equal when they report the same native UniqueID, even if they are
        /// different .NET objects created by separate calls. Each comparison makes two native
        /// calls, one per side. Null or an object of another type gives false without touching
        /// native code.
        /// </summary>
        [SecuritySafeCritical]
        public override bool Equals(object obj) { DocumentClassifierProject rhs = obj as DocumentClassifierProject; return rhs != null && rhs.UniqueID == UniqueID; }
        
        /// <summary>
        /// Derived from UniqueID like Equals, so equal wrappers hash alike. The IntPtr is cast to
        /// int, and each call queries the native object again.
        /// </summary>
        [SecuritySafeCritical]
        public override int GetHashCode() { return (int)UniqueID; }
        
        /// <summary>
        /// Wraps the returned setting manager pointer without adding a reference; a zero pointer
        /// gives null.
        /// </summary>
        [SecuritySafeCritical]
        public void GetSettingManager(out SettingManager SettingManager) { IntPtr SettingManagertmp;Marshal.ThrowExceptionForHR(pGetSettingManager(pInterface, out SettingManagertmp));SettingManager = SettingManagertmp != IntPtr.Zero ? new SettingManager(SettingManagertmp, false) : null; }
        
        /// <summary>
        /// Same out-pointer pattern as GetItem. Returns the class handed back by the native
        /// GetAlienClass slot, or null for a zero pointer.
        /// </summary>
        [SecuritySafeCritical]
        public void GetAlienClass(out DocumentClassifierClass Class) { IntPtr Classtmp;Marshal.ThrowExceptionForHR(pGetAlienClass(pInterface, out Classtmp));Class = Classtmp != IntPtr.Zero ? new DocumentClassifierClass(Classtmp, false) : null; }
        
        /// <summary>
        /// Reads the meta words for one language. DCMETAWORDArrayMarshaler builds the DCMETAWORD
        /// array from native memory, and it is returned as is.
        /// </summary>
        [SecuritySafeCritical]
        public DCMETAWORD[] GetMetaWords(LANGUAGES Language) { DCMETAWORD[] MetaWordstmp;Marshal.ThrowExceptionForHR(pGetMetaWords(pInterface, Language, out MetaWordstmp));return MetaWordstmp; }
        
        /// <summary>
        /// Replaces the meta words for one language. The array goes to native form through the same
        /// custom marshaler used for reading.
        /// </summary>
        [SecuritySafeCritical]
        public void SetMetaWords(LANGUAGES Language, DCMETAWORD[] MetaWords) { Marshal.ThrowExceptionForHR(pSetMetaWords(pInterface, Language, MetaWords)); }
        
        /// <summary>
        /// Uses its own native slot, distinct from GetMetaWords, with the same language argument
        /// and marshaler.
        /// </summary>
        [SecuritySafeCritical]
        public DCMETAWORD[] GetDefaultMetaWords(LANGUAGES Language) { DCMETAWORD[] MetaWordstmp;Marshal.ThrowExceptionForHR(pGetDefaultMetaWords(pInterface, Language, out MetaWordstmp));return MetaWordstmp; }
        
        /// <summary>
        /// Stop words arrive as a native safe array of strings, converted by
        /// NativeSafeArrayMarshaler.
        /// </summary>
        [SecuritySafeCritical]
        public string[] GetStopWords(LANGUAGES Language) { string[] StopWordstmp;Marshal.ThrowExceptionForHR(pGetStopWords(pInterface, Language, out StopWordstmp));return StopWordstmp; }
        
        /// <summary>
        /// The string array is converted to a native safe array for the call.
        /// </summary>
        [SecuritySafeCritical]
        public void SetStopWords(LANGUAGES Language, string[] StopWords) { Marshal.ThrowExceptionForHR(pSetStopWords(pInterface, Language, StopWords)); }
        
        /// <summary>
        /// Default stop words come from their own native slot and are marshaled the same way as in
        /// GetStopWords.
        /// </summary>
        [SecuritySafeCritical]
        public string[] GetDefaultStopWords(LANGUAGES Language) { string[] StopWordstmp;Marshal.ThrowExceptionForHR(pGetDefaultStopWords(pInterface, Language, out StopWordstmp));return StopWordstmp; }
        
        /// <summary>
        /// Project is sent as a BSTR. EmbeddingDocument is optional, and null sends a zero pointer
        /// so native code receives no document.
        /// </summary>
        [SecuritySafeCritical]
        public void Save(string Project, Document EmbeddingDocument = null) { Marshal.ThrowExceptionForHR(pSave(pInterface, Project, EmbeddingDocument == null ? IntPtr.Zero : EmbeddingDocument.pInterface)); }
        
        /// <summary>
        /// Creates a class under Name through the native Add slot and wraps the returned pointer
        /// without an extra reference. A zero pointer leaves the out argument null.
        /// </summary>
        [SecuritySafeCritical]
        public void Add(string Name, out DocumentClassifierClass DocumentClassifierClass) { IntPtr DocumentClassifierClasstmp;Marshal.ThrowExceptionForHR(pAdd(pInterface, Name, out DocumentClassifierClasstmp));DocumentClassifierClass = DocumentClassifierClasstmp != IntPtr.Zero ? new DocumentClassifierClass(DocumentClassifierClasstmp, false) : null; }
        
        /// <summary>
        /// Converts its argument with CoClass.ToVariant, unlike GetItem, which uses
        /// Variant.ToVariant. The VARIANT is cleared after the native call.
        /// </summary>
        [SecuritySafeCritical]
        public void Remove(Object IndexOrClass) {
            NativeMarshalers.Variant IndexOrClasstmp = CoClass.ToVariant(IndexOrClass);Marshal.ThrowExceptionForHR(pRemove(pInterface, IndexOrClasstmp));IndexOrClasstmp.Clear();
        }
        
        /// <summary>
        /// ID uses the IntPtr type that the project's UniqueID and the event handlers' UniqueID
        /// values also use. A zero result pointer gives null.
        /// </summary>
        [SecuritySafeCritical]
        public void ItemByUniqueID(IntPtr ID, out DocumentClassifierClass Class) { IntPtr Classtmp;Marshal.ThrowExceptionForHR(pItemByUniqueID(pInterface, ID, out Classtmp));Class = Classtmp != IntPtr.Zero ? new DocumentClassifierClass(Classtmp, false) : null; }
        
        /// <summary>
        /// Returns the strings the native Check slot reports, converted from a safe array. Only a
        /// failure HRESULT throws; the contents of the strings never do.
        /// </summary>
        [SecuritySafeCritical]
        public string[] Check() { string[] Infotmp;Marshal.ThrowExceptionForHR(pCheck(pInterface, out Infotmp));return Infotmp; }
        
        /// <summary>
        /// Passes the three doubles unchanged and returns the integer computed by native code. No
        /// range check is made here.
        /// </summary>
        [SecuritySafeCritical]
        public int CalculateBestConfidence(double MisClassified, double FalseNegative, double FalsePositive) { int Confidencetmp;Marshal.ThrowExceptionForHR(pCalculateBestConfidence(pInterface, MisClassified, FalseNegative, FalsePositive,out Confidencetmp));return Confidencetmp; }
        
        /// <summary>
        /// Async becomes a VARIANT_BOOL: Train(true) sends -1 and Train() sends 0. WaitForTrained
        /// and OnProjectTrained report success in the same -1 convention.
        /// </summary>
        [SecuritySafeCritical]
        public void Train(bool Async = false) { Marshal.ThrowExceptionForHR(pTrain(pInterface, Async ? (short)-1 : (short)0)); }
        
        [SecuritySafeCritical]
        public void CancelAsynchronousCall() { Marshal.ThrowExceptionForHR(pCancelAsynchronousCall(pInterface)); }
        
        /// <summary>
        /// Milliseconds defaults to -1 and is passed unchanged. Only a Success of -1 returns true;
        /// a native 0 gives false, and so does a native 1.
        /// </summary>
        [SecuritySafeCritical]
        public bool WaitForTrained(int Milliseconds = -1) { short Success;Marshal.ThrowExceptionForHR(pWaitForTrained(pInterface, Milliseconds,out Success));return Success == -1; }
        
        /// <summary>
        /// Forwards to the native ClearCache slot. The Cache property is a separate write-only
        /// switch with its own slot.
        /// </summary>
        [SecuritySafeCritical]
        public void ClearCache() { Marshal.ThrowExceptionForHR(pClearCache(pInterface)); }
        
        /// <summary>
        /// Classes go as raw pointers, with null becoming zero. Treshold and ProjectType are
        /// optional object parameters; when they are omitted, C# supplies Type.Missing, which is
        /// handed to Variant.ToVariant. Both VARIANTs are cleared after the call, and the decision
        /// enum is returned exactly as native code wrote it.
        /// </summary>
        [SecuritySafeCritical]
        public DCMatchDecision GetDecision(DocumentClassifierClass PredictedClass, DocumentClassifierClass TargetClass, int Confidence, [Optional] object Treshold, [Optional] object ProjectType) {
            NativeMarshalers.Variant Tresholdtmp = NativeMarshalers.Variant.ToVariant(Treshold);NativeMarshalers.Variant ProjectTypetmp = NativeMarshalers.Variant.ToVariant(ProjectType);DCMatchDecision Decisiontmp;Marshal.ThrowExceptionForHR(pGetDecision(pInterface, PredictedClass == null ? IntPtr.Zero : PredictedClass.pInterface, TargetClass == null ? IntPtr.Zero : TargetClass.pInterface, Confidence, Tresholdtmp, ProjectTypetmp,out Decisiontmp));Tresholdtmp.Clear();ProjectTypetmp.Clear();return Decisiontmp;
        }
        
        /// <summary>
        /// Same as GetDecision, except the classes are named by string and each name is sent as a
        /// BSTR, so no class wrappers are needed. The two optional VARIANTs are built and cleared
        /// the same way.
        /// </summary>
        [SecuritySafeCritical]
        public DCMatchDecision GetDecisionByName(string PredictedClass, string TargetClass, int Confidence, [Optional] object Treshold, [Optional] object ProjectType) {
            NativeMarshalers.Variant Tresholdtmp = NativeMarshalers.Variant.ToVariant(Treshold);NativeMarshalers.Variant ProjectTypetmp = NativeMarshalers.Variant.ToVariant(ProjectType);DCMatchDecision Decisiontmp;Marshal.ThrowExceptionForHR(pGetDecisionByName(pInterface, PredictedClass, TargetClass, Confidence, Tresholdtmp, ProjectTypetmp,out Decisiontmp));Tresholdtmp.Clear();ProjectTypetmp.Clear();return Decisiontmp;
        }
        
        /// <summary>
        /// ConfidenceLevel and Result are written directly by the native call, with
        /// DOCCLASSIFICATIONINFOArrayMarshaler building Result. PredictedClass and Confident go
        /// through temporaries so the pointer can be wrapped and the short mapped to bool, with
        /// only -1 giving true. A null Page sends a zero pointer, and Async true sends -1 as the
        /// last argument.
        /// </summary>
        [SecuritySafeCritical]
        public void ClassifyPage(Page Page, out DocumentClassifierClass PredictedClass, out int ConfidenceLevel, out DOCCLASSIFICATIONINFO[] Result, out bool Confident, bool Async = false) { IntPtr PredictedClasstmp;short Confidenttmp;Marshal.ThrowExceptionForHR(pClassifyPage(pInterface, Page == null ? IntPtr.Zero : Page.pInterface,out PredictedClasstmp, out ConfidenceLevel,out Result, out Confidenttmp, Async ? (short)-1 : (short)0));PredictedClass = PredictedClasstmp != IntPtr.Zero ? new DocumentClassifierClass(PredictedClasstmp, false) : null;Confident = Confidenttmp == -1; }
        
        /// <summary>
        /// Same output handling as ClassifyPage, with Text sent as a BSTR instead of a page
        /// pointer.
        /// </summary>
        [SecuritySafeCritical]
        public void ClassifyText(string Text, out DocumentClassifierClass PredictedClass, out int ConfidenceLevel, out DOCCLASSIFICATIONINFO[] Result, out bool Confident, bool Async = false) { IntPtr PredictedClasstmp;short Confidenttmp;Marshal.ThrowExceptionForHR(pClassifyText(pInterface, Text, out PredictedClasstmp, out ConfidenceLevel, out Result, out Confidenttmp, Async ? (short)-1 : (short)0));PredictedClass = PredictedClasstmp != IntPtr.Zero ? new DocumentClassifierClass(PredictedClasstmp, false) : null;Confident = Confidenttmp == -1; }
        
        /// <summary>
        /// Same outputs as ClassifyPage. File goes as a BSTR, and Page is an integer passed
        /// unchanged, not a Page object.
        /// </summary>
        [SecuritySafeCritical]
        public void ClassifyFile(string File, int Page, out DocumentClassifierClass PredictedClass, out int ConfidenceLevel, out DOCCLASSIFICATIONINFO[] Result, out bool Confident, bool Async = false) { IntPtr PredictedClasstmp;short Confidenttmp;Marshal.ThrowExceptionForHR(pClassifyFile(pInterface, File, Page,out PredictedClasstmp, out ConfidenceLevel,out Result, out Confidenttmp, Async ? (short)-1 : (short)0));PredictedClass = PredictedClasstmp != IntPtr.Zero ? new DocumentClassifierClass(PredictedClasstmp, false) : null;Confident = Confidenttmp == -1; }
        
        /// <summary>
        /// Like ClassifyFile, but the source is an ImageFile pointer, zero when Image is null, with
        /// the same integer Page and output mapping.
        /// </summary>
        [SecuritySafeCritical]
        public void ClassifyImage(ImageFile Image, int Page, out DocumentClassifierClass PredictedClass, out int ConfidenceLevel, out DOCCLASSIFICATIONINFO[] Result, out bool Confident, bool Async = false) { IntPtr PredictedClasstmp;short Confidenttmp;Marshal.ThrowExceptionForHR(pClassifyImage(pInterface, Image == null ? IntPtr.Zero : Image.pInterface, Page,out PredictedClasstmp, out ConfidenceLevel,out Result, out Confidenttmp, Async ? (short)-1 : (short)0));PredictedClass = PredictedClasstmp != IntPtr.Zero ? new DocumentClassifierClass(PredictedClasstmp, false) : null;Confident = Confidenttmp == -1; }
        
        /// <summary>
        /// Returns the same outputs as the Classify methods plus a success flag. Milliseconds is
        /// the last .NET parameter but is sent before Success in the native argument order.
        /// Confident and the return value each map only -1 to true. For example, a native Success
        /// of 0 makes the method return false, while the outputs are still assigned from whatever
        /// native code wrote.
        /// </summary>
        [SecuritySafeCritical]
        public bool WaitForClassification(out DocumentClassifierClass PredictedClass, out int ConfidenceLevel, out DOCCLASSIFICATIONINFO[] Result, out bool Confident, int Milliseconds = -1) { IntPtr PredictedClasstmp;short Confidenttmp, Successtmp;Marshal.ThrowExceptionForHR(pWaitForClassification(pInterface, out PredictedClasstmp, out ConfidenceLevel,out Result, out Confidenttmp, Milliseconds,out Successtmp));PredictedClass = PredictedClasstmp != IntPtr.Zero ? new DocumentClassifierClass(PredictedClasstmp, false) : null;Confident = Confidenttmp == -1;return Successtmp == -1; }
        
        /// <summary>
        /// Write-only property; true is sent as -1 and false as 0.
        /// </summary>
        public bool Cache {
            
            [SecuritySafeCritical]
            set { Marshal.ThrowExceptionForHR(pSetCache(pInterface, value ? (short)-1 : (short)0)); }
        }
        
        /// <summary>
        /// Both accessors go straight to native code, and the wrapper keeps no copy of the value.
        /// </summary>
        public DOCCLASSIFIER Classifier {
            
            [SecuritySafeCritical]
            get { DOCCLASSIFIER Classifiertmp;Marshal.ThrowExceptionForHR(pGetClassifier(pInterface, out Classifiertmp));return Classifiertmp; }
            
            [SecuritySafeCritical]
            set { Marshal.ThrowExceptionForHR(pSetClassifier(pInterface, value)); }
        }
        
        /// <summary>
        /// A plain int passed both ways with no range check; CalculateBestConfidence returns a
        /// value of the same type.
        /// </summary>
        public int ConfidenceThreshold {
            
            [SecuritySafeCritical]
            get { int Thresholdtmp;Marshal.ThrowExceptionForHR(pGetConfidenceThreshold(pInterface, out Thresholdtmp));return Thresholdtmp; }
            
            [SecuritySafeCritical]
            set { Marshal.ThrowExceptionForHR(pSetConfidenceThreshold(pInterface, value)); }
        }
        
        /// <summary>
        /// Asked from native code on every read, so the value follows Add and Remove as they run.
        /// </summary>
        public int Count {
            
            [SecuritySafeCritical]
            get { int Counttmp;Marshal.ThrowExceptionForHR(pGetCount(pInterface, out Counttmp));return Counttmp; }
        }
        
        /// <summary>
        /// Maps the native short so that only -1 is true; Editable and Trained below use the same
        /// mapping.
        /// </summary>
        public bool Dirty {
            
            [SecuritySafeCritical]
            get { short Dirtytmp;Marshal.ThrowExceptionForHR(pGetDirty(pInterface, out Dirtytmp));return Dirtytmp == -1; }
        }
        
        /// <summary>
        /// Read fresh from native code each time, with -1 as the only true value.
        /// </summary>
        public bool Editable {
            
            [SecuritySafeCritical]
            get { short Editabletmp;Marshal.ThrowExceptionForHR(pGetEditable(pInterface, out Editabletmp));return Editabletmp == -1; }
        }
        
        /// <summary>
        /// Read and written as BSTRs through NativeBstrMarshaler.
        /// </summary>
        public string Name {
            
            [SecuritySafeCritical]
            get { string Nametmp;Marshal.ThrowExceptionForHR(pGetName(pInterface, out Nametmp));return Nametmp; }
            
            [SecuritySafeCritical]
            set { Marshal.ThrowExceptionForHR(pSetName(pInterface, value)); }
        }
        
        /// <summary>
        /// Read fresh from native code each time, with -1 as the only true value.
        /// </summary>
        public bool Trained {
            
            [SecuritySafeCritical]
            get { short Trainedtmp;Marshal.ThrowExceptionForHR(pGetTrained(pInterface, out Trainedtmp));return Trainedtmp == -1; }
        }
        
        /// <summary>
        /// DCProjectType values pass through unchanged. GetDecision's ProjectType argument is a
        /// separate, optional VARIANT.
        /// </summary>
        public DCProjectType Type {
            
            [SecuritySafeCritical]
            get { DCProjectType Typetmp;Marshal.ThrowExceptionForHR(pGetType(pInterface, out Typetmp));return Typetmp; }
            
            [SecuritySafeCritical]
            set { Marshal.ThrowExceptionForHR(pSetType(pInterface, value)); }
        }
        
        /// <summary>
        /// Fetched from native code on every read. Equals and GetHashCode depend on it, so each of
        /// those also makes native calls.
        /// </summary>
        public IntPtr UniqueID {
            
            [SecuritySafeCritical]
            get { IntPtr UniqueIDtmp;Marshal.ThrowExceptionForHR(pGetUniqueID(pInterface, out UniqueIDtmp));return UniqueIDtmp; }
        }
        
        /// <summary>
        /// Converted from a native safe array on each read.
        /// </summary>
        public string[] Warnings {
            
            [SecuritySafeCritical]
            get { string[] Warningstmp;Marshal.ThrowExceptionForHR(pGetWarnings(pInterface, out Warningstmp));return Warningstmp; }
        }
       
        /// <summary>
        /// Every add also calls Advise on the shared sink, and every remove calls Unadvise, even
        /// when other handlers stay subscribed. The other five events follow the same pattern with
        /// their own fields.
        /// </summary>
        public event ClassAddedHandler OnClassAdded {
            add { pClassAdded += value; pIDocumentClassifierProjectEvents.Advise(this); }
            remove { pClassAdded -= value; pIDocumentClassifierProjectEvents.Unadvise(this); }
        }
        /// <summary>
        /// Handlers receive a new class wrapper built from the callback's pointer, plus the
        /// UniqueID.
        /// </summary>
        public event ClassRemovedHandler OnClassRemoved {
            add { pClassRemoved += value; pIDocumentClassifierProjectEvents.Advise(this); }
            remove { pClassRemoved -= value; pIDocumentClassifierProjectEvents.Unadvise(this); }
        }
        /// <summary>
        /// Handlers get the class wrapper, its UniqueID and the Name string from the callback.
        /// </summary>
        public event ClassNameChangedHandler OnClassNameChanged {
            add { pClassNameChanged += value; pIDocumentClassifierProjectEvents.Advise(this); }
            remove { pClassNameChanged -= value; pIDocumentClassifierProjectEvents.Unadvise(this); }
        }
        /// <summary>
        /// Handlers get true only when native code reports -1.
        /// </summary>
        public event ProjectTrainedHandler OnProjectTrained {
            add { pProjectTrained += value; pIDocumentClassifierProjectEvents.Advise(this); }
            remove { pProjectTrained -= value; pIDocumentClassifierProjectEvents.Unadvise(this); }
        }
        /// <summary>
        /// The four values from native code reach handlers unchanged.
        /// </summary>
        public event ProgressHandler OnProgress {
            add { pProgress += value; pIDocumentClassifierProjectEvents.Advise(this); }
            remove { pProgress -= value; pIDocumentClassifierProjectEvents.Unadvise(this); }
        }
        /// <summary>
        /// Handlers get true only when native code reports -1.
        /// </summary>
        public event ClassificationReadyHandler OnClassificationReady {
            add { pClassificationReady += value; pIDocumentClassifierProjectEvents.Advise(this); }
            remove { pClassificationReady -= value; pIDocumentClassifierProjectEvents.Unadvise(this); }
        }
        
        /// <summary>
        /// Detaches the sink before the base Dispose runs, and clears the field so that neither a
        /// second Dispose nor the finalizer repeats UnadviseAll.
        /// </summary>
        [SecuritySafeCritical]
        public override void Dispose() {
            if (pIDocumentClassifierProjectEvents != null) {
                pIDocumentClassifierProjectEvents.UnadviseAll(this);
                pIDocumentClassifierProjectEvents = null;
            }
            base.Dispose();
        }
        /// <summary>
        /// Only detaches the sink; unlike Dispose, it does not call base.Dispose. Once Dispose has
        /// run, the field is null and nothing happens here.
        /// </summary>
        [SecuritySafeCritical]
        ~DocumentClassifierProject() {
            if (pIDocumentClassifierProjectEvents != null) {
                pIDocumentClassifierProjectEvents.UnadviseAll(this);
                pIDocumentClassifierProjectEvents = null;
            }
        }
        /// <summary>
        /// Sink object handed to native code so it can raise project events. It implements the
        /// callbacks, builds the table that native code calls into, and reaches the project only
        /// through a weak reference. The Guid attribute attaches an interface identifier to the
        /// type.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Guid("793377AB-EEE6-425C-9341-73D013AC99F5")]
        internal class IDocumentClassifierProjectEvents : Callback
        {
            /// <summary>
            /// These fields keep the delegates reachable for as long as the sink lives.
            /// Marshal.GetFunctionPointerForDelegate does not keep its delegate alive, and a
            /// collected delegate would leave a dangling pointer in the table.
            /// </summary>
            internal ClassAddedDelegate pClassAdded;
            internal ClassRemovedDelegate pClassRemoved;
            internal ClassNameChangedDelegate pClassNameChanged;
            internal ProjectTrainedDelegate pProjectTrained;
            internal ProgressDelegate pProgress;
            internal ClassificationReadyDelegate pClassificationReady;
            /// <summary>
            /// Weak, so the sink does not keep the project alive. Callbacks that arrive after the
            /// project has been collected find no target and return 0 without calling anyone.
            /// </summary>
            internal WeakReference<DocumentClassifierProject> pParent;
            /// <summary>
            /// Resolves the project, then calls each subscriber separately from GetInvocationList.
            /// Each subscriber gets its own new class wrapper created with addref true, since the
            /// pointer is an input that the caller still owns. Exceptions from a handler are
            /// swallowed, so later handlers still run and nothing unwinds into native code. Returns
            /// 0, the success HRESULT, in every case.
            /// </summary>
            internal int ClassAdded([In]IntPtr pInterface, [In]IntPtr Class, [In]IntPtr UniqueID)
            {
                DocumentClassifierProject parent = null;
                pParent.TryGetTarget(out parent);
                if (parent != null) if (parent.pClassAdded != null) foreach (ClassAddedHandler pdlg in parent.pClassAdded.GetInvocationList())
                        {
                            if (pdlg != null)
                            {
                                try { pdlg(Class == IntPtr.Zero ? null : new DocumentClassifierClass(Class, true), UniqueID); }
                                catch { }
                            }
                        }
                return 0;
            }
            /// <summary>
            /// Same dispatch as ClassAdded, reading the removed-class handlers.
            /// </summary>
            internal int ClassRemoved([In]IntPtr pInterface, [In]IntPtr Class, [In]IntPtr UniqueID)
            {
                DocumentClassifierProject parent = null;
                pParent.TryGetTarget(out parent);
                if (parent != null) if (parent.pClassRemoved != null) foreach (ClassRemovedHandler pdlg in parent.pClassRemoved.GetInvocationList())
                        {
                            if (pdlg != null)
                            {
                                try { pdlg(Class == IntPtr.Zero ? null : new DocumentClassifierClass(Class, true), UniqueID); }
                                catch { }
                            }
                        }
                return 0;
            }
            /// <summary>
            /// Same dispatch. NativeBstrMarshaler converts Name from a BSTR before the loop, and
            /// all handlers share that one string.
            /// </summary>
            internal int ClassNameChanged([In]IntPtr pInterface, [In]IntPtr Class, [In]IntPtr UniqueID, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeBstrMarshaler))] string Name)
            {
                DocumentClassifierProject parent = null;
                pParent.TryGetTarget(out parent);
                if (parent != null) if (parent.pClassNameChanged != null) foreach (ClassNameChangedHandler pdlg in parent.pClassNameChanged.GetInvocationList())
                        {
                            if (pdlg != null)
                            {
                                try { pdlg(Class == IntPtr.Zero ? null : new DocumentClassifierClass(Class, true), UniqueID, Name); }
                                catch { }
                            }
                        }
                return 0;
            }
            /// <summary>
            /// Success is mapped so only -1 gives true before each handler is called. The return
            /// value is 0 whatever the handlers do.
            /// </summary>
            internal int ProjectTrained([In]IntPtr pInterface, [In]short Success)
            {
                DocumentClassifierProject parent = null;
                pParent.TryGetTarget(out parent);
                if (parent != null) if (parent.pProjectTrained != null) foreach (ProjectTrainedHandler pdlg in parent.pProjectTrained.GetInvocationList())
                        {
                            if (pdlg != null)
                            {
                                try { pdlg(Success == -1); }
                                catch { }
                            }
                        }
                return 0;
            }
            /// <summary>
            /// Passes both percentages, the file string and the page number on unchanged; a
            /// throwing handler does not stop the others.
            /// </summary>
            internal int Progress([In]IntPtr pInterface, [In]int OverallPercent, [In]int Percent, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeBstrMarshaler))] string File, [In]int Page)
            {
                DocumentClassifierProject parent = null;
                pParent.TryGetTarget(out parent);
                if (parent != null) if (parent.pProgress != null) foreach (ProgressHandler pdlg in parent.pProgress.GetInvocationList())
                        {
                            if (pdlg != null)
                            {
                                try { pdlg(OverallPercent, Percent, File, Page); }
                                catch { }
                            }
                        }
                return 0;
            }
            /// <summary>
            /// Same as ProjectTrained, for the classification event; only -1 gives true.
            /// </summary>
            internal int ClassificationReady([In]IntPtr pInterface, [In]short Success)
            {
                DocumentClassifierProject parent = null;
                pParent.TryGetTarget(out parent);
                if (parent != null) if (parent.pClassificationReady != null) foreach (ClassificationReadyHandler pdlg in parent.pClassificationReady.GetInvocationList())
                        {
                            if (pdlg != null)
                            {
                                try { pdlg(Success == -1); }
                                catch { }
                            }
                        }
                return 0;
            }
            /// <summary>
            /// Stores only a weak reference to the project; the table is built separately in
            /// CreateInterface.
            /// </summary>
            [SecuritySafeCritical]
            internal IDocumentClassifierProjectEvents(DocumentClassifierProject parent) { pParent = new WeakReference<DocumentClassifierProject>(parent); }
            /// <summary>
            /// Assigns each callback method to its field before taking its function pointer, so the
            /// delegate behind each pointer stays referenced by the sink. The filled table is then
            /// passed to the base CreateInterface. The three IUnknown slots are not set here; the
            /// struct exposes setters for them.
            /// </summary>
            [SecuritySafeCritical]
            internal override void CreateInterface()
            {
                VTABLE vtable = new VTABLE();
                pClassAdded = ClassAdded; vtable.pClassAdded = Marshal.GetFunctionPointerForDelegate(pClassAdded);
                pClassRemoved = ClassRemoved; vtable.pClassRemoved = Marshal.GetFunctionPointerForDelegate(pClassRemoved);
                pClassNameChanged = ClassNameChanged; vtable.pClassNameChanged = Marshal.GetFunctionPointerForDelegate(pClassNameChanged);
                pProjectTrained = ProjectTrained; vtable.pProjectTrained = Marshal.GetFunctionPointerForDelegate(pProjectTrained);
                pProgress = Progress; vtable.pProgress = Marshal.GetFunctionPointerForDelegate(pProgress);
                pClassificationReady = ClassificationReady; vtable.pClassificationReady = Marshal.GetFunctionPointerForDelegate(pClassificationReady);
                CreateInterface<VTABLE>(vtable);
            }
            /// <summary>
            /// Field order is the native table layout: QueryInterface, AddRef and Release first,
            /// then the six event slots. Moving a field would send native calls to the wrong
            /// callback.
            /// </summary>
            internal struct VTABLE : Callback.IVTable
            {
                public IntPtr pQueryInterface;
                public IntPtr pAddRef;
                public IntPtr pRelease;
                public IntPtr pClassAdded;
                public IntPtr pClassRemoved;
                public IntPtr pClassNameChanged;
                public IntPtr pProjectTrained;
                public IntPtr pProgress;
                public IntPtr pClassificationReady;
                public void SetQueryInterface(IntPtr ptr) { pQueryInterface = ptr;}
                public void SetAddRef(IntPtr ptr) { pAddRef = ptr;}
                public void SetRelease(IntPtr ptr) { pRelease = ptr;}
            }
            /// <summary>
            /// Native signatures of the callbacks. Each returns an HRESULT and takes the sink's own
            /// interface pointer first, and VARIANT_BOOL flags arrive as short.
            /// </summary>
            internal delegate int ClassAddedDelegate([In]IntPtr pInterface, [In]IntPtr Class, [In]IntPtr UniqueID);
            internal delegate int ClassNameChangedDelegate([In]IntPtr pInterface, [In]IntPtr Class, [In]IntPtr UniqueID, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeBstrMarshaler))] string Name);
            internal delegate int ClassRemovedDelegate([In]IntPtr pInterface, [In]IntPtr Class, [In]IntPtr UniqueID);
            internal delegate int ClassificationReadyDelegate([In]IntPtr pInterface, [In]short Success);
            internal delegate int ProgressDelegate([In]IntPtr pInterface, [In]int OverallPercent, [In]int Percent, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeBstrMarshaler))] string File, [In]int Page);
            internal delegate int ProjectTrainedDelegate([In]IntPtr pInterface, [In]short Success);
        }
        /// <summary>
        /// Native method signatures. Each returns an HRESULT as int and takes the native interface
        /// pointer first; strings use NativeBstrMarshaler, and arrays use the named custom
        /// marshalers.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int AddDelegate([In]IntPtr pInterface, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeBstrMarshaler))] string Name, out IntPtr DocumentClassifierClass);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int CalculateBestConfidenceDelegate([In] IntPtr pInterface, [In]double MisClassified, [In]double FalseNegative, [In]double FalsePositive, out int Confidence);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int CancelAsynchronousCallDelegate([In] IntPtr pInterface);
        /// <summary>
        /// Info comes back as a safe array of strings, converted by NativeSafeArrayMarshaler.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int CheckDelegate([In]IntPtr pInterface, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeSafeArrayMarshaler)), Out] out string[] Info);
        /// <summary>
        /// Public handler types. UniqueID is an IntPtr, the same type as the project's UniqueID and
        /// ItemByUniqueID's argument.
        /// </summary>
        public delegate void ClassAddedHandler(DocumentClassifierClass Class, IntPtr UniqueID);
        public delegate void ClassNameChangedHandler(DocumentClassifierClass Class, IntPtr UniqueID, string Name);
        public delegate void ClassRemovedHandler(DocumentClassifierClass Class, IntPtr UniqueID);
        public delegate void ClassificationReadyHandler(bool Success);
        /// <summary>
        /// DOCCLASSIFICATIONINFOArrayMarshaler fills Result, and the Confident flag and Async use
        /// shorts in VARIANT_BOOL form.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int ClassifyFileDelegate([In]IntPtr pInterface, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeBstrMarshaler))] string File, [In]int Page, out IntPtr PredictedClass, out int ConfidenceLevel, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(DOCCLASSIFICATIONINFOArrayMarshaler)), Out] out DOCCLASSIFICATIONINFO[] Result, out short Confident, [In]short Async);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int ClassifyImageDelegate([In]IntPtr pInterface, [In]IntPtr Image, [In]int Page, out IntPtr PredictedClass, out int ConfidenceLevel, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(DOCCLASSIFICATIONINFOArrayMarshaler)), Out] out DOCCLASSIFICATIONINFO[] Result, out short Confident, [In]short Async);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int ClassifyPageDelegate([In]IntPtr pInterface, [In]IntPtr Page, out IntPtr PredictedClass, out int ConfidenceLevel, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(DOCCLASSIFICATIONINFOArrayMarshaler)), Out] out DOCCLASSIFICATIONINFO[] Result, out short Confident, [In]short Async);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int ClassifyTextDelegate([In]IntPtr pInterface, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeBstrMarshaler))] string Text, out IntPtr PredictedClass, out int ConfidenceLevel, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(DOCCLASSIFICATIONINFOArrayMarshaler)), Out] out DOCCLASSIFICATIONINFO[] Result, out short Confident, [In]short Async);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int ClearCacheDelegate([In] IntPtr pInterface);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetAlienClassDelegate([In] IntPtr pInterface, out IntPtr Class);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetClassifierDelegate([In] IntPtr pInterface, out DOCCLASSIFIER Classifier);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetConfidenceThresholdDelegate([In] IntPtr pInterface, out int Threshold);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetCountDelegate([In] IntPtr pInterface, out int Count);
        /// <summary>
        /// Both class names go as BSTRs, and Treshold and ProjectType are VARIANTs passed by value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetDecisionByNameDelegate([In]IntPtr pInterface, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeBstrMarshaler))] string PredictedClass, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeBstrMarshaler))] string TargetClass, [In]int Confidence, [In] NativeMarshalers.Variant Treshold, [In] NativeMarshalers.Variant ProjectType, out DCMatchDecision Decision);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetDecisionDelegate([In]IntPtr pInterface, [In]IntPtr PredictedClass, [In]IntPtr TargetClass, [In]int Confidence, [In] NativeMarshalers.Variant Treshold, [In] NativeMarshalers.Variant ProjectType, out DCMatchDecision Decision);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetDefaultMetaWordsDelegate([In]IntPtr pInterface, [In]LANGUAGES Language, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(DCMETAWORDArrayMarshaler)), Out] out DCMETAWORD[] MetaWords);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetDefaultStopWordsDelegate([In] IntPtr pInterface, [In] LANGUAGES Language, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeSafeArrayMarshaler)), Out] out string[] StopWords);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetDirtyDelegate([In]IntPtr pInterface, out short Dirty);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetEditableDelegate([In]IntPtr pInterface, out short Editable);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetEngineDelegate([In]IntPtr pInterface, out IntPtr Engine);
        /// <summary>
        /// NameOrIndex is a VARIANT passed by value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetItemDelegate([In]IntPtr pInterface, [In]NativeMarshalers.Variant NameOrIndex, out IntPtr Class);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetMetaWordsDelegate([In]IntPtr pInterface, [In]LANGUAGES Language, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(DCMETAWORDArrayMarshaler)), Out] out DCMETAWORD[] MetaWords);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetNameDelegate([In]IntPtr pInterface, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeBstrMarshaler)), Out] out string Name);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetSettingManagerDelegate([In] IntPtr pInterface, out IntPtr SettingManager);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetStopWordsDelegate([In] IntPtr pInterface, [In] LANGUAGES Language, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeSafeArrayMarshaler)), Out] out string[] StopWords);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetTrainedDelegate([In]IntPtr pInterface, out short Trained);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetTypeDelegate([In]IntPtr pInterface, out DCProjectType Type);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetUniqueIDDelegate([In]IntPtr pInterface, out IntPtr UniqueID);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetWarningsDelegate([In]IntPtr pInterface, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeSafeArrayMarshaler)), Out] out string[] Warnings);
        /// <summary>
        /// Returns a raw enumerator pointer, which GetEnumerator wraps.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int Get_NewEnumDelegate([In]IntPtr pInterface, out IntPtr pEnum);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int ItemByUniqueIDDelegate([In] IntPtr pInterface, [In] IntPtr ID, out IntPtr Class);
        /// <summary>
        /// Receives OverallPercent, Percent, File and Page exactly as native code supplies them.
        /// </summary>
        public delegate void ProgressHandler(int OverallPercent, int Percent, string File, int Page);
        public delegate void ProjectTrainedHandler(bool Success);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int RemoveDelegate([In]IntPtr pInterface, [In]NativeMarshalers.Variant IndexOrClass);
        /// <summary>
        /// EmbeddingDocument is a raw pointer, and Save sends zero when no document is given.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SaveDelegate([In]IntPtr pInterface, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeBstrMarshaler))] string Project, [In]IntPtr EmbeddingDocument);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetCacheDelegate([In]IntPtr pInterface, [In]short value);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetClassifierDelegate([In]IntPtr pInterface, [In]DOCCLASSIFIER value);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetConfidenceThresholdDelegate([In]IntPtr pInterface, [In]int value);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetMetaWordsDelegate([In]IntPtr pInterface, [In]LANGUAGES Language, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(DCMETAWORDArrayMarshaler))] DCMETAWORD[] MetaWords);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetNameDelegate([In]IntPtr pInterface, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeBstrMarshaler))] string value);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetStopWordsDelegate([In] IntPtr pInterface, [In] LANGUAGES Language, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeSafeArrayMarshaler))] string[] StopWords);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetTypeDelegate([In]IntPtr pInterface, [In]DCProjectType value);
        /// <summary>
        /// Async is a VARIANT_BOOL short, -1 for true.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int TrainDelegate([In] IntPtr pInterface, [In]short Async);
        /// <summary>
        /// Milliseconds sits between Confident and Success here, while the public
        /// WaitForClassification takes it last; the wrapper reorders it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int WaitForClassificationDelegate([In]IntPtr pInterface, out IntPtr PredictedClass, out int ConfidenceLevel, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(DOCCLASSIFICATIONINFOArrayMarshaler)), Out] out DOCCLASSIFICATIONINFO[] Result, out short Confident, [In]int Milliseconds, out short Success);
        /// <summary>
        /// Success is written as a short, and WaitForTrained tests it against -1.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int WaitForTrainedDelegate([In] IntPtr pInterface, [In]int Milliseconds, out short Success);
    }
}
