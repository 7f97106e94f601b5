// Stand-in for the farm machine (a server that commands other machines, not rebuilt): it reads the
// recorded works and their data from a JSON file and applies the screens' commands to that data.
using System.Text.Json;

namespace Solribex.Maquina.Dados;

public record AplicacaoRegistrada(int Id, string Descricao);
public record PlanejamentoRegistrado(int Id, string Nome);
public record TipoCalculoRegistrado(int Id, string Descricao);
public record OperadorRegistrado(int Id, string Nome);
public record EquipamentoRegistrado(string Id, string Tipo, string Sentido);
public record SensorRegistrado(int Id, string Descricao, Guid Uuid, string Equipamento, bool Fertilidade);
public record LeituraRegistrada(int Sensor, DateTime Data, double Valor, double Hectares);
public record AlarmeRegistrado(string Nome, string Descricao, string Cor, int Sensor);

public class TrabalhoRegistrado
{
    public int Id { get; set; }
    public string Nome { get; set; } = "";
    public int Aplicacao { get; set; }
    public int Planejamento { get; set; }
    public DateTime Inicio { get; set; }
    public DateTime Fim { get; set; }
    public int? TipoCalculo { get; set; }
    public List<string> Talhoes { get; set; } = [];
    public List<string> Equipamentos { get; set; } = [];
    public List<int> SensoresHabilitados { get; set; } = [];
    public List<int> Operadores { get; set; } = [];
    public List<LeituraRegistrada> Leituras { get; set; } = [];
    public List<AlarmeRegistrado> Alarmes { get; set; } = [];
}

public class MaquinaAgromapas
{
    /// <summary>The setting that names another data file.</summary>
    public const string VariavelDados = "AGROMAPAS_DADOS";

    private static readonly JsonSerializerOptions Opcoes = new() { PropertyNameCaseInsensitive = true };
    private readonly object trava = new();

    public List<AplicacaoRegistrada> Aplicacoes { get; set; } = [];
    public List<PlanejamentoRegistrado> Planejamentos { get; set; } = [];
    public List<TipoCalculoRegistrado> TiposCalculo { get; set; } = [];
    public List<OperadorRegistrado> Operadores { get; set; } = [];
    public List<EquipamentoRegistrado> Equipamentos { get; set; } = [];
    public List<SensorRegistrado> Sensores { get; set; } = [];
    public List<TrabalhoRegistrado> Trabalhos { get; set; } = [];

    /// <summary>Reads the file that AGROMAPAS_DADOS names, else dados/agromapas.json beside the program.</summary>
    public static MaquinaAgromapas Carregar()
    {
        var caminho = Environment.GetEnvironmentVariable(VariavelDados);
        if (string.IsNullOrWhiteSpace(caminho))
            caminho = Path.Combine(AppContext.BaseDirectory, "dados", "agromapas.json");
        return JsonSerializer.Deserialize<MaquinaAgromapas>(File.ReadAllText(caminho), Opcoes)
            ?? throw new InvalidDataException($"Sem dados em {caminho}.");
    }

    public TrabalhoRegistrado Trabalho(int idTrabalho) => Trabalhos.Single(t => t.Id == idTrabalho);

    /// <summary>Enables every sensor of the work's equipment.</summary>
    public void HabilitarTodosSensores(int idTrabalho)
    {
        lock (trava)
        {
            var trabalho = Trabalho(idTrabalho);
            trabalho.SensoresHabilitados = [.. Sensores.Where(s => trabalho.Equipamentos.Contains(s.Equipamento)).Select(s => s.Id)];
        }
    }

    /// <summary>Clears the work's sensors, leaving enabled only those given.</summary>
    public void LimparSensores(int idTrabalho, IEnumerable<int> manter)
    {
        lock (trava)
            Trabalho(idTrabalho).SensoresHabilitados = [.. manter];
    }

    public void MudarTipoCalculo(int idTrabalho, int idTipoCalculo)
    {
        lock (trava)
            Trabalho(idTrabalho).TipoCalculo = TiposCalculo.Single(t => t.Id == idTipoCalculo).Id;
    }
}
