using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Security;
using Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers;


namespace Galtarix.OmniPageCSDK.IproPlus
{
	#if NET_4_0 || WINDOWS_UWP
	#else
	[Serializable]
	#endif
	
	public class MatchingFormTemplate: CoClass
	{
		#region Function delegates
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 GetEngineDelegate([In] IntPtr pInterface, out IntPtr Engine);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 GetUniqueIDDelegate([In] IntPtr pInterface, out IntPtr UniqueID);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 GetNameDelegate([In] IntPtr pInterface, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers"), Out]out String Name);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 GetFolderDelegate([In] IntPtr pInterface, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers"), Out]out String Folder);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 GetPageDelegate([In] IntPtr pInterface, out Int32 Page);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 GetPagesDelegate([In] IntPtr pInterface, out Int32 Pages);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 GetConfidenceDelegate([In] IntPtr pInterface, out Int32 Confidence);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 GetLibraryDelegate([In] IntPtr pInterface, out IntPtr Library);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 ApplyDelegate([In] IntPtr pInterface, [In] IntPtr Page);
 		#endregion
	
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		internal GetEngineDelegate pGetEngine;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		internal GetUniqueIDDelegate pGetUniqueID;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		internal GetNameDelegate pGetName;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		internal GetFolderDelegate pGetFolder;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		internal GetPageDelegate pGetPage;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		internal GetPagesDelegate pGetPages;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		internal GetConfidenceDelegate pGetConfidence;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		internal GetLibraryDelegate pGetLibrary;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		internal ApplyDelegate pApply;

	
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		internal override VTable VTable
		{
			get { return vtable;}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		internal VTable vtable = new VTable();

		[SecuritySafeCritical]
		internal MatchingFormTemplate(IntPtr ptrinterface, bool addref)
		{
			this.pInterface = ptrinterface;
			IntPtr ptr = this.vtable.Initialize(this.pInterface,false);
			this.pGetEngine = this.vtable.ReadFunction<GetEngineDelegate>(ref ptr);
			this.pGetUniqueID = this.vtable.ReadFunction<GetUniqueIDDelegate>(ref ptr);
			this.pGetName = this.vtable.ReadFunction<GetNameDelegate>(ref ptr);
			this.pGetFolder = this.vtable.ReadFunction<GetFolderDelegate>(ref ptr);
			this.pGetPage = this.vtable.ReadFunction<GetPageDelegate>(ref ptr);
			this.pGetPages = this.vtable.ReadFunction<GetPagesDelegate>(ref ptr);
			this.pGetConfidence = this.vtable.ReadFunction<GetConfidenceDelegate>(ref ptr);
			this.pGetLibrary = this.vtable.ReadFunction<GetLibraryDelegate>(ref ptr);
			this.pApply = this.vtable.ReadFunction<ApplyDelegate>(ref ptr);

			if (addref) {this.vtable.pAddRef(this.pInterface);}
		}



		[SecuritySafeCritical]
		public void GetEngine(
			 out Engine Engine
			)
		{
			IntPtr _Engine;
			Marshal.ThrowExceptionForHR(pGetEngine(pInterface, out _Engine));
			Engine = ((_Engine == IntPtr.Zero) ? (null) : (new Engine(_Engine, false)));
		}


		[SecuritySafeCritical]
		public override Boolean Equals(object obj)
		{
			MatchingFormTemplate other = obj as  MatchingFormTemplate;
			if ((other == null)|| (other.UniqueID != UniqueID)){return false;}
		else {return true;}
		}

		[SecuritySafeCritical]
		public override Int32 GetHashCode()
		{
			return (Int32)(UniqueID);
		}

		[SecuritySafeCritical]
		public void GetLibrary(
			 out FormTemplateLibrary Library
			)
		{
			IntPtr _Library;
			Marshal.ThrowExceptionForHR(pGetLibrary(pInterface, out _Library));
			Library = ((_Library == IntPtr.Zero) ? (null) : (new FormTemplateLibrary(_Library, false)));
		}

		[SecuritySafeCritical]
		public void Apply(
			Page Page
			)
		{
			Marshal.ThrowExceptionForHR(pApply(pInterface,(Page == null) ? IntPtr.Zero : Page.pInterface));
		}







		public Int32 Confidence
		{
			[SecuritySafeCritical]
			get
			{
				 Int32 Confidence;
				Marshal.ThrowExceptionForHR(pGetConfidence(pInterface,out Confidence));
				return Confidence;
			}
		}

		public String Folder
		{
			[SecuritySafeCritical]
			get
			{
				 String Folder;
				Marshal.ThrowExceptionForHR(pGetFolder(pInterface,out Folder));
				return Folder;
			}
		}

		public String Name
		{
			[SecuritySafeCritical]
			get
			{
				 String Name;
				Marshal.ThrowExceptionForHR(pGetName(pInterface,out Name));
				return Name;
			}
		}

		public Int32 Page
		{
			[SecuritySafeCritical]
			get
			{
				 Int32 Page;
				Marshal.ThrowExceptionForHR(pGetPage(pInterface,out Page));
				return Page;
			}
		}

		public Int32 Pages
		{
			[SecuritySafeCritical]
			get
			{
				 Int32 Pages;
				Marshal.ThrowExceptionForHR(pGetPages(pInterface,out Pages));
				return Pages;
			}
		}

		public IntPtr UniqueID
		{
			[SecuritySafeCritical]
			get
			{
				 IntPtr UniqueID;
				Marshal.ThrowExceptionForHR(pGetUniqueID(pInterface,out UniqueID));
				return UniqueID;
			}
		}



	}
}
