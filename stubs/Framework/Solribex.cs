// Stand-in for the maker's core library: Void, the Task extensions and the object extensions
// that every caller in namespace Solribex sees.
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Solribex;

/// <summary>The "no value" type of a screen that takes no parameter or returns no result.</summary>
public sealed class Void
{
    public static readonly Void Valor = new();
    private Void() { }
}

public static class ExtensoesSolribex
{
    /// <summary>Continues on the caller's context (the UI thread when called from it).</summary>
    public static ConfiguredTaskAwaitable WithSync(this Task tarefa) => tarefa.ConfigureAwait(true);

    /// <summary>Continues on any thread.</summary>
    public static ConfiguredTaskAwaitable NoSync(this Task tarefa) => tarefa.ConfigureAwait(false);

    public static bool IsNull(this object? objeto) => objeto is null;

    /// <summary>The type's public properties and their values, "Nome: valor" joined by "; ".</summary>
    public static string? ToStringOutrasPropriedades(this object? objeto) => objeto is null ? null
        : string.Join("; ", objeto.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
            .Where(p => p.GetIndexParameters().Length == 0)
            .Select(p => $"{p.Name}: {p.GetValue(objeto)}"));
}
