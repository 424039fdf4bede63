/*
 * Declares the value types exchanged with the native engine: enums backed by int, plain structs
 * passed across the interop boundary, and the QueryInterface slot delegate. Each enum states its
 * underlying type, so it occupies four bytes, except VARIANT_BOOL, which takes two. Structs keep
 * C#'s default sequential layout, so field order and field types define the native memory image,
 * and reordering or retyping a field changes what native code reads. Enums marked [Flags] can be
 * combined with bitwise OR.
 */
using System;
using System.Runtime.InteropServices;

namespace Galtarix.OmniPageCSDK.IproPlus
{

   public enum DESPECKLE_METHOD:int
   {
   }


   public enum DIALOG_FOLDER:int
   {
      DF_IMAGES = 0,
      DF_DOCUMENTS = 1
   }


   /// <summary>
   /// The string field makes this struct non-blittable, so it is marshaled field by field rather
   /// than copied as raw memory.
   /// </summary>
   public struct DOCCLASSIFICATIONINFO
   {
      public string ClassName;
      public int ConfidenceLevel;
   }


   public enum DOCCLASSIFIER:int
   {
   }


   public enum DOCUMENT_PROPERTY:int
   {
      DP_AUTHOR = 0,
      DP_SUBJECT = 1,
      DP_KEYWORDS = 2
   }


   public enum DTXTOUTPUTFORMATS:int
   {
   }


   public enum ERO_DIL_TYPE:int
   {
   }


   [Flags]
   public enum FILLAREA_FLAGS:int
   {
   }


   public enum FILLINGMETHOD:int
   {
   }


   [Flags]
   public enum FINDTEXTFLAG:int
   {
   }


   public enum HELPCALLER:int
   {
   }


   public enum HELPTYPE:int
   {
   }


   public enum HNR_STYLE:int
   {
   }


   public enum IMAGEINDEX:int
   {
      II_CURRENT = 0,
      II_THUMBNAIL = 1,
      II_BW = 2,
      II_ORIGINAL = 3
   }


   public enum IMF_FORMAT:int
   {
      FF_TIFNO = 0,
      FF_TIFPB = 1,
      FF_TIFLZW = 2,
      FF_TIFG31 = 3,
      FF_TIFG32 = 4,
      FF_TIFG4 = 5,
      FF_BMP = 6,
      FF_PNG = 7,
      FF_JPG = 8,
      FF_PDF = 9,
      FF_GIF = 10,
      /// <summary>
      /// FF_SIZE is 11, one past FF_GIF's 10, which equals the number of formats above it, so it
      /// can bound a loop or size an array indexed by format.
      /// </summary>
      FF_SIZE = 11
   }


   public enum IMG_CONVERSION:int
   {
      CNV_AUTO = 0,
      CNV_NO = 1,
      CNV_BW = 2,
      CNV_GRAY = 3
   }


   public enum IMG_DECOMP:int
   {
   }


   public enum IMG_DESKEW:int
   {
      DSK_AUTO = 0,
      DSK_NO = 1
   }


   public enum IMG_INVERT:int
   {
   }


   public enum IMG_LINEORDER:int
   {
   }


   public enum IMG_RESENH:int
   {
      RE_NO = 0,
      RE_YES = 1
   }


   public enum IMG_RGBORDER:int
   {
   }


   public enum IMG_ROTATE:int
   {
      ROT_NO = 0,
      ROT_RIGHT = 1,
      ROT_DOWN = 2,
      ROT_LEFT = 3,
      ROT_AUTO = 4
   }


   public enum IMG_STRETCHMODE:int
   {
   }


   /// <summary>
   /// The Guid attribute gives this struct a fixed identifier that Type.GUID returns.
   /// </summary>
   [Guid("5B0D3C2E-7E4A-4C61-9B53-2F0A8E1C6D41")]
   public struct IPROCHARACTER
   {
      /// <summary>
      /// Code, Confidence and the four bounds are six consecutive ints, 24 bytes in total.
      /// </summary>
      public int Code;
      public int Confidence;
      public int left;
      public int top;
      public int right;
      public int bottom;
   }


   public struct IPROFRAME
   {
      /// <summary>
      /// Embeds an IPRORECT by value, so a frame has the same 16-byte layout as the rectangle.
      /// </summary>
      public IPRORECT Rect;
   }


   public struct IPROPOINT
   {
      public int x;
      public int y;
   }


   [Guid("8C1E5F3A-2B6D-4E97-A0C4-7D3B9E2F1A58")]
   public struct IPRORECT
   {
      public int left;
      public int top;
      public int right;
      public int bottom;
   }


   public struct IPROSIZE
   {
      public int cx;
      public int cy;
   }


   public enum ITEMATTRIBUTE:int
   {
      WALITERAL = 0,
      WAREGEXP = 1
   }


   public enum KRECMODULES:int
   {
      INFO_KERNEL = 0,
      INFO_IMGACCESS = 1,
      INFO_OCR = 2,
      INFO_BARCODE = 3,
      INFO_CONVERTERS = 4
   }


   public enum LANGUAGES:int
   {
      LANG_ENG = 0,
      LANG_GER = 1,
      LANG_FRE = 2,
      LANG_DUT = 3,
      LANG_NOR = 4,
      LANG_SWE = 5,
      LANG_FIN = 6,
      LANG_DAN = 7,
      LANG_ICE = 8,
      LANG_POR = 9,
      LANG_SPA = 10,
      LANG_CAT = 11,
      LANG_GAL = 12,
      LANG_ITA = 13,
      /// <summary>
      /// The named values run from 0 to 13 and then jump to 127, so casting an int between 14 and
      /// 126 gives an unnamed LANGUAGES value rather than an error.
      /// </summary>
      LANG_UNKNOWN = 127
   }


