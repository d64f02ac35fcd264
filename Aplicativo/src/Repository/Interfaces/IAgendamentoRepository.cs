/*
 * A synchronous contract for storing Agendamento records. It covers insert, update and delete of
 * one record, DeleteAll, and queries that return whole lists, some of which take a DateTime to
 * pick a day or a month.
 */
using System;
using System.Collections.Generic;
using Aplicativo.Models;

namespace Aplicativo.Repository.Interfaces
{
    public interface IAgendamentoRepository
    {
        void Inserir(Agendamento agenINF);
        List<Agendamento> GetListAll();
        List<Agendamento> GetList();
        List<Agendamento> GetListDiaAgendamentos(DateTime data);
        List<Agendamento> GetListDiaHoraAgendaSemanal(DateTime data);
        List<Agendamento> GetListProximos7Dias();
        List<Agendamento> GetListMes(DateTime data);
        void Delete(Agendamento agenINF);
        void Update(Agendamento agenINF);
        void DeleteAll();
    }
}
