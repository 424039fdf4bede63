/*
 * Wraps a native COM-style image file interface pointer in a managed class whose methods and
 * properties each call one native function and turn a failing HRESULT into an exception through
 * Marshal.ThrowExceptionForHR. The constructor walks the interface's vtable in slot order, binding
 * every entry to a typed delegate field. Every public member then calls its delegate with
 * pInterface as the first argument. Interface pointers returned by native calls are wrapped in
 * ImageInfo, Engine, MemoryBitmap or RemovedLines without an extra AddRef. Equality and hashing
 * both rest on the UniqueID that the native object reports.
 */
namespace Galtarix.OmniPageCSDK.IproPlus
{
    using Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers;
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Security;

    /// <summary>
    /// Managed wrapper for one native image file object; pInterface holds the raw interface pointer
    /// that every delegate call receives first.
    /// </summary>
    public class ImageFile : CoClass
    {
        /// <summary>
        /// Each of these delegate fields is bound once in the constructor to one native vtable slot
        /// and is not reassigned afterwards, so a call through a field goes straight to the
        /// matching native function.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetFileNameDelegate pGetFileName;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetNameDelegate pSetName;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetNameDelegate pGetName;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetAlwaysOpenDelegate pGetAlwaysOpen;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetAlwaysOpenDelegate pSetAlwaysOpen;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetPageCountDelegate pGetPageCount;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FormatDelegate pFormat;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal InfoDelegate pInfo;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal PalettedDelegate pPaletted;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetPaletteDelegate pGetPalette;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetPaletteDelegate pSetPalette;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetEngineDelegate pGetEngine;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SaveAsDelegate pSaveAs;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SaveAreaDelegate pSaveArea;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal CreateMemoryBitmapDelegate pCreateMemoryBitmap;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal CreateMemoryBitmapAreaDelegate pCreateMemoryBitmapArea;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal CreatePageDelegate pCreatePage;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal CreatePageFromBitmapDelegate pCreatePageFromBitmap;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal UpdatePageFromBitmapDelegate pUpdatePageFromBitmap;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal AppendPageDelegate pAppendPage;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal InsertPageDelegate pInsertPage;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal UpdatePageDelegate pUpdatePage;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal DeletePageDelegate pDeletePage;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal PackDelegate pPack;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal IsBlankDelegate pIsBlank;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal ClearDelegate pClear;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal InvertDelegate pInvert;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal RotateDelegate pRotate;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal TransformDelegate pTransform;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal TransformPaletteDelegate pTransformPalette;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal TransformByPointsDelegate pTransformByPoints;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal TransformByMatrixDelegate pTransformByMatrix;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Convert2BWDelegate pConvert2BW;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal DetectSkewDelegate pDetectSkew;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal DeskewDelegate pDeskew;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Deskew3DDelegate pDeskew3D;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal DespeckleDelegate pDespeckle;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal RemoveLinesDelegate pRemoveLines;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GetUniqueIDDelegate pGetUniqueID;

        /// <summary>
        /// Gives the CoClass base access to this instance's vtable; the base uses it for shared
        /// entries such as pAddRef, which the constructor calls.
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

        /// <summary>
        /// Created by the field initializer, so it already exists when the constructor calls
        /// Initialize and ReadFunction on it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal VTable vtable = new VTable();

