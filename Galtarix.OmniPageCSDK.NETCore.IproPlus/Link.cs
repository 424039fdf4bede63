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
	
	public class Link: CoClass
	{
		#region Function delegates
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 GetNameDelegate([In] IntPtr pInterface, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers"), Out]out String DisplayName);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 GetIIDDelegate([In] IntPtr pInterface, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers"), Out]out String LinkIID);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 GetCapaDelegate([In] IntPtr pInterface, out Int32 Caps);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 GetEngineDelegate([In] IntPtr pInterface, out IntPtr Engine);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 ImageDelegate([In] IntPtr pInterface, [In] Int16 Large, out IStream StreamedImage);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 GetDescriptionDelegate([In] IntPtr pInterface, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers"), Out]out String Description);
 		#endregion
	
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		internal GetNameDelegate pGetName;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		internal GetIIDDelegate pGetIID;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		internal GetCapaDelegate pGetCapa;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		internal GetEngineDelegate pGetEngine;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		internal ImageDelegate pImage;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		internal GetDescriptionDelegate pGetDescription;

	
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
		internal Link(IntPtr ptrinterface, bool addref)
		{
			this.pInterface = ptrinterface;
			IntPtr ptr = this.vtable.Initialize(this.pInterface,false);
			this.pGetName = this.vtable.ReadFunction<GetNameDelegate>(ref ptr);
			this.pGetIID = this.vtable.ReadFunction<GetIIDDelegate>(ref ptr);
			this.pGetCapa = this.vtable.ReadFunction<GetCapaDelegate>(ref ptr);
			this.pGetEngine = this.vtable.ReadFunction<GetEngineDelegate>(ref ptr);
			this.pImage = this.vtable.ReadFunction<ImageDelegate>(ref ptr);
			this.pGetDescription = this.vtable.ReadFunction<GetDescriptionDelegate>(ref ptr);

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
		public IStream Image(
			 [MarshalAs(UnmanagedType.VariantBool), In]Boolean Large
			)
		{
			 IStream imImg;
			Marshal.ThrowExceptionForHR(pImage(pInterface, Large ? (Int16)(-1) : (Int16)0,out imImg));
			return imImg;
		}




		public Int32 Capa
		{
			[SecuritySafeCritical]
			get
			{
				 Int32 Capa;
				Marshal.ThrowExceptionForHR(pGetCapa(pInterface,out Capa));
				return Capa;
			}
		}

		public String Description
		{
			[SecuritySafeCritical]
			get
			{
				 String Description;
				Marshal.ThrowExceptionForHR(pGetDescription(pInterface,out Description));
				return Description;
			}
		}

		public String IID
		{
			[SecuritySafeCritical]
			get
			{
				 String IID;
				Marshal.ThrowExceptionForHR(pGetIID(pInterface,out IID));
				return IID;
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



	}
}
