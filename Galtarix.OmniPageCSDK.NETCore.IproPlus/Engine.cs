/*
 * Wraps a native engine object reached through a raw interface pointer and exposes its functions
 * as .NET methods, properties and events. Construction either creates the native object or adopts
 * an existing pointer. ReadFunctions then walks the native function table and binds each slot, in
 * a fixed order, to a typed stdcall delegate field. Every public member calls one of those
 * delegates with pInterface and turns a failing HRESULT into an exception through
 * Marshal.ThrowExceptionForHR; methods that yield sub-objects wrap the returned pointer, or give
 * null for a zero pointer. Events run the other way: the nested IEngineEvents builds a native
 * callback table that forwards into handlers stored on Engine, and Dispose and the finalizer
 * detach that sink.
 */
namespace Galtarix.OmniPageCSDK.IproPlus
{
	using System;
	using System.Diagnostics;
	using System.Runtime.InteropServices;
	using System.ComponentModel;
	using System.Security;

	using Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers;

	/// <summary>
	/// The pInterface field used throughout is set in the constructors and passed as the first
	/// argument of every native call, so a maintainer must never call a member before one of the
	/// constructors has bound both pInterface and the delegate fields.
	/// </summary>
	public class Engine : CoClass
	{
		/// <summary>
		/// Every native-call delegate below has the same shape: stdcall, the interface pointer as
		/// first argument, and an I4 return that is an HRESULT the public wrapper checks. An out
		/// IntPtr is a raw pointer to another native object; here it is wrapped as BarcodeTypes by
		/// GetBarcodeTypes.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.I4)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetBarcodeTypesDelegate
		(
			[In] IntPtr pInterface,
			[Out] out IntPtr BarcodeTypes
		);

		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.I4)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetConvertersDelegate
		(
			[In] IntPtr pInterface,
			[Out] out IntPtr Converters
		);

