/*
 * Drives the work list screen with real clicks in a headless window and checks both what the user
 * sees and what the list's presentation model holds. Each test builds its own Telas, so the
 * window, container and list model start fresh and no state passes from one test to the next. The
 * data behind the list is fixed: the assertions expect twelve works shown five to a page, so
 * paging, filtering and clearing are all checked against those counts.
 */
using Avalonia.Controls;
using Avalonia.LogicalTree;
using Avalonia.Threading;
using Solribex.Apresentacao.Avalonia;
using Solribex.Apresentacao.Avalonia.Calendars.CalendarDatePickers;
using Solribex.Apresentacao.Avalonia.Buttons.RadioButtons;
using Solribex.Apresentacao.Avalonia.Inputs;
using Solribex.Apresentacao.Avalonia.PopUp.LoadingBar;
using Solribex.Maquina.Agromapas.Apresentacao.Mapas;
using Xunit;
using static Solribex.Maquina.Agromapas.Apresentacao.Tests.Telas;

namespace Solribex.Maquina.Agromapas.Apresentacao.Tests;

/// <summary>The "Lista de Trabalhos" screen as the program starts it.</summary>
public class ListaTeste
{
    /// <summary>
    /// Reads the text of every TextBlock under the root. A block built from Inlines has its Run
    /// pieces joined, so a label split into runs is compared as one string.
    /// </summary>
    private static List<string?> Textos(Control raiz) => [.. Todos<TextBlock>(raiz).Select(t => t.Inlines?.Count > 0 ? string.Concat(t.Inlines.OfType<Avalonia.Controls.Documents.Run>().Select(r => r.Text)) : t.Text)];

    /// <summary>
    /// Finds a combo by its caption; because this uses First, a second combo with the same caption
    /// is never reached.
    /// </summary>
    private static VComboBox Combo(Control raiz, string legenda) => Todos<VComboBox>(raiz).First(c => c.VDescriptionText == legenda);

    [AvaloniaFact]
    public void Mostra_os_trabalhos_da_maquina_com_contagem_e_pagina()
    {
        var telas = new Telas();
        var linhas = Todos<DataGridRow>(telas.Lista);
        // With twelve works at five per page, only the first five rows exist on opening.
        Assert.Equal(5, linhas.Count);
        Assert.Contains(Textos(linhas[0]), t => t == "Trabalho 01 - Talhao Norte");
        Assert.Contains(Textos(linhas[0]), t => t == "Safra 2025");
        Assert.Contains(Textos(linhas[0]), t => t == "06/01/2025");
        Assert.Contains("Visualizando 5 de 12", Textos(telas.Lista));
        Assert.Contains("Página 1", Textos(telas.Lista));
    }

    [AvaloniaFact]
    public void Ok_filtra_por_aplicacao_datas_e_planejamento()
    {
        var telas = new Telas();
        var modelo = telas.Lista.ModeloApresentacao;
        // Index 1 of each list, with dates from 1 March to 10 April 2025, is expected to leave
        // only works 08 and 10.
        Combo(telas.Lista, "Aplicação").SelectedItem = modelo.ListaAplicacao[1];
        Combo(telas.Lista, "Planejamento").SelectedItem = modelo.ListaPlanejamento[1];
        var datas = Todos<VCalendarDatePicker>(telas.Lista);
        datas[0].SelectedDate = new DateTime(2025, 3, 1);
        datas[1].SelectedDate = new DateTime(2025, 4, 10);
        Clicar(Botao(telas.Lista, "Ok"));
        Assert.Equal(["Trabalho 08 - Chapada", "Trabalho 10 - Ribeirao"], modelo.ListaTrabalho.Select(t => t.NomeTrabalho));
        Assert.Equal(2, modelo.TotalRegistros);
    }

    [AvaloniaFact]
    public void Filtro_acha_pelo_texto_e_Limpar_mostra_todos_de_novo()
    {
        var telas = new Telas();
        var modelo = telas.Lista.ModeloApresentacao;
        // Lower-case "norte" still finds "Talhao Norte", so the text filter is expected to ignore
        // case.
        Todos<VTextBoxWithLabel>(telas.Lista).Single().Text = "norte";
        Clicar(Comando(telas.Lista, modelo.ComandoFiltrar));
        Assert.Equal("Trabalho 01 - Talhao Norte", Assert.Single(modelo.ListaTrabalho).NomeTrabalho);

        // A filter is set first so that Limpar is seen clearing the combo and the text box, as
        // well as bringing back all twelve works.
        Combo(telas.Lista, "Aplicação").SelectedItem = modelo.ListaAplicacao[0];
        Clicar(Botao(telas.Lista, "Limpar"));
        Assert.Equal(12, modelo.TotalRegistros);
        Assert.Null(Combo(telas.Lista, "Aplicação").SelectedItem);
        Assert.True(string.IsNullOrEmpty(Todos<VTextBoxWithLabel>(telas.Lista).Single().Text));
    }

