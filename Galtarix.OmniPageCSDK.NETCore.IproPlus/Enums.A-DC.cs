/*
 * Declares the enumerations and plain data structs used by the wrapper classes, plus one delegate
 * type, AddRefReleaseDelegate, which takes a pointer and returns a uint. Every enum member has an
 * explicit value, so code that handles these types as integers depends on those values and not on
 * member names or declaration order.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace Galtarix.OmniPageCSDK.IproPlus
{

   [Guid("A74115DD-883A-4BAB-9E4D-A4A2A19B4F72")]
   public enum ACTIVEDOCMODE:int
   {
      ADM_ONE = 0,
      ADM_ALL = 1
   }


   public enum ANCHORCONTENT:int
   {
      AC_TEXT = 0,
      AC_BITMAP = 1,
      AC_BARCODE = 2,
      AC_LINE = 3,
      AC_LETTERS = 4,
      AC_SIZE = 5
   }


   /// <summary>
   /// The values 0 to 3 are sequential rather than single bits, so OR-ing two members yields
   /// another member's value instead of a combination.
   /// </summary>
   public enum ANCHORFLAG:int
   {
      AF_REGEXP = 0,
      AF_RECOGNIZE = 1,
      AF_REGEXPDIDNTMATCH = 2,
      AF_CHECKED = 3
   }


   /// <summary>
   /// AT_SIZE, 4, is one past the highest other member, AT_CHECK.
   /// </summary>
   public enum ANCHORTYPE:int
   {
      AT_POSITIONAL = 0,
      AT_SELECTOR = 1,
      AT_REFERENCE = 2,
      AT_CHECK = 3,
      AT_SIZE = 4
   }


   public enum ANCHOR_REF_POINT:int
   {
      REF_AUTO = 0,
      REF_CENTRE = 1,
      REF_TOP_LEFT = 2,
      REF_TOP_RIGHT = 3,
      REF_BOTTOM_LEFT = 4,
      REF_BOTTOM_RIGHT = 5
   }


   /// <summary>
   /// Values start at 1, so default(AUSPOST_ENC), which is 0, matches no named member. CELLMAPPING
   /// below starts at 1 as well.
   /// </summary>
   public enum AUSPOST_ENC:int
   {
      AUSPOST_ENC_CHARACTER = 1,
      AUSPOST_ENC_NUMERIC = 2,
      AUSPOST_ENC_RAW = 3
   }


   internal delegate uint AddRefReleaseDelegate([In]IntPtr ptr);


   public enum BAR_TYPE:int
   {
      BAR_EAN = 0,
      BAR_EAN_SUPPL = 1,
      BAR_UPC_A = 2,
      BAR_UPC_E = 3,
      BAR_ITF = 4,
      BAR_ITF_CDT = 5,
      BAR_C39 = 6,
      BAR_C39_CDT = 7,
      BAR_C39_SST = 8,
      BAR_C39_EXT = 9,
      BAR_C128 = 10,
      BAR_C128_CDT = 11,
      BAR_CB = 12,
      BAR_CB_NO_SST = 13,
      BAR_POSTNET = 14,
      BAR_A2of5 = 15,
      BAR_UCC128 = 16,
      BAR_2of5 = 17,
      BAR_C93 = 18,
      BAR_PATCH = 19,
      BAR_PDF417 = 20,
      BAR_PLANET = 21,
      BAR_C32 = 22,
      BAR_DMATRIX = 23,
      BAR_C39_NSS = 24,
      BAR_4STATE = 25,
      BAR_QR = 26,
      BAR_MAT25 = 27,
      BAR_4STATE_DK1 = 28,
      BAR_AZTEC = 29,
      BAR_CODE11 = 30,
      BAR_ITAPOST25 = 31,
      BAR_MSI = 32,
      BAR_BOOKLAND = 33,
      BAR_ITF14 = 34,
      BAR_EAN14 = 35,
      BAR_SSCC18 = 36,
      BAR_DATABAR_LTD = 37,
      BAR_DATABAR_EXP = 38,
      BAR_4STATE_USPS = 39,
      BAR_4STATE_AUSPOST = 40,
      /// <summary>
      /// BAR_SIZE, 41, is one past the highest barcode value, BAR_4STATE_AUSPOST at 40.
      /// </summary>
      BAR_SIZE = 41
   }


   /// <summary>
   /// Apart from B_OTH, every value is a single bit, but the enum has no Flags attribute. A
   /// combination such as B_LAT | B_GRE therefore prints as "6" rather than as member names.
   /// </summary>
   public enum BASIC_LANGUAGE_CHARSET:int
   {
      B_OTH = 0,
      B_BAS = 1,
      B_LAT = 2,
      B_GRE = 4,
      B_CYR = 8,
      B_ASN = 16,
      B_RTL = 32
   }


   [Guid("A1F6ABB6-773A-41A5-9344-4E63567C6116")]
   public enum CD_TYPE:int
   {
      CD_USERDICT = 0,
      CD_TRAINING = 1,
      CD_TEMPLATE = 2,
      CD_FORMTEMPLATE = 3,
      CD_PPTEMPLATE = 4,
      CD_BINDATA = 5,
      CD_STRDATA = 6,
      CD_WORKFLOW = 7,
      CD_FORMTEMPLATELIB = 8,
      CD_DOCCLASSIFIER = 9
   }


   [Guid("91719289-61DD-4496-99CD-0DE3D5506D17")]
   public enum CELLBORDERSTYLE:int
   {
      CB_UNKNOWN = 0,
      CB_AUTO = 1,
      CB_NONE = 2,
      CB_SINGLE = 3,
      CB_DOUBLE = 4
   }


   [Guid("0BCEDD53-20AF-4F09-A101-898769A41546")]
   public enum CELLMAPPING:int
   {
      CM_PIXELS = 1,
      CM_GRIDS = 2
   }


   public enum CHECKWORDRETURNCODE:int
   {
      CW_IMPOSSIBLE = 0,
      CW_UNLIKELY = 1,
      CW_UNRESOLVED = 2,
      CW_POSSIBLE = 3,
      CW_SURE = 4
   }


   /// <summary>
   /// The single-bit members can be combined, and the composite members are unions of them.
   /// FILTER_ALL is 31, which is DIGIT, UPPERCASE, LOWERCASE, PUNCTUATION and MISCELLANEOUS
   /// (1+2+4+8+16). FILTER_ALPHA is 6, which is UPPERCASE|LOWERCASE, and FILTER_NUMBERS is 33,
   /// which is DIGIT|PLUS. FILTER_USER_DICT uses bit 64, even though it is listed after the PLUS
   /// bits 128 to 512.
   /// </summary>
   [Flags]
   public enum CHR_FILTER:int
   {
      FILTER_DEFAULT = 0,
      FILTER_DIGIT = 1,
      FILTER_UPPERCASE = 2,
      FILTER_LOWERCASE = 4,
      FILTER_PUNCTUATION = 8,
      FILTER_MISCELLANEOUS = 16,
      FILTER_PLUS = 32,
      FILTER_PLUS_1 = 128,
      FILTER_PLUS_2 = 256,
      FILTER_PLUS_3 = 512,
      FILTER_USER_DICT = 64,
      FILTER_ALL = 31,
      FILTER_ALPHA = 6,
      FILTER_NUMBERS = 33,
      FILTER_SIZE = 1024
   }


   public enum COMB_SPLITTER_HEIGHT:int
   {
      HALF_HEIGHT = 0,
      FULL_HEIGHT = 1
   }


   public enum COMPRESSION_TRADEOFF:int
   {
      COMPRESSION_ADVANCED = 0,
      COMPRESSION_FAST = 1
   }


   /// <summary>
   /// C_EURASIA is 3 (EUROPE|ASIA), C_EURNAM is 33 (EUROPE|NAMERICA), and C_EURLAM is 17
   /// (EUROPE|LAMERICA). C_EURNAMOCE is 41, which is EUROPE|OCEANIA|NAMERICA (1+8+32). C_WORLD is
   /// 127, which sets all seven single bits.
   /// </summary>
   [Flags]
   public enum CONTINENT:int
   {
      C_EUROPE = 1,
      C_ASIA = 2,
      C_AFRICA = 4,
      C_OCEANIA = 8,
      C_LAMERICA = 16,
      C_NAMERICA = 32,
      C_INTERNATIONAL = 64,
      C_EURASIA = 3,
      C_EURNAM = 33,
      C_EURLAM = 17,
      C_EURNAMOCE = 41,
      C_WORLD = 127
   }


   /// <summary>
   /// DONTCARE is -1 here and in CONV_PAGERANGE, so the default value 0 means a concrete choice
   /// (1FILE, or ALL). In CONV_FORMATLEVEL, by contrast, DONTCARE is 0 and is therefore the
   /// default.
   /// </summary>
   [Guid("C4AF8174-7571-4F71-AC40-8B384450358D")]
   public enum CONV_FILEOPTIONS:int
   {
      CONV_FILEOPTIONS_DONTCARE = -1,
      CONV_FILEOPTIONS_1FILE = 0,
      CONV_FILEOPTIONS_1FILEPERPAGE = 1,
      CONV_FILEOPTIONS_BLANKPAGE = 2,
      CONV_FILEOPTIONS_1FILEPERIMAGE = 3
   }


   [Guid("482B6156-0A7D-4941-BE36-5C8D030144C3")]
   public enum CONV_FORMATLEVEL:int
   {
      CONV_FORMATLEVEL_DONTCARE = 0,
      CONV_FORMATLEVEL_NF = 1,
      CONV_FORMATLEVEL_RFP = 2,
      CONV_FORMATLEVEL_TP = 3,
      CONV_FORMATLEVEL_FP = 4,
      CONV_FORMATLEVEL_SP = 5
   }


   [Guid("52F0EFF9-B23D-4F64-B76C-B53E155B4932")]
   public enum CONV_PAGERANGE:int
   {
      CONV_PAGERANGE_DONTCARE = -1,
      CONV_PAGERANGE_ALL = 0,
      CONV_PAGERANGE_SELECTED = 1,
      CONV_PAGERANGE_CURRENT = 2,
      CONV_PAGERANGE_SELECTEDZONES = 3
   }


   [Guid("3EE4A331-CB3B-4253-AD72-112E23711063")]
   public enum CONV_TIMESTAMP:int
   {
      CONV_TIMESTAMP_NONE = 0,
      CONV_TIMESTAMP_CREATEFOLDER = 1,
      CONV_TIMESTAMP_ADDFILENAME = 2
   }


   public enum CREATEHANDWRINGPAGEMODE:int
   {
      CHP_FIND_HANDWRITING = 0,
      CHP_SEPARATE_HANDWRITING = 1
   }

   /// <summary>
   /// Both DCATTRIBUTE and DCMETAWORD hold plain managed strings, which are null in a default
   /// instance.
   /// </summary>
   public struct DCATTRIBUTE
   {
      public string Key;
      public string Value;
   }

   public struct DCMETAWORD
   {
      public string Value;
      public string Pattern;
   }


   [Guid("AE29B345-3A85-41BE-9FF7-8F7FADD8F698")]
   public enum DCMatchDecision:int
   {
      DCMD_UNDEFINED = 0,
      DCMD_CORRECT = 1,
      DCMD_MISCLASSIFIED = 2,
      DCMD_FALSE_NEGATIVE = 3,
      DCMD_FALSE_POSITIVE = 4,
      DCMD_REJECTED = 5
   }

   /// <summary>
   /// The left, top, right and bottom fields give a rectangle by its four edges. In a default
   /// instance, Words is null and Weight is 0, which is NGW_PROHIBITED rather than NGW_NON (-1).
   /// </summary>
   public struct DCNGRAM
   {
      public string[] Words;
      public string Value;
      public DCNGRAMWEIGHTS Weight;
      public int left;
      public int top;
      public int right;
      public int bottom;
      public int driftCX;
      public int driftCY;
      public int groupID;
   }


   [Guid("F756DE0C-B80B-4BF2-A6CF-0A904A814EFE")]
   public enum DCNGRAMWEIGHTS:int
   {
      NGW_NON = -1,
      NGW_PROHIBITED = 0,
      NGW_NORMAL = 1,
      NGW_LEVEL1 = 2,
      NGW_LEVEL2 = 3,
      NGW_MANDATORY = 4
   }


   [Guid("053EBF7B-B7E7-4E75-A417-34BB635010AC")]
   public enum DCProjectType:int
   {
      DCPT_OPEN = 0,
      DCPT_CLOSED = 1
   }
}
