/*
 * Base for wrappers of native objects: pInterface holds the native object pointer, and each
 * subclass supplies its own VTable.
 */
using System;
using System.Runtime.InteropServices;

namespace Galtarix.OmniPageCSDK.IproPlus.OCRServer
{
	public abstract partial class CoClass : IDisposable
	{
		internal IntPtr pInterface = IntPtr.Zero;

		internal abstract VTable VTable { get; }

		protected CoClass() { }
	}
}