        /// <summary>
        /// When addref is true the wrapper takes its own reference on the native object. Wrappers
        /// built here from out pointers pass false, because by COM convention a returned interface
        /// pointer already carries a reference for the caller.
        /// </summary>
        [SecuritySafeCritical]
        internal ImageFile(IntPtr ptrinterface, bool addref)
        { 
            this.pInterface = ptrinterface;
            // Initialize returns a cursor to the first vtable entry this class reads; each
            // ReadFunction call below reads the function pointer at the cursor and advances it by
            // ref.
            IntPtr ptr = vtable.Initialize(pInterface, false);
            // These reads must follow the native vtable layout exactly. Inserting, dropping or
            // reordering one line shifts every later delegate onto the wrong native function,
            // whose argument list would then not match.
            pGetFileName = vtable.ReadFunction<GetFileNameDelegate>(ref ptr);
            pSetName = vtable.ReadFunction<SetNameDelegate>(ref ptr);
            pGetName = vtable.ReadFunction<GetNameDelegate>(ref ptr);
            pGetAlwaysOpen = vtable.ReadFunction<GetAlwaysOpenDelegate>(ref ptr);
            pSetAlwaysOpen = vtable.ReadFunction<SetAlwaysOpenDelegate>(ref ptr);
            pGetPageCount = vtable.ReadFunction<GetPageCountDelegate>(ref ptr);
            pFormat = vtable.ReadFunction<FormatDelegate>(ref ptr);
            pInfo = vtable.ReadFunction<InfoDelegate>(ref ptr);
            pPaletted = vtable.ReadFunction<PalettedDelegate>(ref ptr);
            pGetPalette = vtable.ReadFunction<GetPaletteDelegate>(ref ptr);
            pSetPalette = vtable.ReadFunction<SetPaletteDelegate>(ref ptr);
            pGetEngine = vtable.ReadFunction<GetEngineDelegate>(ref ptr);
            pSaveAs = vtable.ReadFunction<SaveAsDelegate>(ref ptr);
            pSaveArea = vtable.ReadFunction<SaveAreaDelegate>(ref ptr);
            pCreateMemoryBitmap = vtable.ReadFunction<CreateMemoryBitmapDelegate>(ref ptr);
            pCreateMemoryBitmapArea = vtable.ReadFunction<CreateMemoryBitmapAreaDelegate>(ref ptr);
            pCreatePage = vtable.ReadFunction<CreatePageDelegate>(ref ptr);
            pCreatePageFromBitmap = vtable.ReadFunction<CreatePageFromBitmapDelegate>(ref ptr);
            pUpdatePageFromBitmap = vtable.ReadFunction<UpdatePageFromBitmapDelegate>(ref ptr);
            pAppendPage = vtable.ReadFunction<AppendPageDelegate>(ref ptr);
            pInsertPage = vtable.ReadFunction<InsertPageDelegate>(ref ptr);
            pUpdatePage = vtable.ReadFunction<UpdatePageDelegate>(ref ptr);
            pDeletePage = vtable.ReadFunction<DeletePageDelegate>(ref ptr);
            pPack = vtable.ReadFunction<PackDelegate>(ref ptr);
            pIsBlank = vtable.ReadFunction<IsBlankDelegate>(ref ptr);
            pClear = vtable.ReadFunction<ClearDelegate>(ref ptr);
            pInvert = vtable.ReadFunction<InvertDelegate>(ref ptr);
            pRotate = vtable.ReadFunction<RotateDelegate>(ref ptr);
            pTransform = vtable.ReadFunction<TransformDelegate>(ref ptr);
            pTransformPalette = vtable.ReadFunction<TransformPaletteDelegate>(ref ptr);
            pTransformByPoints = vtable.ReadFunction<TransformByPointsDelegate>(ref ptr);
            pTransformByMatrix = vtable.ReadFunction<TransformByMatrixDelegate>(ref ptr);
            pConvert2BW = vtable.ReadFunction<Convert2BWDelegate>(ref ptr);
            pDetectSkew = vtable.ReadFunction<DetectSkewDelegate>(ref ptr);
            pDeskew = vtable.ReadFunction<DeskewDelegate>(ref ptr);
            pDeskew3D = vtable.ReadFunction<Deskew3DDelegate>(ref ptr);
            pDespeckle = vtable.ReadFunction<DespeckleDelegate>(ref ptr);
            pRemoveLines = vtable.ReadFunction<RemoveLinesDelegate>(ref ptr);
            pGetUniqueID = vtable.ReadFunction<GetUniqueIDDelegate>(ref ptr);
            // AddRef runs only after every slot has been read. If reading fails partway, no extra
            // reference has been taken yet.
            if (addref)
            {
                vtable.pAddRef(this.pInterface);
            }
        }

