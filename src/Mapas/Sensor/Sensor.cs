using Solribex.Maquina.Agromapas.Apresentacao.Mapas.EnumSensor;
using Solribex.Maquina.Dados;
using SensorCadastro = Solribex.Maquina.Mensagens.Maquina.Cadastro.Sensor.Sensor;

namespace Solribex.Maquina.Agromapas.Apresentacao.Mapas.Sensor;

/// <summary>A sensor of an equipment, as the map shows it, with the readings it keeps.</summary>
public class Sensor
{
    public int? Id { get; set; }
    public string? Descricao { get; set; }
    public Guid UUID { get; set; }
    /// <summary>The id of the sensor's equipment.</summary>
    public string? IdSquadra { get; set; }
    public TipoSensor Tipo { get; set; }
    public bool MantenhaNaQueue { get; set; }
    public List<LeituraRegistrada> Leituras { get; set; } = [];

    public Sensor Clone() => new()
    {
        Id = Id, Descricao = Descricao, UUID = UUID, IdSquadra = IdSquadra, Tipo = Tipo,
        MantenhaNaQueue = MantenhaNaQueue, Leituras = [.. Leituras],
    };

    public SensorCadastro ConverterSensorPresentationParaCadastro() => new()
    {
        Codigo = Id ?? 0,
        Descricao = Descricao,
        CodigoIdentificadorHardWare = UUID.ToByteArray(),
        CodigoEquipamento = IdSquadra,
    };

    /// <summary>Two objects of the same sensor are equal.</summary>
    public override bool Equals(object? obj) => obj is Sensor outro && outro.Id == Id;

    public override int GetHashCode() => Id.GetHashCode();

    public override string ToString() => Descricao ?? "";
}
