namespace Solribex.Maquina.Agromapas.Apresentacao.Mapas.TiposCalculos;

/// <summary>The command that changes a work's calculation type.</summary>
public class TipoCalculo
{
    public int CodigoTrabalhoSelecionado { get; set; }
    public int IdTipoCalculo { get; set; }
    public string? DescricaoTipoCalculo { get; set; }
}
