/*
 * Wraps a native image-description object and exposes its width, height, horizontal and vertical
 * DPI, bytes per line and bits per pixel as int properties. Both constructors read eleven function
 * pointers from the object's vtable, in the same fixed order, into typed delegates. Every property
 * accessor calls the matching delegate with pInterface and throws via Marshal.ThrowExceptionForHR
 * when the HRESULT reports failure. The public constructor creates a new native instance from the
 * class and interface GUIDs; the internal one wraps a pointer that already exists. BytesPerLine
 * can only be read, since the wrapper has no setter delegate for it.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Diagnostics;

namespace Galtarix.OmniPageCSDK.IproPlus
{
	/// <summary>
	/// Holds no cached values: every read and write goes to the native object right away.
	/// </summary>
	public class ImageInfo : CoClass
	{
		#region delegates
		/// <summary>
		/// Get and Set delegates come in pairs per property. The int return value is the HRESULT,
		/// and getters deliver the actual value through the out parameter.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetWidthDelegate			([In] IntPtr pInterface,
													out int Width);
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int SetWidthDelegate			([In] IntPtr pInterface,
													[In] int Width);
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetHeightDelegate			([In] IntPtr pInterface,
													out int Height);
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int SetHeightDelegate			([In] IntPtr pInterface,
													[In] int Height);
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetDPIXDelegate			([In] IntPtr pInterface,
													out int DPIX);
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int SetDPIXDelegate			([In] IntPtr pInterface,
													[In] int DPIX);
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetDPIYDelegate			([In] IntPtr pInterface,
													out int DPIY);
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int SetDPIYDelegate			([In] IntPtr pInterface,
													[In] int DPIY);
		/// <summary>
		/// Only a getter delegate exists for BytesPerLine, so the wrapper cannot set this value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetBytesPerLineDelegate	([In] IntPtr pInterface,
													out int BytesPerLine);
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetBitsPerPixelDelegate	([In] IntPtr pInterface,
													out int BitsPerPixel);
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int SetBitsPerPixelDelegate	([In] IntPtr pInterface,
													[In] int BitsPerPixel);
		#endregion //delegates

		#region fields
		/// <summary>
		/// Class ID that the public constructor passes to AssemblyDirectory.CreateInstance to
		/// create a new native object.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal static Guid clsid = new Guid("F6F31A04-177B-4B21-81E4-21E95381424D");
		/// <summary>
		/// Interface ID requested at creation; the vtable read in the constructors follows this
		/// interface's method order.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal static Guid iid = new Guid("0F24241D-BBFE-48A1-A8C9-5B3C10F0BF0C");
		/// <summary>
		/// Filled by a constructor from consecutive vtable slots, in the order Width, Height, DPIX,
		/// DPIY, BytesPerLine, BitsPerPixel, with the getter before the setter where both exist.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetWidthDelegate pGetWidth = null;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal SetWidthDelegate pSetWidth = null;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetHeightDelegate pGetHeight = null;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal SetHeightDelegate pSetHeight = null;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetDPIXDelegate pGetDPIX = null;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal SetDPIXDelegate pSetDPIX = null;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetDPIYDelegate pGetDPIY = null;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal SetDPIYDelegate pSetDPIY = null;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetBytesPerLineDelegate pGetBytesPerLine = null;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetBitsPerPixelDelegate pGetBitsPerPixel = null;
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal SetBitsPerPixelDelegate pSetBitsPerPixel = null;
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
		/// <summary>
		/// The setter sends the value straight to native code; any range check happens there and
		/// comes back as an exception from ThrowExceptionForHR.
		/// </summary>
		public int BitsPerPixel
		{
			[System.Security.SecuritySafeCritical]
			get
			{
				int value;
				Marshal.ThrowExceptionForHR(pGetBitsPerPixel(pInterface, out value));
				return value;
			}
			[System.Security.SecuritySafeCritical]
			set
			{
				Marshal.ThrowExceptionForHR(pSetBitsPerPixel(pInterface, value));
			}
		}
		/// <summary>
		/// Read-only; the value is whatever the native object reports.
		/// </summary>
		public int BytesPerLine
		{
			[System.Security.SecuritySafeCritical]
			get
			{
				int value;
				Marshal.ThrowExceptionForHR(pGetBytesPerLine(pInterface, out value));
				return value;
			}
		}
		/// <summary>
		/// DPIX and DPIY are separate native values, so setting one does not change the other.
		/// </summary>
		public int DPIX
		{
			[System.Security.SecuritySafeCritical]
			get
			{
				int value;
				Marshal.ThrowExceptionForHR(pGetDPIX(pInterface, out value));
				return value;
			}
			[System.Security.SecuritySafeCritical]
			set
			{
				Marshal.ThrowExceptionForHR(pSetDPIX(pInterface, value));
			}
		}
		public int DPIY
		{
			[System.Security.SecuritySafeCritical]
			get
			{
				int value;
				Marshal.ThrowExceptionForHR(pGetDPIY(pInterface, out value));
				return value;
			}
			[System.Security.SecuritySafeCritical]
			set
			{
				Marshal.ThrowExceptionForHR(pSetDPIY(pInterface, value));
			}
		}
		public int Height
		{
			[System.Security.SecuritySafeCritical]
			get
			{
				int value;
				Marshal.ThrowExceptionForHR(pGetHeight(pInterface, out value));
				return value;
			}
			[System.Security.SecuritySafeCritical]
			set
			{
				Marshal.ThrowExceptionForHR(pSetHeight(pInterface, value));
			}
		}
		public int Width
		{
			[System.Security.SecuritySafeCritical]
			get
			{
				int value;
				Marshal.ThrowExceptionForHR(pGetWidth(pInterface, out value));
				return value;
			}
			[System.Security.SecuritySafeCritical]
			set
			{
				Marshal.ThrowExceptionForHR(pSetWidth(pInterface, value));
			}
		}
		#endregion //properties

		#region construction

		/// <summary>
		/// Creates a fresh native instance. No AddRef follows, because the reference returned by
		/// creation already belongs to this wrapper.
		/// </summary>
		[System.Security.SecuritySafeCritical]
		public ImageInfo()
		{
			pInterface = AssemblyDirectory.CreateInstance(ImageInfo.clsid,ImageInfo.iid);
			IntPtr ptr = vtable.Initialize(pInterface, false);
			// These calls must stay in the native method order. Adding a setter for BytesPerLine
			// here, for example, would move every later delegate to the wrong slot unless native
			// code has that method in that position.
			pGetWidth = vtable.ReadFunction<GetWidthDelegate>(ref ptr);
			pSetWidth = vtable.ReadFunction<SetWidthDelegate>(ref ptr);
			pGetHeight = vtable.ReadFunction<GetHeightDelegate>(ref ptr);
			pSetHeight = vtable.ReadFunction<SetHeightDelegate>(ref ptr);
			pGetDPIX = vtable.ReadFunction<GetDPIXDelegate>(ref ptr);
			pSetDPIX = vtable.ReadFunction<SetDPIXDelegate>(ref ptr);
			pGetDPIY = vtable.ReadFunction<GetDPIYDelegate>(ref ptr);
			pSetDPIY = vtable.ReadFunction<SetDPIYDelegate>(ref ptr);
			pGetBytesPerLine = vtable.ReadFunction<GetBytesPerLineDelegate>(ref ptr);
			pGetBitsPerPixel = vtable.ReadFunction<GetBitsPerPixelDelegate>(ref ptr);
			pSetBitsPerPixel = vtable.ReadFunction<SetBitsPerPixelDelegate>(ref ptr);
		}
		/// <summary>
		/// Wraps an existing pointer. It loads the same delegates in the same order as the public
		/// constructor, so both must change together.
		/// </summary>
		[System.Security.SecuritySafeCritical]
		internal ImageInfo(IntPtr ptrinterface, bool addref)
		{
			pInterface = ptrinterface;
			IntPtr ptr = vtable.Initialize(pInterface, false);
			pGetWidth = vtable.ReadFunction<GetWidthDelegate>(ref ptr);
			pSetWidth = vtable.ReadFunction<SetWidthDelegate>(ref ptr);
			pGetHeight = vtable.ReadFunction<GetHeightDelegate>(ref ptr);
			pSetHeight = vtable.ReadFunction<SetHeightDelegate>(ref ptr);
			pGetDPIX = vtable.ReadFunction<GetDPIXDelegate>(ref ptr);
			pSetDPIX = vtable.ReadFunction<SetDPIXDelegate>(ref ptr);
			pGetDPIY = vtable.ReadFunction<GetDPIYDelegate>(ref ptr);
			pSetDPIY = vtable.ReadFunction<SetDPIYDelegate>(ref ptr);
			pGetBytesPerLine = vtable.ReadFunction<GetBytesPerLineDelegate>(ref ptr);
			pGetBitsPerPixel = vtable.ReadFunction<GetBitsPerPixelDelegate>(ref ptr);
			pSetBitsPerPixel = vtable.ReadFunction<SetBitsPerPixelDelegate>(ref ptr);
			// With addref false, the wrapper takes over the caller's reference instead of adding
			// its own.
			if (addref)
			{
				vtable.pAddRef(pInterface);
			}
		}
		#endregion //construction

	}
}
