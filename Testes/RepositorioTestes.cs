/*
 * Checks AgendamentoRepository's day, day-and-hour, seven-day and month queries. The appointments
 * are placed just inside or just outside each repetition rule. Each test inserts its rows into a
 * new repository and compares the sorted titles, so the order the repository returns does not
 * matter.
 */
using Aplicativo.Models;
using Aplicativo.Models.Enums;
using Aplicativo.Repository;
using System;
using System.Linq;
using Xunit;

namespace Testes
{
    /// <summary>The rules of AgendamentoRepository's queries that the week screen and the list rest on.</summary>
    public class RepositorioTestes : TesteSemana
    {
        public RepositorioTestes(ServidorStandIn servidor) : base(servidor) { }

        /// <summary>
        /// Starts the app before creating the repository, then inserts every given appointment. The
        /// repository is queried directly, not through a page.
        /// </summary>
        AgendamentoRepository RepositorioCom(params Agendamento[] agendamentos)
        {
            IniciarApp();
            var repositorio = new AgendamentoRepository();
            foreach (var agendamento in agendamentos)
                repositorio.Inserir(agendamento);
            return repositorio;
        }

        /// <summary>
        /// Sorting by title makes the comparison ignore the order the query returns.
        /// </summary>
        static string[] Titulos(System.Collections.Generic.IEnumerable<Agendamento> lista) => lista.Select(a => a.Titulo).OrderBy(t => t).ToArray();

        [Fact]
        public void DiaEDiaHora_SeguemARegraDeCadaRepeticao()
        {
            var dia = DateTime.Today.AddDays(20).AddHours(10);
            // Walks back month by month to the first earlier month with the same day number.
            // Otherwise AddMonths would clip a day such as the 31st to a shorter month's last day.
            var mesAntes = Enumerable.Range(1, 12).Select(k => dia.AddMonths(-k)).First(d => d.Day == dia.Day);
            var excluido = Agendamento("excluido", dia);
            excluido.Situacao = "EXCLUIDO";
            // Some rows must not match the day: occurrences that only start afterwards, such as
            // "semanal futuro" a week later; a weekly one on another weekday; and the EXCLUIDO
            // one.
            var repositorio = RepositorioCom(
                Agendamento("unico", dia.AddMinutes(30)),
                Agendamento("unico outro dia", dia.AddDays(1)),
                Agendamento("unico outra hora", dia.AddHours(1)),
                Agendamento("diario antes", dia.AddDays(-3), RepetirEnum.RepetirD),
                Agendamento("diario depois", dia.AddDays(1), RepetirEnum.RepetirD),
                Agendamento("semanal", dia.AddDays(-14), RepetirEnum.RepetirS),
                Agendamento("semanal outro dia", dia.AddDays(-13), RepetirEnum.RepetirS),
                Agendamento("mensal", mesAntes, RepetirEnum.RepetirM),
                Agendamento("anual", dia.AddYears(-4), RepetirEnum.RepetirA),
                Agendamento("semanal futuro", dia.AddDays(7), RepetirEnum.RepetirS),
                Agendamento("mensal futuro", dia.AddMonths(12), RepetirEnum.RepetirM),
                Agendamento("anual futuro", dia.AddYears(1), RepetirEnum.RepetirA),
                excluido);

            // The day query ignores the hour, so "unico outra hora" at 11:00 counts. The 10:00
            // hour query drops it but keeps "unico" at 10:30, and the 11:00 query returns it
            // alone.
            Assert.Equal(new[] { "anual", "diario antes", "mensal", "semanal", "unico", "unico outra hora" }, Titulos(repositorio.GetListDiaAgendamentos(dia)));
            Assert.Equal(new[] { "anual", "diario antes", "mensal", "semanal", "unico" }, Titulos(repositorio.GetListDiaHoraAgendaSemanal(dia)));
            Assert.Equal(new[] { "unico outra hora" }, Titulos(repositorio.GetListDiaHoraAgendaSemanal(dia.AddHours(1))));
        }

        [Fact]
        public void Proximos7DiasEMes_JanelaDeOitoDiasEMesDoAno()
        {
            var hoje = DateTime.Today.AddHours(9);
            var outroMes = hoje.AddMonths(2);
            var repositorio = RepositorioCom(
                Agendamento("hoje", hoje),
                Agendamento("em 7 dias", hoje.AddDays(7)),
                Agendamento("em 8 dias", hoje.AddDays(8)),
                Agendamento("ontem", hoje.AddDays(-1)),
                Agendamento("diario", hoje.AddDays(-100), RepetirEnum.RepetirD),
                Agendamento("anual em 3 dias", hoje.AddDays(3).AddYears(-4), RepetirEnum.RepetirA),
                Agendamento("ano passado", hoje.AddYears(-1)),
                Agendamento("anual outro mes", outroMes, RepetirEnum.RepetirA),
                Agendamento("diario futuro", hoje.AddDays(8), RepetirEnum.RepetirD),
                Agendamento("semanal ano que vem", hoje.AddYears(1), RepetirEnum.RepetirS));

            // The window runs from today to seven days ahead. "em 7 dias" is in, while "em 8 dias"
            // and yesterday are out. A daily row begun 100 days ago and a yearly row falling in
            // three days are in. A daily row starting in eight days is not.
            Assert.Equal(new[] { "anual em 3 dias", "diario", "em 7 dias", "hoje" }, Titulos(repositorio.GetListProximos7Dias()));
            // The month query keeps what occurs in today's month of this year. A daily row does.
            // Last year's single row, a yearly row two months away and a weekly row starting next
            // year do not.
            var mes = Titulos(repositorio.GetListMes(hoje));
            Assert.DoesNotContain("ano passado", mes);
            Assert.Contains("diario", mes);
            Assert.DoesNotContain("anual outro mes", mes);
            Assert.DoesNotContain("semanal ano que vem", mes);
        }
    }
}
