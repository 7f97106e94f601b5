// Stand-in for the maker's control library control VTextBoxWithLabel.
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Media;

namespace Solribex.Apresentacao.Avalonia.Inputs;

public class VTextBoxWithLabel : TextBox
{
    public static readonly StyledProperty<IBrush?> VBorderBrushProperty = AvaloniaProperty.Register<VTextBoxWithLabel, IBrush?>(nameof(VBorderBrush));
    public static readonly StyledProperty<IBrush?> VBorderBrushFocusProperty = AvaloniaProperty.Register<VTextBoxWithLabel, IBrush?>(nameof(VBorderBrushFocus));
    public static readonly StyledProperty<double> VBorderThicknessProperty = AvaloniaProperty.Register<VTextBoxWithLabel, double>(nameof(VBorderThickness));
    public static readonly StyledProperty<double> VBorderThicknessFocusProperty = AvaloniaProperty.Register<VTextBoxWithLabel, double>(nameof(VBorderThicknessFocus));
    public static readonly StyledProperty<double> VContentFontSizeProperty = AvaloniaProperty.Register<VTextBoxWithLabel, double>(nameof(VContentFontSize), double.NaN);
    public static readonly StyledProperty<IBrush?> VDescriptionBackgroundProperty = AvaloniaProperty.Register<VTextBoxWithLabel, IBrush?>(nameof(VDescriptionBackground));
    public static readonly StyledProperty<double> VDescriptionFontSizeProperty = AvaloniaProperty.Register<VTextBoxWithLabel, double>(nameof(VDescriptionFontSize), double.NaN);
    public static readonly StyledProperty<FontWeight> VDescriptionFontWeightProperty = AvaloniaProperty.Register<VTextBoxWithLabel, FontWeight>(nameof(VDescriptionFontWeight), FontWeight.Normal);
    public static readonly StyledProperty<IBrush?> VDescriptionForegroundProperty = AvaloniaProperty.Register<VTextBoxWithLabel, IBrush?>(nameof(VDescriptionForeground));
    public static readonly StyledProperty<string?> VDescriptionTextProperty = AvaloniaProperty.Register<VTextBoxWithLabel, string?>(nameof(VDescriptionText));
    public static readonly StyledProperty<double> VHeightProperty = AvaloniaProperty.Register<VTextBoxWithLabel, double>(nameof(VHeight), double.NaN);
    public static readonly StyledProperty<string?> VTextProperty = AvaloniaProperty.Register<VTextBoxWithLabel, string?>(nameof(VText), defaultBindingMode: BindingMode.TwoWay);
    public static readonly StyledProperty<Thickness> VTextBoxPaddingProperty = AvaloniaProperty.Register<VTextBoxWithLabel, Thickness>(nameof(VTextBoxPadding));
    public static readonly StyledProperty<IBrush?> VTextForegroundProperty = AvaloniaProperty.Register<VTextBoxWithLabel, IBrush?>(nameof(VTextForeground));
    public static readonly StyledProperty<IBrush?> VTextForegroundFocusProperty = AvaloniaProperty.Register<VTextBoxWithLabel, IBrush?>(nameof(VTextForegroundFocus));
    public static readonly StyledProperty<string?> VTextWatermarkProperty = AvaloniaProperty.Register<VTextBoxWithLabel, string?>(nameof(VTextWatermark));
    public static readonly StyledProperty<double> VWidthProperty = AvaloniaProperty.Register<VTextBoxWithLabel, double>(nameof(VWidth), double.NaN);

    // The caption, shown inside the box on its left.
    private readonly TextBlock legenda = new() { VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(8, 0, 4, 0) };

    protected override Type StyleKeyOverride => typeof(TextBox);

