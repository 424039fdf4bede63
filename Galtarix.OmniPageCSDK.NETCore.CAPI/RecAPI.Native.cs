/*
 * Declares entry points of the kernelapi native library as P/Invoke methods, all with the StdCall
 * convention and nearly all returning RECERR, and wraps those that need managed help. Public
 * externs are called directly. Underscore-prefixed private externs are reached through wrappers
 * that size string buffers, run a count-then-fill call pair, allocate fixed-length language
 * arrays, derive element counts or keep callbacks alive. Outputs the engine gives as native memory
 * (strings, arrays, scanner lists) come back as IntPtr, so the marshaler neither copies nor frees
 * them. The static g_StreamAPI field is the shared state: kRecSetIOStreamHandler fills it before
 * passing its function pointers to the engine.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using Galtarix.OmniPageCSDK.ArgTypes;

namespace Galtarix.OmniPageCSDK.CAPI
{
    /// <summary>
    /// The native declarations of RecAPI (kernelapi) and the wrappers the Objects layer calls.
    /// </summary>
    public sealed partial class RecAPI
    {
        /// <summary>
        /// DllImport adds the platform's prefix and suffix when probing, so this one name loads
        /// kernelapi.dll on Windows and libkernelapi.so on Linux.
        /// </summary>
        private const String KERNELAPIDLL = "kernelapi";

        internal const Int32 _MAXSECTNAMELEN = 32;
        internal const int REC_MAX_PATH = 260;

        #region Engine

        /// <summary>
        /// CharSet.Ansi marshals both strings as null-terminated ANSI copies that live only for the
        /// duration of the call.
        /// </summary>
        [DllImport(KERNELAPIDLL, EntryPoint = "kRecSetLicense", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR kRecSetLicense(String pLicenseFile, String pOEMCode);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecInit", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR kRecInit(String pCompanyName, String pProductName);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecQuit", CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR kRecQuit();

        /// <summary>
        /// The four function pointers go as one array, or as null when no handler is given.
        /// </summary>
        [DllImport(KERNELAPIDLL, EntryPoint = "kRecSetIOStreamHandler", CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _kRecSetIOStreamHandler(IntPtr[] pStreamAPI);

        /// <summary>
        /// Wraps api in an IStreamAPI and stores it in the static g_StreamAPI, so the delegates
        /// stay reachable after this method returns, for as long as the handler stays installed. A
        /// null api clears the field and sends null. Each call replaces the stored object, after
        /// which the previous delegates can be collected.
        /// </summary>
        public static RECERR kRecSetIOStreamHandler(IOStreamCB api)
        {
            // The field is assigned before the native call, so the pointers the engine receives
            // always belong to the object the field is keeping alive.
            g_StreamAPI = api == null ? null : new IStreamAPI(api);
            return _kRecSetIOStreamHandler(g_StreamAPI == null ? null : g_StreamAPI.functions);
        }

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecSetLibraryPath", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR kRecSetLibraryPath(String pLibPath);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecSetDataPath", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR kRecSetDataPath(String pDataPath);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecGetSerialNumber", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _kRecGetSerialNumber(StringBuilder pSerial, Int32 len);

        /// <summary>
        /// Passes a 64-character buffer with its capacity as the limit, then copies whatever the
        /// buffer holds into pSerial. On failure pSerial is still overwritten, usually with an
        /// empty or partial string, so the caller should check the result first.
        /// </summary>
        public static RECERR kRecGetSerialNumber(ref String pSerial)
        {
            StringBuilder buf = new StringBuilder(64);
            RECERR ret = _kRecGetSerialNumber(buf, buf.Capacity);
            pSerial = buf.ToString();
            return ret;
        }

        /// <summary>
        /// Returns a plain Int32 rather than a RECERR, so the sign test for errors does not apply
        /// to it.
        /// </summary>
        [DllImport(KERNELAPIDLL, EntryPoint = "kRecGetVersion", CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 kRecGetVersion();

        /// <summary>
        /// count is sent by reference, and the engine writes the total into the caller's variable.
        /// </summary>
        [DllImport(KERNELAPIDLL, EntryPoint = "kRecGetProcessedPageCount", CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR kRecGetProcessedPageCount(ref UInt32 count);

        /// <summary>
        /// [In, Out] copies the structs the engine fills back into the managed array, and a null
        /// array is allowed, which the wrapper below uses to ask only for the count.
        /// </summary>
        [DllImport(KERNELAPIDLL, EntryPoint = "kRecGetModulesInfo", CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _kRecGetModulesInfo([In, Out] KRECMODULEINFO[] pInfo, ref Int32 count);

        /// <summary>
        /// Runs two calls: the first, with a null array, returns the module count; the second fills
        /// an array of that length. For example, a count of 3 allocates three KRECMODULEINFO
        /// entries for the engine to fill.
        /// </summary>
        public static RECERR kRecGetModulesInfo(ref KRECMODULEINFO[] pInfo)
        {
            Int32 count = 0;
            RECERR ret = _kRecGetModulesInfo(null, ref count);
            // A negative first result is returned as is, and pInfo keeps its old value, since the
            // array is allocated only after this check.
            if ((int)ret < 0)
                return ret;
            pInfo = new KRECMODULEINFO[count];
            // The array length stays at the first count even if this call changes count, and a
            // count of 0 produces an empty array.
            return _kRecGetModulesInfo(pInfo, ref count);
        }

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecFree", CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _kRecFree(IntPtr ptr);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecFreeImg", CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR kRecFreeImg(IntPtr hPage);

        #endregion

        #region Languages

        /// <summary>
        /// The caller supplies the array, 127 slots by the LANG_ENA convention, and [In, Out]
        /// copies the engine's writes back into that same array.
        /// </summary>
        [DllImport(KERNELAPIDLL, EntryPoint = "kRecGetLanguages", CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR kRecGetLanguages(Int32 sid, [In, Out] LANG_ENA[] pLanguages);

        /// <summary>
        /// The array goes in only, since the engine reads it and nothing is copied back.
        /// </summary>
        [DllImport(KERNELAPIDLL, EntryPoint = "kRecSetLanguages", CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR kRecSetLanguages(Int32 sid, LANG_ENA[] pLanguages);

        /// <summary>
        /// Changes a single language by action instead of sending the whole 127-slot array.
        /// </summary>
        [DllImport(KERNELAPIDLL, EntryPoint = "kRecManageLanguages", CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR kRecManageLanguages(Int32 sid, MANAGE_LANG action, LANGUAGES language);

        /// <summary>
        /// UnmanagedType.Bool maps the bool to a 4-byte Win32 BOOL, in which any nonzero value
        /// reads as true.
        /// </summary>
        [DllImport(KERNELAPIDLL, EntryPoint = "kRecGetSingleLanguageDetection", CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR kRecGetSingleLanguageDetection(Int32 sid, [MarshalAs(UnmanagedType.Bool)] ref bool bEnabled);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecSetSingleLanguageDetection", CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR kRecSetSingleLanguageDetection(Int32 sid, [MarshalAs(UnmanagedType.Bool)] bool bEnabled);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecGetLanguagesPlus", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _kRecGetLanguagesPlus(Int32 sid, StringBuilder pLanguages, Int32 len);

        /// <summary>
        /// EnsureCapacity raises the builder's capacity to at least 1024 and never lowers it, so a
        /// builder that is already larger passes its own bigger capacity as the limit. A null
        /// pLanguages throws before the native call.
        /// </summary>
        public static RECERR kRecGetLanguagesPlus(Int32 sid, StringBuilder pLanguages)
        {
            pLanguages.EnsureCapacity(1024);
            return _kRecGetLanguagesPlus(sid, pLanguages, pLanguages.Capacity);
        }

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecSetLanguagesPlus", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR kRecSetLanguagesPlus(Int32 sid, String pLanguages);

        /// <summary>
        /// The struct goes by reference, so its inline UTF-16 buffers are copied in and the
        /// engine's writes are copied back.
        /// </summary>
        [DllImport(KERNELAPIDLL, EntryPoint = "kRecGetLanguageInfo", CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR kRecGetLanguageInfo(LANGUAGES language, ref LANGUAGE_INFO pInfo);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecFindLanguage", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR kRecFindLanguage(String pName, ref LANGUAGES language);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecFindLanguageEx", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _kRecFindLanguageEx(LANGUAGE_CODE coding, String pName, ref LANGUAGES language, [In, Out] LANG_ENA[] pLanguages);

        /// <summary>
        /// Replaces whatever pLanguages held with a new 127-slot array, one per LANG_ENA slot, for
        /// the engine to fill alongside the single language result.
        /// </summary>
        public static RECERR kRecFindLanguageEx(LANGUAGE_CODE coding, String pName, ref LANGUAGES language, ref LANG_ENA[] pLanguages)
        {
            pLanguages = new LANG_ENA[127];
            return _kRecFindLanguageEx(coding, pName, ref language, pLanguages);
        }

        /// <summary>
        /// Passes null for the array when the caller wants only the single matching language.
        /// </summary>
        public static RECERR kRecFindLanguageEx(LANGUAGE_CODE coding, String pName, ref LANGUAGES language)
        {
            return _kRecFindLanguageEx(coding, pName, ref language, null);
        }

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecFindLanguages", CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _kRecFindLanguages(ref LANGUAGE_INFO pInfo, [In, Out] LANG_ENA[] pLanguages);

        /// <summary>
        /// info arrives by value, so any changes the engine makes through the ref pointer land in
        /// this local copy and are never seen by the caller. pLanguages is always replaced with a
        /// fresh 127-slot array.
        /// </summary>
        public static RECERR kRecFindLanguages(LANGUAGE_INFO info, ref LANG_ENA[] pLanguages)
        {
            pLanguages = new LANG_ENA[127];
            return _kRecFindLanguages(ref info, pLanguages);
        }

        #endregion

        #region Settings

        /// <summary>
        /// Two declarations bind one entry point: this private one takes has_setting as a raw
        /// pointer so a caller can pass IntPtr.Zero and skip that output, while the public one
        /// below returns it as an out bool.
        /// </summary>
        [DllImport(KERNELAPIDLL, EntryPoint = "kRecSettingGetHandle", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _kRecSettingGetHandle(IntPtr root_of_query, String symb_name, out IntPtr ret_handle, IntPtr has_setting);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecSettingGetHandle", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR kRecSettingGetHandle(IntPtr root_of_query, String symb_name, out IntPtr ret_handle, [MarshalAs(UnmanagedType.Bool)] out bool has_setting);

        /// <summary>
        /// The name comes back as a raw pointer to native memory, not as a marshaled string.
        /// </summary>
        [DllImport(KERNELAPIDLL, EntryPoint = "kRecSettingGetName", CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _kRecSettingGetName(IntPtr sett, out IntPtr the_name);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecSettingGetNextChild", CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR kRecSettingGetNextChild(IntPtr the_parent, IntPtr prev_child, out IntPtr the_child);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecSettingGetSizeOfArray", CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR kRecSettingGetSizeOfArray(IntPtr sett, out Int32 size);

        /// <summary>
        /// STSTYPES is a 32-bit enum, so the engine writes an int that maps onto one of its values.
        /// </summary>
        [DllImport(KERNELAPIDLL, EntryPoint = "kRecSettingGetType", CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR kRecSettingGetType(IntPtr sett, ref STSTYPES type);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecSettingHasSetting", CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR kRecSettingHasSetting(IntPtr sett, [MarshalAs(UnmanagedType.Bool)] ref bool has_setting);

        /// <summary>
        /// A STSFLAGS value crosses as an int, so several flags can be combined before the call.
        /// </summary>
        [DllImport(KERNELAPIDLL, EntryPoint = "kRecSettingIsFlagSet", CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR kRecSettingIsFlagSet(IntPtr sett, STSFLAGS flag, [MarshalAs(UnmanagedType.Bool)] ref bool is_set);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecSettingIsDefault", CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR kRecSettingIsDefault(Int32 sid, IntPtr sett, [MarshalAs(UnmanagedType.Bool)] ref bool is_default);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecSettingGetCloneOrigin", CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR kRecSettingGetCloneOrigin(IntPtr sett, ref IntPtr origin);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecSettingClone", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR kRecSettingClone(IntPtr sett, String clone_name);

        /// <summary>
        /// Copies values for sett from settings set sid_from to sid_to, and subtree crosses as a
        /// 4-byte BOOL.
        /// </summary>
        [DllImport(KERNELAPIDLL, EntryPoint = "kRecSettingCopyValues", CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR kRecSettingCopyValues(IntPtr sett, Int32 sid_from, Int32 sid_to, [MarshalAs(UnmanagedType.Bool)] bool subtree);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecSettingDelete", CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR kRecSettingDelete(IntPtr sett);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecSettingDeleteSubtree", CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR kRecSettingDeleteSubtree(IntPtr sett);

        /// <summary>
        /// Both flags cross as 4-byte BOOLs and filename as an ANSI string.
        /// </summary>
        [DllImport(KERNELAPIDLL, EntryPoint = "kRecSettingSave", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR kRecSettingSave(Int32 sid, IntPtr sett, String filename, [MarshalAs(UnmanagedType.Bool)] bool save_all, [MarshalAs(UnmanagedType.Bool)] bool append);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecSettingSetToDefault", CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR kRecSettingSetToDefault(Int32 sid, IntPtr sett, [MarshalAs(UnmanagedType.Bool)] bool recursive);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecSettingSetToDefaultPlusC", CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR kRecSettingSetToDefaultPlusC(Int32 sid, IntPtr sett, [MarshalAs(UnmanagedType.Bool)] bool recursive);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecSettingSetArrayToDefaultAt", CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR kRecSettingSetArrayToDefaultAt(Int32 sid, IntPtr sett, Int32 index);

        /// <summary>
        /// n_elements is passed next to the array because a marshaled C array carries no length of
        /// its own.
        /// </summary>
        [DllImport(KERNELAPIDLL, EntryPoint = "kRecSettingCreateInt", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _kRecSettingCreateInt(out IntPtr created_setting, STSTYPES type, IntPtr root_of_creation, String symb_name, STSFLAGS flags, Int32 def_value, SEnumTypeElement[] enum_elements, Int32 n_elements);

        /// <summary>
        /// Derives n_elements from enum_elements, so three elements send 3 and a null array sends
        /// null with 0.
        /// </summary>
        public static RECERR kRecSettingCreateInt(out IntPtr created_setting, STSTYPES type, IntPtr root_of_creation, string symb_name, STSFLAGS flags, Int32 def_value, SEnumTypeElement[] enum_elements)
        {
            return _kRecSettingCreateInt(out created_setting, type, root_of_creation, symb_name, flags, def_value, enum_elements, enum_elements == null ? 0 : enum_elements.Length);
        }

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecSettingCreateIntArray", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _kRecSettingCreateIntArray(out IntPtr created_setting, STSTYPES type, IntPtr root_of_creation, String symb_name, Int32 count, STSFLAGS flags, Int32[] def_value, SEnumTypeElement[] enum_elements, Int32 n_elements);

        /// <summary>
        /// The count comes from def_value.Length, so the default array's length sets the setting's
        /// size: new int[] { 1, 2, 3 } sends 3. A null def_value throws before any native call.
        /// created_setting is forwarded as out, so its value on entry is never sent.
        /// </summary>
        public static RECERR kRecSettingCreateIntArray(ref IntPtr created_setting, STSTYPES type, IntPtr root_of_creation, string symb_name, STSFLAGS flags, Int32[] def_value, SEnumTypeElement[] enum_elements)
        {
            return _kRecSettingCreateIntArray(out created_setting, type, root_of_creation, symb_name, def_value.Length, flags, def_value, enum_elements, enum_elements == null ? 0 : enum_elements.Length);
        }

        /// <summary>
        /// Unlike the int creators, created_setting is ref here, so its current value is also sent
        /// in.
        /// </summary>
        [DllImport(KERNELAPIDLL, EntryPoint = "kRecSettingCreateDouble", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR kRecSettingCreateDouble(ref IntPtr created_setting, IntPtr root_of_creation, String symb_name, STSFLAGS flags, double def_value);

        /// <summary>
        /// count travels separately from def_value because the marshaled array is only a pointer to
        /// its first element.
        /// </summary>
        [DllImport(KERNELAPIDLL, EntryPoint = "kRecSettingCreateDoubleArray", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _kRecSettingCreateDoubleArray(out IntPtr created_setting, IntPtr root_of_creation, String symb_name, Int32 count, STSFLAGS flags, double[] def_value);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecSettingCreateString", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR kRecSettingCreateString(ref IntPtr created_setting, IntPtr root_of_creation, String symb_name, STSFLAGS flags, String def_value);

        /// <summary>
        /// Mixed encodings: symb_name goes as ANSI under the CharSet, while def_value is forced to
        /// UTF-16 by LPWStr.
        /// </summary>
        [DllImport(KERNELAPIDLL, EntryPoint = "kRecSettingCreateUString", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR kRecSettingCreateUString(ref IntPtr created_setting, IntPtr root_of_creation, String symb_name, STSFLAGS flags, [MarshalAs(UnmanagedType.LPWStr)] String def_value);

        /// <summary>
        /// the_value is passed by reference and the engine writes the current value for settings
        /// set sid into it; the other scalar getters below follow the same pattern.
        /// </summary>
        [DllImport(KERNELAPIDLL, EntryPoint = "kRecSettingGetInt", CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR kRecSettingGetInt(Int32 sid, IntPtr sett, ref Int32 the_value);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecSettingGetIntDefault", CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR kRecSettingGetIntDefault(IntPtr sett, ref Int32 the_default);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecSettingSetInt", CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR kRecSettingSetInt(Int32 sid, IntPtr sett, Int32 new_value);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecSettingGetDouble", CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR kRecSettingGetDouble(Int32 sid, IntPtr sett, ref double the_value);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecSettingGetDoubleDefault", CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR kRecSettingGetDoubleDefault(IntPtr sett, ref double the_default);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecSettingSetDouble", CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR kRecSettingSetDouble(Int32 sid, IntPtr sett, double new_value);

        /// <summary>
        /// The string comes back as an IntPtr instead of a marshaled string, so the marshaler does
        /// not try to free native memory the engine still owns.
        /// </summary>
        [DllImport(KERNELAPIDLL, EntryPoint = "kRecSettingGetString", CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _kRecSettingGetString(Int32 sid, IntPtr sett, out IntPtr the_value);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecSettingGetUString", CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _kRecSettingGetUString(Int32 sid, IntPtr sett, out IntPtr the_value);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecSettingGetStringDefault", CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _kRecSettingGetStringDefault(IntPtr sett, out IntPtr the_default);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecSettingGetUStringDefault", CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _kRecSettingGetUStringDefault(IntPtr sett, out IntPtr the_default);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecSettingSetString", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR kRecSettingSetString(Int32 sid, IntPtr sett, String new_value);

        /// <summary>
        /// There is no CharSet here, but LPWStr alone sends new_value as UTF-16.
        /// </summary>
        [DllImport(KERNELAPIDLL, EntryPoint = "kRecSettingSetUString", CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR kRecSettingSetUString(Int32 sid, IntPtr sett, [MarshalAs(UnmanagedType.LPWStr)] String new_value);

        /// <summary>
        /// len is passed both ways: it carries the buffer size in and lets the engine report a
        /// length back.
        /// </summary>
        [DllImport(KERNELAPIDLL, EntryPoint = "kRecSettingGetSymbolic", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _kRecSettingGetSymbolic(Int32 sid, IntPtr sett, StringBuilder buf, ref UInt32 len);

        /// <summary>
        /// The array comes back as a raw pointer that carries no length, so the element count has
        /// to come from a separate query.
        /// </summary>
        [DllImport(KERNELAPIDLL, EntryPoint = "kRecSettingGetIntArray", CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _kRecSettingGetIntArray(Int32 sid, IntPtr sett, out IntPtr the_value);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecSettingGetDoubleArray", CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _kRecSettingGetDoubleArray(Int32 sid, IntPtr sett, out IntPtr the_value);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecSettingGetIntArrayDefault", CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _kRecSettingGetIntArrayDefault(IntPtr sett, out IntPtr the_value);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecSettingGetDoubleArrayDefault", CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _kRecSettingGetDoubleArrayDefault(IntPtr sett, out IntPtr the_value);

        /// <summary>
        /// The managed array crosses as a pointer to its first element with no count, so the engine
        /// cannot see its length.
        /// </summary>
        [DllImport(KERNELAPIDLL, EntryPoint = "kRecSettingSetIntArray", CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _kRecSettingSetIntArray(Int32 sid, IntPtr sett, Int32[] new_value);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecSettingSetDoubleArray", CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _kRecSettingSetDoubleArray(Int32 sid, IntPtr sett, double[] new_value);

        /// <summary>
        /// These At variants read or write one element by index, so no whole array has to cross the
        /// boundary.
        /// </summary>
        [DllImport(KERNELAPIDLL, EntryPoint = "kRecSettingGetIntArrayAt", CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR kRecSettingGetIntArrayAt(Int32 sid, IntPtr sett, Int32 index, ref Int32 the_value);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecSettingGetIntArrayDefaultAt", CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR kRecSettingGetIntArrayDefaultAt(IntPtr sett, Int32 index, ref Int32 the_value);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecSettingSetIntArrayAt", CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR kRecSettingSetIntArrayAt(Int32 sid, IntPtr sett, Int32 index, Int32 new_value);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecSettingGetDoubleArrayAt", CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR kRecSettingGetDoubleArrayAt(Int32 sid, IntPtr sett, Int32 index, ref double the_value);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecSettingGetDoubleArrayDefaultAt", CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR kRecSettingGetDoubleArrayDefaultAt(IntPtr sett, Int32 index, ref double the_value);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecSettingSetDoubleArrayAt", CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR kRecSettingSetDoubleArrayAt(Int32 sid, IntPtr sett, Int32 index, double new_value);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecSettingGetNumberOfEnumElements", CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR kRecSettingGetNumberOfEnumElements(IntPtr sett, ref Int32 count);

        /// <summary>
        /// The same entry point is declared three times: this one returns both outputs, and the two
        /// below replace the unwanted output with a raw IntPtr so the caller can pass IntPtr.Zero
        /// for it.
        /// </summary>
        [DllImport(KERNELAPIDLL, EntryPoint = "kRecSettingGetEnumElement", CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _kRecSettingGetEnumElement(IntPtr sett, Int32 index, out IntPtr str_value, out Int32 int_value);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecSettingGetEnumElement", CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _kRecSettingGetEnumElement_IntValue(IntPtr sett, Int32 index, IntPtr str_value, out Int32 int_value);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecSettingGetEnumElement", CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _kRecSettingGetEnumElement_StrValue(IntPtr sett, Int32 index, out IntPtr str_value, IntPtr int_value);

        #endregion

        #region Document classifier

        /// <summary>
        /// CharSet.Unicode sends the string inputs in this region as UTF-16, while every text
        /// result comes back as a raw IntPtr.
        /// </summary>
        [DllImport(KERNELAPIDLL, EntryPoint = "kRecGetDCClassFolder", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _kRecGetDCClassFolder(IntPtr hDCClass, out IntPtr ppFolder);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecGetDCClassAttribute", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _kRecGetDCClassAttribute(IntPtr hDCClass, String pKey, out IntPtr ppValue);

        /// <summary>
        /// Takes a previous key as input and yields a key and a value, so all the attributes can be
        /// visited by feeding each returned key back in.
        /// </summary>
        [DllImport(KERNELAPIDLL, EntryPoint = "kRecGetNextDCClassAttribute", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _kRecGetNextDCClassAttribute(IntPtr hDCClass, String pPrevKey, out IntPtr ppKey, out IntPtr ppValue);

        /// <summary>
        /// Returns both the path pointer and a page number as separate outputs.
        /// </summary>
        [DllImport(KERNELAPIDLL, EntryPoint = "kRecGetDCDocumentOriginalPath", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _kRecGetDCDocumentOriginalPath(IntPtr hDCDocument, out IntPtr ppPath, out Int32 nPage);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecGetDCDocumentAttribute", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _kRecGetDCDocumentAttribute(IntPtr hDCDocument, String pKey, out IntPtr ppValue);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecGetNextDCDocumentAttribute", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _kRecGetNextDCDocumentAttribute(IntPtr hDCDocument, String pPrevKey, out IntPtr ppKey, out IntPtr ppValue);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecGetDCDocumentWarningsW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _kRecGetDCDocumentWarningsW(IntPtr hDCDocument, out IntPtr pText);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecGetDCClassWarningsW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _kRecGetDCClassWarningsW(IntPtr hDCClass, out IntPtr pText);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecGetDCProjectWarningsW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _kRecGetDCProjectWarningsW(IntPtr hDCProject, out IntPtr pText);

        /// <summary>
        /// Takes an input file name and page, and returns the log file name as a raw pointer.
        /// </summary>
        [DllImport(KERNELAPIDLL, EntryPoint = "kRecGetDCLogFileName", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _kRecGetDCLogFileName(IntPtr hDCProject, String pFileName, Int32 nPage, out IntPtr pLogFileName);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecGetDCMetaWords", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _kRecGetDCMetaWords(IntPtr hDCProject, LANGUAGES lang, out IntPtr pXml);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecGetDCStopWords", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _kRecGetDCStopWords(IntPtr hDCProject, LANGUAGES lang, out IntPtr pWords);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecGetDCClassNGrams", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _kRecGetDCClassNGrams(IntPtr hDCClass, LANGUAGES lang, out IntPtr pXml);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecCheckDCProject", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _kRecCheckDCProject(Int32 sid, IntPtr hDCProject, out IntPtr pInfo);

        /// <summary>
        /// Fills a caller buffer: pResult is written in place and len gives its size in characters.
        /// </summary>
        [DllImport(KERNELAPIDLL, EntryPoint = "ClassifyPageT", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _ClassifyPageT(String pLibraryPath, String pFileName, StringBuilder pResult, Int32 len);

        #endregion

        #region Images, zones and barcodes

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecGetImgFileExtensions", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _kRecGetImgFileExtensions(IMF_FORMAT format, out IntPtr pExtensions);

        /// <summary>
        /// The class parameter crosses as a pointer, and [Out] makes the marshaler copy the
        /// engine's writes back into the caller's CELL_INFO object.
        /// </summary>
        [DllImport(KERNELAPIDLL, EntryPoint = "kRecGetOCRCellInfo", CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _kRecGetOCRCellInfo(IntPtr hPage, IMAGEINDEX iiImg, Int32 xZone, Int32 cellIndex, [Out] CELL_INFO pCellInfo);

        /// <summary>
        /// The caller supplies the BAR_ENA array, and [In, Out] copies the engine's per-type flags
        /// back into it.
        /// </summary>
        [DllImport(KERNELAPIDLL, EntryPoint = "kRecGetAutoBarTypes", CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _kRecGetAutoBarTypes(Int32 sid, [In, Out] BAR_ENA[] pBarEna);

        #endregion

        #region Scanning

        /// <summary>
        /// Returns a count together with a pointer to a native list of names that the managed side
        /// must read element by element.
        /// </summary>
        [DllImport(KERNELAPIDLL, EntryPoint = "kRecGetAllScanners", CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _kRecGetAllScanners(out Int32 nScanners, out IntPtr pScannerNames);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecGetScanners", CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _kRecGetScanners(Int32 sid, out Int32 nScanners, out IntPtr pScannerNames);

        /// <summary>
        /// Takes the same pointer kind that the scanner list queries return, so a list read through
        /// them can be handed back here.
        /// </summary>
        [DllImport(KERNELAPIDLL, EntryPoint = "kRecDeleteScannerNames", CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _kRecDeleteScannerNames(IntPtr pScannerNames);

        /// <summary>
        /// hWnd and the ISIS id cross as a raw handle and a UTF-16 string, and iniLoc tells whether
        /// pScanIni is interpreted by SCAN_INI.
        /// </summary>
        [DllImport(KERNELAPIDLL, EntryPoint = "kRecScanInit", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _kRecScanInit(IntPtr hWnd, String pScanIni, SCAN_INI iniLoc, String pISIScustID);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecScannerWizard", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR kRecScannerWizard(IntPtr hWnd, String pProduct);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecScannerWizardByName", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern RECERR kRecScannerWizardByName(IntPtr hWnd, String pScanner, String pProduct, [MarshalAs(UnmanagedType.Bool)] bool bSilent);

        /// <summary>
        /// The reserved argument is a raw pointer, so IntPtr.Zero can be passed.
        /// </summary>
        [DllImport(KERNELAPIDLL, EntryPoint = "kRecSetScannerSelected", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _kRecSetScannerSelected(Int32 sid, String pScanner, IntPtr reserved);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecGetScannerSelected", CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _kRecGetScannerSelected(Int32 sid, out IntPtr pScanner);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecGetScanner", CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _kRecGetScanner(Int32 sid, out IntPtr pScanner);

        /// <summary>
        /// The engine writes up to len UTF-16 characters into pBuf, and the model and version
        /// getters below follow the same pattern.
        /// </summary>
        [DllImport(KERNELAPIDLL, EntryPoint = "kRecGetScannerManufacturer", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _kRecGetScannerManufacturer(Int32 sid, StringBuilder pBuf, Int32 len);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecGetScannerModel", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _kRecGetScannerModel(Int32 sid, StringBuilder pBuf, Int32 len);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecGetScannerVersion", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _kRecGetScannerVersion(Int32 sid, StringBuilder pBuf, Int32 len);

        /// <summary>
        /// size is a pointer-sized count passed both ways, and both arrays are caller-allocated and
        /// copied back after the engine fills them.
        /// </summary>
        [DllImport(KERNELAPIDLL, EntryPoint = "kRecGetScannerSizesSupported", CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR kRecGetScannerSizesSupported_(Int32 sid, ref UIntPtr size, [In, Out] RSDPP[] PaperSizes, [In, Out] RSDPO[] Orientations, RSDPS PaperSource);

        /// <summary>
        /// Structs passed by ref cross as pointers to the caller's copy; the same holds for the
        /// RECT in kRecSetScanArea below.
        /// </summary>
        [DllImport(KERNELAPIDLL, EntryPoint = "kRecSetScanPaperSize", CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _kRecSetScanPaperSize(Int32 sid, ref SIZE pPaperSize);

        [DllImport(KERNELAPIDLL, EntryPoint = "kRecSetScanArea", CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _kRecSetScanArea(Int32 sid, ref RECT pRect);

        /// <summary>
        /// A delegate passed directly is kept alive by the marshaler only for the duration of this
        /// call, so code that lets the engine call back after the return has to hold it itself, as
        /// ONETOUCH_CB does.
        /// </summary>
        [DllImport(KERNELAPIDLL, EntryPoint = "kRecScanPages", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern RECERR _kRecScanPages(Int32 sid, String pImgFile, IMF_FORMAT ImgFileFormat, [MarshalAs(UnmanagedType.FunctionPtr)] ONETOUCH_CB.CallBackDelegate cb, IntPtr context);

        #endregion
    }
}