    [AvaloniaFact]
    public void Paginas_andam_e_param_nas_pontas_e_seguem_o_tamanho_escolhido()
    {
        var telas = new Telas();
        var modelo = telas.Lista.ModeloApresentacao;
        Button Pagina(System.Windows.Input.ICommand comando) => Comando(telas.Lista, comando);
        Assert.False(Pagina(modelo.ComandoPrimeiraPagina).IsEnabled);
        Assert.False(Pagina(modelo.ComandoPaginaAnterior).IsEnabled);

        // Page 2 starts at the sixth work because twelve works at five per page split into 1-5,
        // 6-10 and 11-12.
        Clicar(Pagina(modelo.ComandoProximaPagina));
        Assert.Contains("Página 2", Textos(telas.Lista));
        Assert.Equal("Trabalho 06 - Encosta", modelo.ListaTrabalho[0].NomeTrabalho);

        // The last page is page 3 and holds the two remaining works. Both forward buttons turn off
        // there, as the backward ones were off on page 1.
        Clicar(Pagina(modelo.ComandoUltimaPagina));
        Assert.Equal(3, modelo.PaginaAtual);
        Assert.Equal(2, modelo.ListaTrabalho.Count);
        Assert.False(Pagina(modelo.ComandoProximaPagina).IsEnabled);
        Assert.False(Pagina(modelo.ComandoUltimaPagina).IsEnabled);

        Clicar(Pagina(modelo.ComandoPaginaAnterior));
        Assert.Equal(2, modelo.PaginaAtual);
        Clicar(Pagina(modelo.ComandoPrimeiraPagina));
        Assert.Equal(1, modelo.PaginaAtual);

        // Changes the page size through its combo. RunJobs lets the queued refresh run before the
        // rows are counted, which then show 10 of the 12.
        Todos<VComboBox>(telas.Lista).Single(c => c.ItemsSource == modelo.ListaQuantidadeRegistros).SelectedItem = 10;
        Dispatcher.UIThread.RunJobs();
        Assert.Equal(10, Todos<DataGridRow>(telas.Lista).Count);
        Assert.Contains("Visualizando 10 de 12", Textos(telas.Lista));
    }

    [AvaloniaFact]
    public void Filtro_sem_resultado_e_datas_fora_de_ordem_deixam_a_lista_vazia_numa_so_pagina()
    {
        var telas = new Telas();
        var modelo = telas.Lista.ModeloApresentacao;
        Todos<VTextBoxWithLabel>(telas.Lista).Single().Text = "inexistente";
        Clicar(Comando(telas.Lista, modelo.ComandoFiltrar));
        Assert.Empty(modelo.ListaTrabalho);
        // An empty result still counts as a single page, so the first-page and last-page flags are
        // both true.
        Assert.True(modelo.EhPrimeiraPagina && modelo.EhUltimaPagina);

        Clicar(Botao(telas.Lista, "Limpar"));
        var datas = Todos<VCalendarDatePicker>(telas.Lista);
        datas[0].SelectedDate = new DateTime(2025, 2, 3);
        // A start date after the end date is expected to match nothing rather than being swapped,
        // so the total drops to zero.
        datas[1].SelectedDate = new DateTime(2025, 2, 2);
        Clicar(Botao(telas.Lista, "Ok"));
        Assert.Empty(modelo.ListaTrabalho);
        Assert.Equal(0, modelo.TotalRegistros);
    }

    [AvaloniaFact]
    public void Clicar_numa_linha_seleciona_so_aquele_trabalho()
    {
        var telas = new Telas();
        var modelo = telas.Lista.ModeloApresentacao;
        // Two rows are clicked in turn. The second click must clear the first, leaving exactly one
        // work marked in the model and in the rows' radio buttons.
        telas.ClicarLinha(modelo.ListaTrabalho[1]);
        telas.ClicarLinha(modelo.ListaTrabalho[3]);
        Assert.Equal([false, false, false, true, false], modelo.ListaTrabalho.Select(t => t.Selecionado));
        var marcado = Assert.Single(Todos<VRadioButton>(telas.Lista), r => r.IsChecked == true);
        Assert.Same(modelo.ListaTrabalho[3], marcado.DataContext);
    }

    [AvaloniaFact]
    public void Abrir_sem_trabalho_avisa_e_com_trabalho_abre_o_mapa()
    {
        var telas = new Telas();
        // With no row clicked, Abrir only shows the warning and the window keeps the list.
        Clicar(Botao(telas.Lista, "Abrir"));
        Assert.Equal("Selecione um trabalho para abrir.", MessageToSolribex.UltimaMensagem);
        Assert.Same(telas.Lista, telas.Janela.Content);

        // Work 4 is on the first page, so AbrirMapa opens it without paging.
        var mapa = telas.AbrirMapa(4);
        Assert.Equal("Trabalho 04 - Lote Oeste", mapa.ModeloApresentacao.ApresentacaoMapaMaquina.MapaApresentacaoTrabalho.TrabalhoSelecionado!.Descricao);
    }

    [AvaloniaFact]
    public void Voltar_fecha_a_janela()
    {
        var telas = new Telas();
        var fechou = false;
        telas.Janela.Closed += (_, _) => fechou = true;
        Clicar(Botao(telas.Lista, "Voltar"));
        Assert.True(fechou);
    }

    [AvaloniaFact]
    public void Processando_aparece_e_trava_os_controles_enquanto_a_lista_atualiza()
    {
        var telas = new Telas();
        var visto = new List<(bool Sobreposicao, bool OkHabilitado)>();
        var ok = Botao(telas.Lista, "Ok");
        var carregamento = Todos<VLoadingBar>(telas.Lista).Single();
        // Records the overlay's visibility and Ok's state at each change of the updating flag. The
        // expected two entries mean one update that shows the overlay and disables Ok, then
        // reverses both.
        telas.Lista.ModeloApresentacao.PropertyChanged += (_, e) =>
        {
            if (e.PropertyName == "EstaAtualizandoTrabalho") visto.Add((carregamento.VIsVisible, ok.IsEnabled));
        };
        Clicar(ok);
        Assert.Equal([(true, false), (false, true)], visto);
    }
}
