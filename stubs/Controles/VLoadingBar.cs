// Stand-in for the maker's control library control VLoadingBar.
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Templates;
using Avalonia.Layout;
using Avalonia.Media;

namespace Solribex.Apresentacao.Avalonia.PopUp.LoadingBar;

// Shows its Content and, while VIsVisible is true, a dimmed overlay with a title and a running bar.
public class VLoadingBar : ContentControl
{
    public static readonly StyledProperty<string?> IdentifierProperty = AvaloniaProperty.Register<VLoadingBar, string?>(nameof(Identifier));
    public static readonly StyledProperty<IBrush?> VBorderColorProperty = AvaloniaProperty.Register<VLoadingBar, IBrush?>(nameof(VBorderColor));
    public static readonly StyledProperty<CornerRadius> VBorderCornerRadiusProperty = AvaloniaProperty.Register<VLoadingBar, CornerRadius>(nameof(VBorderCornerRadius));
    public static readonly StyledProperty<double> VBorderHeightProperty = AvaloniaProperty.Register<VLoadingBar, double>(nameof(VBorderHeight), double.NaN);
    public static readonly StyledProperty<Thickness> VBorderPaddingProperty = AvaloniaProperty.Register<VLoadingBar, Thickness>(nameof(VBorderPadding));
    public static readonly StyledProperty<double> VBorderWidthProperty = AvaloniaProperty.Register<VLoadingBar, double>(nameof(VBorderWidth), double.NaN);
    public static readonly StyledProperty<bool> VIsTitleActiveProperty = AvaloniaProperty.Register<VLoadingBar, bool>(nameof(VIsTitleActive), true);
    public static readonly StyledProperty<bool> VIsVisibleProperty = AvaloniaProperty.Register<VLoadingBar, bool>(nameof(VIsVisible));
    public static readonly StyledProperty<IBrush?> VOverlayColorProperty = AvaloniaProperty.Register<VLoadingBar, IBrush?>(nameof(VOverlayColor), Brushes.Black);
    public static readonly StyledProperty<double> VOverlayOpacityProperty = AvaloniaProperty.Register<VLoadingBar, double>(nameof(VOverlayOpacity), 0.5);
    public static readonly StyledProperty<Thickness> VProgressBarCornerRadiusProperty = AvaloniaProperty.Register<VLoadingBar, Thickness>(nameof(VProgressBarCornerRadius));
    public static readonly StyledProperty<IBrush?> VProgressBarForegroundProperty = AvaloniaProperty.Register<VLoadingBar, IBrush?>(nameof(VProgressBarForeground));
    public static readonly StyledProperty<double> VProgressBarHeightProperty = AvaloniaProperty.Register<VLoadingBar, double>(nameof(VProgressBarHeight), double.NaN);
    public static readonly StyledProperty<Thickness> VProgressBarMarginProperty = AvaloniaProperty.Register<VLoadingBar, Thickness>(nameof(VProgressBarMargin));
    public static readonly StyledProperty<double> VProgressBarWidthProperty = AvaloniaProperty.Register<VLoadingBar, double>(nameof(VProgressBarWidth), double.NaN);
    public static readonly StyledProperty<IBrush?> VProgressBarbackgroundProperty = AvaloniaProperty.Register<VLoadingBar, IBrush?>(nameof(VProgressBarbackground));
    public static readonly StyledProperty<FontFamily> VTextFontFamilyProperty = AvaloniaProperty.Register<VLoadingBar, FontFamily>(nameof(VTextFontFamily), FontFamily.Default);
    public static readonly StyledProperty<string?> VTitleTextProperty = AvaloniaProperty.Register<VLoadingBar, string?>(nameof(VTitleText));
    public static readonly StyledProperty<double> VTitleTextFontSizeProperty = AvaloniaProperty.Register<VLoadingBar, double>(nameof(VTitleTextFontSize), 14);
    public static readonly StyledProperty<FontWeight> VTitleTextFontWeightProperty = AvaloniaProperty.Register<VLoadingBar, FontWeight>(nameof(VTitleTextFontWeight), FontWeight.Normal);
    public static readonly StyledProperty<IBrush?> VTitleTextForegroundProperty = AvaloniaProperty.Register<VLoadingBar, IBrush?>(nameof(VTitleTextForeground), Brushes.White);

