/*
 * Converts enum values to display text for WPF bindings. An enum value yields its field's
 * Description attribute text, or else its member name. Any other value passes through unchanged.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Data;

namespace QR_Coder.Converters
{
    public sealed class EnumDescriptionConverter : IValueConverter
    {
        private static string GetEnumDescription(Enum enumObj)
        {
            // Combined flag values and undefined numbers have no field with that name, so GetField
            // returns null and the name from ToString is used.
            FieldInfo fieldInfo = enumObj.GetType().GetField(enumObj.ToString());

            if (fieldInfo == null)
                return enumObj.ToString();

            var attribArray = fieldInfo.GetCustomAttributes(false);

            if (attribArray.Length == 0)
            {
                return enumObj.ToString();
            }
            else
            {
                // A field that has attributes but no DescriptionAttribute yields null here, so
                // Convert returns the original enum value instead of a string.
                var attrib = attribArray.OfType<DescriptionAttribute>().FirstOrDefault();
                return attrib?.Description;
            }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is Enum e))
                return value;

            return GetEnumDescription(e) ?? value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {

            return string.Empty;
        }
    }
}
