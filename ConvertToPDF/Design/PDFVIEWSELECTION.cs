/*
 * Lists three view choices, numbered 0 to 2: default mode, PDF reader or internet browser, each
 * with a description.
 */
using System.ComponentModel;

using Galtarix.OmniPageCSDK.IproPlus.JobDesign;

namespace ConvertToPDF.Design
{
  [TypeConverter(typeof(CustomizedEnumConverter<PDFVIEWSELECTION>))]
  public enum PDFVIEWSELECTION {
    [Description("Default mode")]
    DEFAULT = 0,
    [Description("PDF reader")]
    PDFREADER = 1,
    [Description("Internet browser")]
    INTERNETBROWSER = 2
  }
} // namespace ConvertToPDF.Design