		/// <summary>
		/// The DIALOG_FOLDER value selects which folder is queried; the resulting native string
		/// comes back through NativeBstrMarshaler, which produces the managed String the public
		/// GetDialogFolderPath returns.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.I4)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetDialogFolderPathDelegate
		(
			[In] IntPtr pInterface,
			[In] DIALOG_FOLDER Type,
			[MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] [Out] out String Path
		);

		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.I4)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetDocumentClassifierProjectsDelegate
		(
			[In] IntPtr pInterface,
			[Out] out IntPtr DocumentClassifierProjects
		);

		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.I4)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetDocumentsDelegate
		(
			[In] IntPtr pInterface,
			[Out] out IntPtr Documents
		);

		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.I4)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetEmptyWFInfoDelegate
		(
			[In] IntPtr pInterface,
			[Out] out IntPtr WFDescInfo
		);

		/// <summary>
		/// Takes an Int32 error code and yields two strings through the custom marshaler; the
		/// public GetErrorInfo returns the second as its result and exposes the first as an out
		/// parameter.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.I4)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetErrorInfoDelegate
		(
			[In] IntPtr pInterface,
			[In] Int32 Error,
			[MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] [Out] out String Name,
			[MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] [Out] out String Description
		);

		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.I4)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetFormTemplateLibrariesDelegate
		(
			[In] IntPtr pInterface,
			[Out] out IntPtr FormTemplateLibraries
		);

		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.I4)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetImageFilesDelegate
		(
			[In] IntPtr pInterface,
			[Out] out IntPtr ImageFiles
		);

		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.I4)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetMemoryBitmapsDelegate
		(
			[In] IntPtr pInterface,
			[Out] out IntPtr MemoryBitmaps
		);

		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.I4)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetModuleInfosDelegate
		(
			[In] IntPtr pInterface,
			[Out] out IntPtr ModuleInfos
		);

		/// <summary>
		/// Returns a plain Int32 instead of an object pointer, so the ProcessID property hands the
		/// value back with no wrapping step.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.I4)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetProcessIDDelegate
		(
			[In] IntPtr pInterface,
			[Out] out Int32 PID
		);

		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.I4)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetProductNameDelegate
		(
			[In] IntPtr pInterface,
			[MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] [Out] out String Name
		);

		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.I4)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetRecognitionLanguagesDelegate
		(
			[In] IntPtr pInterface,
			[Out] out IntPtr RecognitionLanguages
		);

		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.I4)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetScannersDelegate
		(
			[In] IntPtr pInterface,
			[Out] out IntPtr Scanners
		);

		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.I4)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetSerialNumberDelegate
		(
			[In] IntPtr pInterface,
			[MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] [Out] out String SerNum
		);

		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.I4)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetSettingManagerDelegate
		(
			[In] IntPtr pInterface,
			[Out] out IntPtr SettingManager
		);

		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.I4)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetSpellLanguagesDelegate
		(
			[In] IntPtr pInterface,
			[Out] out IntPtr SpellLanguages
		);

		/// <summary>
		/// The out Int32 is passed through unchanged by the TimeOut getter; no unit conversion or
		/// range check happens on the managed side.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.I4)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetTimeOutDelegate
		(
			[In] IntPtr pInterface,
			[Out] out Int32 Milliseconds
		);

		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.I4)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetUDManagerDelegate
		(
			[In] IntPtr pInterface,
			[Out] out IntPtr UDManager
		);

		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.I4)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetUILangDelegate
		(
			[In] IntPtr pInterface,
			[Out] out LANGUAGES UILang
		);

		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.I4)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetUILanguagesDelegate
		(
			[In] IntPtr pInterface,
			[Out] out IntPtr UILanguages
		);

		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.I4)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetVersionDelegate
		(
			[In] IntPtr pInterface,
			[Out] out Int32 Version
		);

		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.I4)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetVerticalDictionariesDelegate
		(
			[In] IntPtr pInterface,
			[Out] out IntPtr VertDicts
		);

		/// <summary>
		/// Unlike most getters, this one takes an input string, marshaled in by
		/// NativeBstrMarshaler, before returning a pointer that GetWFFileInfo wraps as WFDescInfo.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.I4)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetWFFileInfoDelegate
		(
			[In] IntPtr pInterface,
			[In] [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] String FileName,
			[Out] out IntPtr WFDescInfo
		);

		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.I4)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetWindowHandleDelegate
		(
			[In] IntPtr pInterface,
			[Out] out IntPtr Handle
		);

		/// <summary>
		/// Managed signature that subscribers to OnHelp implement; it carries no interop attributes
		/// because native code never calls it directly, and IEngineEvents.Help forwards its native
		/// arguments into it unchanged.
		/// </summary>
		public delegate void HelpHandler(HELPCALLER HELPCALLER, IntPtr HandleCaller, HELPTYPE HELPTYPE, Int32 HelpItem);

		/// <summary>
		/// Four strings are marshaled in through NativeBstrMarshaler; the public Init supplies an
		/// empty string for any argument the caller omits, so all four are always passed.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.I4)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int InitDelegate
		(
			[In] IntPtr pInterface,
			[In] [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] String CompanyName,
			[In] [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] String ProductName,
			[In] [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] String OEMLicenseFileName,
			[In] [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] String OEMLicenseKey
		);

		/// <summary>
		/// The flag comes back as a 16-bit value rather than a bool; IsMultiPageFormat converts it
		/// by treating only -1 as true.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.I4)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int IsMultiPageFormatDelegate
		(
			[In] IntPtr pInterface,
			[In] IMF_FORMAT ImgFileFormat,
			[Out] out Int16 Enabled
		);

		/// <summary>
		/// The LINKTYPE argument chooses which collection of links the native side returns as a
		/// pointer, which Links then wraps.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.I4)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int LinksDelegate
		(
			[In] IntPtr pInterface,
			[In] LINKTYPE Type,
			[Out] out IntPtr Links
		);

		/// <summary>
		/// Takes a file name plus two Int32 values and returns only an HRESULT, so LoadLicenseFile
		/// has nothing to hand back except by throwing on failure.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.I4)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int LoadLicenseFileDelegate
		(
			[In] IntPtr pInterface,
			[In] [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] String FileName,
			[In] Int32 OEMID,
			[In] Int32 OEMPW
		);

		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.I4)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int LoadSettingsDelegate
		(
			[In] IntPtr pInterface,
			[In] [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] String FileName
		);

		/// <summary>
		/// Managed signature for OnModuleStateChange subscribers; IEngineEvents.ModuleStateChange
		/// receives the two strings already converted by the custom marshaler and passes them on
		/// with the status.
		/// </summary>
		public delegate void ModuleStateChangeHandler(String Path, String Module, MODULESTATUS Status);

		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.I4)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int SaveSettingsDelegate
		(
			[In] IntPtr pInterface,
			[In] [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] String FileName
		);

		/// <summary>
		/// Takes nothing but the interface pointer; SetDefaults reports success or failure only
		/// through the HRESULT.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.I4)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int SetDefaultsDelegate
		(
			[In] IntPtr pInterface
		);

		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.I4)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int SetDialogFolderPathDelegate
		(
			[In] IntPtr pInterface,
			[In] DIALOG_FOLDER Type,
			[In] [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] String Path
		);

		/// <summary>
		/// Setter delegates take the new value as their second argument; the string here goes
		/// through the same custom marshaler as the getters use.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.I4)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int SetProductNameDelegate
		(
			[In] IntPtr pInterface,
			[In] [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] String value
		);

		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.I4)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int SetTimeOutDelegate
		(
			[In] IntPtr pInterface,
			[In] Int32 value
		);

		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.I4)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int SetUILangDelegate
		(
			[In] IntPtr pInterface,
			[In] LANGUAGES value
		);

		/// <summary>
		/// The handle is passed as an opaque IntPtr; nothing on the managed side inspects or owns
		/// it.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		[return: MarshalAs(UnmanagedType.I4)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int SetWindowHandleDelegate
		(
			[In] IntPtr pInterface,
			[In] IntPtr value
		);

		/// <summary>
		/// Managed implementation of the native event sink. The Callback base supplies
		/// CreateInterface(VTABLE), Advise, Unadvise and UnadviseAll, which Engine drives, while
		/// this class provides the two event entries and routes each into the owning Engine's
		/// handler lists.
		/// </summary>
		[Guid("520B9CA7-784E-483A-A984-528E2B113AC4")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal class IEngineEvents : Callback
		{
			/// <summary>
			/// Native-facing form of the help event: the extra first argument is the sink's own
			/// interface pointer, which Help ignores, and the int return is the HRESULT given back
			/// to the native caller.
			/// </summary>
			internal delegate int HelpDelegate
			(
				[In] IntPtr pInterface,
				[In] HELPCALLER HELPCALLER,
				[In] IntPtr HandleCaller,
				[In] HELPTYPE HELPTYPE,
				[In] Int32 HelpItem
			);

			/// <summary>
			/// Native-facing form of the module-state event; both strings arrive through
			/// NativeBstrMarshaler, so ModuleStateChange receives ordinary managed strings.
			/// </summary>
			internal delegate int ModuleStateChangeDelegate
			(
				[In] IntPtr pInterface,
				[In] [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] string Path,
				[In] [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] string Module,
				[In] MODULESTATUS Status
			);

			/// <summary>
			/// These delegate instances back the function pointers placed in the native table;
			/// holding them in fields keeps them reachable, since native code calling through a
			/// pointer whose delegate has been collected would fail.
			/// </summary>
			internal HelpDelegate pHelp;
			internal ModuleStateChangeDelegate pModuleStateChange;
			/// <summary>
			/// Weak so that the sink, which native code may hold, does not keep its Engine alive;
			/// Engine holds the sink strongly through pIEngineEvents.
			/// </summary>
			internal System.WeakReference<Engine> pParent;

			/// <summary>
			/// Entry point native code calls for a module status change. It resolves the owning
			/// Engine and, if it still exists and has subscribers, calls each handler in turn; with
			/// no owner or no handlers it does nothing.
			/// </summary>
			internal int ModuleStateChange
			(
				[In] IntPtr pInterface,
				[In] [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] string Path,
				[In] [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] string Module,
				[In] MODULESTATUS Status
			)
			{
				Engine parent = null;
				// If the Engine has already been collected, TryGetTarget returns false and leaves
				// parent null, which the next test uses to skip dispatch.
				pParent.TryGetTarget(out parent);
				if (parent != null && parent.pModuleStateChange != null)
				{
					ModuleStateChangeHandler callback;
					// GetInvocationList takes a snapshot array of the multicast delegate, so
					// handlers added or removed while this loop runs do not change the current
					// pass.
					foreach (ModuleStateChangeHandler item in parent.pModuleStateChange.GetInvocationList())
					{
						callback = item;
						if (callback != null)
						{
							// Each handler gets its own try so that one throwing handler neither
							// stops the rest nor lets a managed exception escape into the native
							// caller.
							try {

								callback.Invoke(Path, Module, Status);
							}
							catch { }
						}	
					}
				}
				// Always reports success, whether zero, one or several handlers ran and whether
				// any of them threw.
				return 0;
			}

			/// <summary>
			/// Same dispatch pattern as ModuleStateChange, applied to the OnHelp subscribers and
			/// their four arguments.
			/// </summary>
			internal int Help
			(
				[In] IntPtr pInterface,
				[In] HELPCALLER HELPCALLER,
				[In] IntPtr HandleCaller,
				[In] HELPTYPE HELPTYPE,
				[In] Int32 HelpItem
			)
			{
				Engine parent = null;
				pParent.TryGetTarget(out parent);
				if (parent != null && parent.pHelp != null)
				{
					HelpHandler callback;
					foreach (HelpHandler item in parent.pHelp.GetInvocationList())
					{
						callback = item;
						if (callback != null)
						{
							// Exceptions from a help handler are discarded for the same reason as
							// above: later handlers still run and the native caller sees only the
							// 0 return.
							try
							{
								callback.Invoke(HELPCALLER, HandleCaller, HELPTYPE, HelpItem);
							}
							catch { }
						}
					}
				}
				return 0;
			}

			/// <summary>
			/// Only records the owner; the native table is not built here but in CreateInterface.
			/// The false argument makes the weak reference stop tracking once the Engine becomes
			/// eligible for finalization.
			/// </summary>
			[SecuritySafeCritical]
			internal IEngineEvents(Engine parent)
			{
				pParent = new System.WeakReference<Engine>(parent, false);
			}

			/// <summary>
			/// Builds the native callback table: each delegate is created and stored in its field
			/// before its function pointer is taken, so the pointer always refers to a delegate
			/// that stays alive. The filled structure then goes to the base overload, which
			/// completes the IUnknown entries through the IVTable setters.
			/// </summary>
			[SecuritySafeCritical]
			internal override void CreateInterface()
			{
				VTABLE struc;
				struc = new VTABLE();
				pModuleStateChange = new ModuleStateChangeDelegate(ModuleStateChange);
				struc.pModuleStateChange = Marshal.GetFunctionPointerForDelegate(pModuleStateChange);
				pHelp = new HelpDelegate(Help);
				struc.pHelp = Marshal.GetFunctionPointerForDelegate(pHelp);

				CreateInterface(struc);
			}

			/// <summary>
			/// Field order is the native slot order: the three IUnknown entries first, then
			/// ModuleStateChange, then Help. Swapping or inserting fields changes which method
			/// native code reaches at each index.
			/// </summary>
			internal struct VTABLE:IVTable
			{
				internal IntPtr pQueryInterface;
				internal IntPtr pAddRef;
				internal IntPtr pRelease;
				internal IntPtr pModuleStateChange;
				internal IntPtr pHelp;

				/// <summary>
				/// These setters let the generic base code fill the IUnknown slots without knowing
				/// this struct's concrete layout.
				/// </summary>
				public void SetQueryInterface(IntPtr ptr) { this.pQueryInterface = ptr; }
				public void SetAddRef(IntPtr ptr) { this.pAddRef = ptr; }
				public void SetRelease(IntPtr ptr) { this.pRelease = ptr; }
			}
		}

		/// <summary>
		/// Each native-call delegate field is bound by ReadFunctions. Declaration order here
		/// follows the table, but only the call order inside ReadFunctions decides which slot each
		/// field receives.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetVersionDelegate pGetVersion;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetSerialNumberDelegate pGetSerialNumber;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal SetWindowHandleDelegate pSetWindowHandle;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetWindowHandleDelegate pGetWindowHandle;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal SetProductNameDelegate pSetProductName;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetProductNameDelegate pGetProductName;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal SetTimeOutDelegate pSetTimeOut;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetTimeOutDelegate pGetTimeOut;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetDocumentsDelegate pGetDocuments;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetModuleInfosDelegate pGetModuleInfos;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetUILanguagesDelegate pGetUILanguages;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetScannersDelegate pGetScanners;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetConvertersDelegate pGetConverters;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetVerticalDictionariesDelegate pGetVerticalDictionaries;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetRecognitionLanguagesDelegate pGetRecognitionLanguages;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetSpellLanguagesDelegate pGetSpellLanguages;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetBarcodeTypesDelegate pGetBarcodeTypes;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetImageFilesDelegate pGetImageFiles;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetMemoryBitmapsDelegate pGetMemoryBitmaps;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetUILangDelegate pGetUILang;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal SetUILangDelegate pSetUILang;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetUDManagerDelegate pGetUDManager;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetSettingManagerDelegate pGetSettingManager;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal SetDialogFolderPathDelegate pSetDialogFolderPath;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetDialogFolderPathDelegate pGetDialogFolderPath;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetProcessIDDelegate pGetProcessID;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal InitDelegate pInit;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal SetDefaultsDelegate pSetDefaults;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal SaveSettingsDelegate pSaveSettings;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal LoadSettingsDelegate pLoadSettings;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal LoadLicenseFileDelegate pLoadLicenseFile;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal IsMultiPageFormatDelegate pIsMultiPageFormat;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetErrorInfoDelegate pGetErrorInfo;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetWFFileInfoDelegate pGetWFFileInfo;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal LinksDelegate pLinks;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetEmptyWFInfoDelegate pGetEmptyWFInfo;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetFormTemplateLibrariesDelegate pGetFormTemplateLibraries;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetDocumentClassifierProjectsDelegate pGetDocumentClassifierProjects;
		/// <summary>
		/// Multicast list of managed OnModuleStateChange subscribers, read by
		/// IEngineEvents.ModuleStateChange through the weak owner reference; it is null while
		/// nobody is subscribed, which the dispatcher checks.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal ModuleStateChangeHandler pModuleStateChange;
		/// <summary>
		/// Multicast list of OnHelp subscribers, read by IEngineEvents.Help in the same way.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal HelpHandler pHelp;
		/// <summary>
		/// Strong reference to the event sink created in each constructor; Dispose and the
		/// finalizer detach it and set it to null so the detach happens at most once.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal IEngineEvents pIEngineEvents;

		/// <summary>
		/// Exposes the per-instance table helper to the base class through the VTable override.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal override VTable VTable
		{
			get { return vtable; }
		}

		/// <summary>
		/// Initialized at declaration, so it exists before either constructor body calls
		/// ReadFunctions; it also provides the pAddRef delegate used by the adopting constructor.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal VTable vtable = new VTable();

		/// <summary>
		/// Creates a new native instance from clsid and iid, binds all function slots, then creates
		/// the event sink. The sink is not advised here; that happens only when the first handler
		/// is added to an event.
		/// </summary>
		[SecuritySafeCritical]
		public Engine()
		{
			pInterface = AssemblyDirectory.CreateInstance(clsid, iid);
			ReadFunctions();
			pIEngineEvents = new IEngineEvents(this);
		}

		/// <summary>
		/// Wraps a pointer obtained elsewhere. With addref true the wrapper takes its own reference
		/// through AddRef; with false it adopts the reference the pointer already carries, the same
		/// choice this class makes with false when wrapping its out pointers.
		/// </summary>
		[SecuritySafeCritical]
		internal Engine(IntPtr ptrinterface, bool addref)
		{
			pInterface = ptrinterface;
			ReadFunctions();
			if (addref)
			{
				// Runs after ReadFunctions because the vtable helper is initialized from
				// pInterface there, and pAddRef is invoked through that helper.
				vtable.pAddRef.Invoke(pInterface);
			}
			pIEngineEvents = new IEngineEvents(this);
		}

		/// <summary>
		/// Binds the native function table to the delegate fields. The calls must follow the native
		/// slot order exactly: inserting, removing or reordering one shifts every later binding
		/// onto the wrong function with a mismatched signature.
		/// </summary>
		[SecuritySafeCritical]
		private void ReadFunctions()
		{
			// The pointer returned by Initialize is the cursor for the reads below; each
			// ReadFunction call receives it by ref so that it can move on to the next slot.
			IntPtr ptr = vtable.Initialize(pInterface, false);
			pGetVersion = vtable.ReadFunction<GetVersionDelegate>(ref ptr);
			pGetSerialNumber = vtable.ReadFunction<GetSerialNumberDelegate>(ref ptr);
			pSetWindowHandle = vtable.ReadFunction<SetWindowHandleDelegate>(ref ptr);
			pGetWindowHandle = vtable.ReadFunction<GetWindowHandleDelegate>(ref ptr);
			pSetProductName = vtable.ReadFunction<SetProductNameDelegate>(ref ptr);
			pGetProductName = vtable.ReadFunction<GetProductNameDelegate>(ref ptr);
			pSetTimeOut = vtable.ReadFunction<SetTimeOutDelegate>(ref ptr);
			pGetTimeOut = vtable.ReadFunction<GetTimeOutDelegate>(ref ptr);
			pGetDocuments = vtable.ReadFunction<GetDocumentsDelegate>(ref ptr);
			pGetModuleInfos = vtable.ReadFunction<GetModuleInfosDelegate>(ref ptr);
			pGetUILanguages = vtable.ReadFunction<GetUILanguagesDelegate>(ref ptr);
			pGetScanners = vtable.ReadFunction<GetScannersDelegate>(ref ptr);
			pGetConverters = vtable.ReadFunction<GetConvertersDelegate>(ref ptr);
			pGetVerticalDictionaries = vtable.ReadFunction<GetVerticalDictionariesDelegate>(ref ptr);
			pGetRecognitionLanguages = vtable.ReadFunction<GetRecognitionLanguagesDelegate>(ref ptr);
			pGetSpellLanguages = vtable.ReadFunction<GetSpellLanguagesDelegate>(ref ptr);
			pGetBarcodeTypes = vtable.ReadFunction<GetBarcodeTypesDelegate>(ref ptr);
			pGetImageFiles = vtable.ReadFunction<GetImageFilesDelegate>(ref ptr);
			pGetMemoryBitmaps = vtable.ReadFunction<GetMemoryBitmapsDelegate>(ref ptr);
			pGetUILang = vtable.ReadFunction<GetUILangDelegate>(ref ptr);
			pSetUILang = vtable.ReadFunction<SetUILangDelegate>(ref ptr);
			pGetUDManager = vtable.ReadFunction<GetUDManagerDelegate>(ref ptr);
			pGetSettingManager = vtable.ReadFunction<GetSettingManagerDelegate>(ref ptr);
			pSetDialogFolderPath = vtable.ReadFunction<SetDialogFolderPathDelegate>(ref ptr);
			pGetDialogFolderPath = vtable.ReadFunction<GetDialogFolderPathDelegate>(ref ptr);
			pGetProcessID = vtable.ReadFunction<GetProcessIDDelegate>(ref ptr);
			pInit = vtable.ReadFunction<InitDelegate>(ref ptr);
			pSetDefaults = vtable.ReadFunction<SetDefaultsDelegate>(ref ptr);
			pSaveSettings = vtable.ReadFunction<SaveSettingsDelegate>(ref ptr);
			pLoadSettings = vtable.ReadFunction<LoadSettingsDelegate>(ref ptr);
			pLoadLicenseFile = vtable.ReadFunction<LoadLicenseFileDelegate>(ref ptr);
			pIsMultiPageFormat = vtable.ReadFunction<IsMultiPageFormatDelegate>(ref ptr);
			pGetErrorInfo = vtable.ReadFunction<GetErrorInfoDelegate>(ref ptr);
			pGetWFFileInfo = vtable.ReadFunction<GetWFFileInfoDelegate>(ref ptr);
			pLinks = vtable.ReadFunction<LinksDelegate>(ref ptr);
			pGetEmptyWFInfo = vtable.ReadFunction<GetEmptyWFInfoDelegate>(ref ptr);
			pGetFormTemplateLibraries = vtable.ReadFunction<GetFormTemplateLibrariesDelegate>(ref ptr);
			pGetDocumentClassifierProjects = vtable.ReadFunction<GetDocumentClassifierProjectsDelegate>(ref ptr);
		}

		/// <summary>
		/// Pattern shared by every object-returning method: call the slot, let ThrowExceptionForHR
		/// raise an exception for a failure HRESULT (success codes pass silently), then wrap a
		/// non-zero pointer with addref false so the wrapper adopts the returned reference. A zero
		/// pointer yields null instead of a wrapper.
		/// </summary>
		[SecuritySafeCritical]
		public void GetDocuments(out Documents Documents)
		{
			IntPtr ptr;
			Marshal.ThrowExceptionForHR(pGetDocuments.Invoke(pInterface, out ptr));
			Documents = ptr == IntPtr.Zero ? null : new Documents(ptr, false);
		}

		[SecuritySafeCritical]
		public void GetModuleInfos(out ModuleInfos ModuleInfos)
		{
			IntPtr ptr;
			Marshal.ThrowExceptionForHR(pGetModuleInfos.Invoke(pInterface, out ptr));
			ModuleInfos = ptr == IntPtr.Zero ? null : new ModuleInfos(ptr, false);
		}

		[SecuritySafeCritical]
		public void GetUILanguages(out UILanguages UILanguages)
		{
			IntPtr ptr;
			Marshal.ThrowExceptionForHR(pGetUILanguages.Invoke(pInterface, out ptr));
			UILanguages = ptr == IntPtr.Zero ? null : new UILanguages(ptr, false);
		}

		[SecuritySafeCritical]
		public void GetScanners(out Scanners Scanners)
		{
			IntPtr ptr;
			Marshal.ThrowExceptionForHR(pGetScanners.Invoke(pInterface, out ptr));
			Scanners = ptr == IntPtr.Zero ? null : new Scanners(ptr, false);
		}

		[SecuritySafeCritical]
		public void GetConverters(out Converters Converters)
		{
			IntPtr ptr;
			Marshal.ThrowExceptionForHR(pGetConverters.Invoke(pInterface, out ptr));
			Converters = ptr == IntPtr.Zero ? null : new Converters(ptr, false);
		}

		[SecuritySafeCritical]
		public void GetVerticalDictionaries(out VerticalDictionaries VertDicts)
		{
			IntPtr ptr;
			Marshal.ThrowExceptionForHR(pGetVerticalDictionaries.Invoke(pInterface, out ptr));
			VertDicts = ptr == IntPtr.Zero ? null : new VerticalDictionaries(ptr, false);
		}

		[SecuritySafeCritical]
		public void GetRecognitionLanguages(out RecognitionLanguages RecognitionLanguages)
		{
			IntPtr ptr;
			Marshal.ThrowExceptionForHR(pGetRecognitionLanguages.Invoke(pInterface, out ptr));
			RecognitionLanguages = ptr == IntPtr.Zero ? null : new RecognitionLanguages(ptr, false);
		}

		[SecuritySafeCritical]
		public void GetSpellLanguages(out SpellLanguages SpellLanguages)
		{
			IntPtr ptr;
			Marshal.ThrowExceptionForHR(pGetSpellLanguages.Invoke(pInterface, out ptr));
			SpellLanguages = ptr == IntPtr.Zero ? null : new SpellLanguages(ptr, false);
		}

		[SecuritySafeCritical]
		public void GetBarcodeTypes(out BarcodeTypes BarcodeTypes)
		{
			IntPtr ptr;
			Marshal.ThrowExceptionForHR(pGetBarcodeTypes.Invoke(pInterface, out ptr));
			BarcodeTypes = ptr == IntPtr.Zero ? null : new BarcodeTypes(ptr, false);
		}

		[SecuritySafeCritical]
		public void GetImageFiles(out ImageFiles ImageFiles)
		{
			IntPtr ptr;
			Marshal.ThrowExceptionForHR(pGetImageFiles.Invoke(pInterface, out ptr));
			ImageFiles = ptr == IntPtr.Zero ? null : new ImageFiles(ptr, false);
		}

		[SecuritySafeCritical]
		public void GetMemoryBitmaps(out MemoryBitmaps MemoryBitmaps)
		{
			IntPtr ptr;
			Marshal.ThrowExceptionForHR(pGetMemoryBitmaps.Invoke(pInterface, out ptr));
			MemoryBitmaps = ptr == IntPtr.Zero ? null : new MemoryBitmaps(ptr, false);
		}

		[SecuritySafeCritical]
		public void GetUDManager(out UDManager UDManager)
		{
			IntPtr ptr;
			Marshal.ThrowExceptionForHR(pGetUDManager.Invoke(pInterface, out ptr));
			UDManager = ptr == IntPtr.Zero ? null : new UDManager(ptr, false);
		}

		[SecuritySafeCritical]
		public void GetSettingManager(out SettingManager SettingManager)
		{
			IntPtr ptr;
			Marshal.ThrowExceptionForHR(pGetSettingManager.Invoke(pInterface, out ptr));
			SettingManager = ptr == IntPtr.Zero ? null : new SettingManager(ptr, false);
		}

		/// <summary>
		/// Sends the folder type and path straight to the native setter; a failing HRESULT becomes
		/// an exception, otherwise nothing is returned.
		/// </summary>
		[SecuritySafeCritical]
		public void SetDialogFolderPath(DIALOG_FOLDER Type, String Path)
		{
			Marshal.ThrowExceptionForHR(pSetDialogFolderPath.Invoke(pInterface, Type, Path));
		}

		/// <summary>
		/// Returns the string the native getter produced through NativeBstrMarshaler; on a failing
		/// HRESULT the exception is thrown and the string is never returned.
		/// </summary>
		[SecuritySafeCritical]
		public String GetDialogFolderPath(DIALOG_FOLDER Type)
		{
			String path;
			Marshal.ThrowExceptionForHR(pGetDialogFolderPath.Invoke(pInterface, Type, out path));
			return path;
		}

		/// <summary>
		/// Every parameter defaults to an empty string, so Init() with no arguments still passes
		/// four strings to the native call. Nothing here enforces an order relative to other calls.
		/// </summary>
		[SecuritySafeCritical]
		public void Init(String CompanyName = "", String ProductName = "", String OEMLicenseFileName = "", String OEMLicenseKey = "")
		{
			Marshal.ThrowExceptionForHR(pInit.Invoke(pInterface, CompanyName, ProductName, OEMLicenseFileName, OEMLicenseKey));
		}

		[SecuritySafeCritical]
		public void SetDefaults()
		{
			Marshal.ThrowExceptionForHR(pSetDefaults.Invoke(pInterface));
		}

		/// <summary>
		/// The file name is passed through unchanged; whether the file is created or overwritten is
		/// decided by the native side, and only its HRESULT is checked here.
		/// </summary>
		[SecuritySafeCritical]
		public void SaveSettings(String FileName)
		{
			Marshal.ThrowExceptionForHR(pSaveSettings.Invoke(pInterface, FileName));
		}

		[SecuritySafeCritical]
		public void LoadSettings(String FileName)
		{
			Marshal.ThrowExceptionForHR(pLoadSettings.Invoke(pInterface, FileName));
		}

		/// <summary>
		/// The two Int32 values go to the native side exactly as given; the managed wrapper does
		/// not validate them.
		/// </summary>
		[SecuritySafeCritical]
		public void LoadLicenseFile(String FileName, Int32 OEMID, Int32 OEMPW)
		{
			Marshal.ThrowExceptionForHR(pLoadLicenseFile.Invoke(pInterface, FileName, OEMID, OEMPW));
		}

		/// <summary>
		/// The native flag is a 16-bit value where -1 means true. For example, -1 returns true,
		/// while 0 and also 1 both return false, because the comparison is an exact match on -1.
		/// </summary>
		[SecuritySafeCritical]
		public bool IsMultiPageFormat(IMF_FORMAT ImgFileFormat)
		{
			Int16 enabled;
			Marshal.ThrowExceptionForHR(pIsMultiPageFormat.Invoke(pInterface, ImgFileFormat, out enabled));
			return enabled == -1;
		}

		/// <summary>
		/// The native call fills both strings; the name reaches the caller through the out
		/// parameter and the description is the return value. A failing HRESULT throws before the
		/// description is returned.
		/// </summary>
		[SecuritySafeCritical]
		public String GetErrorInfo(Int32 Error, out String Name)
		{
			String description;
			Marshal.ThrowExceptionForHR(pGetErrorInfo.Invoke(pInterface, Error, out Name, out description));
			return description;
		}

		/// <summary>
		/// Same wrap-or-null pattern as the other getters, except that a file name is sent in
		/// first.
		/// </summary>
		[SecuritySafeCritical]
		public void GetWFFileInfo(String FileName, out WFDescInfo WFDescInfo)
		{
			IntPtr ptr;
			Marshal.ThrowExceptionForHR(pGetWFFileInfo.Invoke(pInterface, FileName, out ptr));
			WFDescInfo = ptr == IntPtr.Zero ? null : new WFDescInfo(ptr, false);
		}

		/// <summary>
		/// The LINKTYPE argument picks which link collection is fetched; a zero pointer from native
		/// code comes back as null Links.
		/// </summary>
		[SecuritySafeCritical]
		public void Links(LINKTYPE Type, out Links Links)
		{
			IntPtr ptr;
			Marshal.ThrowExceptionForHR(pLinks.Invoke(pInterface, Type, out ptr));
			Links = ptr == IntPtr.Zero ? null : new Links(ptr, false);
		}

		/// <summary>
		/// Returns a WFDescInfo wrapper built from the native pointer, or null, using the same
		/// adoption rule as the other object getters.
		/// </summary>
		[SecuritySafeCritical]
		public void GetEmptyWFInfo(out WFDescInfo WFDescInfo)
		{
			IntPtr ptr;
			Marshal.ThrowExceptionForHR(pGetEmptyWFInfo.Invoke(pInterface, out ptr));
			WFDescInfo = ptr == IntPtr.Zero ? null : new WFDescInfo(ptr, false);
		}

		[SecuritySafeCritical]
		public void GetFormTemplateLibraries(out FormTemplateLibraries FormTemplateLibraries)
		{
			IntPtr ptr;
			Marshal.ThrowExceptionForHR(pGetFormTemplateLibraries.Invoke(pInterface, out ptr));
			FormTemplateLibraries = ptr == IntPtr.Zero ? null : new FormTemplateLibraries(ptr, false);
		}

		[SecuritySafeCritical]
		public void GetDocumentClassifierProjects(out DocumentClassifierProjects DocumentClassifierProjects)
		{
			IntPtr ptr;
			Marshal.ThrowExceptionForHR(pGetDocumentClassifierProjects.Invoke(pInterface, out ptr));
			DocumentClassifierProjects = ptr == IntPtr.Zero ? null : new DocumentClassifierProjects(ptr, false);
		}

		/// <summary>
		/// Each property read calls into the native object again; nothing is cached on the managed
		/// side, so consecutive reads can differ if native state changes.
		/// </summary>
		public Int32 ProcessID
		{
			[SecuritySafeCritical]
			get
			{
				Int32 pid;
				Marshal.ThrowExceptionForHR(pGetProcessID.Invoke(pInterface, out pid));
				return pid;
			}
		}

		/// <summary>
		/// The getter and setter use separate slots; both convert strings through
		/// NativeBstrMarshaler.
		/// </summary>
		public String ProductName
		{
			[SecuritySafeCritical]
			get
			{
				String name;
				Marshal.ThrowExceptionForHR(pGetProductName.Invoke(pInterface, out name));
				return name;
			}
			[SecuritySafeCritical]
			set
			{
				Marshal.ThrowExceptionForHR(pSetProductName.Invoke(pInterface, value));
			}
		}

		public String SerialNumber
		{
			[SecuritySafeCritical]
			get
			{
				String serNum;
				Marshal.ThrowExceptionForHR(pGetSerialNumber.Invoke(pInterface, out serNum));
				return serNum;
			}
		}

		/// <summary>
		/// The value is forwarded as an Int32 both ways; any range rules, including for zero or
		/// negative values, are applied only by the native side.
		/// </summary>
		public Int32 TimeOut
		{
			[SecuritySafeCritical]
			get
			{
				Int32 milliseconds;
				Marshal.ThrowExceptionForHR(pGetTimeOut.Invoke(pInterface, out milliseconds));
				return milliseconds;
			}
			[SecuritySafeCritical]
			set
			{
				Marshal.ThrowExceptionForHR(pSetTimeOut.Invoke(pInterface, value));
			}
		}

		/// <summary>
		/// The enum value crosses the boundary as is, so the managed LANGUAGES values must match
		/// what the native side expects.
		/// </summary>
		public LANGUAGES UILang
		{
			[SecuritySafeCritical]
			get
			{
				LANGUAGES lang;
				Marshal.ThrowExceptionForHR(pGetUILang.Invoke(pInterface, out lang));
				return lang;
			}
			[SecuritySafeCritical]
			set
			{
				Marshal.ThrowExceptionForHR(pSetUILang.Invoke(pInterface, value));
			}
		}

		/// <summary>
		/// Returns the native Int32 without decoding it into parts.
		/// </summary>
		public Int32 Version
		{
			[SecuritySafeCritical]
			get
			{
				Int32 version;
				Marshal.ThrowExceptionForHR(pGetVersion.Invoke(pInterface, out version));
				return version;
			}
		}

		/// <summary>
		/// The handle is only stored or read by the native object; this wrapper neither validates
		/// nor releases it.
		/// </summary>
		public IntPtr WindowHandle
		{
			[SecuritySafeCritical]
			get
			{
				IntPtr handle;
				Marshal.ThrowExceptionForHR(pGetWindowHandle.Invoke(pInterface, out handle));
				return handle;
			}
			[SecuritySafeCritical]
			set
			{
				Marshal.ThrowExceptionForHR(pSetWindowHandle.Invoke(pInterface, value));
			}
		}

		/// <summary>
		/// Custom accessors keep the handler list on Engine. Add appends the handler before calling
		/// Advise, so the handler is already in the list the sink reads once events start arriving.
		/// Remove takes the handler out and then calls Unadvise; this happens on every removal.
		/// </summary>
		public event ModuleStateChangeHandler OnModuleStateChange
		{
			add
			{
				pModuleStateChange += value;
				pIEngineEvents.Advise(this);
			}
			remove
			{
				pModuleStateChange -= value;
				pIEngineEvents.Unadvise(this);
			}
		}

		/// <summary>
		/// Same accessor pattern as OnModuleStateChange, using the pHelp list and the same shared
		/// sink.
		/// </summary>
		public event HelpHandler OnHelp
		{
			add
			{
				pHelp += value;
				pIEngineEvents.Advise(this);
			}
			remove
			{
				pHelp -= value;
				pIEngineEvents.Unadvise(this);
			}
		}

		/// <summary>
		/// Detaches the event sink before the base class releases the native object, so no callback
		/// arrives for a released engine. Setting the field to null makes a second Dispose, and the
		/// finalizer, skip the detach.
		/// </summary>
		[SecuritySafeCritical]
		public override void Dispose()
		{
			if (pIEngineEvents != null)
			{
				pIEngineEvents.UnadviseAll(this);
				pIEngineEvents = null;
			}
			base.Dispose();
		}

		/// <summary>
		/// The finalizer repeats only the sink detach, guarded by the same null check, and does not
		/// call base.Dispose.
		/// </summary>
		[SecuritySafeCritical]
		~Engine()
		{
			if (pIEngineEvents != null)
			{
				pIEngineEvents.UnadviseAll(this);
				pIEngineEvents = null;
			}
		}

		/// <summary>
		/// Class and interface identifiers that the public constructor passes to
		/// AssemblyDirectory.CreateInstance to create the native engine.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal
			static Guid clsid = new Guid("269D8C61-C10C-43F8-B5D1-A5A9C2AECAC7");
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal static Guid iid = new Guid("20ED95CE-77EA-431E-A1F2-5878132FD03D");
	}
}
