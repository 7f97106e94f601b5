/*
 * Loads the XAML, then, only under a classic desktop lifetime, builds the presentation container
 * and gives it to a new main window before the base completion runs; other lifetimes get no
 * window.
 */
using Avalonia;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Markup.Xaml;
using Solribex.Maquina.Agromapas.Apresentacao.DependencyInversion;

namespace Solribex.Maquina.Agromapas.Apresentacao;

public partial class App : Application
{
    public override void Initialize() => AvaloniaXamlLoader.Load(this);

    public override void OnFrameworkInitializationCompleted()
    {
        if (ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
            desktop.MainWindow = new JanelaPrincipal(new ApresentacaoContainerBuilder().Build());
        base.OnFrameworkInitializationCompleted();
    }
}
