/*
 * Wraps the shared HTTP client for the appointment endpoints: it fetches a user's appointments,
 * inserts one or a batch, and updates one. Each method catches any exception and returns a
 * fallback value instead: null, 0 or false. Callers must check for that value rather than expect
 * an error. Get also fills Hora from each appointment's Data before returning.
 */
using Aplicativo.Models;
using Aplicativo.Services.Interfaces;
using Base.Services.Base;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace Agenda.Services.Agenda
{
    class AgendamentoService : IAgendamentoService
    {
        public async Task<IEnumerable<Agendamento>> Get(int codigoUsuario)
        {
            try
            {
                var retorno = await HttpClientService.Instance.Get<IEnumerable<Agendamento>>(string.Format("api/Agendamento/{0}", codigoUsuario));

                if (retorno != null)
                    foreach (var agenda in retorno)
                        agenda.Hora = agenda.Data.TimeOfDay;

                return retorno;
            }
            catch
            {
                return null;
            }
        }

        public async Task<int> Insert(Agendamento agendamento)
        {
            try
            {
                return await HttpClientService.Instance.Post<int>("api/Agendamento", agendamento);
            }
            catch
            {
                // A result of 0 is the only failure signal callers get here.
                return 0;
            }
        }

        public async Task<List<Agendamento>> InsertLote(List<Agendamento> agendamento)
        {
            try
            {
                return await HttpClientService.Instance.Post<List<Agendamento>>("api/AgendamentoLote", agendamento);
            }
            catch
            {

                return null;
            }

        }

        public async Task<bool> Update(Agendamento agendamento)
        {
            try
            {
                return await HttpClientService.Instance.Put<bool>("api/Agendamento", agendamento);
            }
            catch
            {
                return false;
            }
        }
    }
}
