/*
 * Wraps a native scanner interface pointer in a managed class: the constructor reads one function
 * pointer per native method into a typed delegate, and each public method and property calls one
 * of those delegates with the stored pointer, then passes the returned status to
 * Marshal.ThrowExceptionForHR. Managed bools are sent as shorts, -1 for true and 0 for false, and
 * on the way back only -1 reads as true. Scan events flow the other way, through a nested sink
 * that exposes four native-callable callbacks and forwards each one to the owning Scanner's
 * handler fields. Subscribing calls Advise on the sink, and Dispose and the finalizer call
 * UnadviseAll before dropping it.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Diagnostics;
using System.Security;
using Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers;

namespace Galtarix.OmniPageCSDK.IproPlus
{
    /// <summary>
    /// Scanner inherits pInterface and the base Dispose from CoClass. Its fields hold one delegate
    /// per native slot, the four event handler chains and the event sink. The attributes on every
    /// field hide them from the editor and the debugger, but they stay internal, so other code in
    /// the assembly can still reach them.
    /// </summary>
    public class Scanner : CoClass
    {		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal GetNameDelegate pGetName;
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal GetVersionDelegate pGetVersion;
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal GetInitializedDelegate pGetInitialized;
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal GetScanningDelegate pGetScanning;
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal GetAvailableUIModesDelegate pGetAvailableUIModes;
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal GetAvailablePaperSourcesDelegate pGetAvailablePaperSources;
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal GetPaperSourceDelegate pGetPaperSource;
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal SetPaperSourceDelegate pSetPaperSource;
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal GetAvailableADFModesDelegate pGetAvailableADFModes;
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal GetADFModeDelegate pGetADFMode;
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal SetADFModeDelegate pSetADFMode;
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal GetAvailableDuplexModesDelegate pGetAvailableDuplexModes;
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal GetDuplexModeDelegate pGetDuplexMode;
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal SetDuplexModeDelegate pSetDuplexMode;
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal GetAvailableResolutionsDelegate pGetAvailableResolutions;
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal GetResolutionDelegate pGetResolution;
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal SetResolutionDelegate pSetResolution;
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal GetAvailableOrientationsDelegate pGetAvailableOrientations;
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal GetOrientationDelegate pGetOrientation;
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal SetOrientationDelegate pSetOrientation;
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal GetAvailableAutoBrightnessDelegate pGetAvailableAutoBrightness;
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal GetBrightnessMaxDelegate pGetBrightnessMax;
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal GetBrightnessDefaultDelegate pGetBrightnessDefault;
		/// <summary>
		/// Unlike the plain getters, the brightness and contrast delegates take an extra short flag
		/// before the value. The public wrappers build that flag from a bool.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal GetBrightnessDelegate pGetBrightness;
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal SetBrightnessDelegate pSetBrightness;
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal GetContrastMaxDelegate pGetContrastMax;
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal GetContrastDefaultDelegate pGetContrastDefault;
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal GetContrastDelegate pGetContrast;
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal SetContrastDelegate pSetContrast;
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal GetAvailableColorModesDelegate pGetAvailableColorModes;
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal GetColorModeDelegate pGetColorMode;
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal SetColorModeDelegate pSetColorMode;
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal GetAvailableDropoutsDelegate pGetAvailableDropouts;
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal GetDropoutDelegate pGetDropout;
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal SetDropoutDelegate pSetDropout;
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal GetADFStatusDelegate pGetADFStatus;
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal GetEngineDelegate pGetEngine;
		/// <summary>
		/// pInit and the other command-style delegates return only a status, so their wrappers
		/// return void and signal failure only by throwing.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal InitDelegate pInit;
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal SetDefaultsDelegate pSetDefaults;
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal SaveSettingsDelegate pSaveSettings;
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal LoadSettingsDelegate pLoadSettings;
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal ResetScannerDelegate pResetScanner;
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal ReserveScannerDelegate pReserveScanner;
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal ReleaseScannerDelegate pReleaseScanner;
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal GetUIModeDelegate pGetUIMode;
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal SetUIModeDelegate pSetUIMode;
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal GetScannerSizeDelegate pGetScannerSize;
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal GetFlatbedSizeDelegate pGetFlatbedSize;
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal GetADFSizeDelegate pGetADFSize;
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal GetTransparencySizeDelegate pGetTransparencySize;
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal IsPaperSizeSupportedDelegate pIsPaperSizeSupported;
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal SetPaperSizeDelegate pSetPaperSize;
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal GetPaperSizeDelegate pGetPaperSize;
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal SetScanAreaDelegate pSetScanArea;
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal GetScanAreaDelegate pGetScanArea;
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal PreloadADFDelegate pPreloadADF;
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal UnloadADFDelegate pUnloadADF;
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal ReloadADFDelegate pReloadADF;
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal ScanPagesDelegate pScanPages;
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal GetPaperSizeAdjustableDelegate pGetPaperSizeAdjustable;
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal GetMarginsAdjustableDelegate pGetMarginsAdjustable;
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal GetStandardPaperSizeDelegate pGetStandardPaperSize;
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal CloneAtDelegate pCloneAt;
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal CopyToDelegate pCopyTo;
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal CopyFromDelegate pCopyFrom;
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal SelectDelegate pSelect;
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal GetSelectedDelegate pGetSelected;
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal SupportedPapersDelegate pSupportedPapers;
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal UnselectDelegate pUnselect;
		/// <summary>
		/// These four are ordinary multicast delegate fields that the public events add to and
		/// remove from. The sink reads them through its weak reference when native code raises an
		/// event, so a null field means no subscriber and the callback returns without calling
		/// anything.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal ScanInitFinishedHandler pScanInitFinished; 
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal ScanFinishedHandler pScanFinished; 
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal ScanContinueHandler pScanContinue; 
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal ScanProgressHandler pScanProgress; 
		/// <summary>
		/// Created in the constructor and set to null by Dispose or the finalizer after
		/// UnadviseAll. Because of the null check there, a second Dispose or a later finalizer run
		/// skips the teardown.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal IScannerEvents pIScannerEvents;
        #region VTABLE
        /// <summary>
        /// Exposes this instance's table to code typed against CoClass. It returns the same object
        /// the constructor initializes from pInterface.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal override VTable VTable => vtable;
        
		/// <summary>
		/// Each Scanner owns its own VTable object. Every delegate type below has the same shape:
		/// the interface pointer first, then the native arguments, out parameters for results and
		/// an int status return. The Name string passes through a custom marshaler named by its
		/// assembly-qualified type, so that assembly must load with exactly this identity or the
		/// call cannot be marshaled.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never),DebuggerBrowsable(DebuggerBrowsableState.Never)] internal VTable vtable = new VTable();[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetNameDelegate([In] IntPtr pInterface, [Out, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] out string Name);
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetVersionDelegate([In] IntPtr pInterface, [Out, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] out string Version);
/// <summary>
/// Native flags come back as a short. The wrappers treat only -1 as true, so any other value, 1
/// included, reads as false.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetInitializedDelegate([In] IntPtr pInterface, out short Initialized);
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetScanningDelegate([In] IntPtr pInterface, out short Scanning);
/// <summary>
/// Enumeration values such as RSDST are returned to the caller as the native side produced them.
/// Neither the delegate nor the wrapper checks their range.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetAvailableUIModesDelegate([In] IntPtr pInterface, out RSDST AvailableUIModes);
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetAvailablePaperSourcesDelegate([In] IntPtr pInterface, out RSDPS AvailablePaperSources);
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetPaperSourceDelegate([In] IntPtr pInterface, out RSDPS PaperSource);
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int SetPaperSourceDelegate([In] IntPtr pInterface, [In] RSDPS value);
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetAvailableADFModesDelegate([In] IntPtr pInterface, out RSDPS AvailableADFModes);
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetADFModeDelegate([In] IntPtr pInterface, out RSDPS ADFMode);
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int SetADFModeDelegate([In] IntPtr pInterface, [In] RSDPS value);
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetAvailableDuplexModesDelegate([In] IntPtr pInterface, out RSDDX AvailableDuplexModes);
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetDuplexModeDelegate([In] IntPtr pInterface, out RSDDX DuplexMode);
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int SetDuplexModeDelegate([In] IntPtr pInterface, [In] RSDDX value);
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetAvailableResolutionsDelegate([In] IntPtr pInterface, out RSDRS AvailableResolutions);
/// <summary>
/// Resolution travels as a plain int in both directions, with no conversion or validation on the
/// managed side.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetResolutionDelegate([In] IntPtr pInterface, out int Resolution);
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int SetResolutionDelegate([In] IntPtr pInterface, [In] int value);
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetAvailableOrientationsDelegate([In] IntPtr pInterface, out RSDOR AvailableOrientations);
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetOrientationDelegate([In] IntPtr pInterface, out RSDOR Orientation);
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int SetOrientationDelegate([In] IntPtr pInterface, [In] RSDOR value);
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetAvailableAutoBrightnessDelegate([In] IntPtr pInterface, out short AvailableAutoBrightness);
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetBrightnessMaxDelegate([In] IntPtr pInterface, out int BrightnessMax);
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetBrightnessDefaultDelegate([In] IntPtr pInterface, out int BrightnessDefault);
/// <summary>
/// In both the brightness getter and setter the Percent flag comes before the value.
/// GetBrightness(true) therefore sends -1 as the second argument.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetBrightnessDelegate([In] IntPtr pInterface, [In] short Percent, out int Brightness);
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int SetBrightnessDelegate([In] IntPtr pInterface, [In] short Percent, [In] int Brightness);
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetContrastMaxDelegate([In] IntPtr pInterface, out int ContrastMax);
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetContrastDefaultDelegate([In] IntPtr pInterface, out int ContrastDefault);
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetContrastDelegate([In] IntPtr pInterface, [In] short Percent, out int Contrast);
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int SetContrastDelegate([In] IntPtr pInterface, [In] short Percent, [In] int Contrast);
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetAvailableColorModesDelegate([In] IntPtr pInterface, out RSDII AvailableColorModes);
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetColorModeDelegate([In] IntPtr pInterface, out RSDII ColorMode);
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int SetColorModeDelegate([In] IntPtr pInterface, [In] RSDII value);
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetAvailableDropoutsDelegate([In] IntPtr pInterface, out RSDLC AvailableDropouts);
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetDropoutDelegate([In] IntPtr pInterface, out RSDLC Dropout);
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int SetDropoutDelegate([In] IntPtr pInterface, [In] RSDLC value);
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetADFStatusDelegate([In] IntPtr pInterface, out RSDAS ADFStatus);
/// <summary>
/// The engine arrives as a raw pointer, and the GetEngine wrapper decides how to wrap it and
/// whether to add a reference.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetEngineDelegate([In] IntPtr pInterface, out IntPtr Engine);
/// <summary>
/// Init takes the asynchronous flag as a short and the file name through the same custom string
/// marshaler used for Name.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int InitDelegate([In] IntPtr pInterface, [In] short Asynchronously, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] string FileName);
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int SetDefaultsDelegate([In] IntPtr pInterface);
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int SaveSettingsDelegate([In] IntPtr pInterface, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] string FileName);
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int LoadSettingsDelegate([In] IntPtr pInterface, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] string FileName);
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int ResetScannerDelegate([In] IntPtr pInterface);
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int ReserveScannerDelegate([In] IntPtr pInterface);
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int ReleaseScannerDelegate([In] IntPtr pInterface);
/// <summary>
/// The native order here is Keep, then UIMode. GetUIMode reorders them so that UIMode becomes the
/// return value and Keep an out bool.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetUIModeDelegate([In] IntPtr pInterface, out short Keep, out RSDST UIMode);
/// <summary>
/// The setter takes UIMode first and Keep second, the reverse of the getter, so argument order must
/// not be copied between the two.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int SetUIModeDelegate([In] IntPtr pInterface, [In] RSDST UIMode, [In] short Keep);
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetScannerSizeDelegate([In] IntPtr pInterface, out int Width, out int Height);
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetFlatbedSizeDelegate([In] IntPtr pInterface, out int Width, out int Height);
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetADFSizeDelegate([In] IntPtr pInterface, out int Width, out int Height);
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetTransparencySizeDelegate([In] IntPtr pInterface, out int Width, out int Height);
/// <summary>
/// Both the Portrait input and the Supported result are -1/0 shorts. The paper size and source
/// enums pass through unchanged.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int IsPaperSizeSupportedDelegate([In] IntPtr pInterface, [In] RSDPP PaperSize, [In] short Portrait, [In] RSDPS PaperSource, out short Supported);
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int SetPaperSizeDelegate([In] IntPtr pInterface, [In] int Width, [In] int Height);
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetPaperSizeDelegate([In] IntPtr pInterface, out int Width, out int Height);
/// <summary>
/// The scan area is four separate ints in left, top, width, height order, and GetScanArea returns
/// them in the same order.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int SetScanAreaDelegate([In] IntPtr pInterface, [In] int left, [In] int top, [In] int Width, [In] int Height);
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetScanAreaDelegate([In] IntPtr pInterface, out int left, out int top, out int Width, out int Height);
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int PreloadADFDelegate([In] IntPtr pInterface);
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int UnloadADFDelegate([In] IntPtr pInterface);
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int ReloadADFDelegate([In] IntPtr pInterface);
/// <summary>
/// ScanPages sends two separate short flags after the format. Mixing up their positions would swap
/// asynchronous mode and appending.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int ScanPagesDelegate([In] IntPtr pInterface, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] string FileName, [In] IMF_FORMAT Format, [In] short Asynchronously, [In] short Append);
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetPaperSizeAdjustableDelegate([In] IntPtr pInterface, out short Adjustable);
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetMarginsAdjustableDelegate([In] IntPtr pInterface, out short Adjustable);
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetStandardPaperSizeDelegate([In] IntPtr pInterface, [In] RSDPP PaperSize, out int Width, out int Height);
/// <summary>
/// CloneAt receives the setting manager's raw pointer, or zero, and returns a new raw Scanner
/// pointer that the wrapper takes over without an extra AddRef.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int CloneAtDelegate([In] IntPtr pInterface, [In] IntPtr SettingManager, out IntPtr Scanner);
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int CopyToDelegate([In] IntPtr pInterface, [In] IntPtr SettingManager);
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int CopyFromDelegate([In] IntPtr pInterface, [In] IntPtr SettingManager);
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int SelectDelegate([In] IntPtr pInterface);
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int GetSelectedDelegate([In] IntPtr pInterface, out short Selected);
/// <summary>
/// This array result goes through a second custom marshaler, again found by assembly-qualified
/// name, which produces the managed RSDSUPPORTEDPAPER array.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int SupportedPapersDelegate([In] IntPtr pInterface, [In] RSDPS PaperSource, [Out, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeSafeArrayMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] out RSDSUPPORTEDPAPER[] Papers);
[EditorBrowsable(EditorBrowsableState.Never)] internal delegate int UnselectDelegate([In] IntPtr pInterface);
		/// <summary>
		/// Public handler types for subscribers. The Scanner argument is a new wrapper built by the
		/// sink for each handler call, not the Scanner the handler was subscribed on, and ErrorCode
		/// is passed through untouched.
		/// </summary>
		public delegate void ScanInitFinishedHandler(Scanner Scanner, int ErrorCode); 
		public delegate void ScanFinishedHandler(Scanner Scanner, int ErrorCode); 
		/// <summary>
		/// Continue is by reference so a handler can change it. The sink converts the value from
		/// the native short before each handler runs and writes it back afterwards.
		/// </summary>
		public delegate void ScanContinueHandler(Scanner Scanner, ref bool Continue); 
		public delegate void ScanProgressHandler(Scanner Scanner, int Percent, ref bool Continue);
        /// <summary>
        /// addref tells the wrapper whether to take its own reference on the pointer. Callers pass
        /// false when the pointer already carries one for them, and true when it is only lent.
        /// </summary>
        [SecuritySafeCritical]
        internal Scanner(IntPtr ptrinterface, bool addref)
        {
            // The pointer is stored first because vtable.Initialize and every later delegate call
            // read it.
            pInterface = ptrinterface;
            // ptrvtable is a cursor shared by reference across all the ReadFunction calls, so the
            // order of these lines decides which native slot each delegate is bound to.
            var ptrvtable = vtable.Initialize(pInterface, false);pGetName = vtable.ReadFunction<GetNameDelegate>(ref ptrvtable);
pGetVersion = vtable.ReadFunction<GetVersionDelegate>(ref ptrvtable);
pGetInitialized = vtable.ReadFunction<GetInitializedDelegate>(ref ptrvtable);
pGetScanning = vtable.ReadFunction<GetScanningDelegate>(ref ptrvtable);
pGetAvailableUIModes = vtable.ReadFunction<GetAvailableUIModesDelegate>(ref ptrvtable);
pGetAvailablePaperSources = vtable.ReadFunction<GetAvailablePaperSourcesDelegate>(ref ptrvtable);
pGetPaperSource = vtable.ReadFunction<GetPaperSourceDelegate>(ref ptrvtable);
pSetPaperSource = vtable.ReadFunction<SetPaperSourceDelegate>(ref ptrvtable);
pGetAvailableADFModes = vtable.ReadFunction<GetAvailableADFModesDelegate>(ref ptrvtable);
pGetADFMode = vtable.ReadFunction<GetADFModeDelegate>(ref ptrvtable);
pSetADFMode = vtable.ReadFunction<SetADFModeDelegate>(ref ptrvtable);
pGetAvailableDuplexModes = vtable.ReadFunction<GetAvailableDuplexModesDelegate>(ref ptrvtable);
pGetDuplexMode = vtable.ReadFunction<GetDuplexModeDelegate>(ref ptrvtable);
pSetDuplexMode = vtable.ReadFunction<SetDuplexModeDelegate>(ref ptrvtable);
pGetAvailableResolutions = vtable.ReadFunction<GetAvailableResolutionsDelegate>(ref ptrvtable);
pGetResolution = vtable.ReadFunction<GetResolutionDelegate>(ref ptrvtable);
pSetResolution = vtable.ReadFunction<SetResolutionDelegate>(ref ptrvtable);
pGetAvailableOrientations = vtable.ReadFunction<GetAvailableOrientationsDelegate>(ref ptrvtable);
pGetOrientation = vtable.ReadFunction<GetOrientationDelegate>(ref ptrvtable);
pSetOrientation = vtable.ReadFunction<SetOrientationDelegate>(ref ptrvtable);
pGetAvailableAutoBrightness = vtable.ReadFunction<GetAvailableAutoBrightnessDelegate>(ref ptrvtable);
pGetBrightnessMax = vtable.ReadFunction<GetBrightnessMaxDelegate>(ref ptrvtable);
pGetBrightnessDefault = vtable.ReadFunction<GetBrightnessDefaultDelegate>(ref ptrvtable);
pGetBrightness = vtable.ReadFunction<GetBrightnessDelegate>(ref ptrvtable);
pSetBrightness = vtable.ReadFunction<SetBrightnessDelegate>(ref ptrvtable);
pGetContrastMax = vtable.ReadFunction<GetContrastMaxDelegate>(ref ptrvtable);
pGetContrastDefault = vtable.ReadFunction<GetContrastDefaultDelegate>(ref ptrvtable);
pGetContrast = vtable.ReadFunction<GetContrastDelegate>(ref ptrvtable);
pSetContrast = vtable.ReadFunction<SetContrastDelegate>(ref ptrvtable);
pGetAvailableColorModes = vtable.ReadFunction<GetAvailableColorModesDelegate>(ref ptrvtable);
pGetColorMode = vtable.ReadFunction<GetColorModeDelegate>(ref ptrvtable);
pSetColorMode = vtable.ReadFunction<SetColorModeDelegate>(ref ptrvtable);
pGetAvailableDropouts = vtable.ReadFunction<GetAvailableDropoutsDelegate>(ref ptrvtable);
pGetDropout = vtable.ReadFunction<GetDropoutDelegate>(ref ptrvtable);
pSetDropout = vtable.ReadFunction<SetDropoutDelegate>(ref ptrvtable);
pGetADFStatus = vtable.ReadFunction<GetADFStatusDelegate>(ref ptrvtable);
pGetEngine = vtable.ReadFunction<GetEngineDelegate>(ref ptrvtable);
// pInit sits between pGetEngine and pSetDefaults. Its position in this sequence must follow the
// native method order, not the order of the public wrappers below.
pInit = vtable.ReadFunction<InitDelegate>(ref ptrvtable);
pSetDefaults = vtable.ReadFunction<SetDefaultsDelegate>(ref ptrvtable);
pSaveSettings = vtable.ReadFunction<SaveSettingsDelegate>(ref ptrvtable);
pLoadSettings = vtable.ReadFunction<LoadSettingsDelegate>(ref ptrvtable);
pResetScanner = vtable.ReadFunction<ResetScannerDelegate>(ref ptrvtable);
pReserveScanner = vtable.ReadFunction<ReserveScannerDelegate>(ref ptrvtable);
pReleaseScanner = vtable.ReadFunction<ReleaseScannerDelegate>(ref ptrvtable);
pGetUIMode = vtable.ReadFunction<GetUIModeDelegate>(ref ptrvtable);
pSetUIMode = vtable.ReadFunction<SetUIModeDelegate>(ref ptrvtable);
pGetScannerSize = vtable.ReadFunction<GetScannerSizeDelegate>(ref ptrvtable);
pGetFlatbedSize = vtable.ReadFunction<GetFlatbedSizeDelegate>(ref ptrvtable);
pGetADFSize = vtable.ReadFunction<GetADFSizeDelegate>(ref ptrvtable);
pGetTransparencySize = vtable.ReadFunction<GetTransparencySizeDelegate>(ref ptrvtable);
pIsPaperSizeSupported = vtable.ReadFunction<IsPaperSizeSupportedDelegate>(ref ptrvtable);
pSetPaperSize = vtable.ReadFunction<SetPaperSizeDelegate>(ref ptrvtable);
pGetPaperSize = vtable.ReadFunction<GetPaperSizeDelegate>(ref ptrvtable);
pSetScanArea = vtable.ReadFunction<SetScanAreaDelegate>(ref ptrvtable);
pGetScanArea = vtable.ReadFunction<GetScanAreaDelegate>(ref ptrvtable);
pPreloadADF = vtable.ReadFunction<PreloadADFDelegate>(ref ptrvtable);
pUnloadADF = vtable.ReadFunction<UnloadADFDelegate>(ref ptrvtable);
pReloadADF = vtable.ReadFunction<ReloadADFDelegate>(ref ptrvtable);
pScanPages = vtable.ReadFunction<ScanPagesDelegate>(ref ptrvtable);
pGetPaperSizeAdjustable = vtable.ReadFunction<GetPaperSizeAdjustableDelegate>(ref ptrvtable);
pGetMarginsAdjustable = vtable.ReadFunction<GetMarginsAdjustableDelegate>(ref ptrvtable);
pGetStandardPaperSize = vtable.ReadFunction<GetStandardPaperSizeDelegate>(ref ptrvtable);
pCloneAt = vtable.ReadFunction<CloneAtDelegate>(ref ptrvtable);
pCopyTo = vtable.ReadFunction<CopyToDelegate>(ref ptrvtable);
pCopyFrom = vtable.ReadFunction<CopyFromDelegate>(ref ptrvtable);
pSelect = vtable.ReadFunction<SelectDelegate>(ref ptrvtable);
pGetSelected = vtable.ReadFunction<GetSelectedDelegate>(ref ptrvtable);
pSupportedPapers = vtable.ReadFunction<SupportedPapersDelegate>(ref ptrvtable);
// Adding or removing a native method means putting its read at the matching position. Shifting one
// entry rebinds every later delegate to the wrong slot, and the mismatch only shows up when those
// calls are made.
pUnselect = vtable.ReadFunction<UnselectDelegate>(ref ptrvtable);
            // The AddRef happens only for borrowed pointers: the event callbacks pass true, while
            // GetEngine and CloneAt pass false for pointers they receive as out results.
            if (addref) vtable.pAddRef(pInterface);
            // The sink only records a weak reference to this Scanner here. Its native table is
            // built by CreateInterface, which nothing in this class calls directly.
            pIScannerEvents = new IScannerEvents(this);
        }
		/// <summary>
		/// Percent becomes -1 or 0. A failing status makes ThrowExceptionForHR throw before RetVal
		/// is returned, and a success status returns the native value unchanged.
		/// </summary>
		[SecuritySafeCritical] public int GetBrightness(bool Percent = false) { int RetVal; Marshal.ThrowExceptionForHR(pGetBrightness(pInterface, Percent ? (short)-1 : (short)0, out RetVal)); return RetVal; }
		/// <summary>
		/// SetBrightness(false, 50) sends flag 0 and value 50. Any range check on the value happens
		/// only on the native side.
		/// </summary>
		[SecuritySafeCritical] public void SetBrightness(bool Percent, int Brightness) { Marshal.ThrowExceptionForHR(pSetBrightness(pInterface, Percent ? (short)-1 : (short)0, Brightness)); }
		/// <summary>
		/// GetContrast and SetContrast follow the same flag convention as the brightness pair, with
		/// the flag always placed before the value.
		/// </summary>
		[SecuritySafeCritical] public int GetContrast(bool Percent = false) { int RetVal; Marshal.ThrowExceptionForHR(pGetContrast(pInterface, Percent ? (short)-1 : (short)0, out RetVal)); return RetVal; }
		[SecuritySafeCritical] public void SetContrast(bool Percent, int Contrast) { Marshal.ThrowExceptionForHR(pSetContrast(pInterface, Percent ? (short)-1 : (short)0, Contrast)); }
		/// <summary>
		/// A zero pointer yields a null Engine. Otherwise the new Engine wrapper uses addref false,
		/// taking over the reference the native out parameter already holds.
		/// </summary>
		[SecuritySafeCritical] public void GetEngine(out Engine Engine) { IntPtr iptrEngine; Marshal.ThrowExceptionForHR(pGetEngine(pInterface, out iptrEngine)); Engine = (iptrEngine == IntPtr.Zero) ? null : new Engine(iptrEngine, false); }
		/// <summary>
		/// Asynchronously is converted to -1 or 0, and FileName is handed to the string marshaler
		/// as given. Failure surfaces as an exception.
		/// </summary>
		[SecuritySafeCritical] public void Init(bool Asynchronously, string FileName = "") { Marshal.ThrowExceptionForHR(pInit(pInterface, Asynchronously ? (short)-1 : (short)0, FileName)); }
		[SecuritySafeCritical] public void SetDefaults() { Marshal.ThrowExceptionForHR(pSetDefaults(pInterface)); }
		/// <summary>
		/// SaveSettings and LoadSettings pass the path straight through without checking it, so any
		/// error about the file comes back as a native status and then an exception.
		/// </summary>
		[SecuritySafeCritical] public void SaveSettings(string FileName) { Marshal.ThrowExceptionForHR(pSaveSettings(pInterface, FileName)); }
		[SecuritySafeCritical] public void LoadSettings(string FileName) { Marshal.ThrowExceptionForHR(pLoadSettings(pInterface, FileName)); }
		[SecuritySafeCritical] public void ResetScanner() { Marshal.ThrowExceptionForHR(pResetScanner(pInterface)); }
		/// <summary>
		/// ReserveScanner and ReleaseScanner are single native calls. The wrapper keeps no record
		/// of whether the scanner is currently reserved.
		/// </summary>
		[SecuritySafeCritical] public void ReserveScanner() { Marshal.ThrowExceptionForHR(pReserveScanner(pInterface)); }
		[SecuritySafeCritical] public void ReleaseScanner() { Marshal.ThrowExceptionForHR(pReleaseScanner(pInterface)); }
		/// <summary>
		/// Keep is true only when the native short is -1. The wrapper still fills Keep from the
		/// native value before ThrowExceptionForHR runs, but the exception stops it from being
		/// returned to the caller.
		/// </summary>
		[SecuritySafeCritical] public RSDST GetUIMode(out bool Keep) { short Keep_Native; RSDST UIMode; Marshal.ThrowExceptionForHR(pGetUIMode(pInterface, out Keep_Native, out UIMode)); Keep = (Keep_Native==-1); return UIMode; }
		/// <summary>
		/// Keep defaults to false, which sends 0. UIMode is passed first to match the setter's
		/// native order.
		/// </summary>
		[SecuritySafeCritical] public void SetUIMode(RSDST UIMode, bool Keep = false) { Marshal.ThrowExceptionForHR(pSetUIMode(pInterface, UIMode, Keep ? (short)-1 : (short)0)); }
		/// <summary>
		/// The four size getters write Width and Height straight into the caller's out variables
		/// through the delegate call. The units are whatever the native side reports.
		/// </summary>
		[SecuritySafeCritical] public void GetScannerSize(out int Width, out int Height) { Marshal.ThrowExceptionForHR(pGetScannerSize(pInterface, out Width, out Height)); }
		[SecuritySafeCritical] public void GetFlatbedSize(out int Width, out int Height) { Marshal.ThrowExceptionForHR(pGetFlatbedSize(pInterface, out Width, out Height)); }
		[SecuritySafeCritical] public void GetADFSize(out int Width, out int Height) { Marshal.ThrowExceptionForHR(pGetADFSize(pInterface, out Width, out Height)); }
		[SecuritySafeCritical] public void GetTransparencySize(out int Width, out int Height) { Marshal.ThrowExceptionForHR(pGetTransparencySize(pInterface, out Width, out Height)); }
		/// <summary>
		/// IsPaperSizeSupported(size, true, source) sends -1 for Portrait. A native result of -1
		/// returns true, and 0 or any other value returns false.
		/// </summary>
		[SecuritySafeCritical] public bool IsPaperSizeSupported(RSDPP PaperSize, bool Portrait, RSDPS PaperSource) { short Supported; Marshal.ThrowExceptionForHR(pIsPaperSizeSupported(pInterface, PaperSize, Portrait ? (short)-1 : (short)0, PaperSource, out Supported)); return Supported == -1; }
		/// <summary>
		/// The paper size is sent as two ints without managed validation. PaperSizeAdjustable can
		/// be read first to learn whether the native side accepts changes.
		/// </summary>
		[SecuritySafeCritical] public void SetPaperSize(int Width, int Height) { Marshal.ThrowExceptionForHR(pSetPaperSize(pInterface, Width, Height)); }
		[SecuritySafeCritical] public void GetPaperSize(out int Width, out int Height) { Marshal.ThrowExceptionForHR(pGetPaperSize(pInterface, out Width, out Height)); }
		/// <summary>
		/// The four ints go to native code exactly as given, with no ordering or sign checks on the
		/// managed side.
		/// </summary>
		[SecuritySafeCritical] public void SetScanArea(int left, int top, int Width, int Height) { Marshal.ThrowExceptionForHR(pSetScanArea(pInterface, left, top, Width, Height)); }
		[SecuritySafeCritical] public void GetScanArea(out int left, out int top, out int Width, out int Height) { Marshal.ThrowExceptionForHR(pGetScanArea(pInterface, out left, out top, out Width, out Height)); }
		/// <summary>
		/// The three ADF commands are plain status-returning calls with no managed state. Their
		/// effect can be seen through ADFStatus.
		/// </summary>
		[SecuritySafeCritical] public void PreloadADF() { Marshal.ThrowExceptionForHR(pPreloadADF(pInterface)); }
		[SecuritySafeCritical] public void UnloadADF() { Marshal.ThrowExceptionForHR(pUnloadADF(pInterface)); }
		[SecuritySafeCritical] public void ReloadADF() { Marshal.ThrowExceptionForHR(pReloadADF(pInterface)); }
		/// <summary>
		/// ScanPages(path, fmt, true) sends Asynchronously as -1 and Append, which defaults to
		/// false, as 0. In asynchronous mode, completion is reported through the scan events
		/// instead of this call.
		/// </summary>
		[SecuritySafeCritical] public void ScanPages(string FileName, IMF_FORMAT Format, bool Asynchronously, bool Append = false) { Marshal.ThrowExceptionForHR(pScanPages(pInterface, FileName, Format, Asynchronously ? (short)-1 : (short)0, Append ? (short)-1 : (short)0)); }
		/// <summary>
		/// Looks up the width and height of a standard paper size enum value. It does not change
		/// the current paper size.
		/// </summary>
		[SecuritySafeCritical] public void GetStandardPaperSize(RSDPP PaperSize, out int Width, out int Height) { Marshal.ThrowExceptionForHR(pGetStandardPaperSize(pInterface, PaperSize, out Width, out Height)); }
		/// <summary>
		/// A null SettingManager is sent as IntPtr.Zero. A returned zero pointer gives a null
		/// Scanner, and otherwise a new wrapper takes over the returned reference with addref
		/// false.
		/// </summary>
		[SecuritySafeCritical] public void CloneAt(SettingManager SettingManager, out Scanner Scanner) { IntPtr iptrScanner; Marshal.ThrowExceptionForHR(pCloneAt(pInterface, (SettingManager==null) ? IntPtr.Zero : SettingManager.pInterface, out iptrScanner)); Scanner = (iptrScanner == IntPtr.Zero) ? null : new Scanner(iptrScanner, false); }
		/// <summary>
		/// CopyTo and CopyFrom also turn a null SettingManager into a zero pointer, leaving it to
		/// native code to accept or reject that.
		/// </summary>
		[SecuritySafeCritical] public void CopyTo(SettingManager SettingManager) { Marshal.ThrowExceptionForHR(pCopyTo(pInterface, (SettingManager==null) ? IntPtr.Zero : SettingManager.pInterface)); }
		[SecuritySafeCritical] public void CopyFrom(SettingManager SettingManager) { Marshal.ThrowExceptionForHR(pCopyFrom(pInterface, (SettingManager==null) ? IntPtr.Zero : SettingManager.pInterface)); }
		/// <summary>
		/// Select and Unselect are bare native calls, and the Selected property reads the resulting
		/// state back from native code.
		/// </summary>
		[SecuritySafeCritical] public void Select() { Marshal.ThrowExceptionForHR(pSelect(pInterface)); }
		/// <summary>
		/// The array comes from the SafeArray marshaler and is returned as is. Its length and
		/// contents are decided by the native side.
		/// </summary>
		[SecuritySafeCritical] public RSDSUPPORTEDPAPER[] SupportedPapers(RSDPS PaperSource) { RSDSUPPORTEDPAPER[] Papers; Marshal.ThrowExceptionForHR(pSupportedPapers(pInterface, PaperSource, out Papers)); return Papers; }
		[SecuritySafeCritical] public void Unselect() { Marshal.ThrowExceptionForHR(pUnselect(pInterface)); }
		/// <summary>
		/// Each get or set is a fresh native call with no caching, so two reads in a row call
		/// native code twice and may see different values if the device state changes.
		/// </summary>
		public RSDPS ADFMode { [SecuritySafeCritical] get { RSDPS value; Marshal.ThrowExceptionForHR(pGetADFMode(pInterface, out value)); return value; } [SecuritySafeCritical] set { Marshal.ThrowExceptionForHR(pSetADFMode(pInterface, value)); } }
		/// <summary>
		/// ADFStatus is read-only. A new value is fetched from native code on each access.
		/// </summary>
		public RSDAS ADFStatus { [SecuritySafeCritical] get { RSDAS value; Marshal.ThrowExceptionForHR(pGetADFStatus(pInterface, out value)); return value; } }
		public RSDPS AvailableADFModes { [SecuritySafeCritical] get { RSDPS value; Marshal.ThrowExceptionForHR(pGetAvailableADFModes(pInterface, out value)); return value; } }
		/// <summary>
		/// Converted with the -1 rule: the property is true only for -1.
		/// </summary>
		public bool AvailableAutoBrightness { [SecuritySafeCritical] get { short value; Marshal.ThrowExceptionForHR(pGetAvailableAutoBrightness(pInterface, out value)); return value == -1; } }
		public RSDII AvailableColorModes { [SecuritySafeCritical] get { RSDII value; Marshal.ThrowExceptionForHR(pGetAvailableColorModes(pInterface, out value)); return value; } }
		public RSDLC AvailableDropouts { [SecuritySafeCritical] get { RSDLC value; Marshal.ThrowExceptionForHR(pGetAvailableDropouts(pInterface, out value)); return value; } }
		public RSDDX AvailableDuplexModes { [SecuritySafeCritical] get { RSDDX value; Marshal.ThrowExceptionForHR(pGetAvailableDuplexModes(pInterface, out value)); return value; } }
		public RSDOR AvailableOrientations { [SecuritySafeCritical] get { RSDOR value; Marshal.ThrowExceptionForHR(pGetAvailableOrientations(pInterface, out value)); return value; } }
		public RSDPS AvailablePaperSources { [SecuritySafeCritical] get { RSDPS value; Marshal.ThrowExceptionForHR(pGetAvailablePaperSources(pInterface, out value)); return value; } }
		public RSDRS AvailableResolutions { [SecuritySafeCritical] get { RSDRS value; Marshal.ThrowExceptionForHR(pGetAvailableResolutions(pInterface, out value)); return value; } }
		public RSDST AvailableUIModes { [SecuritySafeCritical] get { RSDST value; Marshal.ThrowExceptionForHR(pGetAvailableUIModes(pInterface, out value)); return value; } }
		/// <summary>
		/// The default and maximum values are plain ints read on each access. The managed side
		/// never clamps the brightness or contrast setters to them.
		/// </summary>
		public int BrightnessDefault { [SecuritySafeCritical] get { int value; Marshal.ThrowExceptionForHR(pGetBrightnessDefault(pInterface, out value)); return value; } }
		public int BrightnessMax { [SecuritySafeCritical] get { int value; Marshal.ThrowExceptionForHR(pGetBrightnessMax(pInterface, out value)); return value; } }
		public RSDII ColorMode { [SecuritySafeCritical] get { RSDII value; Marshal.ThrowExceptionForHR(pGetColorMode(pInterface, out value)); return value; } [SecuritySafeCritical] set { Marshal.ThrowExceptionForHR(pSetColorMode(pInterface, value)); } }
		public int ContrastDefault { [SecuritySafeCritical] get { int value; Marshal.ThrowExceptionForHR(pGetContrastDefault(pInterface, out value)); return value; } }
		public int ContrastMax { [SecuritySafeCritical] get { int value; Marshal.ThrowExceptionForHR(pGetContrastMax(pInterface, out value)); return value; } }
		public RSDLC Dropout { [SecuritySafeCritical] get { RSDLC value; Marshal.ThrowExceptionForHR(pGetDropout(pInterface, out value)); return value; } [SecuritySafeCritical] set { Marshal.ThrowExceptionForHR(pSetDropout(pInterface, value)); } }
		public RSDDX DuplexMode { [SecuritySafeCritical] get { RSDDX value; Marshal.ThrowExceptionForHR(pGetDuplexMode(pInterface, out value)); return value; } [SecuritySafeCritical] set { Marshal.ThrowExceptionForHR(pSetDuplexMode(pInterface, value)); } }
		/// <summary>
		/// Initialized follows the -1 rule. After Init(true) it can be polled, or
		/// OnScanInitFinished can be used instead.
		/// </summary>
		public bool Initialized { [SecuritySafeCritical] get { short value; Marshal.ThrowExceptionForHR(pGetInitialized(pInterface, out value)); return value == -1; } }
		public bool MarginsAdjustable { [SecuritySafeCritical] get { short value; Marshal.ThrowExceptionForHR(pGetMarginsAdjustable(pInterface, out value)); return value == -1; } }
		/// <summary>
		/// Name and Version come back through the string marshaler on every read.
		/// </summary>
		public string Name { [SecuritySafeCritical] get { string value; Marshal.ThrowExceptionForHR(pGetName(pInterface, out value)); return value; } }
		public RSDOR Orientation { [SecuritySafeCritical] get { RSDOR value; Marshal.ThrowExceptionForHR(pGetOrientation(pInterface, out value)); return value; } [SecuritySafeCritical] set { Marshal.ThrowExceptionForHR(pSetOrientation(pInterface, value)); } }
		public bool PaperSizeAdjustable { [SecuritySafeCritical] get { short value; Marshal.ThrowExceptionForHR(pGetPaperSizeAdjustable(pInterface, out value)); return value == -1; } }
		public RSDPS PaperSource { [SecuritySafeCritical] get { RSDPS value; Marshal.ThrowExceptionForHR(pGetPaperSource(pInterface, out value)); return value; } [SecuritySafeCritical] set { Marshal.ThrowExceptionForHR(pSetPaperSource(pInterface, value)); } }
		/// <summary>
		/// Setting Resolution sends the int as is. AvailableResolutions reports which values the
		/// native side offers.
		/// </summary>
		public int Resolution { [SecuritySafeCritical] get { int value; Marshal.ThrowExceptionForHR(pGetResolution(pInterface, out value)); return value; } [SecuritySafeCritical] set { Marshal.ThrowExceptionForHR(pSetResolution(pInterface, value)); } }
		/// <summary>
		/// Scanning and Selected use the same -1 rule as the other flag properties.
		/// </summary>
		public bool Scanning { [SecuritySafeCritical] get { short value; Marshal.ThrowExceptionForHR(pGetScanning(pInterface, out value)); return value == -1; } }
		public bool Selected { [SecuritySafeCritical] get { short value; Marshal.ThrowExceptionForHR(pGetSelected(pInterface, out value)); return value == -1; } }
		public string Version { [SecuritySafeCritical] get { string value; Marshal.ThrowExceptionForHR(pGetVersion(pInterface, out value)); return value; } }
		/// <summary>
		/// Adding a handler appends it and then calls Advise, and removing one removes it and then
		/// calls Unadvise. Each subscription makes its own Advise call, and a remove still calls
		/// Unadvise even if that handler was never added.
		/// </summary>
		public event ScanInitFinishedHandler OnScanInitFinished { add { pScanInitFinished += value; pIScannerEvents.Advise(this); } remove { pScanInitFinished -= value; pIScannerEvents.Unadvise(this); } } 
		public event ScanFinishedHandler OnScanFinished { add { pScanFinished += value; pIScannerEvents.Advise(this); } remove { pScanFinished -= value; pIScannerEvents.Unadvise(this); } } 
		/// <summary>
		/// The continue and progress events let handlers write back a bool that the sink returns to
		/// native code as -1 or 0.
		/// </summary>
		public event ScanContinueHandler OnScanContinue { add { pScanContinue += value; pIScannerEvents.Advise(this); } remove { pScanContinue -= value; pIScannerEvents.Unadvise(this); } } 
		public event ScanProgressHandler OnScanProgress { add { pScanProgress += value; pIScannerEvents.Advise(this); } remove { pScanProgress -= value; pIScannerEvents.Unadvise(this); } } 
		/// <summary>
		/// The event sink is detached before base.Dispose runs, so no callback still refers to this
		/// wrapper once the base teardown starts.
		/// </summary>
		[SecuritySafeCritical] public override void Dispose()
		{
			// After UnadviseAll the field is nulled, which makes a repeat Dispose or the finalizer
			// skip the teardown.
			if (pIScannerEvents != null) { pIScannerEvents.UnadviseAll(this); pIScannerEvents=null; }
			base.Dispose();
		}
		/// <summary>
		/// The finalizer only detaches the event sink and does not call base.Dispose.
		/// </summary>
		[SecuritySafeCritical] ~Scanner()
		{
			if (pIScannerEvents != null) { pIScannerEvents.UnadviseAll(this); pIScannerEvents=null; }
		}
        #endregion
        /// <summary>
        /// Nested event sink, marked with the GUID of the native event interface. It derives from
        /// Callback and exposes the four scan callbacks to native code through the table built in
        /// CreateInterface.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Runtime.InteropServices.Guid("B7206C11-B524-49EC-A549-4E863A4D8D1F")]
        internal class IScannerEvents : Callback
        {
            /// <summary>
            /// Field order is the native table layout: three IUnknown slots, then the four events.
            /// C# structs are laid out sequentially by default, so reordering these fields changes
            /// which callback native code calls.
            /// </summary>
            internal struct VTABLE : IVTable
            {
                public IntPtr pQueryInterface; 
public IntPtr pAddRef; 
public IntPtr pRelease; 
public IntPtr pScanInitFinished; 
public IntPtr pScanFinished; 
public IntPtr pScanContinue; 
public IntPtr pScanProgress; 
				/// <summary>
				/// These setters exist for the IVTable interface, so code that holds only that
				/// interface can fill the three IUnknown slots.
				/// </summary>
				public void SetQueryInterface(IntPtr ptr) { pQueryInterface = ptr; }
				public void SetAddRef(IntPtr ptr) { pAddRef = ptr; }
				public void SetRelease(IntPtr ptr) { pRelease = ptr; }
            }
			/// <summary>
			/// The native-facing signatures take the sink pointer, a raw scanner pointer and event
			/// data, and return an int status. Continue is passed by reference as a short.
			/// </summary>
			internal delegate int ScanInitFinishedDelegate([In] IntPtr pInterface, [In] IntPtr Scanner, [In] int ErrorCode); 
			internal delegate int ScanFinishedDelegate([In] IntPtr pInterface, [In] IntPtr Scanner, [In] int ErrorCode); 
			internal delegate int ScanContinueDelegate([In] IntPtr pInterface, [In] IntPtr Scanner, [In, Out] ref short Continue); 
			internal delegate int ScanProgressDelegate([In] IntPtr pInterface, [In] IntPtr Scanner, [In] int Percent, [In, Out] ref short Continue);
            /// <summary>
            /// Keeping the delegates in fields keeps them reachable. A pointer from
            /// GetFunctionPointerForDelegate is valid only while its delegate has not been
            /// collected.
            /// </summary>
            internal ScanInitFinishedDelegate pScanInitFinished; 
internal ScanFinishedDelegate pScanFinished; 
internal ScanContinueDelegate pScanContinue; 
internal ScanProgressDelegate pScanProgress;
            /// <summary>
            /// A weak reference means the sink does not keep the Scanner alive. Once the Scanner is
            /// collected, every callback finds no target and just returns 0.
            /// </summary>
            internal WeakReference<Scanner> pParent;
			/// <summary>
			/// Called from native code when initialization ends. It forwards the status to each
			/// handler subscribed on the parent Scanner.
			/// </summary>
			internal int ScanInitFinished([In] IntPtr pInterface, [In] IntPtr Scanner, [In] int ErrorCode) 
			{ 
				Scanner target = null; 
				// TryGetTarget leaves target null if the parent has been collected. In that case
				// the handler loop below is skipped.
				pParent.TryGetTarget(out target); 
				if (target != null && target.pScanInitFinished!=null) 
				{ 
					// Going through GetInvocationList calls the handlers one at a time, so the
					// per-handler try/catch lets the others still run when one handler throws.
					foreach (ScanInitFinishedHandler d in target.pScanInitFinished.GetInvocationList()) 
					{ 
						if (d != null) 
						{ 
							// The parameter named Scanner hides the type name, hence the fully
							// qualified constructor. Each handler gets its own wrapper with addref
							// true, because the native pointer is only lent for this call.
							try { d((Scanner==IntPtr.Zero) ? null : new Galtarix.OmniPageCSDK.IproPlus.Scanner(Scanner, true), ErrorCode); } 
							catch { } 
						} 
					} 
				} 
				// Always reports success to native code, whether handlers ran, were missing or
				// threw.
				return 0; 
			} 
			/// <summary>
			/// Same flow as ScanInitFinished, forwarding the final scan status to the parent's
			/// finish handlers.
			/// </summary>
			internal int ScanFinished([In] IntPtr pInterface, [In] IntPtr Scanner, [In] int ErrorCode) 
			{ 
				Scanner target = null; 
				pParent.TryGetTarget(out target); 
				if (target != null && target.pScanFinished!=null) 
				{ 
					foreach (ScanFinishedHandler d in target.pScanFinished.GetInvocationList()) 
					{ 
						if (d != null) 
						{ 
							try { d((Scanner==IntPtr.Zero) ? null : new Galtarix.OmniPageCSDK.IproPlus.Scanner(Scanner, true), ErrorCode); } 
							catch { } 
						} 
					} 
				} 
				return 0; 
			} 
			/// <summary>
			/// Lets handlers decide whether scanning goes on. The native short is converted to a
			/// bool for each handler and the result is written back before the next handler runs.
			/// </summary>
			internal int ScanContinue([In] IntPtr pInterface, [In] IntPtr Scanner, [In, Out] ref short Continue) 
			{ 
				Scanner target = null; 
				pParent.TryGetTarget(out target); 
				if (target != null && target.pScanContinue!=null) 
				{ 
					foreach (ScanContinueHandler d in target.pScanContinue.GetInvocationList()) 
					{ 
						if (d != null) 
						{ 
							// If native code passes -1 and the first handler sets false, Continue
							// becomes 0, and the second handler then starts from false. If a
							// handler throws, the write-back is skipped and the previous value
							// stays.
							try { bool bContinue=(Continue==-1); d((Scanner==IntPtr.Zero) ? null : new Galtarix.OmniPageCSDK.IproPlus.Scanner(Scanner, true), ref bContinue); Continue=(bContinue ? (short)-1 : (short)0); } 
							catch { } 
						} 
					} 
				} 
				// Continue holds the last handler's answer when 0 is returned. If no handler ran,
				// it still holds the value native code passed in.
				return 0; 
			} 
			/// <summary>
			/// Forwards Percent unchanged, and uses the same Continue round trip as ScanContinue,
			/// so later handlers see the answers of earlier ones.
			/// </summary>
			internal int ScanProgress([In] IntPtr pInterface, [In] IntPtr Scanner, [In] int Percent, [In, Out] ref short Continue) 
			{ 
				Scanner target = null; 
				pParent.TryGetTarget(out target); 
				if (target != null && target.pScanProgress!=null) 
				{ 
					foreach (ScanProgressHandler d in target.pScanProgress.GetInvocationList()) 
					{ 
						if (d != null) 
						{ 
							// A new Scanner wrapper is built for each handler, with addref true,
							// just as in the other callbacks.
							try { bool bContinue=(Continue==-1); d((Scanner==IntPtr.Zero) ? null : new Galtarix.OmniPageCSDK.IproPlus.Scanner(Scanner, true), Percent, ref bContinue); Continue=(bContinue ? (short)-1 : (short)0); } 
							catch { } 
						} 
					} 
				} 
				// The status is always 0, so native code learns whether to stop only from
				// Continue.
				return 0; 
			}
            [SecuritySafeCritical]
            internal IScannerEvents(Scanner parent)
            {
                // The second argument false means the weak reference does not track the parent
                // through finalization.
                pParent = new WeakReference<Scanner>(parent, false);
            }
            [SecuritySafeCritical]
            internal override void CreateInterface()
            {
                // Only the four event slots are filled here. The IUnknown slots are left for the
                // base overload reached through the IVTable setters.
                VTABLE vt = new VTABLE();
// Each delegate is stored in a field before its function pointer is taken, so the pointer stays
// valid for as long as the sink is reachable.
pScanInitFinished = new ScanInitFinishedDelegate(ScanInitFinished); 
vt.pScanInitFinished=Marshal.GetFunctionPointerForDelegate(pScanInitFinished);
pScanFinished = new ScanFinishedDelegate(ScanFinished); 
vt.pScanFinished=Marshal.GetFunctionPointerForDelegate(pScanFinished);
pScanContinue = new ScanContinueDelegate(ScanContinue); 
vt.pScanContinue=Marshal.GetFunctionPointerForDelegate(pScanContinue);
pScanProgress = new ScanProgressDelegate(ScanProgress); 
vt.pScanProgress=Marshal.GetFunctionPointerForDelegate(pScanProgress);
                // Passes the filled table to the Callback base overload, which builds the
                // native-visible interface from it.
                CreateInterface(vt);
            }
        }
	}
}
