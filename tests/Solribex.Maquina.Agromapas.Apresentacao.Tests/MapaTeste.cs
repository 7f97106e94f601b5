/*
 * Opens the work map screen from the list as a user would, then checks how its combos, check
 * boxes, buttons and panes change the map, the legends, the console and the machine state held in
 * the container. xUnit builds a new instance of the class for each test, so each test gets its own
 * Telas and container through the field. Abrir is the shared entry point: it opens a work, waits
 * out the delayed hiding of the operator panel, and then opens the left pane, so later clicks land
 * where the controls have settled. Values read back from the machine are polled with Esperar
 * rather than asserted straight after the action.
 */
using System.Diagnostics;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.LogicalTree;
using Avalonia.Threading;
using Solribex.Apresentacao.Avalonia;
using Solribex.Apresentacao.Avalonia.Calendars.CalendarDatePickers;
using Solribex.Apresentacao.Avalonia.Inputs;
using Solribex.Apresentacao.Avalonia.PopUp.LoadingBar;
using Solribex.Maquina.Agromapas.Apresentacao.Componentes;
using Solribex.Maquina.Agromapas.Apresentacao.Mapas;
using Solribex.Maquina.Agromapas.Apresentacao.Mapas.Alarme;
using Solribex.Maquina.Agromapas.Apresentacao.Mapas.Trabalho;
using Solribex.Maquina.Agromapas.ModeloApresentacao.Mapas;
using Solribex.Maquina.Agromapas.ModeloApresentacao.Model;
using Solribex.Maquina.Cadastro.Mapas3D.Avalonia;
using Solribex.Maquina.Dados;
using SensorMapa = Solribex.Maquina.Agromapas.Apresentacao.Mapas.Sensor.Sensor;
using static Solribex.Maquina.Agromapas.Apresentacao.Tests.Telas;

namespace Solribex.Maquina.Agromapas.Apresentacao.Tests;

/// <summary>The "Mapa Trabalho" screen opened from the list, as a user opens it.</summary>
public class MapaTeste
{
    /// <summary>
    /// Fresh for each test, since xUnit creates a new instance of the class for every test.
    /// </summary>
    private readonly Telas telas = new();

    private ApresentacaoMapaTrabalho Abrir(int idTrabalho, bool painelEsquerdo = true)
    {
        var mapa = telas.AbrirMapa(idTrabalho);
        // Inicializar hides the operator's panel half a second later, which moves the buttons under it.
        var painelUsuarios = Combo(mapa, "Operador").GetLogicalParent<StackPanel>()!;
        // Polls for up to about two seconds, running queued jobs on each try so the delayed hide
        // can take place. A click made before then could hit a button that is about to move.
        Esperar(() => { Dispatcher.UIThread.RunJobs(); return !painelUsuarios.IsVisible; });
        // Tests that check the panes themselves pass false, so the left pane is still closed when
        // they start.
        if (painelEsquerdo) Clicar(SetaEsquerda(mapa));
        return mapa;
    }

    /// <summary>
    /// Looked up in this test's container each time it is read; it is not cached.
    /// </summary>
    private MaquinaAgromapas Maquina => telas.Container.Resolve<MaquinaAgromapas>();
    private static VComboBox Combo(Control mapa, string legenda) => Todos<VComboBox>(mapa).First(c => c.VDescriptionText == legenda);
    private static Mapa3DComponent Mapa3D(Control mapa) => Todos<Mapa3DComponent>(mapa).Single();
    private static SplitView Painel(Control mapa, string nome) => Todos<SplitView>(mapa).Single(s => s.Name == nome);
    /// <summary>
    /// Picks the arrow button by the name of its PathIcon. Single fails if two such buttons are
    /// shown.
    /// </summary>
    private static Button SetaEsquerda(Control mapa) => Todos<Button>(mapa).Single(b => (b.Content as PathIcon)?.Name == "LeftIcon");
    /// <summary>
    /// Matches an icon button by comparing its geometry with the application resource of that key,
    /// so the icon must use that same resource.
    /// </summary>
    private static Button BotaoIcone(Control mapa, string icone) => Todos<Button>(mapa).Single(b => b.Content is PathIcon p && p.Data == Application.Current!.FindResource(icone));
    /// <summary>
    /// Flattens the devices of every application group on the 3D map into one list of sensor ids,
    /// in the map's order, so a test can compare which sensors are drawn.
    /// </summary>
    private static List<int?> SensoresNoMapa(Control mapa)
        => [.. Mapa3D(mapa).DispositivosTrabalhandoPorAplicacao!.Cast<DispositivoTrabalhandoPorAplicacao>().SelectMany(d => d.Dispositivos!).Select(s => s.Id)];
    private static SensorMapa Sensor(ApresentacaoMapaTrabalho mapa, int id) => mapa.ModeloApresentacao.Sensores.Single(s => s.Id == id);
    /// <summary>
    /// Keeps only the text of console entries whose type is Error.
    /// </summary>
    private static List<string?> Erros(ApresentacaoMapaTrabalho mapa)
        => [.. mapa.ModeloApresentacao.MensagensConsole.Where(m => m.IEventLogEntryType == EventLogEntryType.Error).Select(m => m.Mensagem)];
    /// <summary>
    /// Check boxes are told apart by the type of their DataContext. The index counts only boxes of
    /// type T, in tree order, so index 0 is the first period, vehicle or alarm listed.
    /// </summary>
    private static CheckBox Caixa<T>(Control mapa, int indice) => Todos<CheckBox>(mapa).Where(c => c.DataContext is T).ElementAt(indice);

