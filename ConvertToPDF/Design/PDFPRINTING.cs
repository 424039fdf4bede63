/*
 * Lists PDF printing permissions, numbered 0 to 2: none, low resolution described as 150 dpi, or
 * high resolution.
 */
using System.ComponentModel;

using Galtarix.OmniPageCSDK.IproPlus.JobDesign;

namespace ConvertToPDF.Design
{
  [TypeConverter(typeof(CustomizedEnumConverter<PDFPRINTING>))]
  public enum PDFPRINTING {
    [Description("Not permitted")]
    NOT_PERMITTED = 0,
    [Description("Low resolution (150 dpi)")]
    LOW_RESOLUTION = 1,
    [Description("High resolution")]
    HIGH_RESOLUTION = 2
  }
} // namespace ConvertToPDF.Design
