/*
 * Offers five PDF image resolutions, and each value equals its DPI. A member therefore casts
 * straight to the number, so DPI_300 gives 300.
 */
using System.ComponentModel;

using Galtarix.OmniPageCSDK.IproPlus.JobDesign;

namespace ConvertToPDF.Design
{
  [TypeConverter(typeof(CustomizedEnumConverter<PDFIMAGERESOLUTION>))]
  public enum PDFIMAGERESOLUTION {
    [Description("75 DPI")]
    DPI_75 = 75,
    [Description("150 DPI")]
    DPI_150 = 150,
    [Description("300 DPI")]
    DPI_300 = 300,
    [Description("600 DPI")]
    DPI_600 = 600,
    [Description("1200 DPI")]
    DPI_1200 = 1200
  }
} // namespace ConvertToPDF.Design