        /// <summary>
        /// Every delegate declared below mirrors a native method: the first argument is the
        /// interface pointer and the int return value is the HRESULT that the public wrappers hand
        /// to ThrowExceptionForHR. A changed parameter list must match the native side exactly.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int AppendPageDelegate([In] IntPtr pInterface, [In] IntPtr SrcImage, [In] int SrcPage, [In] IMF_FORMAT DstFormat);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int ClearDelegate([In] IntPtr pInterface, [In] ref IPRORECT Rect, [In] int Page);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int Convert2BWDelegate([In] IntPtr pInterface, [In] IMG_CONVERSION Conversion, [In] int Brightness, [In] int Threshold, [In] IMG_RESENH ResolEnh, [In] int Page);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int CreateMemoryBitmapAreaDelegate([In] IntPtr pInterface, [In] int Page, [In] ref IPRORECT Rect, out IntPtr MemoryBitmap);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int CreateMemoryBitmapDelegate([In] IntPtr pInterface, [In] int Page, out IntPtr MemoryBitmap);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int CreatePageDelegate([In] IntPtr pInterface, [In] IntPtr Info, [In] int Page, [In] IMF_FORMAT DstFormat);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int CreatePageFromBitmapDelegate([In] IntPtr pInterface, [In] IntPtr Bitmap, [In] int Page, [In] IMF_FORMAT DstFormat);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int DeletePageDelegate([In] IntPtr pInterface, [In] int Page);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int Deskew3DDelegate([In] IntPtr pInterface, [In] int Page);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int DeskewDelegate([In] IntPtr pInterface, [In] int Slope, [In] int Page);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int DespeckleDelegate([In] IntPtr pInterface, [In] int Page);
        /// <summary>
        /// The native order is Slope, Page, Rotation. The public DetectSkew reorders these,
        /// returning Rotation and exposing Slope as an out parameter.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int DetectSkewDelegate([In] IntPtr pInterface, out int Slope, [In] int Page, out IMG_ROTATE Rotation);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int FormatDelegate([In] IntPtr pInterface, [In] int Page, out IMF_FORMAT Format);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetAlwaysOpenDelegate([In] IntPtr pInterface, out short AlwaysOpen);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetEngineDelegate([In] IntPtr pInterface, out IntPtr Engine);
        /// <summary>
        /// Strings cross the boundary as BSTRs through NativeBstrMarshaler, both for out results
        /// here and for [In] arguments such as SaveAs and SetName.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetFileNameDelegate([In] IntPtr pInterface, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeBstrMarshaler))] out string FileName);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetNameDelegate([In] IntPtr pInterface, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeBstrMarshaler))] out string Name);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetPageCountDelegate([In] IntPtr pInterface, out int PageCount);
        /// <summary>
        /// The palette comes back as a Variant by value, which the public GetPalette converts to a
        /// managed object and then clears.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetPaletteDelegate([In] IntPtr pInterface, [In] int Page, out Variant Palette);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int GetUniqueIDDelegate([In] IntPtr pInterface, out int UniqueID);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int InfoDelegate([In] IntPtr pInterface, [In] int Page, out IntPtr Info);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int InsertPageDelegate([In] IntPtr pInterface, [In] int Page, [In] IntPtr SrcImage, [In] int SrcPage, [In] IMF_FORMAT DstFormat);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int InvertDelegate([In] IntPtr pInterface, [In] ref IPRORECT Rect, [In] int Page);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int IsBlankDelegate([In] IntPtr pInterface, [In] int Page, out short Blank);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int PackDelegate([In] IntPtr pInterface);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int PalettedDelegate([In] IntPtr pInterface, [In] int Page, out short Paletted);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int RemoveLinesDelegate([In] IntPtr pInterface, [In] ref IPRORECT Rect, [In] int Page, out IntPtr RemovedLines);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int RotateDelegate([In] IntPtr pInterface, [In] IMG_ROTATE Rotation, [In] int Page);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SaveAreaDelegate([In] IntPtr pInterface, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef=typeof(NativeBstrMarshaler))] string FileName, [In] IMF_FORMAT Format, [In] int Page, [In] ref IPRORECT Rect);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SaveAsDelegate([In] IntPtr pInterface, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef=typeof(NativeBstrMarshaler))] string FileName, [In] IMF_FORMAT Format, [In] int Page);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetAlwaysOpenDelegate([In] IntPtr pInterface, [In] short value);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetNameDelegate([In] IntPtr pInterface, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef=typeof(NativeBstrMarshaler))] string value);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int SetPaletteDelegate([In] IntPtr pInterface, [In] int Page, [In] Variant Palette);
        /// <summary>
        /// The eight coefficients go by value in the order M00 through M21, followed by the Size
        /// structure passed by reference and then the page.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int TransformByMatrixDelegate([In] IntPtr pInterface, [In] double M00, [In] double M01, [In] double M02, [In] double M10, [In] double M11, [In] double M12, [In] double M20, [In] double M21, [In] ref IPROSIZE Size, [In] int Page);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int TransformByPointsDelegate([In] IntPtr pInterface, [In] Variant Original, [In] Variant Transformed, [In] ref IPROSIZE Size, [In] int Page);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int TransformDelegate([In] IntPtr pInterface, [In] int BitsPerPixel, [In] ref IPROSIZE Size, [In] int Page);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int TransformPaletteDelegate([In] IntPtr pInterface, [In] ref IPROSIZE Size, [In] int Page);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int UpdatePageDelegate([In] IntPtr pInterface, [In] int Page, [In] IntPtr SrcImage, [In] int SrcPage, [In] IMF_FORMAT DstFormat);
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal delegate int UpdatePageFromBitmapDelegate([In] IntPtr pInterface, [In] IntPtr Bitmap, [In] int Page, [In] IMF_FORMAT DstFormat);

