/*
 * Wraps one node of a native settings tree, reached through a raw interface pointer, as a managed
 * object. The constructor walks the interface's function table once and binds each slot, in order,
 * to a delegate field. Every public member then calls its delegate with pInterface and turns a
 * failing HRESULT into an exception through Marshal.ThrowExceptionForHR. Values cross as Variant
 * structs: inputs are built with Variant.ToVariant and cleared after the call, and outputs are
 * turned into objects with ToObject and then cleared. Flags cross as shorts where -1 means true.
 * Child nodes that the native side hands back are wrapped in new SettingNode instances without an
 * extra AddRef.
 */
using Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers;
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Security;

namespace Galtarix.OmniPageCSDK.IproPlus
{
#pragma warning disable CS0414

 /// <summary>
 /// Besides exposing the node's own value, the node is a collection of child nodes: Count, GetItem
 /// and GetEnumerator reach children, and the Add*Setting and DeleteSetting methods change them.
 /// </summary>
 public class SettingNode: CoClass, IEnumerable
 {
  /// <summary>
  /// Each delegate field below is bound by the constructor to one function-table slot and is called
  /// with pInterface as its first argument; the fields stay hidden from editors and debuggers
  /// because callers use the public wrappers.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal GetNameDelegate pGetName;
  [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal GetFullNameDelegate pGetFullName;
  [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal GetHasSettingDelegate pGetHasSetting;
  [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal GetTypeDelegate pGetType;
  [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal GetArraySizeDelegate pGetArraySize;
  [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal DefaultValueDelegate pDefaultValue;
  [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal SetValueDelegate pSetValue;
  [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal GetValueDelegate pGetValue;
  [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal GetSymbolicValueDelegate pGetSymbolicValue;
  [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal IsFlagSetDelegate pIsFlagSet;
  [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal Get_NewEnumDelegate pGet_NewEnum;
  [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal GetCountDelegate pGetCount;
  [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal GetItemDelegate pGetItem;
  [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal SaveDelegate pSave;
  [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal SetToDefaultDelegate pSetToDefault;
  [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal SetToDefaultAtDelegate pSetToDefaultAt;
  [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal AddBasicSettingDelegate pAddBasicSetting;
  [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal AddArraySettingDelegate pAddArraySetting;
  [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal AddEnumSettingDelegate pAddEnumSetting;
  [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal DeleteSettingDelegate pDeleteSetting;
  [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal GetEnumInfoDelegate pGetEnumInfo;

  /// <summary>
  /// Function-table reader owned by this instance; the VTable override hands it to the CoClass
  /// base, which can then reach shared slots such as pAddRef.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal VTable vtable = new VTable();
  [EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
  internal override VTable VTable
    { get { return vtable;  } }

  /// <summary>
  /// addref decides whether this wrapper takes its own reference on the pointer; callers that
  /// already own a reference, such as the out pointers from GetItem and the Add*Setting methods,
  /// pass false so that no extra count is added.
  /// </summary>
  [SecuritySafeCritical]
  internal SettingNode(IntPtr ptrinterface, bool addref)
  {
   this.pInterface = ptrinterface;
   // Initialize returns a cursor into the function table, and each ReadFunction below reads the
   // slot at that cursor and moves it forward, so the reads must stay in the native slot order.
   IntPtr vtbl = this.vtable.Initialize(this.pInterface, false);
   // Inserting, removing or reordering any of these lines shifts every later delegate onto the
   // wrong native function, because binding goes by position and not by name.
   pGetName = this.vtable.ReadFunction<GetNameDelegate>(ref vtbl);
   pGetFullName = this.vtable.ReadFunction<GetFullNameDelegate>(ref vtbl);
   pGetHasSetting = this.vtable.ReadFunction<GetHasSettingDelegate>(ref vtbl);
   pGetType = this.vtable.ReadFunction<GetTypeDelegate>(ref vtbl);
   pGetArraySize = this.vtable.ReadFunction<GetArraySizeDelegate>(ref vtbl);
   pDefaultValue = this.vtable.ReadFunction<DefaultValueDelegate>(ref vtbl);
   pSetValue = this.vtable.ReadFunction<SetValueDelegate>(ref vtbl);
   pGetValue = this.vtable.ReadFunction<GetValueDelegate>(ref vtbl);
   pGetSymbolicValue = this.vtable.ReadFunction<GetSymbolicValueDelegate>(ref vtbl);
   pIsFlagSet = this.vtable.ReadFunction<IsFlagSetDelegate>(ref vtbl);
   pGet_NewEnum = this.vtable.ReadFunction<Get_NewEnumDelegate>(ref vtbl);
   pGetCount = this.vtable.ReadFunction<GetCountDelegate>(ref vtbl);
   pGetItem = this.vtable.ReadFunction<GetItemDelegate>(ref vtbl);
   pSave = this.vtable.ReadFunction<SaveDelegate>(ref vtbl);
   pSetToDefault = this.vtable.ReadFunction<SetToDefaultDelegate>(ref vtbl);
   pSetToDefaultAt = this.vtable.ReadFunction<SetToDefaultAtDelegate>(ref vtbl);
   pAddBasicSetting = this.vtable.ReadFunction<AddBasicSettingDelegate>(ref vtbl);
   pAddArraySetting = this.vtable.ReadFunction<AddArraySettingDelegate>(ref vtbl);
   pAddEnumSetting = this.vtable.ReadFunction<AddEnumSettingDelegate>(ref vtbl);
   pDeleteSetting = this.vtable.ReadFunction<DeleteSettingDelegate>(ref vtbl);
   pGetEnumInfo = this.vtable.ReadFunction<GetEnumInfoDelegate>(ref vtbl);

   // The reference is taken only after every slot has been read, using the pAddRef function the
   // reader exposes.
   if(addref)
    this.vtable.pAddRef(this.pInterface);
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  internal delegate int GetNameDelegate(
   [In] IntPtr pInterface,
   [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] out string Name);

  /// <summary>
  /// Each read makes a fresh native call; the string comes back through NativeBstrMarshaler and
  /// nothing is cached here.
  /// </summary>
  public string Name{ [SecuritySafeCritical] get
  {
   string Name;
   Marshal.ThrowExceptionForHR(this.pGetName(this.pInterface, out Name));
   return Name;
  }
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  internal delegate int GetFullNameDelegate(
   [In] IntPtr pInterface,
   [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] out string FullName);

  public string FullName{ [SecuritySafeCritical] get
  {
   string FullName;
   Marshal.ThrowExceptionForHR(this.pGetFullName(this.pInterface, out FullName));
   return FullName;
  }
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  internal delegate int GetHasSettingDelegate(
   [In] IntPtr pInterface,
   out short HasSetting);

  /// <summary>
  /// The native call fills a short. Only -1 maps to true, so 0 and any other value, 1 included,
  /// give false.
  /// </summary>
  public bool HasSetting{ [SecuritySafeCritical] get
  {
   short HasSetting;
   Marshal.ThrowExceptionForHR(this.pGetHasSetting(this.pInterface, out HasSetting));
   if(HasSetting != -1) return false;
   return true;
  }
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  internal delegate int GetTypeDelegate(
   [In] IntPtr pInterface,
   out STSTYPES Type);

  /// <summary>
  /// Returns the native type code unchanged as an STSTYPES value.
  /// </summary>
  public STSTYPES Type{ [SecuritySafeCritical] get
  {
   STSTYPES Type;
   Marshal.ThrowExceptionForHR(this.pGetType(this.pInterface, out Type));
   return Type;
  }
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  internal delegate int GetArraySizeDelegate(
   [In] IntPtr pInterface,
   out int ArraySize);

  /// <summary>
  /// Read straight from the native side on every access, like the other properties.
  /// </summary>
  public int ArraySize{ [SecuritySafeCritical] get
  {
   int ArraySize;
   Marshal.ThrowExceptionForHR(this.pGetArraySize(this.pInterface, out ArraySize));
   return ArraySize;
  }
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  internal delegate int DefaultValueDelegate(
   [In] IntPtr pInterface,
   [In] int Index,
   out Variant DefaultValue);

  /// <summary>
  /// Index defaults to -1 and is passed on unchanged; the method applies no range check of its own,
  /// and any rejection comes back as a failing HRESULT.
  /// </summary>
  [SecuritySafeCritical]
  public object DefaultValue(
   int Index = -1)
  {
   Variant DefaultValue;
   Marshal.ThrowExceptionForHR(this.pDefaultValue(this.pInterface, Index, out DefaultValue));
   // ToObject has to run before Clear, because Clear releases what the Variant holds and the
   // managed copy must already exist by then.
   object rtv = DefaultValue.ToObject();
   DefaultValue.Clear();
   return rtv;
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  internal delegate int SetValueDelegate(
   [In] IntPtr pInterface,
   [In] int Index,
   [In] Variant Value);

  [SecuritySafeCritical]
  public void SetValue(
   int Index,
   object Value)
  {
   // The object is packed into a Variant for the call, and the Variant is cleared only after the
   // native side has returned.
   Variant vValue = Variant.ToVariant(Value);
   Marshal.ThrowExceptionForHR(this.pSetValue(this.pInterface, Index, vValue));
   vValue.Clear();
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  internal delegate int GetValueDelegate(
   [In] IntPtr pInterface,
   [In] int Index,
   out Variant Value);

  [SecuritySafeCritical]
  public object GetValue(
   int Index = -1)
  {
   Variant Value;
   Marshal.ThrowExceptionForHR(this.pGetValue(this.pInterface, Index, out Value));
   // Same order as DefaultValue: convert first, then clear the native Variant.
   object rtv = Value.ToObject();
   Value.Clear();
   return rtv;
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  internal delegate int GetSymbolicValueDelegate(
   [In] IntPtr pInterface,
   [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] out string SymbolicValue);

  /// <summary>
  /// Returns the node's value in text form as the native side gives it, rather than as a Variant.
  /// </summary>
  public string SymbolicValue{ [SecuritySafeCritical] get
  {
   string SymbolicValue;
   Marshal.ThrowExceptionForHR(this.pGetSymbolicValue(this.pInterface, out SymbolicValue));
   return SymbolicValue;
  }
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  internal delegate int IsFlagSetDelegate(
   [In] IntPtr pInterface,
   [In] STSAPICONSTANTS Flag,
   out short Set);

  /// <summary>
  /// Flag is passed through as an STSAPICONSTANTS value; as with HasSetting, only -1 in the result
  /// short counts as set.
  /// </summary>
  [SecuritySafeCritical]
  public bool IsFlagSet(STSAPICONSTANTS Flag)
  {
   short Set;
   Marshal.ThrowExceptionForHR(this.pIsFlagSet(this.pInterface, Flag, out Set));
   if(Set != -1) return false;
   return true;
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  internal delegate int Get_NewEnumDelegate(
   [In] IntPtr pInterface,
   out IntPtr pEnum);

  [EditorBrowsable(EditorBrowsableState.Never)]
  internal delegate int GetCountDelegate(
   [In] IntPtr pInterface,
   out int Count);

  [EditorBrowsable(EditorBrowsableState.Never)]
  internal delegate int GetItemDelegate(
   [In] IntPtr pInterface,
   [In] Variant Item,
   out IntPtr SettingNode);

  /// <summary>
  /// Gives the number of child nodes as the native side reports it.
  /// </summary>
  public int Count{ [SecuritySafeCritical] get
  {
   int Count;
   Marshal.ThrowExceptionForHR(this.pGetCount(this.pInterface, out Count));
   return Count;
  }
  }

  [SecuritySafeCritical]
  public IEnumerator GetEnumerator()
  {
   IntPtr pEnum;
   Marshal.ThrowExceptionForHR(this.pGet_NewEnum(this.pInterface, out pEnum));
   // A nonzero enumerator pointer is wrapped in an Enumerator<SettingNode>, which yields the child
   // nodes; a zero pointer makes this method return null instead of an empty enumerator.
   return pEnum!=IntPtr.Zero?new Enumerator<SettingNode>(pEnum):null;
  }

  [SecuritySafeCritical]
  public void GetItem(
   object Item,
   out SettingNode SettingNode)
  {
   // Item is packed into a Variant, so any type the native side accepts as a key can be passed
   // through unchanged.
   Variant vItem = Variant.ToVariant(Item);
   IntPtr pSettingNode;
   Marshal.ThrowExceptionForHR(this.pGetItem(this.pInterface, vItem, out pSettingNode));
   vItem.Clear();
   // A zero pointer becomes null rather than an exception, so callers must check SettingNode after
   // a successful call; false means the wrapper keeps the reference that came with the out
   // pointer.
   SettingNode = pSettingNode == IntPtr.Zero ? null : new SettingNode(pSettingNode, false);
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  internal delegate int SaveDelegate(
   [In] IntPtr pInterface,
   [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] string FileName,
   [In] short Full,
   [In] short Append);

  [SecuritySafeCritical]
  public void Save(
   string FileName,
   bool Full = false,
   bool Append = false)
  {
   // Each bool is mapped to -1 or 0. For example, Full true with Append false sends -1 and 0;
   // defaults to false for both.
   Marshal.ThrowExceptionForHR(this.pSave(this.pInterface, FileName, (short)(Full?-1:0), (short)(Append?-1:0)));
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  internal delegate int SetToDefaultDelegate(
   [In] IntPtr pInterface,
   [In] short Recursive);

  [SecuritySafeCritical]
  public void SetToDefault(
   bool Recursive = false)
  {
   // Recursive is sent as -1 when true and 0 when false; false is the default.
   Marshal.ThrowExceptionForHR(this.pSetToDefault(this.pInterface, (short)(Recursive?-1:0)));
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  internal delegate int SetToDefaultAtDelegate(
   [In] IntPtr pInterface,
   [In] int Index);

  [SecuritySafeCritical]
  public void SetToDefaultAt(
   int Index)
  {
   // Index goes to the native side unchecked, as in SetValue.
   Marshal.ThrowExceptionForHR(this.pSetToDefaultAt(this.pInterface, Index));
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  internal delegate int AddBasicSettingDelegate(
   [In] IntPtr pInterface,
   [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] string Name,
   [In] Variant DefaultValue,
   [In] int Flags,
   out IntPtr SettingNode);
  
  [SecuritySafeCritical]
  public void AddBasicSetting(
   string Name,
   object DefaultValue,
   [Optional,DefaultParameterValue(0)] int Flags,
   out SettingNode SettingNode)
  {
   // The default value is packed into a Variant; the new node comes back through the out pointer
   // and is wrapped below.
   Variant vDefaultValue = Variant.ToVariant(DefaultValue);
   IntPtr pSettingNode;
   Marshal.ThrowExceptionForHR(this.pAddBasicSetting(this.pInterface, Name, vDefaultValue, Flags, out pSettingNode));
   vDefaultValue.Clear();
   // Zero pointer gives null, and any other pointer gives a wrapper that owns the returned
   // reference, as in GetItem.
   SettingNode = pSettingNode == IntPtr.Zero ? null : new SettingNode(pSettingNode, false);
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  internal delegate int AddArraySettingDelegate(
   [In] IntPtr pInterface,
   [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] string Name,
   [In] Variant DefaultValues,
   [In] int Flags,
   out IntPtr SettingNode);
  
  [SecuritySafeCritical]
  public void AddArraySetting(
   string Name,
   object DefaultValues,
   [Optional,DefaultParameterValue(0)] int Flags,
   out SettingNode SettingNode)
  {
   // DefaultValues is packed into a single Variant, so the array must be something
   // Variant.ToVariant can convert; Flags defaults to 0.
   Variant vDefaultValues = Variant.ToVariant(DefaultValues);
   IntPtr pSettingNode;
   Marshal.ThrowExceptionForHR(this.pAddArraySetting(this.pInterface, Name, vDefaultValues, Flags, out pSettingNode));
   vDefaultValues.Clear();
   SettingNode = pSettingNode == IntPtr.Zero ? null : new SettingNode(pSettingNode, false);
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  internal delegate int AddEnumSettingDelegate(
   [In] IntPtr pInterface,
   [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] string Name,
   [In] int DefaultValue,
   [In] Variant EnumValues,
   [In] Variant EnumNames,
   [In] int Flags,
   out IntPtr SettingNode);
  
  [SecuritySafeCritical]
  public void AddEnumSetting(
   string Name,
   int DefaultValue,
   object EnumValues,
   object EnumNames,
   [Optional,DefaultParameterValue(0)] int Flags,
   out SettingNode SettingNode)
  {
   // The values and the names are packed into two separate Variants and passed side by side in
   // that order; DefaultValue stays a plain int.
   Variant vEnumValues = Variant.ToVariant(EnumValues);
   Variant vEnumNames = Variant.ToVariant(EnumNames);
   IntPtr pSettingNode;
   Marshal.ThrowExceptionForHR(this.pAddEnumSetting(this.pInterface, Name, DefaultValue, vEnumValues, vEnumNames, Flags, out pSettingNode));
   vEnumValues.Clear();
   vEnumNames.Clear();
   // Both Variants are cleared before the node is wrapped, so the result handling matches
   // AddBasicSetting.
   SettingNode = pSettingNode == IntPtr.Zero ? null : new SettingNode(pSettingNode, false);
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  internal delegate int DeleteSettingDelegate(
   [In] IntPtr pInterface,
   [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] string Name,
   [In] short Recursive);

  [SecuritySafeCritical]
  public void DeleteSetting(
   string Name,
   bool Recursive = false)
  {
   // The child is chosen by Name, and Recursive defaults to false, which is sent as 0.
   Marshal.ThrowExceptionForHR(this.pDeleteSetting(this.pInterface, Name, (short)(Recursive?-1:0)));
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  internal delegate int GetEnumInfoDelegate(
   [In] IntPtr pInterface,
   out Variant EnumValues,
   out Variant EnumNames);

  [SecuritySafeCritical]
  public void GetEnumInfo(
   out object EnumValues,
   out object EnumNames)
  {
   Variant vEnumValues;
   Variant vEnumNames;
   Marshal.ThrowExceptionForHR(this.pGetEnumInfo(this.pInterface, out vEnumValues, out vEnumNames));
   // Each output is converted and then cleared before the next one is handled, so both native
   // Variants are released once the managed copies exist.
   EnumValues = vEnumValues.ToObject();
   vEnumValues.Clear();
   EnumNames = vEnumNames.ToObject();
   vEnumNames.Clear();
  }

 }
#pragma warning restore CS0414
}
