/*
 * Converter that yields true when value and parameter have the same string form, including when
 * both are null.
 */
using System;
using System.Globalization;
using Avalonia.Data;
using Avalonia.Data.Converters;

namespace Solribex.Maquina.Agromapas.Apresentacao.Converters;

public class EqualityConverter : IValueConverter
{
    public static readonly EqualityConverter Instance = new();

    public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        => value?.ToString() == parameter?.ToString();

    /// <summary>
    /// Only a true value writes the parameter back; false or unparseable input returns DoNothing,
    /// so the source stays unchanged.
    /// </summary>
    public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        => bool.TryParse(value?.ToString(), out var result) && result
            ? parameter?.ToString()
            : BindingOperations.DoNothing;
}
