/*
 * Wraps the SDK's native entry points, the underscore-prefixed calls, behind managed methods that
 * return the native RECERR code unchanged and convert output arguments into managed types. Most
 * wrappers receive a native string pointer, copy it into a String with Marshal.PtrToStringUni or
 * PtrToStringAnsi, and then, in the DC, warning and extension getters, hand the pointer back
 * through _kRecFree. Others fill a caller-sized StringBuilder, walk a packed block of scanner
 * names, or call a native function twice: first to learn a size, then with buffers of that size.
 * The many overloads add no logic of their own; each fills default arguments, mostly IntPtr.Zero
 * or null, and forwards to a fuller overload. The class also holds the SDK's numeric constants and
 * static dictionaries that keep callback delegates reachable.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using Galtarix.OmniPageCSDK.ArgTypes;
using System.Security;
using System.Drawing.Imaging;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Galtarix.OmniPageCSDK.CAPI
{
    /// <summary>
    /// RecAPI class is provided as a replacement for the RecAPI library class. It generates the
    /// method-signature for the unmanaged SDK C functions and declares a method with similar input arguments. 
    /// It calls the actual unmanaged function with arguments and returns the return value of the 
    /// actual SDK C function
    /// </summary>
    public sealed partial class RecAPI
    {
        /// <summary>
        /// The native call returns a pointer to a UTF-16 string; it is copied into ppFolder and
        /// then passed to _kRecFree, so no native memory reaches the caller. A zero pointer yields
        /// a null ppFolder, because PtrToStringUni returns null for IntPtr.Zero.
        /// </summary>
        public static RECERR kRecGetDCClassFolder(IntPtr hDCClass, out String ppFolder)
        {
            IntPtr pFolder;
            RECERR ret = _kRecGetDCClassFolder(hDCClass, out pFolder);
            // The copy has to come before _kRecFree; swapping the two lines would read the buffer
            // after it has been released.
            ppFolder = Marshal.PtrToStringUni(pFolder);
            _kRecFree(pFolder);
            return ret;
        }

        /// <summary>
        /// Looks up the value stored under pKey, with the same copy-then-free handling as the
        /// folder getter.
        /// </summary>
        public static RECERR kRecGetDCClassAttribute(IntPtr hDCClass, String pKey, out String ppValue)
        {
            IntPtr pValue;
            RECERR ret = _kRecGetDCClassAttribute(hDCClass, pKey, out pValue);
            ppValue = Marshal.PtrToStringUni(pValue);
            _kRecFree(pValue);
            return ret;
        }

        /// <summary>
        /// Returns the key and value pair that the native side places after pprevKey. Both pointers
        /// are copied to strings first, and only then are both freed, so neither string is read
        /// after release.
        /// </summary>
        public static RECERR kRecGetNextDCClassAttribute(IntPtr hDCClass, String pprevKey, out String ppKey, out String ppValue)
        {
            IntPtr pKey;
            IntPtr pValue;
            RECERR ret = _kRecGetNextDCClassAttribute(hDCClass, pprevKey, out pKey, out pValue);
            ppKey = Marshal.PtrToStringUni(pKey);
            ppValue = Marshal.PtrToStringUni(pValue);
            _kRecFree(pKey);
            _kRecFree(pValue);
            return ret;
        }

        /// <summary>
        /// The page number is an ordinary out Int32 and goes straight through; only the path needs
        /// copying and freeing.
        /// </summary>
        public static RECERR kRecGetDCDocumentOriginalPath(System.IntPtr hDCDocument, out String ppPath, out Int32 nPage)
        {
            IntPtr pPath;
            RECERR ret = _kRecGetDCDocumentOriginalPath(hDCDocument, out pPath, out nPage);
            ppPath = Marshal.PtrToStringUni(pPath);
            _kRecFree(pPath);
            return ret;
        }

        public static RECERR kRecGetDCDocumentAttribute(IntPtr hDCDocument, String Key, out String Value)
        {
            IntPtr pValue;
            RECERR ret = _kRecGetDCDocumentAttribute(hDCDocument, Key, out pValue);
            Value = Marshal.PtrToStringUni(pValue);
            _kRecFree(pValue);
            return ret;
        }

        /// <summary>
        /// Document-level counterpart of the class attribute walk: the pair after prevKey is copied
        /// out, then both native strings are freed.
        /// </summary>
        public static RECERR kRecGetNextDCDocumentAttribute(IntPtr hDCDocument, String prevKey, out String ppKey, out String ppValue)
        {
            IntPtr pKey;
            IntPtr pValue;
            RECERR ret = _kRecGetNextDCDocumentAttribute(hDCDocument, prevKey, out pKey, out pValue);
            ppKey = Marshal.PtrToStringUni(pKey);
            ppValue = Marshal.PtrToStringUni(pValue);
            _kRecFree(pKey);
            _kRecFree(pValue);
            return ret;
        }

        /// <summary>
        /// Gets identification string about list of of warnings, which occured in given document object when processing it by SDK functions.
        /// </summary>
        /// <param name="hDCDocument">handle of document class object.</param>
        /// <param name="text">on return string containing warnings.</param>
        /// <returns></returns>
        public static RECERR kRecGetDCDocumentWarnings(IntPtr hDCDocument, out string text)
        {
            IntPtr intStr;
            // Uses the wide-character native variant, which matches the UTF-16 decoding on the
            // next line.
            RECERR ret = _kRecGetDCDocumentWarningsW(hDCDocument, out intStr);
            text = System.Runtime.InteropServices.Marshal.PtrToStringUni(intStr);
            _kRecFree(intStr);
            return ret;
        }

        /// <summary>
        /// Gets identification string about list of warnings, which occured in given class object when processing it by SDK functions.
        /// </summary>
        /// <param name="hDCClass">handle of class object.</param>
        /// <param name="text">on return string containing warnings.</param>
        /// <returns></returns>
        public static RECERR kRecGetDCClassWarnings(IntPtr hDCClass, out string text)
        {
            IntPtr intStr;
            RECERR ret = _kRecGetDCClassWarningsW(hDCClass, out intStr);
            text = System.Runtime.InteropServices.Marshal.PtrToStringUni(intStr);
            _kRecFree(intStr);
            return ret;
        }

        /// <summary>
        /// Gets identification string about list of warnings, which occured in given project object when processing it by SDK functions.
        /// </summary>
        /// <param name="hDCProject">handle of project object.</param>
        /// <param name="text">on return string containing warnings.</param>
        /// <returns></returns>
        public static RECERR kRecGetDCProjectWarnings(IntPtr hDCProject, out string text)
        {
            IntPtr intStr;
            RECERR ret = _kRecGetDCProjectWarningsW(hDCProject, out intStr);
            text = System.Runtime.InteropServices.Marshal.PtrToStringUni(intStr);
            _kRecFree(intStr);
            return ret;
        }

        /// <summary>
        /// Internal helper that asks for the log file name belonging to the given file name and
        /// page of a project. The result is copied and then freed like the other DC strings.
        /// </summary>
        internal static RECERR kRecGetDCLogFileName(IntPtr hDCProject, String pFileName, Int32 nPage, out String pLogFileName)
        {
            IntPtr ptr;
            RECERR ret = _kRecGetDCLogFileName(hDCProject, pFileName, nPage, out ptr);
            pLogFileName = Marshal.PtrToStringUni(ptr);
            _kRecFree(ptr);
            return ret;
        }

        /// <summary>
        /// Gets the file extensions the SDK associates with an image format, as a single string. It
        /// is copied and freed in the same way.
        /// </summary>
        public static RECERR kRecGetImgFileExtensions(IMF_FORMAT format, out string extensions)
        {
            IntPtr ptr;
            var ret = _kRecGetImgFileExtensions(format, out ptr);
            extensions = Marshal.PtrToStringUni(ptr);
            _kRecFree(ptr);
            return ret;
        }

        public static RECERR kRecGetDCMetaWords(IntPtr hDCProject, LANGUAGES lang, out string pMetaWordsXml)
        {
            // This empty default never reaches the caller: the line after the native call always
            // overwrites it, with null if the native pointer is zero. The same holds in the
            // stop-word, n-gram and project-check wrappers below.
            pMetaWordsXml = string.Empty;
            IntPtr pMetaWordsXmlPtr;
            RECERR ret = _kRecGetDCMetaWords(hDCProject, lang, out pMetaWordsXmlPtr);
            pMetaWordsXml = Marshal.PtrToStringUni(pMetaWordsXmlPtr);
            _kRecFree(pMetaWordsXmlPtr);
            return ret;
        }

        public static RECERR kRecGetDCStopWords(IntPtr hDCProject, LANGUAGES lang, out string pStopWords)
        {
            pStopWords = string.Empty;
            IntPtr pStopWordsPtr;
            RECERR ret = _kRecGetDCStopWords(hDCProject, lang, out pStopWordsPtr);
            pStopWords = Marshal.PtrToStringUni(pStopWordsPtr);
            _kRecFree(pStopWordsPtr);
            return ret;
        }

        public static RECERR kRecGetDCClassNGrams(IntPtr hDCClass, LANGUAGES lang, out string pNGramsXml)
        {
            pNGramsXml = string.Empty;
            IntPtr pNGramsXmlPtr;
            RECERR ret = _kRecGetDCClassNGrams(hDCClass, lang, out pNGramsXmlPtr);
            pNGramsXml = Marshal.PtrToStringUni(pNGramsXmlPtr);
            _kRecFree(pNGramsXmlPtr);
            return ret;
        }

        /// <summary>
        /// The session id comes first here, unlike the other DC getters. The info text is copied
        /// and freed the same way.
        /// </summary>
        public static RECERR kRecCheckDCProject(Int32 sid, IntPtr hDCProject, out string pInfo)
        {
            pInfo = string.Empty;
            IntPtr intStr;
            RECERR ret = _kRecCheckDCProject(sid, hDCProject, out intStr);
            pInfo = System.Runtime.InteropServices.Marshal.PtrToStringUni(intStr);
            _kRecFree(intStr);
            return ret;
        }

        internal static RECERR ClassifyPageT(String pLibraryPath, String FileName, out String pMatch)
        {
            // The buffer is sized to REC_MAX_PATH, and its Capacity is passed as the limit, so the
            // native side writes into managed memory and nothing needs freeing. ToString returns
            // whatever text it placed there.
            StringBuilder pResult = new StringBuilder(RecAPI.REC_MAX_PATH);
            var ret = _ClassifyPageT(pLibraryPath, FileName, pResult, pResult.Capacity);
            pMatch = pResult.ToString();
            return ret;
        }

        public static RECERR kRecGetOCRCellInfo(IntPtr hPage, IMAGEINDEX iiImg, Int32 xZone, Int32 CellIndex, out CELL_INFO pCellInfo)
        {
            //Creating instance of parameter CELL_INFO as this reference is passed to native function
            pCellInfo = new CELL_INFO();

            // The object is created before the call, so pCellInfo is non-null even when the call
            // fails. It is passed without ref, so the native side fills this same instance.
            return _kRecGetOCRCellInfo(hPage, iiImg, xZone, CellIndex, pCellInfo);
        }

        public static RECERR kRecGetAutoBarTypes(Int32 sid, out BAR_ENA[] pBarEna)
        {
            // The array is always allocated with 41 entries before the call, whatever the session,
            // and it stays non-null when the call fails.
            pBarEna = new BAR_ENA[41];
            return _kRecGetAutoBarTypes(sid, pBarEna);
        }

        public static RECERR kRecGetAllScanners(out String[] pScanners)
        {
            IntPtr pScannerNames = IntPtr.Zero;
            Int32 nScanners = 0;
            // The native side reports a count and one block that holds every scanner name.
            RECERR err = _kRecGetAllScanners(out nScanners, out pScannerNames);

            // With no scanners the caller gets null rather than an empty array, and
            // _kRecDeleteScannerNames is not called. The native error code is still returned.
            if (nScanners == 0)
            {
                pScanners = null;
                return err;
            }
            // The finally block passes the block to _kRecDeleteScannerNames even if converting a
            // name throws partway through the loop.
            try
            {
                pScanners = new String[nScanners];
                IntPtr ptr = pScannerNames;
                for (int i = 0; i < nScanners; i++)
                {
                    pScanners[i] = Marshal.PtrToStringUni(ptr);
                    // The names lie end to end as null-terminated UTF-16 strings, so each step
                    // skips two bytes per character plus a two-byte terminator. For example, "ABC"
                    // advances the pointer by 3*2+2 = 8 bytes. The pointer is widened to Int64 for
                    // the arithmetic.
                    ptr = (IntPtr)((Int64)ptr + pScanners[i].Length * 2 + 2);
                }
            }
            finally
            {
                _kRecDeleteScannerNames(pScannerNames);
            }
            return err;
        }

        /// <summary>
        /// Session-scoped version of kRecGetAllScanners. It reads the same packed-name layout,
        /// handles a zero count the same way, and releases the block the same way.
        /// </summary>
        public static RECERR kRecGetScanners(Int32 sid, out String[] pScanners)
        {
            IntPtr pScannerNames = IntPtr.Zero;
            Int32 nScanners = 0;
            RECERR err = _kRecGetScanners(sid, out nScanners, out pScannerNames);
            if (nScanners == 0)
            {
                pScanners = null;
                return err;
            }
            try
            {
                pScanners = new String[nScanners];
                IntPtr ptr = pScannerNames;
                for (int i = 0; i < nScanners; i++)
                {
                    pScanners[i] = Marshal.PtrToStringUni(ptr);
                    ptr = (IntPtr)((Int64)ptr + pScanners[i].Length * 2 + 2);
                }
            }
            finally
            {
                _kRecDeleteScannerNames(pScannerNames);
            }
            return err;
        }
        public static RECERR kRecScanInit(IntPtr hWnd, String pScanIni, SCAN_INI iniLoc, String pISIScustID)
        {
            return _kRecScanInit(hWnd, pScanIni, iniLoc, pISIScustID);
        }

        /// <summary>
        /// Forwards to the native init with IntPtr.Zero as the window handle.
        /// </summary>
        public static RECERR kRecScanInit(String pScanIni, SCAN_INI iniLoc, String pISIScustID)
        {
            return _kRecScanInit(IntPtr.Zero, pScanIni, iniLoc, pISIScustID);
        }

        /// <summary>
        /// Calls the overload that takes a window handle, passing IntPtr.Zero.
        /// </summary>
        public static RECERR kRecScannerWizard(String pProduct)
        {
            return kRecScannerWizard(IntPtr.Zero, pProduct);
        }

        public static RECERR kRecScannerWizardByName(String pScanner, String pProduct, bool bSilent)
        {
            return kRecScannerWizardByName(IntPtr.Zero, pScanner, pProduct, bSilent);
        }

        public static RECERR kRecSetScannerSelected(Int32 sid, String pScanner)
        {
            // The third native argument is always passed as IntPtr.Zero.
            return _kRecSetScannerSelected(sid, pScanner, IntPtr.Zero);
        }

        public static RECERR kRecGetScannerSelected(Int32 sid, out String pScanner)
        {
            IntPtr ptr;
            // The native pointer is decoded as UTF-16; a zero pointer gives a null pScanner.
            RECERR err = _kRecGetScannerSelected(sid, out ptr);
            pScanner = Marshal.PtrToStringUni(ptr);
            return err;
        }

        public static RECERR kRecGetScanner(Int32 sid, out String pScanner)
        {
            IntPtr ptr;
            RECERR err = _kRecGetScanner(sid, out ptr);
            pScanner = Marshal.PtrToStringUni(ptr);
            return err;
        }

        public static RECERR kRecGetScannerManufacturer(Int32 sid, out String pManufacturer)
        {
            // A fixed 256-character buffer is used, and 256 is passed as its size. The model and
            // version getters below do the same.
            StringBuilder str = new StringBuilder(256);
            RECERR err = _kRecGetScannerManufacturer(sid, str, 256);
            pManufacturer = str.ToString();
            return err;
        }

        public static RECERR kRecGetScannerModel(Int32 sid, out String pModel)
        {
            StringBuilder str = new StringBuilder(256);
            RECERR err = _kRecGetScannerModel(sid, str, 256);
            pModel = str.ToString();
            return err;
        }

        public static RECERR kRecGetScannerVersion(Int32 sid, out String pVersion)
        {
            StringBuilder str = new StringBuilder(256);
            RECERR err = _kRecGetScannerVersion(sid, str, 256);
            pVersion = str.ToString();
            return err;
        }

        public static RECERR kRecGetScannerSizesSupported(Int32 sid, RSDPP[] PaperSizes, RSDPO[] Orientations, RSDPS PaperSource)
        {
            // The entry count is the shorter of the two arrays. For example, 10 paper sizes and 6
            // orientations give a size of 6.
            UIntPtr size = (UIntPtr)Math.Min(PaperSizes.Length, Orientations.Length);
            return kRecGetScannerSizesSupported_(sid, ref size, PaperSizes, Orientations, PaperSource);
        }

        public static RECERR kRecGetScannerSizesSupported(Int32 sid, ref UIntPtr size, RSDPP[] PaperSizes, RSDPO[] Orientations, RSDPS PaperSource)
        {
            // The requested count may not exceed either array. For example, a size of 8 with
            // arrays of 10 and 6 throws before any native call is made.
            if ((Int32)size > Math.Min(PaperSizes.Length, Orientations.Length))
            {
                throw new ArgumentOutOfRangeException("size");
            }
            return kRecGetScannerSizesSupported_(sid, ref size, PaperSizes, Orientations, PaperSource);
        }

        /// <summary>
        /// Two-phase query: the first call passes null arrays and a zero size, and reads the count
        /// the native side writes back into size. The arrays are then allocated to that count and
        /// the call is repeated. For example, a reported 5 gives two 5-element arrays.
        /// </summary>
        public static RECERR kRecGetScannerSizesSupported(Int32 sid, out RSDPP[] PaperSizes, out RSDPO[] Orientations, RSDPS PaperSource)
        {
            UIntPtr size = UIntPtr.Zero;
            RECERR err = kRecGetScannerSizesSupported_(sid, ref size, null, null, PaperSource);
            // If the count query fails, both out arrays are null and the second call is skipped.
            if (err != RECERR.STSMN_SUCCESS)
            {
                PaperSizes = null;
                Orientations = null;
                return err;
            }
            PaperSizes = new RSDPP[(Int32)size];
            Orientations = new RSDPO[(Int32)size];
            return kRecGetScannerSizesSupported_(sid, ref size, PaperSizes, Orientations, PaperSource);
        }

        public static RECERR kRecSetScanPaperSize(Int32 sid, SIZE pPaperSize)
        {
            // The ref applies to this method's own copy of the struct, so any change the native
            // side makes is not seen by the caller.
            return _kRecSetScanPaperSize(sid, ref pPaperSize);
        }

        public static RECERR kRecSetScanArea(Int32 sid, RECT pRect)
        {
            return _kRecSetScanArea(sid, ref pRect);
        }

        public static RECERR kRecScanPages(Int32 sid, String pImgFile, IMF_FORMAT ImgFileFormat, ONETOUCH_CB callback)
        {
            RECERR err = RECERR.API_ERROR_ERR;
            // The using block disposes the callback object when the scan call returns or throws; a
            // null callback is allowed, because using skips disposal of null.
            using (callback)
            {
                ONETOUCH_CB.CallBackDelegate callbackDel = null;
                // Without a callback object, a null delegate goes to the native scan.
                if (callback != null)
                    callbackDel = callback.OneTouchCallBack;
                err = _kRecScanPages(sid, pImgFile, ImgFileFormat, callbackDel, IntPtr.Zero);
            }
            return err;
        }

        public static RECERR kRecSettingGetHandle(IntPtr root_of_query, string symb_name, out IntPtr ret_handle)
        {
            // The trailing IntPtr.Zero stands in for the has_setting output, which this overload
            // does not return.
            return _kRecSettingGetHandle(root_of_query, symb_name, out ret_handle, IntPtr.Zero);
        }

        public static RECERR kRecSettingGetHandle(string symb_name, out IntPtr ret_handle, [MarshalAs(UnmanagedType.Bool)] out bool has_setting)
        {
            // Forwards with IntPtr.Zero as the query root.
            return kRecSettingGetHandle(IntPtr.Zero, symb_name, out ret_handle, out has_setting);
        }

        public static RECERR kRecSettingGetHandle(string symb_name, out IntPtr ret_handle)
        {
            return _kRecSettingGetHandle(IntPtr.Zero, symb_name, out ret_handle, IntPtr.Zero);
        }

        public static RECERR kRecSettingGetName(IntPtr node, out string the_name)
        {
            IntPtr namePtr = IntPtr.Zero;
            RECERR err = _kRecSettingGetName(node, out namePtr);
            // Setting names are decoded as ANSI. The UString getters below use UTF-16 instead.
            the_name = Marshal.PtrToStringAnsi(namePtr);
            return err;
        }

        public static RECERR kRecSettingGetFirstChild(IntPtr the_parent, out IntPtr the_child)
        {
            // The first child is taken as the next child after IntPtr.Zero.
            return kRecSettingGetNextChild(the_parent, IntPtr.Zero, out the_child);
        }

        public static RECERR kRecSettingGetString(Int32 sid, IntPtr sett, out string the_value)
        {
            IntPtr valuePtr = IntPtr.Zero;
            RECERR err = _kRecSettingGetString(sid, sett, out valuePtr);
            the_value = Marshal.PtrToStringAnsi(valuePtr);
            return err;
        }

        public static RECERR kRecSettingGetUString(Int32 sid, IntPtr sett, out string the_value)
        {
            IntPtr valuePtr = IntPtr.Zero;
            RECERR err = _kRecSettingGetUString(sid, sett, out valuePtr);
            the_value = Marshal.PtrToStringUni(valuePtr);
            return err;
        }

        /// <summary>
        /// The native call gives only a pointer, so the element count comes from
        /// kRecSettingGetSizeOfArray, and that many ints are copied. For example, 3 elements means
        /// 12 bytes. The code returned on success is the size query's result.
        /// </summary>
        public static RECERR kRecSettingGetIntArray(Int32 sid, IntPtr sett, out int[] the_value)
        {
            IntPtr intPtrArray = IntPtr.Zero;
            RECERR ret = _kRecSettingGetIntArray(sid, sett, out intPtrArray);
            if (ret == RECERR.STSMN_SUCCESS)
            {
                Int32 arraySize = 0;
                ret = kRecSettingGetSizeOfArray(sett, out arraySize);
                the_value = new int[arraySize];
                Marshal.Copy(intPtrArray, the_value, 0, arraySize);
            }
            else
            {
                // On failure of the first native call the array is null, not empty.
                the_value = null;
            }
            return ret;
        }

        /// <summary>
        /// Same flow as the int version, with 8-byte doubles: 3 elements copy 24 bytes.
        /// </summary>
        public static RECERR kRecSettingGetDoubleArray(Int32 sid, IntPtr sett, out double[] the_value)
        {
            IntPtr intPtrArray = IntPtr.Zero;
            RECERR ret = _kRecSettingGetDoubleArray(sid, sett, out intPtrArray);
            if (ret == RECERR.STSMN_SUCCESS)
            {
                Int32 arraySize = 0;
                ret = kRecSettingGetSizeOfArray(sett, out arraySize);
                the_value = new double[arraySize];
                Marshal.Copy(intPtrArray, the_value, 0, arraySize);
            }
            else
            {
                the_value = null;
            }
            return ret;
        }

        public static RECERR kRecSettingGetStringDefault(IntPtr sett, out string the_default)
        {
            IntPtr defaultPtr = IntPtr.Zero;
            RECERR err = _kRecSettingGetStringDefault(sett, out defaultPtr);
            the_default = Marshal.PtrToStringAnsi(defaultPtr);
            return err;
        }

        public static RECERR kRecSettingGetUStringDefault(IntPtr sett, out string the_default)
        {
            IntPtr defaultPtr = IntPtr.Zero;
            RECERR err = _kRecSettingGetUStringDefault(sett, out defaultPtr);
            the_default = Marshal.PtrToStringUni(defaultPtr);
            return err;
        }

        /// <summary>
        /// Default-value variant. It takes no session id; the element count again comes from
        /// kRecSettingGetSizeOfArray.
        /// </summary>
        public static RECERR kRecSettingGetIntArrayDefault(IntPtr sett, out int[] the_value)
        {
            IntPtr intPtrArray = IntPtr.Zero;
            RECERR ret = _kRecSettingGetIntArrayDefault(sett, out intPtrArray);
            if (ret == RECERR.STSMN_SUCCESS)
            {
                Int32 arraySize = 0;
                ret = kRecSettingGetSizeOfArray(sett, out arraySize);
                the_value = new int[arraySize];
                Marshal.Copy(intPtrArray, the_value, 0, arraySize);
            }
            else
            {
                the_value = null;
            }
            return ret;
        }

        public static RECERR kRecSettingGetDoubleArrayDefault(IntPtr sett, out double[] the_value)
        {
            IntPtr intPtrArray = IntPtr.Zero;
            RECERR ret = _kRecSettingGetDoubleArrayDefault(sett, out intPtrArray);
            if (ret == RECERR.STSMN_SUCCESS)
            {
                Int32 arraySize = 0;
                ret = kRecSettingGetSizeOfArray(sett, out arraySize);
                the_value = new double[arraySize];
                Marshal.Copy(intPtrArray, the_value, 0, arraySize);
            }
            else
            {
                the_value = null;
            }
            return ret;
        }

        public static RECERR kRecSettingGetSymbolic(Int32 sid, IntPtr sett, out string the_value)
        {
            // Starts with a 32-character buffer. maxStringLen is passed by ref, so after the first
            // call it holds whatever length the native side wrote back.
            uint maxStringLen = 32;
            StringBuilder buf = new StringBuilder((int)maxStringLen);
            RECERR err = _kRecSettingGetSymbolic(sid, sett, buf, ref maxStringLen);
            // On STSMN_PARAMETER_ERR the buffer is grown to the written-back length, and the call
            // is made once more.
            if (err == RECERR.STSMN_PARAMETER_ERR)
            {
                // EnsureCapacity returns the resulting capacity; if that is still below the
                // requested length, the method returns null with the parameter error.
                if ((UInt32)buf.EnsureCapacity((int)maxStringLen) < maxStringLen)
                {
                    the_value = null;
                    return err;
                }
                // The retry's result code replaces the first one and is what the caller receives.
                err = _kRecSettingGetSymbolic(sid, sett, buf, ref maxStringLen);
            }
            // ToString stops at the buffer's current length, which the native call sets.
            the_value = buf.ToString();
            return err;
        }

        /// <summary>
        /// Of the three overloads, this one returns both the string and the int value of an enum
        /// element. The others pass IntPtr.Zero for the output they drop.
        /// </summary>
        public static RECERR kRecSettingGetEnumElement(IntPtr sett, Int32 index, out string str_value, out Int32 int_value)
        {
            IntPtr strStr = IntPtr.Zero;
            RECERR err = _kRecSettingGetEnumElement(sett, index, out strStr, out int_value);
            str_value = Marshal.PtrToStringAnsi(strStr);
            return err;
        }

        public static RECERR kRecSettingGetEnumElement(IntPtr sett, Int32 index, out int int_value)
        {
            return _kRecSettingGetEnumElement_IntValue(sett, index, IntPtr.Zero, out int_value);
        }

        public static RECERR kRecSettingGetEnumElement(IntPtr sett, Int32 index, out string str_value)
        {
            IntPtr intPtr = IntPtr.Zero;
            RECERR err =  _kRecSettingGetEnumElement_StrValue(sett, index, out intPtr, IntPtr.Zero);
            str_value = Marshal.PtrToStringAnsi(intPtr);
            return err;
        }

        /// <summary>
        /// Reads the setting's declared array length first. A shorter new_value is rejected with
        /// STSMN_PARAMETER_ERR; a longer one is passed through. For example, with length 4, a
        /// 3-element array fails and a 6-element array goes to the native call.
        /// </summary>
        public static RECERR kRecSettingSetIntArray(Int32 sid, IntPtr sett, Int32[] new_value)
        {
            Int32 arraySize = 0;
            RECERR ret = kRecSettingGetSizeOfArray(sett, out arraySize);
            if (arraySize > new_value.Length)
                return RECERR.STSMN_PARAMETER_ERR;
            if (ret != RECERR.STSMN_SUCCESS)
                return ret;
            return _kRecSettingSetIntArray(sid, sett, new_value);
        }

        /// <summary>
        /// Same length rule as the int array setter, applied to doubles.
        /// </summary>
        public static RECERR kRecSettingSetDoubleArray(Int32 sid, IntPtr sett, double[] new_value)
        {
            Int32 arraySize = 0;
            RECERR ret = kRecSettingGetSizeOfArray(sett, out arraySize);
            if (arraySize > new_value.Length)
                return RECERR.STSMN_PARAMETER_ERR;
            if (ret != RECERR.STSMN_SUCCESS)
                return ret;
            return _kRecSettingSetDoubleArray(sid, sett, new_value);
        }

        /// <summary>
        /// The creation overloads chain toward the full one: omitted arguments become IntPtr.Zero
        /// for the root and null for enum_elements.
        /// </summary>
        public static RECERR kRecSettingCreateInt(out IntPtr created_setting, STSTYPES type, string symb_name, STSFLAGS flags, Int32 def_value, SEnumTypeElement[] enum_elements)
        {
            return kRecSettingCreateInt(out created_setting, type, IntPtr.Zero, symb_name, flags, def_value, enum_elements);
        }

        public static RECERR kRecSettingCreateInt(out IntPtr created_setting, STSTYPES type, IntPtr root_of_creation, string symb_name, STSFLAGS flags, Int32 def_value)
        {
            return kRecSettingCreateInt(out created_setting, type, root_of_creation, symb_name, flags, def_value, null);
        }

        public static RECERR kRecSettingCreateInt(out IntPtr created_setting, STSTYPES type, string symb_name, STSFLAGS flags, Int32 def_value)
        {
            return kRecSettingCreateInt(out created_setting, type, IntPtr.Zero, symb_name, flags, def_value);
        }

        public static RECERR kRecSettingCreateDoubleArray(out IntPtr created_setting, IntPtr root_of_creation, string symb_name, STSFLAGS flags, double[] def_value)
        {
            // The element count passed to the native side is def_value.Length, so a null def_value
            // throws NullReferenceException before any native call.
            return _kRecSettingCreateDoubleArray(out created_setting, root_of_creation, symb_name, def_value.Length, flags, def_value);
        }

        public static RECERR kRecSettingSave(Int32 sid, String filename, bool save_all, bool append)
        {
            // Forwards with IntPtr.Zero in place of a setting node.
            return kRecSettingSave(sid, IntPtr.Zero, filename, save_all, append);
        }
        /// <summary>
        /// These values are static readonly, not const, so they cannot appear in switch labels,
        /// attribute arguments or other constant expressions. REC_WHITE fills the low 24 bits,
        /// while the undefined and transparent markers sit at bits 24 and 25, above that range.
        /// </summary>
        public static readonly UInt32 REC_UNDEF_COLOR = 0x01000000;
        public static readonly UInt32 REC_TRANSPARENT_COLOR = 0x02000000;
        public static readonly UInt32 REC_DEFAULT_COLOR = 0x80000000;
        /// <summary>
        /// REC_DEFAULT_BGCOLOR keeps REC_DEFAULT_COLOR's top bit and adds 0x00800000, so a test for
        /// the top bit alone matches both values.
        /// </summary>
        public static readonly UInt32 REC_DEFAULT_BGCOLOR = 0x80800000;
        public static readonly UInt32 REC_BLACK = 0x00000000;
        public static readonly UInt32 REC_WHITE = 0x00FFFFFF;
        /// <summary>
        /// The UI_ values are single-bit flags meant to be ORed together; UI_LITERAL has no bits
        /// set. For example, UI_CHSET_LWR | UI_CHSET_DIG = 0x00000500. UI_ALWAYS_OK sets all 32
        /// bits.
        /// </summary>
        public static readonly UInt32 UI_LITERAL = 0x00000000;
        public static readonly UInt32 UI_REGEXP = 0x00000001;
        public static readonly UInt32 UI_WLIST = 0x00000002;
        public static readonly UInt32 UI_WLISTF = 0x00000004;
        public static readonly UInt32 UI_CASESENSITIVE = 0x00000008;
        public static readonly UInt32 UI_LENGTH = 0x00000080;
        public static readonly UInt32 UI_CHSET_LWR = 0x00000100;
        public static readonly UInt32 UI_CHSET_UPR = 0x00000200;
        public static readonly UInt32 UI_CHSET_DIG = 0x00000400;
        public static readonly UInt32 UI_CHSET_SPC = 0x00000800;
        public static readonly UInt32 UI_CHSET_NUM = 0x00001000;
        public static readonly UInt32 UI_CHSET_DOT = 0x00002000;
        public static readonly UInt32 UI_CHSET_CMA = 0x00004000;
        public static readonly UInt32 UI_CHSET_HYP = 0x00008000;
        public static readonly UInt32 UI_CHSET_SLA = 0x00010000;
        public static readonly UInt32 UI_CHSET_OTH = 0x00020000;
        public static readonly UInt32 UI_ALWAYS_OK = 0xffffffff;
        /// <summary>
        /// IMGF_SCANNER is an IntPtr of -1, for places that expect a handle, while IMGF_NEXTPAGE is
        /// the same -1 as an Int32 page index.
        /// </summary>
        public static readonly IntPtr IMGF_SCANNER = new IntPtr(-1);
        public static readonly Int32 IMGF_NEXTPAGE = (-1);
        public static readonly Int32 IMGF_FIRSTPAGE = 0;
        public static readonly Int32 RSDPP_TOLERANCE = 120;
        /// <summary>
        /// SPEC_VAL is Int32.MaxValue held as UInt32. AUTOBRIGHTNESS has the same value, so the two
        /// cannot be told apart.
        /// </summary>
        public static readonly UInt32 SPEC_VAL = 0x7fffffff;
        public static readonly UInt32 INV_SPECID = 0xffffffff;
        public static readonly UInt32 LAST_SPECID = 0xfffffffe;
        /// <summary>
        /// RE_ERROR_LEVEL_MASK covers the low seven bits, RE_SUSPECT_THR is bit 6 inside that
        /// range, and RE_SUSPECT_WORD is bit 7 above it. For example, 0xC5 &amp; 127 = 69, and 0xC5
        /// &amp; 128 is nonzero.
        /// </summary>
        public static readonly UInt32 RE_SUSPECT_WORD = 128;
        public static readonly UInt32 RE_SUSPECT_THR = 64;
        public static readonly UInt32 RE_ERROR_LEVEL_MASK = 127;
        public static readonly UInt32 INFINITE = 0xffffffff;
        public static readonly UInt32 AUTOBRIGHTNESS = SPEC_VAL;
        /// <summary>
        /// Copied from _MAXSECTNAMELEN when the type is initialized.
        /// </summary>
        public static readonly Int32 MAXSECTNAMELEN = _MAXSECTNAMELEN;
        public static readonly Int32 MAXCPNAMELEN = 32;
        public static readonly Int32 DICTDESCLEN = 64;
        public static readonly Int32 MAXUDITEMLEN = 64;
        /// <summary>
        /// ERR_SEV_ERROR is the top bit, and ERR_FAC_ITF is bit 18 (0x00040000).
        /// </summary>
        public static readonly UInt32 ERR_SEV_ERROR = 0x80000000;
        public static readonly UInt32 ERR_FAC_ITF = 0x00040000;
        public static readonly Int32 RECAPI_VERSION = 2030;
        /// reserved. do not use.
        public static readonly Char UNICODE_REJECTED = '\uFFFD';
        /// reserved. do not use.
        public static readonly Char UNICODE_MISSING = '\uFFFF';

        /// <summary>
        /// Maps an IntPtr key to the check-word delegates registered under it, each with a bool.
        /// While an entry stays here, its delegates stay reachable by the garbage collector.
        /// </summary>
        internal static ConcurrentDictionary<IntPtr, Dictionary<CHECKWORD_CB.CallBackDelegate, bool>> checkWordCallBacks =
           new ConcurrentDictionary<IntPtr, Dictionary<CHECKWORD_CB.CallBackDelegate, bool>>();

        /// <summary>
        /// Static, shared by all callers, and null until it is assigned.
        /// </summary>
        static IStreamAPI g_StreamAPI = null;
        /// <summary>
        /// Progress-monitor delegates keyed by an Int32; as with checkWordCallBacks, holding them
        /// here keeps them reachable while their entries remain.
        /// </summary>
        internal static ConcurrentDictionary<Int32, PROGMON_CB.CallBackDelegate> progressMonitors =
            new ConcurrentDictionary<Int32, PROGMON_CB.CallBackDelegate>();

    }
}
