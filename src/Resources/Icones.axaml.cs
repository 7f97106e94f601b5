using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace Solribex.Maquina.Agromapas.Apresentacao.Resources;

/// <summary>
/// Icon geometries (placeholders for now) loaded from Icones.axaml.
/// </summary>
public partial class Icones : ResourceDictionary
{
    public Icones()
    {
        AvaloniaXamlLoader.Load(this);
    }
}
