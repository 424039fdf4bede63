/*
 * Wraps a native COM scanner-collection interface in a managed class. The constructor reads one
 * function pointer per interface slot into delegate fields, and each public member calls one of
 * those delegates with the stored interface pointer, turning failure HRESULTs into exceptions.
 * Returned interface pointers become Scanner or Engine wrappers, and a zero pointer becomes null.
 * Three events are carried by a nested callback object: native code calls its function-pointer
 * table, and it forwards each call to the handlers stored on the owning Scanners. Dispose and the
 * finalizer both detach that callback object.
 */
using NM = Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers;
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Security;

namespace Galtarix.OmniPageCSDK.IproPlus
{
	/// <summary>
	/// Implements the non-generic IEnumerable, so foreach yields Scanner items through a native
	/// enumerator rather than an indexed list.
	/// </summary>
	public class Scanners : CoClass, System.Collections.IEnumerable
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal override VTable VTable { get { return vtable; } }

		/// <summary>
		/// Holds this wrapper's view of the native interface's function table; the base class
		/// reaches it through the VTable override above.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal VTable vtable = new VTable();

		/// <summary>
		/// These delegate fields hold the native slot functions in the same order the constructor
		/// reads them; each takes the raw interface pointer as its first argument.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Get_NewEnumDelegate pGet_NewEnum;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetItemDelegate pGetItem;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetCountDelegate pGetCount;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal SetConfigFileLocationDelegate pSetConfigFileLocation;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetConfigFileLocationDelegate pGetConfigFileLocation;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetEngineDelegate pGetEngine;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal ScannerWizardDelegate pScannerWizard;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal LoadSettingsDelegate pLoadSettings;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal SaveSettingsDelegate pSaveSettings;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetPaperSizeDelegate pGetPaperSize;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal SelectedDelegate pSelected;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal SetCustomerIDDelegate pSetCustomerID;

		/// <summary>
		/// These three fields back the public events below; they are multicast delegates that the
		/// nested callback class enumerates when native code raises an event.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal ScanWizardFinishedHandler pScanWizardFinished;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal SettingsLoadedHandler pSettingsLoaded;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal SelectionChangedHandler pSelectionChanged;

		/// <summary>
		/// This is the single callback object shared by all three events. It is created once per
		/// wrapper and released in Dispose or the finalizer.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal IScannersEvents pIScannersEvents;

		[SecuritySafeCritical]
		internal Scanners(System.IntPtr ptrinterface, bool addref)
		{
			pInterface = ptrinterface;
			// The constructor stores the interface pointer first, because the function-table read
			// and the optional AddRef both use it.
			var ptr = vtable.Initialize(pInterface, false);
			// Each ReadFunction call takes ptr by ref, so the reads must follow the native slot
			// order exactly. Reordering or skipping one would bind every later delegate to the
			// wrong native function.
			pGet_NewEnum = vtable.ReadFunction<Get_NewEnumDelegate>(ref ptr);
			pGetItem = vtable.ReadFunction<GetItemDelegate>(ref ptr);
			pGetCount = vtable.ReadFunction<GetCountDelegate>(ref ptr);
			pSetConfigFileLocation = vtable.ReadFunction<SetConfigFileLocationDelegate>(ref ptr);
			pGetConfigFileLocation = vtable.ReadFunction<GetConfigFileLocationDelegate>(ref ptr);
			pGetEngine = vtable.ReadFunction<GetEngineDelegate>(ref ptr);
			pScannerWizard = vtable.ReadFunction<ScannerWizardDelegate>(ref ptr);
			pLoadSettings = vtable.ReadFunction<LoadSettingsDelegate>(ref ptr);
			pSaveSettings = vtable.ReadFunction<SaveSettingsDelegate>(ref ptr);
			pGetPaperSize = vtable.ReadFunction<GetPaperSizeDelegate>(ref ptr);
			pSelected = vtable.ReadFunction<SelectedDelegate>(ref ptr);
			pSetCustomerID = vtable.ReadFunction<SetCustomerIDDelegate>(ref ptr);
			// Set addref true when the caller only borrows the pointer, as the event callbacks
			// below do. Set it false when an out parameter already handed over a counted
			// reference.
			if (addref) vtable.pAddRef(pInterface);

			// The events object receives this wrapper, but it stores it only weakly, so it does
			// not keep the wrapper alive.
			pIScannersEvents = new IScannersEvents(this);
		}

