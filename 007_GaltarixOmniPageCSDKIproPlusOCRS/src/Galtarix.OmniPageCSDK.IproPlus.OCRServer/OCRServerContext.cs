using System;
using System.Runtime.InteropServices;

namespace Galtarix.OmniPageCSDK.IproPlus.OCRServer
{
	public partial class OCRServerContext
	{
		internal static string dllpath = null;
        internal static Guid iidCF = new Guid("00000001-0000-0000-C000-000000000046");

        [DllImport("OCRServer.dll", EntryPoint = "DllGetClassObject")]
        internal static extern int DllGetClassObject([In] ref Guid clsid, [In] ref Guid iid,
			                      out IntPtr pv);

		public static string Path
		{
			get { return dllpath; }
			set
			{
				dllpath = value;

				if (String.IsNullOrEmpty(dllpath))
					return;

				string path = Environment.GetEnvironmentVariable("PATH");

                dllpath = dllpath.Trim();
                dllpath = dllpath.Trim('\"');
                dllpath = dllpath.Trim();
                dllpath = dllpath.ToLower();

                String[] paths = path.Split(';');

                foreach (string pathItem in paths)
                {
                    string itemPath = pathItem.Trim().Trim('\"').Trim().ToLower();

                    if (itemPath == dllpath)
                        return;
                }

                Environment.SetEnvironmentVariable("PATH", dllpath + ";" + path);
            }
		}

		internal delegate int CreateInstanceDelegate([In] IntPtr ptr, [In] IntPtr ptrnull, [In] ref Guid iid, out IntPtr pv);
	}
}
