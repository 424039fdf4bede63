namespace Galtarix.OmniPageCSDK.IproPlus {
    using System;
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    /// <summary>
    /// The WFHandler object represents a "running workflow processing".  </summary>
    ///<remarks>
    ///It is always strongly recommended to read the description of the structure Galtarix.OmniPageCSDK.IproPlus.WFDescInfo to understand the inner structure of the workflow DOM object and its sub-objects.  \n
    ///Through the WFHandler, we can start a workflow in asynchronous mode, get the execute progress information and get some information about the composition of the workflow.\n
    ///The WFHandler can be setup with three kinds of objects: input, internal and output objects, which reside in the WFHandler's input, internal and output layers separately.  \n
    ///The workflow sequentially passes the internal objects under the internal layer to the output layer, and then passes the output layer to the output.  \n
    ///Internal layer manipulations can start from another internal layer object,or from a input layer object.  \n
    ///The user can also add the internal layer objects into input region by calling @ref WFHandler::AddWFInput, in which situation the system will pass one internal layer object by searching input layer first.\n
    ///The usual usage of WFHandler is to add objects into any of the three layers - input, internal, or output;
    ///set a temporary parameter (@ref WFHandler::SetTempParam) into it, so that it may participate in the workflow;
    ///finalize the workflow into a description information (@ref WFHandler::FinalizeWF),or saved it to a file (@ref WFHandler::SaveWF), or load an existing workflow from a description file (@ref WFHandler::LoadWF), or a workflow description information (@ref WFHandler::SetWFDescInfo);
    ///then start the workflow into the ready status (@ref WFHandler::StartWF); receive many workflow progress event, then remove all workflow related objects (@ref WFHandler::RemoveAllWFObjects); repeat the whole sequence of operations.\n
    ///Notice that it is generally not suggested that an experienced programmer use WFHandler to run a workflow.\n
    ///There are some maintenance issues that the application program need concern about:  
    /// 1. Some on-demand data, such as bitmaps, is not immediately produced until the last possible moment, this dictates that to release the object space, the application need re-start the workflow in asynchronous mode (@ref WFHandler::StartWorkflow), then terminate it (@ref WFHandler::StopWorkflow) in PAGE_END event @see WFHandler::OnPageEnd; \n 
    /// 2. After the workflow starts, direct editing descriptive items is rejected, such as appending new elements or remove and modify old ones, such manipulations should be arranged ahead of the start of the workflow; \n 
    /// 3. Before the workflow terminates, the internal objects in output layer are not yet passed to output.   \n
    ///\n
    ///A too complex workflow composition should always draw a second thought whether or why it is complex, perhaps simplification can be achieved through a higher level encapsulation of primitive data objects, or carefully revisiting the original design and substitute it with an altogether simpler structure, whereby the internal object of the workflow is kept with the minimal length.  
    ///</remarks>
    ///<ingroup group_omnipage_agents group_iproplus_working_object_workflow group_iproplus_working_object_processing group_iproplus_agent_object_workflow>
    ///<include file="kfim_doc_example_iproplus_wfhandler.xml" path="descendant::example[@name='workflow_create_and_configure']"/>
    ///<include file="kfim_doc_example_iproplus_wfhandler.xml" path="descendant::example[@name='workflow_finalize_1']"/>
    ///<include file="kfim_doc_example_iproplus_wfhandler.xml" path="descendant::example[@name='workflow_run']"/>
    ///<include file="kfim_doc_example_iproplus_wfhandler.xml" path="descendant::example[@name='workflow_start_2']"/>
    ///<include file="kfim_doc_example_iproplus_wfhandler.xml" path="descendant::example[@name='workflow_finalize_2']"/>
    ///<include file="kfim_doc_example_iproplus_wfhandler.xml" path="descendant::example[@name='workflow_finalize_3']"/>
    ///<include file="kfim_doc_example_iproplus_wfhandler.xml" path="descendant::example[@name='workflow_load_1']"/>
    ///<include file="kfim_doc_example_iproplus_wfhandler.xml" path="descendant::example[@name='workflow_output_info']"/>
    public class WFHandler : CoClass 
    {
        #region COM

        /// <summary>
        /// Function pointers for the native methods, each filled once by the constructor. They are
        /// hidden from the editor and debugger because they are raw interop entries, not API.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal GetRunningDelegate pGetRunning;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal GetWFDescInfoDelegate pGetWFDescInfo;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal GetWFProcInfoDelegate pGetWFProcInfo;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal SetWFHOptionDelegate pSetWFHOption;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal GetWFHOptionDelegate pGetWFHOption;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal SetTempParamDelegate pSetTempParam;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal GetTempParamDelegate pGetTempParam;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal ClearTempParamsDelegate pClearTempParams;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal SetWFParamDelegate pSetWFParam;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal GetWFParamDelegate pGetWFParam;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal CreateWFDelegate pCreateWF;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal FinalizeWFDelegate pFinalizeWF;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal LoadWFDelegate pLoadWF;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal SaveWFDelegate pSaveWF;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal StartWorkflowDelegate pStartWorkflow;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal StopWorkflowDelegate pStopWorkflow;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal PauseWorkflowDelegate pPauseWorkflow;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal UIStepInterventionDelegate pUIStepIntervention;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal AddPagesByStateDelegate pAddPagesByState;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal AddPageByIndexDelegate pAddPageByIndex;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal AddWFInputDelegate pAddWFInput;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal AddWFOutputDelegate pAddWFOutput;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal QueryStepSupportDelegate pQueryStepSupport;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal RemoveAllWFObjectsDelegate pRemoveAllWFObjects;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal GetWFProgressDelegate pGetWFProgress;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal SetWindowHandleDelegate pSetWindowHandle;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal GetWindowHandleDelegate pGetWindowHandle;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal CreateNewWFDelegate pCreateNewWF;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal Get_NewEnumDelegate pGet_NewEnum;


        /// <summary>
        /// Subscriber lists for the public events. The sink reads them through its weak parent
        /// reference each time the native side raises an event.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal WorkflowBeginHandler pWorkflowBegin;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal WorkflowEndHandler pWorkflowEnd;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal WorkflowInfoHandler pWorkflowInfo;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal EnterInteractiveModeHandler pEnterInteractiveMode;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal LeaveInteractiveModeHandler pLeaveInteractiveMode;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal NewWorkflowObjectHandler pNewWorkflowObject;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal WorkflowStateChangedHandler pWorkflowStateChanged;
        /// <summary>
        /// Sink connected to the native event source. Dispose or the finalizer sets it to null once
        /// it is detached.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal IWFHandlerEvents pIWFHandlerEvents;


        /// <summary>
        /// Exposes this wrapper's vtable to the base class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal override VTable VTable { get { return vtable; } }
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal VTable vtable = new VTable();
        /// <summary>
        /// Init
        /// </summary>
        [System.Security.SecuritySafeCritical]
        internal WFHandler(IntPtr ptrinterface, bool addref)
        {
            // pInterface must be set before Initialize reads through it.
            pInterface = ptrinterface;
            // Initialize hands back the read position that the ReadFunction calls below step
            // through.
            IntPtr ptr = vtable.Initialize(pInterface, false);
            // ReadFunction takes the next slot and advances ptr, so these assignments must stay in
            // the exact order of the native interface's methods. Moving, dropping or inserting one
            // shifts every later delegate onto the wrong function. Nothing reports this at
            // construction; it shows only when a call lands in the wrong method.
            pGetRunning = vtable.ReadFunction<GetRunningDelegate>(ref ptr);
            pGetWFDescInfo = vtable.ReadFunction<GetWFDescInfoDelegate>(ref ptr);
            pGetWFProcInfo = vtable.ReadFunction<GetWFProcInfoDelegate>(ref ptr);
            pSetWFHOption = vtable.ReadFunction<SetWFHOptionDelegate>(ref ptr);
            pGetWFHOption = vtable.ReadFunction<GetWFHOptionDelegate>(ref ptr);
            pSetTempParam = vtable.ReadFunction<SetTempParamDelegate>(ref ptr);
            pGetTempParam = vtable.ReadFunction<GetTempParamDelegate>(ref ptr);
            pClearTempParams = vtable.ReadFunction<ClearTempParamsDelegate>(ref ptr);
            pSetWFParam = vtable.ReadFunction<SetWFParamDelegate>(ref ptr);
            pGetWFParam = vtable.ReadFunction<GetWFParamDelegate>(ref ptr);
            pCreateWF = vtable.ReadFunction<CreateWFDelegate>(ref ptr);
            pFinalizeWF = vtable.ReadFunction<FinalizeWFDelegate>(ref ptr);
            pLoadWF = vtable.ReadFunction<LoadWFDelegate>(ref ptr);
            pSaveWF = vtable.ReadFunction<SaveWFDelegate>(ref ptr);
            pStartWorkflow = vtable.ReadFunction<StartWorkflowDelegate>(ref ptr);
            pStopWorkflow = vtable.ReadFunction<StopWorkflowDelegate>(ref ptr);
            pPauseWorkflow = vtable.ReadFunction<PauseWorkflowDelegate>(ref ptr);
            pUIStepIntervention = vtable.ReadFunction<UIStepInterventionDelegate>(ref ptr);
            pAddPagesByState = vtable.ReadFunction<AddPagesByStateDelegate>(ref ptr);
            pAddPageByIndex = vtable.ReadFunction<AddPageByIndexDelegate>(ref ptr);
            pAddWFInput = vtable.ReadFunction<AddWFInputDelegate>(ref ptr);
            pAddWFOutput = vtable.ReadFunction<AddWFOutputDelegate>(ref ptr);
            pQueryStepSupport = vtable.ReadFunction<QueryStepSupportDelegate>(ref ptr);
            pRemoveAllWFObjects = vtable.ReadFunction<RemoveAllWFObjectsDelegate>(ref ptr);
            pGetWFProgress = vtable.ReadFunction<GetWFProgressDelegate>(ref ptr);
            pSetWindowHandle = vtable.ReadFunction<SetWindowHandleDelegate>(ref ptr);
            pGetWindowHandle = vtable.ReadFunction<GetWindowHandleDelegate>(ref ptr);
            pCreateNewWF = vtable.ReadFunction<CreateNewWFDelegate>(ref ptr);
            // Last slot read; this wrapper calls no native method past this one.
            pGet_NewEnum = vtable.ReadFunction<Get_NewEnumDelegate>(ref ptr);
            // AddRef runs only when the caller passes true. Out parameters from the native side
            // already carry a reference and are wrapped with false elsewhere in this file. The
            // event callbacks receive the handler as an in-parameter, which the callee does not
            // own under COM rules, so they wrap it with true.
            if (addref)
                vtable.pAddRef(pInterface);
            // The sink is created last and holds only a weak reference back to this object. It is
            // connected to the native side by Advise when an event handler is added.
            pIWFHandlerEvents = new IWFHandlerEvents(this);
        }

        /// <summary>
        /// This function provides workflow description information, refer also to @ref CWFDescInfo
        /// </summary>
        /// <remarks> Please take note that after the workflow starts (@ref WFHandler::StartWF), it can't be modified anymore.
        /// </remarks>
        [System.Security.SecuritySafeCritical]
        public void GetWFDescInfo(out WFDescInfo WFDescInfo) 
		{
			IntPtr lWFDescInfo;
            // ThrowExceptionForHR throws only for failure HRESULTs. Success codes other than S_OK
            // pass through without notice, and the out pointer is then used as returned.
            Marshal.ThrowExceptionForHR(pGetWFDescInfo(pInterface, out lWFDescInfo));
			// A zero pointer means no description is available and yields null instead of a
			// wrapper. The wrapper is built with false because an out pointer already holds its
			// own reference.
			WFDescInfo = lWFDescInfo == IntPtr.Zero ? (WFDescInfo)null : new WFDescInfo(lWFDescInfo, false);
        }

        /// <summary>
        /// This function provides workflow processing information, Refer also to @ref CWFProcInfo
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public void GetWFProcInfo(out WFProcInfo WFProcInfo) 
		{
			IntPtr lWFProcInfo;
            Marshal.ThrowExceptionForHR(pGetWFProcInfo(pInterface, out lWFProcInfo));
			// Same rule as GetWFDescInfo: a zero pointer gives null, otherwise the wrapper is
			// built without an extra AddRef.
			WFProcInfo = lWFProcInfo == IntPtr.Zero ? (WFProcInfo)null : new WFProcInfo(lWFProcInfo, false);
        }

        /// <summary>
        /// This function is used before the construction of a workflow (@ref WFHandler::CreateNewWF), and after the workflow is created
        /// or at some otherwise conditions prescribed, setting up a temporary parameter.  
        /// A kind of transient parameter passing mechanism for the agent object, which is different from the "static" parameters.
        /// </summary>
        /// <param name="Name">[in]Name of the temporary parameter .</param>
        /// <param name="Value">[in]value of the temporary parameter .</param>
        /// <param name="ForceUse">[in]True to enforce the agent module search a specified temporary parameter, otherwise, it will not.  
        /// <remarks>
        /// When a module finds a parameter missing or a wrong parameter type, an error will be caused, 
        /// and very likely the initialization will fail, in such conditions the program will not continue.
        /// Although in process of run time, a module can re-initialize itself any time when it is called to do so. 
        /// This is usually after the SetTempParam has been called.   
        /// </remarks>
        /// </param>
        [System.Security.SecuritySafeCritical]
        public void SetTempParam(String Name, object Value, bool ForceUse) 
		{
			// The VARIANT built here is cleared after the call. The native method receives it as
			// an [In] value and does not take it over, so the wrapper releases what ToVariant put
			// into it.
			NativeMarshalers.Variant lValue = Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.Variant.ToVariant(Value);
            // ForceUse travels as VARIANT_BOOL: true becomes -1 and false becomes 0, never 1.
            Marshal.ThrowExceptionForHR(pSetTempParam(pInterface, Name, lValue, ForceUse ? (short)-1 : (short)0));
			lValue.Clear();
        }

        /// <summary>
        /// Obtain the specified temporary parameter value.
        /// </summary>
        /// <param name="Name">[in]Name of the parameter to be obtained, wide character.</param>
        /// <returns>The value corresponding to the parameter requested</returns>
        [System.Security.SecuritySafeCritical]
        public object GetTempParam(String Name)
		{
			Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.Variant Value;
            Marshal.ThrowExceptionForHR(pGetTempParam(pInterface, Name, out Value));
			// Converted to a managed object before Clear, since Clear releases what the VARIANT
			// holds. Reversing these two lines would convert released contents.
			object lValue = Value.ToObject();
			Value.Clear();
			return lValue;
        }

        /// <summary>
        /// Will remove all of the temporary parameters
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public void ClearTempParams() 
		{
            Marshal.ThrowExceptionForHR(pClearTempParams(pInterface));
        }

        /// <summary>
        /// This function is used before the construction of a workflow (@ref WFHandler::CreateNewWF), and after the workflow is created
        /// or at some otherwise conditions prescribed, setting up a parameter.  
        /// A kind of mechanism for the agent object to refer some general experiences when workflow processing, and modify them.  
        /// </summary>
        /// <param name="Name">[in]Name of the parameter </param>
        /// <param name="Value">[in]The value of the parameter </param>
        /// <remarks>
        /// It is very similar with the @ref WFHandler::SetTempParam, but mostly with the "static parameter", which can be set up before ready to running the workflow.
        /// </remarks>
        [System.Security.SecuritySafeCritical]
        public void SetWFParam(String Name, object Value)
		{
			// Built, passed and cleared in the same order as in SetTempParam.
			NativeMarshalers.Variant lValue = Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.Variant.ToVariant(Value);
            Marshal.ThrowExceptionForHR(pSetWFParam(pInterface, Name, lValue));
			lValue.Clear();
        }

        /// <summary>
        /// Obtain the specified "static parameter" value
        /// </summary>
        /// <param name="Name">[in] The name of static parameter. </param>
        /// <remarks>
        /// please refer @ref WFHandler::SetWFParam
        /// </remarks>
        [System.Security.SecuritySafeCritical]
        public object GetWFParam(String Name)
		{
			Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.Variant pValue;
            Marshal.ThrowExceptionForHR(pGetWFParam(pInterface, Name, out pValue));
			// Converted before Clear for the same reason as in GetTempParam.
			object lValue = pValue.ToObject();
			pValue.Clear();
			return lValue;
        }

        /// <summary>
        /// Construct a new workflow
        /// </summary>
        /// <param name="WFType">[in] The type of the workflow to be constructed, refer to @ref WFTYPEPlus_ENUM </param>
        /// <param name="InLinkTypeIID">[in]  IID of the input interface type of the workflow to be constructed. Defined by programmer </param>
        /// <param name="OutLinkTypeIID">[in] IID of the output interface type of the workflow to be constructed </param>
        /// <returns>
        /// Will return a status code, refer to @ref  IPResultCode_ENUM 
        /// </returns>
        /// <remarks>
        /// Please refer to the ("%Galtarix.OmniPageCSDK.IproPlus.WFDescInfo%").
        /// It is the CreateNewprocedure of the Workflow agent object.Should be called before this function is called, the agent should populate all the static parameters of the description using WFHandler, 
        /// may or may not also populate all the steps using the @ref WFHandler::AddStep() method. 
        /// It can use the @ref WFHandler::SetTempParam method to pass temporary information to it in case it has to remain flexible and not pimarily operate using the static parameter space. 
        /// Likewise, the application may also set its own temporary parameters that will be actually passed to the agent when this method is called. 
        /// For example, the PDF converter when it exports a searchable PDF, is supposed to be passed a pointer to both the workflow manager and to the regions database using the temporary parameters. 
        /// This way the workflow exporter module finds out that it must generate a textual document and must also export the result into a PDF file.
        /// The workflow documents and regions are all to arrive to the converter as temporary parameters, since such the workflow itself can not be known in advance.
        /// </remarks>
        /// Failure code:
        /// <HTML><BODY>
        /// <TABLE >
        /// <tr><th >Name </th> <th >Value </th> <th >Meaning </th></tr>
        /// <tr><td >WFMPCA_E_NOT_READY</td> <td >0xC004A410</td> <td >Resources used by the Workflow - in specific the WFInfo and WFProcInfo objects - are not ready</td></tr>
        /// </TABLE>
        /// </BODY></HTML>
        [System.Security.SecuritySafeCritical]
        public void CreateWF(Int32 WFType, String InLinkTypeIID, String OutLinkTypeIID) 
		{
            // The two IIDs travel as BSTR strings, not Guid values, and this wrapper does not
            // check their format.
            Marshal.ThrowExceptionForHR(pCreateWF(pInterface, WFType, InLinkTypeIID, OutLinkTypeIID));
        }

        /// <summary>
        /// Description of the construction is over
        /// </summary>
        /// <param name="ApplyTempParams">[in] True to Apply the temporary parameters of the workflow object in the runtime </param>
        /// <param name="WFDescInfo">[out] The recomposed working description information </param>
		/// <remarks>
		/// Should be called after the description is complete; the SDK will recompose the description files into the array described by the @ref WFDescInfo object.  
		/// It will also  call the autinitialization methods of all the steps in it, If a true value provided in the input parameter.
		/// After this call, the WFDescInfo vector will indicate WFF_STATIC_MASK for all the parameters and all the static parameters will return the T values rather than TE. 
		/// </remarks>
		[System.Security.SecuritySafeCritical]
        public void FinalizeWF(bool ApplyTempParams, out WFDescInfo WFDescInfo)
		{
			IntPtr lWFDescInfo;
            // ApplyTempParams is sent as VARIANT_BOOL, -1 for true and 0 for false.
            Marshal.ThrowExceptionForHR(pFinalizeWF(pInterface, ApplyTempParams ? (short)-1 : (short)0, out lWFDescInfo));
			// The out pointer is wrapped without AddRef, and a zero pointer gives null.
			WFDescInfo = lWFDescInfo == IntPtr.Zero ? (WFDescInfo)null : new WFDescInfo(lWFDescInfo, false);
        }

        /// <summary>
        /// Loads a workflow description from the file.
        /// </summary>
        /// <param name="FileName">[in] The file name for all workflow description </param> 
        /// <param name="WFDescInfo">[out] The workflow description recomposed  </param>
		/// <remarks>
		/// Create a workflow from a file. Thus the WFHandler will load all of the description from the file. 
		/// It will call all the initialization methods that can be deduced from the workflow description. 
		/// After loading from a VWF workflow description file, the WFInfo vector will indicate WFF_STATIC_MASK for the parameters and return the same result as the file indicates, 
		/// however the initialization code in the workflow description loader will first set the temporary parameters.  
		/// </remarks>
		[System.Security.SecuritySafeCritical]
        public void LoadWF(String FileName, out WFDescInfo WFDescInfo)
		{
			IntPtr lWFDescInfo;
            Marshal.ThrowExceptionForHR(pLoadWF(pInterface, FileName, out lWFDescInfo));
			// A zero out pointer gives a null description; otherwise the wrapper takes over the
			// reference without AddRef.
			WFDescInfo = lWFDescInfo == IntPtr.Zero ? (WFDescInfo)null : new WFDescInfo(lWFDescInfo, false);
        }

        /// <summary>
        /// To save the current workflow description into a file
        /// </summary>
        /// <param name="FileName">[in] The file name for all workflow description </param> 
		/// <remarks>
		/// It is preferred to finalize the workflow descriptions, that is, to recompose it which was done by the @ref WFHandler::FinalizeWF.
		/// </remarks>
		[System.Security.SecuritySafeCritical]
        public void SaveWF(String FileName) 
		{
            Marshal.ThrowExceptionForHR(pSaveWF(pInterface, FileName));
        }

        /// <summary>
        /// Calls the Workflow method to run the constructed flow. 
        /// </summary>
        /// <param name="SyncMode">[in] True to set the Synchronos mode, False to set the Asynchronos mode,   </param>
        /// <param name="procMode">[in] The running mode when workflow running, refer to WFPROCMODE,They are </param>
		/// <remarks>
		/// Should be called after you finalize the workflow descriptions, that is, to recompose it which was done by the @ref WFHandler::FinalizeWF.
		/// Parameter SyncMode can either be TRUE meaning method synchronized or FALSE meaning method asynchronous;
		/// you may notice this only if you use private interface @ref Galtarix.OmniPageCSDK.IproPlus.IWFHandler::StartWF directly. 
		/// Function  Galtarix.OmniPageCSDK.IproPlus.WFHandler::StartWorkflow  runs workflow synchronously and can take very long time  
		/// if your input data and output data destinations are very large or unlimited (batch zones), redirected to unlimited mass storages, 
		/// or to special output objects.  
		/// This function can also be running in debug mode, if the WFHOPT_DEBUG_MODE option is turned on, corresponding 
		/// debugging units will be loaded into the workflow, such as @ref Galtarix.OmniPageCSDK.IproPlus.ZoneMarker . 
		/// The asynchronous function @ref Galtarix.OmniPageCSDK.IproPlus.IWFHandler::StartWF can take care of more complex cases and 
		/// permits synchronous and asynchronous event notification mechanism.  
		/// In addition, when the workflow described is too long, there are you cannot simultaneously load all the components into memory, 
		/// the StartWF() will run the workflow in a pipeline mode, whereby data will be cleared upon being consumed by the next processing unit. 
		/// </remarks>
		[System.Security.SecuritySafeCritical]
        public void StartWorkflow(bool SyncMode, WFPROCMODE procMode, out WFProcInfo WFProcInfo)
		{
			IntPtr lWFProcInfo;
            // SyncMode goes out as VARIANT_BOOL (-1/0), and procMode is passed as its enum value
            // unchanged.
            Marshal.ThrowExceptionForHR(pStartWorkflow(pInterface, SyncMode ? (short)-1 : (short)0, procMode, out lWFProcInfo));
			// A zero out pointer yields a null WFProcInfo. Otherwise the wrapper takes over the
			// reference the native call returned.
			WFProcInfo = lWFProcInfo == IntPtr.Zero ? (WFProcInfo)null : new WFProcInfo(lWFProcInfo, false);
        }

        /// <summary>
        /// User Stop 
        /// </summary>
		[System.Security.SecuritySafeCritical]
        public void StopWorkflow() 
		{
            Marshal.ThrowExceptionForHR(pStopWorkflow(pInterface));
        }

        /// <summary>
        /// Pause the current working flow . 
        /// </summary>
        /// <param name="SyncMode">[in] True to pause in synchronous mode, False to pause in asynchronous mode.  </param>
        /// <remarks>
        /// "Pause the current working flow " subsequently its status will no longer be WFEXECSTATE_RUNNING until @ref WFHandler::StartWorkflow called.  
		/// The purpose of such pausing mechanism is to avoid the overhead of intermittent calling to @ref WFHandler::StartWorkflow and ensuing clock cycle penalties
		/// when the workflow is long an complex.  
		/// The cost of pausing is that of couple of stack pushes and pops, it does not release the running resources, but the type and number of UIStep can not be changed once paused.  
		/// </remarks>
		[System.Security.SecuritySafeCritical]
        public void PauseWorkflow(bool SyncMode) 
		{
            // SyncMode is sent as VARIANT_BOOL, -1 for true and 0 for false.
            Marshal.ThrowExceptionForHR(pPauseWorkflow(pInterface, SyncMode ? (short)-1 : (short)0));
        }

        /// <summary>
        /// Used run time to control the execution of the UIStep object 
        /// </summary>
        /// <param name="StepIndex">[in]The index of step to be controlled</param>
        /// <param name="Mode">[in]The mode for UIStep to work </param>
		/// <remarks>
		/// The UIStep is a kind of special module that will start a user interface at the time it is to run in the workflow at a certain step, such as kfpScanUIStep.  
		/// It has two running modes, the one will pop up and request user confirmation per file, the other will not. For some steps (operations) user interaction can be deemed unnecessary, 
		/// in such cases the application can call this function that will suppress user interface appearance.
		/// </remarks>
		[System.Security.SecuritySafeCritical]
        public void UIStepIntervention(int StepIndex, UISTEP_IVMODE Mode) 
		{
            // StepIndex and Mode are passed through unchecked; an out-of-range step or an unknown
            // mode surfaces only as the exception raised from the native HRESULT.
            Marshal.ThrowExceptionForHR(pUIStepIntervention(pInterface, StepIndex, Mode));
        }

        /// <summary>
        /// Add a group of pages object to the output of workflow by comparing page state
        /// </summary>
        /// <param name="PageStateFlagSet">[in] Requisite bits of the viewing page state </param> 
        /// <param name="PageStateFlagNotSet">[in] Pages with this bits will be excluded. </param>
        /// <remarks>
        /// All the enlisted pages are at the position of the input state.
        /// Call this function before workflow ready, will do translation of "on demand" data into the real image data. 
        /// </remarks>
		[System.Security.SecuritySafeCritical]
        public void AddPagesByState(int PageStateFlagSet, int PageStateFlagNotSet)
		{
            // Both masks are handed over as plain Int32 bit sets. No check is made here that they
            // are disjoint.
            Marshal.ThrowExceptionForHR(pAddPagesByState(pInterface, PageStateFlagSet, PageStateFlagNotSet));
        }

        /// <summary>
        /// Add the page to the workflow by page index number
        /// </summary>
        /// <param name="PageIndex">[in] The index number of the page to be added. </param>
        /// <remarks>
        /// In this case the page is from the original document at the time it starts out, rather than any previous state.
        /// Call this function before workflow ready, will do translation of "on demand" data into the real image data. Note it takes effort to retrieve bitmaps this way.
        /// </remarks>
		[System.Security.SecuritySafeCritical]
        public void AddPageByIndex(int PageIndex)
		{
            // PageIndex is not range-checked here; a bad index surfaces only through the native
            // HRESULT.
            Marshal.ThrowExceptionForHR(pAddPageByIndex(pInterface, PageIndex));
        }

        /// <summary>
        /// Add a new internal layer object into the input Layer of Workflow . 
        /// </summary>
        /// <param name="InputObj">[in] An @ref Internal Layer" object to be added to the input layer.   </param> 
        /// <param name="ImgPageList">[in, optional] One or more pages that the workflow is to be operating upon.  The bitmap for each of the pages on demand.  
        /// Normally omitted when ready for running a workflow, unless it is absolutely necessary to have an image prepared. </param>
        /// <remarks>
        /// It is used to add an internal layer object into the input of workflow., ie.@ref WorkflowManager::AddDocument.
        /// Please refer to the  \ref Internal Layer "internal layer object"  for detailed information.
        /// And \ref input-output-layers provide some tips on setting up and manipulating workflow-related objects.
        /// </remarks>
		[System.Security.SecuritySafeCritical]
        public void AddWFInput(Object InputObj, [Optional] object ImgPageList)
		{
			// Both arguments go through ToVariant, including an omitted ImgPageList, and both
			// VARIANTs are cleared only after the native call.
			NativeMarshalers.Variant lInputObj = Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.Variant.ToVariant(InputObj);
			NativeMarshalers.Variant lImgPageList = Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.Variant.ToVariant(ImgPageList);
            Marshal.ThrowExceptionForHR(pAddWFInput(pInterface, lInputObj, lImgPageList));
			lInputObj.Clear();
			lImgPageList.Clear();
        }

        /// <summary>
        /// Add the output control
        /// </summary>
        /// <param name="FileName">[in] The file name that was added by output adjustment. (eg. @ref WorkflowManager::AddOutputControl).   </param> 
        /// <param name="ConverterName">[in] The predefined converter name, such as @ref WorkflowManager::kwcMultiPageTIF or other user defined values.  </param>
        /// <remarks>
        /// place this line before the "workflow ready".
        /// </remarks>
        [System.Security.SecuritySafeCritical]
        public void AddWFOutput(String FileName, String ConverterName)
		{
            // Both strings are sent as BSTR; neither is checked here.
            Marshal.ThrowExceptionForHR(pAddWFOutput(pInterface, FileName, ConverterName));
        }

        /// <summary>
        /// Determine whether the specified method of the specified agent object is supported. 
        /// </summary>
        /// <param name="clsid">[in] The class description of CLSID of the agent object. </param>
        /// <param name="IID">[in] The interface description of the specified agent object. </param>
        /// <returns>
        /// False / True  
        /// False: the agent does not provide the specified IID; 
        /// True: available interface.
        /// </returns>
        [System.Security.SecuritySafeCritical]
        public bool QueryStepSupport(String clsid, String IID)
		{
			short Supported;
            Marshal.ThrowExceptionForHR(pQueryStepSupport(pInterface, clsid, IID, out Supported));
			// Only exactly -1 (VARIANT_TRUE) counts as supported. 0 and any other nonzero value,
			// such as 1, return false.
			if (Supported != -1) { return false; }
			return true;
        }

        /// <summary>
        /// Remove from the workflow all referenced objects
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public void RemoveAllWFObjects() 
		{
            Marshal.ThrowExceptionForHR(pRemoveAllWFObjects(pInterface));
        }

        /// <summary>
        /// This function provides for the description of workflow progress, see @ref Galtarix.OmniPageCSDK.IproPlus.WFProgress "WFProgress".  
        /// </summary>
        /// <remarks>
        /// After a broken workflow, this function can be used to locate the breaking point, see step and page fields in CWFProgress object as a detailed progress report.  
        /// This function is very useful for workflow error-recovery implementation after a broken workflow.
        /// </remarks>
        [System.Security.SecuritySafeCritical]
        public void GetWFProgress(out WFProgress WFProgress) 
		{
			IntPtr lWFProgress;
            Marshal.ThrowExceptionForHR(pGetWFProgress(pInterface, out lWFProgress));
			// A zero pointer yields null, otherwise a wrapper that takes over the returned
			// reference.
			WFProgress = lWFProgress == IntPtr.Zero ? (WFProgress)null : new WFProgress(lWFProgress, false);
        }

        /// <summary>
        /// Create a new empty workflow object
        /// </summary>
        /// <remarks>
        /// call once before AddStep.See @ref WFHandler::::CreateWF.
        /// </remarks>
        [System.Security.SecuritySafeCritical]
        public void CreateNewWF(out WFDescInfo WFDescInfo) 
		{
			IntPtr lWFDescInfo;
            Marshal.ThrowExceptionForHR(pCreateNewWF(pInterface, out lWFDescInfo));
			// A zero pointer yields null, otherwise a wrapper that takes over the returned
			// reference.
			WFDescInfo = lWFDescInfo == IntPtr.Zero ? (WFDescInfo)null : new WFDescInfo(lWFDescInfo, false);
        }

        /// <summary>
        /// Is the Agent a running state .
        /// </summary>
        /// <remarks>
        /// G: VARIANT_TRUE : Executive state, VARIANT_FALSE is never executed or execution not completed. 
        /// </remarks>
        public bool Running 
		{
			[System.Security.SecuritySafeCritical]
            get 
			{
				short lRunning;
		    	Marshal.ThrowExceptionForHR(pGetRunning(pInterface, out lRunning));
				// Same rule as QueryStepSupport: only -1 reads as running, and every other value,
				// including 1, reads as not running.
				if (lRunning != -1) { return false; }
				return true;
            }
        }

        /// <summary>
        /// WFHandler Option values
        /// </summary>
        /// <remarks>
        /// WFHandler option values , by  combining to create an integer are used to assigned these values for the entire workflow.
        /// WFHandler interface attributes.refer to @ref Galtarix.OmniPageCSDK.IproPlus.WFHOpt_ENUM.@n
        /// Sets this option will affect the entire workflow system.
        /// </remarks>
        public int WFHOption 
		{
			[System.Security.SecuritySafeCritical]
            get { int Option; Marshal.ThrowExceptionForHR(pGetWFHOption(pInterface, out Option)); return Option;}
			[System.Security.SecuritySafeCritical]
            set { Marshal.ThrowExceptionForHR(pSetWFHOption(pInterface, value)); }
        }

        /// <summary>
        /// The WFHandler window handle,is used to control the various SDK built-in UI interface.
        /// </summary>
        /// <remarks>
        /// Generally, these interfaces need to be to determine a status of the well-display, 
        /// they are modal (the highest layer), and the hidden start window to the desktop (a sub-desktop). 
        /// If the value is set to NULL, then show up at the top of the screen.
        /// Certain UI interface will automatically acquire the WFHandler window handle, 
        /// they are usually need user to interact , 
        /// such as setting the MutieZoneUIStep types of Agent agent object, 
        /// page bitmap display of the MutiPageView viewer, etc.
        /// </remarks>
        public IntPtr WindowHandle 
		{
			[System.Security.SecuritySafeCritical]
            get 
			{
				IntPtr lHandle;
		    	// The handle is returned exactly as the native side reports it; IntPtr.Zero is a
		    	// valid result, not an error.
		    	Marshal.ThrowExceptionForHR(pGetWindowHandle(pInterface, out lHandle));
				return lHandle;
            }
			[System.Security.SecuritySafeCritical]
            set 
			{
                // The handle is passed through without validation; IntPtr.Zero goes out as NULL.
                Marshal.ThrowExceptionForHR(pSetWindowHandle(pInterface, value));
            }
        }

        #endregion

        /// <summary>
        /// This arrives at the beginning of the workflow.
        /// </summary>
        /// <param name="Handler">[in] The workflow handler object </param>
        /// <remarks>
        /// For this event, may be processed the relevant function such as pre-input data for the workflow run.
        /// </remarks>
        public delegate void WorkflowBeginHandler(WFHandler Handler);
        /// <summary>
        /// This arrives at the end of the workflow .
        /// </summary>
        /// <param name="Handler">[in] The workflow handler object </param>
        public delegate void WorkflowEndHandler(WFHandler Handler);
        /// <summary>
        /// This comes to the different levels of the message processing in workflow.
        /// </summary>
        /// <param name="Handler">[in] The workflow handler objec </param>
        /// <param name="Severity">[in] Message infomation level, refer to @ref WFSEVERITY_ENUM.  </param>
        /// <param name="Info">[in] Message Content.  </param>
        /// <remarks>
        /// Different levels of the various messages occurs during the workflow run.
        /// For example, information or warning， please trace the @ref Galtarix.OmniPageCSDK.IproPlus.WFInfoTag "WFInfoTag",
        /// And pay attention to the @ref Galtarix.OmniPageCSDK.IproPlus.WFProgress "WFProgress" .
        /// </remarks>
        public delegate void WorkflowInfoHandler(WFHandler Handler, WFSEVERITY Severity, WFInfoTag Info);
        /// <summary>
        /// Include a UIStep object in the workflow that will require user interaction or some other event. That will allow the client application to take over the workflow (eg. when Scan and Review).  
        /// </summary>
        /// <param name="Handler">[in] The workflow handler object </param>
        /// <param name="StepIndex">[in] Send the step index to be controlled.</param>
        /// <remarks>
        /// Misuse of a undefined by @ref Galtarix.OmniPageCSDK.IproPlus.UISTEP_IVMODE_ENUM "UISTEP_IVMODE" mode , will be ignored.
        /// When the user signaled that the step is now complete, the application will return the flow to act to the next step in the workflow. this is a typical conversation pattern.
        /// It is usually used in the asynchronous function, if in a workflow with the UIStep target, you need pay attention to the structure of a command object,
        /// check the command type:
        /// @code
        /// if (Command->Type != WFENQUIRE_UISTEP) {
        ///   --- ignore it --- !!!!! (function code was proceed in UIStep ---)
        /// }
        /// @endcode
        /// </remarks>
        public delegate void EnterInteractiveModeHandler(WFHandler Handler, int StepIndex);
        /// <summary>
        /// Exit the interactive mode.
        /// </summary>
        /// <param name="Handler">[in] The workflow handler object </param>
        /// <param name="StepIndex">[in] Get the step index of the controlled</param>
        /// <remarks>
        /// It is a typical conversation ending mode.
        /// </remarks>
        public delegate void LeaveInteractiveModeHandler(WFHandler Handler, int StepIndex);
        /// <summary>
        /// After the internal object obtained from the input layer beginning workflow , event passed to the application here for some necessary processing.
        /// </summary> 
        /// <param name="Handler">[in] The workflow handler object </param>
        /// <param name="Object">[in] The newly produced object.  </param>
        /// <param name="StepIndex">[in] Step index that runs speed.</param>
        /// <remarks>
        /// Providing an opportunity if the application wishes to change the parameters of the running module to adjust to the new object.  
        /// For example, in a complex document splitting algorithm based on bar code identification detection, at a point in the flow it is to recognize a bar code zone,
        /// however module KPAgent has its SplitBarcodeForWF parameter not yet set properly to recognize that bar code.
        /// Application can therefore use this event to adjust the parameters and then return Galtarix.OmniPageCSDK.IproPlus.WF_APPEXITCODE_SUCCESS so the new internal object can be processed. 
        /// </remarks> 
        public delegate void NewWorkflowObjectHandler(WFHandler Handler, WFObject Object, int StepIndex);
        /// <summary>
        /// The workflow is finished and came back to different handling status of the @ref Galtarix.OmniPageCSDK.IproPlus.WFEXECSTATE_ENUM "WFEXTEC_STATE". 
        /// </summary>
        /// <param name="Handler">[in] The workflow handler object </param>
        /// <param name="State">[in] Workflow control flow the state, errors can be handled through the flow inside the test notification. </param>
        /// <remarks>refer to %Galtarix.OmniPageCSDK.IproPlus.WFEXECSTATE%.</remarks>
        public delegate void WorkflowStateChangedHandler(WFHandler Handler, WFEXEC_STATE State);

        /// <summary>
        /// Native method signatures: StdCall, the interface pointer first, and an Int32 HRESULT
        /// return that every caller checks. Int16 parameters carry VARIANT_BOOL (-1 true, 0 false),
        /// and strings go through the BSTR marshaler.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
#pragma warning disable CA1401 // P/Invokes should not be visible
        internal delegate Int32 GetRunningDelegate([In] IntPtr pInterface, [Out] out Int16 Running);
#pragma warning restore CA1401 // P/Invokes should not be visible
        [EditorBrowsable(EditorBrowsableState.Never)]
        [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
#pragma warning disable CA1401 // P/Invokes should not be visible
        internal delegate Int32 GetWFDescInfoDelegate([In] IntPtr pInterface, [Out] out IntPtr WFDescInfo);
#pragma warning restore CA1401 // P/Invokes should not be visible
        [EditorBrowsable(EditorBrowsableState.Never)]
        [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
#pragma warning disable CA1401 // P/Invokes should not be visible
        internal delegate Int32 GetWFProcInfoDelegate([In] IntPtr pInterface, [Out] out IntPtr WFProcInfo);
#pragma warning restore CA1401 // P/Invokes should not be visible
        [EditorBrowsable(EditorBrowsableState.Never)]
        [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
#pragma warning disable CA1401 // P/Invokes should not be visible
        internal delegate Int32 SetWFHOptionDelegate([In] IntPtr pInterface, [In] Int32 value);
#pragma warning restore CA1401 // P/Invokes should not be visible
        [EditorBrowsable(EditorBrowsableState.Never)]
        [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
#pragma warning disable CA1401 // P/Invokes should not be visible
        internal delegate Int32 GetWFHOptionDelegate([In] IntPtr pInterface, [Out] out Int32 Option);
#pragma warning restore CA1401 // P/Invokes should not be visible
        [EditorBrowsable(EditorBrowsableState.Never)]
        [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
#pragma warning disable CA1401 // P/Invokes should not be visible
        internal delegate Int32 SetTempParamDelegate([In] IntPtr pInterface, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef=typeof(NativeMarshalers.NativeBstrMarshaler))] String Name, [In] NativeMarshalers.Variant Value, [In] Int16 ForceUse);
#pragma warning restore CA1401 // P/Invokes should not be visible
        [EditorBrowsable(EditorBrowsableState.Never)]
        [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
#pragma warning disable CA1401 // P/Invokes should not be visible
        internal delegate Int32 GetTempParamDelegate([In] IntPtr pInterface, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef=typeof(NativeMarshalers.NativeBstrMarshaler))] String Name, [Out] out NativeMarshalers.Variant Value);
#pragma warning restore CA1401 // P/Invokes should not be visible
        [EditorBrowsable(EditorBrowsableState.Never)]
        [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
#pragma warning disable CA1401 // P/Invokes should not be visible
        internal delegate Int32 ClearTempParamsDelegate([In] IntPtr pInterface);
#pragma warning restore CA1401 // P/Invokes should not be visible
        [EditorBrowsable(EditorBrowsableState.Never)]
        [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
#pragma warning disable CA1401 // P/Invokes should not be visible
        internal delegate Int32 SetWFParamDelegate([In] IntPtr pInterface, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef=typeof(NativeMarshalers.NativeBstrMarshaler))] String Name, [In] NativeMarshalers.Variant Value);
#pragma warning restore CA1401 // P/Invokes should not be visible
        [EditorBrowsable(EditorBrowsableState.Never)]
        [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
#pragma warning disable CA1401 // P/Invokes should not be visible
        internal delegate Int32 GetWFParamDelegate([In] IntPtr pInterface, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef=typeof(NativeMarshalers.NativeBstrMarshaler))] String Name, [Out] out NativeMarshalers.Variant pValue);
#pragma warning restore CA1401 // P/Invokes should not be visible
        [EditorBrowsable(EditorBrowsableState.Never)]
        [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
#pragma warning disable CA1401 // P/Invokes should not be visible
        internal delegate Int32 CreateWFDelegate([In] IntPtr pInterface, [In] Int32 WFType, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef=typeof(NativeMarshalers.NativeBstrMarshaler))] String InLinkTypeIID, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef=typeof(NativeMarshalers.NativeBstrMarshaler))] String OutLinkTypeIID);
