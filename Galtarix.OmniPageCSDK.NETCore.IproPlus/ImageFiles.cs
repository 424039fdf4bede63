/*
 * Wraps a native COM-style collection of image files in a managed class. The constructor reads
 * function pointers from the native interface's vtable, in a fixed order, into delegate fields.
 * Each public method or property then calls its delegate with the stored interface pointer and
 * turns a failing HRESULT into an exception through Marshal.ThrowExceptionForHR. Native pointers
 * that come back are wrapped as ImageFile, Engine or Enumerator objects, or become null when the
 * native side returns a zero pointer.
 */
namespace Galtarix.OmniPageCSDK.IproPlus
{
    using Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers;
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Runtime.InteropServices;
    using System.Security;

    /// <summary>
    /// Implementing IEnumerable lets callers use foreach over the collection through GetEnumerator;
    /// the other members are thin calls into the native interface.
    /// </summary>
    public class ImageFiles : CoClass, IEnumerable
    {
        /// <summary>
        /// Holds the native vtable that the constructor reads from; the VTable override hands it to
        /// the CoClass base, and the constructor uses its pAddRef.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal VTable vtable = new VTable();
        /// <summary>
        /// Each delegate field is null until the constructor fills it and never changes afterwards;
        /// every call passes pInterface as its first argument.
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
        internal CreateImageFromBitmapDelegate pCreateImageFromBitmap;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal CreateImageFromPageDelegate pCreateImageFromPage;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetMaxPixDelegate pSetMaxPix;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetMaxPixDelegate pGetMaxPix;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetMaxInchDelegate pSetMaxInch;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetMaxInchDelegate pGetMaxInch;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetMinPixDelegate pSetMinPix;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetMinPixDelegate pGetMinPix;

        /// <summary>
        /// Exposes this instance's own vtable so code in CoClass can reach the native table without
        /// knowing the concrete wrapper type.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal override VTable VTable
        {
            get
            {
                return this.vtable;
            }
        }

        /// <summary>
        /// Pass addref as true when the caller keeps its own reference to ptrinterface. The methods
        /// below pass false for pointers they get back as out values, which under COM rules already
        /// carry a reference for the receiver.
        /// </summary>
        [SecuritySafeCritical]
        internal ImageFiles(IntPtr ptrinterface, bool addref)
        {
            this.pInterface = ptrinterface;
            // lpVtbl is the read position that each ReadFunction call advances by ref. The lines
            // below must therefore follow the native slot order: swapping two of them binds a
            // delegate to the wrong native function, and the mismatch shows up only at call time.
            IntPtr lpVtbl = this.vtable.Initialize(this.pInterface, false);
            this.pGet_NewEnum = this.vtable.ReadFunction<Get_NewEnumDelegate>(ref lpVtbl);
            this.pGetItem = this.vtable.ReadFunction<GetItemDelegate>(ref lpVtbl);
            this.pGetCount = this.vtable.ReadFunction<GetCountDelegate>(ref lpVtbl);
            this.pGetEngine = this.vtable.ReadFunction<GetEngineDelegate>(ref lpVtbl);
            this.pAdd = this.vtable.ReadFunction<AddDelegate>(ref lpVtbl);
            this.pRemove = this.vtable.ReadFunction<RemoveDelegate>(ref lpVtbl);
            this.pRemoveAll = this.vtable.ReadFunction<RemoveAllDelegate>(ref lpVtbl);
            this.pCreateImageFromBitmap = this.vtable.ReadFunction<CreateImageFromBitmapDelegate>(ref lpVtbl);
            this.pCreateImageFromPage = this.vtable.ReadFunction<CreateImageFromPageDelegate>(ref lpVtbl);
            this.pSetMaxPix = this.vtable.ReadFunction<SetMaxPixDelegate>(ref lpVtbl);
            this.pGetMaxPix = this.vtable.ReadFunction<GetMaxPixDelegate>(ref lpVtbl);
            this.pSetMaxInch = this.vtable.ReadFunction<SetMaxInchDelegate>(ref lpVtbl);
            this.pGetMaxInch = this.vtable.ReadFunction<GetMaxInchDelegate>(ref lpVtbl);
            this.pSetMinPix = this.vtable.ReadFunction<SetMinPixDelegate>(ref lpVtbl);
            this.pGetMinPix = this.vtable.ReadFunction<GetMinPixDelegate>(ref lpVtbl);
            // AddRef runs only after every slot has been read, so it is called at most once per
            // wrapper and only when the caller asked for it.
            if (addref)
            {
                this.vtable.pAddRef(this.pInterface);
            }
        }

