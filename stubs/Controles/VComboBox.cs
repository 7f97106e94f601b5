// Stand-in for the maker's control library control VComboBox.
using System.Collections;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Layout;
using Avalonia.Media;

namespace Solribex.Apresentacao.Avalonia.Inputs;

public class VComboBox : ComboBox
{
    public static readonly StyledProperty<double> VContentFontSizeProperty = AvaloniaProperty.Register<VComboBox, double>(nameof(VContentFontSize), double.NaN);
    public static readonly StyledProperty<IBrush?> VDescriptionBackgroundProperty = AvaloniaProperty.Register<VComboBox, IBrush?>(nameof(VDescriptionBackground));
    public static readonly StyledProperty<double> VDescriptionFontSizeProperty = AvaloniaProperty.Register<VComboBox, double>(nameof(VDescriptionFontSize), double.NaN);
    public static readonly StyledProperty<IBrush?> VDescriptionForegroundProperty = AvaloniaProperty.Register<VComboBox, IBrush?>(nameof(VDescriptionForeground));
    public static readonly StyledProperty<string?> VDescriptionTextProperty = AvaloniaProperty.Register<VComboBox, string?>(nameof(VDescriptionText));
    public static readonly StyledProperty<IBrush?> VDropdownOpenBorderBackgroundProperty = AvaloniaProperty.Register<VComboBox, IBrush?>(nameof(VDropdownOpenBorderBackground));
    public static readonly StyledProperty<double> VHeightProperty = AvaloniaProperty.Register<VComboBox, double>(nameof(VHeight), double.NaN);
    public static readonly StyledProperty<bool> VIsDescriptionVisibleProperty = AvaloniaProperty.Register<VComboBox, bool>(nameof(VIsDescriptionVisible), true);
    public static readonly StyledProperty<IBrush?> VListBorderBackgroundProperty = AvaloniaProperty.Register<VComboBox, IBrush?>(nameof(VListBorderBackground));
    public static readonly StyledProperty<IBrush?> VPrincipalBorderBackgroundProperty = AvaloniaProperty.Register<VComboBox, IBrush?>(nameof(VPrincipalBorderBackground));
    public static readonly StyledProperty<double> VWidthProperty = AvaloniaProperty.Register<VComboBox, double>(nameof(VWidth), double.NaN);
    public static readonly StyledProperty<Rectangle?> VRecultProperty = AvaloniaProperty.Register<VComboBox, Rectangle?>(nameof(VRecult));

    private readonly TextBlock legenda = new()
    {
        HorizontalAlignment = HorizontalAlignment.Left,
        VerticalAlignment = VerticalAlignment.Top,
        Margin = new Thickness(8, -10, 0, 0),
        Padding = new Thickness(2, 0),
        FontSize = 11,
        IsHitTestVisible = false,
    };

    // The caption shows only while its combo does (hiding the combo or an ancestor runs a layout
    // pass). The adorner is clipped to the combo's clip, so the combo does not clip to its bounds
    // and the caption's part above the top border shows too.
    public VComboBox()
    {
        ClipToBounds = false;
        LayoutUpdated += (_, _) => legenda.IsVisible = IsEffectivelyVisible;
    }

    protected override Type StyleKeyOverride => typeof(ComboBox);

    public double VContentFontSize { get => GetValue(VContentFontSizeProperty); set => SetValue(VContentFontSizeProperty, value); }
    public IBrush? VDescriptionBackground { get => GetValue(VDescriptionBackgroundProperty); set => SetValue(VDescriptionBackgroundProperty, value); }
    public double VDescriptionFontSize { get => GetValue(VDescriptionFontSizeProperty); set => SetValue(VDescriptionFontSizeProperty, value); }
    public IBrush? VDescriptionForeground { get => GetValue(VDescriptionForegroundProperty); set => SetValue(VDescriptionForegroundProperty, value); }
    public string? VDescriptionText { get => GetValue(VDescriptionTextProperty); set => SetValue(VDescriptionTextProperty, value); }
    public IBrush? VDropdownOpenBorderBackground { get => GetValue(VDropdownOpenBorderBackgroundProperty); set => SetValue(VDropdownOpenBorderBackgroundProperty, value); }
    public double VHeight { get => GetValue(VHeightProperty); set => SetValue(VHeightProperty, value); }
    public bool VIsDescriptionVisible { get => GetValue(VIsDescriptionVisibleProperty); set => SetValue(VIsDescriptionVisibleProperty, value); }
    public IBrush? VListBorderBackground { get => GetValue(VListBorderBackgroundProperty); set => SetValue(VListBorderBackgroundProperty, value); }
    public IBrush? VPrincipalBorderBackground { get => GetValue(VPrincipalBorderBackgroundProperty); set => SetValue(VPrincipalBorderBackgroundProperty, value); }
    public double VWidth { get => GetValue(VWidthProperty); set => SetValue(VWidthProperty, value); }
    public Rectangle? VRecult { get => GetValue(VRecultProperty); set => SetValue(VRecultProperty, value); }

    // The screens read the chosen items.
    public new IList? SelectedItems => base.SelectedItems;

    // The text of the chosen item, also when the combo has no ItemsSource.
    public new string? Text
    {
        get => string.IsNullOrEmpty(base.Text) ? SelectedItem?.ToString() : base.Text;
        set => base.Text = value;
    }

    protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
    {
        base.OnPropertyChanged(change);

        // One branch runs per change, and VWidth and VRecult both write Width, so the one changed
        // last wins. A NaN VContentFontSize is skipped, so FontSize keeps its styled value, but a
        // NaN VWidth or VHeight is copied and puts that size back to automatic.
        if (change.Property == VWidthProperty)
            Width = VWidth;
        else if (change.Property == VHeightProperty)
            Height = VHeight;
        else if (change.Property == VContentFontSizeProperty && !double.IsNaN(VContentFontSize))
            FontSize = VContentFontSize;
        else if (change.Property == VRecultProperty && VRecult is not null)
            Width = VRecult.Width;
        else if (change.Property == VDescriptionTextProperty || change.Property == VIsDescriptionVisibleProperty || change.Property == VDescriptionBackgroundProperty
                 || change.Property == VDescriptionForegroundProperty || change.Property == VDescriptionFontSizeProperty)
            AplicarLegenda();
    }

    // ComboBox has no caption slot in Avalonia 11.3, so the caption is an adorner over the top border.
    private void AplicarLegenda()
    {
        legenda.Text = VDescriptionText;
        legenda.Background = VDescriptionBackground;
        // An unset foreground falls back to gray, and an unset background leaves the caption
        // transparent, so the combo border shows through it.
        legenda.Foreground = VDescriptionForeground ?? Brushes.Gray;
        if (!double.IsNaN(VDescriptionFontSize)) legenda.FontSize = VDescriptionFontSize;
        // The same TextBlock is reused, so turning the caption off and on again shows it with the
        // latest text and brushes.
        AdornerLayer.SetAdorner(this, VIsDescriptionVisible && !string.IsNullOrEmpty(VDescriptionText) ? legenda : null);
    }
}
