/*
 * Wraps a native interface pointer for one classified document and exposes its engine, project,
 * class, image, attributes, warnings and flags as managed members. The constructor reads function
 * pointers from the interface's vtable into delegate fields. Every public member then calls its
 * delegate with the stored pInterface and turns a failing HRESULT into an exception through
 * Marshal.ThrowExceptionForHR. Returned interface pointers become new wrapper objects, or null
 * when the pointer is zero. Equality and hashing go through the native UniqueID, so comparing
 * documents makes native calls.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using Galtarix.OmniPageCSDK.IproPlus;
using Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers;
namespace Galtarix.OmniPageCSDK.IproPlus
{
public class DocumentClassifierDocument
    : CoClass
{
	/// <summary>
	/// Each of these delegate fields holds one native function taken from the vtable by the
	/// constructor, and the public members below call them.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal GetEngineDelegate pGetEngine;
	[EditorBrowsable(EditorBrowsableState.Never)]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal GetProjectDelegate pGetProject;
	[EditorBrowsable(EditorBrowsableState.Never)]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal GetClassDelegate pGetClass;
	[EditorBrowsable(EditorBrowsableState.Never)]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal GetUniqueIDDelegate pGetUniqueID;
	[EditorBrowsable(EditorBrowsableState.Never)]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal GetHiddenDelegate pGetHidden;
	[EditorBrowsable(EditorBrowsableState.Never)]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal SetHiddenDelegate pSetHidden;
	[EditorBrowsable(EditorBrowsableState.Never)]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal GetAttributesDelegate pGetAttributes;
	[EditorBrowsable(EditorBrowsableState.Never)]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal GetEditableDelegate pGetEditable;
	[EditorBrowsable(EditorBrowsableState.Never)]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal GetWarningsDelegate pGetWarnings;
	[EditorBrowsable(EditorBrowsableState.Never)]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal GetImageDelegate pGetImage;
	[EditorBrowsable(EditorBrowsableState.Never)]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal GetAttributeDelegate pGetAttribute;
	[EditorBrowsable(EditorBrowsableState.Never)]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal SetAttributeDelegate pSetAttribute;
	[EditorBrowsable(EditorBrowsableState.Never)]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal GetOriginalPathDelegate pGetOriginalPath;
	[EditorBrowsable(EditorBrowsableState.Never)]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal SetClassDelegate pSetClass;

	/// <summary>
	/// Returns the per-instance table that the constructor fills, which supplies the base entries
	/// such as pAddRef.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal override VTable VTable
	{
		get
		{
			return vtable;
		}
	}

	#region public members

	[EditorBrowsable(EditorBrowsableState.Never)]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal VTable vtable = new VTable();

	[SecuritySafeCritical]
	internal DocumentClassifierDocument(IntPtr ptrinterface, bool addref)
	{
		pInterface = ptrinterface;
		// Initialize returns the position of the first slot this class reads. Each ReadFunction
		// call takes ptr by reference and runs in sequence, so the order of these lines decides
		// which native function each delegate is bound to; swapping two lines would silently call
		// the wrong function.
		IntPtr ptr = vtable.Initialize(pInterface, false);
		pGetEngine = vtable.ReadFunction<GetEngineDelegate>(ref ptr);
		pGetProject = vtable.ReadFunction<GetProjectDelegate>(ref ptr);
		pGetClass = vtable.ReadFunction<GetClassDelegate>(ref ptr);
		pGetUniqueID = vtable.ReadFunction<GetUniqueIDDelegate>(ref ptr);
		pGetHidden = vtable.ReadFunction<GetHiddenDelegate>(ref ptr);
		pSetHidden = vtable.ReadFunction<SetHiddenDelegate>(ref ptr);
		pGetAttributes = vtable.ReadFunction<GetAttributesDelegate>(ref ptr);
		pGetEditable = vtable.ReadFunction<GetEditableDelegate>(ref ptr);
		pGetWarnings = vtable.ReadFunction<GetWarningsDelegate>(ref ptr);
		pGetImage = vtable.ReadFunction<GetImageDelegate>(ref ptr);
		pGetAttribute = vtable.ReadFunction<GetAttributeDelegate>(ref ptr);
		pSetAttribute = vtable.ReadFunction<SetAttributeDelegate>(ref ptr);
		pGetOriginalPath = vtable.ReadFunction<GetOriginalPathDelegate>(ref ptr);
		pSetClass = vtable.ReadFunction<SetClassDelegate>(ref ptr);
		// Only when addref is true is the native reference count raised for this wrapper. The
		// getters in this class build their wrappers with false.
		if (addref)
		{
			vtable.pAddRef(pInterface);
		}
	}


	[EditorBrowsable(EditorBrowsableState.Never)]
	internal delegate int GetEngineDelegate([In] IntPtr pInterface, out IntPtr Engine);

	[SecuritySafeCritical]
	public void GetEngine(out Engine Engine)
	{
		Marshal.ThrowExceptionForHR(pGetEngine(pInterface, out IntPtr _Engine));
		// A zero pointer from the native side yields null instead of a wrapper. Otherwise the
		// Engine wrapper is built with addref false, so no extra AddRef is issued for the returned
		// pointer.
		Engine = (_Engine == IntPtr.Zero) ? null : new Engine(_Engine, false);
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal delegate int GetProjectDelegate([In] IntPtr pInterface, out IntPtr Project);

	[SecuritySafeCritical]
	public void GetProject(out DocumentClassifierProject Project)
	{
		Marshal.ThrowExceptionForHR(pGetProject(pInterface, out IntPtr _Project));
		// Same pattern as GetEngine: zero gives null, otherwise a wrapper created with addref
		// false.
		Project = (_Project == IntPtr.Zero) ? null : new DocumentClassifierProject(_Project, false);
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal delegate int GetClassDelegate([In] IntPtr pInterface, out IntPtr Class);

	[SecuritySafeCritical]
	public void GetClass(out DocumentClassifierClass Class)
	{
		Marshal.ThrowExceptionForHR(pGetClass(pInterface, out IntPtr _Class));
		Class = (_Class == IntPtr.Zero) ? null : new DocumentClassifierClass(_Class, false);
	}

	[SecuritySafeCritical]
	public override bool Equals(object obj)
	{
		// Two wrappers count as equal when their native UniqueID values match, even if they are
		// distinct managed objects around different pointers. Reading UniqueID on both sides makes
		// two native calls, and either may throw.
		if (obj is DocumentClassifierDocument d)
		{
			if (d.UniqueID == UniqueID)
			{
				return true;
			}
		}
		return false;
	}

	[SecuritySafeCritical]
	public override int GetHashCode()
	{
		// Uses the same UniqueID as Equals, so documents that compare equal also produce the same
		// hash.
		return (int)UniqueID;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal delegate int GetImageDelegate([In] IntPtr pInterface, out IntPtr Image);

	[SecuritySafeCritical]
	public void GetImage(out Image Image)
	{
		Marshal.ThrowExceptionForHR(pGetImage(pInterface, out IntPtr _Image));
		Image = (_Image == IntPtr.Zero) ? null : new Image(_Image, false);
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal delegate int GetAttributeDelegate([In] IntPtr pInterface, [In][MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeBstrMarshaler))] string Key, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeBstrMarshaler))]out string Value);

	[SecuritySafeCritical]
	public string GetAttribute(string Key)
	{
		// Key goes to native code as a BSTR through the custom marshaler. A failing HRESULT throws
		// before any Value is returned.
		Marshal.ThrowExceptionForHR(pGetAttribute(pInterface, Key, out string Value));
		return Value;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal delegate int SetAttributeDelegate([In] IntPtr pInterface, [In][MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeBstrMarshaler))] string Key, [In][MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeBstrMarshaler))] string Value);

	[SecuritySafeCritical]
	public void SetAttribute(string Key, string Value)
	{
		Marshal.ThrowExceptionForHR(pSetAttribute(pInterface, Key, Value));
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal delegate int GetOriginalPathDelegate([In] IntPtr pInterface, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeBstrMarshaler))]out string Path, out int Page);

	[SecuritySafeCritical]
	public int GetOriginalPath(out string Path)
	{
		// The native call fills both the path and a page number. The path goes back through the
		// out parameter and the page is the return value, so a caller receives the page as the
		// result and the path alongside it.
		Marshal.ThrowExceptionForHR(pGetOriginalPath(pInterface, out Path, out int Page));
		return Page;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal delegate int SetClassDelegate([In] IntPtr pInterface, [In] IntPtr Class);

	[SecuritySafeCritical]
	public void SetClass(DocumentClassifierClass Class)
	{
		// A null class is passed as a zero pointer. Otherwise the class wrapper's own interface
		// pointer is handed over, with no reference count change made here.
		Marshal.ThrowExceptionForHR(pSetClass(pInterface, (Class == null) ? IntPtr.Zero : Class.pInterface));
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal delegate int GetAttributesDelegate([In] IntPtr pInterface, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(DCATTRIBUTEArrayMarshaler))]out DCATTRIBUTE[] Attributes);

	public DCATTRIBUTE[] Attributes
	{
		[SecuritySafeCritical]
		get
		{
			// Every read of this property calls native code again and builds a new array through
			// the DCATTRIBUTE marshaler, so callers that need it repeatedly should keep the
			// result.
			Marshal.ThrowExceptionForHR(pGetAttributes(pInterface, out DCATTRIBUTE[] pp));
			return pp;
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal delegate int GetEditableDelegate([In] IntPtr pInterface, out short Editable);

	public Boolean Editable
	{
		[SecuritySafeCritical]
		get
		{
			Marshal.ThrowExceptionForHR(pGetEditable(pInterface, out Int16 pVal));
			// The native flag uses -1 for true and 0 for false. Any value other than -1 reads as
			// false, so for example 1 gives false here.
			if (pVal != -1)
			{
				return false;
			}
			return true;
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal delegate int GetHiddenDelegate([In] IntPtr pInterface, out short Hidden);

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal delegate int SetHiddenDelegate([In] IntPtr pInterface, [In] short value);

	public Boolean Hidden
	{
		[SecuritySafeCritical]
		get
		{
			// Uses the same -1-means-true rule as Editable.
			Marshal.ThrowExceptionForHR(pGetHidden(pInterface, out Int16 pVal));
			if (pVal != -1)
			{
				return false;
			}
			return true;
		}
		[SecuritySafeCritical]
		set
		{
			// Writes -1 for true and 0 for false, which matches what the getter treats as true and
			// false.
			Marshal.ThrowExceptionForHR(pSetHidden(pInterface, (short)(value ? -1 : 0)));
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal delegate int GetUniqueIDDelegate([In] IntPtr pInterface, out IntPtr UniqueID);

	public IntPtr UniqueID
	{
		[SecuritySafeCritical]
		get
		{
			// Read from native code on every access, including each Equals and GetHashCode call.
			Marshal.ThrowExceptionForHR(pGetUniqueID(pInterface, out IntPtr pptr));
			return pptr;
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal delegate int GetWarningsDelegate([In] IntPtr pInterface, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeSafeArrayMarshaler))]out string[] Warnings);

	public string[] Warnings
	{
		[SecuritySafeCritical]
		get
		{
			// The native safe array of strings is turned into a managed string array by
			// NativeSafeArrayMarshaler, and this happens again on each read.
			Marshal.ThrowExceptionForHR(pGetWarnings(pInterface, out string[] pp));
			return pp;
		}
	}
	#endregion
}
}
