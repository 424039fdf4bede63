/*
 * Defines the managed mirrors of the engine's C types: result codes and option enums that cross
 * the boundary as 32-bit integers, sequential-layout structs and classes whose field order and
 * fixed string sizes must match the native layout exactly, and holders for callbacks. Enums and
 * structs go by value or by reference, and classes go as pointers to their fields. The callback
 * holder classes keep delegates reachable while native code may still call them, because a
 * collected delegate leaves the engine with a dead function pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace Galtarix.OmniPageCSDK.ArgTypes
{
    // The values are the ones of stubs/capi/capi.h. Errors carry ERR_SEV_ERROR | ERR_FAC_ITF (RecAPI), so (int)rc >= 0 is success.
    public enum RECERR
    {
        /// <summary>
        /// REC_OK, RCERR_OK and STSMN_SUCCESS are aliases of 0, so a result compares equal to all
        /// three, and Enum.ToString on 0 may print any of these names.
        /// </summary>
        REC_OK = 0,
        RCERR_OK = 0,
        STSMN_SUCCESS = 0,
        /// <summary>
        /// This warning is positive, so it passes the (int)rc &gt;= 0 success test while not being
        /// equal to REC_OK; a check written as rc == REC_OK sorts it with the failures.
        /// </summary>
        APIP_NOMORE_WARN = 0x00040001,
        API_ERROR_ERR = unchecked((int)0x80040001),
        API_INIT_ERR = unchecked((int)0x80040002),
        API_LICENSEVALIDATION_ERR = unchecked((int)0x80040003),
        API_PARAMETER_ERR = unchecked((int)0x80040004),
        API_FILEOPEN_ERR = unchecked((int)0x80040005),
        STSMN_PARAMETER_ERR = unchecked((int)0x80040006),
        STSMN_NOSETTING_ERR = unchecked((int)0x80040007),
        RCERR_OEMFEAUNAVAIL = unchecked((int)0x80040008),
        API_OCR_ERR = unchecked((int)0x80040009),
    }

    /// <summary>Recognition languages; their values index the 127 slots of a LANG_ENA array.</summary>
    public enum LANGUAGES
    {
        LANG_ENG, LANG_GER, LANG_FRE, LANG_DUT, LANG_NOR, LANG_SWE, LANG_FIN, LANG_DAN,
        LANG_ICE, LANG_POR, LANG_SPA, LANG_CAT, LANG_GAL, LANG_ITA, LANG_POL, LANG_CZH, LANG_RUS, LANG_GRE,
        /// <summary>
        /// LANG_UNKNOWN equals the slot count, so as an index it lies one past the last slot (126)
        /// and names no entry of a LANG_ENA array.
        /// </summary>
        LANG_UNKNOWN = 127
    }

    /// <summary>
    /// One int per language slot; an array of these, indexed by LANGUAGES values, marks each
    /// language as disabled (0) or enabled (1).
    /// </summary>
    public enum LANG_ENA { DIS = 0, EN = 1 }

    public enum BAR_ENA { BAR_DIS = 0, BAR_EN = 1 }

    public enum STSTYPES
    {
        kRecSTSInt, kRecSTSBool, kRecSTSEnum, kRecSTSDouble, kRecSTSString, kRecSTSUString,
        kRecSTSIntArray, kRecSTSBoolArray, kRecSTSEnumArray, kRecSTSDoubleArray, kRecSTSBoolSet
    }

    /// <summary>
    /// Values are meant to be combined with |, and only one bit is defined so far.
    /// </summary>
    [Flags]
    public enum STSFLAGS
    {
        /// <summary>The setting is left out when settings are saved to a file.</summary>
        STSF_DONTSAVE = 1
    }

    public enum OUTPUTLEVEL { OUTLEVEL_BASIC, OUTLEVEL_ADVANCED }

    public enum IMF_FORMAT { FF_TIFNO, FF_TIFG4, FF_PNG, FF_JPG, FF_BMP, FF_PDF }

    public enum IMAGEINDEX { II_CURRENT, II_BW, II_ORIGINAL }

    public enum RSDPP { PP_A4, PP_LETTER, PP_LEGAL, PP_A5 }

    public enum RSDPO { PO_PORTRAIT, PO_LANDSCAPE }

    public enum RSDPS { PS_FLATBED, PS_ADF }

    public enum SCAN_INI { SI_DEFAULT, SI_FILE }

    public enum LANGUAGE_CODE { LCODE_ISO639_1, LCODE_ISO639_2, LCODE_NAME }

    public enum MANAGE_LANG { SET_LANG, ADD_LANG, REMOVE_LANG }

    public enum DOCOPENMODE { DOC_NORMAL }

    /// <summary>
    /// FTF_DEFAULT is 0 and sets no bit, so FTF_DEFAULT | FTF_MATCHCASE is the same as
    /// FTF_MATCHCASE.
    /// </summary>
    [Flags]
    public enum FindTextFlags { FTF_DEFAULT = 0, FTF_MATCHCASE = 1 }

    public enum FindTextAction { FTA_HIGHLIGHT, FTA_UNDERLINE, FTA_STRIKEOUT }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct SEnumTypeElement
    {
        /// <summary>
        /// Under CharSet.Ansi, id is marshaled as a pointer to an ANSI copy of the string, not as
        /// an inline buffer, and val follows that pointer in the layout.
        /// </summary>
        public string id;
        public int val;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct LANGUAGE_INFO
    {
        /// <summary>
        /// ByValTStr with CharSet.Unicode stores UTF-16 characters inline, and SizeConst counts
        /// characters including the terminator, so name keeps at most 63 characters and a longer
        /// value is cut.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string name;
        /// <summary>
        /// Four characters leave room for a three-letter code plus the terminator, for example "en"
        /// here and "eng" in iso639_2.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
        public string iso639_1;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
        public string iso639_2;
        public int codepage;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct KRECMODULEINFO
    {
        /// <summary>
        /// Under CharSet.Ansi these are 32-byte inline buffers, so name and version each hold at
        /// most 31 characters.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string name;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string version;
        /// <summary>
        /// Read this with the same sign test as any other RECERR: a negative value is an error for
        /// that module.
        /// </summary>
        public RECERR initcode;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct SIZE
    {
        public int cx;
        public int cy;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }

    /// <summary>
    /// Declared as a class, so in a P/Invoke call it crosses as a pointer to its fields, and native
    /// writes come back only when the parameter carries [Out], as in _kRecGetOCRCellInfo.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class CELL_INFO
    {
        public RECT rect;
        public int row;
        public int col;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class STATISTIC
    {
        public int lines;
        public int words;
        public int characters;
        public int suspectwords;
        public int confidence;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public class OUTPUTCONVERTERINFO
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string name;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string description;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string extension;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public class FoundText
    {
        public int page;
        public int position;
        public RECT rect;
        /// <summary>
        /// The inline UTF-16 buffer size comes from RecAPIPlus._FT_TEXTLEN, and it must match the
        /// native field or every later field and the struct size go out of step.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = Galtarix.OmniPageCSDK.CAPI.RecAPIPlus._FT_TEXTLEN)]
        public string text;
    }

    /// <summary>Progress of RecProcessPagesEx and kRecScanPages: called after each page.</summary>
    public class ONETOUCH_CB : IDisposable
    {
        public delegate void CallBackDelegate(int page, int percent, IntPtr context);

        /// <summary>
        /// The readonly field keeps the delegate reachable for as long as this object is, which a
        /// delegate created inline at the call site would not be.
        /// </summary>
        public readonly CallBackDelegate OneTouchCallBack;

        public ONETOUCH_CB(CallBackDelegate callback)
        {
            OneTouchCallBack = callback;
        }

        public void Dispose()
        {
            // GC.KeepAlive keeps the delegate reachable up to this point, so wrapping a native
            // call in a using block stops the collector from freeing it while the engine may still
            // call back; nothing else is released.
            GC.KeepAlive(OneTouchCallBack);
        }
    }

    public class PROGMON_CB
    {
        public delegate RECERR CallBackDelegate(int percent, IntPtr context);
    }

    public class CHECKWORD_CB
    {
        public delegate RECERR CallBackDelegate(IntPtr word, IntPtr context);
    }

    /// <summary>File I/O the engine does through the caller: open gives a handle, read/write move bytes, close ends it.</summary>
    public class IOStreamCB
    {
        /// <summary>
        /// The name is marshaled from UTF-8 into a managed string, and the returned IntPtr is the
        /// handle the engine later passes to Read, Write and Close.
        /// </summary>
        public delegate IntPtr OpenDelegate([MarshalAs(UnmanagedType.LPUTF8Str)] string name, int write);
        public delegate int ReadWriteDelegate(IntPtr handle, IntPtr buffer, int length);
        public delegate void CloseDelegate(IntPtr handle);

        public OpenDelegate Open;
        public ReadWriteDelegate Read;
        public ReadWriteDelegate Write;
        public CloseDelegate Close;
    }

    /// <summary>Keeps the IOStreamCB delegates alive while the engine holds their function pointers (open, read, write, close).</summary>
    public class IStreamAPI
    {
        /// <summary>
        /// Holding the IOStreamCB keeps all four delegates reachable; without this reference, the
        /// pointers in functions could outlive the delegates they were made from.
        /// </summary>
        internal readonly IOStreamCB callbacks;
        internal readonly IntPtr[] functions;

        public IStreamAPI(IOStreamCB cb)
        {
            callbacks = cb;
            // Marshal.GetFunctionPointerForDelegate throws on a null delegate, so all four members
            // of cb must be set, and reordering this array would give the engine the wrong
            // function in each slot.
            functions = new IntPtr[] { Marshal.GetFunctionPointerForDelegate(cb.Open), Marshal.GetFunctionPointerForDelegate(cb.Read),
                Marshal.GetFunctionPointerForDelegate(cb.Write), Marshal.GetFunctionPointerForDelegate(cb.Close) };
        }
    }
}
