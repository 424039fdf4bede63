/*
 * Wraps a native COM-style collection of form template libraries. The constructor binds the native
 * vtable slots, in order, to delegates. Each public method calls one of those delegates, turns a
 * failing HRESULT into an exception with Marshal.ThrowExceptionForHR, and wraps a non-zero
 * returned pointer in a managed object. Events run the other way: the nested
 * IFormTemplateLibrariesEvents publishes a callback vtable, and when native code calls it, the
 * call is passed on to the handlers stored on the parent. Subscribing calls Advise, unsubscribing
 * calls Unadvise, and Dispose or the finalizer call UnadviseAll once.
 */
using Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers;
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Security;
using System.ComponentModel;
using System.Diagnostics;

namespace Galtarix.OmniPageCSDK.IproPlus
{
	/// <summary>
	/// Managed wrapper over a native interface pointer. Enumeration, lookup, add, remove and open
	/// are forwarded to native functions, and three library events are raised from native
	/// callbacks.
	/// </summary>
	public class FormTemplateLibraries : CoClass, IEnumerable
	{

		/// <summary>
		/// Callback object whose function-pointer table native code calls when a library is added,
		/// removed or renamed. Each call is routed to the handlers registered on the owning
		/// FormTemplateLibraries.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never)]
		[Guid( "E76E885A-8C6A-48E7-979C-F1D2D1552776" )]
		internal class IFormTemplateLibrariesEvents : Callback
		{
			/// <summary>
			/// The field order is the slot order native code sees. The three IUnknown entries come
			/// first, then the three event entries, so reordering the fields would make native code
			/// call the wrong function.
			/// </summary>
			[StructLayout( LayoutKind.Sequential )]
			internal struct VTABLE : IVTable
			{
				public IntPtr pQueryInterface;

				public IntPtr pAddRef;

				public IntPtr pRelease;

				public IntPtr pLibraryAdded;

				public IntPtr pLibraryRemoved;

				public IntPtr pLibraryNameChanged;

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
			/// Native signature of the added callback: the int result is an HRESULT, and the
			/// library and its unique ID arrive as raw pointers.
			/// </summary>
			internal delegate int LibraryAddedDelegate([In] IntPtr pInterface, [In] IntPtr FormTemplateLibrary, [In] IntPtr UniqueID);

