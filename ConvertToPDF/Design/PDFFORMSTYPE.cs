/*
 * Enumerates four form format choices, numbered 0 to 3, whose descriptions repeat the member
 * names.
 */
using System.ComponentModel;

using Galtarix.OmniPageCSDK.IproPlus.JobDesign;

namespace ConvertToPDF.Design
{
  [TypeConverter(typeof(CustomizedEnumConverter<PDFFORMSTYPE>))]
  public enum PDFFORMSTYPE {
    [Description("FDF")]
    FDF = 0,
    [Description("PDF")]
    PDF = 1,
    [Description("HTML")]
    HTML = 2,
    [Description("XML")]
    XML = 3
  }
} // namespace ConvertToPDF.Design
