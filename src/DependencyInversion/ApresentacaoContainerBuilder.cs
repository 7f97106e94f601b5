/*
 * Builds the presentation container by chaining four builders in order: the two builders named by
 * the login aliases, ModeloApresentacaoContainerRegistration, and a local builder for this
 * assembly's screens. The base receives them as a lazy iterator, so each builder is created only
 * when the base enumerates the sequence.
 */
using System.Collections.Generic;
using Solribex.Framework.Infraestrutura.DependencyInversion;
using Solribex.Maquina.Agromapas.ModeloApresentacao.DependencyInversion;
using Solribex.Maquina.Agromapas.Apresentacao.RegistroTrabalho;
using Solribex.Maquina.Agromapas.Apresentacao.Mapas;

using ModeloApresentacaoLoginDependencyInjectionContainerBuilder = Solribex.Maquina.Apresentacao.ModeloApresentacaoLogin.DependencyInjection.ModeloApresentacaoLoginContainerBuilder;
using ApresentacaoLoginAvaloniaLoginDependencyInjectionContainerBuilder = Solribex.Maquina.Apresentacao.ApresentacaoLoginAvalonia.DependencyInjection.ApresentacaoLoginContainerRegistration;

namespace Solribex.Maquina.Agromapas.Apresentacao.DependencyInversion
{
    public class ApresentacaoContainerBuilder : ImmutableContainerBuilder
    {
        public ApresentacaoContainerBuilder(bool mobile=false)
            : base(GetBuilders(mobile))
        {
        }

        private static IEnumerable<ContainerBuilder> GetBuilders(bool mobile=false)
        {
            yield return new ModeloApresentacaoLoginDependencyInjectionContainerBuilder();
            yield return new ApresentacaoLoginAvaloniaLoginDependencyInjectionContainerBuilder();
            yield return new ModeloApresentacaoContainerRegistration();
            // Wraps the two screen registrations, passed through WithAbstractions, in a nested
            // builder placed after the other three.
            yield return new ImmutableContainerBuilder(GetRegistrations().WithAbstractions());
        }

        private static IEnumerable<ContainerRegistration> GetRegistrations()
        {
            yield return CreateTransient<ApresentacaoRegistroTrabalho>();
            yield return CreateTransient<ApresentacaoMapaTrabalho>();
        }
    }
}
