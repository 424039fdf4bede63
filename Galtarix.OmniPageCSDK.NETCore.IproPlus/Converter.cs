/*
 * Wraps a native COM-style converter object: the constructor reads one function pointer per vtable
 * slot into typed delegates, and every public member then calls its delegate with the stored
 * interface pointer as the first argument. Each native call returns an HRESULT that
 * Marshal.ThrowExceptionForHR turns into an exception on failure, so callers see exceptions rather
 * than status codes. Returned interface pointers are wrapped without an extra AddRef, and a zero
 * pointer becomes a null wrapper. Strings, string arrays and variants cross the boundary through
 * the custom marshalers and the Variant helper, and temporary variants are cleared after use.
 */
#pragma warning disable
namespace Galtarix.OmniPageCSDK.IproPlus
{
	using System;
	using System.CodeDom.Compiler;
	using System.ComponentModel;
	using System.Collections;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Diagnostics.CodeAnalysis;
	using System.Runtime.ConstrainedExecution;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	using System.Runtime.InteropServices.ComTypes;
	using System.Security;
	using System.Security.Permissions;
	using Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers;

	/// <summary>
	/// Derives from CoClass for the shared interface pointer and vtable handling, and implements
	/// the non-generic IEnumerable so a converter can be walked with foreach through the native
	/// enumerator slot.
	/// </summary>
	public class Converter : CoClass, System.Collections.IEnumerable
	{
		/// <summary>
		/// Exposes the base vtable entries such as pAddRef, and is handed to CoClass through the
		/// VTable override so the base class and this class work on the same instance.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		internal VTable vtable = new VTable();
		/// <summary>
		/// Every delegate type below mirrors one native slot: the interface pointer comes first as
		/// the explicit this argument, and the int result is an HRESULT. This slot returns a raw
		/// enumerator pointer that GetEnumerator wraps.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal delegate int Get_NewEnumDelegate([In]IntPtr pInterface, out IntPtr pEnum);
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		internal Get_NewEnumDelegate pGet_NewEnum;
		/// <summary>
		/// Property lookup by full name; the name goes in through the custom BSTR marshaler and the
		/// value comes back as a Variant that the caller must convert and then clear.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal delegate int GetPropertyDelegate([In]IntPtr pInterface, [In] [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] string FullName, out Variant Property);
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetPropertyDelegate pGetProperty;
		/// <summary>
		/// Counterpart to the property getter; the Variant is passed by value and stays owned by
		/// the managed caller, which clears it after the call.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int SetPropertyDelegate([In]IntPtr pInterface, [In] [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] string FullName, [In] Variant value);
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal SetPropertyDelegate pSetProperty;
		/// <summary>
		/// The name comes back as an out string through the BSTR marshaler, so the managed side
		/// receives a string rather than a pointer.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetNameDelegate([In]IntPtr pInterface, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] out string Name);
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetNameDelegate pGetName;

