/*
 * An asynchronous contract for Agendamento records. It fetches records by user code, inserts one
 * and returns an int, inserts a batch and returns a list, and updates one and returns a bool.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Aplicativo.Models;

namespace Aplicativo.Services.Interfaces
{
    public interface IAgendamentoService
    {
        Task<IEnumerable<Agendamento>> Get(int codigoUsuario);
        Task<int> Insert(Agendamento agendamento);
        Task<List<Agendamento>> InsertLote(List<Agendamento> agendamento);
        Task<bool> Update(Agendamento agendamento);
    }
}
