// Stand-in for the maker's base view: its model comes from the container and is its DataContext.
using Solribex.Framework.Infraestrutura.DependencyInversion;
using Solribex.Framework.ModeloApresentacao;

namespace Solribex.Apresentacao.Avalonia.Preview;

public class UserControl<TModel, TParam, TResult> : global::Avalonia.Controls.UserControl
    where TModel : ModeloApresentacaoBase<TParam, TResult>
{
    protected override Type StyleKeyOverride => typeof(global::Avalonia.Controls.UserControl);

    public UserControl()
    {
        ModeloApresentacao = (Container.Atual ?? throw new InvalidOperationException("Nenhum container construído."))
            .Resolve<TModel>();
        DataContext = ModeloApresentacao;
    }

    public TModel ModeloApresentacao { get; }

    /// <summary>Hands the screen its parameter.</summary>
    public void DefinirParametro(TParam parametro) => ModeloApresentacao.Inicializar(parametro);
}
