using Solribex.Maquina.Dados;
using SensorCadastro = Solribex.Maquina.Mensagens.Maquina.Cadastro.Sensor.Sensor;
using SensorMapa = Solribex.Maquina.Agromapas.Apresentacao.Mapas.Sensor.Sensor;

namespace Solribex.Maquina.Agromapas.ModeloApresentacao.Sensor;

/// <summary>The sensors of the open work's equipment and the sensor commands sent to the machine.</summary>
public class MapaSensor(MaquinaAgromapas maquina)
{
    public List<SensorMapa>? SensoresEquipamento { get; set; }

    public Task EnviarComandoHabilitarTodosSensoresTrabalhoAsync(int? idTrabalho)
    {
        maquina.HabilitarTodosSensores(idTrabalho!.Value);
        return Task.CompletedTask;
    }

    /// <summary>Clears the work's sensors, leaving enabled only those given.</summary>
    public void EnviarComandoLimparTodosSensoresTrabalho(List<SensorCadastro> sensores, int idTrabalho)
        => maquina.LimparSensores(idTrabalho, sensores.Select(s => s.Codigo));
}