		[SecuritySafeCritical]
		public IEnumerator GetEnumerator()
		{
			System.IntPtr pEnum;
			// ThrowExceptionForHR throws for a failing HRESULT and returns for success codes.
			// pEnum is read only after a successful call.
			Marshal.ThrowExceptionForHR(pGet_NewEnum(pInterface, out pEnum));
			// A zero enumerator pointer gives a null enumerator rather than an empty one.
			return pEnum == System.IntPtr.Zero ? null : new Enumerator<Scanner>(pEnum);
		}

		[SecuritySafeCritical]
		public void GetItem(object Item, out Scanner Scanner)
		{
			// Item is boxed into a native VARIANT so the collection can look it up by whatever key
			// type the native side accepts.
			NM.Variant ptrItem = NM.Variant.ToVariant(Item);
			IntPtr ptrScanner;
			Marshal.ThrowExceptionForHR(pGetItem(pInterface, ptrItem, out ptrScanner));
			// The variant is cleared after a successful call to release any resources the
			// conversion allocated.
			ptrItem.Clear();
			// An out interface pointer already carries a reference under COM rules, so the wrapper
			// is built with addref false.
			Scanner = (ptrScanner == IntPtr.Zero) ? null : new Scanner(ptrScanner, false);
		}

		[SecuritySafeCritical]
		public void GetEngine(out Engine Engine)
		{
			System.IntPtr ptrEngine;
			Marshal.ThrowExceptionForHR(pGetEngine(pInterface, out ptrEngine));
			Engine = (ptrEngine == IntPtr.Zero) ? null : new Engine(ptrEngine, false);
		}

		[SecuritySafeCritical]
		public void ScannerWizard(
			[Optional, DefaultParameterValue("IproPlus v16.0")] string ApplicationName,
			[Optional] System.IntPtr hWnd,
			bool Asynchronously = false)
		{
			// COM booleans are 16-bit values in which true is -1 and false is 0, so the flag is
			// mapped to those values rather than to 1.
			Marshal.ThrowExceptionForHR(pScannerWizard(pInterface, ApplicationName, hWnd, (short)(Asynchronously ? -1 : 0)));
		}

		[SecuritySafeCritical]
		public void LoadSettings(string FileName)
		{
			// The file name is passed as a BSTR by the custom marshaler declared on
			// LoadSettingsDelegate; SaveSettings uses the same marshaling.
			Marshal.ThrowExceptionForHR(pLoadSettings(pInterface, FileName));
		}

		[SecuritySafeCritical]
		public void SaveSettings(string FileName)
		{
			Marshal.ThrowExceptionForHR(pSaveSettings(pInterface, FileName));
		}

		[SecuritySafeCritical]
		public void GetPaperSize(RSDPP PaperFormat, out int Width, out int Height)
		{
			// Width and Height come straight from the native call. Their units are whatever the
			// native side uses for the given RSDPP format.
			Marshal.ThrowExceptionForHR(pGetPaperSize(pInterface, PaperFormat, out Width, out Height));
		}

		[SecuritySafeCritical]
		public void Selected(
			[Optional, DefaultParameterValue(null)] SettingManager Setting,
			out Scanner Scanner)
		{
			IntPtr ptrScanner;
			// A null Setting is sent as a zero interface pointer, which lets the native side fall
			// back to its own default choice.
			Marshal.ThrowExceptionForHR(pSelected(pInterface, Setting == null ? IntPtr.Zero : Setting.pInterface, out ptrScanner));
			Scanner = (ptrScanner == IntPtr.Zero) ? null : new Scanner(ptrScanner, false);
		}

