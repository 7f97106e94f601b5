/*
 * A calculation type as the combo lists it: its id, and the description it shows as its text.
 */
namespace Solribex.Maquina.Agromapas.ModeloApresentacao.Model;

public class TipoCalculoProdutividade
{
    public int Id { get; set; }
    public string? Descricao { get; set; }

    public override string ToString() => Descricao ?? "";
}
