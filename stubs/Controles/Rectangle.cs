// Stand-in for the maker's control library class Rectangle (the size handed to VComboBox.VRecult).
namespace Solribex.Apresentacao.Avalonia.Inputs;

public class Rectangle
{
    public double Width { get; set; }
    public double Height { get; set; }
}
