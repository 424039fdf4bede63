/*
 * Wraps a native COM-style collection of converters for managed callers. The constructor reads
 * function pointers from the native object's vtable, in a fixed order, into typed delegates. Each
 * public member calls one of those delegates with pInterface and turns a failing HRESULT into an
 * exception through Marshal.ThrowExceptionForHR. Interface pointers that come back are wrapped in
 * new Converter or Engine objects, or become null when the native side returns a null pointer. A
 * nested callback object exposes its own vtable so native code can report added or removed
 * converters; the public events route those reports to managed handlers. Dispose and the finalizer
 * detach that callback.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Diagnostics;

namespace Galtarix.OmniPageCSDK.IproPlus
{
	/// <summary>
	/// Implementing IEnumerable lets callers use foreach, which goes through GetEnumerator and the
	/// native enumerator it wraps.
	/// </summary>
	public class Converters : CoClass, IEnumerable
	{
		#region delegates
		/// <summary>
		/// Each delegate mirrors one native method: the interface pointer comes first, results come
		/// back through out parameters, and the int return value is an HRESULT.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int Get_NewEnumDelegate			([In] IntPtr pInterface,
															out IntPtr pEnum);
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetItemDelegate				([In] IntPtr pInterface,
															[In] NativeMarshalers.Variant Index,
															out IntPtr Converter);
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetCountDelegate				([In] IntPtr pInterface,
															out int Count);
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetEngineDelegate				([In] IntPtr pInterface,
															out IntPtr Engine);
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int SetDefaultsDelegate			([In] IntPtr pInterface);
		/// <summary>
		/// The file name is passed to native code through the custom BSTR marshaler named in the
		/// attribute, not as a plain char pointer.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int LoadSettingsDelegate			([In] IntPtr pInterface,
															[In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] string FileName);
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int SaveSettingsDelegate			([In] IntPtr pInterface,
															[In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] string FileName);
		/// <summary>
		/// The item is passed as a Variant, so one native method can accept more than one kind of
		/// key.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int RemoveClonedConverterDelegate	([In] IntPtr pInterface,
															[In] NativeMarshalers.Variant Item);
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int CloneConverterDelegate		([In] IntPtr pInterface,
															[In] IntPtr Source,
															[In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] string Name,
															out IntPtr Result);
		/// <summary>
		/// Public handlers get only the converter name that the native side passed to the callback.
		/// </summary>
		public delegate void ConverterAddedHandler(string ConverterName);
		public delegate void ConverterRemovedHandler(string ConverterName);
		#endregion //delegates

		#region interfaces
		/// <summary>
		/// Callback sink handed to native code. Native code calls the two methods below through the
		/// VTABLE built in CreateInterface, and the sink forwards each call to the handlers stored
		/// on the outer Converters.
		/// </summary>
		[Guid("35577398-E1CA-4044-AC04-AB187122A3DC")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal class IConvertersEvents : Callback
		{
			#region interface declarations
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal delegate int ConverterAddedDelegate([In] IntPtr pInterface, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] string ConverterName);
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal delegate int ConverterRemovedDelegate([In] IntPtr pInterface, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] string ConverterName);
			#endregion //interface declarations
			#region fields
			/// <summary>
			/// These fields keep the delegates reachable for as long as the sink exists; a function
			/// pointer from GetFunctionPointerForDelegate stops being valid once its delegate is
			/// collected.
			/// </summary>
			internal ConverterAddedDelegate pConverterAdded;
			internal ConverterRemovedDelegate pConverterRemoved;
			/// <summary>
			/// A weak reference, so the sink does not keep its Converters alive; that lets the
			/// finalizer of Converters run and detach the sink.
			/// </summary>
			internal WeakReference<Converters> pParent;
			#endregion //fields
			#region methods
			/// <summary>
			/// Returns 0 (S_OK) in every case: when the parent has been collected, when no handler
			/// is attached, and when a handler throws. This way no managed exception travels back
			/// into the native caller.
			/// </summary>
			internal int ConverterAdded([In] IntPtr pInterface, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] string ConverterName)
			{
				Converters parent = null;
				pParent.TryGetTarget(out parent);
				if (parent != null && parent.pConverterAdded != null)
				{
					// Each handler in the invocation list is called on its own inside its own try,
					// so one throwing handler does not stop the others from running.
					foreach (ConverterAddedHandler sink in parent.pConverterAdded.GetInvocationList())
					{
						if (sink != null)
						{
							try
							{
								sink.Invoke(ConverterName);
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
			/// Works like ConverterAdded, but reads the parent's removal handlers.
			/// </summary>
			internal int ConverterRemoved([In] IntPtr pInterface, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] string ConverterName)
			{
				Converters parent = null;
				pParent.TryGetTarget(out parent);
				if (parent != null && parent.pConverterRemoved != null)
				{
					foreach (ConverterRemovedHandler sink in parent.pConverterRemoved.GetInvocationList())
					{
						if (sink != null)
						{
							try
							{
								sink.Invoke(ConverterName);
							}
							catch
							{							
							}
						}
					}
				}
				return 0;
			}
			#endregion //methods
			#region construction
			[System.Security.SecuritySafeCritical]
			internal IConvertersEvents(Converters parent)
			{
				// The false argument means the reference stops tracking the parent once it is
				// finalized, and TryGetTarget then yields null.
				pParent = new WeakReference<Converters>(parent, false);
			}
			[System.Security.SecuritySafeCritical]
			internal override void CreateInterface()
			{
				VTABLE vtable;
				vtable = new VTABLE();
				pConverterAdded = ConverterAdded;
				vtable.pConverterAdded = Marshal.GetFunctionPointerForDelegate(pConverterAdded);
				pConverterRemoved = ConverterRemoved;
				vtable.pConverterRemoved = Marshal.GetFunctionPointerForDelegate(pConverterRemoved);
				CreateInterface(vtable);
			}
			#endregion //construction
			#region VTABLE
			/// <summary>
			/// The field order is the memory layout that native callers index into: the three
			/// IUnknown slots first, then ConverterAdded and ConverterRemoved. Reordering these
			/// fields would send calls to the wrong method.
			/// </summary>
			internal struct VTABLE:IVTable
			{
				#region fields
				#region vtable
				#region IUnknown
				public IntPtr pQueryInterface;
				public IntPtr pAddRef;
				public IntPtr pRelease;
				#endregion //IUnknown

				#region IConvertersEvents

				public IntPtr pConverterAdded;
				public IntPtr pConverterRemoved;
				#endregion //IConvertersEvents

				#endregion //vtable
				#endregion //fields
				#region properties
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
				#endregion //properties
			}
			#endregion //VTABLE
		}
		#endregion //interfaces

		#region events
		/// <summary>
		/// Each add stores the handler and then calls Advise; each remove drops the handler and
		/// then calls Unadvise. The multicast field is what the sink reads when native code reports
		/// a change.
		/// </summary>
		public event ConverterAddedHandler OnConverterAdded
		{
			add
			{
				pConverterAdded += value;
				pIConvertersEvents.Advise(this);
			}
			remove
			{
				pConverterAdded -= value;
				pIConvertersEvents.Unadvise(this);
			}
		}
		public event ConverterRemovedHandler OnConverterRemoved
		{
			add
			{
				pConverterRemoved += value;
				pIConvertersEvents.Advise(this);
			}
			remove
			{
				pConverterRemoved -= value;
				pIConvertersEvents.Unadvise(this);
			}
		}
		#endregion //events
		#region fields
		/// <summary>
		/// Filled once by the constructor from consecutive vtable slots; every public member calls
		/// through one of these.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Get_NewEnumDelegate pGet_NewEnum = null;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetItemDelegate pGetItem = null;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetCountDelegate pGetCount = null;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetEngineDelegate pGetEngine = null;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal SetDefaultsDelegate pSetDefaults = null;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal LoadSettingsDelegate pLoadSettings = null;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal SaveSettingsDelegate pSaveSettings = null;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal RemoveClonedConverterDelegate pRemoveClonedConverter = null;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal CloneConverterDelegate pCloneConverter = null;
		/// <summary>
		/// Multicast handler lists behind the public events. The sink reads them through its weak
		/// parent reference.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal ConverterAddedHandler pConverterAdded = null;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal ConverterRemovedHandler pConverterRemoved = null;
		/// <summary>
		/// Created at the end of the constructor and set to null by Dispose or the finalizer once
		/// all subscriptions are removed.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal IConvertersEvents pIConvertersEvents = null;
		#endregion //fields

		#region properties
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
		#endregion //properties

		#region methods
		/// <summary>
		/// Returns null instead of an enumerator when the native call succeeds but gives back a
		/// null pointer.
		/// </summary>
		[System.Security.SecuritySafeCritical]
		public IEnumerator GetEnumerator()
		{
			IntPtr EnumeratorinnerVariable;
			Marshal.ThrowExceptionForHR(pGet_NewEnum(pInterface, out EnumeratorinnerVariable));
			if (EnumeratorinnerVariable != IntPtr.Zero)
			{
				return new Enumerator<Converter>(EnumeratorinnerVariable);
			}
			return null;
		}
		/// <summary>
		/// The index is converted to a native Variant for the call and cleared afterwards to
		/// release what the conversion allocated.
		/// </summary>
		[System.Security.SecuritySafeCritical]
		public void GetItem(Object Index, out Converter Converter)
		{
			NativeMarshalers.Variant _varIndex = NativeMarshalers.Variant.ToVariant(Index);
			IntPtr Converterinner;
			Marshal.ThrowExceptionForHR(pGetItem(pInterface, _varIndex, out Converterinner));
			_varIndex.Clear();
			// The wrapper is created with addref false because a COM out-parameter pointer already
			// carries a reference for the caller.
			Converter = (Converterinner != IntPtr.Zero ? new Converter(Converterinner, false) : null);
		}
		[System.Security.SecuritySafeCritical]
		public void GetEngine(out Engine Engine)
		{
			IntPtr Engineinner;
			Marshal.ThrowExceptionForHR(pGetEngine(pInterface, out Engineinner));
			Engine = (Engineinner != IntPtr.Zero ? new Engine(Engineinner, false) : null);
		}
		[System.Security.SecuritySafeCritical]
		public void SetDefaults()
		{
			Marshal.ThrowExceptionForHR(pSetDefaults(pInterface));
		}
		[System.Security.SecuritySafeCritical]
		public void LoadSettings(string FileName)
		{
			Marshal.ThrowExceptionForHR(pLoadSettings(pInterface, FileName));
		}
		[System.Security.SecuritySafeCritical]
		public void SaveSettings(string FileName)
		{
			Marshal.ThrowExceptionForHR(pSaveSettings(pInterface, FileName));
		}
		/// <summary>
		/// Removes a cloned converter (previously added by calling the CloneConverter method) from the collection.
		/// </summary>
		/// <param name="Item">Name or Index of the cloned converter to remove.</param>
		[System.Security.SecuritySafeCritical]
		public void RemoveClonedConverter(Object Item)
		{
			NativeMarshalers.Variant _varItem = ToVariant(Item);
			Marshal.ThrowExceptionForHR(pRemoveClonedConverter(pInterface, _varItem));
			_varItem.Clear();
		}
		/// <summary>
		/// Clones an existing converter and adds it into the collection with the specified name. 
		/// </summary>
		/// <param name="Source">Converter to clone.</param>
		/// <param name="Name">Name for the cloned converter.</param>
		/// <param name="Result">A reference to the cloned converter.</param>
		[System.Security.SecuritySafeCritical]
		public void CloneConverter(Converter Source, string Name, out Converter Result)
		{
			IntPtr Resultinner;
			// A null Source is sent to native code as IntPtr.Zero; whether that is rejected
			// depends on the native HRESULT.
			Marshal.ThrowExceptionForHR(pCloneConverter(pInterface, (Source == null ? IntPtr.Zero : Source.pInterface), Name, out Resultinner));
			Result = (Resultinner != IntPtr.Zero ? new Converter(Resultinner, false) : null);
		}
		#endregion //methods

		#region finalizers
		/// <summary>
		/// Releases unmanaged resources and performs other cleanup operations before the Converters is reclaimed by garbage collection.
		/// </summary>
		[System.Security.SecuritySafeCritical]
		~Converters()
		{
			// Detaches the event sink if Dispose has not already done so; the null check keeps
			// this from running twice.
			if (pIConvertersEvents != null)
			{
				pIConvertersEvents.UnadviseAll(this);
				pIConvertersEvents = null;
			}
		}
		/// <summary>
		/// Releases unmanaged resources and event subscriptions held by the <see cref="Converters"/>.
		/// </summary>
		[System.Security.SecuritySafeCritical]
		public override void Dispose()
		{
			// Event subscriptions are removed before base.Dispose runs, while pInterface is
			// presumably still usable for the unadvise calls.
			if (pIConvertersEvents != null)
			{
				pIConvertersEvents.UnadviseAll(this);
				pIConvertersEvents = null;
			}
			base.Dispose();
		}
		#endregion //finalizers

		#region construction
		[System.Security.SecuritySafeCritical]
		internal Converters(IntPtr ptrinterface, bool addref)
		{
			// Each ReadFunction call takes the next slot and advances ptr. The order of these
			// calls must match the native interface's method order exactly, or each delegate would
			// call the wrong native function.
			pInterface = ptrinterface;
			IntPtr ptr = vtable.Initialize(pInterface, false);
			pGet_NewEnum = vtable.ReadFunction<Get_NewEnumDelegate>(ref ptr);
			pGetItem = vtable.ReadFunction<GetItemDelegate>(ref ptr);
			pGetCount = vtable.ReadFunction<GetCountDelegate>(ref ptr);
			pGetEngine = vtable.ReadFunction<GetEngineDelegate>(ref ptr);
			pSetDefaults = vtable.ReadFunction<SetDefaultsDelegate>(ref ptr);
			pLoadSettings = vtable.ReadFunction<LoadSettingsDelegate>(ref ptr);
			pSaveSettings = vtable.ReadFunction<SaveSettingsDelegate>(ref ptr);
			pRemoveClonedConverter = vtable.ReadFunction<RemoveClonedConverterDelegate>(ref ptr);
			pCloneConverter = vtable.ReadFunction<CloneConverterDelegate>(ref ptr);
			// Pass addref true when the caller keeps its own reference to the pointer, so that
			// this wrapper holds a separate one.
			if (addref)
			{
				vtable.pAddRef(pInterface);
			}
			// Created last, after the function pointers are loaded; until an event is subscribed,
			// nothing is advised.
			pIConvertersEvents = new IConvertersEvents(this);
		}
		#endregion //construction

		#region		properties
		/// <summary>
		/// Asks native code for the count on every read; the value is not cached.
		/// </summary>
		public int Count
		{
			[System.Security.SecuritySafeCritical]
			get
			{
				int value;
				Marshal.ThrowExceptionForHR(pGetCount(pInterface, out value));
				return value;
			}
		}
		#endregion	//properties
	}
}