        /// <summary>
        /// Returns the format that the native side writes for the given page, which defaults to 0.
        /// The initial value of result is only a placeholder that the out argument overwrites.
        /// </summary>
        [SecuritySafeCritical]
        public IMF_FORMAT Format([In, Optional, DefaultParameterValue(0)] int Page)
        {
            IMF_FORMAT result = new IMF_FORMAT();
            Marshal.ThrowExceptionForHR(
                pFormat(this.pInterface, Page, out result));
            return result;
        }

        /// <summary>
        /// A zero pointer becomes a null ImageInfo rather than a wrapper. Otherwise the wrapper is
        /// built with addref false, because it takes over the reference that came with the out
        /// pointer.
        /// </summary>
        [SecuritySafeCritical]
        public void Info([In, Optional, DefaultParameterValue(0)] int Page, [MarshalAs(UnmanagedType.Interface)] out ImageInfo Info)
        {
            IntPtr Info_ = IntPtr.Zero;
            Marshal.ThrowExceptionForHR(
                pInfo(this.pInterface, Page, out Info_));
            Info = (Info_ == IntPtr.Zero ? null : new ImageInfo(Info_, false));
        }

        /// <summary>
        /// The native flag is a 16-bit boolean where -1 means true. Only -1 maps to true, so 0, and
        /// also any other value such as 1, yields false.
        /// </summary>
        [SecuritySafeCritical]
        public bool Paletted([In, Optional, DefaultParameterValue(0)] int Page)
        {
            short result = new short();
            Marshal.ThrowExceptionForHR(
                pPaletted(this.pInterface, Page, out result));
            return (result == -1 ? true : false);
        }

        /// <summary>
        /// The variant is converted to a managed object before Clear runs on it, so the returned
        /// object is taken from its contents first. A failing HRESULT throws before either step.
        /// </summary>
        [SecuritySafeCritical]
        public object GetPalette([In, Optional, DefaultParameterValue(0)] int Page)
        {
            Variant result = new Variant();
            Marshal.ThrowExceptionForHR(
                pGetPalette(this.pInterface, Page, out result));
            object result2 = result.ToObject();
            result.Clear();
            return result2;
        }

        /// <summary>
        /// The managed palette is packed into a Variant for the call. Clear runs only after a
        /// successful call, because ThrowExceptionForHR throws first on failure.
        /// </summary>
        [SecuritySafeCritical]
        public void SetPalette([In] int Page, [In, MarshalAs(UnmanagedType.Struct)] object Palette)
        {
            Variant variant = Variant.ToVariant(Palette);
            Marshal.ThrowExceptionForHR(
                pSetPalette(this.pInterface, Page, variant));
            variant.Clear();
        }

        /// <summary>
        /// Returns the native engine object that owns this image as an Engine wrapper, or null when
        /// the native side returns a zero pointer. The reference comes with the out pointer, so
        /// addref is false.
        /// </summary>
        [SecuritySafeCritical]
        public void GetEngine([MarshalAs(UnmanagedType.Interface)] out Engine Engine)
        {
            IntPtr Engine_ = IntPtr.Zero;
            Marshal.ThrowExceptionForHR(
                pGetEngine(this.pInterface, out Engine_));
            Engine = (Engine_ == IntPtr.Zero ? null : new Engine(Engine_, false));
        }