		public SCCFG_LOC ConfigFileLocation
		{
			[SecuritySafeCritical]
			get
			{
				SCCFG_LOC value;
				// Each read goes to the native object, so the value is never cached on the managed
				// side.
				Marshal.ThrowExceptionForHR(pGetConfigFileLocation(pInterface, out value));
				return value;
			}
			[SecuritySafeCritical]
			set
			{
				Marshal.ThrowExceptionForHR(pSetConfigFileLocation(pInterface, value));
			}
		}

		public Int32 Count
		{
			[SecuritySafeCritical]
			get
			{
				Int32 v;
				// Count is fetched from native code on every access, so it can change between
				// reads if the native collection changes.
				Marshal.ThrowExceptionForHR(pGetCount(pInterface, out v));
				return v;
			}
		}

		/// <summary>
		/// This property is write-only: no getter slot is read in the constructor, so the value
		/// cannot be read back through this class.
		/// </summary>
		public string CustomerID
		{
			[SecuritySafeCritical]
			set
			{
				Marshal.ThrowExceptionForHR(pSetCustomerID(pInterface, value));
			}
		}

		public delegate void ScanWizardFinishedHandler(Galtarix.OmniPageCSDK.IproPlus.Scanners Scanners, int ErrorCode);

		public event ScanWizardFinishedHandler OnScanWizardFinished
		{
			// Adding a handler to any of the three events calls Advise on the shared callback
			// object, and removing one calls Unadvise.
			add { pScanWizardFinished += value; pIScannersEvents.Advise(this); }
			remove { pScanWizardFinished -= value; pIScannersEvents.Unadvise(this); }
		}

		public delegate void SettingsLoadedHandler(Galtarix.OmniPageCSDK.IproPlus.Scanners Scanners);

		public event SettingsLoadedHandler OnSettingsLoaded
		{
			add { pSettingsLoaded += value; pIScannersEvents.Advise(this); }
			remove { pSettingsLoaded -= value; pIScannersEvents.Unadvise(this); }
		}

		public delegate void SelectionChangedHandler(Galtarix.OmniPageCSDK.IproPlus.Scanners Scanners, Galtarix.OmniPageCSDK.IproPlus.Scanner Scanner);

		public event SelectionChangedHandler OnSelectionChanged
		{
			add { pSelectionChanged += value; pIScannersEvents.Advise(this); }
			remove { pSelectionChanged -= value; pIScannersEvents.Unadvise(this); }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Guid("343DE685-5EE5-4BFD-9100-02596122D170")]
		internal class IScannersEvents : Callback
		{
			/// <summary>
			/// Field order mirrors the native callback table: the three IUnknown slots first, then
			/// the three event slots. Moving a field would change which function native code calls.
			/// </summary>
			internal struct VTABLE : IVTable
			{
				public System.IntPtr pQueryInterface;
				public System.IntPtr pAddRef;
				public System.IntPtr pRelease;
				public System.IntPtr pScanWizardFinished;
				public System.IntPtr pSettingsLoaded;
				public System.IntPtr pSelectionChanged;

				public void SetQueryInterface(IntPtr ptr)
				{
					pQueryInterface = ptr;
				}

				public void SetAddRef(IntPtr ptr)
				{
					pAddRef = ptr;
				}

				public void SetRelease(IntPtr ptr)
				{
					pRelease = ptr;
				}
			}

			/// <summary>
			/// These delegate types describe the native signatures of the event slots. Each returns
			/// an HRESULT, and its first argument is the callback interface itself.
			/// </summary>
			internal delegate Int32 ScanWizardFinishedDelegate(
					[In] IntPtr pInterface,
					[In] IntPtr Scanners,
					[In] Int32 ErrorCode);

