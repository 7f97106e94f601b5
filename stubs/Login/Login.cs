// Stand-in for the login module (a sign-in service, not rebuilt): its container builders, the
// action a screen reports and the shared machine layout.
using System.Collections.ObjectModel;
using Avalonia.Controls;
using Solribex.Framework.Infraestrutura.DependencyInversion;

namespace Solribex.Maquina.Apresentacao.ModeloApresentacaoLogin
{
    /// <summary>What a screen asks its caller to do when it ends.</summary>
    public enum ActionModeloApresentacao
    {
        Voltar,
        Abrir,
    }
}

namespace Solribex.Maquina.Apresentacao.ModeloApresentacaoLogin.DependencyInjection
{
    /// <summary>The login view models: none are needed here.</summary>
    public class ModeloApresentacaoLoginContainerBuilder : ContainerBuilder
    {
        public override IEnumerable<ContainerRegistration> Registrations => [];
    }
}

namespace Solribex.Maquina.Apresentacao.ApresentacaoLoginAvalonia.DependencyInjection
{
    /// <summary>The login screens: none are needed here.</summary>
    public class ApresentacaoLoginContainerRegistration : ContainerBuilder
    {
        public override IEnumerable<ContainerRegistration> Registrations => [];
    }
}

namespace Solribex.Maquina.Apresentacao.ApresentacaoLoginAvalonia.Mapas
{
    /// <summary>An alarm of the machine's console.</summary>
    public class ApresentacaoAlarmeConsoleMaquina
    {
        public string? Mensagem { get; set; }
    }

    /// <summary>The shared layout's handler of the job and operator combos; the stand-in keeps the choice.</summary>
    public class ComboTrabalhoOperador
    {
        public object? Selecionado { get; private set; }

        public void ComboBox_SelectionChanged(object? sender, SelectionChangedEventArgs e)
            => Selecionado = (sender as ComboBox)?.SelectedItem;
    }

    public static class ApresentacaoManagerLayoutMaquina
    {
        public static ObservableCollection<ApresentacaoAlarmeConsoleMaquina>? AlarmesConsoleMaquina { get; set; }

        public static ComboTrabalhoOperador? ComboTrabalhoOperador { get; set; } = new();
    }
}
