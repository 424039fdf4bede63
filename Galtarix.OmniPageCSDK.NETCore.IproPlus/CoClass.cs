/*
 * Base for wrappers that hold one native interface pointer and release it once, on Dispose or
 * finalization.
 */
using System;
using System.Runtime.InteropServices;
using Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers;

namespace Galtarix.OmniPageCSDK.IproPlus
{
	public abstract class CoClass : IDisposable
	{
		internal IntPtr pInterface = IntPtr.Zero;

		internal abstract VTable VTable { get; }

		protected CoClass() { }

		public virtual void Dispose()
		{
			Release();
			GC.SuppressFinalize(this);
		}

		~CoClass()
		{
			Release();
		}

		private void Release()
		{
			// pInterface is zeroed before Release runs, so a repeated call finds zero and does
			// nothing. The null checks also cover an object whose VTable was never filled.
			IntPtr ptr = pInterface;
			pInterface = IntPtr.Zero;
			if (ptr != IntPtr.Zero && VTable != null && VTable.pRelease != null)
				VTable.pRelease(ptr);
		}

		internal static Variant ToVariant(object value)
		{
			CoClass coclass = value as CoClass;
			if (coclass == null)
				return Variant.ToVariant(value);

			Variant variant = new Variant();
			variant.vt = (ushort)VARENUM.VT_UNKNOWN;
			variant.p = coclass.pInterface;
			// AddRef gives the variant a reference of its own, apart from the one this wrapper
			// releases.
			if (variant.p != IntPtr.Zero)
				coclass.VTable.pAddRef(variant.p);
			return variant;
		}
	}
}
