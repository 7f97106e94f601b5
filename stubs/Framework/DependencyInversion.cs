// Stand-in for the maker's dependency-inversion framework; it hands the work on to
// Microsoft.Extensions.DependencyInjection.
using Microsoft.Extensions.DependencyInjection;

namespace Solribex.Framework.Infraestrutura.DependencyInversion;

/// <summary>One service: the type asked for, how it is made and how long it lives.</summary>
public sealed class ContainerRegistration(Type servico, ServiceLifetime duracao, Func<IServiceProvider, object> fabrica)
{
    public Type Servico { get; } = servico;
    public ServiceLifetime Duracao { get; } = duracao;
    public Func<IServiceProvider, object> Fabrica { get; } = fabrica;
}

public abstract class ContainerBuilder
{
    public abstract IEnumerable<ContainerRegistration> Registrations { get; }

    protected static ContainerRegistration CreateTransient<T>() where T : class
        => new(typeof(T), ServiceLifetime.Transient, p => ActivatorUtilities.CreateInstance<T>(p));

    protected static ContainerRegistration CreateSingleton<T>(Func<IServiceProvider, T> fabrica) where T : class
        => new(typeof(T), ServiceLifetime.Singleton, fabrica);

    /// <summary>Builds the container and makes it the current one, which the screens resolve their models from.</summary>
    public Container Build()
    {
        IServiceCollection servicos = new ServiceCollection();
        foreach (var registro in Registrations)
            servicos.Add(new ServiceDescriptor(registro.Servico, registro.Fabrica, registro.Duracao));
        return Container.Atual = new Container(servicos.BuildServiceProvider());
    }
}

/// <summary>A builder made of fixed parts: other builders and registrations.</summary>
public class ImmutableContainerBuilder : ContainerBuilder
{
    private readonly IReadOnlyList<ContainerRegistration> registros;

    public ImmutableContainerBuilder(IEnumerable<ContainerBuilder> construtores)
        => registros = [.. construtores.SelectMany(c => c.Registrations)];

    public ImmutableContainerBuilder(IEnumerable<ContainerRegistration> registros)
        => this.registros = [.. registros];

    public override IEnumerable<ContainerRegistration> Registrations => registros;
}

public static class ContainerRegistrationExtensions
{
    /// <summary>
    /// Adds, beside each registration, its abstractions: the maker's base classes and interfaces
    /// of the type, each resolving to a new instance of the type through its own registration.
    /// </summary>
    public static IEnumerable<ContainerRegistration> WithAbstractions(this IEnumerable<ContainerRegistration> registros)
    {
        foreach (var registro in registros)
        {
            yield return registro;
            var tipo = registro.Servico;
            var abstracoes = tipo.GetInterfaces().AsEnumerable();
            for (var pai = tipo.BaseType; pai is not null; pai = pai.BaseType)
                abstracoes = abstracoes.Append(pai);
            foreach (var abstracao in abstracoes.Where(a => a.Namespace?.StartsWith("Solribex") == true))
                yield return new ContainerRegistration(abstracao, registro.Duracao, p => p.GetRequiredService(tipo));
        }
    }
}

/// <summary>The built container.</summary>
public sealed class Container(IServiceProvider provedor)
{
    /// <summary>The container last built, from which the screens take their models.</summary>
    public static Container? Atual { get; internal set; }

    public T Resolve<T>() where T : notnull => provedor.GetRequiredService<T>();
}
