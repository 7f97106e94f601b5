using System;
using System.Globalization;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Markup.Xaml;
using System.Linq.Expressions;

namespace Solribex.Maquina.Agromapas.Apresentacao.Converters
{
    /// <summary>
    /// Shows only the seconds of a DateTime as two digits, e.g. 09. Edited seconds go back into
    /// the last DateTime shown, so its date, hour and minutes stay.
    /// </summary>
    internal sealed class SecondsToStringConverter : IValueConverter
    {
        private DateTime? ultimoValor;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (culture == null) culture = CultureInfo.CurrentCulture;

            if (value is DateTime dateValue)
            {
                ultimoValor = dateValue;
                return dateValue.ToString("ss", culture);
            }

            // Non-DateTime input yields a binding notification carrying the value instead of text.
            return new BindingNotification(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (culture == null) culture = CultureInfo.CurrentCulture;

            if( value != null)
            if( DateTime.TryParseExact(value as string, "ss", culture, DateTimeStyles.None, out DateTime date))
            {
                    return ultimoValor?.AddSeconds(date.Second - ultimoValor.Value.Second) ?? date;
            }

            return new BindingNotification(value);
        }
    }
}