        /// <summary>
        /// Returns null rather than an empty enumerator when the native side yields a zero pointer.
        /// A foreach over this collection would then throw NullReferenceException on its first
        /// MoveNext.
        /// </summary>
        [SecuritySafeCritical]
        public IEnumerator GetEnumerator()
        {
            IntPtr ptr;
            // A failing HRESULT throws here, before ptr is inspected, so no wrapper is built from
            // an undefined pointer.
            Marshal.ThrowExceptionForHR(this.pGet_NewEnum(this.pInterface, out ptr));
            if (ptr != IntPtr.Zero)
            {
                return new Enumerator<ImageFile>(ptr);
            }
            return null;
        }

        /// <summary>
        /// Index is passed through unchecked. Range checking, if any, is left to the native call,
        /// whose failing HRESULT throws before ImageFile is assigned.
        /// </summary>
        [SecuritySafeCritical]
        public void GetItem(int Index, out ImageFile ImageFile)
        {
            IntPtr ptr;
            Marshal.ThrowExceptionForHR(this.pGetItem(this.pInterface, Index, out ptr));
            ImageFile = (ptr == IntPtr.Zero) ? null : new ImageFile(ptr, false);
        }

        /// <summary>
        /// Wraps whatever engine pointer the native collection reports; a zero pointer yields a
        /// null Engine rather than an exception.
        /// </summary>
        [SecuritySafeCritical]
        public void GetEngine(out Engine Engine)
        {
            IntPtr ptr;
            Marshal.ThrowExceptionForHR(this.pGetEngine(this.pInterface, out ptr));
            Engine = (ptr == IntPtr.Zero) ? null : new Engine(ptr, false);
        }

        /// <summary>
        /// NativeBstrMarshaler converts FileName to the BSTR the native Add expects. The returned
        /// pointer becomes a new ImageFile wrapper, or null for a zero pointer.
        /// </summary>
        [SecuritySafeCritical]
        public void Add(string FileName, out ImageFile ImageFile)
        {
            IntPtr ptr;
            Marshal.ThrowExceptionForHR(this.pAdd(this.pInterface, FileName, out ptr));
            ImageFile = (ptr == IntPtr.Zero) ? null : new ImageFile(ptr, false);
        }

        /// <summary>
        /// Item may be any object; ToVariant converts it to the Variant the native Remove takes.
        /// Clear is called on that Variant only once the native call has returned success.
        /// </summary>
        [SecuritySafeCritical]
        public void Remove(object Item)
        {
            Variant item = ToVariant(Item);
            Marshal.ThrowExceptionForHR(this.pRemove(this.pInterface, item));
            item.Clear();
        }

        [SecuritySafeCritical]
        public void RemoveAll()
        {
            Marshal.ThrowExceptionForHR(this.pRemoveAll(this.pInterface));
        }

        /// <summary>
        /// A null Bitmap is sent as a zero pointer, and the native side decides whether that is
        /// accepted. Otherwise the bitmap wrapper's own interface pointer is passed unchanged.
        /// </summary>
        [SecuritySafeCritical]
        public void CreateImageFromBitmap(string FileName, IMF_FORMAT Format, MemoryBitmap Bitmap, out ImageFile NewImage)
        {
            IntPtr ptr;
            Marshal.ThrowExceptionForHR(this.pCreateImageFromBitmap(this.pInterface, FileName, Format, (Bitmap == null) ? IntPtr.Zero : Bitmap.pInterface, out ptr));
            NewImage = (ptr == IntPtr.Zero) ? null : new ImageFile(ptr, false);
        }

        /// <summary>
        /// Page is optional with a default of 0, so callers that skip it, for example by naming the
        /// other arguments, get 0. A null Image is sent as a zero pointer, as in
        /// CreateImageFromBitmap.
        /// </summary>
        [SecuritySafeCritical]
        public void CreateImageFromPage(string FileName, IMF_FORMAT Format, ImageFile Image, [Optional, DefaultParameterValue(0)] int Page, out ImageFile NewImage)
        {
            IntPtr ptr;
            Marshal.ThrowExceptionForHR(this.pCreateImageFromPage(this.pInterface, FileName, Format, (Image == null) ? IntPtr.Zero : Image.pInterface, Page, out ptr));
            NewImage = (ptr == IntPtr.Zero) ? null : new ImageFile(ptr, false);
        }

