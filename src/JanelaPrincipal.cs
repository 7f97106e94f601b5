/*
 * Shows one screen at a time. The work list is resolved once, at construction, and kept for reuse.
 * Abrir swaps in a map resolved from the same container, and the map's completion puts the list
 * back.
 */
using Avalonia.Controls;
using Solribex.Framework.Infraestrutura.DependencyInversion;
using Solribex.Maquina.Agromapas.Apresentacao.Mapas;
using Solribex.Maquina.Agromapas.Apresentacao.RegistroTrabalho;
using Solribex.Maquina.Apresentacao.ModeloApresentacaoLogin;

namespace Solribex.Maquina.Agromapas.Apresentacao;

/// <summary>The main window: the list of works first; Abrir shows the chosen work's map, whose Voltar comes back.</summary>
public class JanelaPrincipal : Window
{
    private readonly Container container;
    private readonly ApresentacaoRegistroTrabalho lista;

    public JanelaPrincipal(Container container)
    {
        this.container = container;
        Title = "Agromapas";
        Width = 1280;
        Height = 720;
        lista = container.Resolve<ApresentacaoRegistroTrabalho>();
        lista.ModeloApresentacao.Concluido += acao =>
        {
            // Any other action of the list closes the window, Voltar included.
            if (acao == ActionModeloApresentacao.Abrir) AbrirMapa();
            else Close();
        };
        Content = lista;
    }

    private void AbrirMapa()
    {
        var mapa = container.Resolve<ApresentacaoMapaTrabalho>();
        mapa.ModeloApresentacao.Concluido += _ => Content = lista;
        // The parameters are set before the map becomes the content, and Inicializar runs last, so
        // the map starts from the chosen work.
        mapa.DefinirParametro(lista.ModeloApresentacao.CriarParametrosMapa());
        Content = mapa;
        mapa.Inicializar();
    }
}