    /// <summary>Opens the combo with a click and clicks the item in its list.</summary>
    private static void Escolher(VComboBox combo, object item)
    {
        // The first click opens the drop-down, which makes its ComboBoxItem containers exist so
        // they can be found and clicked.
        Clicar(combo);
        Clicar(Todos<ComboBoxItem>(combo).First(i => i.DataContext == item));
    }

    /// <summary>Each legend that shows holds the ranges of its own kind of sensor on the map.</summary>
    private static void LegendasDoSeuTipo(ApresentacaoMapaTrabalho mapa)
    {
        // The ranges are compared by their bounds and hectares only, and only for legends that are
        // shown.
        var mapaTrabalho = mapa.ModeloApresentacao.ApresentacaoMapaMaquina.MapaTrabalho;
        List<(float, float, float)> Faixas(IEnumerable<LegendaFixaMapa> faixas) => [.. faixas.Select(f => (f.De, f.Ate, f.Hectares))];
        var veiculos = Todos<LegendasVeiculos>(mapa).Single();
        var fertil = Todos<LegendasFertil>(mapa).Single();
        if (veiculos.IsVisible) Assert.Equal(Faixas(mapaTrabalho.RetornaSensorLegenda()), Faixas(veiculos.ListaDados));
        if (fertil.IsVisible) Assert.Equal(Faixas(mapaTrabalho.RetornaSensorFertilLegenda()), Faixas(fertil.ListaDados));
    }

    [AvaloniaFact]
    public void Abre_com_os_dados_do_trabalho_escolhido()
    {
        var mapa = Abrir(1);
        var modelo = mapa.ModeloApresentacao;
        // Work 1 is expected to open with three days of periods, two vehicles, two plots, two
        // alarms, four sensors, one console line and loading finished.
        Assert.Equal(["06/01/2025", "07/01/2025", "08/01/2025"], modelo.Periodos.Select(p => p.Parametros.Descricao));
        Assert.Equal(2, modelo.Veiculos.Count);
        Assert.Equal(["T01A", "T01B"], modelo.Trabalhos.Select(t => t.Talhao));
        Assert.Contains(modelo.Indicadores, i => i.Status.LabelToDisplay == "Leituras: 36");
        Assert.Equal(["Entupimento", "Velocidade"], modelo.Alarmes.Select(a => a.Nome));
        Assert.Single(modelo.MensagensConsole);
        Assert.Equal([1, 2, 3, 4], SensoresNoMapa(mapa));
        Assert.False(modelo.Carregando);
        Assert.False(Todos<VLoadingBar>(mapa).Single().VIsVisible);
        Assert.Equal(new DateTime(2025, 1, 6), Todos<VCalendarDatePicker>(mapa)[0].SelectedDate);
        Assert.Equal("Trabalho 01 - Talhao Norte", Combo(mapa, "Trabalho").Text);
        Assert.Equal(["None", "Operador1", "Operador2"], Combo(mapa, "Operador").Items.Select(o => o!.ToString()));
        Assert.Equal("Media", Combo(mapa, "Tipos de Cálculo").Text);
        Assert.Equal(4, Combo(mapa, "Sensores").ItemCount);
        // The third period, the last of the three days, is expected to open ticked.
        Assert.True(Caixa<Periodo>(mapa, 2).IsChecked);
        // The first label inside a vehicle's box must show that vehicle's TaxaMediaBruta.
        Assert.Equal(modelo.Veiculos[0].TaxaMediaBruta, Caixa<Veiculo>(mapa, 0).GetLogicalDescendants().OfType<Label>().First().Content);
    }

