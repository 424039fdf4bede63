/*
 * Wraps a native COM collection of document classifier projects. The constructor copies the
 * collection's function pointers out of its native vtable. Each public method calls one of those
 * pointers, turns a failing HRESULT into an exception with Marshal.ThrowExceptionForHR, and wraps
 * any returned interface pointer in a managed object. Notifications travel the other way:
 * subscribing to an event stores the handler on this object and asks the nested
 * IDocumentClassifierProjectsEvents sink to advise. The sink's native vtable, built from managed
 * delegates, then routes incoming calls back to those stored handlers. Dispose and the finalizer
 * detach the sink before the wrapper goes away.
 */
using Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers;
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Diagnostics.Tracing;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Security;

namespace Galtarix.OmniPageCSDK.IproPlus
{
   /// <summary>
   /// Enumeration goes through the native enumerator returned by GetEnumerator, which yields
   /// DocumentClassifierProject wrappers.
   /// </summary>
   public class DocumentClassifierProjects:CoClass, IEnumerable
   {
      /// <summary>
      /// The delegate fields from here down to pItemByUniqueID each cover one native vtable slot
      /// and are filled once by the constructor. The public members call through them, always
      /// passing pInterface as the first argument.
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
      internal AddDelegate pAdd;
      [EditorBrowsable(EditorBrowsableState.Never)]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal RemoveDelegate pRemove;
      [EditorBrowsable(EditorBrowsableState.Never)]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal RemoveAllDelegate pRemoveAll;
      [EditorBrowsable(EditorBrowsableState.Never)]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal OpenDelegate pOpen;
      [EditorBrowsable(EditorBrowsableState.Never)]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal ItemByUniqueIDDelegate pItemByUniqueID;
      /// <summary>
      /// These are the managed handler chains behind the three public events. The sink's callbacks
      /// read these fields at call time, so a handler is invoked only while it is still stored
      /// here.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal ProjectAddedHandler pProjectAdded;
      [EditorBrowsable(EditorBrowsableState.Never)]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal ProjectRemovedHandler pProjectRemoved;
      [EditorBrowsable(EditorBrowsableState.Never)]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal ProjectNameChangedHandler pProjectNameChanged;

      /// <summary>
      /// This is the sink for the native callback interface. The constructor creates it, and
      /// Dispose or the finalizer detaches it and sets this field to null.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal IDocumentClassifierProjectsEvents pIDocumentClassifierProjectsEvents;

      [EditorBrowsable(EditorBrowsableState.Never)]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal override VTable VTable => vtable;

      /// <summary>
      /// Holds the view of the native vtable that the constructor reads from; the VTable override
      /// returns it.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal VTable vtable = new VTable();

      /// <summary>
      /// Each ReadFunction call takes the delegate at ptr and moves ptr on to the next slot. The
      /// slots are therefore read strictly in the interface's declared order, and reordering or
      /// dropping a line would bind every later delegate to the wrong native function.
      /// </summary>
      [SecuritySafeCritical]
      internal DocumentClassifierProjects(IntPtr ptrinterface,bool addref)
      {
         pInterface = ptrinterface;
         IntPtr ptr = vtable.Initialize(pInterface, false);
         pGet_NewEnum = vtable.ReadFunction<Get_NewEnumDelegate>(ref ptr);
         pGetItem = vtable.ReadFunction<GetItemDelegate>(ref ptr);
         pGetCount = vtable.ReadFunction<GetCountDelegate>(ref ptr);
         pGetEngine = vtable.ReadFunction<GetEngineDelegate>(ref ptr);
         pAdd = vtable.ReadFunction<AddDelegate>(ref ptr);
         pRemove = vtable.ReadFunction<RemoveDelegate>(ref ptr);
         pRemoveAll = vtable.ReadFunction<RemoveAllDelegate>(ref ptr);
         pOpen = vtable.ReadFunction<OpenDelegate>(ref ptr);
         pItemByUniqueID = vtable.ReadFunction<ItemByUniqueIDDelegate>(ref ptr);

         // When addref is true, the wrapper takes its own reference. The methods below pass false
         // for pointers that come back as out parameters, which under COM rules already carry a
         // reference for the caller. The event callbacks pass true because they only borrow the
         // pointers they receive.
         if (addref) vtable.pAddRef(pInterface);
         pIDocumentClassifierProjectsEvents = new IDocumentClassifierProjectsEvents(this);
      }

