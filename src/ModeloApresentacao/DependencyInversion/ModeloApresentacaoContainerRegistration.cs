/*
 * Supplies the container's registrations. The machine, read by MaquinaAgromapas.Carregar, goes
 * through CreateSingleton. The map-data helper and both view models go through CreateTransient,
 * and each takes the machine in its constructor.
 */
using Solribex.Framework.Infraestrutura.DependencyInversion;
using Solribex.Maquina.Agromapas.ModeloApresentacao.Mapas;
using Solribex.Maquina.Agromapas.ModeloApresentacao.RegistroTrabalho;
using Solribex.Maquina.Dados;

namespace Solribex.Maquina.Agromapas.ModeloApresentacao.DependencyInversion;

/// <summary>Registers the view models and the machine they read.</summary>
public class ModeloApresentacaoContainerRegistration : ContainerBuilder
{
    public override IEnumerable<ContainerRegistration> Registrations =>
    [
        CreateSingleton(_ => MaquinaAgromapas.Carregar()),
        CreateTransient<ApresentacaoMapaMaquina>(),
        CreateTransient<ModeloApresentacaoRegistroTrabalho>(),
        CreateTransient<ModeloApresentacaoMapaTrabalho>(),
    ];
}