    [AvaloniaFact]
    public void Escolher_um_sensor_manda_o_comando_e_deixa_so_os_dispositivos_dele_com_as_legendas()
    {
        var mapa = Abrir(2);
        // Sets SelectedItem directly instead of clicking. The machine's enabled sensors are polled
        // because they are read from the machine.
        Combo(mapa, "Sensores").SelectedItem = Sensor(mapa, 1);
        Esperar(() => Maquina.Trabalho(2).SensoresHabilitados.SequenceEqual([1]));
        Assert.Equal([1], SensoresNoMapa(mapa));
        // With one sensor chosen, the plane is fully opaque and the lines are faint. Clearing the
        // choice later drops the plane to 0.
        Assert.Equal((1.0, 0.25), (Mapa3D(mapa).VMap3DPlanoOpacidade, Mapa3D(mapa).VMap3DLinhaOpacidade));
        var legenda = Todos<LegendasVeiculos>(mapa).Single();
        Assert.Equal(7, legenda.ListaDados.Count());
        Assert.Equal(("Mediana", "( P Mediana )", "+ ( Esquerda )"), (legenda.TipoDesvio, legenda.Titulo02, legenda.Titulo03));
        Assert.Empty(Todos<LegendasFertil>(mapa).Single().ListaDados);
        // The equipment combo is filled by this choice and holds three sensors, even though the
        // map shows one.
        Assert.Equal(3, Combo(mapa, "Plantadeira").ItemCount);
        Assert.Empty(Erros(mapa));

        // A later choice brings back a sensor that the first one left off, and the equipment's combo chooses too.
        Escolher(Combo(mapa, "Sensores"), Sensor(mapa, 2));
        Assert.Equal([2], SensoresNoMapa(mapa));
        Escolher(Combo(mapa, "Plantadeira"), Sensor(mapa, 1));
        Esperar(() => Maquina.Trabalho(2).SensoresHabilitados.SequenceEqual([1]));
        Assert.Equal([1], SensoresNoMapa(mapa));

        // Clearing the sensor choice is expected to enable sensors 1 to 3 on the machine again.
        Combo(mapa, "Sensores").SelectedItem = null;
        Esperar(() => Maquina.Trabalho(2).SensoresHabilitados.SequenceEqual([1, 2, 3]));
        Assert.Equal(0.0, Mapa3D(mapa).VMap3DPlanoOpacidade);

        // With no vehicle ticked the map has no devices; a choice still builds the equipment's combo.
        Marcar(Caixa<Veiculo>(mapa, 0), false);
        Escolher(Combo(mapa, "Sensores"), Sensor(mapa, 1));
        // Choosing a sensor while the map has no devices must not log an error.
        Assert.Empty(Erros(mapa));
        Assert.Equal(3, Combo(mapa, "Plantadeira").ItemCount);
    }

    [AvaloniaFact]
    public void Sensor_de_outro_equipamento_fica_so_e_cada_equipamento_tem_seu_combo_com_seus_sensores()
    {
        var mapa = Abrir(1);
        // Sensor 4 belongs to the Adubadora and sensors 1 to 3 to the Plantadeira, so each
        // equipment combo lists only its own sensors.
        Combo(mapa, "Sensores").SelectedItem = Sensor(mapa, 4);
        Assert.Equal([4], SensoresNoMapa(mapa));
        Assert.Equal([1, 2, 3], Combo(mapa, "Plantadeira").Items.Cast<SensorMapa>().Select(s => s.Id));
        Assert.Equal([4], Combo(mapa, "Adubadora").Items.Cast<SensorMapa>().Select(s => s.Id));
        Assert.Empty(Erros(mapa));

        // The Adubadora keeps its own equipment, so a later Plantadeira sensor is filtered as a first choice is.
        Escolher(Combo(mapa, "Sensores"), Sensor(mapa, 1));
        // Both choices stay on the map, one for each equipment, instead of the second replacing
        // the first.
        Assert.Equal([1, 4], SensoresNoMapa(mapa));
    }

