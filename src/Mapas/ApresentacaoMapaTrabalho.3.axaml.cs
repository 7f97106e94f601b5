using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Media;
using Solribex.Apresentacao.Avalonia.Preview;
using Solribex.Maquina.Agromapas.ModeloApresentacao.Mapas;

namespace Solribex.Maquina.Agromapas.Apresentacao.Mapas
{
    public partial class ApresentacaoMapaTrabalho :
    UserControl<
    ModeloApresentacaoMapaTrabalho,
    ModeloApresentacao.Models.GeradorMapaParametros,
    Mensagens.IMensagemStatus>
    {
    }
}
