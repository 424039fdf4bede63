/*
 * Wraps a native collection of in-memory bitmaps so managed code can count, index, enumerate, add
 * and remove entries. As in MemoryBitmap, the constructor binds seven vtable slots to delegates in
 * a fixed order. Each public member forwards to one delegate with pInterface and throws on a
 * failing HRESULT. Returned interface pointers become MemoryBitmap, Engine or enumerator wrappers,
 * or null when the pointer is zero. Add and Remove pass their arguments as Variants that are
 * cleared once the native call returns.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers;

namespace Galtarix.OmniPageCSDK.IproPlus
{
    using System.Collections;

    /// <summary>
    /// The class implements only the non-generic IEnumerable, so foreach receives its items typed
    /// as object.
    /// </summary>
    public class MemoryBitmaps : CoClass, IEnumerable
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int AddDelegate([In] IntPtr pInterface, [In] IntPtr ImgInfo, [In] Variant Bitmap, [In] Variant Palette, out IntPtr MemoryBitmap);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetCountDelegate([In] IntPtr pInterface, out Int32 Count);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetEngineDelegate([In] IntPtr pInterface, out IntPtr Engine);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetItemDelegate([In] IntPtr pInterface, [In] Int32 Index, out IntPtr MemoryBitmap);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int Get_NewEnumDelegate([In] IntPtr pInterface, out IntPtr pEnum);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int RemoveAllDelegate([In] IntPtr pInterface);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int RemoveDelegate([In] IntPtr pInterface, [In] Variant Item);
        /// <summary>
        /// These delegates are bound in the constructor, one per native method used below.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Get_NewEnumDelegate pGet_NewEnum;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetItemDelegate pGetItem;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetCountDelegate pGetCount;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetEngineDelegate pGetEngine;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal AddDelegate pAdd;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal RemoveDelegate pRemove;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal RemoveAllDelegate pRemoveAll;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal override VTable VTable => this.vtable;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal VTable vtable = new VTable();

        [System.Security.SecuritySafeCritical]
        internal MemoryBitmaps(IntPtr ptrinterface, bool addref)
        {
            pInterface = ptrinterface;
            // The reads run in sequence through the by-ref cursor, so this order fixes the slot
            // binding: enumerator, item, count, engine, add, remove, then remove-all.
            IntPtr vtable = this.vtable.Initialize(pInterface, false);
            pGet_NewEnum = this.vtable.ReadFunction<Get_NewEnumDelegate>(ref vtable);
            pGetItem = this.vtable.ReadFunction<GetItemDelegate>(ref vtable);
            pGetCount = this.vtable.ReadFunction<GetCountDelegate>(ref vtable);
            pGetEngine = this.vtable.ReadFunction<GetEngineDelegate>(ref vtable);
            pAdd = this.vtable.ReadFunction<AddDelegate>(ref vtable);
            pRemove = this.vtable.ReadFunction<RemoveDelegate>(ref vtable);
            pRemoveAll = this.vtable.ReadFunction<RemoveAllDelegate>(ref vtable);
            // An addref of true takes an extra native reference; the wrappers this class creates
            // from out pointers pass false.
            if (addref)
                this.vtable.pAddRef(pInterface);
        }

        [System.Security.SecuritySafeCritical]
        public IEnumerator GetEnumerator()
        {
            IntPtr pEnum;
            Marshal.ThrowExceptionForHR(pGet_NewEnum(pInterface, out pEnum));
            // A zero enumerator pointer returns null rather than an empty enumerator. Otherwise
            // the pointer is handed to Enumerator<MemoryBitmap>.
            return (pEnum == IntPtr.Zero) ? null : new Enumerator<MemoryBitmap>(pEnum);
        }
        [System.Security.SecuritySafeCritical]
        public void GetItem(Int32 Index, out MemoryBitmap MemoryBitmap)
        {
            IntPtr pMemoryBitmap;
            // Index goes to the native collection unchanged, and any range check happens there. A
            // failing HRESULT throws before MemoryBitmap is set.
            Marshal.ThrowExceptionForHR(pGetItem(pInterface, Index, out pMemoryBitmap));
            MemoryBitmap = (pMemoryBitmap == IntPtr.Zero) ? null : new MemoryBitmap(pMemoryBitmap,false);
        }
        [System.Security.SecuritySafeCritical]
        public void GetEngine(out Engine Engine)
        {
            IntPtr pEngine;
            Marshal.ThrowExceptionForHR(pGetEngine(pInterface, out pEngine));
            Engine = (pEngine == IntPtr.Zero) ? null : new Engine(pEngine,false);
        }
        [System.Security.SecuritySafeCritical]
        public void Add(ImageInfo ImgInfo, Object Bitmap, [Optional] Object Palette, out MemoryBitmap MemoryBitmap)
        {
            Variant Bitmap_native = Variant.ToVariant(Bitmap);
            Variant Palette_native = Variant.ToVariant(Palette);
            IntPtr pMemoryBitmap;
            // Argument handling matches MemoryBitmap.PutBitmap, and the call also returns the new
            // entry. Both Variants are cleared after the call returns and before the result is
            // wrapped with addref false, since an out interface pointer already carries a
            // reference.
            Marshal.ThrowExceptionForHR(pAdd(pInterface, (ImgInfo == null) ? IntPtr.Zero : ImgInfo.pInterface, Bitmap_native, Palette_native, out pMemoryBitmap));
            Bitmap_native.Clear();
            Palette_native.Clear();
            MemoryBitmap = (pMemoryBitmap == IntPtr.Zero) ? null : new MemoryBitmap(pMemoryBitmap,false);
        }
        [System.Security.SecuritySafeCritical]
        public void Remove(Object Item)
        {
            // Item is converted with CoClass.ToVariant, unlike Add, which uses Variant.ToVariant,
            // and its Variant is cleared after the native call.
            Variant Item_native = CoClass.ToVariant(Item);
            Marshal.ThrowExceptionForHR(pRemove(pInterface, Item_native));
            Item_native.Clear();
        }
        [System.Security.SecuritySafeCritical]
        public void RemoveAll()
        {
            // The call goes straight to the native collection; MemoryBitmap wrappers already
            // handed out are not touched on the managed side.
            Marshal.ThrowExceptionForHR(pRemoveAll(pInterface));
        }
        public Int32 Count
        {
            [System.Security.SecuritySafeCritical]
            get
            {
                Int32 Count_native;
                // The count is queried from the native collection on every access, so it reflects
                // earlier Add, Remove and RemoveAll calls.
                Marshal.ThrowExceptionForHR(pGetCount(pInterface, out Count_native));
                return Count_native;
            }
        }
    }
}