			/// <summary>
			/// Keeping the delegates in fields keeps them alive while native code holds their
			/// function pointers, because a collected delegate would leave a dangling pointer.
			/// </summary>
			internal ScanWizardFinishedDelegate pScanWizardFinished;

			internal delegate Int32 SettingsLoadedDelegate(
					[In] IntPtr pInterface,
					[In] IntPtr Scanners);

			internal SettingsLoadedDelegate pSettingsLoaded;

			internal delegate Int32 SelectionChangedDelegate(
					[In] IntPtr pInterface,
					[In] IntPtr Scanners,
					[In] IntPtr Scanner);

			internal SelectionChangedDelegate pSelectionChanged;

			/// <summary>
			/// A weak reference lets the owning Scanners be collected even while native code still
			/// holds this callback object.
			/// </summary>
			internal WeakReference<Scanners> pParent;

			internal Int32 ScanWizardFinished(
					[In] IntPtr pInterface,
					[In] IntPtr Scanners,
					[In] Int32 ErrorCode)
			{
                // If the owner has been collected, TryGetTarget leaves parent null, and the event
                // is acknowledged without calling any handler.
                Scanners parent = null;
				pParent.TryGetTarget(out parent);
                if (parent != null)
                {
                    if (parent.pScanWizardFinished != null)
                    {
                        // The invocation list is walked one handler at a time, so an exception in
                        // one handler does not stop the handlers after it.
                        foreach (Galtarix.OmniPageCSDK.IproPlus.Scanners.ScanWizardFinishedHandler handler in parent.pScanWizardFinished.GetInvocationList())
                        {
                            if (handler != null)
                            {
                                try
                                {
                                    // A fresh wrapper with addref true is built for every handler,
                                    // because the incoming pointer is only borrowed. For example,
                                    // two handlers produce two wrappers, each adding its own
                                    // reference.
                                    handler(
                                        Scanners == IntPtr.Zero ? null : new Galtarix.OmniPageCSDK.IproPlus.Scanners(Scanners, true),
                                        ErrorCode);
                                }
                                catch { }
                            }
                        }
                    }
                }
                // The callback returns 0, which is S_OK, whether or not any handler ran or threw,
                // so no managed failure reaches the native caller.
                return 0;
			}

			internal Int32 SettingsLoaded(
					[In] IntPtr pInterface,
					[In] IntPtr Scanners)
			{
                Scanners parent = null;
				pParent.TryGetTarget(out parent);
                if (parent != null)
                {
                    if (parent.pSettingsLoaded != null)
                    {
                        foreach (Galtarix.OmniPageCSDK.IproPlus.Scanners.SettingsLoadedHandler handler in parent.pSettingsLoaded.GetInvocationList())
                        {
                            if (handler != null)
                            {
                                try
                                {
                                    // SettingsLoaded follows the same pattern with only the
                                    // collection pointer; a zero pointer reaches handlers as null.
                                    handler(
                                        Scanners == IntPtr.Zero ? null : new Galtarix.OmniPageCSDK.IproPlus.Scanners(Scanners, true));
                                }
                                catch { }
                            }
                        }
                    }
                }
                return 0;
			}

			internal Int32 SelectionChanged(
					[In] IntPtr pInterface,
					[In] IntPtr Scanners,
					[In] IntPtr Scanner)
			{
                Scanners parent = null;
				pParent.TryGetTarget(out parent);
                if (parent != null)
                {
                    if (parent.pSelectionChanged != null)
                    {
                        foreach (Galtarix.OmniPageCSDK.IproPlus.Scanners.SelectionChangedHandler handler in parent.pSelectionChanged.GetInvocationList())
                        {
                            if (handler != null)
                            {
                                try
                                {
                                    // Both the collection pointer and the scanner pointer are
                                    // wrapped separately per handler, and either one may arrive as
                                    // null.
                                    handler(
                                        Scanners == IntPtr.Zero ? null : new Galtarix.OmniPageCSDK.IproPlus.Scanners(Scanners, true),
                                        Scanner == IntPtr.Zero ? null : new Galtarix.OmniPageCSDK.IproPlus.Scanner(Scanner, true));
                                }
                                catch { }
                            }
                        }
                    }
                }
                return 0;
			}

