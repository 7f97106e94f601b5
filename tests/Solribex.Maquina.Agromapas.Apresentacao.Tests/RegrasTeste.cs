/*
 * Checks rules that need no driving of the window: what the presentation container hands out, how
 * the map's legends split sensor readings into ranges, and how the seconds converter formats and
 * parses. The container test runs under Avalonia because it builds controls. The legend and
 * converter tests are plain facts on objects created directly.
 */
using System.Globalization;
using Avalonia.Data;
using Solribex.Apresentacao.Avalonia.Preview;
using Solribex.Maquina.Agromapas.Apresentacao.Converters;
using Solribex.Maquina.Agromapas.Apresentacao.DependencyInversion;
using Solribex.Maquina.Agromapas.Apresentacao.Mapas;
using Solribex.Maquina.Agromapas.Apresentacao.Mapas.EnumSensor;
using Solribex.Maquina.Agromapas.Apresentacao.Mapas.Trabalho;
using Solribex.Maquina.Agromapas.Apresentacao.RegistroTrabalho;
using Solribex.Maquina.Agromapas.ModeloApresentacao.Mapas;
using Solribex.Maquina.Agromapas.ModeloApresentacao.Models;
using Solribex.Maquina.Dados;
using SensorMapa = Solribex.Maquina.Agromapas.Apresentacao.Mapas.Sensor.Sensor;

namespace Solribex.Maquina.Agromapas.Apresentacao.Tests;

/// <summary>The container, the legends' ranges and shares, and the seconds converter.</summary>
public class RegrasTeste
{
    [AvaloniaFact]
    public void Container_da_uma_tela_nova_com_seu_modelo_a_cada_resolucao_tambem_pela_abstracao()
    {
        // Each resolution is expected to build a new screen and a new model, with that model set
        // as the screen's DataContext.
        var container = new ApresentacaoContainerBuilder().Build();
        var primeira = container.Resolve<ApresentacaoRegistroTrabalho>();
        var segunda = container.Resolve<ApresentacaoRegistroTrabalho>();
        Assert.NotSame(primeira, segunda);
        Assert.NotSame(primeira.ModeloApresentacao, segunda.ModeloApresentacao);
        Assert.Same(primeira.ModeloApresentacao, primeira.DataContext);
        // Resolving the generic screen abstraction must give the map screen type, and a new
        // instance distinct from one resolved directly.
        var mapa = container.Resolve<UserControl<ModeloApresentacaoMapaTrabalho, GeradorMapaParametros, Void>>();
        Assert.IsType<ApresentacaoMapaTrabalho>(mapa);
        Assert.NotSame(mapa, container.Resolve<ApresentacaoMapaTrabalho>());
    }

    /// <summary>
    /// Builds a map sensor of one kind, with its readings given as pairs of value and hectares.
    /// </summary>
    private static SensorMapa Sensor(TipoSensor tipo, params (double Valor, double Hectares)[] leituras) => new()
    {
        Tipo = tipo,
        Leituras = [.. leituras.Select(l => new LeituraRegistrada(1, DateTime.Today, l.Valor, l.Hectares))],
    };

    [Fact]
    public void Legendas_dividem_os_valores_em_sete_faixas_com_hectares_e_percentual_por_tipo_de_sensor()
    {
        var mapaTrabalho = new MapaTrabalho();
        // With no devices, the legend is empty rather than seven blank ranges.
        Assert.Empty(mapaTrabalho.RetornaSensorLegenda());
        // Productivity readings 1, 1.5, 4.5 and 8, over 1, 3, 2 and 4 ha, span 1 to 8 and fit
        // seven ranges 1 wide. 1 and 1.5 fall in the first range (2 readings, 4 ha, 40% of 10 ha,
        // mean 1.25), 4.5 in the fourth (2 ha, 20%) and 8 in the last (4 ha, 40%). Both groups are
        // counted together, and the fertility sensor is kept apart.
        mapaTrabalho.DispositivosTrabalhandoPorAplicacao =
        [
            new() { Dispositivos = [Sensor(TipoSensor.Produtividade, (1, 1), (1.5, 3)), Sensor(TipoSensor.Fertilidade, (6, 2), (6, 2))] },
            new() { Dispositivos = [Sensor(TipoSensor.Produtividade, (4.5, 2), (8, 4))] },
        ];
        var legenda = mapaTrabalho.RetornaSensorLegenda();
        Assert.Equal(7, legenda.Count);
        Assert.Equal((1f, 8f), (legenda[0].De, legenda[6].Ate));
        Assert.Equal([2, 0, 0, 1, 0, 0, 1], legenda.Select(f => f.Quantidade));
        Assert.Equal([4f, 0, 0, 2, 0, 0, 4], legenda.Select(f => f.Hectares));
        Assert.Equal([40f, 0, 0, 20, 0, 0, 40], legenda.Select(f => f.Percentual));
        Assert.Equal(1.25f, legenda[0].Media);
        Assert.True(legenda[0].Primeira && legenda[6].Ultima && !legenda[3].Primeira && !legenda[3].Ultima);

        // Both fertility readings are 6, so every reading lands in the first range at 100%.
        var fertil = mapaTrabalho.RetornaSensorFertilLegenda();
        Assert.Equal([100f, 0, 0, 0, 0, 0, 0], fertil.Select(f => f.Percentual));
    }

    [Fact]
    public void Segundos_aparecem_com_dois_digitos_voltam_na_mesma_data_e_hora_e_o_que_nao_e_data_vira_aviso()
    {
        var conversor = new SecondsToStringConverter();
        // Nine seconds are shown with a leading zero.
        Assert.Equal("09", conversor.Convert(new DateTime(2024, 1, 1, 10, 20, 9), typeof(string), null!, CultureInfo.InvariantCulture));
        // Text that is not a date comes back as a binding notification instead of an exception.
        Assert.IsType<BindingNotification>(conversor.Convert("x", typeof(string), null!, CultureInfo.InvariantCulture));
        // Edited seconds keep the date, hour and minutes shown.
        Assert.Equal(new DateTime(2024, 1, 1, 10, 20, 45), conversor.ConvertBack("45", typeof(DateTime), null!, CultureInfo.InvariantCulture));
    }
}
