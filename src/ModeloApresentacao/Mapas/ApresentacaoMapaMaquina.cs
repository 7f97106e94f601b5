/*
 * Turns the machine's records into map data, kept in small holder objects that the map view model
 * reads. Carregar must run first: it reads the work's record into registro and fills the
 * calculation types, the open work, its equipment's sensors with their readings, and the
 * operators. The Criar methods build the screen's lists from that state. AtualizarDispositivos
 * filters the sensors into MapaTrabalho, whose legends and TemLeituras read them. Carregar and
 * calculation-type changes append messages to the console collection.
 */
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using Avalonia.Media;
using Solribex.Maquina.Agromapas.Apresentacao.Mapas.Alarme;
using Solribex.Maquina.Agromapas.Apresentacao.Mapas.EnumSensor;
using Solribex.Maquina.Agromapas.Apresentacao.Mapas.EnumUser;
using Solribex.Maquina.Agromapas.Apresentacao.Mapas.Indicador;
using Solribex.Maquina.Agromapas.Apresentacao.Mapas.TiposCalculos;
using Solribex.Maquina.Agromapas.Apresentacao.Mapas.Trabalho;
using Solribex.Maquina.Agromapas.ModeloApresentacao.Model;
using Solribex.Maquina.Agromapas.ModeloApresentacao.Models;
using Solribex.Maquina.Agromapas.ModeloApresentacao.Sensor;
using Solribex.Maquina.Agromapas.ModeloApresentacao.User;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.LogMensagens;
using Solribex.Maquina.Dados;
using SensorMapa = Solribex.Maquina.Agromapas.Apresentacao.Mapas.Sensor.Sensor;

namespace Solribex.Maquina.Agromapas.ModeloApresentacao.Mapas;

/// <summary>The open work's data from the machine, and the commands sent to it.</summary>
public class ApresentacaoMapaMaquina(MaquinaAgromapas maquina)
{
    /// <summary>The open work's record on the machine, which the machine's commands change.</summary>
    private TrabalhoRegistrado registro = null!;

    public MapaApresentacaoTrabalho MapaApresentacaoTrabalho { get; } = new();
    /// <summary>
    /// The sensor holder is the only one given the machine.
    /// </summary>
    public MapaSensor MapaSensor { get; } = new(maquina);
    public MapaTrabalho MapaTrabalho { get; } = new();
    public MapaApresentacaoUsuario MapaApresentacaoUsuario { get; } = new();
    public MapaTiposCalculo MapaTiposCalculo { get; } = new();
    /// <summary>
    /// Observable, so the console can follow each addition; nothing here clears it, so messages
    /// accumulate across loads and type changes.
    /// </summary>
    public ObservableCollection<MsgLogMensagem> MensagensConsole { get; } = [];

    public void NotificaMensagem(MsgLogMensagem mensagem) => MensagensConsole.Add(mensagem);

    /// <summary>
    /// Sends the change to the machine first, then mirrors it into the open work by looking the id
    /// up in the loaded types. First throws if the id is not among them, and TrabalhoSelecionado
    /// must already be set by Carregar.
    /// </summary>
    public void EnviarComandoMudarTipoCalculo(TipoCalculo tipoCalculo)
    {
        maquina.MudarTipoCalculo(tipoCalculo.CodigoTrabalhoSelecionado, tipoCalculo.IdTipoCalculo);
        MapaApresentacaoTrabalho.TrabalhoSelecionado!.TipoCalculoProdutividade = MapaTiposCalculo.TiposCalculo.First(t => t.Id == tipoCalculo.IdTipoCalculo);
        NotificaMensagem(new MsgLogMensagem { IEventLogEntryType = EventLogEntryType.Information, Mensagem = $"Tipo de cálculo: {tipoCalculo.DescricaoTipoCalculo}" });
    }

