/*
 * Wraps a native info-tag interface pointer, binding its methods to managed delegates in the
 * constructor and exposing them as properties and methods. Each member calls its delegate with
 * pInterface and passes the returned HRESULT to Marshal.ThrowExceptionForHR, so a failing native
 * call becomes a managed exception. Returned interface pointers become new WFObject or WFStep
 * wrappers, and a zero pointer becomes null. Equality and hashing both rest on the native unique
 * ID, so two wrappers around different pointers count as the same tag when their IDs match.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;

namespace Galtarix.OmniPageCSDK.IproPlus
{
    public class WFInfoTag : CoClass
    {
        /// <summary>
        /// Each delegate field is bound in the constructor to one native vtable slot; every one
        /// takes the raw interface pointer first and returns an HRESULT.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetInfoTextDelegate pGetInfoText;
        [EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetInfoTokenDelegate pGetInfoToken;
        [EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetCodeDelegate pGetCode;
        [EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetSeverityDelegate pGetSeverity;
        [EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetUniqueIDDelegate pGetUniqueID;
        [EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetWFObjectDelegate pGetWFObject;
        [EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetWFStepDelegate pGetWFStep;
        /// <summary>
        /// Lets shared CoClass code reach this instance's vtable, including its AddRef and Release
        /// entries.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal override VTable VTable => vtable;

        [EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal VTable vtable = new VTable();
        [SecuritySafeCritical]
        internal WFInfoTag(IntPtr ptrinterface, Boolean addref)
        {
            pInterface = ptrinterface;
            // Initialize returns the position of the first interface-specific slot. pVTable is
            // passed by ref to each ReadFunction call, so successive calls read successive slots,
            // and reordering these lines would bind delegates to the wrong native methods.
            var pVTable = vtable.Initialize(pInterface, false);
            pGetInfoText      = vtable.ReadFunction<GetInfoTextDelegate>(ref pVTable);
            pGetInfoToken     = vtable.ReadFunction<GetInfoTokenDelegate>(ref pVTable);
            pGetCode          = vtable.ReadFunction<GetCodeDelegate>(ref pVTable);
            pGetSeverity      = vtable.ReadFunction<GetSeverityDelegate>(ref pVTable);
            pGetUniqueID      = vtable.ReadFunction<GetUniqueIDDelegate>(ref pVTable);
            pGetWFObject      = vtable.ReadFunction<GetWFObjectDelegate>(ref pVTable);
            pGetWFStep        = vtable.ReadFunction<GetWFStepDelegate>(ref pVTable);
            // When addref is false the wrapper takes over a reference the caller already holds;
            // GetWFObject and GetWFStep pass false because the out pointer already carries one.
            if (addref)
                vtable.pAddRef(pInterface);
        }
        #region Methods

        /// <summary>
        /// equal if they have the same unique ID
        /// </summary>
        [SecuritySafeCritical]
        public override Boolean Equals(Object obj)
        {
            // Reading UniqueID makes a native call on both objects. A null or non-WFInfoTag
            // argument returns false without touching the native side; two tags that both report
            // ID 7 are equal even when their pointers differ.
            var TagObj = obj as WFInfoTag;
            if (TagObj == null || TagObj.UniqueID != UniqueID)
                return false;
            return true;
        }

        [SecuritySafeCritical]
        public override Int32 GetHashCode() => UniqueID;
        [SecuritySafeCritical]
        public void GetWFObject([Out]out WFObject WFObject)
        {
            IntPtr pResult;
            Marshal.ThrowExceptionForHR(pGetWFObject(pInterface, out pResult));
            // A zero pointer with a success HRESULT yields null instead of a wrapper around an
            // empty pointer.
            WFObject = pResult == IntPtr.Zero ? null : new WFObject(pResult, false);
        }
        [SecuritySafeCritical]
        public void GetWFStep([Out]out WFStep WFStep)
        {
            IntPtr pResult;
            Marshal.ThrowExceptionForHR(pGetWFStep(pInterface, out pResult));
            WFStep = pResult == IntPtr.Zero ? null : new WFStep(pResult, false);
        }
        #endregion
        #region Properties

        public Int32 Code
        {
            [SecuritySafeCritical]
            get
            {
                Int32 Code;
                // A negative HRESULT throws, so Code is only returned after a successful call.
                Marshal.ThrowExceptionForHR(pGetCode(pInterface, out Code));
                return Code;
            }
        }
        public String InfoText
        {
            [SecuritySafeCritical]
            get
            {
                String Text;
                // The string is produced by the custom BSTR marshaler named in
                // GetInfoTextDelegate.
                Marshal.ThrowExceptionForHR(pGetInfoText(pInterface, out Text));
                return Text;
            }
        }
        public String InfoToken
        {
            [SecuritySafeCritical]
            get
            {
                String Token;
                Marshal.ThrowExceptionForHR(pGetInfoToken(pInterface, out Token));
                return Token;
            }
        }
        public WFSEVERITY Severity
        {
            [SecuritySafeCritical]
            get
            {
                WFSEVERITY Severity;
                Marshal.ThrowExceptionForHR(pGetSeverity(pInterface, out Severity));
                return Severity;
            }
        }
        /// <summary>
        /// Not cached: every read, including those from Equals and GetHashCode, goes back to the
        /// native object.
        /// </summary>
        public Int32 UniqueID
        {
            [SecuritySafeCritical]
            get
            {
                Int32 ID;
                Marshal.ThrowExceptionForHR(pGetUniqueID(pInterface, out ID));
                return ID;
            }
        }

        #endregion
        #region Delegates
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate Int32 GetCodeDelegate(
            [In]IntPtr pInterface,
            out Int32 Code);
        /// <summary>
        /// The custom marshaler is loaded from the assembly-qualified type name in MarshalType, so
        /// that name must match the deployed marshaler assembly exactly.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate Int32 GetInfoTextDelegate(
            [In]IntPtr pInterface,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")]out String Text);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate Int32 GetInfoTokenDelegate(
            [In]IntPtr pInterface,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")]out String Token);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate Int32 GetSeverityDelegate(
            [In]IntPtr pInterface,
            out WFSEVERITY Severity);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate Int32 GetUniqueIDDelegate(
            [In]IntPtr pInterface,
            out Int32 ID);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate Int32 GetWFObjectDelegate(
            [In]IntPtr pInterface,
            out IntPtr WFObject);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate Int32 GetWFStepDelegate(
            [In]IntPtr pInterface,
            out IntPtr WFStep);
        #endregion
    }
}
