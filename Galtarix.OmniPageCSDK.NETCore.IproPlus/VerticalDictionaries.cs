namespace Galtarix.OmniPageCSDK.IproPlus
{
	using System;
	using System.Runtime.InteropServices;
	using System.Security;
	using System.Diagnostics;
	using System.ComponentModel;
	using System.Collections;
	using Galtarix.OmniPageCSDK.IproPlus;
	
	#region CLASS VerticalDictionaries
	/// <summary>
	/// CoClass utilized to implement the COM interface VerticalDictionaries in managed code.
	/// </summary>
	public class VerticalDictionaries: 
		CoClass, 
		IEnumerable
	{
		/// <summary>
		/// Provides a method to acquire an enumerator for the interface <see cref="VerticalDictionaries"/>.
		/// </summary>
		[SecuritySafeCritical]
		public IEnumerator GetEnumerator()
		{
			IntPtr ptrEnumerator;
			// Failure codes throw. Success codes, S_FALSE included, fall through to the pointer
			// check.
			Marshal.ThrowExceptionForHR(pGet_NewEnum(pInterface, out ptrEnumerator));
			// If the call succeeds but returns a zero pointer, the result is null rather than an
			// empty enumerator.
			if (ptrEnumerator != IntPtr.Zero)
				return new Enumerator<VerticalDictionary>(ptrEnumerator);
			return null;
		}
		#region CLASS CONSTRUCTOR

		[SecuritySafeCritical]
		internal VerticalDictionaries(IntPtr ptrinterface,bool addref)
		{
			// The pointer is stored before the vtable is read. Every delegate call passes it as
			// the first argument.
			pInterface = ptrinterface;
			// Seven slots are read through the same by-ref pointer, so the sequence fixes which
			// native method each delegate calls. Inserting or moving a line here shifts every
			// delegate after it.
			IntPtr pVtable = vtable.Initialize(pInterface,false); // get pointer's to the object's interface VTable
			// Read the functions entries into the VTable
			pGet_NewEnum = vtable.ReadFunction<Get_NewEnumDelegate>(ref pVtable);
			pGetItem = vtable.ReadFunction<GetItemDelegate>(ref pVtable);
			pGetCount = vtable.ReadFunction<GetCountDelegate>(ref pVtable);
			pGetEngine = vtable.ReadFunction<GetEngineDelegate>(ref pVtable);
			pGetDocument = vtable.ReadFunction<GetDocumentDelegate>(ref pVtable);
			pEnableAll = vtable.ReadFunction<EnableAllDelegate>(ref pVtable);
			pDisableAll = vtable.ReadFunction<DisableAllDelegate>(ref pVtable);
			// Increment the reference count
			if (addref == true)
				vtable.pAddRef(pInterface);
		}

		#endregion
		#region INTERFACE MEMBERS

		/// <summary>
		///  method <see cref="VerticalDictionaries"/>::<b>GetItem</b>.<br>
		/// See the VerticalDictionaries Interface documentation topic for more details about this method.
		///  </br> 
		/// </summary>
		/// <param name="Index">

		///(<see langword="Variant"/>) <b>[in] Index</b>:</param>
		/// <param name="VerticalDictionary">

		///(<see cref="VerticalDictionary"/>) <b>VerticalDictionary</b>:</param>
		[SecuritySafeCritical]
		public void GetItem(Object Index, 
			out VerticalDictionary VerticalDictionary)
		{
			// The object is converted to a native Variant here. Which managed types are accepted
			// depends on ToVariant, and the native side decides how the value selects an item.
			NativeMarshalers.Variant _marshaler_Index = NativeMarshalers.Variant.ToVariant(Index);
			IntPtr _output_ptrVerticalDictionary;
			
			// A failure code throws here, so VerticalDictionary is assigned only after a
			// successful call.
			Marshal.ThrowExceptionForHR(pGetItem(pInterface, _marshaler_Index, out _output_ptrVerticalDictionary));
			// Clear releases what the Variant holds once the native call has returned. It cannot
			// move above the call, because the callee reads Index during it.
			_marshaler_Index.Clear();
			// False takes over the reference the out pointer already carries. A zero pointer with
			// a success code yields null rather than a wrapper.
			VerticalDictionary = _output_ptrVerticalDictionary == IntPtr.Zero ? null : new VerticalDictionary(_output_ptrVerticalDictionary, false);
		}

		/// <summary>
		/// property <see cref="VerticalDictionaries"/>::<b>Count</b>.<br>
		/// See the VerticalDictionaries Interface documentation topic for more details about this property.
		///  </br> 
		/// </summary>
		public Int32 Count
		{
			[SecuritySafeCritical]
			get
			{
		
			
				Int32 _output_attribute;
				// Each read is a native call and the value is not cached, so it reflects the
				// collection at the moment of the read.
				Marshal.ThrowExceptionForHR(pGetCount(pInterface, out _output_attribute));
				return _output_attribute;
			}
		}

		/// <summary>
		///  method <see cref="VerticalDictionaries"/>::<b>GetEngine</b>.<br>
		/// See the VerticalDictionaries Interface documentation topic for more details about this method.
		///  </br> 
		/// </summary>
		/// <param name="Engine">

		///(<see cref="Engine"/>) <b>Engine</b>:</param>
		[SecuritySafeCritical]
		public void GetEngine(out Engine Engine)
		{
			IntPtr _output_ptrEngine;
			
			Marshal.ThrowExceptionForHR(pGetEngine(pInterface, out _output_ptrEngine));
			Engine = _output_ptrEngine == IntPtr.Zero ? null : new Engine(_output_ptrEngine, false);
		}

		/// <summary>
		///  method <see cref="VerticalDictionaries"/>::<b>GetDocument</b>.<br>
		/// See the VerticalDictionaries Interface documentation topic for more details about this method.
		///  </br> 
		/// </summary>
		/// <param name="Document">

		///(<see cref="Document"/>) <b>Document</b>:</param>
		[SecuritySafeCritical]
		public void GetDocument(out Document Document)
		{
			IntPtr _output_ptrDocument;
			
			Marshal.ThrowExceptionForHR(pGetDocument(pInterface, out _output_ptrDocument));
			// A new Document wrapper is built on every call and owns the reference returned
			// through the out pointer. Two calls give distinct managed objects.
			Document = _output_ptrDocument == IntPtr.Zero ? null : new Document(_output_ptrDocument, false);
		}

		/// <summary>
		///  method <see cref="VerticalDictionaries"/>::<b>EnableAll</b>.<br>
		/// See the VerticalDictionaries Interface documentation topic for more details about this method.
		///  </br> 
		/// </summary>
		[SecuritySafeCritical]
		public void EnableAll()
		{
			// The whole collection is switched in a single native call with no outputs. A failure
			// code throws, and nothing reports which items were affected.
			Marshal.ThrowExceptionForHR(pEnableAll(pInterface));
		}

		/// <summary>
		///  method <see cref="VerticalDictionaries"/>::<b>DisableAll</b>.<br>
		/// See the VerticalDictionaries Interface documentation topic for more details about this method.
		///  </br> 
		/// </summary>
		[SecuritySafeCritical]
		public void DisableAll()
		{
			Marshal.ThrowExceptionForHR(pDisableAll(pInterface));
		}
		#endregion
		#region INTERFACE VTABLE

		/// <summary>
		/// Represents all function members of the VTable that utilize the disp-id calling mechanism.<br>
		/// See the VerticalDictionaries Interface documentation topic for more details about this Multifunc.
		///  </br> 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Get_NewEnumDelegate pGet_NewEnum;
		/// <summary>
		/// Represents all function members of the VTable that utilize the disp-id calling mechanism.<br>
		/// See the VerticalDictionaries Interface documentation topic for more details about this Multifunc.
		///  </br> 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetItemDelegate pGetItem;
		/// <summary>
		/// Represents all function members of the VTable that utilize the disp-id calling mechanism.<br>
		/// See the VerticalDictionaries Interface documentation topic for more details about this Multifunc.
		///  </br> 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetCountDelegate pGetCount;
		/// <summary>
		/// Represents all function members of the VTable that utilize the disp-id calling mechanism.<br>
		/// See the VerticalDictionaries Interface documentation topic for more details about this Multifunc.
		///  </br> 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetEngineDelegate pGetEngine;
		/// <summary>
		/// Represents all function members of the VTable that utilize the disp-id calling mechanism.<br>
		/// See the VerticalDictionaries Interface documentation topic for more details about this Multifunc.
		///  </br> 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetDocumentDelegate pGetDocument;
		/// <summary>
		/// Represents all function members of the VTable that utilize the disp-id calling mechanism.<br>
		/// See the VerticalDictionaries Interface documentation topic for more details about this Multifunc.
		///  </br> 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal EnableAllDelegate pEnableAll;
		/// <summary>
		/// Represents all function members of the VTable that utilize the disp-id calling mechanism.<br>
		/// See the VerticalDictionaries Interface documentation topic for more details about this Multifunc.
		///  </br> 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal DisableAllDelegate pDisableAll;
		/// <summary>
		/// Represents the object's VTable.
		/// See the VerticalDictionaries Interface documentation topic for more details about this Multifunc.<br>
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal override VTable VTable
		{
			get
			{
				return vtable;
			}
		}
		/// <summary>
		/// The field initializer runs before the constructor body, so Initialize can be called on
		/// this instance in the constructor.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal VTable vtable = new VTable();
		#endregion
		#region FUNCTION DELEGATES

		/// <summary>
		/// Represents the function <see cref="VerticalDictionaries"/>::<b>DisableAll</b>.<br>
		/// See the VerticalDictionaries Interface documentation topic for more details about this function.
		///  </br> 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 DisableAllDelegate(
			[In] IntPtr pInterface);

		/// <summary>
		/// Represents the function <see cref="VerticalDictionaries"/>::<b>EnableAll</b>.<br>
		/// See the VerticalDictionaries Interface documentation topic for more details about this function.
		///  </br> 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 EnableAllDelegate(
			[In] IntPtr pInterface);

		/// <summary>
		/// Represents the function <see cref="VerticalDictionaries"/>::<b>GetCount</b>.<br>
		/// See the VerticalDictionaries Interface documentation topic for more details about this function.
		///  </br> 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 GetCountDelegate(
			[In] IntPtr pInterface,
			out Int32 Count);

		/// <summary>
		/// Represents the function <see cref="VerticalDictionaries"/>::<b>GetDocument</b>.<br>
		/// See the VerticalDictionaries Interface documentation topic for more details about this function.
		///  </br> 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 GetDocumentDelegate(
			[In] IntPtr pInterface,
			out IntPtr Document);

		/// <summary>
		/// Represents the function <see cref="VerticalDictionaries"/>::<b>GetEngine</b>.<br>
		/// See the VerticalDictionaries Interface documentation topic for more details about this function.
		///  </br> 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 GetEngineDelegate(
			[In] IntPtr pInterface,
			out IntPtr Engine);

		/// <summary>
		/// Represents the function <see cref="VerticalDictionaries"/>::<b>GetItem</b>.<br>
		/// See the VerticalDictionaries Interface documentation topic for more details about this function.
		///  </br> 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 GetItemDelegate(
			[In] IntPtr pInterface,
			[In] NativeMarshalers.Variant Index,
			out IntPtr VerticalDictionary);
		/// <summary>
		/// Represents the function <see cref="VerticalDictionaries"/>::<b>_NewEnum</b>.<br>
		/// See the VerticalDictionaries Interface documentation topic for more details about this function.
		///  </br> 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 Get_NewEnumDelegate(
			[In] IntPtr pInterface,
			out IntPtr pEnum);
		#endregion
	}
	#endregion
	#region CLASS VerticalDictionary
	/// <summary>
	/// CoClass utilized to implement the COM interface VerticalDictionary in managed code.
	/// </summary>
	public class VerticalDictionary : 
		CoClass
	{
		#region CLASS CONSTRUCTOR

		[SecuritySafeCritical]
		internal VerticalDictionary(IntPtr ptrinterface,bool addref)
		{
			pInterface = ptrinterface;
			// Here SetEnabled is read before GetEnabled, and the properties below sit in yet
			// another order. Only this sequence of reads has to match the native interface, not
			// the order of members in the class.
			IntPtr pVtable = vtable.Initialize(pInterface,false); // get pointer's to the object's interface VTable
			// Read the functions entries into the VTable
			pGetLanguage = vtable.ReadFunction<GetLanguageDelegate>(ref pVtable);
			pGetName = vtable.ReadFunction<GetNameDelegate>(ref pVtable);
			pSetEnabled = vtable.ReadFunction<SetEnabledDelegate>(ref pVtable);
			pGetEnabled = vtable.ReadFunction<GetEnabledDelegate>(ref pVtable);
			pGetEngine = vtable.ReadFunction<GetEngineDelegate>(ref pVtable);
			pGetDocument = vtable.ReadFunction<GetDocumentDelegate>(ref pVtable);
			pGetNameID = vtable.ReadFunction<GetNameIDDelegate>(ref pVtable);
			// Increment the reference count
			if (addref == true)
				vtable.pAddRef(pInterface);
		}

		#endregion
		#region INTERFACE MEMBERS

		/// <summary>
		///  method <see cref="VerticalDictionary"/>::<b>GetEngine</b>.<br>
		/// See the VerticalDictionary Interface documentation topic for more details about this method.
		///  </br> 
		/// </summary>
		/// <param name="Engine">

		///(<see cref="Engine"/>) <b>Engine</b>:</param>
		[SecuritySafeCritical]
		public void GetEngine(out Engine Engine)
		{
			IntPtr _output_ptrEngine;
			
			Marshal.ThrowExceptionForHR(pGetEngine(pInterface, out _output_ptrEngine));
			// False takes over the reference the out pointer carries, and each call builds a fresh
			// Engine wrapper.
			Engine = _output_ptrEngine == IntPtr.Zero ? null : new Engine(_output_ptrEngine, false);
		}

		/// <summary>
		///  method <see cref="VerticalDictionary"/>::<b>GetDocument</b>.<br>
		/// See the VerticalDictionary Interface documentation topic for more details about this method.
		///  </br> 
		/// </summary>
		/// <param name="Document">

		///(<see cref="Document"/>) <b>Document</b>:</param>
		[SecuritySafeCritical]
		public void GetDocument(out Document Document)
		{
			IntPtr _output_ptrDocument;
			
			Marshal.ThrowExceptionForHR(pGetDocument(pInterface, out _output_ptrDocument));
			// False takes over the reference the out pointer carries, and a zero pointer yields
			// null.
			Document = _output_ptrDocument == IntPtr.Zero ? null : new Document(_output_ptrDocument, false);
		}

		/// <summary>
		/// property <see cref="VerticalDictionary"/>::<b>Enabled</b>.<br>
		/// See the VerticalDictionary Interface documentation topic for more details about this property.
		///  </br> 
		/// </summary>
		public Boolean Enabled
		{
			[SecuritySafeCritical]
			get
			{
		
			
				Int16 _output_attribute;
				Marshal.ThrowExceptionForHR(pGetEnabled(pInterface, out _output_attribute));
				// The native flag is a 16-bit boolean where -1 (all bits set, 0xFFFF) means true
				// and 0 means false. Only -1 reads as true; any other value, 1 included, reads as
				// false.
				return  _output_attribute == -1;
			}
			[SecuritySafeCritical]
			set
			{
		
				// This writes -1 for true and 0 for false, the same encoding the getter tests for,
				// so a value set here reads back unchanged.
				Marshal.ThrowExceptionForHR(pSetEnabled(pInterface, (Int16)(value ? -1 : 0)));
			}
		}

		/// <summary>
		/// property <see cref="VerticalDictionary"/>::<b>Language</b>.<br>
		/// See the VerticalDictionary Interface documentation topic for more details about this property.
		///  </br> 
		/// </summary>
		public LANGUAGES Language
		{
			[SecuritySafeCritical]
			get
			{
		
			
				LANGUAGES _output_attribute;
				// The value comes back as LANGUAGES straight from the native call, with no range
				// check.
				Marshal.ThrowExceptionForHR(pGetLanguage(pInterface, out _output_attribute));
				return _output_attribute;
			}
		}

		/// <summary>
		/// property <see cref="VerticalDictionary"/>::<b>Name</b>.<br>
		/// See the VerticalDictionary Interface documentation topic for more details about this property.
		///  </br> 
		/// </summary>
		public String Name
		{
			[SecuritySafeCritical]
			get
			{
		
			
				String _output_attribute;
				// The string arrives through the BSTR custom marshaler declared on
				// GetNameDelegate. No further conversion happens here.
				Marshal.ThrowExceptionForHR(pGetName(pInterface, out _output_attribute));
				return _output_attribute;
			}
		}

		/// <summary>
		/// property <see cref="VerticalDictionary"/>::<b>NameID</b>.<br>
		/// See the VerticalDictionary Interface documentation topic for more details about this property.
		///  </br> 
		/// </summary>
		public Int32 NameID
		{
			[SecuritySafeCritical]
			get
			{
		
			
				Int32 _output_attribute;
				Marshal.ThrowExceptionForHR(pGetNameID(pInterface, out _output_attribute));
				return _output_attribute;
			}
		}
		#endregion
		#region INTERFACE VTABLE

		/// <summary>
		/// Represents all function members of the VTable that utilize the disp-id calling mechanism.<br>
		/// See the VerticalDictionary Interface documentation topic for more details about this Multifunc.
		///  </br> 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetLanguageDelegate pGetLanguage;
		/// <summary>
		/// Represents all function members of the VTable that utilize the disp-id calling mechanism.<br>
		/// See the VerticalDictionary Interface documentation topic for more details about this Multifunc.
		///  </br> 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetNameDelegate pGetName;
		/// <summary>
		/// Represents all function members of the VTable that utilize the disp-id calling mechanism.<br>
		/// See the VerticalDictionary Interface documentation topic for more details about this Multifunc.
		///  </br> 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal SetEnabledDelegate pSetEnabled;
		/// <summary>
		/// Represents all function members of the VTable that utilize the disp-id calling mechanism.<br>
		/// See the VerticalDictionary Interface documentation topic for more details about this Multifunc.
		///  </br> 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetEnabledDelegate pGetEnabled;
		/// <summary>
		/// Represents all function members of the VTable that utilize the disp-id calling mechanism.<br>
		/// See the VerticalDictionary Interface documentation topic for more details about this Multifunc.
		///  </br> 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetEngineDelegate pGetEngine;
		/// <summary>
		/// Represents all function members of the VTable that utilize the disp-id calling mechanism.<br>
		/// See the VerticalDictionary Interface documentation topic for more details about this Multifunc.
		///  </br> 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetDocumentDelegate pGetDocument;
		/// <summary>
		/// Represents all function members of the VTable that utilize the disp-id calling mechanism.<br>
		/// See the VerticalDictionary Interface documentation topic for more details about this Multifunc.
		///  </br> 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetNameIDDelegate pGetNameID;
		/// <summary>
		/// Represents the object's VTable.
		/// See the VerticalDictionary Interface documentation topic for more details about this Multifunc.<br>
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal override VTable VTable
		{
			get
			{
				return vtable;
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal VTable vtable = new VTable();
		#endregion
		#region FUNCTION DELEGATES

		/// <summary>
		/// Represents the function <see cref="VerticalDictionary"/>::<b>GetDocument</b>.<br>
		/// See the VerticalDictionary Interface documentation topic for more details about this function.
		///  </br> 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 GetDocumentDelegate(
			[In] IntPtr pInterface,
			out IntPtr Document);

		/// <summary>
		/// Represents the function <see cref="VerticalDictionary"/>::<b>GetEnabled</b>.<br>
		/// See the VerticalDictionary Interface documentation topic for more details about this function.
		///  </br> 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 GetEnabledDelegate(
			[In] IntPtr pInterface,
			out Int16 Enabled);

		/// <summary>
		/// Represents the function <see cref="VerticalDictionary"/>::<b>GetEngine</b>.<br>
		/// See the VerticalDictionary Interface documentation topic for more details about this function.
		///  </br> 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 GetEngineDelegate(
			[In] IntPtr pInterface,
			out IntPtr Engine);

		/// <summary>
		/// Represents the function <see cref="VerticalDictionary"/>::<b>GetLanguage</b>.<br>
		/// See the VerticalDictionary Interface documentation topic for more details about this function.
		///  </br> 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 GetLanguageDelegate(
			[In] IntPtr pInterface,
			out LANGUAGES Language);

		/// <summary>
		/// Represents the function <see cref="VerticalDictionary"/>::<b>GetName</b>.<br>
		/// See the VerticalDictionary Interface documentation topic for more details about this function.
		///  </br> 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 GetNameDelegate(
			[In] IntPtr pInterface,
			[MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeMarshalers.NativeBstrMarshaler))] 
			out String Name);

		/// <summary>
		/// Represents the function <see cref="VerticalDictionary"/>::<b>GetNameID</b>.<br>
		/// See the VerticalDictionary Interface documentation topic for more details about this function.
		///  </br> 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 GetNameIDDelegate(
			[In] IntPtr pInterface,
			out Int32 ID);

		/// <summary>
		/// Represents the function <see cref="VerticalDictionary"/>::<b>SetEnabled</b>.<br>
		/// See the VerticalDictionary Interface documentation topic for more details about this function.
		///  </br> 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 SetEnabledDelegate(
			[In] IntPtr pInterface,
			[In] Int16 value);
		#endregion
	}
	#endregion
}