		/// <summary>
		/// Same shape as GetNameDelegate but a separate slot at its own position, so the two cannot
		/// be merged.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetDisplayNameDelegate([In]IntPtr pInterface, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] out string Name);
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetDisplayNameDelegate pGetDisplayName;
		/// <summary>
		/// Returns a raw engine interface pointer, which GetEngine wraps.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetEngineDelegate([In]IntPtr pInterface, out IntPtr Engine);
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetEngineDelegate pGetEngine;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int SetDefaultsDelegate([In]IntPtr pInterface);
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal SetDefaultsDelegate pSetDefaults;
		/// <summary>
		/// The file name travels as a BSTR; any rule about the path is enforced natively and
		/// reported only through the HRESULT.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int LoadSettingsDelegate([In]IntPtr pInterface, [In] [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] string FileName);
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal LoadSettingsDelegate pLoadSettings;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int SaveSettingsDelegate([In]IntPtr pInterface, [In] [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] string FileName);
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal SaveSettingsDelegate pSaveSettings;
		/// <summary>
		/// Reports the flag as a 16-bit OLE boolean, which the Cloned property compares against -1.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetClonedDelegate([In]IntPtr pInterface, out short Cloned);
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetClonedDelegate pGetCloned;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetParentDelegate([In]IntPtr pInterface, out IntPtr Parent);
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetParentDelegate pGetParent;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetFileOptionDelegate([In]IntPtr pInterface, out CONV_FILEOPTIONS Option);
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetFileOptionDelegate pGetFileOption;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int SetFileOptionDelegate([In]IntPtr pInterface, [In] CONV_FILEOPTIONS value);
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal SetFileOptionDelegate pSetFileOption;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetFormattingLevelDelegate([In]IntPtr pInterface, out CONV_FORMATLEVEL Level);
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetFormattingLevelDelegate pGetFormattingLevel;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int SetFormattingLevelDelegate([In]IntPtr pInterface, [In] CONV_FORMATLEVEL value);
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal SetFormattingLevelDelegate pSetFormattingLevel;
		/// <summary>
		/// Takes the index as a Variant, so whatever object the caller passes can be forwarded once
		/// Variant.ToVariant has converted it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int ItemDelegate([In]IntPtr pInterface, [In] Variant Index, out IntPtr Item);
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal ItemDelegate pItem;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetCountDelegate([In]IntPtr pInterface, out int Count);
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetCountDelegate pGetCount;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetExtensionDelegate([In]IntPtr pInterface, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] out string Extension);
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetExtensionDelegate pGetExtension;
		/// <summary>
		/// Receives another wrapper's raw interface pointer, or zero when the managed argument is
		/// null, and returns a new converter pointer.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int CloneAtDelegate([In]IntPtr pInterface, [In] IntPtr SettingManager, out IntPtr Result);
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal CloneAtDelegate pCloneAt;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int CopyToDelegate([In]IntPtr pInterface, [In] IntPtr SettingManager);
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal CopyToDelegate pCopyTo;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int CopyFromDelegate([In]IntPtr pInterface, [In] IntPtr SettingManager);
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal CopyFromDelegate pCopyFrom;
		/// <summary>
		/// Returns two string arrays through the custom safe-array marshaler, one for names and one
		/// for sub-paths.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetChildConvertersDelegate([In]IntPtr pInterface, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeSafeArrayMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] out string[] Names, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeSafeArrayMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] out string[] SubPathes);
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetChildConvertersDelegate pGetChildConverters;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int SetChildConvertersDelegate([In]IntPtr pInterface, [In] [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeSafeArrayMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] string[] Names, [In] [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeSafeArrayMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] string[] SubPathes);
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal SetChildConvertersDelegate pSetChildConverters;
		/// <summary>
		/// Lets CoClass reach this instance's vtable without knowing the derived type.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal override VTable VTable => vtable;
		/// <summary>
		/// Pass addref true when the pointer is borrowed and the wrapper must take its own
		/// reference; pass false when the pointer already carries a reference for the caller, as
		/// COM out parameters do, which is how every wrapper created in this file is built.
		/// </summary>
		[SecuritySafeCritical]
		internal Converter(IntPtr ptrinterface, bool addref)
		{
			pInterface = ptrinterface;
			// Initialize returns a cursor, nextvtbl, from which the converter-specific slots are
			// then read.
			var nextvtbl = vtable.Initialize(pInterface, false);
			// Each ReadFunction call takes the cursor by ref and moves it on, so these lines must
			// stay in exactly this order; swapping two would bind a delegate to the wrong native
			// function with a mismatched signature.
			pGet_NewEnum = vtable.ReadFunction<Get_NewEnumDelegate>(ref nextvtbl);
			pGetProperty = vtable.ReadFunction<GetPropertyDelegate>(ref nextvtbl);
			pSetProperty = vtable.ReadFunction<SetPropertyDelegate>(ref nextvtbl);
			pGetName = vtable.ReadFunction<GetNameDelegate>(ref nextvtbl);
			pGetDisplayName = vtable.ReadFunction<GetDisplayNameDelegate>(ref nextvtbl);
			pGetEngine = vtable.ReadFunction<GetEngineDelegate>(ref nextvtbl);
			pSetDefaults = vtable.ReadFunction<SetDefaultsDelegate>(ref nextvtbl);
			pLoadSettings = vtable.ReadFunction<LoadSettingsDelegate>(ref nextvtbl);
			pSaveSettings = vtable.ReadFunction<SaveSettingsDelegate>(ref nextvtbl);
			pGetCloned = vtable.ReadFunction<GetClonedDelegate>(ref nextvtbl);
			pGetParent = vtable.ReadFunction<GetParentDelegate>(ref nextvtbl);
			pGetFileOption = vtable.ReadFunction<GetFileOptionDelegate>(ref nextvtbl);
			pSetFileOption = vtable.ReadFunction<SetFileOptionDelegate>(ref nextvtbl);
			pGetFormattingLevel = vtable.ReadFunction<GetFormattingLevelDelegate>(ref nextvtbl);
			pSetFormattingLevel = vtable.ReadFunction<SetFormattingLevelDelegate>(ref nextvtbl);
			pItem = vtable.ReadFunction<ItemDelegate>(ref nextvtbl);
			pGetCount = vtable.ReadFunction<GetCountDelegate>(ref nextvtbl);
			pGetExtension = vtable.ReadFunction<GetExtensionDelegate>(ref nextvtbl);
			pCloneAt = vtable.ReadFunction<CloneAtDelegate>(ref nextvtbl);
			pCopyTo = vtable.ReadFunction<CopyToDelegate>(ref nextvtbl);
			pCopyFrom = vtable.ReadFunction<CopyFromDelegate>(ref nextvtbl);
			pGetChildConverters = vtable.ReadFunction<GetChildConvertersDelegate>(ref nextvtbl);
			pSetChildConverters = vtable.ReadFunction<SetChildConvertersDelegate>(ref nextvtbl);
			// The reference is taken only after all slots have been read.
			if (addref)
				vtable.pAddRef(pInterface);
		}
		[SecuritySafeCritical]
		public System.Collections.IEnumerator GetEnumerator()
		{
			IntPtr ppUnkEnum;
			// A zero enumerator pointer with a success HRESULT yields null rather than an empty
			// enumerator, so code that calls GetEnumerator directly must check for null.
			var hr = pGet_NewEnum(pInterface, out ppUnkEnum);
			Marshal.ThrowExceptionForHR(hr);
			return (ppUnkEnum != IntPtr.Zero) ? (System.Collections.IEnumerator) new Enumerator<ConverterProperty>(ppUnkEnum) : null;
		}
		[SecuritySafeCritical]
		public void GetEngine(out Engine Engine)
		{
			// The engine wrapper is built with addref false because the out pointer already holds
			// the reference this wrapper will own.
			var hr = pGetEngine(pInterface, out var pEngine);
			Marshal.ThrowExceptionForHR(hr);
			Engine = (pEngine == IntPtr.Zero) ? null : new Engine(pEngine, false);
		}
		[SecuritySafeCritical]
		public void SetDefaults()
		{
			var hr = pSetDefaults(pInterface);
			Marshal.ThrowExceptionForHR(hr);
		}
		[SecuritySafeCritical]
		public void LoadSettings(string FileName)
		{
			// Any failure to load surfaces only as the exception thrown on the next line; nothing
			// is returned on success.
			var hr = pLoadSettings(pInterface, FileName);
			Marshal.ThrowExceptionForHR(hr);
		}
		[SecuritySafeCritical]
		public void SaveSettings(string FileName)
		{
			var hr = pSaveSettings(pInterface, FileName);
			Marshal.ThrowExceptionForHR(hr);
		}
		[SecuritySafeCritical]
		public void GetParent(out Converter Parent)
		{
			// Parent is null whenever the native side returns a zero pointer; otherwise the new
			// wrapper owns the returned reference.
			var hr = pGetParent(pInterface, out var pParent);
			Marshal.ThrowExceptionForHR(hr);
			Parent = (pParent == IntPtr.Zero) ? null : new Converter(pParent, false);
		}
		[SecuritySafeCritical]
		public void Item(object Index, out ConverterProperty Item)
		{
			// The index is turned into a native Variant and cleared right after the call and
			// before the HRESULT check, so it is released whether the call succeeded or failed.
			var variantIndex = Variant.ToVariant(Index);
			var hr = pItem(pInterface, variantIndex, out var pItemResult);
			variantIndex.Clear();
			Marshal.ThrowExceptionForHR(hr);
			Item = (pItemResult == IntPtr.Zero) ? null : new ConverterProperty(pItemResult, false);
		}
		[SecuritySafeCritical]
		public void CloneAt(SettingManager SettingManager, out Converter Result)
		{
			// A null SettingManager is sent as a zero pointer rather than throwing here; the
			// native side decides whether that is accepted.
			var hr = pCloneAt(pInterface, (SettingManager == null) ? IntPtr.Zero : SettingManager.pInterface, out var pResult);
			Marshal.ThrowExceptionForHR(hr);
			Result = (pResult == IntPtr.Zero) ? null : new Converter(pResult, false);
		}
		[SecuritySafeCritical]
		public void CopyTo(SettingManager SettingManager)
		{
			// Same null handling as CloneAt; CopyTo and CopyFrom differ only in which native slot
			// they call.
			var hr = pCopyTo(pInterface, (SettingManager == null) ? IntPtr.Zero : SettingManager.pInterface);
			Marshal.ThrowExceptionForHR(hr);
		}
		[SecuritySafeCritical]
		public void CopyFrom(SettingManager SettingManager)
		{
			var hr = pCopyFrom(pInterface, (SettingManager == null) ? IntPtr.Zero : SettingManager.pInterface);
			Marshal.ThrowExceptionForHR(hr);
		}
		[SecuritySafeCritical]
		public void GetChildConverters(out string[] Names, out string[] SubPathes)
		{
			// The marshaler fills both out arrays straight from the native call; nothing is copied
			// or checked on the managed side.
			var hr = pGetChildConverters(pInterface, out Names, out SubPathes);
			Marshal.ThrowExceptionForHR(hr);
		}
		[SecuritySafeCritical]
		public void SetChildConverters(string[] Names, string[] SubPathes)
		{
			// The arrays are handed to the marshaler as given, with no length or null check here.
			var hr = pSetChildConverters(pInterface, Names, SubPathes);
			Marshal.ThrowExceptionForHR(hr);
		}
		public bool Cloned
		{
			[SecuritySafeCritical]
			get
			{
				var hr = pGetCloned(pInterface, out var oleboolCloned);
				Marshal.ThrowExceptionForHR(hr);
				// OLE booleans use -1 for true and 0 for false, so only -1 maps to true; a native
				// value of 1, for example, would read as false.
				return (oleboolCloned == -1);
			}
		}
		public int Count
		{
			[SecuritySafeCritical]
			get
			{
				// Read from the native object on every access and never cached, so each read costs
				// a native call.
				var hr = pGetCount(pInterface, out var nCount);
				Marshal.ThrowExceptionForHR(hr);
				return nCount;
			}
		}
		public string DisplayName
		{
			[SecuritySafeCritical]
			get
			{
				// The BSTR marshaler turns the native string into an ordinary managed string
				// before it is returned.
				var hr = pGetDisplayName(pInterface, out var pszName);
				Marshal.ThrowExceptionForHR(hr);
				return pszName;
			}
		}
		public string Extension
		{
			[SecuritySafeCritical]
			get
			{
				var hr = pGetExtension(pInterface, out var pszExtension);
				Marshal.ThrowExceptionForHR(hr);
				return pszExtension;
			}
		}
		public CONV_FILEOPTIONS FileOption
		{
			[SecuritySafeCritical]
			get
			{
				// The enum value is passed through unchanged in both directions, so any range
				// check happens natively and shows up only as a failure HRESULT.
				var hr = pGetFileOption(pInterface, out var enumOption);
				Marshal.ThrowExceptionForHR(hr);
				return enumOption;
			}
			[SecuritySafeCritical]
			set
			{
				var hr = pSetFileOption(pInterface, value);
				Marshal.ThrowExceptionForHR(hr);
			}
		}
		public CONV_FORMATLEVEL FormattingLevel
		{
			[SecuritySafeCritical]
			get
			{
				// Getter and setter use separate slots, read at different positions in the
				// constructor.
				var hr = pGetFormattingLevel(pInterface, out var enumLevel);
				Marshal.ThrowExceptionForHR(hr);
				return enumLevel;
			}
			[SecuritySafeCritical]
			set
			{
				var hr = pSetFormattingLevel(pInterface, value);
				Marshal.ThrowExceptionForHR(hr);
			}
		}
		public string Name
		{
			[SecuritySafeCritical]
			get
			{
				var hr = pGetName(pInterface, out var pszName);
				Marshal.ThrowExceptionForHR(hr);
				return pszName;
			}
		}
		/// <summary>
		/// IndexerName gives the indexer the name Property instead of the default Item, matching
		/// the native getter and setter slots it calls.
		/// </summary>
		[System.Runtime.CompilerServices.IndexerName("Property")]
		public object this[string FullName]
		{
			[SecuritySafeCritical]
			get
			{
				var hr = pGetProperty(pInterface, FullName, out var varProperty);
				Marshal.ThrowExceptionForHR(hr);
				// The Variant is converted to a managed object before Clear releases its native
				// contents; reversing the two would convert released data.
				var propertyValue = varProperty.ToObject();
				varProperty.Clear();
				return propertyValue;
			}
			[SecuritySafeCritical]
			set
			{
				// The managed value is converted into a native Variant for the call and cleared
				// afterwards, since the setter delegate does not take ownership of it.
				var variantvalue = Variant.ToVariant(value);
				var hr = pSetProperty(pInterface, FullName, variantvalue);
				Marshal.ThrowExceptionForHR(hr);
				variantvalue.Clear();
			}
		}
	}
}
