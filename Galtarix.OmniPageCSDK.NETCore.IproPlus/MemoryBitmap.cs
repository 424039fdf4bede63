/*
 * Wraps a native COM-style interface pointer for an in-memory bitmap and exposes its name, engine,
 * bitmap data, palette flag and unique ID to managed code. The constructor reads seven function
 * pointers from the interface's vtable into delegates. Every public member then calls one of those
 * delegates with the stored pInterface and turns a failing HRESULT into an exception. Bitmap and
 * palette data cross the boundary as Variant values that are converted and then cleared. Equality
 * and hashing both rest on the native UniqueID.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers;

namespace Galtarix.OmniPageCSDK.IproPlus
{
    public class MemoryBitmap : CoClass
    {
        /// <summary>
        /// Each delegate signature mirrors a native method: the interface pointer comes first, the
        /// return value is an HRESULT, and results come back through out parameters.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetBitmapDelegate([In] IntPtr pInterface, out Variant Bitmap, out IntPtr ImgInfo, out Variant Palette);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetEngineDelegate([In] IntPtr pInterface, out IntPtr Engine);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetNameDelegate([In] IntPtr pInterface, [Out, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeBstrMarshaler))] out String Name);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetPalettedDelegate([In] IntPtr pInterface, out Int16 Paletted);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetUniqueIDDelegate([In] IntPtr pInterface, out Int32 UniqueID);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int PutBitmapDelegate([In] IntPtr pInterface, [In] IntPtr ImgInfo, [In] Variant Bitmap, [In] Variant Palette);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetNameDelegate([In] IntPtr pInterface, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeBstrMarshaler))] String value);
        /// <summary>
        /// These delegates are bound in the constructor, which sets every one of them before any
        /// public member can run.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetNameDelegate pSetName;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetNameDelegate pGetName;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetEngineDelegate pGetEngine;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetBitmapDelegate pGetBitmap;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal PutBitmapDelegate pPutBitmap;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetPalettedDelegate pGetPaletted;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetUniqueIDDelegate pGetUniqueID;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal override VTable VTable => this.vtable;

        /// <summary>
        /// This is the vtable reader owned by this wrapper, and the VTable override above hands it
        /// to the base class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal VTable vtable = new VTable();

        [System.Security.SecuritySafeCritical]
        internal MemoryBitmap(IntPtr ptrinterface, bool addref)
        {
            pInterface = ptrinterface;
            // Initialize returns a cursor that the following reads consume. Each ReadFunction call
            // takes that cursor by ref, so the reads run in sequence and their order decides which
            // native slot each delegate binds to. Reordering these seven lines would bind
            // delegates to the wrong native functions.
            IntPtr vtable = this.vtable.Initialize(pInterface, false);
            pSetName = this.vtable.ReadFunction<SetNameDelegate>(ref vtable);
            pGetName = this.vtable.ReadFunction<GetNameDelegate>(ref vtable);
            pGetEngine = this.vtable.ReadFunction<GetEngineDelegate>(ref vtable);
            pGetBitmap = this.vtable.ReadFunction<GetBitmapDelegate>(ref vtable);
            pPutBitmap = this.vtable.ReadFunction<PutBitmapDelegate>(ref vtable);
            pGetPaletted = this.vtable.ReadFunction<GetPalettedDelegate>(ref vtable);
            pGetUniqueID = this.vtable.ReadFunction<GetUniqueIDDelegate>(ref vtable);
            // When addref is true the wrapper takes its own reference on the interface; callers
            // pass false when they already hold a reference for it.
            if (addref)
                this.vtable.pAddRef(pInterface);
        }

        [System.Security.SecuritySafeCritical]
        public void GetEngine(out Engine Engine)
        {
            IntPtr pEngine;
            // A failing HRESULT throws before Engine is assigned, and a zero pointer yields a null
            // Engine. An out interface pointer already carries a reference under COM rules, so the
            // wrapper is built with addref false.
            Marshal.ThrowExceptionForHR(pGetEngine(pInterface, out pEngine));
            Engine = (pEngine == IntPtr.Zero) ? null : new Engine(pEngine,false);
        }
        [System.Security.SecuritySafeCritical]
        public void GetBitmap(out Object Bitmap, out ImageInfo ImgInfo, out Object Palette)
        {
            Variant Bitmap_native;
            IntPtr pImgInfo;
            Variant Palette_native;
            // Bitmap and Palette arrive as native Variants. Each one is converted with ToObject
            // first and only then cleared, so the managed value is taken before Clear runs on it.
            Marshal.ThrowExceptionForHR(pGetBitmap(pInterface, out Bitmap_native, out pImgInfo, out Palette_native));
            Bitmap = Bitmap_native.ToObject();
            Bitmap_native.Clear();
            ImgInfo = (pImgInfo == IntPtr.Zero) ? null : new ImageInfo(pImgInfo,false);
            Palette = Palette_native.ToObject();
            Palette_native.Clear();
        }
        [System.Security.SecuritySafeCritical]
        public void PutBitmap(ImageInfo ImgInfo, Object Bitmap, [Optional] Object Palette)
        {
            Variant Bitmap_native = Variant.ToVariant(Bitmap);
            Variant Palette_native = Variant.ToVariant(Palette);
            // A null ImgInfo is sent as a zero pointer. Palette is optional but still goes through
            // Variant.ToVariant, and both Variants are cleared after the call.
            Marshal.ThrowExceptionForHR(pPutBitmap(pInterface, (ImgInfo == null) ? IntPtr.Zero : ImgInfo.pInterface, Bitmap_native, Palette_native));
            Bitmap_native.Clear();
            Palette_native.Clear();
        }
        [System.Security.SecuritySafeCritical]
        public override bool Equals(Object obj)
        {
            // Two wrappers are equal when both are MemoryBitmap and their native UniqueID values
            // match, even if they hold different interface pointers. Null or another type returns
            // false with no native call. Otherwise two native reads happen, and a failing HRESULT
            // surfaces here as an exception.
            var bitmap = obj as MemoryBitmap;
            if (bitmap == null || bitmap.UniqueID != this.UniqueID)
                return false;
            return true;
        }
        [System.Security.SecuritySafeCritical]
        public override int GetHashCode()
        {
            // This uses the same UniqueID as Equals, so equal wrappers hash alike, and the value
            // is fetched natively on every call.
            return this.UniqueID;
        }
        public String Name
        {
            [System.Security.SecuritySafeCritical]
            get
            {
                String Name_native;
                // NativeBstrMarshaler converts the native string into the returned value, and the
                // setter passes value through the same marshaler.
                Marshal.ThrowExceptionForHR(pGetName(pInterface, out Name_native));
                return Name_native;
            }
            [System.Security.SecuritySafeCritical]
            set
            {
                Marshal.ThrowExceptionForHR(pSetName(pInterface, value));
            }
        }
        public Boolean Paletted
        {
            [System.Security.SecuritySafeCritical]
            get
            {
                Int16 pPaletted_native;
                Marshal.ThrowExceptionForHR(pGetPaletted(pInterface, out pPaletted_native));
                // The native flag follows the VARIANT_BOOL convention, where only -1 maps to true;
                // 0 maps to false, and so does any other value such as 1.
                return (pPaletted_native != -1) ? false : true;
            }
        }
        public Int32 UniqueID
        {
            [System.Security.SecuritySafeCritical]
            get
            {
                Int32 UniqueID_native;
                // The ID is read from the native object on each access, and both Equals and
                // GetHashCode depend on it.
                Marshal.ThrowExceptionForHR(pGetUniqueID(pInterface, out UniqueID_native));
                return UniqueID_native;
            }
        }
    }
}
