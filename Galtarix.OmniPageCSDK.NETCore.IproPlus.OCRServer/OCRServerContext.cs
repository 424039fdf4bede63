/*
 * Locates the native OCRServer library. Path stores a folder and also adds it to the PATH
 * environment variable. The DllImport resolver tries that folder first, and DllGetClassObject is
 * the library's class-object entry point.
 */
using System;
using System.Runtime.InteropServices;

namespace Galtarix.OmniPageCSDK.IproPlus.OCRServer
{
	public partial class OCRServerContext
	{
		internal static string dllpath = null;
        internal static Guid iidCF = new Guid("00000001-0000-0000-C000-000000000046");

        /// <summary>
        /// Returns an HRESULT and gives back, through pv, the class object for clsid cast to iid.
        /// </summary>
        [DllImport("OCRServer.dll", EntryPoint = "DllGetClassObject")]
        internal static extern int DllGetClassObject([In] ref Guid clsid, [In] ref Guid iid,
			                      out IntPtr pv);

		// "OCRServer.dll" (on Linux "OCRServer.dll.so") from the folder set through Path, else the default search
		static OCRServerContext() => NativeLibrary.SetDllImportResolver(typeof(OCRServerContext).Assembly, (name, assembly, search) =>
			!String.IsNullOrEmpty(dllpath) && (NativeLibrary.TryLoad(System.IO.Path.Combine(dllpath, name), out IntPtr h)
				|| NativeLibrary.TryLoad(System.IO.Path.Combine(dllpath, name + ".so"), out h)) ? h : IntPtr.Zero);

		public static string Path
		{
			get { return dllpath; }
			set
			{
				dllpath = value;

				if (String.IsNullOrEmpty(dllpath))
					return;

				string path = Environment.GetEnvironmentVariable("PATH");

                // Whitespace is trimmed, then quotes, then whitespace again, so a value such as
                // "/opt/ocr"  (with spaces and quotes) is stored as /opt/ocr.
                dllpath = dllpath.Trim();
                dllpath = dllpath.Trim('\"');
                dllpath = dllpath.Trim();

                String[] paths = path.Split(System.IO.Path.PathSeparator);

                foreach (string pathItem in paths)
                {
                    // PATH entries are normalized the same way; the match is exact and
                    // case-sensitive.
                    string itemPath = pathItem.Trim().Trim('\"').Trim();

                    if (itemPath == dllpath)
                        return;
                }

                // The folder is put first in PATH, so it is searched before every folder already
                // listed.
                Environment.SetEnvironmentVariable("PATH", dllpath + System.IO.Path.PathSeparator + path);
            }
		}

		/// <summary>
		/// Arguments: the class object pointer, a null outer object, the requested iid, and the new
		/// instance returned through pv.
		/// </summary>
		internal delegate int CreateInstanceDelegate([In] IntPtr ptr, [In] IntPtr ptrnull, [In] ref Guid iid, out IntPtr pv);
	}
}