      [EditorBrowsable(EditorBrowsableState.Never)]
      internal delegate int Get_NewEnumDelegate([In]IntPtr pInterface, [Out]out IntPtr pEnum);

      /// <summary>
      /// Each call asks the native side for a fresh enumerator and wraps it. If the native call
      /// succeeds but returns a zero pointer, the method returns null rather than an enumerator.
      /// </summary>
      [SecuritySafeCritical]
      public IEnumerator GetEnumerator()
      {
         IntPtr retval =IntPtr.Zero;
         Marshal.ThrowExceptionForHR(pGet_NewEnum(pInterface,out retval));
         return ((retval != IntPtr.Zero) ? new Enumerator<DocumentClassifierProject>(retval) : null);
      }

      [EditorBrowsable(EditorBrowsableState.Never)]
      internal delegate int GetItemDelegate([In]IntPtr pInterface, [In]int Index, [Out]out IntPtr DocumentClassifierProject);

      /// <summary>
      /// Index is passed to the native collection unchanged. As with GetEngine and ItemByUniqueID,
      /// a failing HRESULT throws, and a successful call that returns a zero pointer yields null.
      /// </summary>
      [SecuritySafeCritical]
      public void GetItem(int Index, out DocumentClassifierProject DocumentClassifierProject)
      {
         IntPtr retval =IntPtr.Zero;
         Marshal.ThrowExceptionForHR(pGetItem(pInterface,Index,out retval));
         DocumentClassifierProject = (retval == IntPtr.Zero) ? null : new DocumentClassifierProject(retval,false);
      }

      [EditorBrowsable(EditorBrowsableState.Never)]
      internal delegate int GetCountDelegate([In]IntPtr pInterface, [Out]out int Count);

      [EditorBrowsable(EditorBrowsableState.Never)]
      internal delegate int GetEngineDelegate([In]IntPtr pInterface, [Out]out IntPtr Engine);

      [SecuritySafeCritical]
      public void GetEngine(out Engine Engine)
      {
         IntPtr retval =IntPtr.Zero;
         Marshal.ThrowExceptionForHR(pGetEngine(pInterface,out retval));
         Engine = (retval == IntPtr.Zero) ? null : new Engine(retval,false);
      }

