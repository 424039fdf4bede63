namespace Galtarix.OmniPageCSDK.IproPlus
{
	using System;
	using System.Runtime.InteropServices;
	using System.Security;
	using System.Diagnostics;
	using System.ComponentModel;
	using System.Collections;
	using Galtarix.OmniPageCSDK.IproPlus;
	
	#region CLASS UILanguages
	/// <summary>
	/// CoClass utilized to implement the COM interface UILanguages in managed code.
	/// </summary>
	public class UILanguages: 
		CoClass, 
		IEnumerable
	{
		/// <summary>
		/// Provides a method to acquire an enumerator for the interface <see cref="UILanguages"/>.
		/// </summary>
		[SecuritySafeCritical]
		public IEnumerator GetEnumerator()
		{
			IntPtr ptrEnumerator;
			// ThrowExceptionForHR throws only for failure codes. A success code such as S_FALSE
			// passes through, so the pointer check below is still needed.
			Marshal.ThrowExceptionForHR(pGet_NewEnum(pInterface, out ptrEnumerator));
			// If the call succeeds but returns a zero pointer, the result is null rather than an
			// empty enumerator.
			if (ptrEnumerator != IntPtr.Zero)
				return new Enumerator<UILanguage>(ptrEnumerator);
			return null;
		}
		#region CLASS CONSTRUCTOR

		[SecuritySafeCritical]
		internal UILanguages(IntPtr ptrinterface,bool addref)
		{
			// The pointer is stored before the vtable is read. Every delegate call passes it as
			// the first argument, naming the object the native method runs on.
			pInterface = ptrinterface;
			// The vtable pointer is passed by ref to every ReadFunction call below, so these reads
			// must follow the native slot order of the UILanguages interface. Swapping two lines
			// binds a delegate to another method's slot, and the mismatch only shows when that
			// delegate is called.
			IntPtr pVtable = vtable.Initialize(pInterface,false); // get pointer's to the object's interface VTable
			// Read the functions entries into the VTable
			pGet_NewEnum = vtable.ReadFunction<Get_NewEnumDelegate>(ref pVtable);
			pGetItem = vtable.ReadFunction<GetItemDelegate>(ref pVtable);
			pGetCount = vtable.ReadFunction<GetCountDelegate>(ref pVtable);
			pGetEngine = vtable.ReadFunction<GetEngineDelegate>(ref pVtable);
			// Increment the reference count
			if (addref == true)
				vtable.pAddRef(pInterface);
		}

		#endregion
		#region INTERFACE MEMBERS

		/// <summary>
		///  method <see cref="UILanguages"/>::<b>GetItem</b>.<br>
		/// See the UILanguages Interface documentation topic for more details about this method.
		///  </br> 
		/// </summary>
		/// <param name="Index">

		///(<see langword="int"/>) <b>Index</b>:</param>
		/// <param name="UILanguage">

		///(<see cref="UILanguage"/>) <b>UILanguage</b>:</param>
		[SecuritySafeCritical]
		public void GetItem(Int32 Index, 
			out UILanguage UILanguage)
		{
			IntPtr _output_ptrUILanguage;
			
			// A failure code throws before anything is wrapped, so UILanguage is assigned only
			// when the call succeeds. A zero pointer with a success code yields null.
			Marshal.ThrowExceptionForHR(pGetItem(pInterface, Index, out _output_ptrUILanguage));
			// False is passed because an out interface pointer returned by a COM call already
			// carries a reference for the caller. The wrapper takes over that reference instead of
			// adding a second one.
			UILanguage = _output_ptrUILanguage == IntPtr.Zero ? null : new UILanguage(_output_ptrUILanguage, false);
		}

		/// <summary>
		/// property <see cref="UILanguages"/>::<b>Count</b>.<br>
		/// See the UILanguages Interface documentation topic for more details about this property.
		///  </br> 
		/// </summary>
		public Int32 Count
		{
			[SecuritySafeCritical]
			get
			{
		
			
				Int32 _output_attribute;
				// Every read of Count is a fresh native call with no caching. A loop bound read
				// once keeps the value it had at that moment.
				Marshal.ThrowExceptionForHR(pGetCount(pInterface, out _output_attribute));
				return _output_attribute;
			}
		}

		/// <summary>
		///  method <see cref="UILanguages"/>::<b>GetEngine</b>.<br>
		/// See the UILanguages Interface documentation topic for more details about this method.
		///  </br> 
		/// </summary>
		/// <param name="Engine">

		///(<see cref="Engine"/>) <b>Engine</b>:</param>
		[SecuritySafeCritical]
		public void GetEngine(out Engine Engine)
		{
			IntPtr _output_ptrEngine;
			
			Marshal.ThrowExceptionForHR(pGetEngine(pInterface, out _output_ptrEngine));
			// Each call builds a new Engine wrapper, so two calls never return the same managed
			// object even for the same native pointer. Reference equality between results says
			// nothing about the native object.
			Engine = _output_ptrEngine == IntPtr.Zero ? null : new Engine(_output_ptrEngine, false);
		}
		#endregion
		#region INTERFACE VTABLE

		/// <summary>
		/// Represents all function members of the VTable that utilize the disp-id calling mechanism.<br>
		/// See the UILanguages Interface documentation topic for more details about this Multifunc.
		///  </br> 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Get_NewEnumDelegate pGet_NewEnum;
		/// <summary>
		/// Represents all function members of the VTable that utilize the disp-id calling mechanism.<br>
		/// See the UILanguages Interface documentation topic for more details about this Multifunc.
		///  </br> 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetItemDelegate pGetItem;
		/// <summary>
		/// Represents all function members of the VTable that utilize the disp-id calling mechanism.<br>
		/// See the UILanguages Interface documentation topic for more details about this Multifunc.
		///  </br> 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetCountDelegate pGetCount;
		/// <summary>
		/// Represents all function members of the VTable that utilize the disp-id calling mechanism.<br>
		/// See the UILanguages Interface documentation topic for more details about this Multifunc.
		///  </br> 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetEngineDelegate pGetEngine;
		/// <summary>
		/// Represents the object's VTable.
		/// See the UILanguages Interface documentation topic for more details about this Multifunc.<br>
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
		/// The field initializer runs before the constructor body, so this instance already exists
		/// when the constructor calls Initialize.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal VTable vtable = new VTable();
		#endregion
		#region FUNCTION DELEGATES

		/// <summary>
		/// Represents the function <see cref="UILanguages"/>::<b>GetCount</b>.<br>
		/// See the UILanguages Interface documentation topic for more details about this function.
		///  </br> 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 GetCountDelegate(
			[In] IntPtr pInterface,
			out Int32 Count);

		/// <summary>
		/// Represents the function <see cref="UILanguages"/>::<b>GetEngine</b>.<br>
		/// See the UILanguages Interface documentation topic for more details about this function.
		///  </br> 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 GetEngineDelegate(
			[In] IntPtr pInterface,
			out IntPtr Engine);

		/// <summary>
		/// Represents the function <see cref="UILanguages"/>::<b>GetItem</b>.<br>
		/// See the UILanguages Interface documentation topic for more details about this function.
		///  </br> 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 GetItemDelegate(
			[In] IntPtr pInterface,
			[In] Int32 Index,
			out IntPtr UILanguage);
		/// <summary>
		/// Represents the function <see cref="UILanguages"/>::<b>_NewEnum</b>.<br>
		/// See the UILanguages Interface documentation topic for more details about this function.
		///  </br> 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 Get_NewEnumDelegate(
			[In] IntPtr pInterface,
			out IntPtr pEnum);
		#endregion
	}
	#endregion
	#region CLASS UILanguage
	/// <summary>
	/// CoClass utilized to implement the COM interface UILanguage in managed code.
	/// </summary>
	public class UILanguage : 
		CoClass
	{
		#region CLASS CONSTRUCTOR

		[SecuritySafeCritical]
		internal UILanguage(IntPtr ptrinterface,bool addref)
		{
			pInterface = ptrinterface;
			// The same rule applies to UILanguage: the reads must follow the native slot order,
			// whatever order the properties appear in further down the class.
			IntPtr pVtable = vtable.Initialize(pInterface,false); // get pointer's to the object's interface VTable
			// Read the functions entries into the VTable
			pGetID = vtable.ReadFunction<GetIDDelegate>(ref pVtable);
			pGetName = vtable.ReadFunction<GetNameDelegate>(ref pVtable);
			pGetEngine = vtable.ReadFunction<GetEngineDelegate>(ref pVtable);
			pGetName_639_2B = vtable.ReadFunction<GetName_639_2BDelegate>(ref pVtable);
			// Increment the reference count
			if (addref == true)
				vtable.pAddRef(pInterface);
		}

		#endregion
		#region INTERFACE MEMBERS

		/// <summary>
		/// property <see cref="UILanguage"/>::<b>ID</b>.<br>
		/// See the UILanguage Interface documentation topic for more details about this property.
		///  </br> 
		/// </summary>
		public LANGUAGES ID
		{
			[SecuritySafeCritical]
			get
			{
		
			
				LANGUAGES _output_attribute;
				// The value comes back directly as LANGUAGES with no range check. A number with no
				// named member is returned as that number.
				Marshal.ThrowExceptionForHR(pGetID(pInterface, out _output_attribute));
				return _output_attribute;
			}
		}

		/// <summary>
		/// property <see cref="UILanguage"/>::<b>Name</b>.<br>
		/// See the UILanguage Interface documentation topic for more details about this property.
		///  </br> 
		/// </summary>
		public String Name
		{
			[SecuritySafeCritical]
			get
			{
		
			
				String _output_attribute;
				// The string arrives through the BSTR custom marshaler declared on
				// GetNameDelegate. This getter adds no conversion or null handling of its own.
				Marshal.ThrowExceptionForHR(pGetName(pInterface, out _output_attribute));
				return _output_attribute;
			}
		}

		/// <summary>
		/// property <see cref="UILanguage"/>::<b>Name_639_2B</b>.<br>
		/// See the UILanguage Interface documentation topic for more details about this property.
		///  </br> 
		/// </summary>
		public String Name_639_2B
		{
			[SecuritySafeCritical]
			get
			{
		
			
				String _output_attribute;
				// This follows the same path as Name, but through its own delegate and its own
				// slot, the fourth one read in the constructor.
				Marshal.ThrowExceptionForHR(pGetName_639_2B(pInterface, out _output_attribute));
				return _output_attribute;
			}
		}

		/// <summary>
		///  method <see cref="UILanguage"/>::<b>GetEngine</b>.<br>
		/// See the UILanguage Interface documentation topic for more details about this method.
		///  </br> 
		/// </summary>
		/// <param name="Engine">

		///(<see cref="Engine"/>) <b>Engine</b>:</param>
		[SecuritySafeCritical]
		public void GetEngine(out Engine Engine)
		{
			IntPtr _output_ptrEngine;
			
			Marshal.ThrowExceptionForHR(pGetEngine(pInterface, out _output_ptrEngine));
			// As in UILanguages, false takes over the reference the out pointer already holds, and
			// a zero pointer yields null.
			Engine = _output_ptrEngine == IntPtr.Zero ? null : new Engine(_output_ptrEngine, false);
		}
		#endregion
		#region INTERFACE VTABLE

		/// <summary>
		/// Represents all function members of the VTable that utilize the disp-id calling mechanism.<br>
		/// See the UILanguage Interface documentation topic for more details about this Multifunc.
		///  </br> 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetIDDelegate pGetID;
		/// <summary>
		/// Represents all function members of the VTable that utilize the disp-id calling mechanism.<br>
		/// See the UILanguage Interface documentation topic for more details about this Multifunc.
		///  </br> 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetNameDelegate pGetName;
		/// <summary>
		/// Represents all function members of the VTable that utilize the disp-id calling mechanism.<br>
		/// See the UILanguage Interface documentation topic for more details about this Multifunc.
		///  </br> 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetEngineDelegate pGetEngine;
		/// <summary>
		/// Represents all function members of the VTable that utilize the disp-id calling mechanism.<br>
		/// See the UILanguage Interface documentation topic for more details about this Multifunc.
		///  </br> 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetName_639_2BDelegate pGetName_639_2B;
		/// <summary>
		/// Represents the object's VTable.
		/// See the UILanguage Interface documentation topic for more details about this Multifunc.<br>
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
		/// Represents the function <see cref="UILanguage"/>::<b>GetEngine</b>.<br>
		/// See the UILanguage Interface documentation topic for more details about this function.
		///  </br> 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 GetEngineDelegate(
			[In] IntPtr pInterface,
			out IntPtr Engine);

		/// <summary>
		/// Represents the function <see cref="UILanguage"/>::<b>GetID</b>.<br>
		/// See the UILanguage Interface documentation topic for more details about this function.
		///  </br> 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 GetIDDelegate(
			[In] IntPtr pInterface,
			out LANGUAGES ID);

		/// <summary>
		/// Represents the function <see cref="UILanguage"/>::<b>GetName</b>.<br>
		/// See the UILanguage Interface documentation topic for more details about this function.
		///  </br> 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 GetNameDelegate(
			[In] IntPtr pInterface,
			[MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeMarshalers.NativeBstrMarshaler))] 
			out String Name);
		/// <summary>
		/// Represents the function <see cref="UILanguage"/>::<b>GetName_639_2B</b>.<br>
		/// See the UILanguage Interface documentation topic for more details about this function.
		///  </br> 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 GetName_639_2BDelegate(
			[In] IntPtr pInterface,
			[MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeMarshalers.NativeBstrMarshaler))] 
			out String Name);
		#endregion
	}
	#endregion
}
