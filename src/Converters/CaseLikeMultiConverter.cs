using System;
using System.Globalization;
using System.Windows.Data;

namespace QR_Coder.Converters
{
    /// <summary>
    /// Converter that compares the first value with every odd value and returns the value following the first match;
    /// otherwise the last value if it is given as default.
    /// </summary>
    public sealed class CaseLikeMultiConverter : IMultiValueConverter
    {
        /// <summary>
        /// Takes the form value, case1, result1, case2, result2, …, and an optional default; a case
        /// matches only on equal runtime types, or when both are null.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Fewer than three values cannot hold a case and its result, so false is returned.
            if (values.Length < 3) // Mindest Case ist somit: value, value, resultIfValueEqual oder default
            {
                return false;
            }

            for (int i = 1; i < values.Length - 1; i += 2)
            {
                if (values[0] == null && values[i] == null)
                {
                    return values[i + 1];
                }
                else if (values[0] != null && values[i] != null && values[0].GetType() == values[i].GetType() && values[0].Equals(values[i]))
                {
                    return values[i + 1];
                }
            }

            // An odd count means there is no trailing default, so null is returned when nothing
            // matches.
            if (values.Length % 2 != 0)
            {
                return null;
            }

            return values[values.Length - 1];
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