      [EditorBrowsable(EditorBrowsableState.Never)]
      internal delegate int AddDelegate([In]IntPtr pInterface, [In] [MarshalAs(UnmanagedType.CustomMarshaler,MarshalType="Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] string Name, [In]IntPtr SettingManager, [Out]out IntPtr DocumentClassifierProject);

      /// <summary>
      /// Name is converted to a BSTR by the custom marshaler declared on AddDelegate. A null
      /// SettingManager is sent as a zero pointer; otherwise its interface pointer is passed as it
      /// is, without an AddRef.
      /// </summary>
      [SecuritySafeCritical]
      public void Add(string Name, [Optional][DefaultParameterValue(null)] SettingManager SettingManager, out DocumentClassifierProject DocumentClassifierProject)
      {
         IntPtr retval =IntPtr.Zero;
         Marshal.ThrowExceptionForHR(pAdd(pInterface,Name,SettingManager == null ? IntPtr.Zero : SettingManager.pInterface ,out retval));
         DocumentClassifierProject = (retval == IntPtr.Zero) ? null : new DocumentClassifierProject(retval,false);
      }

      [EditorBrowsable(EditorBrowsableState.Never)]
      internal delegate int RemoveDelegate([In]IntPtr pInterface, [In]Variant Item);

      /// <summary>
      /// Item is converted with ToVariant, so any object that ToVariant accepts can be passed.
      /// Clear releases the Variant's contents once the native call has returned successfully.
      /// </summary>
      [SecuritySafeCritical]
      public void Remove(object Item)
      {
         Variant __Item = ToVariant(Item);
         Marshal.ThrowExceptionForHR(pRemove(pInterface,__Item));
         __Item.Clear();
      }

      [EditorBrowsable(EditorBrowsableState.Never)]
      internal delegate int RemoveAllDelegate([In]IntPtr pInterface);

      [SecuritySafeCritical]
      public void RemoveAll()
      {
         Marshal.ThrowExceptionForHR(pRemoveAll(pInterface));
      }

      [EditorBrowsable(EditorBrowsableState.Never)]
      internal delegate int OpenDelegate([In]IntPtr pInterface, [In] [MarshalAs(UnmanagedType.CustomMarshaler,MarshalType="Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] string Project, [In]IntPtr EmbeddingDocument, [In]IntPtr SettingManager, [In]short Editable, [Out]out IntPtr DocumentClassifierProject);

      /// <summary>
      /// Editable is sent as a 16-bit COM boolean: true becomes -1 and false becomes 0. A null
      /// EmbeddingDocument or SettingManager is sent as a zero pointer.
      /// </summary>
      [SecuritySafeCritical]
      public void Open(string Project, [Optional][DefaultParameterValue(null)] Document EmbeddingDocument, [Optional][DefaultParameterValue(null)] SettingManager SettingManager, [Optional][DefaultParameterValue(false)] bool Editable, out DocumentClassifierProject DocumentClassifierProject)
      {
         IntPtr retval =IntPtr.Zero;
         Marshal.ThrowExceptionForHR(pOpen(pInterface,Project,EmbeddingDocument == null ? IntPtr.Zero : EmbeddingDocument.pInterface ,SettingManager == null ? IntPtr.Zero : SettingManager.pInterface ,(short)(Editable ? -1 : 0),out retval));
         DocumentClassifierProject = (retval == IntPtr.Zero) ? null : new DocumentClassifierProject(retval,false);
      }

      [EditorBrowsable(EditorBrowsableState.Never)]
      internal delegate int ItemByUniqueIDDelegate([In]IntPtr pInterface, [In]IntPtr ID, [Out]out IntPtr DocumentClassifierProject);

      /// <summary>
      /// ID is forwarded untouched as a pointer-sized value.
      /// </summary>
      [SecuritySafeCritical]
      public void ItemByUniqueID(IntPtr ID, out DocumentClassifierProject DocumentClassifierProject)
      {
         IntPtr retval =IntPtr.Zero;
         Marshal.ThrowExceptionForHR(pItemByUniqueID(pInterface,ID,out retval));
         DocumentClassifierProject = (retval == IntPtr.Zero) ? null : new DocumentClassifierProject(retval,false);
      }


      /// <summary>
      /// The count is queried from the native collection on every read and is never cached.
      /// </summary>
      public int Count
      {
         [SecuritySafeCritical]
         get
         {int retval;
         Marshal.ThrowExceptionForHR(pGetCount(pInterface,out retval));
         return (retval);}
      }

      /// <summary>
      /// In all three handler types, UniqueID is the raw pointer-sized value the sink received from
      /// native code.
      /// </summary>
      public delegate void ProjectAddedHandler(DocumentClassifierProject DocumentClassifierProject, IntPtr UniqueID);
      public delegate void ProjectRemovedHandler(DocumentClassifierProject DocumentClassifierProject, IntPtr UniqueID);
      public delegate void ProjectNameChangedHandler(DocumentClassifierProject DocumentClassifierProject, IntPtr UniqueID, string Name);

      /// <summary>
      /// Adding a handler stores it before calling Advise on the sink, and removing one drops it
      /// before calling Unadvise. The same pattern applies to the other two events. Because the
      /// sink dispatches from the stored chains, a removed handler stops being called as soon as it
      /// leaves the chain.
      /// </summary>
      public event ProjectAddedHandler OnProjectAdded
      {
         add
         {
            pProjectAdded+=value;
            pIDocumentClassifierProjectsEvents.Advise(this);
         }
         remove
         {
            pProjectAdded-=value;
            pIDocumentClassifierProjectsEvents.Unadvise(this);
         }
      }
      public event ProjectRemovedHandler OnProjectRemoved
      {
         add
         {
            pProjectRemoved+=value;
            pIDocumentClassifierProjectsEvents.Advise(this);
         }
         remove
         {
            pProjectRemoved-=value;
            pIDocumentClassifierProjectsEvents.Unadvise(this);
         }
      }
      public event ProjectNameChangedHandler OnProjectNameChanged
      {
         add
         {
            pProjectNameChanged+=value;
            pIDocumentClassifierProjectsEvents.Advise(this);
         }
         remove
         {
            pProjectNameChanged-=value;
            pIDocumentClassifierProjectsEvents.Unadvise(this);
         }
      }

      /// <summary>
      /// UnadviseAll detaches the sink before base.Dispose runs. Nulling the field lets a later
      /// finalizer run skip the sink.
      /// </summary>
      [SecuritySafeCritical]
      public override void Dispose()
      {
         if (pIDocumentClassifierProjectsEvents != null)
      {
         pIDocumentClassifierProjectsEvents.UnadviseAll(this);
         pIDocumentClassifierProjectsEvents = null;
      }
      base.Dispose();
      }

      /// <summary>
      /// Performs the same sink detaching as Dispose but does not call base.Dispose.
      /// </summary>
      [SecuritySafeCritical]
      ~DocumentClassifierProjects()
      {
         if (pIDocumentClassifierProjectsEvents != null)
      {
         pIDocumentClassifierProjectsEvents.UnadviseAll(this);
         pIDocumentClassifierProjectsEvents = null;
      }
      }

      /// <summary>
      /// Managed implementation of the native event interface. It holds its parent only through a
      /// weak reference, so its registration with the native source does not keep the collection
      /// alive. Once the parent has been collected, the callbacks invoke nothing and still return
      /// success.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      [Guid("625B8147-49D5-44C1-BFD0-B4DE05DBBBBF")]
      internal class IDocumentClassifierProjectsEvents:Callback
      {
         /// <summary>
         /// The callback delegates are kept in fields so they stay reachable while native code
         /// holds the function pointers made from them in CreateInterface. A collected delegate
         /// would leave those pointers invalid.
         /// </summary>
         internal ProjectAddedDelegate pProjectAdded;
         internal ProjectRemovedDelegate pProjectRemoved;
         internal ProjectNameChangedDelegate pProjectNameChanged;

         internal WeakReference<DocumentClassifierProjects> pParent;

         internal delegate int ProjectAddedDelegate([In]IntPtr pInterface, [In]IntPtr DocumentClassifierProject, [In]IntPtr UniqueID);

         /// <summary>
         /// Invokes each handler in the parent's chain separately, giving each one its own new
         /// wrapper that takes a reference to the native project. Anything a handler throws is
         /// swallowed, so one failing handler neither stops the rest nor lets an exception cross
         /// back into native code. The method returns 0, the COM success code, in every case.
         /// </summary>
         internal int ProjectAdded([In]IntPtr pInterface,[In]IntPtr DocumentClassifierProject,[In]IntPtr UniqueID)
         {
            DocumentClassifierProjects parent = null;
            pParent.TryGetTarget(out parent);
            if (parent != null && parent.pProjectAdded != null)
            {
               foreach (ProjectAddedHandler i in parent.pProjectAdded.GetInvocationList() )
               {
                  if (i != null)
                  {
                     try
                     {
                        i((DocumentClassifierProject == IntPtr.Zero) ? null : new Galtarix.OmniPageCSDK.IproPlus.DocumentClassifierProject(DocumentClassifierProject,true),UniqueID);
                     }
                     catch
                     { }
                  }
               }
            }
            return 0;
         }

         internal delegate int ProjectRemovedDelegate([In]IntPtr pInterface, [In]IntPtr DocumentClassifierProject, [In]IntPtr UniqueID);

         /// <summary>
         /// Uses the same dispatch as ProjectAdded, but over the parent's removed-handler chain.
         /// </summary>
         internal int ProjectRemoved([In]IntPtr pInterface,[In]IntPtr DocumentClassifierProject,[In]IntPtr UniqueID)
         {
            DocumentClassifierProjects parent = null;
            pParent.TryGetTarget(out parent);
            if (parent != null && parent.pProjectRemoved != null)
            {
               foreach (ProjectRemovedHandler i in parent.pProjectRemoved.GetInvocationList() )
               {
                  if (i != null)
                  {
                     try
                     {
                        i((DocumentClassifierProject == IntPtr.Zero) ? null : new Galtarix.OmniPageCSDK.IproPlus.DocumentClassifierProject(DocumentClassifierProject,true),UniqueID);
                     }
                     catch
                     { }
                  }
               }
            }
            return 0;
         }

         internal delegate int ProjectNameChangedDelegate([In]IntPtr pInterface, [In]IntPtr DocumentClassifierProject, [In]IntPtr UniqueID, [In] [MarshalAs(UnmanagedType.CustomMarshaler,MarshalType="Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] string Name);

         /// <summary>
         /// Uses the same dispatch again. Name arrives already converted from a BSTR by the custom
         /// marshaler, and the same string is passed to every handler.
         /// </summary>
         internal int ProjectNameChanged([In]IntPtr pInterface,[In]IntPtr DocumentClassifierProject,[In]IntPtr UniqueID,[In] [MarshalAs(UnmanagedType.CustomMarshaler,MarshalType="Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")] string  Name)
         {
            DocumentClassifierProjects parent = null;
            pParent.TryGetTarget(out parent);
            if (parent != null && parent.pProjectNameChanged != null)
            {
               foreach (ProjectNameChangedHandler i in parent.pProjectNameChanged.GetInvocationList() )
               {
                  if (i != null)
                  {
                     try
                     {
                        i((DocumentClassifierProject == IntPtr.Zero) ? null : new Galtarix.OmniPageCSDK.IproPlus.DocumentClassifierProject(DocumentClassifierProject,true),UniqueID,Name);
                     }
                     catch
                     { }
                  }
               }
            }
            return 0;
         }

         [SecuritySafeCritical]
         internal IDocumentClassifierProjectsEvents(DocumentClassifierProjects parent)
         {
            // The false argument makes this a short weak reference, which stops tracking the
            // parent once the parent becomes eligible for finalization.
            pParent = new WeakReference<DocumentClassifierProjects>(parent,false);
         }

         [SecuritySafeCritical]
         internal override void CreateInterface()
         {
            VTABLE vtable = default(VTABLE);
            pProjectAdded = ProjectAdded;
            vtable.pProjectAdded = Marshal.GetFunctionPointerForDelegate(pProjectAdded);
            pProjectRemoved = ProjectRemoved;
            vtable.pProjectRemoved = Marshal.GetFunctionPointerForDelegate(pProjectRemoved);
            pProjectNameChanged = ProjectNameChanged;
            vtable.pProjectNameChanged = Marshal.GetFunctionPointerForDelegate(pProjectNameChanged);
            CreateInterface<VTABLE>(vtable);
         }

         /// <summary>
         /// Field order is the native slot order: the three IUnknown entries come first, then the
         /// three event callbacks, so the fields must not be reordered. The Set methods let code
         /// that sees only IVTable fill in the IUnknown entries.
         /// </summary>
         internal struct VTABLE:IVTable
         {
            public IntPtr pQueryInterface;
#pragma warning disable 0649
            public void SetQueryInterface(IntPtr ptr)
            {
               pQueryInterface=ptr;
            }
#pragma warning restore 0649
            public IntPtr pAddRef;
#pragma warning disable 0649
            public void SetAddRef(IntPtr ptr)
            {
               pAddRef=ptr;
            }
#pragma warning restore 0649
            public IntPtr pRelease;
#pragma warning disable 0649
            public void SetRelease(IntPtr ptr)
            {
               pRelease=ptr;
            }
#pragma warning restore 0649
            public IntPtr pProjectAdded;
            public IntPtr pProjectRemoved;
            public IntPtr pProjectNameChanged;
         }
      }
   }
}
