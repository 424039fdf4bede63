/*
 * Wraps a native interface pointer that reports workflow processing status: whether a page or step
 * is busy, which step a page is in, whether a UI step is active, the overall execution state, and
 * the index a new document page would get. The constructor reads the interface's function table
 * into delegates once, and every public member then calls one delegate with the stored pointer.
 * Each call passes a failing HRESULT to Marshal.ThrowExceptionForHR, which throws, before any out
 * value is used. Short flags become bool by comparing with -1, so only -1 counts as true.
 */
using Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;

namespace Galtarix.OmniPageCSDK.IproPlus
{
	public class WFProcInfo : CoClass
	{
#region Delegates
		/// <summary>
		/// Each delegate mirrors one native method: the first argument is the interface pointer
		/// itself, and the int result is an HRESULT that the wrappers check.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int PageBusyByIDDelegate(
			[In] IntPtr pInterface,
			[In] int UniqueID,
			out short Busy
		);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int PageBusyDelegate(
			[In] IntPtr pInterface,
			[In] int PageIndex,
			out short Busy
		);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int PageProcTypeByIDDelegate(
			[In] IntPtr pInterface,
			[In] int UniqueID,
			out Variant StepType,
			out int StepIndex
		);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int PageProcTypeDelegate(
			[In] IntPtr pInterface,
			[In] int PageIndex,
			out Variant StepType,
			out int StepIndex
		);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int QueryNewDocPageDelegate(
			[In] IntPtr pInterface,
			[In] int Position,
			out int Index
		);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int ActiveUIStepDelegate(
			[In] IntPtr pInterface,
			[In] int StepIndex,
			out short Active
		);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetWFExecStateDelegate(
			[In] IntPtr pInterface,
			out WFEXEC_STATE Stare
		);