#pragma warning restore CA1401 // P/Invokes should not be visible
        [EditorBrowsable(EditorBrowsableState.Never)]
        [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
#pragma warning disable CA1401 // P/Invokes should not be visible
        internal delegate Int32 FinalizeWFDelegate([In] IntPtr pInterface, [In] Int16 ApplyTempParams, [Out] out IntPtr WFDescInfo);
#pragma warning restore CA1401 // P/Invokes should not be visible
        [EditorBrowsable(EditorBrowsableState.Never)]
        [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
#pragma warning disable CA1401 // P/Invokes should not be visible
        internal delegate Int32 LoadWFDelegate([In] IntPtr pInterface, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef=typeof(NativeMarshalers.NativeBstrMarshaler))] String FileName, [Out] out IntPtr WFDescInfo);
#pragma warning restore CA1401 // P/Invokes should not be visible
        [EditorBrowsable(EditorBrowsableState.Never)]
        [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
#pragma warning disable CA1401 // P/Invokes should not be visible
        internal delegate Int32 SaveWFDelegate([In] IntPtr pInterface, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef=typeof(NativeMarshalers.NativeBstrMarshaler))] String FileName);
#pragma warning restore CA1401 // P/Invokes should not be visible
        [EditorBrowsable(EditorBrowsableState.Never)]
        [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
#pragma warning disable CA1401 // P/Invokes should not be visible
        internal delegate Int32 StartWorkflowDelegate([In] IntPtr pInterface, [In] Int16 SyncMode, [In] WFPROCMODE procMode, [Out] out IntPtr WFProcInfo);
#pragma warning restore CA1401 // P/Invokes should not be visible
        [EditorBrowsable(EditorBrowsableState.Never)]
        [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
#pragma warning disable CA1401 // P/Invokes should not be visible
        internal delegate Int32 StopWorkflowDelegate([In] IntPtr pInterface);
#pragma warning restore CA1401 // P/Invokes should not be visible
        [EditorBrowsable(EditorBrowsableState.Never)]
        [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
#pragma warning disable CA1401 // P/Invokes should not be visible
        internal delegate Int32 PauseWorkflowDelegate([In] IntPtr pInterface, [In] Int16 SyncMode);
#pragma warning restore CA1401 // P/Invokes should not be visible
        [EditorBrowsable(EditorBrowsableState.Never)]
        [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
#pragma warning disable CA1401 // P/Invokes should not be visible
        internal delegate Int32 UIStepInterventionDelegate([In] IntPtr pInterface, [In] Int32 StepIndex, [In] UISTEP_IVMODE Mode);
#pragma warning restore CA1401 // P/Invokes should not be visible
        [EditorBrowsable(EditorBrowsableState.Never)]
        [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
#pragma warning disable CA1401 // P/Invokes should not be visible
        internal delegate Int32 AddPagesByStateDelegate([In] IntPtr pInterface, [In] Int32 PageStateFlagSet, [In] Int32 PageStateFlagNotSet);
#pragma warning restore CA1401 // P/Invokes should not be visible
        [EditorBrowsable(EditorBrowsableState.Never)]
        [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
#pragma warning disable CA1401 // P/Invokes should not be visible
        internal delegate Int32 AddPageByIndexDelegate([In] IntPtr pInterface, [In] Int32 PageIndex);
#pragma warning restore CA1401 // P/Invokes should not be visible
        [EditorBrowsable(EditorBrowsableState.Never)]
        [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
#pragma warning disable CA1401 // P/Invokes should not be visible
        internal delegate Int32 AddWFInputDelegate([In] IntPtr pInterface, [In] NativeMarshalers.Variant InputObj, [In] NativeMarshalers.Variant ImgPageList);
#pragma warning restore CA1401 // P/Invokes should not be visible
        [EditorBrowsable(EditorBrowsableState.Never)]
        [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
#pragma warning disable CA1401 // P/Invokes should not be visible
        internal delegate Int32 AddWFOutputDelegate([In] IntPtr pInterface, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef=typeof(NativeMarshalers.NativeBstrMarshaler))] String FileName, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef=typeof(NativeMarshalers.NativeBstrMarshaler))] String ConverterName);
#pragma warning restore CA1401 // P/Invokes should not be visible
        [EditorBrowsable(EditorBrowsableState.Never)]
        [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
#pragma warning disable CA1401 // P/Invokes should not be visible
        internal delegate Int32 QueryStepSupportDelegate([In] IntPtr pInterface, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef=typeof(NativeMarshalers.NativeBstrMarshaler))] String clsid, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef=typeof(NativeMarshalers.NativeBstrMarshaler))] String IID, [Out] out Int16 Supported);
#pragma warning restore CA1401 // P/Invokes should not be visible
        [EditorBrowsable(EditorBrowsableState.Never)]
        [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
#pragma warning disable CA1401 // P/Invokes should not be visible
        internal delegate Int32 RemoveAllWFObjectsDelegate([In] IntPtr pInterface);
#pragma warning restore CA1401 // P/Invokes should not be visible
        [EditorBrowsable(EditorBrowsableState.Never)]
        [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
#pragma warning disable CA1401 // P/Invokes should not be visible
        internal delegate Int32 GetWFProgressDelegate([In] IntPtr pInterface, [Out] out IntPtr WFProgress);
#pragma warning restore CA1401 // P/Invokes should not be visible
        [EditorBrowsable(EditorBrowsableState.Never)]
        [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
#pragma warning disable CA1401 // P/Invokes should not be visible
        internal delegate Int32 SetWindowHandleDelegate([In] IntPtr pInterface, [In] IntPtr value);
#pragma warning restore CA1401 // P/Invokes should not be visible
        [EditorBrowsable(EditorBrowsableState.Never)]
        [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
#pragma warning disable CA1401 // P/Invokes should not be visible
        internal delegate Int32 GetWindowHandleDelegate([In] IntPtr pInterface, [Out] out IntPtr Handle);
#pragma warning restore CA1401 // P/Invokes should not be visible
        [EditorBrowsable(EditorBrowsableState.Never)]
        [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
#pragma warning disable CA1401 // P/Invokes should not be visible
        internal delegate Int32 CreateNewWFDelegate([In] IntPtr pInterface, [Out] out IntPtr WFDescInfo);
#pragma warning restore CA1401 // P/Invokes should not be visible
        [EditorBrowsable(EditorBrowsableState.Never)]
        [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
#pragma warning disable CA1401 // P/Invokes should not be visible
        internal delegate Int32 Get_NewEnumDelegate([In] IntPtr pInterface, [Out] out IntPtr pEnum);
#pragma warning restore CA1401 // P/Invokes should not be visible

        /// <summary>
        /// Native-callable event sink. Each method matches one event slot, turns the raw pointers
        /// into wrappers and passes the call on to every subscriber of its parent WFHandler.
        /// </summary>
        [Guid("82B59C18-B198-4A4E-960D-978EE3D6DA25")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal class IWFHandlerEvents : Callback
        {
            /// <summary>
            /// Sink signatures use StdCall and return an HRESULT as Int32 to match the native
            /// callback layout. The first argument is the sink's own interface pointer, which the
            /// handlers never receive.
            /// </summary>
            [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
            internal delegate Int32 WorkflowBeginDelegate([In] IntPtr pInterface, [In] IntPtr Handler);
            [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
            internal delegate Int32 WorkflowEndDelegate([In] IntPtr pInterface, [In] IntPtr Handler);
            [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
            internal delegate Int32 WorkflowInfoDelegate([In] IntPtr pInterface, [In] IntPtr Handler, [In] WFSEVERITY Severity, [In] IntPtr Info);
            [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
            internal delegate Int32 EnterInteractiveModeDelegate([In] IntPtr pInterface, [In] IntPtr Handler, [In] Int32 StepIndex);
            [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
            internal delegate Int32 LeaveInteractiveModeDelegate([In] IntPtr pInterface, [In] IntPtr Handler, [In] Int32 StepIndex);
            [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
            internal delegate Int32 NewWorkflowObjectDelegate([In] IntPtr pInterface, [In] IntPtr Handler, [In] IntPtr Object, [In] Int32 StepIndex);
            [UnmanagedFunctionPointerAttribute(CallingConvention.StdCall)]
            internal delegate Int32 WorkflowStateChangedDelegate([In] IntPtr pInterface, [In] IntPtr Handler, [In] WFEXEC_STATE State);

            internal WorkflowBeginDelegate pWorkflowBegin;
            internal WorkflowEndDelegate pWorkflowEnd;
            internal WorkflowInfoDelegate pWorkflowInfo;
            internal EnterInteractiveModeDelegate pEnterInteractiveMode;
            internal LeaveInteractiveModeDelegate pLeaveInteractiveMode;
            internal NewWorkflowObjectDelegate pNewWorkflowObject;
            internal WorkflowStateChangedDelegate pWorkflowStateChanged;
			/// <summary>
			/// Weak, so the native event source holding this sink does not keep the WFHandler
			/// alive. Once the handler is gone, callbacks find no target and simply return.
			/// </summary>
			internal System.WeakReference<WFHandler> pParent;

            internal Int32 WorkflowBegin([In] IntPtr pInterface, [In] IntPtr Handler)
            {
				// TryGetTarget leaves lParent null when the parent is gone; the callback then does
				// no work and still reports success.
				WFHandler lParent = null; pParent.TryGetTarget(out lParent);
				// An event with no subscribers is acknowledged without any work.
				if (lParent != null && lParent.pWorkflowBegin != null)
				{
	                // Each subscriber is called on its own, so one throwing handler neither stops
	                // the rest nor lets a managed exception cross back into native code.
	                // Exceptions are swallowed with no trace.
	                foreach(WFHandler.WorkflowBeginHandler d in lParent.pWorkflowBegin.GetInvocationList())
					{
						if (d != null)
						{
							// A new wrapper is built around the incoming pointer on every call.
							// The subscriber therefore receives a different WFHandler instance
							// from the one it subscribed on, with its own sink and none of the
							// subscriber's handlers. A zero native pointer reaches the handler as
							// null.
							try { d(Handler == IntPtr.Zero ? (WFHandler)null : new WFHandler(Handler, true)); } catch {}
						}
					}
				}
				// Always S_OK, whatever the handlers did; nothing the application does in a
				// handler changes the result reported back to the workflow.
				return 0;
            }
            internal Int32 WorkflowEnd([In] IntPtr pInterface, [In] IntPtr Handler)
            {
				WFHandler lParent = null; pParent.TryGetTarget(out lParent);
				if (lParent != null && lParent.pWorkflowEnd != null)
				{
	                foreach(WFHandler.WorkflowEndHandler d in lParent.pWorkflowEnd.GetInvocationList())
					{
						if (d != null)
						{
							try { d(Handler == IntPtr.Zero ? (WFHandler)null : new WFHandler(Handler, true)); } catch {}
						}
					}
				}
				return 0;
            }
            internal Int32 WorkflowInfo([In] IntPtr pInterface, [In] IntPtr Handler, [In] WFSEVERITY Severity, [In] IntPtr Info)
            {
				WFHandler lParent = null; pParent.TryGetTarget(out lParent);
				if (lParent != null && lParent.pWorkflowInfo != null)
				{
	                foreach(WFHandler.WorkflowInfoHandler d in lParent.pWorkflowInfo.GetInvocationList())
					{
						if (d != null)
						{
							// Info is wrapped with AddRef, like Handler, because it is also an
							// in-parameter the sink does not own. A zero pointer gives a null
							// WFInfoTag.
							try { d(Handler == IntPtr.Zero ? (WFHandler)null : new WFHandler(Handler, true), Severity, Info == IntPtr.Zero ? (WFInfoTag)null : new WFInfoTag(Info, true)); } catch {}
						}
					}
				}
				return 0;
            }
            internal Int32 EnterInteractiveMode([In] IntPtr pInterface, [In] IntPtr Handler, [In] Int32 StepIndex)
            {
				WFHandler lParent = null; pParent.TryGetTarget(out lParent);
				if (lParent != null && lParent.pEnterInteractiveMode != null)
				{
	                foreach(WFHandler.EnterInteractiveModeHandler d in lParent.pEnterInteractiveMode.GetInvocationList())
					{
						if (d != null)
						{
							try { d(Handler == IntPtr.Zero ? (WFHandler)null : new WFHandler(Handler, true), StepIndex); } catch {}
						}
					}
				}
				return 0;
            }
            internal Int32 LeaveInteractiveMode([In] IntPtr pInterface, [In] IntPtr Handler, [In] Int32 StepIndex)
            {
				WFHandler lParent = null; pParent.TryGetTarget(out lParent);
				if (lParent != null && lParent.pLeaveInteractiveMode != null)
				{
	                foreach(WFHandler.LeaveInteractiveModeHandler d in lParent.pLeaveInteractiveMode.GetInvocationList())
					{
						if (d != null)
						{
							try { d(Handler == IntPtr.Zero ? (WFHandler)null : new WFHandler(Handler, true), StepIndex); } catch {}
						}
					}
				}
				return 0;
            }
            internal Int32 NewWorkflowObject([In] IntPtr pInterface, [In] IntPtr Handler, [In] IntPtr Object, [In] Int32 StepIndex)
            {
				WFHandler lParent = null; pParent.TryGetTarget(out lParent);
				if (lParent != null && lParent.pNewWorkflowObject != null)
				{
	                foreach(WFHandler.NewWorkflowObjectHandler d in lParent.pNewWorkflowObject.GetInvocationList())
					{
						if (d != null)
						{
							// Object is wrapped with AddRef for the same in-parameter reason. A
							// zero pointer gives a null WFObject, and StepIndex is passed through
							// unchanged.
							try { d(Handler == IntPtr.Zero ? (WFHandler)null : new WFHandler(Handler, true), Object == IntPtr.Zero ? (WFObject)null : new WFObject(Object, true), StepIndex); } catch {}
						}
					}
				}
				// The managed delegate returns void, so no exit code from the application can be
				// handed back from this event; 0 is always reported.
				return 0;
            }
            internal Int32 WorkflowStateChanged([In] IntPtr pInterface, [In] IntPtr Handler, [In] WFEXEC_STATE State)
            {
				WFHandler lParent = null; pParent.TryGetTarget(out lParent);
				if (lParent != null && lParent.pWorkflowStateChanged != null)
				{
	                foreach(WFHandler.WorkflowStateChangedHandler d in lParent.pWorkflowStateChanged.GetInvocationList())
					{
						if (d != null)
						{
							try { d(Handler == IntPtr.Zero ? (WFHandler)null : new WFHandler(Handler, true), State); } catch {}
						}
					}
				}
				return 0;
            }

			[System.Security.SecuritySafeCritical]
            internal IWFHandlerEvents(WFHandler parent)
            {
				// trackResurrection is false: once the WFHandler is finalized the reference no
				// longer yields it, so callbacks from then on see no parent.
				pParent = new System.WeakReference<WFHandler>(parent, false);
            }
			[System.Security.SecuritySafeCritical]
            internal override void CreateInterface()
            {
                // Built locally and filled slot by slot below, each function pointer taken from a
                // delegate stored in a field first.
                VTABLE lVtable = new VTABLE();
				// Each delegate is stored in a field for as long as the sink lives.
				// GetFunctionPointerForDelegate does not keep the delegate alive, and if it were
				// collected, native code would be left calling a dead thunk.
				pWorkflowBegin = new WorkflowBeginDelegate(WorkflowBegin);
				lVtable.pWorkflowBegin = Marshal.GetFunctionPointerForDelegate(pWorkflowBegin);
				pWorkflowEnd = new WorkflowEndDelegate(WorkflowEnd);
				lVtable.pWorkflowEnd = Marshal.GetFunctionPointerForDelegate(pWorkflowEnd);
				pWorkflowInfo = new WorkflowInfoDelegate(WorkflowInfo);
				lVtable.pWorkflowInfo = Marshal.GetFunctionPointerForDelegate(pWorkflowInfo);
				pEnterInteractiveMode = new EnterInteractiveModeDelegate(EnterInteractiveMode);
				lVtable.pEnterInteractiveMode = Marshal.GetFunctionPointerForDelegate(pEnterInteractiveMode);
				pLeaveInteractiveMode = new LeaveInteractiveModeDelegate(LeaveInteractiveMode);
				lVtable.pLeaveInteractiveMode = Marshal.GetFunctionPointerForDelegate(pLeaveInteractiveMode);
				pNewWorkflowObject = new NewWorkflowObjectDelegate(NewWorkflowObject);
				lVtable.pNewWorkflowObject = Marshal.GetFunctionPointerForDelegate(pNewWorkflowObject);
				pWorkflowStateChanged = new WorkflowStateChangedDelegate(WorkflowStateChanged);
				lVtable.pWorkflowStateChanged = Marshal.GetFunctionPointerForDelegate(pWorkflowStateChanged);
                // lVtable is fully filled before the hand-off. Being a struct, it is copied into
                // the call, so later changes to the local would not reach the native side.
                CreateInterface<VTABLE>(lVtable);
            }

            // WFHandlerEvents
            [StructLayout(LayoutKind.Sequential)]
            internal struct VTABLE : Callback.IVTable
            {
                /// <summary>
                /// Sequential layout makes the field order the native slot order: the three
                /// IUnknown entries first, then the events in the order of the sink interface.
                /// Reordering, adding or removing a field sends every later event to the wrong
                /// handler.
                /// </summary>
                public IntPtr pQueryInterface;
                public IntPtr pAddRef;
                public IntPtr pRelease;
#pragma warning disable CA1720 // Identifier contains type name
                public IntPtr pWorkflowBegin;
                public IntPtr pWorkflowEnd;
                public IntPtr pWorkflowInfo;
                public IntPtr pEnterInteractiveMode;
                public IntPtr pLeaveInteractiveMode;
                public IntPtr pNewWorkflowObject;
                public IntPtr pWorkflowStateChanged;
#pragma warning restore CA1720 // Identifier contains type name

                /// <summary>
                /// These setters let the generic Callback code fill the IUnknown slots without
                /// knowing the rest of this struct's layout.
                /// </summary>
                public void SetQueryInterface(IntPtr ptr) { pQueryInterface = ptr; }
                public void SetAddRef(IntPtr ptr) { pAddRef = ptr; }
                public void SetRelease(IntPtr ptr) { pRelease = ptr; }
            }
        }


        public event WorkflowBeginHandler OnWorkflowBegin
        {
            // The delegate is combined before Advise, so an event arriving right after the
            // connection is made already finds the new handler. Advise runs on every add, not only
            // the first.
            add { pWorkflowBegin += value; pIWFHandlerEvents.Advise(this); }
            // Unadvise runs on every remove, even while other handlers for this or other events
            // remain. It is reached even when the removed handler was never added.
            remove { pWorkflowBegin -= value; pIWFHandlerEvents.Unadvise(this); }
        }
        public event WorkflowEndHandler OnWorkflowEnd
        {
            add { pWorkflowEnd += value; pIWFHandlerEvents.Advise(this); }
            remove { pWorkflowEnd -= value; pIWFHandlerEvents.Unadvise(this); }
        }
        public event WorkflowInfoHandler OnWorkflowInfo
        {
            add { pWorkflowInfo += value; pIWFHandlerEvents.Advise(this); }
            remove { pWorkflowInfo -= value; pIWFHandlerEvents.Unadvise(this); }
        }
        public event EnterInteractiveModeHandler OnEnterInteractiveMode
        {
            add { pEnterInteractiveMode += value; pIWFHandlerEvents.Advise(this); }
            remove { pEnterInteractiveMode -= value; pIWFHandlerEvents.Unadvise(this); }
        }
        public event LeaveInteractiveModeHandler OnLeaveInteractiveMode
        {
            add { pLeaveInteractiveMode += value; pIWFHandlerEvents.Advise(this); }
            remove { pLeaveInteractiveMode -= value; pIWFHandlerEvents.Unadvise(this); }
        }
        public event NewWorkflowObjectHandler OnNewWorkflowObject
        {
            add { pNewWorkflowObject += value; pIWFHandlerEvents.Advise(this); }
            remove { pNewWorkflowObject -= value; pIWFHandlerEvents.Unadvise(this); }
        }
        public event WorkflowStateChangedHandler OnWorkflowStateChanged
        {
            add { pWorkflowStateChanged += value; pIWFHandlerEvents.Advise(this); }
            remove { pWorkflowStateChanged -= value; pIWFHandlerEvents.Unadvise(this); }
        }
		[System.Security.SecuritySafeCritical]
        public override void Dispose()
        {
            // Detaches the sink before base.Dispose, while this wrapper still holds its interface
            // pointer. Setting the field to null makes a second Dispose, and the finalizer, skip
            // this step.
            if (pIWFHandlerEvents != null) { pIWFHandlerEvents.UnadviseAll(this); pIWFHandlerEvents = null; }
            base.Dispose();
        }
		[System.Security.SecuritySafeCritical]
        ~WFHandler()
        {
            // Same detach as Dispose, for when Dispose was never called. It runs only while the
            // field is still set, so it never repeats a detach Dispose already did.
            if (pIWFHandlerEvents != null) { pIWFHandlerEvents.UnadviseAll(this); pIWFHandlerEvents = null; }
        }

    }
}