   public enum LINKTYPE:int
   {
      LT_URL = 0,
      LT_EMAIL = 1
   }


   public enum MODULESTATUS:int
   {
      MS_NOT_LOADED = 0,
      MS_LOADING = 1,
      MS_LOADED = 2
   }


   public enum OMR_FRAME:int
   {
   }


   public enum OMR_SENSE:int
   {
   }


   [Flags]
   public enum PAGESTATE:int
   {
   }


   public struct PREPROCINFO
   {
      /// <summary>
      /// Rotation is an IMG_ROTATE backed by int, so the struct is two ints, 8 bytes.
      /// </summary>
      public IMG_ROTATE Rotation;
      public int Slope;
   }


   public enum PROPERTYCATEGORY:int
   {
   }


   public enum PROPERTYTYPE:int
   {
      PT_BOOL = 0,
      PT_INT = 1,
      PT_STRING = 2,
      PT_ENUM = 3
   }


   /// <summary>
   /// Matches the IUnknown::QueryInterface slot. The object pointer comes first because the call
   /// goes through a raw function pointer, and the int result is an HRESULT to check.
   /// </summary>
   internal delegate int QueryInterfaceDelegate([In]IntPtr ptr, [In]ref Guid guid, out IntPtr pvObject);


   public enum RECOGNITIONMODULE:int
   {
      RM_AUTO = 0,
      RM_OMNIFONT_MOR = 1,
      RM_OMNIFONT_MTX = 2,
      RM_HNR = 3,
      RM_RER = 4,
      RM_OMR = 5,
      RM_BAR = 6
   }


   public enum RETAINCOLOR:int
   {
   }


   public enum RMTRADEOFF:int
   {
      TO_ACCURATE = 0,
      TO_BALANCED = 1,
      TO_FAST = 2
   }


   [Flags]
   public enum RM_FLAGS:int
   {
      /// <summary>
      /// Under [Flags], 1 is the lowest bit, so test it with (value &amp; RM_FLAGS.RM_OMNIFONT) !=
      /// 0.
      /// </summary>
      RM_OMNIFONT = 1
   }


   public enum RSDAS:int
   {
   }


   public enum RSDDX:int
   {
   }


   public enum RSDII:int
   {
   }


   public enum RSDLC:int
   {
   }


   public enum RSDOR:int
   {
   }


   public enum RSDPP:int
   {
      PP_A4 = 0,
      PP_LETTER = 1
   }


   public enum RSDPS:int
   {
      PS_FLATBED = 0
   }


   public enum RSDRS:int
   {
   }


   public enum RSDST:int
   {
   }


   [Guid("E3A7C9B1-4F2D-4A86-B5E0-9C1D6F8A2B37")]
   public struct RSDSUPPORTEDPAPER
   {
      public RSDPP PaperSize;
      public int Width;
      public int Height;
   }


   public enum SCCFG_LOC:int
   {
   }


   [Flags]
   public enum STSAPICONSTANTS:int
   {
      /// <summary>
      /// A zero member in a [Flags] enum means no bits are set. STSFLG_READONLY is bit 0, so
      /// STSFLG_DEFAULT | STSFLG_READONLY equals 1.
      /// </summary>
      STSFLG_DEFAULT = 0,
      STSFLG_READONLY = 1
   }


   public enum STSTYPES:int
   {
      STS_NONE = 0,
      STS_INT = 1,
      STS_BOOL = 2,
      STS_DOUBLE = 3,
      STS_STRING = 4,
      STS_ENUM = 5,
      STS_INT_ARRAY = 6,
      STS_BOOL_ARRAY = 7,
      STS_DOUBLE_ARRAY = 8,
      STS_STRING_ARRAY = 9
   }


   public enum UDSAVESTYLE:int
   {
      UD_SAVE_TEXT = 0,
      UD_SAVE_BINARY = 1
   }


   public enum UISTEP_IVMODE:int
   {
   }


   /// <summary>
   /// Backed by short to match the two-byte COM VARIANT_BOOL, where true is all bits set (-1). An
   /// int 1 cast to this type is therefore not True.
   /// </summary>
   public enum VARIANT_BOOL:short
   {
      False = 0,
      True = -1
   }


   public enum WFEXEC_STATE:int
   {
      WFEXEC_READY = 0,
      WFEXEC_RUNNING = 1,
      WFEXEC_FINISHED = 2,
      WFEXEC_FAILED = 3
   }


   public enum WFORIGIN:int
   {
      WFORIGIN_NEW = 0,
      WFORIGIN_FILE = 1
   }


   public enum WFPROCMODE:int
   {
      WFPM_NORMAL = 0
   }


   public enum WFSEVERITY:int
   {
      WFS_INFO = 0,
      WFS_WARNING = 1,
      WFS_ERROR = 2
   }


   public enum WFSTEP_TYPE:int
   {
      WFSTEP_LOAD = 0,
      WFSTEP_OCR = 1,
      WFSTEP_EXPORT = 2
   }


   public enum ZONETYPE:int
   {
      WT_FLOW = 0,
      WT_TABLE = 1,
      WT_GRAPHIC = 2,
      WT_AUTO = 3,
      WT_IGNORE = 4,
      WT_FORM = 5
   }

}
