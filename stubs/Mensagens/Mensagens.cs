// Stand-in for the machine's message library: the sensor and operator records and the log message.
using System.Diagnostics;

namespace Solribex.Maquina.Mensagens.Maquina.Cadastro.Sensor
{
    /// <summary>A sensor as the machine's register knows it.</summary>
    public class Sensor
    {
        public int Codigo { get; set; }
        public string? Descricao { get; set; }
        public byte[]? CodigoIdentificadorHardWare { get; set; }
        public string? CodigoEquipamento { get; set; }
        public int CodigoTrabalhoSelecionado { get; set; }
    }
}

namespace Solribex.Maquina.Mensagens.Maquina.Cadastro.Operador
{
    /// <summary>The machine's operators.</summary>
    public enum Operador
    {
        None = 0,
        Operador1 = 1,
        Operador2 = 2,
        Operador3 = 3,
    }
}

namespace Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.LogMensagens
{
    /// <summary>A message for the machine's log and console.</summary>
    public class MsgLogMensagem
    {
        public EventLogEntryType IEventLogEntryType { get; set; }
        public string? Mensagem { get; set; }

        public override string ToString() => $"[{IEventLogEntryType}] {Mensagem}";
    }
}
