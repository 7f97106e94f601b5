// Stand-in for the maker's control library control VRadioButton.
using Avalonia;
using Avalonia.Controls;

namespace Solribex.Apresentacao.Avalonia.Buttons.RadioButtons;

// The ellipse sizes are kept only: the Fluent radio button draws its own 20x20 circle.
public class VRadioButton : RadioButton
{
    public static readonly StyledProperty<double> VEllipseHeightProperty = AvaloniaProperty.Register<VRadioButton, double>(nameof(VEllipseHeight));
    public static readonly StyledProperty<double> VEllipseThicknessProperty = AvaloniaProperty.Register<VRadioButton, double>(nameof(VEllipseThickness));
    public static readonly StyledProperty<double> VEllipseWidthProperty = AvaloniaProperty.Register<VRadioButton, double>(nameof(VEllipseWidth));

    protected override Type StyleKeyOverride => typeof(RadioButton);

    public double VEllipseHeight { get => GetValue(VEllipseHeightProperty); set => SetValue(VEllipseHeightProperty, value); }
    public double VEllipseThickness { get => GetValue(VEllipseThicknessProperty); set => SetValue(VEllipseThicknessProperty, value); }
    public double VEllipseWidth { get => GetValue(VEllipseWidthProperty); set => SetValue(VEllipseWidthProperty, value); }
}
