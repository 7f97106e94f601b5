using System.Windows.Input;
using Solribex.Apresentacao.Avalonia;
using Solribex.Framework.ModeloApresentacao;
using Solribex.Maquina.Agromapas.ModeloApresentacao.Models;
using Solribex.Maquina.Apresentacao.ModeloApresentacaoLogin;
using Solribex.Maquina.Dados;
using Solribex.Presentation.View;

namespace Solribex.Maquina.Agromapas.ModeloApresentacao.RegistroTrabalho;

/// <summary>The list of the machine's recorded works: filters, search, pages and the chosen work.</summary>
public class ModeloApresentacaoRegistroTrabalho : ModeloApresentacaoBase<Void, ActionModeloApresentacao>
{
    private readonly MaquinaAgromapas maquina;
    private readonly List<TrabalhoDadosGrid> todos;
    private List<TrabalhoDadosGrid> filtrados;
    private int quantidadeRegistros = 5;

    public ModeloApresentacaoRegistroTrabalho(MaquinaAgromapas maquina)
    {
        this.maquina = maquina;
        // Built once, so works the machine gains later are not listed. An unknown planning leaves
        // Planejamento null, and the dates' slash is the current culture's date separator.
        todos = [.. maquina.Trabalhos.OrderBy(t => t.Inicio).Select(t => new TrabalhoDadosGrid
        {
            IdTrabalho = t.Id,
            Planejamento = maquina.Planejamentos.FirstOrDefault(p => p.Id == t.Planejamento)?.Nome,
            NomeTrabalho = t.Nome,
            DataInicio = t.Inicio.ToString("dd/MM/yyyy"),
            DataFim = t.Fim.ToString("dd/MM/yyyy"),
        })];
        filtrados = todos;
        // The same search as ComandoFiltrar, but without the overlay flag.
        ComandoBuscarTrabalhos = new SynchronizedCommand(Buscar, SynchronizationBehavior.UI);
        ComandoFiltrar = Atualizando(Buscar);
        ComandoLimpar = Atualizando(Limpar);
        ComandoPrimeiraPagina = Atualizando(() => IrParaPagina(1));
        // Pages out of range are clamped in AtualizarTrabalhos, so going back from page 1 stays on
        // page 1 and going forward from the last page stays there.
        ComandoPaginaAnterior = Atualizando(() => IrParaPagina(PaginaAtual - 1));
        ComandoProximaPagina = Atualizando(() => IrParaPagina(PaginaAtual + 1));
        ComandoUltimaPagina = Atualizando(() => IrParaPagina(TotalPaginas));
        ComandoAbrir = new SynchronizedCommand(Abrir, SynchronizationBehavior.UI);
        ComandoVoltar = new SynchronizedCommand(() => Concluir(ActionModeloApresentacao.Voltar), SynchronizationBehavior.UI);
        // Fills ListaTrabalho with the first page of all works.
        AtualizarTrabalhos();
    }

    public bool EstaAtualizandoTrabalho { get; set; }

    public List<AplicacaoRegistrada> ListaAplicacao => maquina.Aplicacoes;
    public AplicacaoRegistrada? AplicacaoSelecionada { get; set; }
    public DateTime? DataInicial { get; set; }
    public DateTime? DataFinal { get; set; }
    public List<PlanejamentoRegistrado> ListaPlanejamento => maquina.Planejamentos;
    public PlanejamentoRegistrado? PlanejamentoSelecionado { get; set; }
    public string? TextoBusca { get; set; }

    public List<TrabalhoDadosGrid> ListaTrabalho { get; set; } = [];
    public TrabalhoDadosGrid? TrabalhoSelecionado { get; private set; }

    public List<int> ListaQuantidadeRegistros { get; } = [5, 10, 20, 50];
    public int QuantidadeRegistros
    {
        get => quantidadeRegistros;
        // Changing the page size only resets the page; ListaTrabalho is rebuilt by the next
        // AtualizarTrabalhos.
        set { quantidadeRegistros = value; PaginaAtual = 1; }
    }
    public int TotalRegistros => filtrados.Count;
    public int PaginaAtual { get; private set; } = 1;
    /// <summary>
    /// Ceiling division with at least one page: 11 works at 5 per page give (11 + 4) / 5 = 3 pages,
    /// and no works still give 1.
    /// </summary>
    private int TotalPaginas => Math.Max(1, (TotalRegistros + QuantidadeRegistros - 1) / QuantidadeRegistros);
    public bool EhPrimeiraPagina => PaginaAtual <= 1;
    public bool EhUltimaPagina => PaginaAtual >= TotalPaginas;

