/*
 * Reads and writes Agendamento rows through the Conn connection inherited from BaseRepository.
 * GetList loads only ATIVO rows, and every date query filters that list in memory with LINQ, so
 * each filter reads RepeticoesEnum, which rewrites Repeticoes on the loaded objects without saving
 * them. All date queries order results by descending date, then ascending time. The private
 * helpers test whether a day, or a day and month, falls within today plus the next seven days.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Aplicativo.Models;
using Aplicativo.Models.Enums;
using Aplicativo.Repository.Interfaces;
using Aplicativo.Tradutor;

namespace Aplicativo.Repository
{
    public class AgendamentoRepository : BaseRepository, IAgendamentoRepository
    {
        public void Inserir(Agendamento agenINF)
        {

            Conn.Insert(agenINF);

        }

        /// <summary>
        /// Returns every row whatever its Situacao, with no ordering applied.
        /// </summary>
        public List<Agendamento> GetListAll()
        {

            var lsModel = Conn.Table<Agendamento>().ToList();            
            return lsModel;

        }

        /// <summary>
        /// Only records with Situacao "ATIVO" are listed, newest date first. On a query error the
        /// message is written to the console and the error is passed on to the caller.
        /// </summary>
        public List<Agendamento> GetList()
        {
            List<Agendamento> ls = null;
            try
            {
               // The status filter and ordering here run on the table query before ToList; all
               // later filtering runs on the resulting list.
               ls = Conn.Table<Agendamento>().Where(a => a.Situacao == "ATIVO").OrderByDescending(b => b.Data).ToList();

            }catch(Exception e)
            {
                Console.WriteLine(e.Message);
                throw;
            }
            return ls;

        }



        /// <summary>
        /// A repeating event matches only from its start day onward, whatever its rule.
        /// </summary>
        public List<Agendamento> GetListDiaAgendamentos(DateTime data)
        {

            // Weekly rules compare abbreviated weekday names in the translator's culture. An entry
            // started on one Monday matches every later Monday. Monthly rules match on day number
            // only, so an entry on the 31st matches only in months that have a 31st. Yearly rules
            // need the same day and month. Entries whose rule reads as Vazio never match.
            var lsModel = GetList().Where(c => c.RepeticoesEnum == RepetirEnum.EventoU && c.Data.Date == data.Date ||
                                          c.RepeticoesEnum == RepetirEnum.RepetirD && c.Data.Date <= data.Date ||
                                          c.RepeticoesEnum == RepetirEnum.RepetirS && c.Data.Date <= data.Date && c.Data.ToString("ddd", TradutorModel.Current.Culture) == data.Date.ToString("ddd", TradutorModel.Current.Culture) ||
                                          c.RepeticoesEnum == RepetirEnum.RepetirM && c.Data.Date <= data.Date && c.Data.Day == data.Date.Day ||
                                          c.RepeticoesEnum == RepetirEnum.RepetirA && c.Data.Date <= data.Date && DiaMesIgual(c.Data,data))
                                          .OrderByDescending(a => a.Data).ThenBy(b => b.Hora).ToList();
            return lsModel;

        }

        public List<Agendamento> GetListDiaHoraAgendaSemanal(DateTime data)
        {

            // The first clause ignores the rule, so any entry on that date and hour matches, Vazio
            // ones included. Only the hour is compared: for data at 14:30, an entry at 14:05
            // matches.
            var lsModel = GetList().Where(c => c.Data.Date == data.Date && c.Hora.Hours == data.Hour ||
                                          c.RepeticoesEnum == RepetirEnum.RepetirD && c.Data.Date <= data.Date && c.Hora.Hours == data.Hour||
                                          c.RepeticoesEnum == RepetirEnum.RepetirS && c.Data.Date <= data.Date && c.Hora.Hours == data.Hour && c.Data.ToString("ddd", TradutorModel.Current.Culture) == data.Date.ToString("ddd", TradutorModel.Current.Culture) ||
                                          c.RepeticoesEnum == RepetirEnum.RepetirM && c.Data.Date <= data.Date && c.Hora.Hours == data.Hour && c.Data.Day == data.Date.Day ||
                                          c.RepeticoesEnum == RepetirEnum.RepetirA && c.Data.Date <= data.Date && c.Hora.Hours == data.Hour && DiaMesIgual(c.Data, data))
                                         .OrderByDescending(a => a.Data).ThenBy(b => b.Hora).ToList();
            return lsModel;

        }

        public List<Agendamento> GetListProximos7Dias()
        {

            // Window is today through seven days ahead inclusive, eight days in all. Repeating
            // rules count once they start within or before the window.
            var lsModel = GetList().Where(c => (c.Data.Date >= DateTime.Now.Date && c.Data.Date <= DateTime.Now.Date.AddDays(7)) ||
                                          c.RepeticoesEnum == RepetirEnum.RepetirD && c.Data.Date <= DateTime.Now.Date.AddDays(7) ||
                                          c.RepeticoesEnum == RepetirEnum.RepetirS && c.Data.Date <= DateTime.Now.Date.AddDays(7) && Proximos7DiasSemana(c.Data) ||
                                          c.RepeticoesEnum == RepetirEnum.RepetirM && c.Data.Date <= DateTime.Now.Date.AddDays(7) && Proximos7DiasMes(c.Data) ||
                                          c.RepeticoesEnum == RepetirEnum.RepetirA && c.Data.Date <= DateTime.Now.Date.AddDays(7) && Proximos7DiasAno(c.Data))
                                          .OrderByDescending(a => a.Data).ThenBy(b => b.Hora).ToList();

            return lsModel;

        }

        public List<Agendamento> GetListMes(DateTime data)
        {

            // Single events match the month of that year; repeating ones once they start within or
            // before it.
            var fimDoMes = new DateTime(data.Year, data.Month, 1).AddMonths(1);
            // For data in March, fimDoMes is the first of April. Daily, weekly and monthly rules
            // that start before it match without checking their days. Yearly ones also need the
            // month to be March.
            var lsModel = GetList().Where(c => c.Data.Date.Year == data.Date.Year && c.Data.Date.Month == data.Date.Month ||
                                          c.RepeticoesEnum == RepetirEnum.RepetirD && c.Data.Date < fimDoMes ||
                                          c.RepeticoesEnum == RepetirEnum.RepetirS && c.Data.Date < fimDoMes ||
                                          c.RepeticoesEnum == RepetirEnum.RepetirM && c.Data.Date < fimDoMes ||
                                          c.RepeticoesEnum == RepetirEnum.RepetirA && c.Data.Date < fimDoMes && c.Data.Date.Month == data.Date.Month)
                                         .OrderByDescending(a => a.Data).ThenBy(b => b.Hora).ToList();
            return lsModel;
        }
        

        
        public void Delete(Agendamento agenINF)
        {

            // sqlite-net deletes the row by the object's primary key, Id.
            Conn.Delete(agenINF);

        }

        public void Update(Agendamento agenINF)
        {

            // sqlite-net updates the row by the object's primary key, Id.
            Conn.Update(agenINF);

        }

        public void DeleteAll()
        {

            // Removes every row, active or not.
            Conn.DeleteAll<Agendamento>();

        }

        private bool DiaMesIgual(DateTime dataCarousel, DateTime dataAgenda)
        {
            // Year and time of day are ignored.
            return dataCarousel.Date.Day == dataAgenda.Date.Day && dataCarousel.Date.Month == dataAgenda.Date.Month;
        }
        private bool Proximos7DiasSemana(DateTime data)
        {
            // Eight consecutive days cover all seven weekdays, so some i always matches and this
            // returns true for any input.
            for (int i = 0; i <=7; i++)
            {
                if (data.ToString("ddd", TradutorModel.Current.Culture) == DateTime.Now.Date.AddDays(i).ToString("ddd", TradutorModel.Current.Culture))
                    return true;
            }
            return false;
        }
        private bool Proximos7DiasMes(DateTime data)
        {
            // AddDays crosses month ends. In a 30-day month, starting on the 28th checks days 28,
            // 29, 30 and then 1 through 5.
            for (int i = 0; i <= 7; i++)
            {
                if ((data.Date.Day == DateTime.Now.Date.AddDays(i).Date.Day))
                    return true;
            }
            return false;
        }
        private bool Proximos7DiasAno(DateTime data)
        {
            for (int i = 0; i <= 7; i++)
            {
                // Because AddDays crosses the year end, dates early in January are checked when
                // today is late in December.
                if ( DiaMesIgual(data, DateTime.Now.Date.AddDays(i)))
                    return true;
            }
            return false;
        }
    }
}