			/// <summary>
			/// Name arrives as a BSTR and is turned into a string by the custom marshaler before
			/// the managed method runs.
			/// </summary>
			internal delegate int LibraryNameChangedDelegate([In] IntPtr pInterface, [In] IntPtr FormTemplateLibrary, [In] IntPtr UniqueID, [In][MarshalAs(UnmanagedType.CustomMarshaler, MarshalType ="Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] string Name);

			internal delegate int LibraryRemovedDelegate([In] IntPtr pInterface, [In] IntPtr FormTemplateLibrary, [In] IntPtr UniqueID);

			/// <summary>
			/// The delegates are held in fields so they stay reachable while native code holds
			/// function pointers made from them; a collected delegate would leave a dangling
			/// pointer in the table.
			/// </summary>
			internal LibraryAddedDelegate pLibraryAdded;

			internal LibraryRemovedDelegate pLibraryRemoved;

			internal LibraryNameChangedDelegate pLibraryNameChanged;

			/// <summary>
			/// Held weakly so the callback object does not keep the collection alive, which lets
			/// the collection's finalizer run and unadvise.
			/// </summary>
			internal WeakReference<FormTemplateLibraries> pParent;

			[SecuritySafeCritical]
			internal IFormTemplateLibrariesEvents( FormTemplateLibraries parent )
			{
				pParent = new WeakReference<FormTemplateLibraries>(parent);
			}
			/// <summary>
			/// Does nothing and returns 0 if the parent is gone or has no handlers. Otherwise every
			/// handler is called in turn, each with its own new FormTemplateLibrary wrapper built
			/// with addref true, because the pointer is only borrowed for the call. With two
			/// subscribers, two wrappers and two extra references are made. A zero pointer is
			/// passed on as null.
			/// </summary>
			internal int LibraryAdded([In] IntPtr pInterface, [In] IntPtr FormTemplateLibrary, [In] IntPtr UniqueID)
			{
				FormTemplateLibraries p;
				if ((pParent. TryGetTarget(out p) != false) && (p. pLibraryAdded != (System.Delegate) null))
				{
					// Iterates the invocation list so each handler can be called and guarded
					// separately.
					foreach (LibraryAddedHandler item in p.pLibraryAdded.GetInvocationList())
					{
						if (item != (System.Delegate) null)
						{
							try
							{
								// Exceptions from a handler are swallowed, so later handlers still
								// run and nothing propagates back into the native caller; the
								// result is 0 either way.
								item(FormTemplateLibrary == IntPtr. Zero ? (Galtarix.OmniPageCSDK.IproPlus.FormTemplateLibrary) null : new Galtarix.OmniPageCSDK.IproPlus.FormTemplateLibrary(FormTemplateLibrary,true), UniqueID);
							}
							catch
							{
							}
						}
					}
				}
				return 0;
			}

			/// <summary>
			/// Same dispatch as LibraryAdded, also passing on the new name already converted from a
			/// BSTR.
			/// </summary>
			internal int LibraryNameChanged([In] IntPtr pInterface, [In] IntPtr FormTemplateLibrary, [In] IntPtr UniqueID, [In] [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType ="Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] string Name)
			{
				FormTemplateLibraries p;
				if ((pParent. TryGetTarget(out p) != false) && (p. pLibraryNameChanged != (System.Delegate) null))
				{
					foreach (LibraryNameChangedHandler item in p.pLibraryNameChanged.GetInvocationList())
					{
						if (item != (System.Delegate) null)
						{
							try
							{
								item(FormTemplateLibrary == IntPtr. Zero ? (Galtarix.OmniPageCSDK.IproPlus.FormTemplateLibrary) null : new Galtarix.OmniPageCSDK.IproPlus.FormTemplateLibrary(FormTemplateLibrary,true), UniqueID, Name);
							}
							catch
							{
							}
						}
					}
				}
				return 0;
			}

			/// <summary>
			/// Same dispatch as LibraryAdded, for removal: a fresh addref'd wrapper per handler,
			/// exceptions swallowed, 0 returned.
			/// </summary>
			internal int LibraryRemoved([In] IntPtr pInterface, [In] IntPtr FormTemplateLibrary, [In] IntPtr UniqueID)
			{
				FormTemplateLibraries p;
				if ((pParent. TryGetTarget(out p) != false) && (p. pLibraryRemoved != (System.Delegate) null))
				{
					foreach (LibraryRemovedHandler item in p.pLibraryRemoved.GetInvocationList())
					{
						if (item != (System.Delegate) null)
						{
							try
							{
								item(FormTemplateLibrary == IntPtr. Zero ? (Galtarix.OmniPageCSDK.IproPlus.FormTemplateLibrary) null : new Galtarix.OmniPageCSDK.IproPlus.FormTemplateLibrary(FormTemplateLibrary,true), UniqueID);
							}
							catch
							{
							}
						}
					}
				}
				return 0;
			}

            /// <summary>
            /// Fills the three event slots with function pointers from the instance methods and
            /// hands the table to the base CreateInterface. The IUnknown slots are left at their
            /// default here; VTABLE exposes setters for them through IVTable.
            /// </summary>
            [SecuritySafeCritical]
            internal override void CreateInterface()
            {
                VTABLE vTABLE = default(VTABLE);
                // Each delegate is stored in its field before its pointer is taken, so the
                // delegate stays reachable for as long as this object lives.
                pLibraryAdded = LibraryAdded;
                vTABLE.pLibraryAdded = Marshal.GetFunctionPointerForDelegate<LibraryAddedDelegate>(pLibraryAdded);
                pLibraryRemoved = LibraryRemoved;
                vTABLE.pLibraryRemoved = Marshal.GetFunctionPointerForDelegate<LibraryRemovedDelegate>(pLibraryRemoved);
                pLibraryNameChanged = LibraryNameChanged;
                vTABLE.pLibraryNameChanged = Marshal.GetFunctionPointerForDelegate<LibraryNameChangedDelegate>(pLibraryNameChanged);
                CreateInterface<VTABLE>(vTABLE);
            }
		}

		/// <summary>
		/// Public handler signature for the added event; UniqueID is passed on as the raw pointer
		/// value supplied by native code.
		/// </summary>
		public delegate void LibraryAddedHandler(FormTemplateLibrary FormTemplateLibrary, IntPtr UniqueID);

		public delegate void LibraryNameChangedHandler(FormTemplateLibrary FormTemplateLibrary, IntPtr UniqueID, string Name);

		public delegate void LibraryRemovedHandler(FormTemplateLibrary FormTemplateLibrary, IntPtr UniqueID);

		/// <summary>
		/// Delegates bound to the native interface's function slots, filled once by the
		/// constructor.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		internal Get_NewEnumDelegate pGet_NewEnum;

		[EditorBrowsable( EditorBrowsableState.Never )]
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		internal GetItemDelegate pGetItem;

		[EditorBrowsable( EditorBrowsableState.Never )]
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		internal GetCountDelegate pGetCount;

		[EditorBrowsable( EditorBrowsableState.Never )]
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		internal GetEngineDelegate pGetEngine;

		[EditorBrowsable( EditorBrowsableState.Never )]
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		internal AddDelegate pAdd;

		[EditorBrowsable( EditorBrowsableState.Never )]
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		internal RemoveDelegate pRemove;

		[EditorBrowsable( EditorBrowsableState.Never )]
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		internal RemoveAllDelegate pRemoveAll;

		[EditorBrowsable( EditorBrowsableState.Never )]
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		internal OpenDelegate pOpen;

		[EditorBrowsable( EditorBrowsableState.Never )]
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		internal ItemByUniqueIDDelegate pItemByUniqueID;

		/// <summary>
		/// Multicast handler lists for the three events, read by the callback object when native
		/// code fires an event.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		internal LibraryAddedHandler pLibraryAdded;

		[EditorBrowsable( EditorBrowsableState.Never )]
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		internal LibraryRemovedHandler pLibraryRemoved;

		[EditorBrowsable( EditorBrowsableState.Never )]
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		internal LibraryNameChangedHandler pLibraryNameChanged;

        [EditorBrowsable( EditorBrowsableState.Never )]
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		internal IFormTemplateLibrariesEvents pIFormTemplateLibrariesEvents;

        [EditorBrowsable( EditorBrowsableState.Never )]
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		internal override VTable VTable
		{
			get
			{
				return vtable;
			}
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		internal VTable vtable = new VTable();

		/// <summary>
		/// Binds a native interface pointer. Pass addref true when the caller does not already own
		/// a reference for this wrapper; the methods below pass false for pointers they receive as
		/// out results, while event callbacks pass true.
		/// </summary>
		[SecuritySafeCritical]
		internal FormTemplateLibraries(IntPtr ptrinterface, bool addref)
		{
			pInterface = ptrinterface;
			IntPtr ptr = vtable.Initialize(pInterface, false);
			// ReadFunction advances ptr one slot per call, so the order of these reads must match
			// the native slot order. Swapping two lines would bind each delegate to the other's
			// function.
			pGet_NewEnum = vtable.ReadFunction<Get_NewEnumDelegate>(ref ptr);
			pGetItem = vtable.ReadFunction<GetItemDelegate>(ref ptr);
			pGetCount = vtable.ReadFunction<GetCountDelegate>(ref ptr);
			pGetEngine = vtable.ReadFunction<GetEngineDelegate>(ref ptr);
			pAdd = vtable.ReadFunction<AddDelegate>(ref ptr);
			pRemove = vtable.ReadFunction<RemoveDelegate>(ref ptr);
			pRemoveAll = vtable.ReadFunction<RemoveAllDelegate>(ref ptr);
			pOpen = vtable.ReadFunction<OpenDelegate>(ref ptr);
			pItemByUniqueID = vtable.ReadFunction<ItemByUniqueIDDelegate>(ref ptr);
			if (addref == true)
			{
				vtable.pAddRef(pInterface);
			}
			// The callback object is created here, but it is only advised when an event handler is
			// added.
			pIFormTemplateLibrariesEvents = new IFormTemplateLibrariesEvents(this);
		}

		/// <summary>
		/// Returns null, not an empty enumerator, when the native side gives back a zero enumerator
		/// pointer.
		/// </summary>
		[SecuritySafeCritical]
		public IEnumerator GetEnumerator()
		{
			IntPtr pEnum;
			Marshal.ThrowExceptionForHR(pGet_NewEnum(pInterface, out pEnum));
			if (pEnum != IntPtr.Zero)
			{
				return new Enumerator<FormTemplateLibrary>(pEnum);
			}
			return null;
		}

		[SecuritySafeCritical]
		public void GetItem(int Index, out FormTemplateLibrary FormTemplateLibrary)
		{
			IntPtr FormTemplateLibrary2;
			// Index is passed to native code unchanged; a failing HRESULT becomes an exception,
			// and a zero result pointer becomes null.
			Marshal.ThrowExceptionForHR(pGetItem(pInterface, Index, out FormTemplateLibrary2));
			FormTemplateLibrary = ((FormTemplateLibrary2 == IntPtr.Zero) ? null : new FormTemplateLibrary(FormTemplateLibrary2, false));
		}

		[SecuritySafeCritical]
		public void GetEngine(out Engine Engine)
		{
			IntPtr Engine2;
			// The engine pointer is wrapped without AddRef because it was received as an out
			// result.
			Marshal.ThrowExceptionForHR(pGetEngine(pInterface, out Engine2));
			Engine = ((Engine2 == IntPtr.Zero) ? null : new Engine(Engine2, false));
		}

		[SecuritySafeCritical]
		public void Add(string Name, out FormTemplateLibrary FormTemplateLibrary)
		{
			IntPtr FormTemplateLibrary2;
			// Name is marshaled to a BSTR. The new library is returned as a wrapper, or as null if
			// native code gives back a zero pointer.
			Marshal.ThrowExceptionForHR(pAdd(pInterface, Name, out FormTemplateLibrary2));
			FormTemplateLibrary = ((FormTemplateLibrary2 == IntPtr.Zero) ? null : new FormTemplateLibrary(FormTemplateLibrary2, false));
		}

		/// <summary>
		/// Item is converted with ToVariant, so it may be any value that conversion accepts, and
		/// the Variant is cleared once the native call returns.
		/// </summary>
		[SecuritySafeCritical]
		public void Remove(object Item)
		{
			Variant item = ToVariant(Item);
			Marshal.ThrowExceptionForHR(pRemove(pInterface, item));
			item.Clear();
		}

		[SecuritySafeCritical]
		public void RemoveAll()
		{
			Marshal.ThrowExceptionForHR(pRemoveAll(pInterface));
		}

		/// <summary>
		/// Null EmbeddingDocument or SettingManager are passed as zero pointers.
		/// </summary>
		[SecuritySafeCritical]
		public void Open(string Library, [Optional][DefaultParameterValue (null)]
		Document EmbeddingDocument, [Optional][DefaultParameterValue (null)]
		SettingManager SettingManager, [Optional][DefaultParameterValue (false)]
		bool Editable, out FormTemplateLibrary FormTemplateLibrary)
		{
			IntPtr FormTemplateLibrary2;
			// Editable is sent in the VARIANT_BOOL style: true becomes -1 and false becomes 0.
			Marshal.ThrowExceptionForHR(pOpen(pInterface, Library, EmbeddingDocument == null ? IntPtr.Zero : EmbeddingDocument.pInterface, SettingManager == null ? IntPtr.Zero : SettingManager.pInterface, (short)(Editable ? (-1) : 0), out FormTemplateLibrary2));
			FormTemplateLibrary = ((FormTemplateLibrary2 == IntPtr.Zero) ? null : new FormTemplateLibrary(FormTemplateLibrary2, false));
		}

		[SecuritySafeCritical]
		public void ItemByUniqueID(IntPtr ID, out FormTemplateLibrary FormTemplateLibrary)
		{
			IntPtr FormTemplateLibrary2;
			// ID is passed on as is, the same pointer-sized value the events report as UniqueID.
			Marshal.ThrowExceptionForHR(pItemByUniqueID(pInterface, ID, out FormTemplateLibrary2));
			FormTemplateLibrary = ((FormTemplateLibrary2 == IntPtr.Zero) ? null : new FormTemplateLibrary(FormTemplateLibrary2, false));
		}

		/// <summary>
		/// Not cached: every read makes a native call and may throw if it fails.
		/// </summary>
		public int Count
		{
			[SecuritySafeCritical]
			get
			{
				int Count;
				Marshal.ThrowExceptionForHR(pGetCount(pInterface, out Count));
				return Count;
			}
		}

		/// <summary>
		/// Every add combines the handler and calls Advise; every remove calls Unadvise, even if
		/// the handler was not in the list.
		/// </summary>
		public event LibraryAddedHandler OnLibraryAdded
		{
			add
			{
				pLibraryAdded = (LibraryAddedHandler)System.Delegate.Combine(pLibraryAdded, value);
				pIFormTemplateLibrariesEvents.Advise(this);
			}
			remove
			{
				pLibraryAdded = (LibraryAddedHandler)System.Delegate.Remove(pLibraryAdded, value);
				pIFormTemplateLibrariesEvents.Unadvise(this);
			}
		}

		public event LibraryRemovedHandler OnLibraryRemoved
		{
			add
			{
				pLibraryRemoved = (LibraryRemovedHandler)System.Delegate.Combine(pLibraryRemoved, value);
				pIFormTemplateLibrariesEvents.Advise(this);
			}
			remove
			{
				pLibraryRemoved = (LibraryRemovedHandler)System.Delegate.Remove(pLibraryRemoved, value);
				pIFormTemplateLibrariesEvents.Unadvise(this);
			}
		}

		public event LibraryNameChangedHandler OnLibraryNameChanged
		{
			add
			{
				pLibraryNameChanged = (LibraryNameChangedHandler)System.Delegate.Combine(pLibraryNameChanged, value);
				pIFormTemplateLibrariesEvents.Advise(this);
			}
			remove
			{
				pLibraryNameChanged = (LibraryNameChangedHandler)System.Delegate.Remove(pLibraryNameChanged, value);
				pIFormTemplateLibrariesEvents.Unadvise(this);
			}
		}

		/// <summary>
		/// The field is nulled after UnadviseAll so that a later finalizer run finds null and does
		/// not unadvise a second time.
		/// </summary>
		[SecuritySafeCritical]
		public override void Dispose()
		{
			if (pIFormTemplateLibrariesEvents != null)
			{
				pIFormTemplateLibrariesEvents.UnadviseAll(this);
				pIFormTemplateLibrariesEvents = null;
			}
			base.Dispose();
		}
		/// <summary>
		/// Only detaches the event callback; unlike Dispose, it does not call base.Dispose.
		/// </summary>
		[SecuritySafeCritical]
		~FormTemplateLibraries()
		{
			if (pIFormTemplateLibrariesEvents != null)
			{
				pIFormTemplateLibrariesEvents.UnadviseAll(this);
				pIFormTemplateLibrariesEvents = null;
			}
		}

		/// <summary>
		/// The order of these declarations does not matter; the slot each delegate binds to comes
		/// from the order of reads in the constructor.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int AddDelegate([In]IntPtr pInterface,[In][MarshalAs(UnmanagedType.CustomMarshaler,MarshalType="Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] string Name, out IntPtr FormTemplateLibrary);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetCountDelegate([In]IntPtr pInterface, out int Count);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetEngineDelegate([In]IntPtr pInterface, out IntPtr Engine);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetItemDelegate([In]IntPtr pInterface,[In]int Index, out IntPtr FormTemplateLibrary);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int Get_NewEnumDelegate([In]IntPtr pInterface, out IntPtr pEnum);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int ItemByUniqueIDDelegate([In]IntPtr pInterface,[In]IntPtr ID, out IntPtr FormTemplateLibrary);

		/// <summary>
		/// Editable is a 16-bit value, matching the -1/0 encoding used by Open.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int OpenDelegate([In]IntPtr pInterface, [In][MarshalAs(UnmanagedType.CustomMarshaler,MarshalType="Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] string Library, [In]IntPtr EmbeddingDocument, [In]IntPtr SettingManager, [In]short Editable, out IntPtr FormTemplateLibrary);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int RemoveAllDelegate([In]IntPtr pInterface);

		/// <summary>
		/// Item is passed by value as a Variant built by ToVariant.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int RemoveDelegate([In]IntPtr pInterface,[In]Variant Item);

	}
}
