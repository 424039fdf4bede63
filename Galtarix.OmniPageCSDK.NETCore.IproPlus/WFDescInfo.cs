/*
 * Wraps a native interface pointer that describes a workflow, and exposes its methods as ordinary
 * managed calls and properties. The constructor fills one delegate field per native method by
 * reading the interface's function table in a fixed order, and every public member then calls its
 * delegate with the stored pInterface as the first argument. Each call's integer result goes to
 * Marshal.ThrowExceptionForHR, so a failure code becomes a managed exception and no out value is
 * returned. Native 16-bit flags are turned into bool, variants into objects, and returned
 * interface pointers into wrapper objects such as WFSteps or WFStep. Nothing is cached, so each
 * property read makes a fresh native call.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Security;
using Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers;

namespace Galtarix.OmniPageCSDK.IproPlus
{
    /// <summary>
    /// Relies on CoClass for pInterface and for the VTable property, which is overridden here to
    /// return this class's own table.
    /// </summary>
    public class WFDescInfo : CoClass
    {
        /// <summary>
        /// Every delegate in this class takes the raw interface pointer as its first argument,
        /// because the native method expects its object as an explicit first parameter. The int it
        /// returns is a status code, which callers pass to ThrowExceptionForHR.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int AddWFObjectDelegate([In]IntPtr pInterface, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] string ObjectCLSID, out IntPtr Object);
        /// <summary>
        /// Set once in the constructor from the function table; it stays null if the constructor
        /// was never run for this instance.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal WFDescInfo.AddWFObjectDelegate pAddWFObject;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int AddWFStepDelegate([In]IntPtr pInterface, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] string StepCLSID, out IntPtr Step);
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal WFDescInfo.AddWFStepDelegate pAddWFStep;

        /// <summary>
        /// The out array is built by the safe-array custom marshaler, so the managed caller
        /// receives a string[] rather than a native array handle.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetAvailableWFStepCLSIDsDelegate([In]IntPtr pInterface, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeSafeArrayMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] out string[] CLSIDs);
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal WFDescInfo.GetAvailableWFStepCLSIDsDelegate pGetAvailableWFStepCLSIDs;

        /// <summary>
        /// The flag comes back as a short, not a bool; BarcodeCompatible treats only -1 as true.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetBarcodeCompatibleDelegate([In]IntPtr pInterface, out short Compatible);
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal WFDescInfo.GetBarcodeCompatibleDelegate pGetBarcodeCompatible;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetFileNameDelegate([In]IntPtr pInterface, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] out string FileName);
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal WFDescInfo.GetFileNameDelegate pGetFileName;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetFriendlyNameDelegate([In]IntPtr pInterface, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] out string Name);
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal WFDescInfo.GetFriendlyNameDelegate pGetFriendlyName;

        /// <summary>
        /// Returns the value as a Variant struct, which GetMetaData converts and then clears.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetMetaDataDelegate([In]IntPtr pInterface, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] string Name, out Variant Value);
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal WFDescInfo.GetMetaDataDelegate pGetMetaData;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetOriginDelegate([In]IntPtr pInterface, out WFORIGIN Origin);
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal WFDescInfo.GetOriginDelegate pGetOrigin;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetStepCountDelegate([In]IntPtr pInterface, out int Count);
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal WFDescInfo.GetStepCountDelegate pGetStepCount;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetWFInfoTagsDelegate([In]IntPtr pInterface, out IntPtr InfoTags);
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal WFDescInfo.GetWFInfoTagsDelegate pGetWFInfoTags;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetWFObjectsDelegate([In]IntPtr pInterface, out IntPtr Objects);
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal WFDescInfo.GetWFObjectsDelegate pGetWFObjects;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetWFStepsDelegate([In]IntPtr pInterface, out IntPtr Steps);
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal WFDescInfo.GetWFStepsDelegate pGetWFSteps;

        /// <summary>
        /// Its slot is read last in the constructor, so it must stay the final native method in the
        /// table.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int Get_NewEnumDelegate([In]IntPtr pInterface, out IntPtr pEnum);
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal WFDescInfo.Get_NewEnumDelegate pGet_NewEnum;

        /// <summary>
        /// Exposes the per-instance table so that code in CoClass can work on this object's table,
        /// for example to reach the AddRef slot.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal override VTable VTable
        {
            get
            {
                return this.vtable;
            }
        }

        /// <summary>
        /// One table per instance. It is filled in the constructor from the object's own interface
        /// pointer.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal VTable vtable = new VTable();

        /// <summary>
        /// The addref flag controls whether this wrapper takes an extra reference. The methods
        /// below pass false for pointers they receive from out parameters, so they add no reference
        /// of their own to those pointers.
        /// </summary>
        [SecuritySafeCritical]
        internal WFDescInfo(IntPtr ptrinterface, bool addref)
        {
            this.pInterface = ptrinterface;
            // Initialize returns the position where this interface's own methods begin. Each
            // ReadFunction call below reads one slot at ptr and moves ptr forward.
            IntPtr ptr = this.vtable.Initialize(this.pInterface, false);
            // The order of these assignments must match the native table's slot order exactly.
            // Swapping two lines would bind each delegate to the other method's address, and the
            // calls would then fail or pass the wrong argument types. The order of the field
            // declarations in the class does not matter.
            this.pGetFriendlyName = this.vtable.ReadFunction<WFDescInfo.GetFriendlyNameDelegate>(ref ptr);
            this.pSetFriendlyName = this.vtable.ReadFunction<WFDescInfo.SetFriendlyNameDelegate>(ref ptr);
            this.pGetFileName = this.vtable.ReadFunction<WFDescInfo.GetFileNameDelegate>(ref ptr);
            this.pGetOrigin = this.vtable.ReadFunction<WFDescInfo.GetOriginDelegate>(ref ptr);
            this.pGetStepCount = this.vtable.ReadFunction<WFDescInfo.GetStepCountDelegate>(ref ptr);
            this.pPageInWF = this.vtable.ReadFunction<WFDescInfo.PageInWFDelegate>(ref ptr);
            this.pGetBarcodeCompatible = this.vtable.ReadFunction<WFDescInfo.GetBarcodeCompatibleDelegate>(ref ptr);
            this.pSetMetaData = this.vtable.ReadFunction<WFDescInfo.SetMetaDataDelegate>(ref ptr);
            this.pGetMetaData = this.vtable.ReadFunction<WFDescInfo.GetMetaDataDelegate>(ref ptr);
            this.pQueryWFParam = this.vtable.ReadFunction<WFDescInfo.QueryWFParamDelegate>(ref ptr);
            this.pQueryStepInfo = this.vtable.ReadFunction<WFDescInfo.QueryStepInfoDelegate>(ref ptr);
            this.pPrintBarcode = this.vtable.ReadFunction<WFDescInfo.PrintBarcodeDelegate>(ref ptr);
            this.pSaveBarcode = this.vtable.ReadFunction<WFDescInfo.SaveBarcodeDelegate>(ref ptr);
            this.pQueryInfoTagsSeverity = this.vtable.ReadFunction<WFDescInfo.QueryInfoTagsSeverityDelegate>(ref ptr);
            this.pPageInWFByID = this.vtable.ReadFunction<WFDescInfo.PageInWFByIDDelegate>(ref ptr);
            this.pGetWFSteps = this.vtable.ReadFunction<WFDescInfo.GetWFStepsDelegate>(ref ptr);
            this.pGetWFObjects = this.vtable.ReadFunction<WFDescInfo.GetWFObjectsDelegate>(ref ptr);
            this.pGetWFInfoTags = this.vtable.ReadFunction<WFDescInfo.GetWFInfoTagsDelegate>(ref ptr);
            this.pGetAvailableWFStepCLSIDs = this.vtable.ReadFunction<WFDescInfo.GetAvailableWFStepCLSIDsDelegate>(ref ptr);
            this.pAddWFStep = this.vtable.ReadFunction<WFDescInfo.AddWFStepDelegate>(ref ptr);
            this.pAddWFObject = this.vtable.ReadFunction<WFDescInfo.AddWFObjectDelegate>(ref ptr);
            this.pSave = this.vtable.ReadFunction<WFDescInfo.SaveDelegate>(ref ptr);
            this.pGet_NewEnum = this.vtable.ReadFunction<WFDescInfo.Get_NewEnumDelegate>(ref ptr);

            // All function slots are read before AddRef is called, so the pointer is kept alive
            // only once the wrapper has been fully built.
            if (addref)
            {
                this.vtable.pAddRef(this.pInterface);
            }
        }

        /// <summary>
        /// Asks whether the page at PageIndex belongs to this workflow. An error status is thrown
        /// as an exception, not returned as false.
        /// </summary>
        [SecuritySafeCritical]
        public bool PageInWF(int PageIndex)
        {
            short InWF;
            Marshal.ThrowExceptionForHR(this.pPageInWF(this.pInterface, PageIndex, out InWF));

            // Only -1 counts as true. A native value of 1 gives false, and so does 0.
            return InWF == -1;
        }

        /// <summary>
        /// Converts Value to a Variant, sends it to the native side, and then clears the local
        /// variant.
        /// </summary>
        [SecuritySafeCritical]
        public void SetMetaData(string Name, object Value)
        {
            Variant value = Variant.ToVariant(Value);
            Marshal.ThrowExceptionForHR(this.pSetMetaData(this.pInterface, Name, value));
            // Runs only after ThrowExceptionForHR has returned, which means the native call
            // reported success.
            value.Clear();
        }

        /// <summary>
        /// Returns the metadata stored under Name as a managed object, whatever type the variant
        /// holds.
        /// </summary>
        [SecuritySafeCritical]
        public object GetMetaData(string Name)
        {
            Variant Value;
            Marshal.ThrowExceptionForHR(this.pGetMetaData(this.pInterface, Name, out Value));
            // The conversion comes before Clear; swapping the two lines would convert a variant
            // that had already been cleared.
            object MetaDataValue = Value.ToObject();
            Value.Clear();

            return MetaDataValue;
        }

        /// <summary>
        /// Works the same way as GetMetaData, but through the QueryWFParam slot: the variant is
        /// read and converted, then cleared.
        /// </summary>
        [SecuritySafeCritical]
        public object QueryWFParam(string Name)
        {
            Variant Value;
            Marshal.ThrowExceptionForHR(this.pQueryWFParam(this.pInterface, Name, out Value));
            object Param = Value.ToObject();
            Value.Clear();

            return Param;
        }

        /// <summary>
        /// Returns the step type for StepIndex and fills two out values in the same native call.
        /// StepIID is written by the native call through the string custom marshaler.
        /// </summary>
        [SecuritySafeCritical]
        public WFSTEP_TYPE QueryStepInfo(int StepIndex, out bool UserInteractive, out string StepIID)
        {
            short uiInteractive;
            WFSTEP_TYPE step;
            Marshal.ThrowExceptionForHR(this.pQueryStepInfo(this.pInterface, StepIndex, out uiInteractive, out StepIID, out step));
            // The flag is converted with the same rule as the other flags here: -1 becomes true
            // and any other value becomes false.
            UserInteractive = uiInteractive == -1;
            return step;
        }

        [SecuritySafeCritical]
        public void PrintBarcode()
        {
            Marshal.ThrowExceptionForHR(this.pPrintBarcode(this.pInterface));
        }

        /// <summary>
        /// The string goes in and comes back out through the custom marshaler, so the caller's
        /// variable holds whatever file name the native side writes back.
        /// </summary>
        [SecuritySafeCritical]
        public void SaveBarcode(ref string FileName)
        {
            Marshal.ThrowExceptionForHR(this.pSaveBarcode(this.pInterface, ref FileName));
        }

        /// <summary>
        /// A thin pass-through: the native call writes the severity enum straight into the caller's
        /// out parameter.
        /// </summary>
        [SecuritySafeCritical]
        public void QueryInfoTagsSeverity(out WFSEVERITY WFISeverity)
        {
            Marshal.ThrowExceptionForHR(this.pQueryInfoTagsSeverity(this.pInterface, out WFISeverity));
        }

        /// <summary>
        /// Same test as PageInWF, but the page is chosen by its unique ID instead of its index.
        /// </summary>
        [SecuritySafeCritical]
        public bool PageInWFByID(int UniqueID)
        {
            short InWF;
            Marshal.ThrowExceptionForHR(this.pPageInWFByID(this.pInterface, UniqueID, out InWF));
            return InWF == -1;
        }

        /// <summary>
        /// Gets the step collection as a raw pointer and wraps it.
        /// </summary>
        [SecuritySafeCritical]
        public void GetWFSteps(out WFSteps Steps)
        {
            IntPtr raw_Steps;
            Marshal.ThrowExceptionForHR(this.pGetWFSteps(this.pInterface, out raw_Steps));
            // A zero pointer with a success status gives null rather than a wrapper around a zero
            // pointer. Passing false means no extra reference is taken on the returned pointer.
            Steps = raw_Steps == IntPtr.Zero ? null : new WFSteps(raw_Steps, false);
        }

        /// <summary>
        /// Follows the same null-or-wrap pattern as GetWFSteps, producing a WFObjects wrapper.
        /// </summary>
        [SecuritySafeCritical]
        public void GetWFObjects(out WFObjects Objects)
        {
            IntPtr raw_Objects;
            Marshal.ThrowExceptionForHR(this.pGetWFObjects(this.pInterface, out raw_Objects));
            Objects = raw_Objects == IntPtr.Zero ? null : new WFObjects(raw_Objects, false);
        }

        /// <summary>
        /// Follows the same null-or-wrap pattern, producing a WFInfoTags wrapper.
        /// </summary>
        [SecuritySafeCritical]
        public void GetWFInfoTags(out WFInfoTags InfoTags)
        {
            IntPtr raw_InfoTags;
            Marshal.ThrowExceptionForHR(this.pGetWFInfoTags(this.pInterface, out raw_InfoTags));
            InfoTags = raw_InfoTags == IntPtr.Zero ? null : new WFInfoTags(raw_InfoTags, false);
        }

        /// <summary>
        /// StepCLSID is passed as a string. The values from AvailableWFStepCLSIDs are strings of
        /// the form this method takes. The new step is returned wrapped, or as null for a zero
        /// pointer.
        /// </summary>
        [SecuritySafeCritical]
        public void AddWFStep(string StepCLSID, out WFStep Step)
        {
            IntPtr raw_Step;
            Marshal.ThrowExceptionForHR(this.pAddWFStep(this.pInterface, StepCLSID, out raw_Step));
            Step = raw_Step == IntPtr.Zero ? null : new WFStep(raw_Step, false);
        }

        /// <summary>
        /// Works like AddWFStep, but for workflow objects identified by ObjectCLSID.
        /// </summary>
        [SecuritySafeCritical]
        public void AddWFObject(string ObjectCLSID, out WFObject Object)
        {
            IntPtr raw_Object;
            Marshal.ThrowExceptionForHR(this.pAddWFObject(this.pInterface, ObjectCLSID, out raw_Object));
            Object = raw_Object == IntPtr.Zero ? null : new WFObject(raw_Object, false);
        }

        /// <summary>
        /// Sends both strings to the native Save method in a single call; any failure status
        /// becomes an exception.
        /// </summary>
        [SecuritySafeCritical]
        public void Save(string FileName, string FriendlyName)
        {
            Marshal.ThrowExceptionForHR(this.pSave(this.pInterface, FileName, FriendlyName));
        }

        /// <summary>
        /// Calls the native method on every read, so each read returns a newly marshaled array.
        /// </summary>
        public string[] AvailableWFStepCLSIDs
        {
            [SecuritySafeCritical]
            get
            {
                string[] CLSIDs;
                Marshal.ThrowExceptionForHR(this.pGetAvailableWFStepCLSIDs(this.pInterface, out CLSIDs));
                return CLSIDs;
            }
        }

        /// <summary>
        /// Reads the native flag each time the property is read.
        /// </summary>
        public bool BarcodeCompatible
        {
            [SecuritySafeCritical]
            get
            {
                short Compatible;
                Marshal.ThrowExceptionForHR(this.pGetBarcodeCompatible(this.pInterface, out Compatible));
                // Only -1 counts as compatible. For example, a native 1 makes this property false.
                return Compatible == -1;
            }
        }

        /// <summary>
        /// A read-only property; there is no native setter slot for it in this class.
        /// </summary>
        public string FileName
        {
            [SecuritySafeCritical]
            get
            {
                string fileName;
                Marshal.ThrowExceptionForHR(this.pGetFileName(this.pInterface, out fileName));
                return fileName;
            }
        }

        /// <summary>
        /// The getter and setter use two separate slots, which the constructor reads one after the
        /// other.
        /// </summary>
        public string FriendlyName
        {
            [SecuritySafeCritical]
            get
            {
                string name;
                Marshal.ThrowExceptionForHR(this.pGetFriendlyName(this.pInterface, out name));
                return name;
            }
            // Sends the new name through the string custom marshaler; a failure status is thrown
            // as an exception.
            [SecuritySafeCritical]
            set
            {
                Marshal.ThrowExceptionForHR(this.pSetFriendlyName(this.pInterface, value));
            }
        }

        /// <summary>
        /// Returns the WFORIGIN enum value exactly as the native call wrote it.
        /// </summary>
        public WFORIGIN Origin
        {
            [SecuritySafeCritical]
            get
            {
                WFORIGIN origin;
                Marshal.ThrowExceptionForHR(this.pGetOrigin(this.pInterface, out origin));
                return origin;
            }
        }

        /// <summary>
        /// Reads the count from the native side on each access. Callers that loop over step indexes
        /// see the current value, not one saved from earlier.
        /// </summary>
        public int StepCount
        {
            [SecuritySafeCritical]
            get
            {
                int count;
                Marshal.ThrowExceptionForHR(this.pGetStepCount(this.pInterface, out count));
                return count;
            }
        }

        /// <summary>
        /// Same shape as PageInWFDelegate, with a unique ID in place of the page index.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int PageInWFByIDDelegate([In]IntPtr pInterface, [In]int UniqueID, out short InWF);
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal WFDescInfo.PageInWFByIDDelegate pPageInWFByID;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int PageInWFDelegate([In]IntPtr pInterface, [In]int PageIndex, out short InWF);
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal WFDescInfo.PageInWFDelegate pPageInWF;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int PrintBarcodeDelegate([In]IntPtr pInterface);
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal WFDescInfo.PrintBarcodeDelegate pPrintBarcode;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int QueryInfoTagsSeverityDelegate([In]IntPtr pInterface, out WFSEVERITY WFISeverity);
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal WFDescInfo.QueryInfoTagsSeverityDelegate pQueryInfoTagsSeverity;

        /// <summary>
        /// Returns three values from one call: a short flag, a string identifier, and the step type
        /// enum.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int QueryStepInfoDelegate([In]IntPtr pInterface, [In]int StepIndex, out short UserInteractive, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] out string StepIID, out WFSTEP_TYPE StepID);
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal WFDescInfo.QueryStepInfoDelegate pQueryStepInfo;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int QueryWFParamDelegate([In]IntPtr pInterface, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] string Name, out Variant Value);
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal WFDescInfo.QueryWFParamDelegate pQueryWFParam;

        /// <summary>
        /// Uses In and Out marshaling on a ref string, so the native side can replace the file name
        /// it was given.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SaveBarcodeDelegate([In]IntPtr pInterface, [In, Out, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] ref string FileName);
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal WFDescInfo.SaveBarcodeDelegate pSaveBarcode;

        /// <summary>
        /// Both string arguments are marshaled one way, from the caller to the native side; nothing
        /// is written back to them.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SaveDelegate([In]IntPtr pInterface, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] string FileName, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] string FriendlyName);
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal WFDescInfo.SaveDelegate pSave;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetFriendlyNameDelegate([In]IntPtr pInterface, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] string value);
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal WFDescInfo.SetFriendlyNameDelegate pSetFriendlyName;

        /// <summary>
        /// The Variant is passed by value; SetMetaData clears its local copy after this call
        /// returns.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetMetaDataDelegate([In]IntPtr pInterface, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] string Name, [In] Variant Value);
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal WFDescInfo.SetMetaDataDelegate pSetMetaData;
    }
}
