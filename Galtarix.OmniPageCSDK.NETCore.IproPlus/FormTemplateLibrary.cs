/*
 * Wraps a native, COM-style form template library in a managed class. The constructor reads the
 * native interface's function table into typed delegates. Every public method, property and Equals
 * call goes through those delegates with the stored interface pointer, and
 * Marshal.ThrowExceptionForHR turns failure HRESULTs into exceptions. Returned interface pointers
 * become FormTemplate, Engine or MatchingFormTemplates wrappers, or null when the pointer is zero.
 * Notifications flow the other way: the nested IFormTemplateLibraryEvents builds a native-callable
 * table of five callbacks, each event's add and remove accessors call Advise or Unadvise on that
 * shared sink, and Dispose and the finalizer disconnect it.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;        //for [DebuggerBrowsable(DebuggerBrowsableState.Never)]
using System.Runtime.InteropServices;
using System.Security;

using Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers;

namespace Galtarix.OmniPageCSDK.IproPlus
{

	/// <summary>
	/// Equality is decided by the native UniqueID, not by reference, so two wrappers around the
	/// same native library compare equal. Enumeration yields items through
	/// Enumerator&lt;FormTemplate&gt;.
	/// </summary>
	public class FormTemplateLibrary : CoClass, System.Collections.IEnumerable
	{
		#region IUnknown

		/// <summary>
		/// The native-method delegates below stay null until the constructor binds them. Each call
		/// passes pInterface as its first argument.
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
		internal GetEngineDelegate pGetEngine;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetUniqueIDDelegate pGetUniqueID;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetEditableDelegate pGetEditable;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetDirtyDelegate pGetDirty;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetNameDelegate pGetName;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal SetNameDelegate pSetName;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal SaveDelegate pSave;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal AddDelegate pAdd;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal RemoveDelegate pRemove;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal ItemByUniqueIDDelegate pItemByUniqueID;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal MatchDelegate pMatch;
		/// <summary>
		/// These handler lists hold every subscriber of the public events. The events sink reaches
		/// them through its weak parent reference when a native notification arrives.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal TemplateAddedHandler pTemplateAdded;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal TemplateRemovedHandler pTemplateRemoved;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal TemplateNameChangedHandler pTemplateNameChanged;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal TemplateFolderChangedHandler pTemplateFolderChanged;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal TemplatePageChangedHandler pTemplatePageChanged;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal override VTable VTable
		{
			get { return vtable; }
		}

		/// <summary>
		/// The VTable override returns this same instance, so code that goes through the base type
		/// sees the table read here.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal VTable vtable = new VTable();

		[SecuritySafeCritical]
		internal FormTemplateLibrary(IntPtr ptrinterface, bool addref)
		{
			pInterface = ptrinterface;

			// Initialize yields a cursor into the native table. Each ReadFunction takes the next
			// slot and advances p through ref, so the order of these lines fixes which native
			// function each delegate binds to. Swapping two lines would, for example, make
			// pGetItem call the count function.
			IntPtr p = vtable.Initialize(pInterface, false);
			pGet_NewEnum = vtable.ReadFunction<Get_NewEnumDelegate>(ref p);
			pGetItem = vtable.ReadFunction<GetItemDelegate>(ref p);
			pGetCount = vtable.ReadFunction<GetCountDelegate>(ref p);
			pGetEngine = vtable.ReadFunction<GetEngineDelegate>(ref p);
			pGetUniqueID = vtable.ReadFunction<GetUniqueIDDelegate>(ref p);
			pGetEditable = vtable.ReadFunction<GetEditableDelegate>(ref p);
			pGetDirty = vtable.ReadFunction<GetDirtyDelegate>(ref p);
			pGetName = vtable.ReadFunction<GetNameDelegate>(ref p);
			pSetName = vtable.ReadFunction<SetNameDelegate>(ref p);
			pSave = vtable.ReadFunction<SaveDelegate>(ref p);
			pAdd = vtable.ReadFunction<AddDelegate>(ref p);
			pRemove = vtable.ReadFunction<RemoveDelegate>(ref p);
			pItemByUniqueID = vtable.ReadFunction<ItemByUniqueIDDelegate>(ref p);
			pMatch = vtable.ReadFunction<MatchDelegate>(ref p);

			// With addref true the wrapper takes its own reference on the native object. With
			// false it adopts a reference the caller already owns, which is how the methods below
			// wrap pointers returned through out parameters.
			if (addref)
				vtable.pAddRef(pInterface);

			// The sink is created here but is only advised when a handler is added to one of the
			// events. It holds this object through a weak reference, so it does not keep the
			// library alive.
			pIFormTemplateLibraryEvents = new IFormTemplateLibraryEvents(this);
		}
		#endregion

		#region DISPID(DISPID_NEWENUM)

		[SecuritySafeCritical] // auto-generated
		public System.Collections.IEnumerator GetEnumerator()
		{
			IntPtr pEnum;
			// A failure HRESULT throws before pEnum is read. Success codes pass through.
			Marshal.ThrowExceptionForHR(pGet_NewEnum(pInterface, out pEnum));

			// A zero pointer gives null rather than an empty enumerator.
			return ((pEnum == IntPtr.Zero) ? null : new Enumerator<FormTemplate>(pEnum));
		}

		#endregion
		#region GetItem(System.Int32 Index, out Galtarix.OmniPageCSDK.IproPlus.FormTemplate)

		[SecuritySafeCritical] // auto-generated
		public void GetItem(System.Int32 Index, out Galtarix.OmniPageCSDK.IproPlus.FormTemplate FormTemplate)
		{
			IntPtr ptrFormTemplate;
			// Index goes to native code unchanged, with no range check here. An out-of-range index
			// can only fail as an HRESULT from the native side, which becomes an exception on this
			// line.
			Marshal.ThrowExceptionForHR(pGetItem(pInterface, Index, out ptrFormTemplate));
			// The out pointer already carries a reference for the caller, so the wrapper is built
			// with addref false and takes that reference over.
			FormTemplate = (ptrFormTemplate == IntPtr.Zero) ? null : new Galtarix.OmniPageCSDK.IproPlus.FormTemplate(ptrFormTemplate, false);
		}

		#endregion
		#region GetEngine(out Galtarix.OmniPageCSDK.IproPlus.Engine)

		[SecuritySafeCritical] // auto-generated
		public void GetEngine(out Galtarix.OmniPageCSDK.IproPlus.Engine Engine)
		{
			IntPtr ptrEngine;
			Marshal.ThrowExceptionForHR(pGetEngine(pInterface, out ptrEngine));
			// Same ownership rule as GetItem: the returned Engine adopts the reference that came
			// out of the native call.
			Engine = (ptrEngine == IntPtr.Zero) ? null : new Galtarix.OmniPageCSDK.IproPlus.Engine(ptrEngine, false);
		}

		#endregion

		#region operator

		[SecuritySafeCritical] // auto-generated
		public override bool Equals(Object obj)
		{
			// A null or non-library argument returns false without calling native code for obj.
			// Otherwise each comparison makes two native UniqueID calls, one per wrapper.
			Galtarix.OmniPageCSDK.IproPlus.FormTemplateLibrary obj_ = obj as Galtarix.OmniPageCSDK.IproPlus.FormTemplateLibrary;
			if (obj_ == null || obj_.UniqueID != UniqueID)
				return false;

			return true;
		}

		[SecuritySafeCritical] // auto-generated
		public override int GetHashCode()
		{
			// The hash comes from the same UniqueID as Equals, so wrappers that compare equal hash
			// alike. The pointer-sized ID is narrowed to int.
			return (int)UniqueID;
		}
		#endregion
		#region Save(System.String Library, [Optional] Galtarix.OmniPageCSDK.IproPlus.Document EmbeddingDocument, [Optional] Galtarix.OmniPageCSDK.IproPlus.SettingManager SettingManager)

		[SecuritySafeCritical] // auto-generated
		public void Save(System.String Library, Galtarix.OmniPageCSDK.IproPlus.Document EmbeddingDocument = null, Galtarix.OmniPageCSDK.IproPlus.SettingManager SettingManager = null)
		{
			// A null EmbeddingDocument or SettingManager is sent as a zero pointer. Library is
			// converted by the BSTR marshaler declared on SaveDelegate.
			Marshal.ThrowExceptionForHR(pSave(pInterface, Library, (EmbeddingDocument == null) ? IntPtr.Zero : EmbeddingDocument.pInterface, (SettingManager == null) ? IntPtr.Zero : SettingManager.pInterface));
		}

		#endregion
		#region Add(System.Object PageOrTemplateFile, [Optional][DefaultParameterValue("0")] System.String Folder, out Galtarix.OmniPageCSDK.IproPlus.FormTemplate)

		[SecuritySafeCritical] // auto-generated
		public void Add(System.Object PageOrTemplateFile, [Optional][DefaultParameterValue("0")] System.String Folder, out Galtarix.OmniPageCSDK.IproPlus.FormTemplate FormTemplate)
		{
			// Whatever object the caller passes is packed into one native variant. Which kinds of
			// value the library accepts is decided on the native side.
			Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.Variant PageOrTemplateFile_ = ToVariant(PageOrTemplateFile);
			IntPtr ptrFormTemplate;
			Marshal.ThrowExceptionForHR(pAdd(pInterface, PageOrTemplateFile_, Folder, out ptrFormTemplate));
			// The variant is cleared only after pAdd returns, because native code reads it during
			// the call.
			PageOrTemplateFile_.Clear();
			// A zero out pointer yields a null FormTemplate rather than an exception. Only a
			// failing HRESULT throws.
			FormTemplate = (ptrFormTemplate == IntPtr.Zero) ? null : new Galtarix.OmniPageCSDK.IproPlus.FormTemplate(ptrFormTemplate, false);
		}

		#endregion
		#region Remove(System.Object IndexOrFormTemplate)

		[SecuritySafeCritical] // auto-generated
		public void Remove(System.Object IndexOrFormTemplate)
		{
			// A number or an object both travel in the same variant, so every form of
			// IndexOrFormTemplate reaches the one native Remove function.
			Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.Variant IndexOrFormTemplate_ = ToVariant(IndexOrFormTemplate);
			Marshal.ThrowExceptionForHR(pRemove(pInterface, IndexOrFormTemplate_));
			// Cleared after the native call has finished with the variant, as in Add.
			IndexOrFormTemplate_.Clear();
		}

		#endregion
		#region ItemByUniqueID(IntPtr ID, out Galtarix.OmniPageCSDK.IproPlus.FormTemplate)

		[SecuritySafeCritical] // auto-generated
		public void ItemByUniqueID(IntPtr ID, out Galtarix.OmniPageCSDK.IproPlus.FormTemplate FormTemplate)
		{
			IntPtr ptrFormTemplate;
			// ID is passed as an opaque pointer-sized value, the same type that UniqueID returns.
			Marshal.ThrowExceptionForHR(pItemByUniqueID(pInterface, ID, out ptrFormTemplate));
			FormTemplate = (ptrFormTemplate == IntPtr.Zero) ? null : new Galtarix.OmniPageCSDK.IproPlus.FormTemplate(ptrFormTemplate, false);
		}

		#endregion
		#region Match(Galtarix.OmniPageCSDK.IproPlus.Page Page, [Optional][DefaultParameterValue("0")] System.String Folder, [Optional][DefaultParameterValue("0")] System.String Name, [Optional][DefaultParameterValue(-1)] System.Int32 FirstPage, [Optional][DefaultParameterValue(-1)] System.Int32 LastPage, out Galtarix.OmniPageCSDK.IproPlus.MatchingFormTemplates)

		[SecuritySafeCritical] // auto-generated
		public void Match(Galtarix.OmniPageCSDK.IproPlus.Page Page, [Optional][DefaultParameterValue("0")] System.String Folder, [Optional][DefaultParameterValue("0")] System.String Name, [Optional][DefaultParameterValue(-1)] System.Int32 FirstPage, [Optional][DefaultParameterValue(-1)] System.Int32 LastPage, out Galtarix.OmniPageCSDK.IproPlus.MatchingFormTemplates FormTemplates)
		{
			IntPtr ptrFormTemplates;
			// A null Page becomes a zero pointer. Folder, Name, FirstPage and LastPage pass
			// through unchanged, so the declared defaults ("0" and -1) reach native code as-is.
			Marshal.ThrowExceptionForHR(pMatch(pInterface, (Page == null) ? IntPtr.Zero : Page.pInterface, Folder, Name, FirstPage, LastPage, out ptrFormTemplates));
			// The match result is wrapped with addref false, adopting the reference from the out
			// parameter.
			FormTemplates = (ptrFormTemplates == IntPtr.Zero) ? null : new Galtarix.OmniPageCSDK.IproPlus.MatchingFormTemplates(ptrFormTemplates, false);
		}

		#endregion

		#region Properties

		#region Count

		public System.Int32 Count
		{
			[SecuritySafeCritical] // auto-generated
			get
			{
				System.Int32 Count;
				// Each read asks native code again and nothing is cached, so Count reflects adds
				// and removes made since the last read.
				Marshal.ThrowExceptionForHR(pGetCount(pInterface, out Count));
				return Count;
			}
		}
		#endregion

		#region Dirty

		public System.Boolean Dirty
		{
			[SecuritySafeCritical] // auto-generated
			get
			{
				System.Int16 Dirty;
				Marshal.ThrowExceptionForHR(pGetDirty(pInterface, out Dirty));
				// Native code reports this flag as a 16-bit value where -1 means true. Only -1
				// gives true; 0, and also any other value such as 1, give false.
				return (Dirty == -1) ? true : false;
			}
		}
		#endregion

		#region Editable

		public System.Boolean Editable
		{
			[SecuritySafeCritical] // auto-generated
			get
			{
				System.Int16 Editable;
				Marshal.ThrowExceptionForHR(pGetEditable(pInterface, out Editable));
				// Same 16-bit convention as Dirty: only -1 maps to true.
				return (Editable == -1) ? true : false;
			}
		}
		#endregion

		#region Name

		public System.String Name
		{
			[SecuritySafeCritical] // auto-generated
			get
			{
				String Name;
				// The string comes back through the BSTR custom marshaler declared on
				// GetNameDelegate.
				Marshal.ThrowExceptionForHR(pGetName(pInterface, out Name));
				return Name;

			}
			[SecuritySafeCritical] // auto-generated
			set
			{
				// The new name goes to native code through the BSTR marshaler. A rejected value
				// surfaces as an exception from its HRESULT.
				Marshal.ThrowExceptionForHR(pSetName(pInterface, value));
			}
		}
		#endregion
		#region UniqueID

		public IntPtr UniqueID
		{
			[SecuritySafeCritical] // auto-generated
			get
			{
				IntPtr ID;
				// Read fresh on every access. Equals and GetHashCode depend on it, so each of them
				// also costs native calls.
				Marshal.ThrowExceptionForHR(pGetUniqueID(pInterface, out ID));
				return ID;
			}
		}
		#endregion

		#endregion

		#region Events

		#region OnTemplateAdded
		

		public event TemplateAddedHandler OnTemplateAdded
		{
			add
			{
				// The handler list is updated before Advise, so a notification that arrives right
				// after connecting already finds the new handler. Advise is called on every add,
				// including second and later subscriptions.
				pTemplateAdded = (TemplateAddedHandler)System.Delegate.Combine(pTemplateAdded, value);
				pIFormTemplateLibraryEvents.Advise(this);
			}
			remove
			{
				// Unadvise is called on every remove, even while other handlers for this or
				// another event remain. Whether the connection survives that is up to the sink.
				pTemplateAdded = (TemplateAddedHandler)System.Delegate.Remove(pTemplateAdded, value);
				pIFormTemplateLibraryEvents.Unadvise(this);
			}
		}
		/// <summary>
		/// Native shape of the callback slot. The Int32 return is the HRESULT handed back to the
		/// native sender.
		/// </summary>
		internal delegate Int32 TemplateAddedDelegate([In] IntPtr pInterface, [In] IntPtr FormTemplate, [In] IntPtr UniqueID);

		/// <summary>
		/// The delegate for this event.
		/// </summary>

		public delegate void TemplateAddedHandler(Galtarix.OmniPageCSDK.IproPlus.FormTemplate FormTemplate, IntPtr UniqueID);
		#endregion

		#region OnTemplateRemoved
		
		
		public event TemplateRemovedHandler OnTemplateRemoved
		{
			add
			{
				pTemplateRemoved = (TemplateRemovedHandler)System.Delegate.Combine(pTemplateRemoved, value);
				pIFormTemplateLibraryEvents.Advise(this);
			}
			remove
			{
				pTemplateRemoved = (TemplateRemovedHandler)System.Delegate.Remove(pTemplateRemoved, value);
				pIFormTemplateLibraryEvents.Unadvise(this);
			}
		}
		/// <summary>
		/// Same shape as the added callback. FormTemplate is an incoming interface pointer the
		/// callee does not own.
		/// </summary>
		internal delegate Int32 TemplateRemovedDelegate([In] IntPtr pInterface, [In] IntPtr FormTemplate, [In] IntPtr UniqueID);

		/// <summary>
		/// The delegate for this event.
		/// </summary>

		public delegate void TemplateRemovedHandler(Galtarix.OmniPageCSDK.IproPlus.FormTemplate FormTemplate, IntPtr UniqueID);
		#endregion
        
		#region OnTemplateNameChanged
		
		
		public event TemplateNameChangedHandler OnTemplateNameChanged
		{
			add
			{
				pTemplateNameChanged = (TemplateNameChangedHandler)System.Delegate.Combine(pTemplateNameChanged, value);
				pIFormTemplateLibraryEvents.Advise(this);
			}
			remove
			{
				pTemplateNameChanged = (TemplateNameChangedHandler)System.Delegate.Remove(pTemplateNameChanged, value);
				pIFormTemplateLibraryEvents.Unadvise(this);
			}
		}
		/// <summary>
		/// Name arrives as a native BSTR, and the custom marshaler turns it into a managed String
		/// before the callback body runs.
		/// </summary>
		internal delegate Int32 TemplateNameChangedDelegate([In] IntPtr pInterface, [In] IntPtr FormTemplate, [In] IntPtr UniqueID, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] String Name);

		/// <summary>
		/// The delegate for this event.
		/// </summary>

		public delegate void TemplateNameChangedHandler(Galtarix.OmniPageCSDK.IproPlus.FormTemplate FormTemplate, IntPtr UniqueID, System.String Name);
		#endregion
				
		#region OnTemplateFolderChanged
		
		
		public event TemplateFolderChangedHandler OnTemplateFolderChanged
		{
			add
			{
				pTemplateFolderChanged = (TemplateFolderChangedHandler)System.Delegate.Combine(pTemplateFolderChanged, value);
				pIFormTemplateLibraryEvents.Advise(this);
			}
			remove
			{
				pTemplateFolderChanged = (TemplateFolderChangedHandler)System.Delegate.Remove(pTemplateFolderChanged, value);
				pIFormTemplateLibraryEvents.Unadvise(this);
			}
		}
		/// <summary>
		/// Folder is converted from a BSTR the same way as Name in the rename callback.
		/// </summary>
		internal delegate Int32 TemplateFolderChangedDelegate([In] IntPtr pInterface, [In] IntPtr FormTemplate, [In] IntPtr UniqueID, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] String Folder);

		/// <summary>
		/// The delegate for this event.
		/// </summary>

		public delegate void TemplateFolderChangedHandler(Galtarix.OmniPageCSDK.IproPlus.FormTemplate FormTemplate, IntPtr UniqueID, System.String Folder);
		#endregion
		#region OnTemplatePageChanged
		
		
		public event TemplatePageChangedHandler OnTemplatePageChanged
		{
			add
			{
				pTemplatePageChanged = (TemplatePageChangedHandler)System.Delegate.Combine(pTemplatePageChanged, value);
				pIFormTemplateLibraryEvents.Advise(this);
			}
			remove
			{
				pTemplatePageChanged = (TemplatePageChangedHandler)System.Delegate.Remove(pTemplatePageChanged, value);
				pIFormTemplateLibraryEvents.Unadvise(this);
			}
		}
		/// <summary>
		/// Page is a plain 32-bit integer passed through without conversion.
		/// </summary>
		internal delegate Int32 TemplatePageChangedDelegate([In] IntPtr pInterface, [In] IntPtr FormTemplate, [In] IntPtr UniqueID, [In] Int32 Page);

		/// <summary>
		/// The delegate for this event.
		/// </summary>

		public delegate void TemplatePageChangedHandler(Galtarix.OmniPageCSDK.IproPlus.FormTemplate FormTemplate, IntPtr UniqueID, System.Int32 Page);
		#endregion

		#region Event connection
		/// <summary>
		/// One sink is shared by all five events, so Advise and Unadvise calls from any of them act
		/// on the same object.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal IFormTemplateLibraryEvents pIFormTemplateLibraryEvents;

		[Guid("AD8218A0-5723-45C0-BBF7-B16C51A4C9FD")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal class IFormTemplateLibraryEvents : Callback
		{
			/// <summary>
			/// These fields keep the delegates reachable while native code holds function pointers
			/// made from them. If a delegate were collected, native code would call through a
			/// dangling pointer.
			/// </summary>
			internal TemplateAddedDelegate pTemplateAdded;
			internal TemplateRemovedDelegate pTemplateRemoved;
			internal TemplateNameChangedDelegate pTemplateNameChanged;
			internal TemplateFolderChangedDelegate pTemplateFolderChanged;
			internal TemplatePageChangedDelegate pTemplatePageChanged;

			/// <summary>
			/// A weak reference, so a live native connection does not keep the managed library from
			/// being collected.
			/// </summary>
			internal WeakReference<FormTemplateLibrary> pParent;

			internal Int32 TemplateAdded([In] IntPtr pInterface, [In] IntPtr FormTemplate, [In] IntPtr UniqueID)
			{
				FormTemplateLibrary Parent_ = null;
				// If the library has already been collected, Parent_ stays null and the
				// notification is dropped without running any handler.
				pParent.TryGetTarget(out Parent_);

				if (Parent_ != null && Parent_.pTemplateAdded != null)
				{
					{
						// Handlers run one at a time from a snapshot of the invocation list, so
						// subscribers added or removed by a handler do not change this pass.
						foreach (TemplateAddedHandler h in Parent_.pTemplateAdded.GetInvocationList())
						{
							if (h != null)
							{
								// Any exception from a handler is swallowed. It neither stops
								// later handlers nor propagates back into the native caller.
								try
								{
									// A new wrapper with addref true is built for each handler,
									// because the pointer arrives as an input and no reference
									// comes with it. Each handler therefore gets its own
									// FormTemplate object.
									h((FormTemplate == IntPtr.Zero) ? null : new Galtarix.OmniPageCSDK.IproPlus.FormTemplate(FormTemplate, true), UniqueID);
								}
								catch
								{
								}
							}
						}
					}
				}

				// 0 is S_OK. The native sender never learns that a handler failed.
				return 0;
			}
			/// <summary>
			/// Same dispatch as TemplateAdded, over the removal handler list.
			/// </summary>
			internal Int32 TemplateRemoved([In] IntPtr pInterface, [In] IntPtr FormTemplate, [In] IntPtr UniqueID)
			{
				FormTemplateLibrary Parent_ = null;
				pParent.TryGetTarget(out Parent_);

				if (Parent_ != null && Parent_.pTemplateRemoved != null)
				{
					{
						foreach (TemplateRemovedHandler h in Parent_.pTemplateRemoved.GetInvocationList())
						{
							if (h != null)
							{
								try
								{
									h((FormTemplate == IntPtr.Zero) ? null : new Galtarix.OmniPageCSDK.IproPlus.FormTemplate(FormTemplate, true), UniqueID);
								}
								catch
								{
								}
							}
						}
					}
				}

				return 0;
			}
			/// <summary>
			/// Same dispatch pattern. Name has already been converted from a BSTR by the marshaler,
			/// so every handler receives the same String.
			/// </summary>
			internal Int32 TemplateNameChanged([In] IntPtr pInterface, [In] IntPtr FormTemplate, [In] IntPtr UniqueID, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] String Name)
			{
				FormTemplateLibrary Parent_ = null;
				pParent.TryGetTarget(out Parent_);

				if (Parent_ != null && Parent_.pTemplateNameChanged != null)
				{
					{
						foreach (TemplateNameChangedHandler h in Parent_.pTemplateNameChanged.GetInvocationList())
						{
							if (h != null)
							{
								try
								{
									h((FormTemplate == IntPtr.Zero) ? null : new Galtarix.OmniPageCSDK.IproPlus.FormTemplate(FormTemplate, true), UniqueID, Name);
								}
								catch
								{
								}
							}
						}
					}
				}

				return 0;
			}
			/// <summary>
			/// Same dispatch pattern as the rename callback, with the converted Folder string.
			/// </summary>
			internal Int32 TemplateFolderChanged([In] IntPtr pInterface, [In] IntPtr FormTemplate, [In] IntPtr UniqueID, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] String Folder)
			{
				FormTemplateLibrary Parent_ = null;
				pParent.TryGetTarget(out Parent_);

				if (Parent_ != null && Parent_.pTemplateFolderChanged != null)
				{
					{
						foreach (TemplateFolderChangedHandler h in Parent_.pTemplateFolderChanged.GetInvocationList())
						{
							if (h != null)
							{
								try
								{
									h((FormTemplate == IntPtr.Zero) ? null : new Galtarix.OmniPageCSDK.IproPlus.FormTemplate(FormTemplate, true), UniqueID, Folder);
								}
								catch
								{
								}
							}
						}
					}
				}

				return 0;
			}
			/// <summary>
			/// Same dispatch pattern. Page is forwarded to every handler unchanged.
			/// </summary>
			internal Int32 TemplatePageChanged([In] IntPtr pInterface, [In] IntPtr FormTemplate, [In] IntPtr UniqueID, [In] Int32 Page)
			{
				FormTemplateLibrary Parent_ = null;
				pParent.TryGetTarget(out Parent_);

				if (Parent_ != null && Parent_.pTemplatePageChanged != null)
				{
					{
						foreach (TemplatePageChangedHandler h in Parent_.pTemplatePageChanged.GetInvocationList())
						{
							if (h != null)
							{
								try
								{
									h((FormTemplate == IntPtr.Zero) ? null : new Galtarix.OmniPageCSDK.IproPlus.FormTemplate(FormTemplate, true), UniqueID, Page);
								}
								catch
								{
								}
							}
						}
					}
				}

				return 0;
			}

			[SecuritySafeCritical]
			internal IFormTemplateLibraryEvents(FormTemplateLibrary parent) : base()
			{
				// Only a weak reference is stored, so the library and its sink do not form a
				// strong cycle.
				pParent = new WeakReference<FormTemplateLibrary>(parent);
			}

			[SecuritySafeCritical]
			internal override void CreateInterface()
			{
				// The five callback slots are filled in the same order as the VTABLE fields they
				// occupy.
				VTABLE v = new VTABLE();

				// The delegate is stored in a field before its pointer is taken, so it stays alive
				// as long as the sink does.
				pTemplateAdded = TemplateAdded;
				v.pTemplateAdded = Marshal.GetFunctionPointerForDelegate<TemplateAddedDelegate>(pTemplateAdded);
				pTemplateRemoved = TemplateRemoved;
				v.pTemplateRemoved = Marshal.GetFunctionPointerForDelegate<TemplateRemovedDelegate>(pTemplateRemoved);
				pTemplateNameChanged = TemplateNameChanged;
				v.pTemplateNameChanged = Marshal.GetFunctionPointerForDelegate<TemplateNameChangedDelegate>(pTemplateNameChanged);
				pTemplateFolderChanged = TemplateFolderChanged;
				v.pTemplateFolderChanged = Marshal.GetFunctionPointerForDelegate<TemplateFolderChangedDelegate>(pTemplateFolderChanged);
				pTemplatePageChanged = TemplatePageChanged;
				v.pTemplatePageChanged = Marshal.GetFunctionPointerForDelegate<TemplatePageChangedDelegate>(pTemplatePageChanged);

				// The filled table is handed to the base Callback through its generic
				// CreateInterface.
				CreateInterface<VTABLE>(v);
			}

			/// <summary>
			/// The field order is the native table layout: three IUnknown slots, then the five
			/// event callbacks. Moving a field shifts every slot after it and routes notifications
			/// to the wrong handler.
			/// </summary>
			internal struct VTABLE : IVTable
			{
				public IntPtr pQueryInterface;
				public IntPtr pAddRef;
				public IntPtr pRelease;

				/// <summary>
				/// These setters let code that only knows the IVTable interface fill in the three
				/// IUnknown slots of this struct.
				/// </summary>
				[SecurityCritical]
				public void SetQueryInterface(IntPtr ptr)
				{
					pQueryInterface = ptr;
				}

				[SecurityCritical]
				public void SetAddRef(IntPtr ptr)
				{
					pAddRef = ptr;
				}

				[SecurityCritical]
				public void SetRelease(IntPtr ptr)
				{
					pRelease = ptr;
				}

				public IntPtr pTemplateAdded;
				public IntPtr pTemplateRemoved;
				public IntPtr pTemplateNameChanged;
				public IntPtr pTemplateFolderChanged;
				public IntPtr pTemplatePageChanged;

			}
		};
		#endregion

		#region Dispose
		[SecuritySafeCritical] // auto-generated
		public override void Dispose()
		{
			// The null check makes a second Dispose, or the finalizer after Dispose, skip the
			// disconnect. Clearing the field afterwards is what makes that check work.
			if (pIFormTemplateLibraryEvents != null)
			{
				pIFormTemplateLibraryEvents.UnadviseAll(this);
				pIFormTemplateLibraryEvents = null;
			}

			// The sink is disconnected before the base class disposes its own state.
			base.Dispose();
		}
		[SecuritySafeCritical] // auto-generated
		~FormTemplateLibrary()
		{
			// The finalizer repeats only the disconnect step and does not call base.Dispose.
			if (pIFormTemplateLibraryEvents != null)
			{
				pIFormTemplateLibraryEvents.UnadviseAll(this);
				pIFormTemplateLibraryEvents = null;
			}
		}
		#endregion
		#endregion //Events

		#region Delegates
		/// <summary>
		/// The native method signatures each take the interface pointer first and return an HRESULT
		/// as Int32. Results come back through out parameters.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 Get_NewEnumDelegate([In] IntPtr pInterface, out IntPtr pEnum);//DISPID_NEWENUM
		/// <summary>
		/// A Variant carries the page-or-file argument and a BSTR carries Folder. The new template
		/// returns as an owned interface pointer.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 AddDelegate([In] IntPtr pInterface, [In] Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.Variant PageOrTemplateFile, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] String Folder, out IntPtr FormTemplate);
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 GetCountDelegate([In] IntPtr pInterface, out Int32 Count);
		/// <summary>
		/// The 16-bit flag is decoded by Dirty as -1 for true.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 GetDirtyDelegate([In] IntPtr pInterface, out Int16 Dirty);
		/// <summary>
		/// Decoded by Editable with the same -1-means-true rule.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 GetEditableDelegate([In] IntPtr pInterface, out Int16 Editable);
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 GetEngineDelegate([In] IntPtr pInterface, out IntPtr Engine);
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 GetItemDelegate([In] IntPtr pInterface, [In] Int32 Index, out IntPtr FormTemplate);
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 GetNameDelegate([In] IntPtr pInterface, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] out String Name);
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 GetUniqueIDDelegate([In] IntPtr pInterface, out IntPtr UniqueID);
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 ItemByUniqueIDDelegate([In] IntPtr pInterface, [In] IntPtr ID, out IntPtr FormTemplate);
		/// <summary>
		/// Folder and Name both go through the BSTR marshaler. The page range travels as two plain
		/// 32-bit integers.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 MatchDelegate([In] IntPtr pInterface, [In] IntPtr Page, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] String Folder, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] String Name, [In] Int32 FirstPage, [In] Int32 LastPage, out IntPtr FormTemplates);
		/// <summary>
		/// Only the variant is passed, so index-or-template interpretation happens entirely in
		/// native code.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 RemoveDelegate([In] IntPtr pInterface, [In] Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.Variant IndexOrFormTemplate);
		/// <summary>
		/// EmbeddingDocument and SettingManager may be zero pointers when the caller omits them.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 SaveDelegate([In] IntPtr pInterface, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] String Library, [In] IntPtr EmbeddingDocument, [In] IntPtr SettingManager);
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 SetNameDelegate([In] IntPtr pInterface, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] String value);
		#endregion //Delegates
	};
}
