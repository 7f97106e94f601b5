namespace Solribex.Maquina.Agromapas.Apresentacao.Mapas.EnumSensor;

/// <summary>What a sensor measures: the vehicles' legend shows productivity, the fertility legend the soil.</summary>
public enum TipoSensor
{
    Produtividade,
    Fertilidade,
}