    /// <summary>Reads the work that the parameters name, with its readings inside their dates.</summary>
    public void Carregar(GeradorMapaParametros parametros)
    {
        // The record read here is kept for CriarAlarmes, CriarTalhoes and AtualizarDispositivos,
        // which read it on later calls.
        registro = maquina.Trabalho(parametros.IdTrabalho);
        // Rebuilt on each load, before the work is built, because the work's type is looked up in
        // this list; an unknown type id leaves the work's type null.
        MapaTiposCalculo.TiposCalculo = [.. maquina.TiposCalculo.Select(t => new TipoCalculoProdutividade { Id = t.Id, Descricao = t.Descricao })];
        // Each equipment id of the record is resolved with Single against the machine's equipment,
        // which throws when an id matches none or more than one; the equipment id fills both Id
        // and IdSquadra.
        var trabalho = new TrabalhoMapa
        {
            Id = registro.Id,
            Descricao = registro.Nome,
            TipoCalculoProdutividade = MapaTiposCalculo.TiposCalculo.FirstOrDefault(t => t.Id == registro.TipoCalculo),
            ListaEquipamentoTrabalho = [.. registro.Equipamentos.Select(id => maquina.Equipamentos.Single(e => e.Id == id))
                .Select(e => new EquipamentoTrabalho { Id = e.Id, IdSquadra = e.Id, TipoEquipamento = e.Tipo, Sentido = e.Sentido })],
        };
        // The same object goes to both holders, so a type set through MapaTiposCalculo is what
        // TrabalhoSelecionado shows.
        MapaApresentacaoTrabalho.TrabalhoSelecionado = MapaTiposCalculo.Trabalho = trabalho;
        // Keeps the machine's sensors whose equipment belongs to the work, typed by their
        // fertility flag. Each gets its own readings whose day lies inside the parameters' days,
        // both ends included. Example: DataInicial 03/05 10:00 and DataFinal 05/05 08:00 keep
        // readings of any hour from 03/05 through 05/05.
        MapaSensor.SensoresEquipamento = [.. maquina.Sensores.Where(s => registro.Equipamentos.Contains(s.Equipamento)).Select(s => new SensorMapa
        {
            Id = s.Id,
            Descricao = s.Descricao,
            UUID = s.Uuid,
            IdSquadra = s.Equipamento,
            Tipo = s.Fertilidade ? TipoSensor.Fertilidade : TipoSensor.Produtividade,
            Leituras = [.. registro.Leituras.Where(l => l.Sensor == s.Id && l.Data.Date >= parametros.DataInicial.Date && l.Data.Date <= parametros.DataFinal.Date)],
        })];
        // None heads the list so that no operator can be chosen, and the choice is cleared on
        // every load.
        MapaApresentacaoUsuario.Usuarios = [EnumOperador.None, .. maquina.Operadores.Select(o => new EnumOperador { Id = o.Id, Nome = o.Nome })];
        MapaApresentacaoUsuario.UsuarioSelecionado = null;
        MapaApresentacaoUsuario.Trabalho = trabalho;
        MapaApresentacaoUsuario.OperadoresTrabalho = registro.Operadores;
        // Reports the readings kept across all sensors; two sensors with 4 and 6 readings give 10.
        NotificaMensagem(new MsgLogMensagem { IEventLogEntryType = EventLogEntryType.Information, Mensagem = $"{registro.Nome}: {MapaSensor.SensoresEquipamento.Sum(s => s.Leituras.Count)} leituras" });
    }

    /// <summary>
    /// One period per distinct reading day, in ascending order, each spanning that single day; the
    /// label's slash is the current culture's date separator, and a work with no id gets 0.
    /// </summary>
    public List<Periodo> CriarPeriodos() => [.. MapaSensor.SensoresEquipamento!.SelectMany(s => s.Leituras).Select(l => l.Data.Date).Distinct().Order()
        .Select(dia => new Periodo { Parametros = new GeradorMapaParametros { IdTrabalho = MapaApresentacaoTrabalho.TrabalhoSelecionado!.Id ?? 0, DataInicial = dia, DataFinal = dia, Descricao = dia.ToString("dd/MM/yyyy") } })];

