using System.Globalization;
using System.Windows.Input;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Avalonia.Media;
using Avalonia.Threading;
using Avalonia.VisualTree;
using Solribex.Maquina.Agromapas.Apresentacao.Componentes;
using Solribex.Maquina.Agromapas.Apresentacao.Converters;
using Solribex.Maquina.Agromapas.ModeloApresentacao.Mapas;
using Xunit;

namespace Solribex.Maquina.Agromapas.Apresentacao.Tests;

public class ComponentesTeste
{
    private sealed class Comando(Action acao) : ICommand
    {
        public event EventHandler? CanExecuteChanged { add { } remove { } }
        public bool CanExecute(object? p) => true;
        public void Execute(object? p) => acao();
    }

    private static Window Mostra(Control c)
    {
        var janela = new Window { Width = 400, Height = 600, Content = c };
        janela.Show();
        Dispatcher.UIThread.RunJobs();
        return janela;
    }

    private static List<string> Textos(Visual v) => v.GetVisualDescendants().OfType<TextBlock>()
        .Where(t => t.IsEffectivelyVisible).Select(t => t.Text ?? "").ToList();

    private static IBrush PrimeiroPincel(DrawingImage i) => ((GeometryDrawing)((DrawingGroup)i.Drawing!).Children[0]).Brush!;

    [AvaloniaFact]
    public void ItemMenuControl_mostra_texto_e_icone_branco_sem_alterar_a_imagem_original_e_clique_executa_comando()
    {
        var original = new DrawingImage(new DrawingGroup { Children = { new GeometryDrawing
            { Brush = new SolidColorBrush(Colors.Red), Geometry = new RectangleGeometry(new Rect(0, 0, 10, 10)) } } });
        var cliques = 0;
        var item = new ItemMenuControl { Text = "Mapas", Icon = original, CommandButton = new Comando(() => cliques++) };
        var janela = Mostra(item);

        Assert.Contains("Mapas", Textos(item));
        Assert.Same(item.Icon, item.GetVisualDescendants().OfType<Image>().Single().Source);
        Assert.Equal(Colors.White, ((ISolidColorBrush)PrimeiroPincel(item.Icon)).Color);
        Assert.Equal(Colors.Red, ((ISolidColorBrush)PrimeiroPincel(original)).Color);

        var botao = item.GetVisualDescendants().OfType<Button>().Single();
        var centro = botao.TranslatePoint(new Point(botao.Bounds.Width / 2, botao.Bounds.Height / 2), janela)!.Value;
        janela.MouseDown(centro, MouseButton.Left);
        janela.MouseUp(centro, MouseButton.Left);
        Dispatcher.UIThread.RunJobs();
        Assert.Equal(1, cliques);
    }

    [AvaloniaTheory]
    [InlineData(typeof(LegendasVeiculos))]
    [InlineData(typeof(LegendasFertil))]
    public void Legenda_mostra_titulos_faixas_coloridas_e_lista_com_percentual_so_quando_visivel(Type tipo)
    {
        var legenda = (TemplatedControl)Activator.CreateInstance(tipo)!;
        void Define(string nome, object valor) => tipo.GetProperty(nome)!.SetValue(legenda, valor);
        Define("Titulo01", "Faixa");
        Define("Titulo02", "Area");
        Define("Titulo03", "Parte");
        for (var i = 1; i <= 7; i++)
        {
            Define($"Legenda0{i}De", $"{i}.1");
            Define($"Legenda0{i}Ate", $"{i}.9");
            Define($"Hectares0{i}", $"{i}0 ha");
            Define($"Percentual0{i}", $"{i}%");
        }
        Define("ListaDados", new List<LegendaFixaMapa> { new("Baixo", 1, 2, 3, 4, 77, 6, true, false), new("Alto", 2, 3, 1, 8, 88, 9, false, true) });
        Mostra(legenda);

        var textos = Textos(legenda);
        Assert.Contains("Faixa", textos);
        Assert.Contains("Area", textos);
        var bordas = legenda.GetVisualDescendants().OfType<Border>().ToList();
        for (var i = 1; i <= 7; i++)
        {
            Assert.Contains($"{i}.1 - {i}.9", textos);
            Assert.Contains($"{i}0 ha", textos);
            Assert.DoesNotContain($"{i}%", textos);
            var cor = tipo.GetProperty($"Legenda0{i}Cor")!.GetValue(legenda);
            Assert.Contains(bordas, b => b.Background is not null && ReferenceEquals(b.Background, cor));
        }
        Assert.Contains("Baixo 1 - 2", textos);
        Assert.Contains("Alto 2 - 3", textos);
        Assert.DoesNotContain("Parte", textos);
        Assert.DoesNotContain("77", textos);

        Define("PercentualVisivel", true);
        Dispatcher.UIThread.RunJobs();
        textos = Textos(legenda);
        Assert.Contains("Parte", textos);
        Assert.Contains("1%", textos);
        Assert.Contains("77", textos);
    }

    [Fact]
    public void DateToStringConverter_formata_dia_mes_ano_e_le_de_volta()
    {
        var c = new DateToStringConverter();
        var inv = CultureInfo.InvariantCulture;
        Assert.Equal("05/03/2024", c.Convert(new DateTime(2024, 3, 5), typeof(string), null!, inv));
        Assert.Equal(string.Empty, c.Convert(42, typeof(string), null!, inv));
        Assert.Equal(new DateTime(2024, 3, 5), c.ConvertBack("05/03/2024", typeof(DateTime), null!, inv));
        Assert.Equal("5/3/2024", c.ConvertBack("5/3/2024", typeof(DateTime), null!, inv));
    }

    [Fact]
    public void DoubleToStringFormatConverter_formata_com_a_cultura_dada_e_le_de_volta()
    {
        var cultura = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        var nf = cultura.NumberFormat; // como pt-BR; o ConvertBack usa NumberStyles.Any, que lê também os separadores de moeda
        nf.NumberGroupSeparator = nf.CurrencyGroupSeparator = ".";
        nf.NumberDecimalSeparator = nf.CurrencyDecimalSeparator = ",";
        var c = new DoubleToStringFormatConverter();
        Assert.Equal("1.234,50", c.Convert(1234.5, typeof(string), null!, cultura));
        Assert.Equal(1234.5, c.ConvertBack("1.234,50", typeof(double), null!, cultura));
        Assert.Equal("x", c.Convert("x", typeof(string), null!, cultura));
    }

    [Fact]
    public void EqualityConverter_compara_textos_e_so_devolve_o_parametro_quando_verdadeiro()
    {
        var c = EqualityConverter.Instance;
        var inv = CultureInfo.InvariantCulture;
        Assert.Equal(true, c.Convert(5, typeof(bool), "5", inv));
        Assert.Equal(false, c.Convert("a", typeof(bool), "b", inv));
        Assert.Equal("5", c.ConvertBack(true, typeof(object), "5", inv));
        Assert.Same(BindingOperations.DoNothing, c.ConvertBack(false, typeof(object), "5", inv));
    }
}
