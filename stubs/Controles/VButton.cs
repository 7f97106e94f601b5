// Stand-in for the maker's control library control VButton.
using Avalonia;
using Avalonia.Controls;
using Avalonia.Layout;
using Avalonia.Media;

namespace Solribex.Apresentacao.Avalonia.Buttons;

// Shows VNormalIconOne as its content; the pressed variants are kept only.
public class VButton : Button
{
    public static readonly StyledProperty<IBrush?> VIconNormalForegroundProperty = AvaloniaProperty.Register<VButton, IBrush?>(nameof(VIconNormalForeground));
    public static readonly StyledProperty<double> VIconOneHeightProperty = AvaloniaProperty.Register<VButton, double>(nameof(VIconOneHeight), double.NaN);
    public static readonly StyledProperty<HorizontalAlignment> VIconOneHorizontalAlignmentProperty = AvaloniaProperty.Register<VButton, HorizontalAlignment>(nameof(VIconOneHorizontalAlignment), HorizontalAlignment.Center);
    public static readonly StyledProperty<Thickness> VIconOneMarginProperty = AvaloniaProperty.Register<VButton, Thickness>(nameof(VIconOneMargin));
    public static readonly StyledProperty<VerticalAlignment> VIconOneVerticalAlignmentProperty = AvaloniaProperty.Register<VButton, VerticalAlignment>(nameof(VIconOneVerticalAlignment), VerticalAlignment.Center);
    public static readonly StyledProperty<double> VIconOneWidthProperty = AvaloniaProperty.Register<VButton, double>(nameof(VIconOneWidth), double.NaN);
    public static readonly StyledProperty<IBrush?> VIconPressedForegroundProperty = AvaloniaProperty.Register<VButton, IBrush?>(nameof(VIconPressedForeground));
    public static readonly StyledProperty<IBrush?> VNormalBackgroundProperty = AvaloniaProperty.Register<VButton, IBrush?>(nameof(VNormalBackground));
    public static readonly StyledProperty<IBrush?> VNormalForegroundProperty = AvaloniaProperty.Register<VButton, IBrush?>(nameof(VNormalForeground));
    public static readonly StyledProperty<Geometry?> VNormalIconOneProperty = AvaloniaProperty.Register<VButton, Geometry?>(nameof(VNormalIconOne));
    public static readonly StyledProperty<Thickness> VPaddingProperty = AvaloniaProperty.Register<VButton, Thickness>(nameof(VPadding));
    public static readonly StyledProperty<IBrush?> VPressedBackgroundProperty = AvaloniaProperty.Register<VButton, IBrush?>(nameof(VPressedBackground));
    public static readonly StyledProperty<IBrush?> VPressedForegroundProperty = AvaloniaProperty.Register<VButton, IBrush?>(nameof(VPressedForeground));
    public static readonly StyledProperty<Geometry?> VPressedIconOneProperty = AvaloniaProperty.Register<VButton, Geometry?>(nameof(VPressedIconOne));

    private readonly PathIcon icone = new() { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };

    public VButton()
    {
        Content = icone;
    }

    /// <summary>
    /// The stub draws with the stock Button theme, so its V properties change the look only through
    /// the copies made in OnPropertyChanged.
    /// </summary>
    protected override Type StyleKeyOverride => typeof(Button);

    public IBrush? VIconNormalForeground { get => GetValue(VIconNormalForegroundProperty); set => SetValue(VIconNormalForegroundProperty, value); }
    public double VIconOneHeight { get => GetValue(VIconOneHeightProperty); set => SetValue(VIconOneHeightProperty, value); }
    public HorizontalAlignment VIconOneHorizontalAlignment { get => GetValue(VIconOneHorizontalAlignmentProperty); set => SetValue(VIconOneHorizontalAlignmentProperty, value); }
    public Thickness VIconOneMargin { get => GetValue(VIconOneMarginProperty); set => SetValue(VIconOneMarginProperty, value); }
    public VerticalAlignment VIconOneVerticalAlignment { get => GetValue(VIconOneVerticalAlignmentProperty); set => SetValue(VIconOneVerticalAlignmentProperty, value); }
    public double VIconOneWidth { get => GetValue(VIconOneWidthProperty); set => SetValue(VIconOneWidthProperty, value); }
    public IBrush? VIconPressedForeground { get => GetValue(VIconPressedForegroundProperty); set => SetValue(VIconPressedForegroundProperty, value); }
    public IBrush? VNormalBackground { get => GetValue(VNormalBackgroundProperty); set => SetValue(VNormalBackgroundProperty, value); }
    public IBrush? VNormalForeground { get => GetValue(VNormalForegroundProperty); set => SetValue(VNormalForegroundProperty, value); }
    public Geometry? VNormalIconOne { get => GetValue(VNormalIconOneProperty); set => SetValue(VNormalIconOneProperty, value); }
    public Thickness VPadding { get => GetValue(VPaddingProperty); set => SetValue(VPaddingProperty, value); }
    public IBrush? VPressedBackground { get => GetValue(VPressedBackgroundProperty); set => SetValue(VPressedBackgroundProperty, value); }
    public IBrush? VPressedForeground { get => GetValue(VPressedForegroundProperty); set => SetValue(VPressedForegroundProperty, value); }
    public Geometry? VPressedIconOne { get => GetValue(VPressedIconOneProperty); set => SetValue(VPressedIconOneProperty, value); }

    /// <summary>
    /// Copies happen only when a property changes, so defaults are never pushed: an unset
    /// VNormalBackground or VPadding leaves the theme's value, and the NaN default of VIconOneWidth
    /// and VIconOneHeight leaves the icon at its default size until one is set.
    /// </summary>
    protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
    {
        base.OnPropertyChanged(change);

        if (change.Property == VNormalIconOneProperty)
            icone.Data = VNormalIconOne;
        else if (change.Property == VIconOneWidthProperty)
            icone.Width = VIconOneWidth;
        else if (change.Property == VIconOneHeightProperty)
            icone.Height = VIconOneHeight;
        else if (change.Property == VIconNormalForegroundProperty)
            icone.Foreground = VIconNormalForeground;
        else if (change.Property == VIconOneMarginProperty)
            icone.Margin = VIconOneMargin;
        else if (change.Property == VIconOneHorizontalAlignmentProperty)
            icone.HorizontalAlignment = VIconOneHorizontalAlignment;
        else if (change.Property == VIconOneVerticalAlignmentProperty)
            icone.VerticalAlignment = VIconOneVerticalAlignment;
        else if (change.Property == VNormalBackgroundProperty)
            Background = VNormalBackground;
        else if (change.Property == VNormalForegroundProperty)
            Foreground = VNormalForeground;
        else if (change.Property == VPaddingProperty)
            Padding = VPadding;
    }
}
