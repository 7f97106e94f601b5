/*
 * Binding converter that shows float and double values with thousands grouping and exactly two
 * decimals, and parses edited text back to a double.
 */
using Avalonia.Data.Converters;
using System;
using System.Globalization;

namespace Solribex.Maquina.Agromapas.Apresentacao.Converters
{
    public class DoubleToStringFormatConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is float floatValue)
            {
                // For example, 1234.5 under the invariant culture becomes 1,234.50.
                return floatValue.ToString("#,##0.00", culture);
            }
            else if (value is double doubleValue)
            {
                return doubleValue.ToString("#,##0.00", culture);
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // NumberStyles.Any accepts the grouped form, so 1,234.50 parses back to 1234.5; text
            // that can't be parsed is returned as is.
            if (value is string stringValue &&
                double.TryParse(stringValue, System.Globalization.NumberStyles.Any, culture, out double result))
            {
                return result;
            }

            return value;
        }
    }
}
