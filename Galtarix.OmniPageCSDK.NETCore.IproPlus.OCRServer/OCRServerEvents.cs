/*
 * Event sink that native code calls when a job finishes. CreateInterface builds a VTABLE whose
 * Done slot points to the Done method, and Callback.CreateInterface<T> fills the IUnknown slots
 * and places the vtable in unmanaged memory. When native code calls Done, the custom marshalers
 * first convert the BSTR and SAFEARRAY arguments to managed strings and arrays. Done then passes
 * them on to every handler the parent OCRServer has collected through OnDone.
 */
using System;
using System.Runtime.InteropServices;
using Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers;

namespace Galtarix.OmniPageCSDK.IproPlus.OCRServer
{
	[Guid("5CAB895E-C185-4693-9ACA-AD4AFCF53555")]
	internal class OCRServerEvents : Callback
	{
		/// <summary>
		/// Holds the Done delegate for the sink's lifetime, because native code keeps a raw pointer
		/// to it.
		/// </summary>
		private Delegate delegateDone;
		/// <summary>
		/// The parent's handler list is read at call time, so handlers added after advising are
		/// still invoked.
		/// </summary>
		private OCRServer pParent;

		private int Done([In] IntPtr ptr, [In] [MarshalAs(UnmanagedType.CustomMarshaler,
			                  MarshalType =
				                  "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")]
			string ID,
			[In] int StartError, [In] [MarshalAs(UnmanagedType.CustomMarshaler,
				                   MarshalType =
					                   "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeSafeArrayMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")]
			int[] StartErrors, [In] [MarshalAs(UnmanagedType.CustomMarshaler,
				                    MarshalType =
					                    "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeSafeArrayMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")]
			int[][] RuntimeErrors, [In] [MarshalAs(UnmanagedType.CustomMarshaler,
				                         MarshalType =
					                         "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeSafeArrayMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")]
			string[][,] RuntimeErrorDescriptions, [In] [MarshalAs(UnmanagedType.CustomMarshaler,
				                                      MarshalType =
					                                      "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeSafeArrayMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")]
			string[] ResponseXMLFiles)
		{
			// GetInvocationList returns a copy, so subscriptions that change while handlers run do
			// not affect the current loop.
			if (pParent.pDoneHandler != null)
				foreach (OCRServer.DoneHandler pDelegate in pParent.pDoneHandler.GetInvocationList())
					if (pDelegate != null)
					{
						// A throwing handler is skipped silently: the remaining handlers still run
						// and no exception reaches the native caller.
						try
						{
							pDelegate(ID, StartError, StartErrors, RuntimeErrors, RuntimeErrorDescriptions,
								ResponseXMLFiles);
						}
						catch
						{
						}
					}
			// Always reports S_OK (0) to the native caller, whatever the handlers did.
			return 0;
		}

		internal OCRServerEvents(OCRServer parent)
		{
			// Only stores the parent; the native interface is built later, in CreateInterface.
			pParent = parent;
		}

		internal override void CreateInterface()
		{
			VTABLE vTABLE = new VTABLE();
			delegateDone = new DoneDelegate(Done);
			// pDone must be set before CreateInterface(vTABLE), because that call copies the
			// struct into unmanaged memory.
			vTABLE.pDone = Marshal.GetFunctionPointerForDelegate(delegateDone);
			CreateInterface(vTABLE);
		}

		/// <summary>
		/// Field order is slot order: the three IUnknown slots, then Done. Moving a field shifts
		/// every native slot after it.
		/// </summary>
		private struct VTABLE : IVTable
		{
			public IntPtr pQueryInterface;
			public IntPtr pAddRef;
			public IntPtr pRelease;
			public IntPtr pDone;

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
		/// Must match Done's signature exactly, since Done's function pointer is taken through this
		/// delegate type.
		/// </summary>
		private delegate int DoneDelegate([In] IntPtr ptr, [In] [MarshalAs(UnmanagedType.CustomMarshaler,
			                                   MarshalType =
				                                   "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeBstrMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")]
			string ID,
			[In] int StartError,
			[In] [MarshalAs(UnmanagedType.CustomMarshaler,
				MarshalType = "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeSafeArrayMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")]
			int[] StartErrors, [In] [MarshalAs(UnmanagedType.CustomMarshaler,
				                    MarshalType =
					                    "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeSafeArrayMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")]
			int[][] RuntimeErrors, [In] [MarshalAs(UnmanagedType.CustomMarshaler,
				                         MarshalType =
					                         "Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeSafeArrayMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")]
			string[][,] RuntimeErrorDescriptions,
			[In] [MarshalAs(UnmanagedType.CustomMarshaler,
				MarshalType =
					"Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers.NativeSafeArrayMarshaler, Galtarix.OmniPageCSDK.NETCore.IproPlus.NativeMarshalers, Version=21.1.0.0, Culture=neutral, PublicKeyToken=60828db85fc49b42")]
			string[] ResponseXMLFiles);
	}
}