    public VLoadingBar()
    {
        // The whole look is built here in code and set as a local value, so a Template assigned
        // later on the control replaces it.
        Template = new FuncControlTemplate<VLoadingBar>((c, ns) =>
        {
            var apresentador = new ContentPresenter
            {
                Name = "PART_ContentPresenter",
                [!ContentPresenter.ContentProperty] = c[!ContentProperty],
                [!ContentPresenter.ContentTemplateProperty] = c[!ContentTemplateProperty],
            };
            ns.Register(apresentador.Name, apresentador);

            var titulo = new TextBlock
            {
                HorizontalAlignment = HorizontalAlignment.Center,
                [!TextBlock.TextProperty] = c[!VTitleTextProperty],
                [!TextBlock.IsVisibleProperty] = c[!VIsTitleActiveProperty],
                [!TextBlock.FontSizeProperty] = c[!VTitleTextFontSizeProperty],
                [!TextBlock.FontWeightProperty] = c[!VTitleTextFontWeightProperty],
                [!TextBlock.ForegroundProperty] = c[!VTitleTextForegroundProperty],
                [!TextBlock.FontFamilyProperty] = c[!VTextFontFamilyProperty],
            };

            // IsIndeterminate keeps the bar running; no progress value can be set from this
            // control.
            var barra = new ProgressBar
            {
                IsIndeterminate = true,
                HorizontalAlignment = HorizontalAlignment.Center,
                [!WidthProperty] = c[!VProgressBarWidthProperty],
                [!HeightProperty] = c[!VProgressBarHeightProperty],
                [!ForegroundProperty] = c[!VProgressBarForegroundProperty],
                [!BackgroundProperty] = c[!VProgressBarbackgroundProperty],
                [!MarginProperty] = c[!VProgressBarMarginProperty],
            };
            // The bar's CornerRadius is a CornerRadius while the property here is a Thickness, so
            // each change is converted: Left, Top, Right and Bottom become the top-left,
            // top-right, bottom-right and bottom-left radii, so a Thickness of 1,2,3,4 gives
            // corners 1,2,3,4 in that order.
            barra.Bind(CornerRadiusProperty, c.GetObservable(VProgressBarCornerRadiusProperty, t => new CornerRadius(t.Left, t.Top, t.Right, t.Bottom)));

            var caixa = new Border
            {
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
                [!Border.BackgroundProperty] = c[!VBorderColorProperty],
                [!Border.CornerRadiusProperty] = c[!VBorderCornerRadiusProperty],
                [!WidthProperty] = c[!VBorderWidthProperty],
                [!HeightProperty] = c[!VBorderHeightProperty],
                [!Border.PaddingProperty] = c[!VBorderPaddingProperty],
                Child = new StackPanel
                {
                    VerticalAlignment = VerticalAlignment.Center,
                    Spacing = 4,
                    Children = { titulo, barra },
                },
            };

            // Opacity is bound on this background Border only, so at the default 0.5 the black
            // fill is half see-through while the title box stays fully opaque.
            var fundo = new Border
            {
                [!Border.BackgroundProperty] = c[!VOverlayColorProperty],
                [!OpacityProperty] = c[!VOverlayOpacityProperty],
            };

            // VIsVisible defaults to false, so the overlay starts hidden; its children draw in
            // order, the dimmed fill under the centred box.
            var sobreposicao = new Panel
            {
                Name = "PART_Sobreposicao",
                [!IsVisibleProperty] = c[!VIsVisibleProperty],
                Children = { fundo, caixa },
            };
            ns.Register(sobreposicao.Name, sobreposicao);
            // Sobreposicao is set when the template is built, which happens on template
            // application rather than in the constructor, and it is set again each time the
            // template is rebuilt.
            c.Sobreposicao = sobreposicao;

            // The overlay comes after the presenter in the Panel, so it is drawn over the content
            // and covers its whole area.
            return new Panel { Children = { apresentador, sobreposicao } };
        });
    }

    protected override Type StyleKeyOverride => typeof(ContentControl);

    // The overlay drawn over the content; null until the template is applied.
    public Control? Sobreposicao { get; private set; }

    public string? Identifier { get => GetValue(IdentifierProperty); set => SetValue(IdentifierProperty, value); }
    public IBrush? VBorderColor { get => GetValue(VBorderColorProperty); set => SetValue(VBorderColorProperty, value); }
    public CornerRadius VBorderCornerRadius { get => GetValue(VBorderCornerRadiusProperty); set => SetValue(VBorderCornerRadiusProperty, value); }
    public double VBorderHeight { get => GetValue(VBorderHeightProperty); set => SetValue(VBorderHeightProperty, value); }
    public Thickness VBorderPadding { get => GetValue(VBorderPaddingProperty); set => SetValue(VBorderPaddingProperty, value); }
    public double VBorderWidth { get => GetValue(VBorderWidthProperty); set => SetValue(VBorderWidthProperty, value); }
    public bool VIsTitleActive { get => GetValue(VIsTitleActiveProperty); set => SetValue(VIsTitleActiveProperty, value); }
    public bool VIsVisible { get => GetValue(VIsVisibleProperty); set => SetValue(VIsVisibleProperty, value); }
    public IBrush? VOverlayColor { get => GetValue(VOverlayColorProperty); set => SetValue(VOverlayColorProperty, value); }
    public double VOverlayOpacity { get => GetValue(VOverlayOpacityProperty); set => SetValue(VOverlayOpacityProperty, value); }
    public Thickness VProgressBarCornerRadius { get => GetValue(VProgressBarCornerRadiusProperty); set => SetValue(VProgressBarCornerRadiusProperty, value); }
    public IBrush? VProgressBarForeground { get => GetValue(VProgressBarForegroundProperty); set => SetValue(VProgressBarForegroundProperty, value); }
    public double VProgressBarHeight { get => GetValue(VProgressBarHeightProperty); set => SetValue(VProgressBarHeightProperty, value); }
    public Thickness VProgressBarMargin { get => GetValue(VProgressBarMarginProperty); set => SetValue(VProgressBarMarginProperty, value); }
    public double VProgressBarWidth { get => GetValue(VProgressBarWidthProperty); set => SetValue(VProgressBarWidthProperty, value); }
    public IBrush? VProgressBarbackground { get => GetValue(VProgressBarbackgroundProperty); set => SetValue(VProgressBarbackgroundProperty, value); }
    public FontFamily VTextFontFamily { get => GetValue(VTextFontFamilyProperty); set => SetValue(VTextFontFamilyProperty, value); }
    public string? VTitleText { get => GetValue(VTitleTextProperty); set => SetValue(VTitleTextProperty, value); }
    public double VTitleTextFontSize { get => GetValue(VTitleTextFontSizeProperty); set => SetValue(VTitleTextFontSizeProperty, value); }
    public FontWeight VTitleTextFontWeight { get => GetValue(VTitleTextFontWeightProperty); set => SetValue(VTitleTextFontWeightProperty, value); }
    public IBrush? VTitleTextForeground { get => GetValue(VTitleTextForegroundProperty); set => SetValue(VTitleTextForegroundProperty, value); }
}