        /// <summary>
        /// Count is not cached: each read queries the native collection, so it reflects Add, Remove
        /// and RemoveAll calls at once.
        /// </summary>
        public int Count
        {
            [SecuritySafeCritical]
            get
            {
                int count;
                Marshal.ThrowExceptionForHR(this.pGetCount(this.pInterface, out count));
                return count;
            }
        }

        /// <summary>
        /// Both accessors go straight to the native interface with an IPROSIZE passed by value.
        /// Nothing is stored on the managed side, so a value set here is visible on the next get
        /// only as the native side keeps it.
        /// </summary>
        public IPROSIZE MaxInch
        {
            [SecuritySafeCritical]
            get
            {
                IPROSIZE sizeInInch;
                Marshal.ThrowExceptionForHR(this.pGetMaxInch(this.pInterface, out sizeInInch));
                return sizeInInch;
            }
            [SecuritySafeCritical]
            set
            {
                Marshal.ThrowExceptionForHR(this.pSetMaxInch(this.pInterface, value));
            }
        }

        /// <summary>
        /// Same pattern as MaxInch, but through the pixel-size slots. No validation happens here,
        /// and a rejected value surfaces as an exception from the setter.
        /// </summary>
        public IPROSIZE MaxPix
        {
            [SecuritySafeCritical]
            get
            {
                IPROSIZE sizeInPixel;
                Marshal.ThrowExceptionForHR(this.pGetMaxPix(this.pInterface, out sizeInPixel));
                return sizeInPixel;
            }
            [SecuritySafeCritical]
            set
            {
                Marshal.ThrowExceptionForHR(this.pSetMaxPix(this.pInterface, value));
            }
        }

        /// <summary>
        /// Reads and writes the minimum pixel size through its own native slots, with the same
        /// pass-through and exception behaviour as MaxPix.
        /// </summary>
        public IPROSIZE MinPix
        {
            [SecuritySafeCritical]
            get
            {
                IPROSIZE sizeInPixel;
                Marshal.ThrowExceptionForHR(this.pGetMinPix(this.pInterface, out sizeInPixel));
                return sizeInPixel;
            }
            [SecuritySafeCritical]
            set
            {
                Marshal.ThrowExceptionForHR(this.pSetMinPix(this.pInterface, value));
            }
        }

        /// <summary>
        /// Each delegate below matches one native slot. It returns the raw HRESULT as an int and
        /// receives the interface pointer first; string parameters go through NativeBstrMarshaler.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int AddDelegate([In] IntPtr pInterface, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef=typeof(NativeBstrMarshaler))] string FileName, out IntPtr ImageFile);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int CreateImageFromBitmapDelegate([In] IntPtr pInterface, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef=typeof(NativeBstrMarshaler))] string FileName, [In] IMF_FORMAT Format, [In] IntPtr Bitmap, out IntPtr NewImage);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int CreateImageFromPageDelegate([In] IntPtr pInterface, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef=typeof(NativeBstrMarshaler))] string FileName, [In] IMF_FORMAT Format, [In] IntPtr Image, [In] int Page, out IntPtr NewImage);

        /// <summary>
        /// The count comes back through an out int, so the getter above makes a single native call
        /// per read.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetCountDelegate([In] IntPtr pInterface, out int Count);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetEngineDelegate([In] IntPtr pInterface, out IntPtr Engine);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetItemDelegate([In] IntPtr pInterface, [In] int Index, out IntPtr ImageFile);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetMaxInchDelegate([In] IntPtr pInterface, out IPROSIZE SizeInInch);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetMaxPixDelegate([In] IntPtr pInterface, out IPROSIZE SizeInPixel);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetMinPixDelegate([In] IntPtr pInterface, out IPROSIZE SizeInPixel);

        /// <summary>
        /// Yields the native enumerator pointer that GetEnumerator wraps in
        /// Enumerator&lt;ImageFile&gt;.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int Get_NewEnumDelegate([In] IntPtr pInterface, out IntPtr pEnum);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int RemoveAllDelegate([In] IntPtr pInterface);

        /// <summary>
        /// The Variant is passed by value and marked In, so the native Remove only reads it;
        /// freeing its contents is left to the Clear call in Remove.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int RemoveDelegate([In] IntPtr pInterface, [In] Variant Item);

        /// <summary>
        /// The setter delegates take IPROSIZE by value as their only argument after the interface
        /// pointer, matching the value keyword of the property setters.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetMaxInchDelegate([In] IntPtr pInterface, [In] IPROSIZE value);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetMaxPixDelegate([In] IntPtr pInterface, [In] IPROSIZE value);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetMinPixDelegate([In] IntPtr pInterface, [In] IPROSIZE value);
    }
}
