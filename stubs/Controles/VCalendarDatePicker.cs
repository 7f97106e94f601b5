// Stand-in for the maker's control library control VCalendarDatePicker.
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;

namespace Solribex.Apresentacao.Avalonia.Calendars.CalendarDatePickers;

public class VCalendarDatePicker : CalendarDatePicker
{
    public static readonly StyledProperty<IBrush?> VButtonBorderBrushPointerOverProperty = AvaloniaProperty.Register<VCalendarDatePicker, IBrush?>(nameof(VButtonBorderBrushPointerOver));
    public static readonly StyledProperty<double> VCalendarIconHeightProperty = AvaloniaProperty.Register<VCalendarDatePicker, double>(nameof(VCalendarIconHeight));
    public static readonly StyledProperty<double> VCalendarIconWidthProperty = AvaloniaProperty.Register<VCalendarDatePicker, double>(nameof(VCalendarIconWidth));
    public static readonly StyledProperty<IBrush?> VDescriptionBackgroundProperty = AvaloniaProperty.Register<VCalendarDatePicker, IBrush?>(nameof(VDescriptionBackground));
    public static readonly StyledProperty<double> VDescriptionFontSizeProperty = AvaloniaProperty.Register<VCalendarDatePicker, double>(nameof(VDescriptionFontSize));
    public static readonly StyledProperty<IBrush?> VDescriptionForegroundProperty = AvaloniaProperty.Register<VCalendarDatePicker, IBrush?>(nameof(VDescriptionForeground));
    public static readonly StyledProperty<string?> VDescriptionTextProperty = AvaloniaProperty.Register<VCalendarDatePicker, string?>(nameof(VDescriptionText));
    public static readonly StyledProperty<IBrush?> VTextBoxBorderBrushProperty = AvaloniaProperty.Register<VCalendarDatePicker, IBrush?>(nameof(VTextBoxBorderBrush));
    public static readonly StyledProperty<IBrush?> VTextBoxBorderBrushPointOverProperty = AvaloniaProperty.Register<VCalendarDatePicker, IBrush?>(nameof(VTextBoxBorderBrushPointOver));
    public static readonly StyledProperty<double> VTextBoxHeightProperty = AvaloniaProperty.Register<VCalendarDatePicker, double>(nameof(VTextBoxHeight), double.NaN);
    public static readonly StyledProperty<double> VTextBoxWidthProperty = AvaloniaProperty.Register<VCalendarDatePicker, double>(nameof(VTextBoxWidth), double.NaN);

    protected override Type StyleKeyOverride => typeof(CalendarDatePicker);

    public IBrush? VButtonBorderBrushPointerOver { get => GetValue(VButtonBorderBrushPointerOverProperty); set => SetValue(VButtonBorderBrushPointerOverProperty, value); }
    public double VCalendarIconHeight { get => GetValue(VCalendarIconHeightProperty); set => SetValue(VCalendarIconHeightProperty, value); }
    public double VCalendarIconWidth { get => GetValue(VCalendarIconWidthProperty); set => SetValue(VCalendarIconWidthProperty, value); }
    public IBrush? VDescriptionBackground { get => GetValue(VDescriptionBackgroundProperty); set => SetValue(VDescriptionBackgroundProperty, value); }
    public double VDescriptionFontSize { get => GetValue(VDescriptionFontSizeProperty); set => SetValue(VDescriptionFontSizeProperty, value); }
    public IBrush? VDescriptionForeground { get => GetValue(VDescriptionForegroundProperty); set => SetValue(VDescriptionForegroundProperty, value); }
    public string? VDescriptionText { get => GetValue(VDescriptionTextProperty); set => SetValue(VDescriptionTextProperty, value); }
    public IBrush? VTextBoxBorderBrush { get => GetValue(VTextBoxBorderBrushProperty); set => SetValue(VTextBoxBorderBrushProperty, value); }
    public IBrush? VTextBoxBorderBrushPointOver { get => GetValue(VTextBoxBorderBrushPointOverProperty); set => SetValue(VTextBoxBorderBrushPointOverProperty, value); }
    public double VTextBoxHeight { get => GetValue(VTextBoxHeightProperty); set => SetValue(VTextBoxHeightProperty, value); }
    public double VTextBoxWidth { get => GetValue(VTextBoxWidthProperty); set => SetValue(VTextBoxWidthProperty, value); }

    protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
    {
        base.OnPropertyChanged(change);

        // Only the caption text, width, height and border brush reach the base picker in this
        // stub; the icon sizes, description colours, font size and pointer-over brushes are stored
        // but never applied. The caption becomes the Watermark, which CalendarDatePicker shows
        // only while no date is entered.
        if (change.Property == VDescriptionTextProperty)
            Watermark = VDescriptionText;
        else if (change.Property == VTextBoxWidthProperty)
            Width = VTextBoxWidth;
        else if (change.Property == VTextBoxHeightProperty)
            Height = VTextBoxHeight;
        else if (change.Property == VTextBoxBorderBrushProperty)
            BorderBrush = VTextBoxBorderBrush;
    }
}
