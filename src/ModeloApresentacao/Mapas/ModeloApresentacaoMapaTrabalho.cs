/*
 * Drives the work map screen. Inicializar loads the work through ApresentacaoMapaMaquina and
 * builds the periods, vehicles, alarms and fields; UpdateSectionWorks rebuilds the map from the
 * current ticks. Both run through Processar, which recomputes devices, indicators, legend and
 * titles between the start and end events. Sensors, calculation types, devices and console
 * messages are read straight from the shared ApresentacaoMapaMaquina, so they follow its state.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using Solribex.Framework.ModeloApresentacao;
using Solribex.Maquina.Agromapas.Apresentacao.Mapas.Alarme;
using Solribex.Maquina.Agromapas.Apresentacao.Mapas.EnumSensor;
using Solribex.Maquina.Agromapas.Apresentacao.Mapas.Indicador;
using Solribex.Maquina.Agromapas.Apresentacao.Mapas.Trabalho;
using Solribex.Maquina.Agromapas.ModeloApresentacao.Model;
using Solribex.Maquina.Agromapas.ModeloApresentacao.Models;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.LogMensagens;
using Solribex.Presentation.View;
using SensorMapa = Solribex.Maquina.Agromapas.Apresentacao.Mapas.Sensor.Sensor;

namespace Solribex.Maquina.Agromapas.ModeloApresentacao.Mapas;

/// <summary>The work map: the open work's periods, vehicles, sensors, legends, fields, indicators, alarms and console.</summary>
public class ModeloApresentacaoMapaTrabalho(ApresentacaoMapaMaquina apresentacaoMapaMaquina) : ModeloApresentacaoBase<GeradorMapaParametros, Void>
{
    private bool carregando;

    public event EventHandler? IniciaProcesso;
    public event EventHandler? FinalizouProcesso;

    public ApresentacaoMapaMaquina ApresentacaoMapaMaquina { get; } = apresentacaoMapaMaquina;

    public bool Carregando { get => carregando; private set => Definir(ref carregando, value); }
    public bool EstaProcessando { get; set; }

    public DateTime? DataIncial { get; private set; }
    public DateTime? DataFinal { get; private set; }
    public List<Periodo> Periodos { get; private set; } = [];
    public List<Veiculo> Veiculos { get; private set; } = [];
    /// <summary>
    /// An empty list is returned until Carregar fills the sensors.
    /// </summary>
    public List<SensorMapa> Sensores => ApresentacaoMapaMaquina.MapaSensor.SensoresEquipamento ?? [];
    public SensorMapa? SensorSelecionado { get; set; }
    public List<TipoCalculoProdutividade> TiposCalculo => ApresentacaoMapaMaquina.MapaTiposCalculo.TiposCalculo;
    public TipoCalculoProdutividade? TipoCalculoSelecionado
    {
        get => ApresentacaoMapaMaquina.MapaTiposCalculo.TipoCalculoSelecionado;
        // Assigning null keeps the current type, so a cleared combo never blanks the work's type;
        // the value goes into the open work only and is not sent to the machine here.
        set => ApresentacaoMapaMaquina.MapaTiposCalculo.TipoCalculoSelecionado = value ?? TipoCalculoSelecionado;
    }

    /// <summary>Both legends bind ListaLegenda, so only the one of the kind on the map shows: fertility where the map has no productivity readings.</summary>
    public bool LegendaVeiculosVisivel => !LegendaFertilVisivel;
    /// <summary>
    /// Fertility shows only when the devices hold fertility readings and no productivity readings;
    /// with neither kind, the vehicles' legend shows.
    /// </summary>
    public bool LegendaFertilVisivel => !ApresentacaoMapaMaquina.MapaTrabalho.TemLeituras(TipoSensor.Produtividade) && ApresentacaoMapaMaquina.MapaTrabalho.TemLeituras(TipoSensor.Fertilidade);
    /// <summary>The screen writes its legends' lists back here after it changes the map's devices, so the legend that shows is picked anew.</summary>
    public List<LegendaFixaMapa> ListaLegenda
    {
        get;
        set { field = value; TriggerPropertyChanged(nameof(LegendaFertilVisivel)); TriggerPropertyChanged(nameof(LegendaVeiculosVisivel)); }
    } = [];
    public bool PercentualVisivel => true;
    public string? TipoDesvio { get; set; }
    public string Titulo01 => "Kg/ha";
    public string? Titulo02 { get; private set; }
    public string? Titulo03 { get; private set; }

    public List<TalhaoTrabalho> Trabalhos { get; private set; } = [];
    public List<Indicador> Indicadores { get; private set; } = [];
    public List<AlarmeMapa> Alarmes { get; private set; } = [];
    public ObservableCollection<MsgLogMensagem> MensagensConsole => ApresentacaoMapaMaquina.MensagensConsole;
    public List<DispositivoTrabalhandoPorAplicacao> DispositivosTrabalhandoPorAplicacao => ApresentacaoMapaMaquina.MapaTrabalho.DispositivosTrabalhandoPorAplicacao;

    /// <summary>
    /// Created on first read; it completes the screen with no result, which the window answers by
    /// showing the list again.
    /// </summary>
    public ICommand VoltarCommand => field ??= new SynchronizedCommand(() => Concluir(Void.Valor), SynchronizationBehavior.UI);
    public ICommand? ComandoChangePerspective { get; set => Definir(ref field, value); }

    /// <summary>
    /// Runs inside Processar, so the devices and legends are built right after the lists exist,
    /// with every period and vehicle ticked by default.
    /// </summary>
    public override void Inicializar(GeradorMapaParametros parametros) => Processar(() =>
    {
        DataIncial = parametros.DataInicial;
        DataFinal = parametros.DataFinal;
        ApresentacaoMapaMaquina.Carregar(parametros);
        Periodos = ApresentacaoMapaMaquina.CriarPeriodos();
        Veiculos = ApresentacaoMapaMaquina.CriarVeiculos();
        Alarmes = ApresentacaoMapaMaquina.CriarAlarmes();
        Trabalhos = ApresentacaoMapaMaquina.CriarTalhoes();
    });

    /// <summary>Makes the map's devices, legends and indicators anew from the ticked periods, vehicles and alarms.</summary>
    public Task UpdateSectionWorks()
    {
        // An empty action leaves only Processar's refresh, which reads the current ticks in
        // Periodos, Veiculos and Alarmes; all of it runs before the returned task, already
        // complete.
        Processar(() => { });
        return Task.CompletedTask;
    }

    /// <summary>Raises IniciaProcesso, shows Carregando while the work runs, refreshes the map and raises FinalizouProcesso.</summary>
    private void Processar(Action trabalho)
    {
        Carregando = true;
        IniciaProcesso?.Invoke(this, EventArgs.Empty);
        try
        {
            // The work runs first so that a load's new lists are what AtualizarDispositivos
            // filters; the indicators and legend read the devices it makes, so they must come
            // after it.
            trabalho();
            ApresentacaoMapaMaquina.AtualizarDispositivos(Periodos, Veiculos, Alarmes);
            var trabalhoSelecionado = ApresentacaoMapaMaquina.MapaApresentacaoTrabalho.TrabalhoSelecionado!;
            Indicadores = ApresentacaoMapaMaquina.CriarIndicadores();
            // Setting ListaLegenda also re-raises both legend visibility properties.
            ListaLegenda = LegendaFertilVisivel ? ApresentacaoMapaMaquina.MapaTrabalho.RetornaSensorFertilLegenda() : ApresentacaoMapaMaquina.MapaTrabalho.RetornaSensorLegenda();
            TipoDesvio = trabalhoSelecionado.TipoCalculoProdutividade?.Descricao;
            Titulo02 = $"( P {TipoDesvio} )";
            // With no type or no equipment, the titles keep their parentheses around an empty
            // text.
            Titulo03 = $"+ ( {trabalhoSelecionado.ListaEquipamentoTrabalho?.FirstOrDefault()?.Sentido} )";
        }
        finally
        {
            // Runs even when the work throws, so Carregando is reset and FinalizouProcesso follows
            // every IniciaProcesso.
            Carregando = false;
            // An empty property name is the common convention for all properties, and it covers
            // the lists and titles replaced above without their own notifications.
            TriggerPropertyChanged(string.Empty);
            FinalizouProcesso?.Invoke(this, EventArgs.Empty);
        }
    }
}