    public IBrush? VBorderBrush { get => GetValue(VBorderBrushProperty); set => SetValue(VBorderBrushProperty, value); }
    public IBrush? VBorderBrushFocus { get => GetValue(VBorderBrushFocusProperty); set => SetValue(VBorderBrushFocusProperty, value); }
    public double VBorderThickness { get => GetValue(VBorderThicknessProperty); set => SetValue(VBorderThicknessProperty, value); }
    public double VBorderThicknessFocus { get => GetValue(VBorderThicknessFocusProperty); set => SetValue(VBorderThicknessFocusProperty, value); }
    public double VContentFontSize { get => GetValue(VContentFontSizeProperty); set => SetValue(VContentFontSizeProperty, value); }
    public IBrush? VDescriptionBackground { get => GetValue(VDescriptionBackgroundProperty); set => SetValue(VDescriptionBackgroundProperty, value); }
    public double VDescriptionFontSize { get => GetValue(VDescriptionFontSizeProperty); set => SetValue(VDescriptionFontSizeProperty, value); }
    public FontWeight VDescriptionFontWeight { get => GetValue(VDescriptionFontWeightProperty); set => SetValue(VDescriptionFontWeightProperty, value); }
    public IBrush? VDescriptionForeground { get => GetValue(VDescriptionForegroundProperty); set => SetValue(VDescriptionForegroundProperty, value); }
    public string? VDescriptionText { get => GetValue(VDescriptionTextProperty); set => SetValue(VDescriptionTextProperty, value); }
    public double VHeight { get => GetValue(VHeightProperty); set => SetValue(VHeightProperty, value); }
    public string? VText { get => GetValue(VTextProperty); set => SetValue(VTextProperty, value); }
    public Thickness VTextBoxPadding { get => GetValue(VTextBoxPaddingProperty); set => SetValue(VTextBoxPaddingProperty, value); }
    public IBrush? VTextForeground { get => GetValue(VTextForegroundProperty); set => SetValue(VTextForegroundProperty, value); }
    public IBrush? VTextForegroundFocus { get => GetValue(VTextForegroundFocusProperty); set => SetValue(VTextForegroundFocusProperty, value); }
    public string? VTextWatermark { get => GetValue(VTextWatermarkProperty); set => SetValue(VTextWatermarkProperty, value); }
    public double VWidth { get => GetValue(VWidthProperty); set => SetValue(VWidthProperty, value); }

    protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
    {
        base.OnPropertyChanged(change);

        // VText and Text follow each other; an equal value raises no change, so there is no loop.
        // SetCurrentValue keeps any binding on the other property in place.
        if (change.Property == TextProperty)
            SetCurrentValue(VTextProperty, Text);
        else if (change.Property == VTextProperty)
            SetCurrentValue(TextProperty, VText);
        else if (change.Property == VTextWatermarkProperty)
            Watermark = VTextWatermark;
        else if (change.Property == VWidthProperty)
            Width = VWidth;
        else if (change.Property == VHeightProperty)
            Height = VHeight;
        else if (change.Property == VContentFontSizeProperty && !double.IsNaN(VContentFontSize))
            FontSize = VContentFontSize;
        else if (change.Property == VBorderBrushProperty)
            BorderBrush = VBorderBrush;
        else if (change.Property == VBorderThicknessProperty)
            BorderThickness = new Thickness(VBorderThickness);
        else if (change.Property == VTextForegroundProperty)
            Foreground = VTextForeground;
        else if (change.Property == VTextBoxPaddingProperty)
            Padding = VTextBoxPadding;
        else if (change.Property == VDescriptionTextProperty)
        {
            legenda.Text = VDescriptionText;
            InnerLeftContent = string.IsNullOrEmpty(VDescriptionText) ? null : legenda;
        }
        else if (change.Property == VDescriptionForegroundProperty && VDescriptionForeground is not null)
            legenda.Foreground = VDescriptionForeground;
        else if (change.Property == VDescriptionBackgroundProperty)
            legenda.Background = VDescriptionBackground;
        else if (change.Property == VDescriptionFontSizeProperty && !double.IsNaN(VDescriptionFontSize))
            legenda.FontSize = VDescriptionFontSize;
        else if (change.Property == VDescriptionFontWeightProperty)
            legenda.FontWeight = VDescriptionFontWeight;
    }
}
