using System;
using System.Collections;
using System.Collections.Generic;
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
	
	public class Links: CoClass, IEnumerable
	{
		#region Function delegates
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 Get_NewEnumDelegate([In] IntPtr pInterface, out IntPtr pEnum);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 GetItemDelegate([In] IntPtr pInterface, [In] Int32 Index, out IntPtr Link);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 GetCountDelegate([In] IntPtr pInterface, out Int32 Count);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate Int32 GetEngineDelegate([In] IntPtr pInterface, out IntPtr Engine);
 		#endregion
	
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		internal Get_NewEnumDelegate pGet_NewEnum;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		internal GetItemDelegate pGetItem;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		internal GetCountDelegate pGetCount;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		internal GetEngineDelegate pGetEngine;

	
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
		internal Links(IntPtr ptrinterface, bool addref)
		{
			this.pInterface = ptrinterface;
			IntPtr ptr = this.vtable.Initialize(this.pInterface,false);
			this.pGet_NewEnum = this.vtable.ReadFunction<Get_NewEnumDelegate>(ref ptr);
			this.pGetItem = this.vtable.ReadFunction<GetItemDelegate>(ref ptr);
			this.pGetCount = this.vtable.ReadFunction<GetCountDelegate>(ref ptr);
			this.pGetEngine = this.vtable.ReadFunction<GetEngineDelegate>(ref ptr);

			if (addref) {this.vtable.pAddRef(this.pInterface);}
		}



		[SecuritySafeCritical]
		public IEnumerator GetEnumerator()
		{
			IntPtr enumPtr;
			Marshal.ThrowExceptionForHR(pGet_NewEnum(pInterface, out enumPtr));
			return ((enumPtr == IntPtr.Zero) ? (null) : (new Enumerator<Link>(enumPtr)));
		}

		[SecuritySafeCritical]
		public void GetItem(
			 [In] Int32 Index, 
			 out Link Link
			)
		{
			IntPtr _Link;
			Marshal.ThrowExceptionForHR(pGetItem(pInterface, Index, out _Link));
			Link = ((_Link == IntPtr.Zero) ? (null) : (new Link(_Link, false)));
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









		public Int32 Count
		{
			[SecuritySafeCritical]
			get
			{
				 Int32 Count;
				Marshal.ThrowExceptionForHR(pGetCount(pInterface,out Count));
				return Count;
			}
		}












	}
}
