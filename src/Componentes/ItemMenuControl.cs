/*
 * Menu item templated control exposing text, an icon and a command as styled properties for its
 * template to bind. The Icon setter passes the image to DrawingExtensions.Clone, paints the result
 * white through the shared setBrush delegate, then stores it. Code that calls SetValue on
 * IconProperty directly skips that recolor step.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using System.Windows.Input;
using Avalonia.Markup.Xaml;
using Solribex.Apresentacao.Avalonia;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Threading;
using Avalonia.Styling;

namespace Solribex.Maquina.Agromapas.Apresentacao.Componentes;

public class ItemMenuControl : TemplatedControl
{
    /// <summary>
    /// Recolors only the first child of a DrawingGroup, and only when that child is a
    /// GeometryDrawing. A null image or any other drawing layout is left untouched.
    /// </summary>
    Action<DrawingImage, IBrush> setBrush = (drawingImage, color) =>
    {
        if (drawingImage is not null && drawingImage.Drawing is DrawingGroup group &&
            group.Children[0] is GeometryDrawing geometry)
        {
            geometry.Brush = color;
        }
    };

    /// <summary>
    /// Texto do item de menu
    /// </summary>
    public static readonly StyledProperty<string> TextProperty = AvaloniaProperty.Register<ItemMenuControl, string>(nameof(Text));
   
    public static readonly StyledProperty<DrawingImage> IconProperty = AvaloniaProperty.Register<ItemMenuControl, DrawingImage>(nameof(Icon));
    public static readonly StyledProperty<ICommand> CommandButtonProperty = AvaloniaProperty.Register<ItemMenuControl, ICommand>(nameof(CommandButton));

    public DrawingImage Icon
    {
        get => GetValue(IconProperty);
        set {
            DrawingImage clone = DrawingExtensions.Clone(value)!;
            setBrush(clone, Brush.Parse("#FFFFFF"));
            SetValue(IconProperty, clone); 
        }
    }
    public string Text { get => GetValue(TextProperty); set => SetValue(TextProperty, value); }


    public ICommand CommandButton { get => GetValue(CommandButtonProperty); set => SetValue(CommandButtonProperty, value); }
}
