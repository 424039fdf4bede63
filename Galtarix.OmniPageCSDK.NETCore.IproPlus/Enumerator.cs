/*
 * Adapts a COM IEnumVARIANT pointer to IEnumerator. The constructor reads Next and Reset from the
 * object's vtable, MoveNext fetches one variant per call and wraps its interface pointer in a T
 * through a cached non-public constructor, and Dispose or the finalizer releases the pointer once.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.InteropServices;
using Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers;

namespace Galtarix.OmniPageCSDK.IproPlus
{
	// walks the IEnumVARIANT that a _NewEnum slot returns; each item is an interface variant wrapped as T
	internal class Enumerator<T> : IEnumerator, IDisposable where T : CoClass
	{
		/// <summary>
		/// Looked up once per closed type T. T must declare an instance constructor taking (IntPtr,
		/// bool), otherwise this field is null and the Invoke in MoveNext throws.
		/// </summary>
		private static ConstructorInfo constructor = typeof(T).GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic,
			null, new Type[] { typeof(IntPtr), typeof(bool) }, null);

		private IntPtr pEnum;
		private VTable vtable = new VTable();
		private Enumerators.NextDelegate pNext;
		private Enumerators.ResetDelegate pReset;
		private object current;

		internal Enumerator(IntPtr ptrenum)
		{
			pEnum = ptrenum;
			IntPtr ptr = vtable.Initialize(pEnum, false);
			pNext = vtable.ReadFunction<Enumerators.NextDelegate>(ref ptr);
			// Steps over the Skip slot, which lies between Next and Reset in the IEnumVARIANT
			// vtable.
			ptr += VTable.PtrSize;
			pReset = vtable.ReadFunction<Enumerators.ResetDelegate>(ref ptr);
		}

		public object Current => current;

		public bool MoveNext()
		{
			Variant item;
			uint fetched;
			// Asks for exactly one element per call, so fetched is either 0 or 1.
			Marshal.ThrowExceptionForHR(pNext(pEnum, 1, out item, out fetched));
			if (fetched == 0)
			{
				current = null;
				return false;
			}
			// A null interface pointer still counts as a fetched item, so MoveNext returns true
			// while Current is null.
			current = item.p == IntPtr.Zero ? null : constructor.Invoke(new object[] { item.p, false });
			return true;
		}

		public void Reset()
		{
			Marshal.ThrowExceptionForHR(pReset(pEnum));
			current = null;
		}

		public void Dispose()
		{
			if (pEnum != IntPtr.Zero)
				vtable.pRelease(pEnum);
			// Zeroing the pointer keeps a second Dispose, or a later finalizer run, from releasing
			// the enumerator again.
			pEnum = IntPtr.Zero;
			GC.SuppressFinalize(this);
		}

		~Enumerator()
		{
			if (pEnum != IntPtr.Zero)
				vtable.pRelease(pEnum);
		}
	}

	internal static class Enumerators
	{
		// IEnumVARIANT slots; outside Enumerator<T> because a delegate nested in a generic type can't be marshaled
		internal delegate int NextDelegate([In] IntPtr ptr, [In] uint celt, out Variant rgVar, out uint pCeltFetched);

		internal delegate int ResetDelegate([In] IntPtr ptr);

		internal class MicrosoftTypeCoClassEnumerator<T, U> : Enumerator<U> where U : CoClass, T
		{
			internal MicrosoftTypeCoClassEnumerator(IntPtr ptrenum) : base(ptrenum) { }
		}
	}
}
