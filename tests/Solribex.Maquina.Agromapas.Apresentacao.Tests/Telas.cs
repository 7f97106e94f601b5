using Avalonia;
using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.LogicalTree;
using Avalonia.VisualTree;
using Avalonia.Threading;
using Solribex.Framework.Infraestrutura.DependencyInversion;
using Solribex.Maquina.Agromapas.Apresentacao.DependencyInversion;
using Solribex.Maquina.Agromapas.Apresentacao.Mapas;
using Solribex.Maquina.Agromapas.Apresentacao.RegistroTrabalho;
using Solribex.Maquina.Agromapas.ModeloApresentacao.Models;
using Xunit;

namespace Solribex.Maquina.Agromapas.Apresentacao.Tests;

/// <summary>Starts the program's window as App does and drives its screens.</summary>
public sealed class Telas
{
    public Container Container { get; } = new ApresentacaoContainerBuilder().Build();
    public JanelaPrincipal Janela { get; }
    public ApresentacaoRegistroTrabalho Lista { get; }

    public Telas()
    {
        Janela = new JanelaPrincipal(Container);
        Janela.Show();
        Dispatcher.UIThread.RunJobs();
        Lista = (ApresentacaoRegistroTrabalho)Janela.Content!;
    }

    /// <summary>Clicks the row of the work on the list (going to its page), then Abrir.</summary>
    public ApresentacaoMapaTrabalho AbrirMapa(int idTrabalho)
    {
        var modelo = Lista.ModeloApresentacao;
        while (modelo.ListaTrabalho.All(t => t.IdTrabalho != idTrabalho))
            Clicar(Comando(Lista, modelo.ComandoProximaPagina));
        ClicarLinha(modelo.ListaTrabalho.First(t => t.IdTrabalho == idTrabalho));
        Clicar(Botao(Lista, "Abrir"));
        return (ApresentacaoMapaTrabalho)Janela.Content!;
    }

    public void ClicarLinha(TrabalhoDadosGrid linha)
        => Clicar(Todos<DataGridRow>(Lista).First(r => r.DataContext == linha).GetVisualDescendants().OfType<DataGridCell>().Last());

    /// <summary>The controls of a type under the root, in the logical tree and in the templates.</summary>
    public static List<T> Todos<T>(Control raiz) => [.. raiz.GetLogicalDescendants().Concat(raiz.GetVisualDescendants()).Distinct().OfType<T>()];

    public static Button Comando(Control raiz, System.Windows.Input.ICommand comando) => Todos<Button>(raiz).First(b => b.Command == comando);

    public static Button Botao(Control raiz, string texto)
        => Todos<Button>(raiz).First(b => b.IsEffectivelyVisible && (b.Content as string ?? (b.Content as TextBlock)?.Text) == texto);

    /// <summary>A real click at the control's centre, through the window's input.</summary>
    public static void Clicar(Control controle)
    {
        var janela = TopLevel.GetTopLevel(controle)!;
        controle.BringIntoView();
        Point? ponto = null, anterior;
        do
        {
            // Waits for the panes' animations to end, so that the control stays where it is clicked.
            anterior = ponto;
            Thread.Sleep(30);
            AvaloniaHeadlessPlatform.ForceRenderTimerTick();
            Dispatcher.UIThread.RunJobs();
            ponto = controle.TranslatePoint(new Point(controle.Bounds.Width / 2, controle.Bounds.Height / 2), janela);
        } while (ponto != anterior);
        janela.MouseDown(ponto!.Value, MouseButton.Left);
        janela.MouseUp(ponto.Value, MouseButton.Left);
        for (var i = 0; i < 3; i++)
        {
            AvaloniaHeadlessPlatform.ForceRenderTimerTick();
            Dispatcher.UIThread.RunJobs();
        }
    }

    /// <summary>A click on a control the user cannot reach now (a closed pane): its Click event, after toggling a check box.</summary>
    public static void Marcar(CheckBox caixa, bool marcado)
    {
        caixa.IsChecked = marcado;
        caixa.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
        Dispatcher.UIThread.RunJobs();
    }

    public static void Esperar(Func<bool> condicao)
    {
        for (var i = 0; i < 100 && !condicao(); i++) Thread.Sleep(20);
        Assert.True(condicao());
    }
}
