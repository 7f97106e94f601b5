/*
 * Two-way binding converter between DateTime and a day/month/four-digit-year string. A null
 * culture falls back to the current culture, and that culture's date separator replaces the slash
 * in the format.
 */
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Markup.Xaml;
using System;
using System.Globalization;
using System.Linq.Expressions;

namespace Solribex.Maquina.Agromapas.Apresentacao.Converters
{
    public class DateToStringConverter     : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (culture == null) culture = CultureInfo.CurrentCulture;

            if (value is DateTime dateValue)
            {
                return dateValue.ToString("dd/MM/yyyy", culture);
            }

            // Null and non-DateTime values show as an empty string.
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (culture == null) culture = CultureInfo.CurrentCulture;

            if (value != null && DateTime.TryParseExact(value as string, "dd/MM/yyyy", culture, DateTimeStyles.None, out DateTime date))
            {
                return date;
            }

            // Text that doesn't match the pattern exactly goes back unchanged.
            return value;
        }
    }

}
