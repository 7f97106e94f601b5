/*
 * Holds one text line of the map's indicators, wrapped in a status object.
 */
namespace Solribex.Maquina.Agromapas.Apresentacao.Mapas.Indicador;

public class Indicador
{
    public StatusIndicador Status { get; set; } = new();
}

public class StatusIndicador
{
    public string? LabelToDisplay { get; set; }
}
