// Stand-in for the maker's command that runs its action on a chosen thread.
using System.Windows.Input;
using Avalonia.Threading;

namespace Solribex.Presentation.View;

public enum SynchronizationBehavior
{
    /// <summary>Runs on the caller's thread.</summary>
    None,
    /// <summary>Runs on the UI thread.</summary>
    UI,
}

public sealed class SynchronizedCommand(Action acao, SynchronizationBehavior comportamento) : ICommand
{
    public event EventHandler? CanExecuteChanged { add { } remove { } }

    public bool CanExecute(object? parameter) => true;

    public void Execute(object? parameter)
    {
        if (comportamento == SynchronizationBehavior.UI && !Dispatcher.UIThread.CheckAccess())
            Dispatcher.UIThread.Post(acao);
        else
            acao();
    }
}
