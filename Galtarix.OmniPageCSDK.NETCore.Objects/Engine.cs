/*
 * Holds the process-wide engine state and the native imports the object layer calls. SetLicenseKey
 * only records license details. Init can then put the SDK folder at the front of PATH, apply and
 * clear the recorded licenses, and initialise the native engine and, on request, the API-plus
 * layer. It also caches the temporary folder and stores a new EngineQuit. ForceQuit drops that
 * EngineQuit between two garbage collections, and PageCache uses the page-file imports declared
 * here.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using Galtarix.OmniPageCSDK.ArgTypes;
using Galtarix.OmniPageCSDK.CAPI;

namespace Galtarix.OmniPageCSDK.Objects
{
    /// <summary>
    /// Represents the Recognition engine.
    /// </summary>
    public static class Engine
    {
        #region fields

        /// <summary>
        /// Library names resolved when each import is first called; Init can prepend the SDK folder
        /// to PATH before its own first native call, so a loader that searches PATH finds them
        /// there.
        /// </summary>
        private const string KERNELAPIDLL = "kernelapi";

        private const string RECDIAGDLL = "recdiag";

        /// <summary>
        /// Filled by Init from kRecGetTmpPathW and passed by GetTempFileName, so temporary file
        /// names depend on Init having run.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static string TempPath;

        /// <summary>
        /// Created at the end of Init with the apiplus flag and cleared by ForceQuit.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static EngineQuit enginequit;

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecGetTmpPathW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static extern RECERR kRecGetTmpPathW([Out] StringBuilder filename, int len);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecGetTmpFileNameW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static extern RECERR kRecGetTmpFileNameW(string temppath, string prefix, string postfix, [Out] StringBuilder pFileName, int len);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecFree", CallingConvention = CallingConvention.StdCall)]
        internal static extern RECERR kRecFree(IntPtr ptr);

        [DllImport(RECDIAGDLL, EntryPoint = "kRecRemoveW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern RECERR kRecRemoveW(string filename, out IntPtr bytes, out IntPtr length);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecDuplicateImg", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static extern RECERR kRecDuplicateImg(int sid, IntPtr pagein, out IntPtr pageout);

        [DllImport(KERNELAPIDLL, EntryPoint = "RecTestAuthorized", CallingConvention = CallingConvention.StdCall)]
        internal static extern int RecTestAuthorized(uint feature, IntPtr page, int count);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecCreatePageFileW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static extern RECERR kRecCreatePageFile(int sid, IntPtr page, string filename);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecOpenPageFileXW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static extern RECERR kRecOpenPageFileX(int sid, string filename, out IntPtr page, uint flags);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecClosePageFile", CallingConvention = CallingConvention.StdCall)]
        internal static extern RECERR kRecClosePageFile(int sid, IntPtr page);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecClosePageFileNoSave", CallingConvention = CallingConvention.StdCall)]
        internal static extern RECERR kRecClosePageFileNoSave(int sid, IntPtr page);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecSavePageFile", CallingConvention = CallingConvention.StdCall)]
        internal static extern RECERR kRecSavePageFile(int sid, IntPtr page);

        /// <summary>
        /// PageCache sets both PAGE_SFLAGS bits through the setter before closing a page file.
        /// </summary>
        [DllImport(KERNELAPIDLL, EntryPoint = "kRecGetSerializationFlag", CallingConvention = CallingConvention.StdCall)]
        internal static extern RECERR kRecGetSerializationFlag(IntPtr page, PAGE_SFLAGS bit, [MarshalAs(UnmanagedType.Bool)] out bool value);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecSetSerializationFlag", CallingConvention = CallingConvention.StdCall)]
        internal static extern RECERR kRecSetSerializationFlag(IntPtr hPage, PAGE_SFLAGS bit, [MarshalAs(UnmanagedType.Bool)] bool value);

        /// <summary>
        /// The license pair stored for keys ending in "I"; Init applies it before the main license
        /// and discards its status.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static string LicenseFileI;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static string LicenseKeyI;

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecSetLicenseExW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static extern RECERR kRecSetLicenseEx(string filename, string version, string key);

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static bool LicenseI;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static string LicenseFile;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static string LicenseKey;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static string LicenseVersion;

        /// <summary>
        /// License and LicenseEx choose which license call Init makes with LicenseFile and
        /// LicenseKey; the SetLicenseKey overloads leave at most one true, and Init clears both.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static bool License;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static bool LicenseEx;

        [DllImport(RECDIAGDLL, EntryPoint = "kRecOpenW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern RECERR kRecOpenW(string filename, [MarshalAs(UnmanagedType.U4)] FILEOPENFLAGS flags, out IntPtr file);

        [DllImport(RECDIAGDLL, EntryPoint = "kRecClose", CallingConvention = CallingConvention.Cdecl)]
        internal static extern RECERR kRecClose(IntPtr file);

        [DllImport(RECDIAGDLL, EntryPoint = "kRecWrite", CallingConvention = CallingConvention.Cdecl)]
        internal static extern RECERR kRecWrite(IntPtr file, byte[] buffer, uint length, out uint written);

        #endregion

        #region methods

        [SecuritySafeCritical]
        [EditorBrowsable(EditorBrowsableState.Never)]
        static Engine()
        {
        }

        /// <summary>
        /// The 4096-character builder's capacity is passed as the buffer length, and the builder's
        /// text after the call is the result.
        /// </summary>
        [SecuritySafeCritical]
        internal static string GetTempFileName(string prefix, string postfix)
        {
            StringBuilder filepath = new StringBuilder(4096);

            kRecGetTmpFileNameW(TempPath, prefix, postfix, filepath, filepath.Capacity);

            return filepath.ToString();
        }

        /// <summary>
        /// License setters must run before this to take effect; if a license call fails, kRecInit
        /// is skipped and the license error is the status checked.
        /// </summary>
        [SecuritySafeCritical]
        public static void Init(string companyName, string productName, bool apiplus = false, string csdkpath = null)
        {
            // The folder is trimmed of spaces, then double quotes, then spaces, and lower-cased;
            // each PATH entry gets the same treatment before comparing. Example: ' "C:\Sdk\Bin" '
            // becomes c:\sdk\bin and matches a PATH entry C:\SDK\Bin, so PATH is unchanged; with
            // no match the lower-cased folder is prepended.
            if (!string.IsNullOrEmpty(csdkpath))
            {
                bool pathnotexists = true;

                string path = Environment.GetEnvironmentVariable("PATH");

                csdkpath = csdkpath.Trim();

                csdkpath = csdkpath.Trim(new char[] { '"' });

                csdkpath = csdkpath.Trim();

                csdkpath = csdkpath.ToLower();

                foreach (string sub_path in path.Split(';'))
                {
                    if (sub_path.Trim().Trim(new char[] { '"' }).Trim().ToLower() == csdkpath)
                    {
                        pathnotexists = false;

                        break;
                    }
                }

                if (pathnotexists)
                {
                    // The change affects this process only and puts the SDK folder ahead of every
                    // other entry.
                    Environment.SetEnvironmentVariable("PATH", csdkpath + ";" + path);
                }
            }

            RECERR recerr = RECERR.RCERR_OK;

            // Clearing the flag means a later Init without a new SetLicenseKey call does not
            // reapply the "I" license.
            if (LicenseI)
            {
                RecAPI.kRecSetLicense(LicenseFileI, LicenseKeyI);
            }
            LicenseI = false;

            // License wins if both flags were set; both are cleared so each recorded license is
            // applied by one Init only.
            if (License)
            {
                recerr = RecAPI.kRecSetLicense(LicenseFile, LicenseKey);
            }
            else if (LicenseEx)
            {
                recerr = Engine.kRecSetLicenseEx(LicenseFile, LicenseVersion, LicenseKey);
            }
            License = LicenseEx = false;

            if (recerr == RECERR.RCERR_OK)
            {
                recerr = RecAPI.kRecInit(companyName, productName);
            }

            {
                // The temporary path is read whether or not initialisation succeeded, so TempPath
                // is set before the status check below.
                StringBuilder filepath = new StringBuilder(4096);

                kRecGetTmpPathW(filepath, filepath.Capacity);

                TempPath = filepath.ToString();
            }

            // The API-plus step and the new enginequit only follow once this check of the license
            // and initialisation status returns.
            CSDKException.Check(recerr, true);

            if (apiplus)
            {
                CSDKException.Check(RecAPIPlus.RecInitPlus(companyName, productName), true);
            }

            enginequit = new EngineQuit(apiplus);
        }

        /// <summary>
        /// The first collection and finaliser wait run while enginequit is still referenced;
        /// clearing the field then leaves EngineQuit without a reference from this class, so the
        /// second pass can collect and finalise it before the method returns.
        /// </summary>
        [SecuritySafeCritical]
        public static void ForceQuit()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();

            enginequit = null;

            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        [SecuritySafeCritical]
        public static void SetIOStreamHandler(IOStreamCB api)
        {
            RecAPI.kRecSetIOStreamHandler(api);
        }

        [SecuritySafeCritical]
        public static RECERR SetLibraryPath(string libPath)
        {
            return RecAPI.kRecSetLibraryPath(libPath);
        }

        [SecuritySafeCritical]
        public static RECERR SetDataPath(string dataPath)
        {
            return RecAPI.kRecSetDataPath(dataPath);
        }

        /// <summary>
        /// Keys ending in "I" go to a separate slot that can coexist with a main license; other
        /// keys replace the main license and cancel a pending versioned one. Example: "ABC-I" sets
        /// LicenseI, while "ABC" sets License and clears LicenseEx. Nothing takes effect before the
        /// next Init.
        /// </summary>
        [SecuritySafeCritical]
        public static void SetLicenseKey(string filename, string key)
        {
            if (key.EndsWith("I"))
            {
                LicenseFileI = filename;
                LicenseKeyI = key;

                LicenseI = true;
            }
            else
            {
                LicenseFile = filename;
                LicenseKey = key;

                License = true;
                LicenseEx = false;
            }
        }

        /// <summary>
        /// Records a versioned license for the next Init and cancels a pending unversioned one; the
        /// "I" slot is left as it is.
        /// </summary>
        [SecuritySafeCritical]
        public static void SetLicenseKey(string filename, string version, string key)
        {
            LicenseFile = filename;
            LicenseVersion = version;
            LicenseKey = key;

            LicenseEx = true;
            License = false;
        }

        /// <summary>
        /// The native test runs with no page; a zero result becomes RCERR_OEMFEAUNAVAIL, and any
        /// other result lets RCERR_OK reach the check.
        /// </summary>
        [SecuritySafeCritical]
        public static void TestAuthorized(uint feature)
        {
            RECERR recerr = RECERR.RCERR_OK;

            if (RecTestAuthorized(feature, IntPtr.Zero, 0) == 0)
            {
                recerr = RECERR.RCERR_OEMFEAUNAVAIL;
            }

            CSDKException.Check(recerr, true);
        }

        public static string SerialNumber
        {
            [SecuritySafeCritical]
            get
            {
                string serial = null;

                CSDKException.Check(RecAPI.kRecGetSerialNumber(ref serial), true);

                return serial;
            }
        }

        public static int Version
        {
            [SecuritySafeCritical]
            get
            {
                return RecAPI.kRecGetVersion();
            }
        }

        public static uint ProcessedPageCount
        {
            [SecuritySafeCritical]
            get
            {
                // Stays 0 unless the native call writes a count; this status is not passed to
                // CSDKException.Check.
                uint count = 0;

                RecAPI.kRecGetProcessedPageCount(ref count);

                return count;
            }
        }

        public static KRECMODULEINFO[] ModulesInfo
        {
            [SecuritySafeCritical]
            get
            {
                KRECMODULEINFO[] info = null;

                CSDKException.Check(RecAPI.kRecGetModulesInfo(ref info), true);

                return info;
            }
        }

        /// <summary>
        /// Backed by a [ThreadStatic] field, so each thread reads and writes its own value.
        /// </summary>
        public static RECERR RECERR
        {
            [SecuritySafeCritical]
            get
            {
                return recErr;
            }

            [SecuritySafeCritical]
            set
            {
                recErr = value;
            }
        }
        [ThreadStatic]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        static RECERR recErr;

        /// <summary>
        /// Bit flags for kRecOpenW; RC_READWRITE is 2 | 4 = 6.
        /// </summary>
        [Flags]
        internal enum FILEOPENFLAGS
        {
            RC_CREATE = 1,
            RC_READ = 2,
            RC_WRITE = 4,
            RC_READWRITE = RC_READ | RC_WRITE
        }

        internal enum PAGE_SFLAGS
        {
            SFLAGS_SAVELETTERS = 0,
            SFLAGS_SAVEFRAMES = 1
        }

        #endregion
    }
}
