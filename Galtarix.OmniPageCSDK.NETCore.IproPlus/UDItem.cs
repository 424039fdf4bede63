namespace Galtarix.OmniPageCSDK.IproPlus
{
	using Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers;
	using System;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Runtime.InteropServices;
	using System.Security;

	/// <summary>
	/// <p> This object represents user dictionary item.
	/// </p><p> Its properties provides info on the item.
	/// </p>
	/// </summary>
	public class UDItem:CoClass
	{
		/// <summary> API function for retrieving Value</summary>
		[EditorBrowsable(EditorBrowsableState.Never)] [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetValueDelegate pGetValue;
		/// <summary> API function for retrieving Attribute</summary>
		[EditorBrowsable(EditorBrowsableState.Never)] [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetAttributeDelegate pGetAttribute;
		/// <summary> Access to the API function table</summary>
		[EditorBrowsable(EditorBrowsableState.Never)] [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal override VTable VTable { get { return vtable; } }
		/// <summary> API function table</summary>
		[EditorBrowsable(EditorBrowsableState.Never)] [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal VTable vtable = new VTable();
		/// <summary>
		/// Instantiates an instance of UDItem, another Co-Class object
		/// </summary>
		/// <param name="ptrinterface">Pointer to the interface</param>
		/// <param name="addref">Indicates whether interface should be referenced on marshalling or not</param>
		[SecuritySafeCritical]
		internal UDItem(IntPtr ptrinterface, bool addref)
		{
			// Every delegate below receives this pointer as the native object it acts on.
			pInterface = ptrinterface;
			IntPtr ptr = vtable.Initialize(pInterface, false);
			// Value sits before Attribute in the native table even though Attribute is declared
			// first below, so keep these two reads in this order.
			this.pGetValue = vtable.ReadFunction<GetValueDelegate>(ref ptr);
			this.pGetAttribute = vtable.ReadFunction<GetAttributeDelegate>(ref ptr);
			// The getters in UDItems construct this wrapper with addref false, because the
			// reference comes with the out pointer.
			if (addref) vtable.pAddRef(pInterface);
		}
		/// <summary>
		/// <p> Attribute property returns an attribute of user dictionary item.
		/// </p><p> This property could be used only for reading.
		/// </p>
		/// </summary>
		/// <returns>Receives a user dictionary item attribute.</returns>
		public ITEMATTRIBUTE Attribute
		{
			[SecuritySafeCritical]
			get
			{
				ITEMATTRIBUTE RetVal;
				// The native side writes straight into an ITEMATTRIBUTE, so that enum's underlying
				// type must match the width of the native value.
				Marshal.ThrowExceptionForHR(this.pGetAttribute(pInterface,
					out RetVal));
				return RetVal;

			}
		}
		/// <summary>
		/// <p> Value property returns a value of user dictionary item.
		/// </p><p> This property could be used only for reading.
		/// </p>
		/// </summary>
		/// <returns>Receives a user dictionary item value.</returns>
		public string Value
		{
			[SecuritySafeCritical]
			get
			{
				string RetVal;
				// The string arrives as a BSTR and NativeBstrMarshaler turns it into a managed
				// string. A failing HRESULT throws before anything is returned.
				Marshal.ThrowExceptionForHR(this.pGetValue(pInterface,
					out RetVal));
				return RetVal;

			}
		}

		/// <summary><p> Attribute property returns an attribute of user dictionary item.
		/// </p><p> This property could be used only for reading.
		/// </p></summary>
		/// <param name="pInterface">	Pointer to interface</param>
		/// <param name="Attribute">	Receives a user dictionary item attribute.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetAttributeDelegate([In] IntPtr pInterface,
			out ITEMATTRIBUTE Attribute);
		/// <summary><p> Value property returns a value of user dictionary item.
		/// </p><p> This property could be used only for reading.
		/// </p></summary>
		/// <param name="pInterface">	Pointer to interface</param>
		/// <param name="Value">	Receives a user dictionary item value.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetValueDelegate([In] IntPtr pInterface,
			[Out][MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeBstrMarshaler))] out string Value);
	}
}