    public ICommand ComandoBuscarTrabalhos { get; }
    public ICommand ComandoFiltrar { get; }
    public ICommand ComandoLimpar { get; }
    public ICommand ComandoPrimeiraPagina { get; }
    public ICommand ComandoPaginaAnterior { get; }
    public ICommand ComandoProximaPagina { get; }
    public ICommand ComandoUltimaPagina { get; }
    public ICommand ComandoAbrir { get; }
    public ICommand ComandoVoltar { get; }

    /// <summary>Shows the current page of the works that pass the filters.</summary>
    public Task AtualizarTrabalhos()
    {
        // Clamping first keeps the page valid after the results shrink. For example, page 3
        // becomes page 1 once a filter leaves 4 rows at 5 per page. Page 3 of a larger set skips
        // (3 - 1) * 5 = 10 rows.
        PaginaAtual = Math.Clamp(PaginaAtual, 1, TotalPaginas);
        ListaTrabalho = [.. filtrados.Skip((PaginaAtual - 1) * QuantidadeRegistros).Take(QuantidadeRegistros)];
        TriggerPropertyChanged(string.Empty);
        return Task.CompletedTask;
    }

    /// <summary>Marks the work as the only one chosen.</summary>
    public void SelecionaTrabalho(TrabalhoDadosGrid trabalho)
    {
        foreach (var item in todos)
            item.Selecionado = item.IdTrabalho == trabalho.IdTrabalho;
        TrabalhoSelecionado = trabalho;
    }

    /// <summary>The map's parameters for the chosen work: its id, dates and name.</summary>
    public GeradorMapaParametros CriarParametrosMapa()
    {
        // Reads the work again from the machine by id, so the dates are the work's full span
        // rather than the list's filter; a work must have been chosen.
        var trabalho = maquina.Trabalho(TrabalhoSelecionado!.IdTrabalho);
        return new GeradorMapaParametros { IdTrabalho = trabalho.Id, DataInicial = trabalho.Inicio, DataFinal = trabalho.Fim, Descricao = trabalho.Nome };
    }

    /// <summary>
    /// Keeps the works of the chosen application and planning whose dates meet the range
    /// (a range that ends before it starts meets none) and whose name holds the search text.
    /// </summary>
    private void Buscar()
    {
        filtrados = [.. todos.Where(linha =>
        {
            // Each row reads its work from the machine again, so the filters compare ids and full
            // dates rather than the grid's formatted text.
            var trabalho = maquina.Trabalho(linha.IdTrabalho);
            // A work passes when every filter that is set holds. Dates compare by day and keep
            // overlapping works: a work from 01/03 to 10/03 passes the range 05/03 to 20/03. The
            // search text is trimmed and matched anywhere in the name, ignoring case under the
            // current culture.
            return (AplicacaoSelecionada is null || trabalho.Aplicacao == AplicacaoSelecionada.Id)
                && (PlanejamentoSelecionado is null || trabalho.Planejamento == PlanejamentoSelecionado.Id)
                && (DataInicial is null || trabalho.Fim.Date >= DataInicial.Value.Date)
                && (DataFinal is null || trabalho.Inicio.Date <= DataFinal.Value.Date)
                && (DataInicial is null || DataFinal is null || DataInicial <= DataFinal)
                && (string.IsNullOrWhiteSpace(TextoBusca) || trabalho.Nome.Contains(TextoBusca.Trim(), StringComparison.CurrentCultureIgnoreCase));
        })];
        // A new search starts on page 1.
        PaginaAtual = 1;
        AtualizarTrabalhos();
    }

    private void Limpar()
    {
        // Clears every filter and searches again, which brings back all works on page 1.
        AplicacaoSelecionada = null;
        PlanejamentoSelecionado = null;
        DataInicial = DataFinal = null;
        TextoBusca = null;
        Buscar();
    }

    private void IrParaPagina(int pagina)
    {
        PaginaAtual = pagina;
        AtualizarTrabalhos();
    }

    private void Abrir()
    {
        // Without a chosen work, only a message is shown and the list stays open.
        if (TrabalhoSelecionado is null)
            MessageToSolribex.Message("Selecione um trabalho para abrir.");
        else
            Concluir(ActionModeloApresentacao.Abrir);
    }

    /// <summary>A command that shows the overlay and locks the screen while its work runs.</summary>
    private SynchronizedCommand Atualizando(Action acao) => new(() =>
    {
        // The flag has a plain setter, so each change is announced here by name, once before the
        // action and once after it.
        EstaAtualizandoTrabalho = true;
        TriggerPropertyChanged(nameof(EstaAtualizandoTrabalho));
        acao();
        EstaAtualizandoTrabalho = false;
        TriggerPropertyChanged(nameof(EstaAtualizandoTrabalho));
    }, SynchronizationBehavior.UI);
}
