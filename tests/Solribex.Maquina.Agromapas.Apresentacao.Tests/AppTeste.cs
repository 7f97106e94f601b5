using Avalonia;
using Avalonia.Headless;
using Solribex.Maquina.Agromapas.Apresentacao;

[assembly: AvaloniaTestApplication(typeof(Solribex.Maquina.Agromapas.Apresentacao.Tests.AppTeste))]

namespace Solribex.Maquina.Agromapas.Apresentacao.Tests;

/// <summary>The program's own App, headless.</summary>
public static class AppTeste
{
    public static AppBuilder BuildAvaloniaApp()
        => AppBuilder.Configure<App>().UseHeadless(new AvaloniaHeadlessPlatformOptions());
}