			[SecuritySafeCritical]
			internal IScannersEvents(Scanners parent)
			{
				// Only a weak link to the parent is stored, so the parent's lifetime is not tied
				// to this callback object.
				pParent = new WeakReference<Scanners>(parent);
			}

			[SecuritySafeCritical]
			internal override void CreateInterface()
			{
				VTABLE vtable = new VTABLE();
				// Each delegate is stored in its field before its function pointer is taken, so
				// the delegate stays rooted for as long as the pointer may be used.
				pScanWizardFinished = new ScanWizardFinishedDelegate(ScanWizardFinished);
				vtable.pScanWizardFinished = System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(pScanWizardFinished);
				pSettingsLoaded = new SettingsLoadedDelegate(SettingsLoaded);
				vtable.pSettingsLoaded = System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(pSettingsLoaded);
				pSelectionChanged = new SelectionChangedDelegate(SelectionChanged);
				vtable.pSelectionChanged = System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(pSelectionChanged);
				// The filled table is handed to the base Callback, which builds the native
				// interface that Advise works with.
				CreateInterface(vtable);
			}
		}

		[SecuritySafeCritical]
		public override void Dispose()
		{
			// The callback object is detached and set to null before base disposal. The null check
			// makes a second Dispose, or a finalizer run after Dispose, skip this step.
			if (pIScannersEvents != null) { pIScannersEvents.UnadviseAll(this); pIScannersEvents = null; }
			base.Dispose();
		}

		[SecuritySafeCritical]
		~Scanners()
		{
			// The finalizer only detaches the callback object and does not call base.Dispose.
			if (pIScannersEvents != null) { pIScannersEvents.UnadviseAll(this); pIScannersEvents = null; }
		}

		/// <summary>
		/// The delegate types below give the native signature of each function-table slot; every
		/// one returns an HRESULT that the public members check.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 GetConfigFileLocationDelegate(
				[In] IntPtr pInterface,
				out SCCFG_LOC Location
		);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 GetCountDelegate(
				[In] IntPtr pInterface,
				out Int32 Count
		);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 GetEngineDelegate(
				[In] IntPtr pInterface,
				out IntPtr Engine
		);

		/// <summary>
		/// The VARIANT is passed by value, matching the NM.Variant built in GetItem.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 GetItemDelegate(
				[In] IntPtr pInterface,
				[In] NM.Variant Item,
				out IntPtr Scanner
		);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 GetPaperSizeDelegate(
				[In] IntPtr pInterface,
				[In] RSDPP PaperFormat,
				out Int32 Width,
				out Int32 Height
		);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 Get_NewEnumDelegate(
				[In] IntPtr pInterface,
				out IntPtr pEnum
		);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 LoadSettingsDelegate(
				[In] IntPtr pInterface,
				[In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NM.NativeBstrMarshaler))] string FileName
		);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 SaveSettingsDelegate(
				[In] IntPtr pInterface,
				[In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NM.NativeBstrMarshaler))] string FileName
		);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 ScannerWizardDelegate(
				[In] IntPtr pInterface,
				[In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NM.NativeBstrMarshaler))] string ApplicationName,
				[In] IntPtr hWnd,
				[In] Int16 Asynchronously
		);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 SelectedDelegate(
				[In] IntPtr pInterface,
				[In] IntPtr Setting,
				out IntPtr Scanner
		);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 SetConfigFileLocationDelegate(
				[In] IntPtr pInterface,
				[In] SCCFG_LOC value
		);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 SetCustomerIDDelegate(
				[In] IntPtr pInterface,
				[In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NM.NativeBstrMarshaler))] string value
		);
	}
}