        /// <summary>
        /// Writes the image in the given format to FileName. When Page is omitted, -1 is passed to
        /// the native call unchanged.
        /// </summary>
        [SecuritySafeCritical]
        public void SaveAs([In, MarshalAs(UnmanagedType.BStr)] string FileName, [In] IMF_FORMAT Format, [In, Optional, DefaultParameterValue(-1)] int Page)
        {
            Marshal.ThrowExceptionForHR(
                pSaveAs(this.pInterface, FileName, Format, Page));
        }

        /// <summary>
        /// Like SaveAs, but Page has no default here and the Rect structure is passed to the native
        /// call by reference.
        /// </summary>
        [SecuritySafeCritical]
        public void SaveArea([In, MarshalAs(UnmanagedType.BStr)] string FileName, [In] IMF_FORMAT Format, [In] int Page, [In] ref IPRORECT Rect)
        {
            Marshal.ThrowExceptionForHR(
                pSaveArea(this.pInterface, FileName, Format, Page, ref Rect));
        }

        /// <summary>
        /// Page defaults to 0. The returned bitmap wrapper owns the reference from the out pointer,
        /// and a zero pointer gives null.
        /// </summary>
        [SecuritySafeCritical]
        public void CreateMemoryBitmap([In, Optional, DefaultParameterValue(0)] int Page, [MarshalAs(UnmanagedType.Interface)] out MemoryBitmap MemoryBitmap)
        {
            IntPtr MemoryBitmap_ = IntPtr.Zero;
            Marshal.ThrowExceptionForHR(
                pCreateMemoryBitmap(this.pInterface, Page, out MemoryBitmap_));
            MemoryBitmap = (MemoryBitmap_ == IntPtr.Zero ? null : new MemoryBitmap(MemoryBitmap_, false));
        }

        /// <summary>
        /// Same as CreateMemoryBitmap, but a Rect passed by reference bounds the area, and Page
        /// must be given explicitly.
        /// </summary>
        [SecuritySafeCritical]
        public void CreateMemoryBitmapArea([In] int Page, [In] ref IPRORECT Rect, [MarshalAs(UnmanagedType.Interface)] out MemoryBitmap MemoryBitmap)
        {
            IntPtr MemoryBitmap_ = IntPtr.Zero;
            Marshal.ThrowExceptionForHR(
                pCreateMemoryBitmapArea(this.pInterface, Page, ref Rect, out MemoryBitmap_));
            MemoryBitmap = (MemoryBitmap_ == IntPtr.Zero ? null : new MemoryBitmap(MemoryBitmap_, false));
        }

        /// <summary>
        /// A null ImageInfo is sent as a zero pointer instead of throwing in managed code, so the
        /// native side decides how to handle it. Page defaults to -1 and DstFormat to FF_SIZE.
        /// </summary>
        [SecuritySafeCritical]
        public void CreatePage([In] ImageInfo Info, [In, Optional, DefaultParameterValue(-1)] int Page, [In, Optional, DefaultParameterValue(IMF_FORMAT.FF_SIZE)] IMF_FORMAT DstFormat)
        {
            Marshal.ThrowExceptionForHR(
                pCreatePage(this.pInterface, (Info == null ? IntPtr.Zero : Info.pInterface), Page, DstFormat));
        }

        /// <summary>
        /// A null bitmap becomes a zero pointer. The defaults match CreatePage: Page -1 and
        /// DstFormat FF_SIZE.
        /// </summary>
        [SecuritySafeCritical]
        public void CreatePageFromBitmap([In] MemoryBitmap Bitmap, [In, Optional, DefaultParameterValue(-1)] int Page, [In, Optional, DefaultParameterValue(IMF_FORMAT.FF_SIZE)] IMF_FORMAT DstFormat)
        {
            Marshal.ThrowExceptionForHR(
                pCreatePageFromBitmap(this.pInterface, (Bitmap == null ? IntPtr.Zero : Bitmap.pInterface), Page, DstFormat));
        }

        /// <summary>
        /// Unlike CreatePageFromBitmap, Page defaults to 0 here rather than -1. A null bitmap is
        /// still sent as a zero pointer.
        /// </summary>
        [SecuritySafeCritical]
        public void UpdatePageFromBitmap([In] MemoryBitmap Bitmap, [In, Optional, DefaultParameterValue(0)] int Page, [In, Optional, DefaultParameterValue(IMF_FORMAT.FF_SIZE)] IMF_FORMAT DstFormat)
        {
            Marshal.ThrowExceptionForHR(
                pUpdatePageFromBitmap(this.pInterface, (Bitmap == null ? IntPtr.Zero : Bitmap.pInterface), Page, DstFormat));
        }

