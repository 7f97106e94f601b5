// Stand-in for the maker's Avalonia helpers: a deep copy of a drawing and the message to the user.
using Avalonia.Controls;
using Avalonia.Media;

namespace Solribex.Apresentacao.Avalonia;

public static class DrawingExtensions
{
    /// <summary>A deep copy of the image: its drawings and geometries are new objects.</summary>
    public static DrawingImage? Clone(DrawingImage? imagem)
        => imagem is null ? null : new DrawingImage { Drawing = Clone(imagem.Drawing) };

    private static Drawing? Clone(Drawing? desenho) => desenho switch
    {
        DrawingGroup grupo => Copiar(grupo),
        GeometryDrawing geometria => new GeometryDrawing { Geometry = geometria.Geometry?.Clone(), Brush = geometria.Brush, Pen = geometria.Pen },
        _ => desenho,
    };

    private static DrawingGroup Copiar(DrawingGroup grupo)
    {
        var copia = new DrawingGroup { Opacity = grupo.Opacity, Transform = grupo.Transform, ClipGeometry = grupo.ClipGeometry?.Clone() };
        foreach (var filho in grupo.Children)
            copia.Children.Add(Clone(filho)!);
        return copia;
    }
}

public static class MessageToSolribex
{
    /// <summary>The text last shown.</summary>
    public static string? UltimaMensagem { get; private set; }

    /// <summary>Shows the text to the user in a small window.</summary>
    public static void Message(string texto)
    {
        UltimaMensagem = texto;
        new Window
        {
            Title = "Solribex",
            SizeToContent = SizeToContent.WidthAndHeight,
            Content = new TextBlock { Text = texto, Margin = new global::Avalonia.Thickness(24) },
        }.Show();
    }
}
