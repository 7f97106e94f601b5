using Solribex.Maquina.Agromapas.Apresentacao.Mapas.TiposCalculos;
using Solribex.Maquina.Agromapas.ModeloApresentacao.Model;
using Solribex.Maquina.Agromapas.ModeloApresentacao.Models;

namespace Solribex.Maquina.Agromapas.Apresentacao.Mapas.Trabalho;

/// <summary>The work open on the map.</summary>
public class TrabalhoMapa
{
    public const string TextoIndisponivel = "Trabalho Indisponível para Operação!";

    public int? Id { get; set; }
    public string? Descricao { get; set; }
    public List<EquipamentoTrabalho>? ListaEquipamentoTrabalho { get; set; }
    public TipoCalculoProdutividade? TipoCalculoProdutividade { get; set; }
    public List<DispositivoTrabalhandoPorAplicacao> DispositivosTrabalhandoPorAplicacao { get; set; } = [];
    /// <summary>False when the chosen operator may not run this work.</summary>
    public bool Disponivel { get; set; } = true;

    public override string ToString() => Disponivel ? Descricao ?? "" : TextoIndisponivel;
}

public class EquipamentoTrabalho
{
    public string? Id { get; set; }
    public string? IdSquadra { get; set; }
    public string? TipoEquipamento { get; set; }
    public string? Sentido { get; set; }
}

/// <summary>The devices (sensors) one equipment works with in the work.</summary>
public class DispositivoTrabalhandoPorAplicacao
{
    public string? CodigoUUIDEquipamento { get; set; }
    public TrabalhoMapa? TrabalhoSelecionado { get; set; }
    public Sensor.Sensor[]? Dispositivos { get; set; }
}

/// <summary>A field of the work, one row of the "Trabalho" list.</summary>
public class TalhaoTrabalho
{
    public string? Descricao { get; set; }
    public string? Talhao { get; set; }
}

/// <summary>A day of the work's readings; ticked days are shown on the map.</summary>
public class Periodo
{
    public GeradorMapaParametros Parametros { get; set; } = new();
    public bool ModoAmostragem { get; set; } = true;
}

/// <summary>An equipment of the work with its rates; ticked vehicles are shown on the map.</summary>
public class Veiculo
{
    public string? IdEquipamento { get; set; }
    public bool ModoAmostagem { get; set; } = true;
    public bool AnoColheitaModoColheita { get; set; } = true;
    public string? TaxaMediaBruta { get; set; }
    public string TaxaMediaBrutaModeloApresentacao { get; set; } = "Taxa média bruta";
    public string? MediaAplicada { get; set; }
    public string TaxaMediaLiquidaModeloApresentacao { get; set; } = "Média aplicada";
}