    [AvaloniaFact]
    public void Tipo_de_calculo_escolhido_fica_selecionado_e_limpar_o_combo_nao_o_apaga()
    {
        var mapa = Abrir(1);
        var tipos = mapa.ModeloApresentacao.ApresentacaoMapaMaquina.MapaTiposCalculo;
        var combo = Combo(mapa, "Tipos de Cálculo");
        // Choosing the second type must reach both the types list and the selected work's
        // productivity calculation.
        Escolher(combo, tipos.TiposCalculo[1]);
        Assert.Same(tipos.TiposCalculo[1], tipos.TipoCalculoSelecionado);
        Assert.Same(tipos.TiposCalculo[1], mapa.ModeloApresentacao.ApresentacaoMapaMaquina.MapaApresentacaoTrabalho.TrabalhoSelecionado!.TipoCalculoProdutividade);
        // Clearing the combo's selection is expected to leave the chosen type in place.
        combo.SelectedItem = null;
        Assert.Same(tipos.TiposCalculo[1], tipos.TipoCalculoSelecionado);
    }

    [AvaloniaFact]
    public void Operador_sem_o_trabalho_o_torna_indisponivel_e_Selecionar_recusa_e_None_limpa()
    {
        var mapa = Abrir(1);
        var usuario = mapa.ModeloApresentacao.ApresentacaoMapaMaquina.MapaApresentacaoUsuario;
        // Picking the third user makes the work combo show the unavailable text, which Selecionar
        // then rejects as an invalid work.
        Combo(mapa, "Operador").SelectedItem = usuario.Usuarios[2];
        Assert.Same(usuario.Usuarios[2], usuario.UsuarioSelecionado);
        Assert.Equal(TrabalhoMapa.TextoIndisponivel, Combo(mapa, "Trabalho").Text);
        Clicar(Botao(mapa, "Selecionar"));
        Assert.Equal("O campo Trabalho está inválido. Por favor, preencha corretamente.", MessageToSolribex.UltimaMensagem);

        // Index 0 is the None entry, which clears the selected user instead of selecting one.
        Combo(mapa, "Operador").SelectedItem = usuario.Usuarios[0];
        Assert.Null(usuario.UsuarioSelecionado);
    }

    [AvaloniaFact]
    public void Selecionar_manda_o_tipo_de_calculo_escolhido_aproxima_e_atualiza_mapa_e_legendas()
    {
        var mapa = Abrir(2);
        // TiposCalculo[0] is Media. After Selecionar, the machine holds type 1 for the work, the
        // console ends with the type's name, the vehicle legend's title follows it, and the map
        // zooms to 1.25.
        Escolher(Combo(mapa, "Tipos de Cálculo"), mapa.ModeloApresentacao.TiposCalculo[0]);
        Clicar(Botao(mapa, "Selecionar"));
        Assert.Equal(1, Maquina.Trabalho(2).TipoCalculo);
        Assert.Equal("Tipo de cálculo: Media", mapa.ModeloApresentacao.MensagensConsole.Last().Mensagem);
        Assert.Equal("( P Media )", Todos<LegendasVeiculos>(mapa).Single().Titulo02);
        Assert.Equal(1.25, Mapa3D(mapa).Zoom);
        Assert.Equal([1, 2, 3], SensoresNoMapa(mapa));
    }

    [AvaloniaFact]
    public void Selecionar_recusa_trabalho_sem_tipo_de_calculo_ate_um_ser_escolhido_e_erro_ao_escolher_sensor_vai_ao_console()
    {
        // Work 12 opens with no calculation type, so Selecionar stops with a message and the
        // machine's type stays null.
        var mapa = Abrir(12);
        Clicar(Botao(mapa, "Selecionar"));
        Assert.Equal("Selecione o Tipo de Calculo para visualizar os Sensores", MessageToSolribex.UltimaMensagem);
        Assert.Null(Maquina.Trabalho(12).TipoCalculo);

        // Choosing a sensor in that state logs exactly one error to the console, and the window
        // keeps the map screen.
        Combo(mapa, "Sensores").SelectedItem = Sensor(mapa, 1);
        Assert.Single(Erros(mapa));
        Assert.Same(mapa, telas.Janela.Content);

        Escolher(Combo(mapa, "Tipos de Cálculo"), mapa.ModeloApresentacao.TiposCalculo[0]);
        Clicar(Botao(mapa, "Selecionar"));
        Assert.Equal(1, Maquina.Trabalho(12).TipoCalculo);
    }

