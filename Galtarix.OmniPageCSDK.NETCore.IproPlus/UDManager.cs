/*
 * Wraps a native COM-style interface pointer for a UD manager object and exposes each native entry
 * point as a managed method or property. The constructor reads function pointers from the object's
 * vtable into delegate fields. Every public member then calls one of those delegates with the
 * stored interface pointer and passes the returned HRESULT to Marshal.ThrowExceptionForHR, so a
 * failure code becomes an exception. Returned interface pointers are wrapped in further CoClass
 * types such as UDSections and Engine, and native short flags are turned into bool.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.ComponentModel;
using System.Diagnostics;
namespace Galtarix.OmniPageCSDK.IproPlus
{
	public class UDManager : CoClass
	{
		/// <summary>
		/// Delegates bound to native vtable slots. Each is set once in the constructor and is
		/// always invoked with pInterface as its first argument.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetUDSectionsDelegate pGetUDSections;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetIsDirtyDelegate pGetIsDirty;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetNameDelegate pGetName;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetEmbeddedDelegate pGetEmbedded;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GetEngineDelegate pGetEngine;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal SaveDelegate pSave;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal SaveAsDelegate pSaveAs;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal CloseDelegate pClose;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal CreateDelegate pCreate;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal OpenDelegate pOpen;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal ExportDelegate pExport;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal ImportDelegate pImport;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal override VTable VTable => vtable;

		/// <summary>
		/// Holds the vtable reader for this instance; the VTable override above hands it to the
		/// CoClass base.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal VTable vtable = new VTable();

		/// <summary>
		/// Binds the wrapper to ptrinterface. With addref false the wrapper takes over a reference
		/// the caller already holds, which is how the methods below wrap pointers returned in out
		/// parameters. Pass true to make the wrapper add a reference of its own.
		/// </summary>
		[SecuritySafeCritical]
		internal UDManager(IntPtr ptrinterface, bool addref)
		{
			pInterface = ptrinterface;
			// Initialize returns a cursor into the vtable, and each ReadFunction reads one slot
			// and advances that cursor. The reads must therefore stay in exactly this order,
			// because swapping two lines would bind a delegate to the wrong native function.
			IntPtr ptr = vtable.Initialize(pInterface, false);
			pGetUDSections = vtable.ReadFunction<GetUDSectionsDelegate>(ref ptr);
			pGetIsDirty = vtable.ReadFunction<GetIsDirtyDelegate>(ref ptr);
			pGetName = vtable.ReadFunction<GetNameDelegate>(ref ptr);
			pGetEmbedded = vtable.ReadFunction<GetEmbeddedDelegate>(ref ptr);
			pGetEngine = vtable.ReadFunction<GetEngineDelegate>(ref ptr);
			pSave = vtable.ReadFunction<SaveDelegate>(ref ptr);
			pSaveAs = vtable.ReadFunction<SaveAsDelegate>(ref ptr);
			pClose = vtable.ReadFunction<CloseDelegate>(ref ptr);
			pCreate = vtable.ReadFunction<CreateDelegate>(ref ptr);
			pOpen = vtable.ReadFunction<OpenDelegate>(ref ptr);
			pExport = vtable.ReadFunction<ExportDelegate>(ref ptr);
			pImport = vtable.ReadFunction<ImportDelegate>(ref ptr);
			if (addref)
			{
				vtable.pAddRef(pInterface);
			}
		}

		[SecuritySafeCritical]
		public void GetUDSections(out UDSections Sections)
		{
			IntPtr outptr = default(IntPtr);
			Marshal.ThrowExceptionForHR(pGetUDSections(pInterface, out outptr));
			// A zero pointer returned with a success code yields null rather than a wrapper. A
			// non-zero pointer is wrapped with addref false, so the new UDSections adopts the
			// returned reference.
			Sections = ((outptr == IntPtr.Zero) ? null : new UDSections(outptr, false));
		}

		[SecuritySafeCritical]
		public void GetEngine(out Engine Engine)
		{
			IntPtr outptr = default(IntPtr);
			Marshal.ThrowExceptionForHR(pGetEngine(pInterface, out outptr));
			Engine = ((outptr == IntPtr.Zero) ? null : new Engine(outptr, false));
		}

		/// <summary>
		/// Save, Close and Create pass straight through to native code, and any failing HRESULT
		/// surfaces as an exception.
		/// </summary>
		[SecuritySafeCritical]
		public void Save()
		{
			Marshal.ThrowExceptionForHR(pSave(pInterface));
		}

		/// <summary>
		/// Document is optional. A null Document is sent to native code as a zero pointer;
		/// otherwise its own interface pointer is passed directly.
		/// </summary>
		[SecuritySafeCritical]
		public void SaveAs(string UDName, Document Document = null)
		{
			Marshal.ThrowExceptionForHR(pSaveAs(pInterface, UDName, Document == null ? IntPtr.Zero : Document.pInterface));
		}

		[SecuritySafeCritical]
		public void Close()
		{
			Marshal.ThrowExceptionForHR(pClose(pInterface));
		}

		[SecuritySafeCritical]
		public void Create()
		{
			Marshal.ThrowExceptionForHR(pCreate(pInterface));
		}

		[SecuritySafeCritical]
		public void Open(string UDName, Document Document = null)
		{
			Marshal.ThrowExceptionForHR(pOpen(pInterface, UDName, Document == null ? IntPtr.Zero : Document.pInterface));
		}

		/// <summary>
		/// Style is passed through unchanged as the UDSAVESTYLE value.
		/// </summary>
		[SecuritySafeCritical]
		public void Export(string UDName, UDSAVESTYLE Style)
		{
			Marshal.ThrowExceptionForHR(pExport(pInterface, UDName, Style));
		}

		[SecuritySafeCritical]
		public void Import(string UDName, bool KeepSections, string Section = "0")
		{
			// KeepSections is sent as a native short flag, with true becoming -1 and false
			// becoming 0. Section defaults to the string "0".
			Marshal.ThrowExceptionForHR(pImport(pInterface, UDName, (short)(KeepSections ? (-1) : 0), Section));
		}

		public bool Embedded
		{
			[SecuritySafeCritical]
			get
			{
				short Embedded = default(short);
				Marshal.ThrowExceptionForHR(pGetEmbedded(pInterface, out Embedded));
				// The native flag uses -1 for true, and any other value, including 1, reads as
				// false.
				if (Embedded != -1)
				{
					return false;
				}
				return true;
			}
		}

		public bool IsDirty
		{
			[SecuritySafeCritical]
			get
			{
				short Dirty = default(short);
				Marshal.ThrowExceptionForHR(pGetIsDirty(pInterface, out Dirty));
				// Follows the same convention as Embedded, where only -1 maps to true.
				if (Dirty != -1)
				{
					return false;
				}
				return true;
			}
		}

		/// <summary>
		/// The name arrives as a BSTR converted by NativeBstrMarshaler. A failing HRESULT throws
		/// before result is returned.
		/// </summary>
		public string Name
		{
			[SecuritySafeCritical]
			get
			{
				string result = default(string);
				Marshal.ThrowExceptionForHR(pGetName(pInterface, out result));
				return result;
			}
		}

		/// <summary>
		/// Native signatures. Each takes the interface pointer first and returns an HRESULT as int,
		/// and string arguments are marshaled as BSTRs through NativeBstrMarshaler.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int CloseDelegate([In] IntPtr pInterface);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int CreateDelegate([In] IntPtr pInterface);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int ExportDelegate([In] IntPtr pInterface, [In] [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeMarshalers.NativeBstrMarshaler))] string UDName, [In] UDSAVESTYLE Style);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetEmbeddedDelegate([In] IntPtr pInterface, out short Embedded);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetEngineDelegate([In] IntPtr pInterface, out IntPtr Engine);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetIsDirtyDelegate([In] IntPtr pInterface, out short Dirty);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetNameDelegate([In] IntPtr pInterface, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeMarshalers.NativeBstrMarshaler))] out string Name);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetUDSectionsDelegate([In] IntPtr pInterface, out IntPtr Sections);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int ImportDelegate([In] IntPtr pInterface, [In] [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeMarshalers.NativeBstrMarshaler))] string UDName, [In] short KeepSections, [In] [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeMarshalers.NativeBstrMarshaler))] string Section);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int OpenDelegate([In] IntPtr pInterface, [In] [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeMarshalers.NativeBstrMarshaler))] string UDName, [In] IntPtr Document);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int SaveAsDelegate([In] IntPtr pInterface, [In] [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeMarshalers.NativeBstrMarshaler))] string UDName, [In] IntPtr Document);

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int SaveDelegate([In] IntPtr pInterface);
	}
}