        /// <summary>
        /// The source ImageFile's raw pointer is read directly; null becomes a zero pointer.
        /// SrcPage defaults to -1 and DstFormat to FF_SIZE.
        /// </summary>
        [SecuritySafeCritical]
        public void AppendPage([In] ImageFile SrcImage, [In, Optional, DefaultParameterValue(-1)] int SrcPage, [In, Optional, DefaultParameterValue(IMF_FORMAT.FF_SIZE)] IMF_FORMAT DstFormat)
        {
            Marshal.ThrowExceptionForHR(
                pAppendPage(this.pInterface, (SrcImage == null ? IntPtr.Zero : SrcImage.pInterface), SrcPage, DstFormat));
        }

        /// <summary>
        /// Page is the target position in this file. SrcPage picks the page in SrcImage and
        /// defaults to -1, as in AppendPage.
        /// </summary>
        [SecuritySafeCritical]
        public void InsertPage([In] int Page, [In] ImageFile SrcImage, [In, Optional, DefaultParameterValue(-1)] int SrcPage, [In, Optional, DefaultParameterValue(IMF_FORMAT.FF_SIZE)] IMF_FORMAT DstFormat)
        {
            Marshal.ThrowExceptionForHR(
                pInsertPage(this.pInterface, Page, (SrcImage == null ? IntPtr.Zero : SrcImage.pInterface), SrcPage, DstFormat));
        }

        /// <summary>
        /// Unlike InsertPage and AppendPage, SrcPage has no default, so the caller must name the
        /// source page.
        /// </summary>
        [SecuritySafeCritical]
        public void UpdatePage([In] int Page, [In] ImageFile SrcImage, [In] int SrcPage, [In, Optional, DefaultParameterValue(IMF_FORMAT.FF_SIZE)] IMF_FORMAT DstFormat)
        {
            Marshal.ThrowExceptionForHR(
                pUpdatePage(this.pInterface, Page, (SrcImage == null ? IntPtr.Zero : SrcImage.pInterface), SrcPage, DstFormat));
        }

        /// <summary>
        /// Forwards the page index unchanged; any range checking happens on the native side, and a
        /// failing HRESULT surfaces as an exception.
        /// </summary>
        [SecuritySafeCritical]
        public void DeletePage([In] int Page)
        {
            Marshal.ThrowExceptionForHR(
                pDeletePage(this.pInterface, Page));
        }

        /// <summary>
        /// Takes no arguments besides the interface pointer. Like every other member it throws when
        /// the native result signals failure.
        /// </summary>
        [SecuritySafeCritical]
        public void Pack()
        {
            Marshal.ThrowExceptionForHR(
                pPack(this.pInterface));
        }

        /// <summary>
        /// Uses the same -1-means-true mapping as Paletted, so any native value other than -1
        /// reports false. Page defaults to 0.
        /// </summary>
        [SecuritySafeCritical]
        public bool IsBlank([In, Optional, DefaultParameterValue(0)] int Page)
        {
            short result = new short();
            Marshal.ThrowExceptionForHR(
                pIsBlank(this.pInterface, Page, out result));
            return (result == -1 ? true : false);
        }

        /// <summary>
        /// Rect is passed by reference and Page defaults to -1; Invert below takes the same
        /// arguments with the same defaults.
        /// </summary>
        [SecuritySafeCritical]
        public void Clear([In] ref IPRORECT Rect, [In, Optional, DefaultParameterValue(-1)] int Page)
        {
            Marshal.ThrowExceptionForHR(
                pClear(this.pInterface, ref Rect, Page));
        }

        [SecuritySafeCritical]
        public void Invert([In] ref IPRORECT Rect, [In, Optional, DefaultParameterValue(-1)] int Page)
        {
            Marshal.ThrowExceptionForHR(
                pInvert(this.pInterface, ref Rect, Page));
        }

        /// <summary>
        /// Rotation is an IMG_ROTATE value, the same type DetectSkew returns. Page defaults to -1.
        /// </summary>
        [SecuritySafeCritical]
        public void Rotate([In] IMG_ROTATE Rotation, [In, Optional, DefaultParameterValue(-1)] int Page)
        {
            Marshal.ThrowExceptionForHR(
                pRotate(this.pInterface, Rotation, Page));
        }