    [AvaloniaFact]
    public void Zoom_setas_e_mao_agem_no_mapa_e_nos_paineis()
    {
        // The left pane is kept closed so the arrows can be seen opening the outer pane and
        // closing the inner one.
        var mapa = Abrir(2, painelEsquerdo: false);
        Assert.False(Painel(mapa, "OutsidePanel").IsPaneOpen);
        Clicar(SetaEsquerda(mapa));
        Assert.True(Painel(mapa, "OutsidePanel").IsPaneOpen);
        Clicar(Todos<Button>(mapa).Single(b => (b.Content as PathIcon)?.Name == "RightIcon"));
        Assert.False(Painel(mapa, "InsidePanel").IsPaneOpen);

        // One zoom step in gives 1.25, and one step out returns to 1.0.
        Clicar(BotaoIcone(mapa, "ZoomIn"));
        Assert.Equal(1.25, Mapa3D(mapa).Zoom);
        Clicar(BotaoIcone(mapa, "ZoomOut"));
        Assert.Equal(1.0, Mapa3D(mapa).Zoom);

        // The white toggle switches the map out of perspective view.
        Clicar(Todos<ToggleButton>(mapa).Single(t => t.Classes.Contains("ButtonWhite")));
        Assert.False(Mapa3D(mapa).VistaPerspectiva);
    }

    [AvaloniaFact]
    public void Marcar_periodo_veiculo_ou_alarme_refaz_dispositivos_legendas_e_abre_os_paineis()
    {
        var mapa = Abrir(2);
        var modelo = mapa.ModeloApresentacao;
        var sobreposicao = new List<bool>();
        // Records the overlay's visibility each time a process starts. A single true entry means
        // one refresh, shown with the overlay.
        modelo.IniciaProcesso += (_, _) => sobreposicao.Add(Todos<VLoadingBar>(mapa).Single().VIsVisible);
        var expansor = Todos<Expander>(mapa).Single(e => e.Name == "ExpanderVeiculos");
        // Collapsed first so that ticking a box can be seen opening it again.
        expansor.IsExpanded = false;

        // Unticking the first period lowers the readings indicator to 18, and the vehicle legend
        // must still match the map's ranges.
        Marcar(Caixa<Periodo>(mapa, 0), false);
        Assert.Contains(modelo.Indicadores, i => i.Status.LabelToDisplay == "Leituras: 18");
        Assert.True(expansor.IsExpanded);
        Assert.Equal([true], sobreposicao);
        Assert.True(Todos<LegendasVeiculos>(mapa).Single().IsVisible);
        LegendasDoSeuTipo(mapa);

        // Ticking the first alarm narrows the map to sensor 2.
        Marcar(Caixa<AlarmeMapa>(mapa, 0), true);
        Assert.Equal([2], SensoresNoMapa(mapa));

        // With this vehicle unticked, the map has no devices and the legend list is empty.
        Marcar(Caixa<Veiculo>(mapa, 0), false);
        Assert.Empty(SensoresNoMapa(mapa));
        Assert.Empty(modelo.ListaLegenda);

        // With only the fertility sensor enabled, its legend shows its ranges at once, before any tick.
        Marcar(Caixa<AlarmeMapa>(mapa, 0), false);
        // Choosing sensor 3 leaves only it enabled. The visible fertility legend must then hold
        // ranges without another tick.
        Marcar(Caixa<Veiculo>(mapa, 0), true);
        Escolher(Combo(mapa, "Sensores"), Sensor(mapa, 3));
        Esperar(() => Maquina.Trabalho(2).SensoresHabilitados.SequenceEqual([3]));
        Assert.NotEmpty(Todos<LegendasFertil>(mapa).Single(l => l.IsVisible).ListaDados);
        LegendasDoSeuTipo(mapa);
    }

    [AvaloniaFact]
    public void Console_rola_para_a_mensagem_mais_nova_e_Voltar_volta_a_lista()
    {
        var mapa = Abrir(2);
        // Forty messages overflow the console so that it has to scroll. RunJobs lets layout and
        // scrolling run before the offsets are read.
        for (var i = 0; i < 40; i++)
            mapa.ModeloApresentacao.ApresentacaoMapaMaquina.NotificaMensagem(new() { Mensagem = $"mensagem {i}" });
        Dispatcher.UIThread.RunJobs();
        var console = Todos<ScrollViewer>(mapa).Single(s => s.Name == "Console");
        Assert.True(console.Offset.Y > 0);
        // Scrolled to the bottom means the offset equals extent minus viewport, compared to one
        // decimal place.
        Assert.Equal(console.Extent.Height - console.Viewport.Height, console.Offset.Y, 1);

        // Voltar puts back the same list instance that was built at start.
        Clicar(Botao(mapa, "Voltar"));
        Assert.Same(telas.Lista, telas.Janela.Content);
    }
}
