/*
 * Wraps a native image object reached through a raw interface pointer and exposes its image
 * processing, rendering and query operations as managed methods. The constructor reads each native
 * function from the object's method table into a delegate field, in slot order, and can add a
 * reference to the object. Each public method then calls its delegate with the saved interface
 * pointer and turns a failing HRESULT into an exception. It also converts the outputs: interface
 * pointers become wrapper objects or null, 16-bit flags become bool, Variants become objects, and
 * rectangle arrays cross as SAFEARRAYs.
 */
using Galtarix.OmniPageCSDK.IproPlus.NativeMarshalers;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;

namespace Galtarix.OmniPageCSDK.IproPlus
{
    //*****************************************************************
    //Class Image:
    //*****************************************************************
    public class Image : CoClass
	{
		//*****************************************************************
		//Method AutoCrop:
		//*****************************************************************
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int AutoCropDelegate([In] IntPtr pInterface, [In] int LeftRightMargin, [In] int TopBottomMargin, [In] int Flags);
		//*****************************************************************
		//Method Convert2BW:
		//*****************************************************************
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int Convert2BWDelegate([In] IntPtr pInterface, [In] IMG_CONVERSION Conversion, [In] int Brightness, [In] int Threshold, [In] IMG_RESENH ResolEnh);
		//*****************************************************************
		//Method Convert:
		//*****************************************************************
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int ConvertDelegate([In] IntPtr pInterface, [In] int BitsPerPixel, [In] int Flags);
		//*****************************************************************
		//Method Copy:
		//*****************************************************************
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int CopyDelegate([In] IntPtr pInterface, [In] ref IPRORECT RectTarget, [In] IntPtr ImageSource, [In] ref IPRORECT RectSource);
		//*****************************************************************
		//Method Deskew:
		//*****************************************************************
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int DeskewDelegate([In] IntPtr pInterface, [In] int Slope);
		//*****************************************************************
		//Method DespeckleByMethod:
		//*****************************************************************
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int DespeckleByMethodDelegate([In] IntPtr pInterface, [In] ref IPRORECT Rect, [In] DESPECKLE_METHOD Method, [In] int Level);
		//*****************************************************************
		//Method Despeckle:
		//*****************************************************************
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int DespeckleDelegate([In] IntPtr pInterface);
		//*****************************************************************
		//Method DetectPunchHoles:
		//*****************************************************************
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int DetectPunchHolesDelegate([In] IntPtr pInterface, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef=typeof(NativeSafeArrayMarshaler))] [In] IPRORECT[] ROIs, [In] int MinDiameter, [In] int MaxDiameter,
		[MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(NativeSafeArrayMarshaler))] out IPRORECT[] Holes);
		//*****************************************************************
		//Method DetectSkew:
		//*****************************************************************
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int DetectSkewDelegate([In] IntPtr pInterface, out int Slope, out IMG_ROTATE Rotation);
		//*****************************************************************
		//Method Dilate:
		//*****************************************************************
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int DilateDelegate([In] IntPtr pInterface, [In] ERO_DIL_TYPE Type);
		//*****************************************************************
		//Method Erode:
		//*****************************************************************
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int ErodeDelegate([In] IntPtr pInterface, [In] ERO_DIL_TYPE Type);
		//*****************************************************************
		//Method Fill:
		//*****************************************************************
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int FillDelegate([In] IntPtr pInterface, [In] ref IPRORECT Rect, [ComAliasName("stdole.OLE_COLOR")] [In] uint Color, [In] FILLAREA_FLAGS Flags);
        //*****************************************************************
        //Method GetDocument:
        //*****************************************************************
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetDocumentDelegate([In] IntPtr pInterface, out IntPtr Document);
        //*****************************************************************
        //Method GetEngine:
        //*****************************************************************
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetEngineDelegate([In] IntPtr pInterface, out IntPtr Engine);

        //*****************************************************************
        //Method GetOrigin:
        //*****************************************************************
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetOriginDelegate([In] IntPtr pInterface, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef=typeof(NativeBstrMarshaler))] out string Source, out int PageNamber);

        //*****************************************************************
        //Method GetToMemory:
        //*****************************************************************
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int GetToMemoryDelegate([In] IntPtr pInterface, [In] IMAGEINDEX Image, [In] ref IPRORECT Rect, out IntPtr MemoryBitmap);
        //*****************************************************************
        //Method ImageInfo:
        //*****************************************************************
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int ImageInfoDelegate([In] IntPtr pInterface, [In] IMAGEINDEX Image, out IntPtr ImageInfo);
		//*****************************************************************
		//Method Invert:
		//*****************************************************************
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int InvertDelegate([In] IntPtr pInterface, [In] ref IPRORECT Rect);
		//*****************************************************************
		//Method IsBlank:
		//*****************************************************************
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int IsBlankDelegate([In] IntPtr pInterface, out short IsBlank);
		//*****************************************************************
		//Method LocateHandWriting:
		//*****************************************************************
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int LocateHandWritingDelegate([In] IntPtr pInterface, [In] ref IPRORECT Rect, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef=typeof(NativeSafeArrayMarshaler))] out IPRORECT[] Rects);
		//*****************************************************************
		//Method MatchFileFormat:
		//*****************************************************************
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int MatchFileFormatDelegate([In] IntPtr pInterface, [In] IMF_FORMAT ImgFileFormat, out short Enable);
		//*****************************************************************
		//Method Merge:
		//*****************************************************************
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int MergeDelegate([In] IntPtr pInterface, [In] ref IPRORECT RectTarget, [In] IntPtr ImageSource, [In] ref IPRORECT RectSource, [ComAliasName("stdole.OLE_COLOR")] [In] uint Color);
        //*****************************************************************
        //Method Paletted:
        //*****************************************************************
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int PalettedDelegate([In] IntPtr pInterface, [In] IMAGEINDEX Image, out short Paletted);
        //*****************************************************************
        //Method Palette:
        //*****************************************************************
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int PaletteDelegate([In] IntPtr pInterface, [In] IMAGEINDEX Image, out Variant Palette);
		//*****************************************************************
		//Method RemoveBorders:
		//*****************************************************************
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int RemoveBordersDelegate([In] IntPtr pInterface, [In] int MaxWidth);
		//*****************************************************************
		//Method RemoveLines:
		//*****************************************************************
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int RemoveLinesDelegate([In] IntPtr pInterface, [In] ref IPRORECT Rect, out IntPtr RemovedLines);
		//*****************************************************************
		//Method RemovePunchHoles:
		//*****************************************************************
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int RemovePunchHolesDelegate([In] IntPtr pInterface, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef=typeof(NativeSafeArrayMarshaler))] [In] IPRORECT[] Holes);
        //*****************************************************************
        //Method Render:
        //*****************************************************************
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int RenderDelegate([In] IntPtr pInterface, [In] IntPtr DC, [In] IPRORECT SourceRect, [In] IPRORECT DestRect, [In] IMAGEINDEX Image);
        //*****************************************************************
        //Method RenderToMemoryByParams:
        //*****************************************************************
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int RenderToMemoryByParamsDelegate([In] IntPtr pInterface, [In] IPRORECT SourceRect, [In] IPROSIZE DestSize, [In] IMAGEINDEX Image, [In] IMG_STRETCHMODE StretchMode, [In] IMG_LINEORDER LineOrder, [In] IMG_RGBORDER RGBOrder, [In] short Strict, out IntPtr MemoryBitmap);
        //*****************************************************************
        //Method RenderToMemory:
        //*****************************************************************
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int RenderToMemoryDelegate([In] IntPtr pInterface, [In] IPRORECT SourceRect, [In] IPROSIZE DestSize, [In] IMAGEINDEX Image, out IntPtr MemoryBitmap);
		//*****************************************************************
		//Method Rotate:
		//*****************************************************************
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int RotateDelegate([In] IntPtr pInterface, [In] IMG_ROTATE Rotation);
        //*****************************************************************
        //Method SetResolution:
        //*****************************************************************
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int SetResolutionDelegate([In] IntPtr pInterface, [In] IPROSIZE value);
        //*****************************************************************
        //Method TransformCoordinates:
        //*****************************************************************
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		internal delegate int TransformCoordinatesDelegate([In] IntPtr pInterface, [In] IMAGEINDEX SrcImage, [In] ref IPROPOINT Point, [In] IMAGEINDEX DstImage, out IPROPOINT Trans);
		/// <summary>
		/// Native ImageInfo entry. Like every delegate field here, it stays null until the
		/// constructor binds it. The fields are declared in the same order the constructor reads
		/// them, which is not the alphabetical order of the delegate types above; only the
		/// constructor's order affects which native function each field gets.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal ImageInfoDelegate pImageInfo;
		/// <summary>
		/// The native side answers with a 16-bit flag rather than a bool, and Paletted maps only -1
		/// to true.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal PalettedDelegate pPaletted;
		/// <summary>
		/// Returns its result in a Variant, which Palette copies into a managed object before
		/// clearing it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal PaletteDelegate pPalette;
		/// <summary>
		/// Hands back a raw interface pointer, which GetEngine wraps in an Engine without adding a
		/// reference.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal GetEngineDelegate pGetEngine;
		/// <summary>
		/// Hands back a raw interface pointer, which GetDocument wraps in a Document without adding
		/// a reference.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal GetDocumentDelegate pGetDocument;
		/// <summary>
		/// The only route to the native resolution setter; the Resolution property has a setter and
		/// no getter.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal SetResolutionDelegate pSetResolution;
		/// <summary>
		/// Answers with a 16-bit flag that MatchFileFormat decodes with the same -1 rule as
		/// Paletted.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal MatchFileFormatDelegate pMatchFileFormat;
		/// <summary>
		/// Takes the rectangle by reference and returns a bitmap interface pointer through an out
		/// value.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal GetToMemoryDelegate pGetToMemory;
		/// <summary>
		/// Takes the point by reference and returns the converted point through a separate out
		/// value.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal TransformCoordinatesDelegate pTransformCoordinates;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IsBlankDelegate pIsBlank;
		/// <summary>
		/// Produces two outputs: the slope as an int and a rotation value.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal DetectSkewDelegate pDetectSkew;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal DeskewDelegate pDeskew;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal DespeckleDelegate pDespeckle;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal InvertDelegate pInvert;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal RotateDelegate pRotate;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal Convert2BWDelegate pConvert2BW;
		/// <summary>
		/// Unlike Invert, Fill or Copy, this entry takes both rectangles by value.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal RenderDelegate pRender;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal RenderToMemoryDelegate pRenderToMemory;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal GetOriginDelegate pGetOrigin;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal DespeckleByMethodDelegate pDespeckleByMethod;
		/// <summary>
		/// The input regions and the found holes both cross as SAFEARRAYs through
		/// NativeSafeArrayMarshaler.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal DetectPunchHolesDelegate pDetectPunchHoles;
		/// <summary>
		/// Takes the same SAFEARRAY rectangle form that DetectPunchHoles returns.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal RemovePunchHolesDelegate pRemovePunchHoles;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal RemoveBordersDelegate pRemoveBorders;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal AutoCropDelegate pAutoCrop;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal ErodeDelegate pErode;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal DilateDelegate pDilate;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal ConvertDelegate pConvert;
		/// <summary>
		/// The colour travels as a uint tagged OLE_COLOR.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal FillDelegate pFill;
		/// <summary>
		/// Takes Strict as a 16-bit flag, not a bool.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal RenderToMemoryByParamsDelegate pRenderToMemoryByParams;
		/// <summary>
		/// Takes the source image as a raw interface pointer rather than as a wrapper.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal CopyDelegate pCopy;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal MergeDelegate pMerge;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal RemoveLinesDelegate pRemoveLines;
		/// <summary>
		/// Returns the located areas as a SAFEARRAY converted to IPRORECT[].
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal LocateHandWritingDelegate pLocateHandWriting;

		/// <summary>
		/// Overrides the base member by returning this class's own vtable field. Code written
		/// against CoClass therefore sees the table that this constructor filled.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override VTable VTable
		{
			get
			{
				// The field initializer has already created the instance before any constructor
				// body runs. So this returns null only if the field is later set to null.
				return vtable;
			}
		}

		/// <summary>
		/// Created by the field initializer, which runs before the constructor body, so the
		/// constructor can call Initialize on it right away.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal VTable vtable = new VTable();

		//*****************************************************************
		//Method Constructor:
		//* Updates all the interface pointers.
		//* Used by QI-generated constructor and the class factory.
		//*****************************************************************
		[SecuritySafeCritical]
		internal Image(IntPtr ptrinterface, bool addref)
		{
		    //Save the original IUnknown pointer.
			pInterface = ptrinterface;

			//Get a VTable for the derived interface
			IntPtr ptrmethods = vtable.Initialize(pInterface, false);

			//Update pointers to all the methods.
			pImageInfo = vtable.ReadFunction<ImageInfoDelegate>(ref ptrmethods);
			// ptrmethods is passed by reference to every ReadFunction call and shared by all of
			// them, so each read depends on where the previous ones left it. These assignments
			// must follow the native slot order exactly. Moving, adding or removing one line would
			// bind every later delegate to the wrong native function, with signatures that no
			// longer match.
			pPaletted = vtable.ReadFunction<PalettedDelegate>(ref ptrmethods);
			pPalette = vtable.ReadFunction<PaletteDelegate>(ref ptrmethods);
			pGetEngine = vtable.ReadFunction<GetEngineDelegate>(ref ptrmethods);
			pGetDocument = vtable.ReadFunction<GetDocumentDelegate>(ref ptrmethods);
			pSetResolution = vtable.ReadFunction<SetResolutionDelegate>(ref ptrmethods);
			pMatchFileFormat = vtable.ReadFunction<MatchFileFormatDelegate>(ref ptrmethods);
			pGetToMemory = vtable.ReadFunction<GetToMemoryDelegate>(ref ptrmethods);
			pTransformCoordinates = vtable.ReadFunction<TransformCoordinatesDelegate>(ref ptrmethods);
			pIsBlank = vtable.ReadFunction<IsBlankDelegate>(ref ptrmethods);
			pDetectSkew = vtable.ReadFunction<DetectSkewDelegate>(ref ptrmethods);
			pDeskew = vtable.ReadFunction<DeskewDelegate>(ref ptrmethods);
			pDespeckle = vtable.ReadFunction<DespeckleDelegate>(ref ptrmethods);
			pInvert = vtable.ReadFunction<InvertDelegate>(ref ptrmethods);
			pRotate = vtable.ReadFunction<RotateDelegate>(ref ptrmethods);
			pConvert2BW = vtable.ReadFunction<Convert2BWDelegate>(ref ptrmethods);
			pRender = vtable.ReadFunction<RenderDelegate>(ref ptrmethods);
			pRenderToMemory = vtable.ReadFunction<RenderToMemoryDelegate>(ref ptrmethods);
			pGetOrigin = vtable.ReadFunction<GetOriginDelegate>(ref ptrmethods);
			pDespeckleByMethod = vtable.ReadFunction<DespeckleByMethodDelegate>(ref ptrmethods);
			pDetectPunchHoles = vtable.ReadFunction<DetectPunchHolesDelegate>(ref ptrmethods);
			pRemovePunchHoles = vtable.ReadFunction<RemovePunchHolesDelegate>(ref ptrmethods);
			pRemoveBorders = vtable.ReadFunction<RemoveBordersDelegate>(ref ptrmethods);
			pAutoCrop = vtable.ReadFunction<AutoCropDelegate>(ref ptrmethods);
			pErode = vtable.ReadFunction<ErodeDelegate>(ref ptrmethods);
			pDilate = vtable.ReadFunction<DilateDelegate>(ref ptrmethods);
			pConvert = vtable.ReadFunction<ConvertDelegate>(ref ptrmethods);
			pFill = vtable.ReadFunction<FillDelegate>(ref ptrmethods);
			pRenderToMemoryByParams = vtable.ReadFunction<RenderToMemoryByParamsDelegate>(ref ptrmethods);
			pCopy = vtable.ReadFunction<CopyDelegate>(ref ptrmethods);
			pMerge = vtable.ReadFunction<MergeDelegate>(ref ptrmethods);
			pRemoveLines = vtable.ReadFunction<RemoveLinesDelegate>(ref ptrmethods);
			pLocateHandWriting = vtable.ReadFunction<LocateHandWritingDelegate>(ref ptrmethods);

		    //If requested, increment the references..
			if (addref)
				vtable.pAddRef(pInterface);
		}

        //*****************************************************************
		//Method ImageInfo:
        //*****************************************************************
		[SecuritySafeCritical]
		public void ImageInfo([Optional, DefaultParameterValue(IMAGEINDEX.II_CURRENT)] IMAGEINDEX Image, out ImageInfo ImageInfo)
		{
			// Image uses the attribute form of an optional parameter because the out parameter
			// after it is required. C# callers can skip Image only by naming the out argument,
			// which then sends II_CURRENT. The pointer is held in a local so nothing is built
			// until the HRESULT has been checked.
			IntPtr a;
			// ThrowExceptionForHR throws only for failure codes, which are negative. Any success
			// code, including nonzero ones, falls through and the output is used.
			Marshal.ThrowExceptionForHR(pImageInfo(pInterface, Image, out a));
			// A zero pointer yields null instead of a wrapper. Otherwise the wrapper is built with
			// addref false, so it takes over the reference the native call returned rather than
			// adding a second one.
			ImageInfo = (a == IntPtr.Zero) ? null : new ImageInfo(a, false);
        
		}

        //*****************************************************************
		//Method Paletted:
        //*****************************************************************
		[SecuritySafeCritical]
		public bool Paletted(IMAGEINDEX Image = IMAGEINDEX.II_CURRENT)
		{
			short a;
			Marshal.ThrowExceptionForHR(pPaletted(pInterface, Image, out a));
			// The native flag is a 16-bit VARIANT_BOOL, where true is -1. Comparing with -1 means
			// 0 gives false, and so does any other value; a stray 1, for example, also reads as
			// false.
			return a == -1;
        
		}

        //*****************************************************************
		//Method Palette:
        //*****************************************************************
		[SecuritySafeCritical]
		public object Palette(IMAGEINDEX Image = IMAGEINDEX.II_CURRENT)
		{
			Variant a;
			Marshal.ThrowExceptionForHR(pPalette(pInterface, Image, out a));
			// Copies the Variant's contents into a managed object before Clear runs. Swapping this
			// line with the next would convert a Variant that had already been cleared.
			object veresult = a.ToObject();
			a.Clear();
			// Returns whatever ToObject produced, so the runtime type depends on the Variant type
			// the native side filled in.
			return veresult;
        
		}

        //*****************************************************************
		//Method GetEngine:
        //*****************************************************************
		[SecuritySafeCritical]
		public void GetEngine( out Engine Engine)
		{
			IntPtr a;
			Marshal.ThrowExceptionForHR(pGetEngine(pInterface, out a));
			// Same null-or-wrap rule as ImageInfo: a zero pointer gives null, otherwise an Engine
			// that owns the returned reference.
			Engine = (a == IntPtr.Zero) ? null : new Engine(a, false);
        
		}

        //*****************************************************************
		//Method GetDocument:
        //*****************************************************************
		[SecuritySafeCritical]
		public void GetDocument( out Document Document)
		{
			IntPtr a;
			Marshal.ThrowExceptionForHR(pGetDocument(pInterface, out a));
			// Same null-or-wrap rule: a zero pointer gives null, otherwise a Document that owns
			// the returned reference without an extra AddRef.
			Document = (a == IntPtr.Zero) ? null : new Document(a, false);
        
		}

		//*****************************************************************
		//Property Resolution:
		//*****************************************************************
		public IPROSIZE Resolution
		{
			// Set-only, so reading Resolution does not compile. The IPROSIZE is passed to the
			// native call by value, and a rejected size surfaces as a thrown HRESULT.
			[SecuritySafeCritical]
			set
			{
		        //Delegate call
				Marshal.ThrowExceptionForHR(pSetResolution(pInterface, value));
			}
		}
        //*****************************************************************
		//Method MatchFileFormat:
        //*****************************************************************
		[SecuritySafeCritical]
		public bool MatchFileFormat(IMF_FORMAT ImgFileFormat)
		{
			short a;
			Marshal.ThrowExceptionForHR(pMatchFileFormat(pInterface, ImgFileFormat, out a));
			return a == -1;
        
		}

        //*****************************************************************
		//Method GetToMemory:
        //*****************************************************************
		[SecuritySafeCritical]
		public void GetToMemory( IMAGEINDEX Image,  ref IPRORECT Rect, out MemoryBitmap MemoryBitmap)
		{
			IntPtr a;
			// Rect is passed by reference, so the native call receives a pointer to the caller's
			// variable instead of a copy.
			Marshal.ThrowExceptionForHR(pGetToMemory(pInterface, Image, ref Rect, out a));
			// A zero pointer gives null, otherwise a MemoryBitmap that takes over the returned
			// reference.
			MemoryBitmap = (a == IntPtr.Zero) ? null : new MemoryBitmap(a, false);
        
		}

        //*****************************************************************
		//Method TransformCoordinates:
        //*****************************************************************
		[SecuritySafeCritical]
		public IPROPOINT TransformCoordinates( IMAGEINDEX SrcImage,  ref IPROPOINT Point, IMAGEINDEX DstImage)
		{
			IPROPOINT a;
			// The converted point comes back through the separate out value and is returned as a
			// new IPROPOINT, not read back from Point.
			Marshal.ThrowExceptionForHR(pTransformCoordinates(pInterface, SrcImage, ref Point, DstImage, out a));
			return a;
        
		}

        //*****************************************************************
		//Method IsBlank:
        //*****************************************************************
		[SecuritySafeCritical]
		public bool IsBlank()
		{
			short a;
			Marshal.ThrowExceptionForHR(pIsBlank(pInterface, out a));
			// Same -1 rule as Paletted: only a native -1 reports the image as blank.
			return a == -1;
        
		}

        //*****************************************************************
		//Method DetectSkew:
        //*****************************************************************
		[SecuritySafeCritical]
		public IMG_ROTATE DetectSkew(out int Slope)
		{
			IMG_ROTATE a;
			// Slope is written straight into the caller's out parameter. The rotation goes through
			// the local and becomes the return value.
			Marshal.ThrowExceptionForHR(pDetectSkew(pInterface, out Slope, out a));
			return a;
        
		}

        //*****************************************************************
		//Method Deskew:
        //*****************************************************************
		[SecuritySafeCritical]
		public void Deskew(int Slope)
		{
			// Slope is passed through unchanged with no range check here. If the native call
			// rejects it, the failing HRESULT is thrown on this line.
			Marshal.ThrowExceptionForHR(pDeskew(pInterface, Slope));
        
		}

        //*****************************************************************
		//Method Despeckle:
        //*****************************************************************
		[SecuritySafeCritical]
		public void Despeckle()
		{
			// Sends nothing but the interface pointer. DespeckleByMethod is the separate call that
			// takes a region, a method and a level.
			Marshal.ThrowExceptionForHR(pDespeckle(pInterface));
        
		}

        //*****************************************************************
		//Method Invert:
        //*****************************************************************
		[SecuritySafeCritical]
		public void Invert( ref IPRORECT Rect)
		{
			// Rect crosses by reference, as a pointer to the caller's variable.
			Marshal.ThrowExceptionForHR(pInvert(pInterface, ref Rect));
        
		}

        //*****************************************************************
		//Method Rotate:
        //*****************************************************************
		[SecuritySafeCritical]
		public void Rotate(IMG_ROTATE Rotation)
		{
			// The rotation value is sent unchanged, and a failure is thrown as an exception.
			Marshal.ThrowExceptionForHR(pRotate(pInterface, Rotation));
        
		}

        //*****************************************************************
		//Method Convert2BW:
        //*****************************************************************
		[SecuritySafeCritical]
		public void Convert2BW( IMG_CONVERSION Conversion, int Brightness= 50, int Threshold= 127, IMG_RESENH ResolEnh= IMG_RESENH.RE_NO)
		{
			// When only Conversion is given, the defaults send Brightness 50, Threshold 127 and
			// RE_NO. C# compiles these defaults into each call site, so changing them here affects
			// only callers that are recompiled.
			Marshal.ThrowExceptionForHR(pConvert2BW(pInterface, Conversion, Brightness, Threshold, ResolEnh));
        
		}

        //*****************************************************************
		//Method Render:
        //*****************************************************************
		[SecuritySafeCritical]
		public void Render( IntPtr DC,  IPRORECT SourceRect,  IPRORECT DestRect, IMAGEINDEX Image = IMAGEINDEX.II_CURRENT)
		{
			// DC is passed as a raw handle with no checks. Both rectangles cross by value, and
			// Image defaults to II_CURRENT.
			Marshal.ThrowExceptionForHR(pRender(pInterface, DC, SourceRect, DestRect, Image));
        
		}

        //*****************************************************************
		//Method RenderToMemory:
        //*****************************************************************
		[SecuritySafeCritical]
		public void RenderToMemory( IPRORECT SourceRect,  IPROSIZE DestSize, [Optional, DefaultParameterValue(IMAGEINDEX.II_CURRENT)] IMAGEINDEX Image, out MemoryBitmap MemoryBitmap)
		{
			IntPtr a;
			// Image uses the attribute form of an optional parameter because the out parameter
			// after it is required, the same pattern as ImageInfo.
			Marshal.ThrowExceptionForHR(pRenderToMemory(pInterface, SourceRect, DestSize, Image, out a));
			// A zero pointer gives null, otherwise a MemoryBitmap wrapper that owns the returned
			// reference.
			MemoryBitmap = (a == IntPtr.Zero) ? null : new MemoryBitmap(a, false);
        
		}

        //*****************************************************************
		//Method GetOrigin:
        //*****************************************************************
		[SecuritySafeCritical]
		public void GetOrigin(out string Source, out int PageNamber)
		{
			// Source is converted from a native BSTR by NativeBstrMarshaler. Both values are
			// written straight into the caller's out parameters without a local.
			Marshal.ThrowExceptionForHR(pGetOrigin(pInterface, out Source, out PageNamber));
        
		}

        //*****************************************************************
		//Method DespeckleByMethod:
        //*****************************************************************
		[SecuritySafeCritical]
		public void DespeckleByMethod( ref IPRORECT Rect, DESPECKLE_METHOD Method, int Level)
		{
			// Rect crosses by reference, while Method and Level are passed as given with no range
			// check in the wrapper.
			Marshal.ThrowExceptionForHR(pDespeckleByMethod(pInterface, ref Rect, Method, Level));
        
		}

        //*****************************************************************
		//Method DetectPunchHoles:
        //*****************************************************************
		[SecuritySafeCritical]
		public  IPRORECT[] DetectPunchHoles(IPRORECT[] ROIs, int MinDiameter, int MaxDiameter)
		{
			 IPRORECT[] a;
			// ROIs goes out and the found holes come back as SAFEARRAYs through
			// NativeSafeArrayMarshaler. MinDiameter and MaxDiameter are passed as given.
			Marshal.ThrowExceptionForHR(pDetectPunchHoles(pInterface, ROIs, MinDiameter, MaxDiameter, out a));
			// Returns the array produced by the marshaler as it stands, without copying or
			// filtering.
			return a;
        
		}

        //*****************************************************************
		//Method RemovePunchHoles:
        //*****************************************************************
		[SecuritySafeCritical]
		public void RemovePunchHoles(IPRORECT[] Holes)
		{
			// Holes crosses as a SAFEARRAY with the same marshaler and element type that
			// DetectPunchHoles returns, so its result can be passed back in directly.
			Marshal.ThrowExceptionForHR(pRemovePunchHoles(pInterface, Holes));
        
		}

        //*****************************************************************
		//Method RemoveBorders:
        //*****************************************************************
		[SecuritySafeCritical]
		public void RemoveBorders(int MaxWidth)
		{
			// MaxWidth is passed unchanged, and the native call decides what values it accepts.
			Marshal.ThrowExceptionForHR(pRemoveBorders(pInterface, MaxWidth));
        
		}

        //*****************************************************************
		//Method AutoCrop:
        //*****************************************************************
		[SecuritySafeCritical]
		public void AutoCrop(int LeftRightMargin, int TopBottomMargin, int Flags)
		{
			// Flags is a plain int, so no enum limits which bits reach the native call.
			Marshal.ThrowExceptionForHR(pAutoCrop(pInterface, LeftRightMargin, TopBottomMargin, Flags));
        
		}

        //*****************************************************************
		//Method Erode:
        //*****************************************************************
		[SecuritySafeCritical]
		public void Erode(ERO_DIL_TYPE Type)
		{
			// Erode and Dilate take the same ERO_DIL_TYPE but are bound to separate native slots.
			Marshal.ThrowExceptionForHR(pErode(pInterface, Type));
        
		}

        //*****************************************************************
		//Method Dilate:
        //*****************************************************************
		[SecuritySafeCritical]
		public void Dilate(ERO_DIL_TYPE Type)
		{
			// Calls the dilate slot with the given type, and any failing HRESULT is thrown.
			Marshal.ThrowExceptionForHR(pDilate(pInterface, Type));
        
		}

        //*****************************************************************
		//Method Convert:
        //*****************************************************************
		[SecuritySafeCritical]
		public void Convert(int BitsPerPixel, int Flags)
		{
			// BitsPerPixel and Flags are plain ints passed unchanged. Convert2BW is the separate
			// call that takes typed conversion settings.
			Marshal.ThrowExceptionForHR(pConvert(pInterface, BitsPerPixel, Flags));
        
		}

        //*****************************************************************
		//Method Fill:
        //*****************************************************************
		[SecuritySafeCritical]
		public void Fill( ref IPRORECT Rect, uint Color, FILLAREA_FLAGS Flags)
		{
			// Rect crosses by reference. Color is sent as a raw uint, which the delegate marks as
			// an OLE_COLOR.
			Marshal.ThrowExceptionForHR(pFill(pInterface, ref Rect, Color, Flags));
        
		}

        //*****************************************************************
		//Method RenderToMemoryByParams:
        //*****************************************************************
		[SecuritySafeCritical]
		public void RenderToMemoryByParams( IPRORECT SourceRect,  IPROSIZE DestSize,  IMAGEINDEX Image,  IMG_STRETCHMODE StretchMode,  IMG_LINEORDER LineOrder,  IMG_RGBORDER RGBOrder, bool Strict, out MemoryBitmap MemoryBitmap)
		{
			IntPtr a;
			// Strict is mapped to the 16-bit form the native call expects: true becomes -1 and
			// false becomes 0. This is the same encoding that Paletted, MatchFileFormat and
			// IsBlank decode.
			Marshal.ThrowExceptionForHR(pRenderToMemoryByParams(pInterface, SourceRect, DestSize, Image, StretchMode, LineOrder, RGBOrder, Strict ?(short)-1:(short)0, out a));
			// A zero pointer gives null, otherwise a MemoryBitmap that takes over the returned
			// reference.
			MemoryBitmap = (a == IntPtr.Zero) ? null : new MemoryBitmap(a, false);
        
		}

        //*****************************************************************
		//Method Copy:
        //*****************************************************************
		[SecuritySafeCritical]
		public void Copy( ref IPRORECT RectTarget, Image ImageSource,  ref IPRORECT RectSource)
		{
			// Only the source wrapper's raw interface pointer is sent. A null ImageSource becomes
			// a zero pointer rather than a managed NullReferenceException, so the native call
			// decides whether to accept it or fail.
			Marshal.ThrowExceptionForHR(pCopy(pInterface, ref RectTarget, ImageSource == null? IntPtr.Zero: ImageSource.pInterface, ref RectSource));
        
		}

        //*****************************************************************
		//Method Merge:
        //*****************************************************************
		[SecuritySafeCritical]
		public void Merge( ref IPRORECT RectTarget, Image ImageSource,  ref IPRORECT RectSource, uint Color)
		{
			// Same source-pointer handling as Copy: a null ImageSource sends a zero pointer. Color
			// is passed through as a raw uint marked OLE_COLOR.
			Marshal.ThrowExceptionForHR(pMerge(pInterface, ref RectTarget, ImageSource == null? IntPtr.Zero: ImageSource.pInterface, ref RectSource, Color));
        
		}

        //*****************************************************************
		//Method RemoveLines:
        //*****************************************************************
		[SecuritySafeCritical]
		public void RemoveLines( ref IPRORECT Rect, out RemovedLines RemovedLines)
		{
			IntPtr a;
			Marshal.ThrowExceptionForHR(pRemoveLines(pInterface, ref Rect, out a));
			// A zero pointer gives null, otherwise a RemovedLines wrapper that owns the returned
			// reference without an extra AddRef.
			RemovedLines = (a == IntPtr.Zero) ? null : new RemovedLines(a, false);
        
		}

        //*****************************************************************
		//Method LocateHandWriting:
        //*****************************************************************
		[SecuritySafeCritical]
		public  IPRORECT[] LocateHandWriting( ref IPRORECT Rect)
		{
			 IPRORECT[] a;
			// Rect goes in by reference. The located areas come back as a SAFEARRAY converted to
			// IPRORECT[] by NativeSafeArrayMarshaler.
			Marshal.ThrowExceptionForHR(pLocateHandWriting(pInterface, ref Rect, out a));
			// Returns the marshaled array as it stands, without copying or checking it.
			return a;
        
		}

	}

}
