namespace Solribex.Maquina.Agromapas.ModeloApresentacao.Models;

/// <summary>One row of the works' grid.</summary>
public class TrabalhoDadosGrid
{
    public int IdTrabalho { get; set; }
    public bool Selecionado { get; set; }
    public string? Planejamento { get; set; }
    public string? NomeTrabalho { get; set; }
    public string? DataInicio { get; set; }
    public string? DataFim { get; set; }
}

/// <summary>What the map is made for: a work and a date range.</summary>
public class GeradorMapaParametros
{
    public int IdTrabalho { get; set; }
    public DateTime DataInicial { get; set; }
    public DateTime DataFinal { get; set; }
    public string? Descricao { get; set; }
}
