/*
 * Wraps the native recapiplus library for .NET callers: most members are P/Invoke declarations
 * returning a RECERR code, and the rest are thin managed wrappers that convert arguments before
 * and after the native call. ToNative turns string lists into null-terminated arrays of unmanaged
 * UTF-16 pointers, and FreeNative releases them in a finally block, so that memory lives only for
 * one native call. Some output objects (statistics, format info, found text) are created in
 * managed code and filled by the native side through [Out] parameters. RecInitPlus and RecQuitPlus
 * bracket a session and both reset the callback lists held by RecAPI, while document, page and
 * search handles travel between calls as opaque IntPtr values.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Security;
using System.Drawing.Imaging;
using Galtarix.OmniPageCSDK;
using Galtarix.OmniPageCSDK.ArgTypes;
using System.Collections.Generic;

namespace Galtarix.OmniPageCSDK.CAPI
{
    [SecuritySafeCritical]
    public sealed class RecAPIPlus
    {
        public static readonly int RECAPIPLUS_VERSION = 2100;

        /// <summary>
        /// Given without a file extension so the runtime can resolve the platform-specific library
        /// file name when loading.
        /// </summary>
        private const String RECAPIPLUSDLL = "recapiplus";

        /// <summary>
        /// Declared const so it can appear where C# requires a compile-time constant, such as
        /// attribute arguments; FT_TEXTLEN exposes the same value publicly as a readonly field.
        /// </summary>
        internal const int _FT_TEXTLEN = 256;
        public static readonly int FT_TEXTLEN = _FT_TEXTLEN;

        public static readonly int FT_FIRST = 0;
        public static readonly int FT_LAST = -1;

        /// <summary>
        /// Entry points ending in W take UTF-16 strings and so are declared with CharSet.Unicode;
        /// none of the Ansi declarations in this class pass strings.
        /// </summary>
        [DllImport(RECAPIPLUSDLL, EntryPoint = "RecInitPlusW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _RecInitPlus(String companyName, String productName);

        public static RECERR RecInitPlus(String companyName, String productName)
        {
            RECERR rc = _RecInitPlus(companyName, productName);

            // The callback lists are emptied whatever the native result, so delegates registered
            // before this call are not kept into the new session.
            RecAPI.progressMonitors.Clear();
            RecAPI.checkWordCallBacks.Clear();

            // Codes that are zero or positive count as success here, so a warning code still leads
            // to handle setup; a negative code skips it and is returned as is.
            if ((int)rc >= 0)
            {
                // An exception from handle setup is caught, and the caller still receives the
                // native code rc.
                try
                {
                    Settings.InitHandles();
                    Settings.InitHandlesPlus();
                }
                catch (Exception)
                {
                }
            }
                return rc;
        }

        [DllImport(RECAPIPLUSDLL, EntryPoint = "RecQuitPlus", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _RecQuitPlus();

        public static RECERR RecQuitPlus()
        {

            // The managed callback lists are cleared after the native quit returns, mirroring the
            // reset done in RecInitPlus.
            RECERR rc = _RecQuitPlus();
            RecAPI.progressMonitors.Clear();
            RecAPI.checkWordCallBacks.Clear();
            return rc;
        }

        #region Internal Settings & Utility Operations

        [DllImport(RECAPIPLUSDLL, EntryPoint = "RecSaveSettingsW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR RecSaveSettings(int sid, String stsFilename);

        [DllImport(RECAPIPLUSDLL, EntryPoint = "RecLoadSettingsW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR RecLoadSettings(int sid, String stsFilename);

        [DllImport(RECAPIPLUSDLL, EntryPoint = "RecSetDefaultSettings", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR RecSetDefaultSettings(int sid);

        [DllImport(RECAPIPLUSDLL, EntryPoint = "RecSetOCRThreadCount", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR RecSetOCRThreadCount(int sid, int thCount);

        [DllImport(RECAPIPLUSDLL, EntryPoint = "RecGetOCRThreadCount", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR RecGetOCRThreadCount(int sid, out int thCount);
        #endregion

        #region Document Operations

        /// <summary>
        /// The handle written to hDoc is what the page, statistics and text calls below take as
        /// hDoc, and is later passed to RecCloseDoc.
        /// </summary>
        [DllImport(RECAPIPLUSDLL, EntryPoint = "RecCreateDocW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR RecCreateDoc(int sid, String DocFile, out IntPtr hDoc, DOCOPENMODE mode);

        [DllImport(RECAPIPLUSDLL, EntryPoint = "RecOpenDocW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR RecOpenDoc(int sid, String DocFile, out IntPtr hDoc);

        [DllImport(RECAPIPLUSDLL, EntryPoint = "RecDeleteDocW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR RecDeleteDoc(String DocName);

        [DllImport(RECAPIPLUSDLL, EntryPoint = "RecCloseDoc", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR RecCloseDoc(int sid, IntPtr hDoc);

        [DllImport(RECAPIPLUSDLL, EntryPoint = "RecSaveDocW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR RecSaveDoc(int sid, IntPtr hDoc, string DocFile);

        [DllImport(RECAPIPLUSDLL, EntryPoint = "RecGetPageCount", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR RecGetPageCount(int sid, IntPtr hDoc, out int nPages);

        [DllImport(RECAPIPLUSDLL, EntryPoint = "RecInsertPage", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR RecInsertPage(int sid, IntPtr hDoc, IntPtr hPage, int iPage);

        [DllImport(RECAPIPLUSDLL, EntryPoint = "RecUpdatePage", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR RecUpdatePage(int sid, IntPtr hDoc, int iPage, IntPtr hPage);


        [DllImport(RECAPIPLUSDLL, EntryPoint = "RecGetPage", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR RecGetPage(int sid, IntPtr hDoc, int iPage, out IntPtr hPage);

        [DllImport(RECAPIPLUSDLL, EntryPoint = "RecDeletePage", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR RecDeletePage(int sid, IntPtr hDoc, int iPage);

        [DllImport(RECAPIPLUSDLL, EntryPoint = "RecMovePage", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR RecMovePage(int sid, IntPtr hDoc, int iPageFrom, int iPageTo);

        [DllImport(RECAPIPLUSDLL, EntryPoint = "RecConvert2DocW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR RecConvert2Doc(int sid, IntPtr hDoc, String outputFilename);
        #endregion

        #region Process Page

        [DllImport(RECAPIPLUSDLL, EntryPoint = "RecGetPageStatistics", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern RECERR _RecGetPageStatistics(int sid, IntPtr hDoc, int iPage, [Out] STATISTIC stat);

        /// <summary>
        /// A new STATISTIC is created before the call so the [Out] parameter has an object for the
        /// native side to fill; the caller receives that instance even when the returned code is an
        /// error.
        /// </summary>
        public static RECERR RecGetPageStatistics(int sid, IntPtr hDoc, int iPage, out STATISTIC stat)
        {
            stat = new STATISTIC();
            return _RecGetPageStatistics(sid, hDoc, iPage, stat);
        }

        /// <summary>
        /// The four declarations share the RecProcessPagesExW entry point and differ only in how
        /// the file list and callback are marshaled: as a pointer array or a single pointer, and as
        /// a delegate or a raw function pointer.
        /// </summary>
        [DllImport(RECAPIPLUSDLL, EntryPoint = "RecProcessPagesExW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _RecProcessPagesEx(int sid, String pDocFile,
                                                       IntPtr pImageFiles,
                                                       [MarshalAs(UnmanagedType.FunctionPtr)] ONETOUCH_CB.CallBackDelegate cb,
                                                       IntPtr context);

        [DllImport(RECAPIPLUSDLL, EntryPoint = "RecProcessPagesExW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _RecProcessPagesEx(int sid, String pDocFile,
                                                       IntPtr[] pImageFiles,
                                                       [MarshalAs(UnmanagedType.FunctionPtr)] ONETOUCH_CB.CallBackDelegate cb,
                                                       IntPtr context);

        [DllImport(RECAPIPLUSDLL, EntryPoint = "RecProcessPagesExW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _RecProcessPagesEx(int sid, String pDocFile, IntPtr[] pImageFiles, IntPtr cb, IntPtr context);
        [DllImport(RECAPIPLUSDLL, EntryPoint = "RecProcessPagesExW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _RecProcessPagesEx(int sid, String pDocFile, IntPtr pImageFiles, IntPtr cb, IntPtr context);

        [DllImport(RECAPIPLUSDLL, EntryPoint = "RecGetRPPErrorList", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _RecGetRPPErrorList(ref IntPtr rppErrs);

        /// <summary>
        /// IntPtr.Zero is passed as context, so this wrapper hands the native side no per-call
        /// state other than the callback delegate.
        /// </summary>
        public static RECERR RecProcessPagesEx(int sid, String pDocFile, String[] pImageFiles, ONETOUCH_CB callback)
        {
            // For two files the array has three slots, the last left as IntPtr.Zero to end the
            // list.
            IntPtr[] imageFiles = ToNative(pImageFiles);
            try
            {
                // A null callback is accepted, since using allows null, and the native side then
                // gets a null delegate. A non-null callback is disposed once the native call
                // returns, and callbackDel keeps its delegate reachable for the length of that
                // call.
                using (callback)
                {
                    ONETOUCH_CB.CallBackDelegate callbackDel = null;
                    if (callback != null)
                        callbackDel = callback.OneTouchCallBack;
                    return _RecProcessPagesEx(sid, pDocFile, imageFiles, callbackDel, IntPtr.Zero);
                }
            }
            finally
            {
                // Runs even when the native call throws, so the unmanaged file-name strings are
                // released on every path.
                FreeNative(imageFiles);
            }
        }

        // the list holds the count of image files of the last RecProcessPagesEx, then the result of each
        public static RECERR RecGetRPPErrorList(out RECERR[] rppErrs)
        {
            // After the 32-bit count at offset 0, entry i is read at byte offset 4 * (i + 1): with
            // a count of 3, the results sit at offsets 4, 8 and 12. A zero pointer gives an empty
            // array, and rc is returned unchanged.
            IntPtr list = IntPtr.Zero;
            RECERR rc = _RecGetRPPErrorList(ref list);
            rppErrs = new RECERR[list == IntPtr.Zero ? 0 : Marshal.ReadInt32(list)];
            for (int i = 0; i < rppErrs.Length; i++)
                rppErrs[i] = (RECERR)Marshal.ReadInt32(list, 4 * (i + 1));
            return rc;
        }

        static IntPtr[] ToNative(String[] strings)
        {
            // One extra slot stays IntPtr.Zero as the list terminator, and each string is copied
            // into unmanaged UTF-16 memory that must later go to FreeNative. A null array throws
            // when Length is read, before anything is allocated.
            IntPtr[] list = new IntPtr[strings.Length + 1];
            for (int i = 0; i < strings.Length; i++)
                list[i] = Marshal.StringToHGlobalUni(strings[i]);
            return list;
        }

        static void FreeNative(IntPtr[] list)
        {
            // Each pointer came from StringToHGlobalUni, so FreeHGlobal is the matching release
            // call.
            foreach (IntPtr p in list)
                Marshal.FreeHGlobal(p);
        }

        [DllImport(RECAPIPLUSDLL, EntryPoint = "RecExecuteWorkflowW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR RecExecuteWorkflow(int sid, string workflowFilename);

        #endregion

        #region Settings
        [DllImport(RECAPIPLUSDLL, EntryPoint = "RecSetOutputFormatW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR RecSetOutputFormat(int sid, String formatName);

        [DllImport(RECAPIPLUSDLL, EntryPoint = "RecGetOutputFormatW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _RecGetOutputFormat(int sid, StringBuilder formatName, int len);
        /// <summary>
        /// Capacity * 2 is passed as the length, allowing two bytes per UTF-16 character: a
        /// capacity of 64 gives 128.
        /// </summary>
        public static RECERR RecGetOutputFormat(int sid, StringBuilder formatName)
        {
            return _RecGetOutputFormat(sid, formatName, formatName.Capacity * 2);
        }
        /// <summary>
        /// Allocates its own 64-character buffer, passes its byte length the same way, and returns
        /// the buffer contents as a string.
        /// </summary>
        public static RECERR RecGetOutputFormat(int sid, out String formatName)
        {
            StringBuilder _formatName = new StringBuilder(64);
            RECERR rc = _RecGetOutputFormat(sid, _formatName, _formatName.Capacity * 2);
            formatName = _formatName.ToString();
            return rc;
        }

        [DllImport(RECAPIPLUSDLL, EntryPoint = "RecGetFirstOutputFormatW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _RecGetFirstOutputFormat(StringBuilder formatName, int len);
        
        /// <summary>
        /// Same length rule as RecGetOutputFormat; together with RecGetNextOutputFormat it walks
        /// the list of format names, which RecGetAllOutputFormats relies on.
        /// </summary>
        public static RECERR RecGetFirstOutputFormat(StringBuilder formatName)
        {
            return _RecGetFirstOutputFormat(formatName, formatName.Capacity * 2);
        }
        public static RECERR RecGetFirstOutputFormat(out String formatName)
        {
            StringBuilder _formatName = new StringBuilder(64);
            RECERR rc = _RecGetFirstOutputFormat(_formatName, _formatName.Capacity * 2);
            formatName = _formatName.ToString();
            return rc;
        }

        [DllImport(RECAPIPLUSDLL, EntryPoint = "RecGetNextOutputFormatW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _RecGetNextOutputFormat(StringBuilder formatName, int len);
        public static RECERR RecGetNextOutputFormat(StringBuilder formatName)
        {
            return _RecGetNextOutputFormat(formatName, formatName.Capacity * 2);
        }
        public static RECERR RecGetNextOutputFormat(out String formatName)
        {
            StringBuilder _formatName = new StringBuilder(64);
            RECERR rc = _RecGetNextOutputFormat(_formatName, _formatName.Capacity * 2);
            formatName = _formatName.ToString();
            return rc;
        }
        
        /// <summary>
        /// Gathers every format name by calling RecGetFirstOutputFormat once, then
        /// RecGetNextOutputFormat until it stops returning REC_OK.
        /// </summary>
        public static RECERR RecGetAllOutputFormats(out String[] formatnames)
        {
            List<String> formats = new List<string>();
            StringBuilder format = new StringBuilder(64);
            RECERR res;

            // Stays null on every error path; only a walk that ends normally assigns the array.
            formatnames = null;

            res = RecGetFirstOutputFormat(format);
            // If the first lookup fails, its code is returned and no names are collected.
            if (res != RECERR.REC_OK)
                return res;
               
            formats.Add(format.ToString());
            do
            {
                // One StringBuilder is reused for every call, so each name is copied out with
                // ToString before the next call overwrites it.
                res = RecGetNextOutputFormat(format);
                if(res == RECERR.REC_OK)
                    formats.Add(format.ToString());
            } while (res == RECERR.REC_OK);

            // APIP_NOMORE_WARN marks the normal end of the list, and any other code ends the walk
            // and is returned. With names A and B: first gives A, next gives B, the third call
            // returns APIP_NOMORE_WARN, and the result is {A, B} with REC_OK.
            if (res != RECERR.APIP_NOMORE_WARN)
                return res;

            formatnames = formats.ToArray();

            return RECERR.REC_OK;
        }


        [DllImport(RECAPIPLUSDLL, EntryPoint = "RecGetOutputFormatInfoW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _RecGetOutputFormatInfo(String formatName, [Out] OUTPUTCONVERTERINFO pInfo);

        /// <summary>
        /// As with page statistics, the info object is created here and filled by the native call
        /// through the [Out] parameter.
        /// </summary>
        public static RECERR RecGetOutputFormatInfo(String formatName, out OUTPUTCONVERTERINFO pInfo)
        {
            pInfo = new OUTPUTCONVERTERINFO();
            return _RecGetOutputFormatInfo(formatName, pInfo);
        }
        
        [DllImport(RECAPIPLUSDLL, EntryPoint = "RecGetOutputSettingsHandle", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR RecGetOutputSettingsHandle(int sid, out IntPtr hSetting);

        [DllImport(RECAPIPLUSDLL, EntryPoint = "RecSetOutputLevel", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR RecSetOutputLevel(int sid, OUTPUTLEVEL outLevel);

        [DllImport(RECAPIPLUSDLL, EntryPoint = "RecGetOutputLevel", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR RecGetOutputLevel(int sid, out OUTPUTLEVEL outLevel);
        
        #endregion

        #region ProcessText

        [DllImport(RECAPIPLUSDLL, EntryPoint = "RecFindTextFirst", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _RecFindTextFirst(IntPtr hDoc, int page, int position, 
            IntPtr[] wordlist, FindTextFlags flags, int wordEnvLen, out IntPtr hFt,
            [Out] FoundText ft);
        
        /// <summary>
        /// The word list becomes a null-terminated native array whose strings are freed as soon as
        /// this call returns, even on an exception. ft is a fresh FoundText for the native side to
        /// fill, and hFt is the handle taken by RecFindTextNext, RecProcessText, RecRedactText and
        /// RecFindTextClose.
        /// </summary>
        public static RECERR RecFindTextFirst(IntPtr hDoc, int page, int position, String[] wordlist, FindTextFlags flags, int wordEnvLen, out IntPtr hFt, out FoundText ft)
        {
            IntPtr[] words = ToNative(wordlist);
            try
            {
                ft = new FoundText();
                return _RecFindTextFirst(hDoc, page, position, words, flags, wordEnvLen, out hFt, ft);
            }
            finally
            {
                FreeNative(words);
            }
        }

        [DllImport(RECAPIPLUSDLL, EntryPoint = "RecFindTextNext", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _RecFindTextNext(IntPtr hFt, [Out] FoundText ft);
        
        /// <summary>
        /// Each call creates a new FoundText, so an object returned by an earlier call is not
        /// reused for the next result.
        /// </summary>
        public static RECERR RecFindTextNext(IntPtr hFt, out FoundText ft)
        {
            ft = new FoundText();
            return _RecFindTextNext(hFt, ft);
        }

        /// <summary>
        /// set is marshaled as a 4-byte Win32 BOOL, and ft is declared [In] only, whereas
        /// RecRedactText declares ft as [In, Out] so the native side can write results back.
        /// </summary>
        [DllImport(RECAPIPLUSDLL, EntryPoint = "RecProcessText", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR RecProcessText(IntPtr hFt, [In] FoundText ft, FindTextAction flags,
            [MarshalAs(UnmanagedType.Bool)] Boolean set);

        [DllImport(RECAPIPLUSDLL, EntryPoint = "RecRedactText", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR RecRedactText(IntPtr hFt, [In, Out] FoundText ft);

        [DllImport(RECAPIPLUSDLL, EntryPoint = "RecExecuteRedaction", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR RecExecuteRedaction(IntPtr hDoc);
        
        /// <summary>
        /// Takes the hFt handle given out by RecFindTextFirst.
        /// </summary>
        [DllImport(RECAPIPLUSDLL, EntryPoint = "RecFindTextClose", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR RecFindTextClose(IntPtr hFt);
        #endregion

        #region FormProcessing

        [DllImport(RECAPIPLUSDLL, EntryPoint = "RecProcessFormPagesPDFW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _RecProcessFormPagesPDF(int sid, String sampleFormFile, String pageRange, IntPtr[] inputFormFiles, String outputDTXTFile);

        [DllImport(RECAPIPLUSDLL, EntryPoint = "RecProcessFormPagesTemplateW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _RecProcessFormPagesTemplate(int sid, IntPtr[] inputFormTemplFiles, IntPtr[] inputFormFiles, String outputDTXTFile);

        /// <summary>
        /// Only the input file list needs conversion; the sample file, page range and output name
        /// are ordinary strings marshaled as UTF-16.
        /// </summary>
        public static RECERR RecProcessFormPagesPDF(int sid, String sampleFormFile, String pageRange, String[] inputFormFiles, String outputDTXTFile)
        {
            IntPtr[] inputs = ToNative(inputFormFiles);
            try
            {
                return _RecProcessFormPagesPDF(sid, sampleFormFile, pageRange, inputs, outputDTXTFile);
            }
            finally
            {
                FreeNative(inputs);
            }
        }

        /// <summary>
        /// The template and input lists become two separate null-terminated native arrays, and both
        /// are released in the finally block after the native call.
        /// </summary>
        public static RECERR RecProcessFormPagesTemplate(int sid, String[] inputFormTemplFiles, String[] inputFormFiles, String outputDTXTFile)
        {
            IntPtr[] templates = ToNative(inputFormTemplFiles), inputs = ToNative(inputFormFiles);
            try
            {
                return _RecProcessFormPagesTemplate(sid, templates, inputs, outputDTXTFile);
            }
            finally
            {
                FreeNative(templates);
                FreeNative(inputs);
            }
        }

        #endregion

        #region Page store extension

        // create page store
        // parameters 
        //        int sid           - IN - handle to settings of session API
        // returns: REC_OK  - page store created
        //          REC_... - error occured, no page store created
        [DllImport(RECAPIPLUSDLL, EntryPoint = "RecCreatePageStore", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR RecCreatePageStore(int sid, IntPtr hDoc, int storeId, IntPtr hPage);

        // delete page store
        // parameters 
        //        int sid         - IN - handle to settings of session API
        //        HANDLEDOC hDoc  - IN - document to delete pages from
        //        int storeId     - IN - id of page store to delete
        // returns: REC_OK  - page store deleted
        //          REC_... - error occured
        [DllImport(RECAPIPLUSDLL, EntryPoint = "RecDeletePageStore", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR RecDeletePageStore(int sid, IntPtr hDoc, int storeId);

        // get page store
        // parameters 
        //        int sid           - IN  - handle to settings of session API
        //        HANDLEDOC hDoc    - IN  - document to get pages from
        //        int storeId       - IN  - id for page store to return
        //        HANDLEPAGE *phPage - OUT - pointer to handle of page store to return
        // returns: REC_OK  - page store returned
        //          REC_... - error occured, no page store returned
        [DllImport(RECAPIPLUSDLL, EntryPoint = "RecGetPageStore", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR RecGetPageStore(int sid, IntPtr hDoc, int storeId, out IntPtr hPage);

        /// <summary>
        /// Unlike the other page-store calls it takes no document handle or store id, only sid and
        /// a page handle.
        /// </summary>
        [DllImport(RECAPIPLUSDLL, EntryPoint = "RecFormatPageStore", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR RecFormatPageStore(int sid, IntPtr hPage);


        #endregion Page store extension
    }
}
