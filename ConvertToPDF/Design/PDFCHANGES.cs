/*
 * Lists five PDF change permission levels, numbered 0 to 4, ranging from no changes to any change
 * except extracting pages. Each level carries a description and is bound to
 * CustomizedEnumConverter.
 */
using System.ComponentModel;

using Galtarix.OmniPageCSDK.IproPlus.JobDesign;

namespace ConvertToPDF.Design
{
  [TypeConverter(typeof(CustomizedEnumConverter<PDFCHANGES>))]
  public enum PDFCHANGES {
    [Description("Not permitted")]
    NOT_PERMITTED = 0,
    [Description("Inserting, deleting and rotating pages")]
    INSERT_DELETE_ROTATE = 1,
    [Description("Filling in form fields")]
    FILL = 2,
    [Description("Commenting, filling in form fields")]
    COMMENT_FILL = 3,
    [Description("Any except extracting pages")]
    ANY = 4
  }
} // namespace ConvertToPDF.Design