        /// <summary>
        /// Size is passed by reference alongside the bits-per-pixel value. Page defaults to -1.
        /// </summary>
        [SecuritySafeCritical]
        public void Transform([In] int BitsPerPixel, [In] ref IPROSIZE Size, [In, Optional, DefaultParameterValue(-1)] int Page)
        {
            Marshal.ThrowExceptionForHR(
                pTransform(this.pInterface, BitsPerPixel, ref Size, Page));
        }

        /// <summary>
        /// Same shape as Transform without the bits-per-pixel argument. Page defaults to -1.
        /// </summary>
        [SecuritySafeCritical]
        public void TransformPalette([In] ref IPROSIZE Size, [In, Optional, DefaultParameterValue(-1)] int Page)
        {
            Marshal.ThrowExceptionForHR(
                pTransformPalette(this.pInterface, ref Size, Page));
        }

        /// <summary>
        /// Both point sets are converted to Variants before the call. Clear on both runs only after
        /// a successful call, because an exception from ThrowExceptionForHR skips them. Page
        /// defaults to 0 here, not -1.
        /// </summary>
        [SecuritySafeCritical]
        public void TransformByPoints([In, MarshalAs(UnmanagedType.Struct)] object Original, [In, MarshalAs(UnmanagedType.Struct)] object Transformed, [In] ref IPROSIZE Size, [In, Optional, DefaultParameterValue(0)] int Page)
        {
            Variant variant = Variant.ToVariant(Original);
            Variant variant2 = Variant.ToVariant(Transformed);
            Marshal.ThrowExceptionForHR(
                pTransformByPoints(this.pInterface, variant, variant2, ref Size, Page));
            variant.Clear();
            variant2.Clear();
        }

        /// <summary>
        /// Forwards eight matrix coefficients, Size and Page as given. Page defaults to 0.
        /// </summary>
        [SecuritySafeCritical]
        public void TransformByMatrix([In] double M00, [In] double M01, [In] double M02, [In] double M10, [In] double M11, [In] double M12, [In] double M20, [In] double M21, [In] ref IPROSIZE Size, [In, Optional, DefaultParameterValue(0)] int Page)
        {
            Marshal.ThrowExceptionForHR(
                pTransformByMatrix(this.pInterface, M00, M01, M02, M10, M11, M12, M20, M21, ref Size, Page));
        }

        /// <summary>
        /// Only Conversion is required. When omitted, Brightness defaults to 50, Threshold to 127,
        /// ResolEnh to RE_NO and Page to -1.
        /// </summary>
        [SecuritySafeCritical]
        public void Convert2BW([In] IMG_CONVERSION Conversion, [In, Optional, DefaultParameterValue(50)] int Brightness, [In, Optional, DefaultParameterValue(127)] int Threshold, [In, Optional, DefaultParameterValue(IMG_RESENH.RE_NO)] IMG_RESENH ResolEnh, [In, Optional, DefaultParameterValue(-1)] int Page)
        {
            Marshal.ThrowExceptionForHR(
                pConvert2BW(this.pInterface, Conversion, Brightness, Threshold, ResolEnh, Page));
        }

        /// <summary>
        /// Both results come from one native call: the rotation is the return value and the slope
        /// is written to the out argument. Page defaults to 0.
        /// </summary>
        [SecuritySafeCritical]
        public IMG_ROTATE DetectSkew(out int Slope, [In, Optional, DefaultParameterValue(0)] int Page)
        {
            IMG_ROTATE result = new IMG_ROTATE();
            Marshal.ThrowExceptionForHR(
                pDetectSkew(this.pInterface, out Slope, Page, out result));
            return result;
        }

        /// <summary>
        /// Takes an int slope of the same type DetectSkew reports, so its output can be passed
        /// straight in. Page defaults to 0.
        /// </summary>
        [SecuritySafeCritical]
        public void Deskew([In] int Slope, [In, Optional, DefaultParameterValue(0)] int Page)
        {
            Marshal.ThrowExceptionForHR(
                pDeskew(this.pInterface, Slope, Page));
        }

