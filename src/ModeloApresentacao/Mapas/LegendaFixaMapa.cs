namespace Solribex.Maquina.Agromapas.ModeloApresentacao.Mapas;

/// <summary>One row of a legend: a value range, how many readings and hectares fall in it, its share of the area and the readings' mean.</summary>
public class LegendaFixaMapa(string descricao, float de, float ate, int quantidade, float hectares, float percentual, float media, bool primeira, bool ultima)
{
    public string Descricao { get; } = descricao;
    public float De { get; } = de;
    public float Ate { get; } = ate;
    public int Quantidade { get; } = quantidade;
    public float Hectares { get; } = hectares;
    public float Percentual { get; } = percentual;
    public float Media { get; } = media;
    public bool Primeira { get; } = primeira;
    public bool Ultima { get; } = ultima;
}