    /// <summary>
    /// One vehicle per equipment of the work, using only the productivity readings of that
    /// equipment's sensors.
    /// </summary>
    public List<Veiculo> CriarVeiculos() => [.. MapaApresentacaoTrabalho.TrabalhoSelecionado!.ListaEquipamentoTrabalho!.Select(e =>
    {
        var leituras = MapaSensor.SensoresEquipamento!.Where(s => s.IdSquadra == e.Id && s.Tipo == TipoSensor.Produtividade).SelectMany(s => s.Leituras).ToList();
        var hectares = leituras.Sum(l => l.Hectares);
        // With no readings, the rates show "-" and AnoColheitaModoColheita is false.
        // TaxaMediaBruta is the plain mean and MediaAplicada the hectare-weighted mean. Example:
        // 10 on 1 ha and 20 on 3 ha give 15.00 and (10 + 60) / 4 = 17.50. When hectares sum to 0,
        // MediaAplicada shows "-".
        return new Veiculo
        {
            IdEquipamento = e.Id,
            AnoColheitaModoColheita = leituras.Count > 0,
            TaxaMediaBruta = leituras.Count > 0 ? leituras.Average(l => l.Valor).ToString("0.00", CultureInfo.CurrentCulture) : "-",
            MediaAplicada = hectares > 0 ? (leituras.Sum(l => l.Valor * l.Hectares) / hectares).ToString("0.00", CultureInfo.CurrentCulture) : "-",
        };
    })];

    /// <summary>
    /// Brush.Parse turns each alarm's colour text into a brush and throws on text it cannot parse;
    /// each alarm starts unticked and visible.
    /// </summary>
    public List<AlarmeMapa> CriarAlarmes() => [.. registro.Alarmes
        .Select(a => new AlarmeMapa { Nome = a.Nome, Descricao = a.Descricao, Cor = Brush.Parse(a.Cor), IdSensor = a.Sensor })];

    /// <summary>
    /// One row per field name, each carrying the work's name.
    /// </summary>
    public List<TalhaoTrabalho> CriarTalhoes() => [.. registro.Talhoes
        .Select(talhao => new TalhaoTrabalho { Descricao = registro.Nome, Talhao = talhao })];

    public List<Indicador> CriarIndicadores()
    {
        // Reads MapaTrabalho's devices, so it reflects the last AtualizarDispositivos: only ticked
        // vehicles, days and alarms count, and devices with no sensor array add nothing.
        var leituras = MapaTrabalho.DispositivosTrabalhandoPorAplicacao.SelectMany(d => d.Dispositivos ?? []).SelectMany(s => s.Leituras).ToList();
        return [.. new[]
        {
            $"Área: {leituras.Sum(l => l.Hectares).ToString("0.00", CultureInfo.CurrentCulture)} ha",
            $"Leituras: {leituras.Count}",
            $"Tipo de cálculo: {MapaApresentacaoTrabalho.TrabalhoSelecionado!.TipoCalculoProdutividade?.Descricao ?? "-"}",
        }.Select(texto => new Indicador { Status = new StatusIndicador { LabelToDisplay = texto } })];
    }

    /// <summary>
    /// Makes the map's devices anew: for each ticked vehicle, its sensors that the machine has
    /// enabled for the work (only the ticked alarms' sensors while any alarm is ticked), with the
    /// readings of the ticked days.
    /// </summary>
    public void AtualizarDispositivos(IEnumerable<Periodo> periodos, IEnumerable<Veiculo> veiculos, IEnumerable<AlarmeMapa> alarmes)
    {
        // Each call replaces the device list wholesale. Sensors are cloned before their readings
        // are filtered, so the loaded sensors in MapaSensor keep all their readings, and a later
        // call with other ticks starts again from the full set.
        var trabalho = MapaApresentacaoTrabalho.TrabalhoSelecionado!;
        // Days compare by date only; a sensor whose readings all fall on unticked days is still
        // kept, with an empty list.
        var dias = periodos.Where(p => p.ModoAmostragem).Select(p => p.Parametros.DataInicial.Date).ToHashSet();
        var equipamentos = veiculos.Where(v => v.ModoAmostagem).Select(v => v.IdEquipamento).ToHashSet();
        // An empty set of ticked alarms means no alarm filter; a null sensor id counts as 0 both
        // here and against the enabled list.
        var sensoresAlarme = alarmes.Where(a => a.Selecionado).Select(a => a.IdSensor).ToHashSet();
        var habilitados = registro.SensoresHabilitados;
        // The same list goes to the open work and to MapaTrabalho, in the work's equipment order;
        // an unticked vehicle gets no entry at all.
        trabalho.DispositivosTrabalhandoPorAplicacao = MapaTrabalho.DispositivosTrabalhandoPorAplicacao = [.. trabalho.ListaEquipamentoTrabalho!
            .Where(e => equipamentos.Contains(e.Id))
            .Select(e => new DispositivoTrabalhandoPorAplicacao
            {
                CodigoUUIDEquipamento = e.Id,
                TrabalhoSelecionado = trabalho,
                Dispositivos = [.. MapaSensor.SensoresEquipamento!
                    .Where(s => s.IdSquadra == e.Id && habilitados.Contains(s.Id ?? 0) && (sensoresAlarme.Count == 0 || sensoresAlarme.Contains(s.Id ?? 0)))
                    .Select(s => { var copia = s.Clone(); copia.Leituras = [.. s.Leituras.Where(l => dias.Contains(l.Data.Date))]; return copia; })],
            })];
    }
}

