/*
 * ConvertTo finds the enum field named by the value and returns its Description text; ConvertFrom
 * scans T's public static fields for a Description equal to the text. Whatever matches neither way
 * goes to EnumConverter, which handles plain names and numbers.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace Galtarix.OmniPageCSDK.IproPlus.JobDesign
{
    // shows an enum value as the text of its [Description] and reads that text (or the value's name or number) back
    public class CustomizedEnumConverter<T> : EnumConverter
    {
        public CustomizedEnumConverter() : base(typeof(T))
        {
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is T)
            {
                // A combined or undefined value's ToString names no field, so GetField gives null
                // and the base converter formats it instead.
                DescriptionAttribute description = typeof(T).GetField(value.ToString())?.GetCustomAttribute<DescriptionAttribute>();
                if (description != null)
                {
                    return description.Description;
                }
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string text)
            {
                foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static))
                {
                    // The first field GetFields yields with a matching Description wins, so two
                    // fields sharing one text always read back as that one.
                    if (field.GetCustomAttribute<DescriptionAttribute>()?.Description == text)
                    {
                        return field.GetValue(null);
                    }
                }
            }
            return base.ConvertFrom(context, culture, value);
        }
    }
}