		/// <summary>
		/// Both strings are converted by the custom marshaler named in the attribute rather than by
		/// default string marshaling.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int IsWFStepBusyExDelegate(
			[In] IntPtr pInterface,
			[In, MarshalAs (UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42" )] string clsid,
			[In, MarshalAs (UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42" )] string IID,
			[In] WFSTEP_TYPE StepType,
			out short Busy
		);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int WFStepBusyDelegate(
			[In] IntPtr pInterface,
			[In] int StepIndex,
			out short Busy
		);

		/// <summary>
		/// These fields stay null until the constructor fills them, so no wrapper method works on
		/// an instance whose table was not read.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal PageBusyDelegate pPageBusy = null;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal WFStepBusyDelegate pWFStepBusy = null;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal PageProcTypeDelegate pPageProcType = null;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal ActiveUIStepDelegate pActiveUIStep = null;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetWFExecStateDelegate pGetWFExecState = null;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal IsWFStepBusyExDelegate pIsWFStepBusyEx = null;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal QueryNewDocPageDelegate pQueryNewDocPage = null;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal PageBusyByIDDelegate pPageBusyByID = null;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal PageProcTypeByIDDelegate pPageProcTypeByID = null;
#endregion

#region Custom Constructors
		[SecuritySafeCritical]
		internal WFProcInfo(IntPtr ptrinterface, Boolean addref)
		{
			pInterface = ptrinterface;
			// ptr is a cursor that each ReadFunction advances by one slot. The reads below must
			// follow the native slot order, not the order the fields are declared in: PageBusyByID
			// is declared first but read eighth. Swapping two reads would make a delegate call the
			// wrong native function.
			IntPtr ptr = vtable.Initialize(pInterface, false);
			this.pPageBusy = vtable.ReadFunction<PageBusyDelegate>(ref ptr);
			this.pWFStepBusy = vtable.ReadFunction<WFStepBusyDelegate>(ref ptr);
			this.pPageProcType = vtable.ReadFunction<PageProcTypeDelegate>(ref ptr);
			this.pActiveUIStep = vtable.ReadFunction<ActiveUIStepDelegate>(ref ptr);
			this.pGetWFExecState = vtable.ReadFunction<GetWFExecStateDelegate>(ref ptr);
			this.pIsWFStepBusyEx = vtable.ReadFunction<IsWFStepBusyExDelegate>(ref ptr);
			this.pQueryNewDocPage = vtable.ReadFunction<QueryNewDocPageDelegate>(ref ptr);
			this.pPageBusyByID = vtable.ReadFunction<PageBusyByIDDelegate>(ref ptr);
			this.pPageProcTypeByID = vtable.ReadFunction<PageProcTypeByIDDelegate>(ref ptr);
			// With addref true the wrapper takes an extra reference on the interface. With false
			// it uses the pointer's existing reference.
			if (addref) vtable.pAddRef(pInterface);
		}
#endregion

#region Custom Methods
		[SecuritySafeCritical]
		public Boolean PageBusy(int PageIndex)
		{
			short ret__;

			Marshal.ThrowExceptionForHR(pPageBusy(pInterface, PageIndex, out ret__));
			// Only -1, the all-bits-set true flag, maps to true. A native value of 1 or 0 gives
			// false, so a nonstandard true value reads as not busy.
			if (ret__ != -1) return false;

			return true;
		}

		[SecuritySafeCritical]
		public Boolean WFStepBusy(int StepIndex)
		{
			short ret__;

			Marshal.ThrowExceptionForHR(pWFStepBusy(pInterface, StepIndex, out ret__));
			if (ret__ != -1) return false;

			return true;
		}

		[SecuritySafeCritical]
		public int PageProcType(
			int PageIndex,
			out Object StepType
		)
		{
			// The Variant is filled natively, and StepIndex is the method's return value.
			Variant _StepType__;
			int StepIndex;

			Marshal.ThrowExceptionForHR(pPageProcType(pInterface, PageIndex, out _StepType__, out StepIndex));

			// ToObject must run before Clear, because Clear releases what the Variant holds. After
			// Clear only the managed copy in StepType remains.
			StepType = _StepType__.ToObject();
			_StepType__.Clear();

			return StepIndex;
		}

		[SecuritySafeCritical]
		public Boolean ActiveUIStep(int StepIndex)
		{
			short ret__;

			Marshal.ThrowExceptionForHR(pActiveUIStep(pInterface, StepIndex, out ret__));
			// Same -1 rule as PageBusy: an active step is reported only when the native side
			// writes -1.
			if (ret__ != -1) return false;

			return true;
		}

		[SecuritySafeCritical]
		public Boolean IsWFStepBusyEx(
			String clsid,
			String IID,
			WFSTEP_TYPE StepType
		)
		{
			short ret__;

			// clsid and IID are passed as given, and their contents are checked only by the native
			// method.
			Marshal.ThrowExceptionForHR(pIsWFStepBusyEx(pInterface, clsid, IID, StepType, out ret__));
			if (ret__ != -1) return false;

			return true;
		}

		[SecuritySafeCritical]
		public int QueryNewDocPage(int Position)
		{
			int ret__;

			// The index is returned unchanged. Any range check on Position or on the result
			// happens natively, and only a failing HRESULT stops it here.
			Marshal.ThrowExceptionForHR(pQueryNewDocPage(pInterface, Position, out ret__));

			return ret__;
		}

		[SecuritySafeCritical]
		public Boolean PageBusyByID(int UniqueID)
		{
			short ret__;

			Marshal.ThrowExceptionForHR(pPageBusyByID(pInterface, UniqueID, out ret__));
			if (ret__ != -1) return false;

			return true;
		}

		[SecuritySafeCritical]
		public int PageProcTypeByID(
			int UniqueID,
			out Object StepType
		)
		{
			Variant _StepType__;
			int StepIndex;

			// Same flow as PageProcType, but the page is looked up by its unique ID instead of its
			// position.
			Marshal.ThrowExceptionForHR(pPageProcTypeByID(pInterface, UniqueID, out _StepType__, out StepIndex));

			StepType = _StepType__.ToObject();
			_StepType__.Clear();

			return StepIndex;
		}

		public WFEXEC_STATE WFExecState
		{
			[SecuritySafeCritical]
			get
			{
				WFEXEC_STATE Stare__;

				// Each read of the property makes a fresh native call, so consecutive reads can
				// return different states while the workflow runs.
				Marshal.ThrowExceptionForHR(pGetWFExecState(pInterface, out Stare__));

				return Stare__;
			}
		}
#endregion

#region IUnknown
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal override VTable VTable { get { return vtable; } }
		/// <summary>
		/// Each wrapper owns its own table object, which the constructor initializes and the VTable
		/// override exposes.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal VTable vtable = new VTable();
#endregion
	}
} /* namespace */
