using Solribex.Maquina.Mensagens.Maquina.Cadastro.Operador;

namespace Solribex.Maquina.Agromapas.Apresentacao.Mapas.EnumUser;

/// <summary>An operator to choose in the "Operador" combo; None stands for no operator.</summary>
public class EnumOperador
{
    public static readonly EnumOperador None = new() { Id = (int)Operador.None, Nome = nameof(Operador.None) };

    public int? Id { get; set; }
    public string? Nome { get; set; }

    public override string ToString() => Nome ?? "";
}
