/*
 * Produces a LibreOffice requirement warning that matches the running process's bitness.
 */
using Galtarix.OmniPageCSDK.IproPlus.JobDesign;

namespace ConvertToPDF.Design
{
  internal class OfficeLibreWarning {
    /// <summary>
    /// IntPtr.Size is 4 only in a 32-bit process, and any other size reports 64-bit.
    /// </summary>
    public string Warning => $"Conversion requires installed LibreOffice 6.4.0 or higher ({(System.IntPtr.Size == 4 ? "32" : "64") }-bit)";
  }
} // namespace ConvertToPDF.Design