public class MapaApresentacaoTrabalho
{
    public TrabalhoMapa? TrabalhoSelecionado { get; set; }
}

/// <summary>
/// Keeps the loaded types and the open work; the chosen type reads and writes the work's own
/// property, so Trabalho must be set before a type is assigned.
/// </summary>
public class MapaTiposCalculo
{
    public List<TipoCalculoProdutividade> TiposCalculo { get; set; } = [];
    public TrabalhoMapa? Trabalho { get; set; }

    /// <summary>The type chosen is the open work's, which Selecionar checks and sends.</summary>
    public TipoCalculoProdutividade? TipoCalculoSelecionado { get => Trabalho?.TipoCalculoProdutividade; set => Trabalho!.TipoCalculoProdutividade = value; }
}

/// <summary>The devices on the map and the legends computed from their readings.</summary>
public class MapaTrabalho
{
    /// <summary>
    /// Number of equal-width ranges in each legend.
    /// </summary>
    private const int Faixas = 7;

    public List<DispositivoTrabalhandoPorAplicacao> DispositivosTrabalhandoPorAplicacao { get; set; } = [];

    /// <summary>
    /// Productivity legend; an empty list when the devices hold no productivity readings.
    /// </summary>
    public List<LegendaFixaMapa> RetornaSensorLegenda() => Legenda(TipoSensor.Produtividade);

    public List<LegendaFixaMapa> RetornaSensorFertilLegenda() => Legenda(TipoSensor.Fertilidade);

    /// <summary>Whether the map's devices hold readings of this kind, that is, whether its legend has ranges.</summary>
    public bool TemLeituras(TipoSensor tipo) => Leituras(tipo).Any();

    private IEnumerable<LeituraRegistrada> Leituras(TipoSensor tipo) => DispositivosTrabalhandoPorAplicacao.SelectMany(d => d.Dispositivos ?? []).Where(s => s.Tipo == tipo).SelectMany(s => s.Leituras);

    /// <summary>
    /// Splits the readings' values into seven equal ranges from the least to the greatest; each
    /// range gets its readings, their hectares, its share of all hectares in percent and their mean.
    /// </summary>
    private List<LegendaFixaMapa> Legenda(TipoSensor tipo)
    {
        var leituras = Leituras(tipo).ToList();
        if (leituras.Count == 0) return [];
        // The range width is the value span divided by seven; the total hectares feed each range's
        // percentage.
        double minimo = leituras.Min(l => l.Valor), passo = (leituras.Max(l => l.Valor) - minimo) / Faixas, total = leituras.Sum(l => l.Hectares);
        // Maps a value to its range index. The maximum would compute to 7, so it is clamped into
        // the last range; when all values are equal, passo is 0 and every reading goes to range 0.
        // Example: values 0 to 70 give passo 10, so 35 falls in range 3 and 70 in range 6.
        int FaixaDe(double valor) => passo == 0 ? 0 : Math.Min(Faixas - 1, (int)((valor - minimo) / passo));
        return [.. Enumerable.Range(0, Faixas).Select(faixa =>
        {
            var dentro = leituras.Where(l => FaixaDe(l.Valor) == faixa).ToList();
            var hectares = dentro.Sum(l => l.Hectares);
            // Bounds are computed from minimo and passo, so with passo 0 every range shows the
            // same bounds. Percentual is 0 when the total hectares are 0, Media is 0 for an empty
            // range, and the last two flags mark the first and last ranges.
            return new LegendaFixaMapa($"Faixa {faixa + 1}", (float)(minimo + faixa * passo), (float)(minimo + (faixa + 1) * passo), dentro.Count,
                (float)hectares, total > 0 ? (float)(hectares / total * 100) : 0, dentro.Count > 0 ? (float)dentro.Average(l => l.Valor) : 0,
                faixa == 0, faixa == Faixas - 1);
        })];
    }
}
