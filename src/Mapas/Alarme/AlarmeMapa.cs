using Avalonia.Media;

namespace Solribex.Maquina.Agromapas.Apresentacao.Mapas.Alarme;

/// <summary>An alarm of the work; while any is ticked, the map keeps only the sensors of the ticked alarms.</summary>
public class AlarmeMapa
{
    public bool Selecionado { get; set; }
    public bool Visivel { get; set; } = true;
    public IBrush? Cor { get; set; }
    public string? Nome { get; set; }
    public string? Descricao { get; set; }
    public int IdSensor { get; set; }
}
