using Solribex.Maquina.Agromapas.Apresentacao.Mapas.EnumUser;
using Solribex.Maquina.Agromapas.Apresentacao.Mapas.Trabalho;

namespace Solribex.Maquina.Agromapas.ModeloApresentacao.User;

/// <summary>The operators and the one chosen.</summary>
public class MapaApresentacaoUsuario
{
    public List<EnumOperador> Usuarios { get; set; } = [];
    public EnumOperador? UsuarioSelecionado { get; set; }
    public TrabalhoMapa? Trabalho { get; set; }
    public List<int> OperadoresTrabalho { get; set; } = [];

    /// <summary>The open work is available only to the operators that the machine lists for it.</summary>
    public void VerificaTrabalhoSelecionado()
        => Trabalho!.Disponivel = UsuarioSelecionado is null || OperadoresTrabalho.Contains(UsuarioSelecionado.Id ?? 0);
}
