using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.Threading;
using Avalonia.VisualTree;
using Solribex.Maquina.Agromapas.Apresentacao.DependencyInversion;
using Solribex.Maquina.Agromapas.Apresentacao.Mapas;
using Solribex.Maquina.Agromapas.Apresentacao.RegistroTrabalho;
using Xunit;

namespace Solribex.Maquina.Agromapas.Apresentacao.Tests;

public class FumacaTeste
{
    [AvaloniaFact]
    public void Abre_lista_e_mapa()
    {
        var janela = new JanelaPrincipal(new ApresentacaoContainerBuilder().Build());
        janela.Show();
        Dispatcher.UIThread.RunJobs();
        var lista = (ApresentacaoRegistroTrabalho)janela.Content!;
        var grade = lista.GetVisualDescendants().OfType<DataGrid>().Single();
        Assert.Equal(5, lista.ModeloApresentacao.ListaTrabalho.Count);
        grade.SelectedIndex = 1;
        Dispatcher.UIThread.RunJobs();
        lista.ModeloApresentacao.ComandoAbrir.Execute(null);
        Dispatcher.UIThread.RunJobs();
        var mapa = Assert.IsType<ApresentacaoMapaTrabalho>(janela.Content);
        Dispatcher.UIThread.RunJobs();
        foreach (var t in mapa.GetVisualDescendants().OfType<TextBlock>().Select(t => t.Text).Where(t => !string.IsNullOrEmpty(t)).Take(80))
            Console.WriteLine(t);
    }
}
