/*
 * Wraps three native interfaces for a tree of document properties as managed classes: a property,
 * a collection of the values its enumeration allows, and one such value. Each constructor stores
 * the interface pointer, lets its VTable work out where the function table starts, and reads one
 * delegate per slot in a fixed order, optionally adding a reference. Every public member then
 * calls one of those delegates with pInterface and turns a failing HRESULT into an exception. A
 * zero interface pointer comes back as null, and any other pointer is wrapped in a new object with
 * addref false. Navigation goes from a property to its child properties through GetItem or
 * enumeration, or to a ConverterEnumValues through GetEnumValues, and from there to single
 * ConverterEnumValue objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Security;
using System.ComponentModel;
using System.Diagnostics;
using Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers;
namespace Galtarix.OmniPageCSDK.IproPlus
{
	/// <summary>IDocPropertySet</summary>
	public class ConverterProperty
		: CoClass, System.Collections.IEnumerable
	{
		/// <summary>IDocPropertyCollection::new__enum</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Get_NewEnumDelegate pGet_NewEnum;
		/// <summary>IDocPropertyCollection::Get_Value</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetValueDelegate pGetValue;
		/// <summary>IDocPropertyCollection::Set_Value</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal SetValueDelegate pSetValue;
		/// <summary>IDocPropertyCollection::Get_Name</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetNameDelegate pGetName;
		/// <summary>IDocPropertyCollection::Get_FullName</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetFullNameDelegate pGetFullName;
		/// <summary>IDocPropertyCollection::Get_DisplayName</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetDisplayNameDelegate pGetDisplayName;
		/// <summary>IDocPropertyCollection::Get_Type</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetTypeDelegate pGetType;
		/// <summary>IDocPropertyCollection::GetEnumValues</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetEnumValuesDelegate pGetEnumValues;
		/// <summary>IDocPropertyCollection::GetItem</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetItemDelegate pGetItem;
		/// <summary>IDocPropertyCollection::Get_Count</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetCountDelegate pGetCount;
		/// <summary>IDocPropertyCollection::Get_Enabled</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetEnabledDelegate pGetEnabled;
		/// <summary>IDocPropertyCollection::Get_Visible</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetVisibleDelegate pGetVisible;
		/// <summary>IDocPropertyCollection::Get_Category</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetCategoryDelegate pGetCategory;

		/// <summary>
		/// Hands out the table this instance filled in its constructor, so code working through the
		/// VTable property sees the same delegates, including pAddRef.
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
		/// Created by the field initializer, which runs before the constructor body, so the
		/// vtable.Initialize call in the constructor always has an instance to work on.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal VTable vtable = new VTable();

		/// <param name="ptrinterface">Interface pointer.</param>
		/// <param name="addref">Increatse the reference conter.</param>
		[SecuritySafeCritical]
		internal ConverterProperty(System.IntPtr ptrinterface, bool addref)
		{
			// Initialize the properties.
			pInterface = ptrinterface;
			// The returned address is where the slot reads below begin, and each read moves it
			// forward.
			System.IntPtr vtableAddr = vtable.Initialize(pInterface, false);
			// ReadFunction reads the slot at vtableAddr and advances the address through the ref
			// parameter. The order of these calls alone decides which native function each
			// delegate binds to. It is not the order in which the fields or the delegate types are
			// declared. Moving or inserting a line shifts every later delegate onto the wrong
			// slot.
			pGet_NewEnum = vtable.ReadFunction<Get_NewEnumDelegate>(ref vtableAddr);
			pGetValue = vtable.ReadFunction<GetValueDelegate>(ref vtableAddr);
			pSetValue = vtable.ReadFunction<SetValueDelegate>(ref vtableAddr);
			pGetName = vtable.ReadFunction<GetNameDelegate>(ref vtableAddr);
			pGetFullName = vtable.ReadFunction<GetFullNameDelegate>(ref vtableAddr);
			pGetDisplayName = vtable.ReadFunction<GetDisplayNameDelegate>(ref vtableAddr);
			pGetType = vtable.ReadFunction<GetTypeDelegate>(ref vtableAddr);
			pGetEnumValues = vtable.ReadFunction<GetEnumValuesDelegate>(ref vtableAddr);
			pGetItem = vtable.ReadFunction<GetItemDelegate>(ref vtableAddr);
			pGetCount = vtable.ReadFunction<GetCountDelegate>(ref vtableAddr);
			pGetEnabled = vtable.ReadFunction<GetEnabledDelegate>(ref vtableAddr);
			pGetVisible = vtable.ReadFunction<GetVisibleDelegate>(ref vtableAddr);
			pGetCategory = vtable.ReadFunction<GetCategoryDelegate>(ref vtableAddr);
			// With addref true the wrapper takes an extra reference of its own. Inside this class,
			// child objects are built with false and so rely on the reference that came back with
			// the pointer.
			if(addref)
			{
				vtable.pAddRef(pInterface);
			}
		}

		/// <returns>An IEnumerator that allows iteration through the group of Properties.</returns>
		[SecuritySafeCritical]
		public IEnumerator GetEnumerator()
		{
			System.IntPtr pEnum;
			// ThrowExceptionForHR throws only for a failing HRESULT and returns for success codes,
			// so pEnum is read only after a successful call.
			Marshal.ThrowExceptionForHR(pGet_NewEnum(pInterface, out pEnum));
			// A zero pointer yields null instead of an enumerator object, so code using foreach on
			// this object should expect that case. Items are produced as ConverterProperty, the
			// same type as this collection.
			return ((pEnum == System.IntPtr.Zero) ? null : new Enumerator<ConverterProperty>(pEnum));
		}

		/// <summary>Returns the sub items.</summary>
		/// <param name="EnumValues">Output parmeter. Sub items.</param>
		[SecuritySafeCritical]
		public void GetEnumValues(out ConverterEnumValues EnumValues)
		{
			System.IntPtr pEnumValues;
			// Uses the same pattern as GetEnumerator: check the HRESULT, then test the returned
			// pointer for zero.
			Marshal.ThrowExceptionForHR(pGetEnumValues(pInterface, out pEnumValues));
			// The value collection is wrapped with addref false, so no reference is added on top
			// of the one returned by the native call.
			EnumValues = (System.IntPtr.Zero == pEnumValues) ? null : new ConverterEnumValues(pEnumValues, false);
		}

		/// <summary>Returns the requested sub items.</summary>
		/// <param name="Index">Index of the requested sub itme.</param>
		/// <param name="Item">Returns the requested subitem.</param>
		[SecuritySafeCritical]
		public void GetItem(Object Index, out ConverterProperty Item)
		{
			// Any object that Variant.ToVariant accepts can be the index. The native GetItem
			// decides how a number or any other kind of value selects the child.
			var varIndex = Variant.ToVariant(Index);
			System.IntPtr pItem;
			Marshal.ThrowExceptionForHR(pGetItem(pInterface, varIndex, out pItem));
			// Frees the contents of the index Variant once the native call has returned and is
			// done with it.
			varIndex.Clear();
			// Children are of the same type as their parent, so GetItem can be applied again to
			// walk further down the tree.
			Item = (pItem == System.IntPtr.Zero) ? null : new ConverterProperty(pItem, false);
		}

		/// <summary>Returns the property category.</summary>
		public PROPERTYCATEGORY Category
		{
			[SecuritySafeCritical]
			get
			{
				// Nothing is cached. Every read of this or any other property getter makes a new
				// native call, so successive reads can differ if the native object has changed.
				PROPERTYCATEGORY Category;
				Marshal.ThrowExceptionForHR(pGetCategory(pInterface, out Category));
				return Category;
			}
		}

		/// <summary>Returns the number of sub properties.</summary>
		public int Count
		{
			[SecuritySafeCritical]
			get
			{
				int Count;
				// The count comes from the native side on each read. It is a plain int with no
				// range check here.
				Marshal.ThrowExceptionForHR(pGetCount(pInterface, out Count));
				return Count;
			}
		}

		/// <summary>Returns the display name.</summary>
		public string DisplayName
		{
			[SecuritySafeCritical]
			get
			{
				string DisplayName;
				// The NativeBstrMarshaler named on the delegate's out parameter turns the returned
				// native string into this System.String.
				Marshal.ThrowExceptionForHR(pGetDisplayName(pInterface, out DisplayName));
				return DisplayName;
			}
		}

		/// <summary>If property is enabled.</summary>
		public bool Enabled
		{
			[SecuritySafeCritical]
			get
			{
				// The native flag is a 16-bit value in which -1 means true.
				System.Int16 Enabled;
				Marshal.ThrowExceptionForHR(pGetEnabled(pInterface, out Enabled));

				// Only exactly -1 counts as true. For example, -1 gives true, while 0 and 1 both
				// give false.
				if(Enabled != -1)
					return false;

				return true;
			}
		}

		/// <summary>Returns the full nam.</summary>
		public string FullName
		{
			[SecuritySafeCritical]
			get
			{
				string Name;
				// Obtained through its own slot, pGetFullName. It is not built from Name on the
				// managed side.
				Marshal.ThrowExceptionForHR(pGetFullName(pInterface, out Name));
				return Name;
			}
		}

		/// <summary>Returns property name.</summary>
		public string Name
		{
			[SecuritySafeCritical]
			get
			{
				string Name;
				// Goes through the same custom string marshaler as DisplayName and FullName.
				Marshal.ThrowExceptionForHR(pGetName(pInterface, out Name));
				return Name;
			}
		}

		/// <summary>Returns property type.</summary>
		public PROPERTYTYPE Type
		{
			[SecuritySafeCritical]
			get
			{
				PROPERTYTYPE Type;
				// The out value is received directly as the PROPERTYTYPE enum, with no conversion
				// or range check.
				Marshal.ThrowExceptionForHR(pGetType(pInterface, out Type));
				return Type;
			}
		}

		/// <summary>Returns and sets the property value.</summary>
		public object Value
		{
			[SecuritySafeCritical]
			get
			{
				Variant value;
				// The native side fills a Variant, and its type is decided there, so the boxed
				// object returned below can be of any type that Variant.ToObject produces.
				Marshal.ThrowExceptionForHR(pGetValue(pInterface, out value));
				// ToObject has to run before Clear. In the other order the Variant would be read
				// after its contents had been released.
				var Value = value.ToObject();
				value.Clear();
				return Value;
			}
			[SecuritySafeCritical]
			set
			{
				// The incoming object is converted to a Variant. Whether its type suits this
				// property is left to the native SetValue, which signals a refusal through an
				// HRESULT.
				Variant Value = Variant.ToVariant(value);
				Marshal.ThrowExceptionForHR(pSetValue(pInterface, Value));
				// Frees the Variant built for the call once the native setter has returned.
				Value.Clear();
			}
		}

		/// <summary>Returns if property is visible.</summary>
		public bool Visible
		{
			[SecuritySafeCritical]
			get
			{
				System.Int16 Visible;
				Marshal.ThrowExceptionForHR(pGetVisible(pInterface, out Visible));

				// Uses the same mapping as Enabled: only -1 means visible, and any other value, 1
				// included, gives false.
				if(Visible != -1)
					return false;

				return true;
			}
		}

		#region Function prototypes.
		/// <summary>IDocPropertySet::get_Category</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetCategoryDelegate(
			[In] IntPtr pInterface, out PROPERTYCATEGORY Category);

		/// <summary>IDocPropertySet::get_Count</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetCountDelegate(
			[In] IntPtr pInterface, out int Count);

		/// <summary>IDocPropertySet::get_DisplayName</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetDisplayNameDelegate(
			[In] IntPtr pInterface, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] out String DisplayName);

		/// <summary>IDocPropertySet::get_Enabled</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetEnabledDelegate(
			[In] IntPtr pInterface, out System.Int16 Enabled);

		/// <summary>IDocPropertySet::GetEnumValues</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetEnumValuesDelegate(
			[In] IntPtr pInterface, out IntPtr EnumValues);

		/// <summary>IDocPropertySet::get_FullName</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetFullNameDelegate(
			[In] IntPtr pInterface, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] out System.String Name);

		/// <summary>IDocPropertySet::GetItem</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetItemDelegate(
			[In] IntPtr pInterface, [In] Variant Index, out IntPtr Item);

		/// <summary>IDocPropertySet::get_Name</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetNameDelegate(
			[In] IntPtr pInterface, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] out System.String Name);

		/// <summary>IDocPropertySet::get_Type</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetTypeDelegate(
			[In] IntPtr pInterface, out PROPERTYTYPE Type);

		/// <summary>IDocPropertySet::get_Value</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetValueDelegate(
			[In] IntPtr pInterface, out Variant Value);

		/// <summary>IDocPropertySet::get_Visible</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetVisibleDelegate(
			[In] IntPtr pInterface, out System.Int16 Visible);

		/// <summary>IDocPropertySet::get__NewEnum</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int Get_NewEnumDelegate(
			[In] IntPtr pInterface, out IntPtr pEnum);

		/// <summary>IDocPropertySet::set_Value</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int SetValueDelegate(
			[In] IntPtr pInterface, [In] Variant value);

		#endregion
	}

	/// <summary>IDocPropertyEnumValues</summary>
	public class ConverterEnumValues
		: CoClass, System.Collections.IEnumerable
	{
		/// <summary>IDocPropertyEnumValues::new__enum</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Get_NewEnumDelegate pGet_NewEnum;
		/// <summary>IDocPropertyEnumValues::GetItem</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetItemDelegate pGetItem;
		/// <summary>IDocPropertyEnumValues::Get_Count</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetCountDelegate pGetCount;

		/// <summary>
		/// Returns this object's own table, which the constructor fills for the three functions
		/// this collection exposes.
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
		/// Created before the constructor runs, like the field in ConverterProperty.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal VTable vtable = new VTable();

		/// <param name="ptrinterface">Interface pointer.</param>
		/// <param name="addref">Increatse the reference conter.</param>
		[SecuritySafeCritical]
		internal ConverterEnumValues(System.IntPtr ptrinterface, bool addref)
		{
			// Initialize the properties.
			pInterface = ptrinterface;
			// Slot reading starts from the address Initialize returns, the same way as in
			// ConverterProperty.
			System.IntPtr vtableAddr = vtable.Initialize(pInterface, false);
			// Only three slots are read, in the order enumerator, item, count. Changing that order
			// would bind a delegate to the wrong native function.
			pGet_NewEnum = vtable.ReadFunction<Get_NewEnumDelegate>(ref vtableAddr);
			pGetItem = vtable.ReadFunction<GetItemDelegate>(ref vtableAddr);
			pGetCount = vtable.ReadFunction<GetCountDelegate>(ref vtableAddr);
			// addref true adds a reference for this wrapper. ConverterProperty.GetEnumValues
			// passes false.
			if(addref)
			{
				vtable.pAddRef(pInterface);
			}
		}

		/// <returns>An IEnumerator that allows iteration through the group of Properties.</returns>
		[SecuritySafeCritical]
		public IEnumerator GetEnumerator()
		{
			System.IntPtr pEnum;
			// A failing HRESULT throws before the pointer is inspected.
			Marshal.ThrowExceptionForHR(pGet_NewEnum(pInterface, out pEnum));
			// Items come back as ConverterEnumValue, not as the collection type. A zero pointer
			// gives null.
			return ((pEnum == System.IntPtr.Zero) ? null : new Enumerator<ConverterEnumValue>(pEnum));
		}

		/// <summary>Returns the requested sub items.</summary>
		/// <param name="Index">Index of the requested sub itme.</param>
		/// <param name="Item">Returns the requested subitem.</param>
		[SecuritySafeCritical]
		public void GetItem(Object Index, out ConverterEnumValue Item)
		{
			// The index is turned into a Variant, as in ConverterProperty.GetItem. The native
			// collection decides how it is interpreted.
			var varIndex = Variant.ToVariant(Index);
			System.IntPtr pItem;
			Marshal.ThrowExceptionForHR(pGetItem(pInterface, varIndex, out pItem));
			// Frees the index Variant's contents after the native lookup has returned.
			varIndex.Clear();
			// A zero pointer gives null, and any other pointer is wrapped with addref false.
			Item = (pItem == System.IntPtr.Zero) ? null : new ConverterEnumValue(pItem, false);
		}

		/// <summary>Returns the number of sub properties.</summary>
		public int Count
		{
			[SecuritySafeCritical]
			get
			{
				int Count;
				// Reads the count live from the native collection on each access.
				Marshal.ThrowExceptionForHR(pGetCount(pInterface, out Count));
				return Count;
			}
		}

		#region Function prototypes.
		/// <summary>IDocPropertySet::get_Count</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetCountDelegate(
			[In] IntPtr pInterface, out int Count);

		/// <summary>IDocPropertySet::GetItem</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetItemDelegate(
			[In] IntPtr pInterface, [In] Variant Index, out IntPtr Item);

		/// <summary>IDocPropertySet::get__NewEnum</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int Get_NewEnumDelegate(
			[In] IntPtr pInterface, out IntPtr pEnum);

		#endregion
	}

	/// <summary>IDocPropertyEnumValue</summary>
	public class ConverterEnumValue
		: CoClass
	{
		/// <summary>IDocPropertyEnumValue::get_Value</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetValueDelegate pGetValue;
		/// <summary>IDocPropertyEnumValue::get_Name</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetNameDelegate pGetName;
		/// <summary>IDocPropertyEnumValue::get_DisplayName</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetDisplayNameDelegate pGetDisplayName;
		/// <summary>IDocPropertyEnumValue::get_Enabled</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetEnabledDelegate pGetEnabled;

		/// <summary>
		/// Exposes the table filled below for the four value functions.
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
		/// Created by the field initializer before the constructor body runs.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal VTable vtable = new VTable();

		/// <param name="ptrinterface">Interface pointer.</param>
		/// <param name="addref">Increatse the reference conter.</param>
		[SecuritySafeCritical]
		internal ConverterEnumValue(System.IntPtr ptrinterface, bool addref)
		{
			// Initialize the properties.
			pInterface = ptrinterface;
			// Reads start at the returned address and move forward, as in the other two classes.
			System.IntPtr vtableAddr = vtable.Initialize(pInterface, false);
			// The slot order here is value, name, display name, enabled. It must match the native
			// table, because each read consumes the next slot.
			pGetValue = vtable.ReadFunction<GetValueDelegate>(ref vtableAddr);
			pGetName = vtable.ReadFunction<GetNameDelegate>(ref vtableAddr);
			pGetDisplayName = vtable.ReadFunction<GetDisplayNameDelegate>(ref vtableAddr);
			pGetEnabled = vtable.ReadFunction<GetEnabledDelegate>(ref vtableAddr);
			// addref true takes an extra reference. Both ConverterEnumValues.GetItem and
			// enumeration produce instances without one.
			if(addref)
			{
				vtable.pAddRef(pInterface);
			}
		}

		/// <summary>Returns the display name.</summary>
		public string DisplayName
		{
			[SecuritySafeCritical]
			get
			{
				string DisplayName;
				// The string is converted by the NativeBstrMarshaler named on the delegate.
				Marshal.ThrowExceptionForHR(pGetDisplayName(pInterface, out DisplayName));
				return DisplayName;
			}
		}

		/// <summary>If property is enabled.</summary>
		public bool Enabled
		{
			[SecuritySafeCritical]
			get
			{
				// Same 16-bit flag convention as in ConverterProperty.
				System.Int16 Enabled;
				Marshal.ThrowExceptionForHR(pGetEnabled(pInterface, out Enabled));

				// Only -1 maps to true. Any other value, 1 included, gives false.
				if(Enabled != -1)
					return false;

				return true;
			}
		}

		/// <summary>Returns property name.</summary>
		public string Name
		{
			[SecuritySafeCritical]
			get
			{
				string Name;
				// Read live on each access through the custom string marshaler.
				Marshal.ThrowExceptionForHR(pGetName(pInterface, out Name));
				return Name;
			}
		}

		/// <summary>Returns property value.</summary>
		public int Value
		{
			[SecuritySafeCritical]
			get
			{
				// Unlike ConverterProperty.Value, this is a plain int received directly through
				// the out parameter, with no Variant conversion and nothing to clear.
				int Value;
				Marshal.ThrowExceptionForHR(pGetValue(pInterface, out Value));
				return Value;
			}
		}

		#region Function prototypes.
		/// <summary>IDocPropertySet::get_DisplayName</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetDisplayNameDelegate(
			[In] IntPtr pInterface, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] out System.String DisplayName);

		/// <summary>IDocPropertySet::get_Enabled</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetEnabledDelegate(
			[In] IntPtr pInterface, out System.Int16 Enabled);

		/// <summary>IDocPropertySet::get_Name</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetNameDelegate(
			[In] IntPtr pInterface, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] out System.String Name);

		/// <summary>IDocPropertySet::get_Value</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetValueDelegate(
			[In] IntPtr pInterface, out int Value);

		#endregion
	}
}
