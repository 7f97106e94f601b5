// Stand-in for the maker's view-model base: property change, logging and the result that a
// screen reports.
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Solribex.Framework.ModeloApresentacao;

public abstract class ModeloApresentacaoBase : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler? PropertyChanged;

    public Task TriggerPropertyChanged(string propriedade)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propriedade));
        return Task.CompletedTask;
    }

    protected void Definir<T>(ref T campo, T valor, [CallerMemberName] string propriedade = "")
    {
        if (EqualityComparer<T>.Default.Equals(campo, valor)) return;
        campo = valor;
        TriggerPropertyChanged(propriedade);
    }

    public Task Log(string mensagem)
    {
        Trace.WriteLine($"{GetType().Name}: {mensagem}");
        return Task.CompletedTask;
    }
}

/// <summary>A screen's model: it takes the screen's parameter and reports its result.</summary>
public abstract class ModeloApresentacaoBase<TParam, TResult> : ModeloApresentacaoBase
{
    public event Action<TResult>? Concluido;

    /// <summary>Called when the screen is given its parameter.</summary>
    public virtual void Inicializar(TParam parametro) { }

    protected void Concluir(TResult resultado) => Concluido?.Invoke(resultado);
}
