/*
 * Lists PDF output versions: 1.5, 1.6, PDF/A-1 and PDF/A-2.
 */
using System.ComponentModel;

using Galtarix.OmniPageCSDK.IproPlus.JobDesign;

namespace ConvertToPDF.Design
{
  [TypeConverter(typeof(CustomizedEnumConverter<PDFVERSION>))]
  public enum PDFVERSION {
    [Description("PDF 1.5")]
    PDF_15 = 0,
    /// <summary>
    /// This member is numbered 16, not 3, so the values do not form a contiguous range.
    /// </summary>
    [Description("PDF 1.6")]
    PDF_16 = 16,
    [Description("PDF/A-1 (ISO 19005-1:2005)")]
    PDF_A_1 = 1,
    [Description("PDF/A-2 (ISO 19005-2:2011)")]
    PDF_A_2 = 2
  }
} // namespace ConvertToPDF.Design