        /// <summary>
        /// Page defaults to -1 here, while Deskew and Despeckle default to 0, so the omitted value
        /// differs between these neighbouring methods.
        /// </summary>
        [SecuritySafeCritical]
        public void Deskew3D([In, Optional, DefaultParameterValue(-1)] int Page)
        {
            Marshal.ThrowExceptionForHR(
                pDeskew3D(this.pInterface, Page));
        }

        [SecuritySafeCritical]
        public void Despeckle([In, Optional, DefaultParameterValue(0)] int Page)
        {
            Marshal.ThrowExceptionForHR(
                pDespeckle(this.pInterface, Page));
        }

        /// <summary>
        /// Page defaults to 0. The returned RemovedLines wrapper owns the reference that came with
        /// the out pointer, and a zero pointer gives null.
        /// </summary>
        [SecuritySafeCritical]
        public void RemoveLines([In] ref IPRORECT Rect, [In, Optional, DefaultParameterValue(0)] int Page, [MarshalAs(UnmanagedType.Interface)] out RemovedLines RemovedLines)
        {
            IntPtr RemovedLines_ = IntPtr.Zero;
            Marshal.ThrowExceptionForHR(
                pRemoveLines(this.pInterface, ref Rect, Page, out RemovedLines_));
            RemovedLines = (RemovedLines_ == IntPtr.Zero ? null : new RemovedLines(RemovedLines_, false));
        }

        /// <summary>
        /// Two wrappers are equal when their native UniqueID values match, whether or not they hold
        /// the same pointer. Null or a non-ImageFile gives false. Each comparison makes two native
        /// calls, and either may throw.
        /// </summary>
        [SecuritySafeCritical]
        public override bool Equals(object obj)
        {
            ImageFile file = obj as ImageFile;
            if ((file == null) || (file.UniqueID != this.UniqueID))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Uses the same UniqueID as Equals, so wrappers that compare equal always hash equally.
        /// Every call queries the native object again.
        /// </summary>
        [SecuritySafeCritical]
        public override int GetHashCode()
        {
            return this.UniqueID;
        }

        /// <summary>
        /// Maps the native 16-bit boolean both ways. The getter treats only -1 as true, and the
        /// setter sends -1 for true and 0 for false.
        /// </summary>
        public bool AlwaysOpen
        {
            
            [SecuritySafeCritical]
            get
            {
                short result = new short();
                Marshal.ThrowExceptionForHR(
                    pGetAlwaysOpen(this.pInterface, out result));
                return (result == -1 ? true : false);
            }
            
            [SecuritySafeCritical]
            set
            {
                Marshal.ThrowExceptionForHR(
                    pSetAlwaysOpen(this.pInterface, (short)(value ? -1 : 0)));
            }
        }

        /// <summary>
        /// Read-only; there is no setter. The empty starting string is replaced by the out argument
        /// the native call fills.
        /// </summary>
        public string FileName
        {
            [SecuritySafeCritical]
            get
            {
                string result = new string(new char[0]);
                Marshal.ThrowExceptionForHR(
                    pGetFileName(this.pInterface, out result));
                return result;
            }
        }

        /// <summary>
        /// Readable and writable. The setter passes value through NativeBstrMarshaler as a BSTR.
        /// </summary>
        public string Name
        {
            
            [SecuritySafeCritical]
            get
            {
                string result = new string(new char[0]);
                Marshal.ThrowExceptionForHR(
                    pGetName(this.pInterface, out result));
                return result;
            }
            
            [SecuritySafeCritical]
            set
            {
                Marshal.ThrowExceptionForHR(
                    pSetName(this.pInterface, value));
            }
        }

        /// <summary>
        /// Not cached: every read makes a native call, so the count reflects pages added or deleted
        /// through the other methods.
        /// </summary>
        public int PageCount
        {
            [SecuritySafeCritical]
            get
            {
                int result = 0;
                Marshal.ThrowExceptionForHR(
                    pGetPageCount(this.pInterface, out result));
                return result;
            }
        }

        /// <summary>
        /// Not cached either. Equals and GetHashCode read it on every call, so each comparison and
        /// each hash reaches the native object.
        /// </summary>
        public int UniqueID
        {
            [SecuritySafeCritical]
            get
            {
                int result = 0;
                Marshal.ThrowExceptionForHR(
                    pGetUniqueID(this.pInterface, out result));
                return result;
            }
        }
    }
}
