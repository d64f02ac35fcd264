/*
 * Checks the week page in four areas. It covers how the page opens on the current week and where
 * each repetition rule draws appointments in the hour-by-day grid. It also covers what a tap on a
 * free or filled cell does, and how swiping, month buttons and the date picker move the week.
 * Tests open the page with AbrirSemana and insert into Repositorio. They then call IniciarApp and
 * EsperarSemanaCarregada so the grid is drawn from the new rows. Cells are addressed by hour and
 * column, with columns 1 to 7 running Sunday to Saturday.
 */
using Aplicativo.Models.Enums;
using Aplicativo.Repository.Interfaces;
using Aplicativo.View;
using Aplicativo.ViewModels;
using Base.BaseApp;
using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;
using Xunit;

namespace Testes
{
    public class SemanaTestes : TesteSemana
    {
        public SemanaTestes(ServidorStandIn servidor) : base(servidor) { }

        /// <summary>
        /// Sunday, DayOfWeek 0, is column 1. A Wednesday, 3, gives column 4.
        /// </summary>
        static int ColunaDe(DateTime dia) => (int)dia.DayOfWeek + 1;

        [Fact]
        public void AoAbrir_MostraASemanaDeHojeComCoresEMesDestacado()
        {
            AbrirSemana();

            var hoje = DateTime.Today;
            // The carousel opens with 97 weeks, and the title is the current year.
            Assert.Equal(97, Semana.CarouselView.Count);
            Assert.Equal(hoje.ToString("yyyy"), Pagina.Title);
            var semana = SemanaMostrada;
            Assert.Equal(DayOfWeek.Sunday, semana.Dia1.DayOfWeek);
            // The shown week starts on the Sunday on or before today; from a Thursday that is 4
            // days back.
            Assert.Equal(hoje.AddDays(-(int)hoje.DayOfWeek), semana.Dia1.Date);
            Assert.Equal(semana.Dia1.AddDays(6).Date, semana.Dia7.Date);
            // Setting Monday's background must not touch Sunday's, which stays White.
            semana.BackGroudSeg = "#2196F3";
            Assert.Equal(("White", "#2196F3"), (semana.BackGroudDom, semana.BackGroudSeg));
            // The first seven labels of the day carousel are the day numbers, in column order.
            var numeros = Elementos(CarrosselDias.Content).OfType<Label>().Take(7).ToList();
            var colunaHoje = ColunaDe(hoje);
            for (int coluna = 1; coluna <= 7; coluna++)
            {
                var dia = semana.Dia1.AddDays(coluna - 1).Date;
                Assert.Equal(dia.ToString("dd"), numeros[coluna - 1].Text);
                // Past days are light grey, today is blue and later days are darker grey. In row 8
                // only today's column gets the light background.
                var cor = dia < hoje ? "#bfbfbf" : dia == hoje ? "#2196F3" : "#808080";
                Assert.Equal(Color.FromHex(cor), numeros[coluna - 1].TextColor);
                Assert.Equal(coluna == colunaHoje ? Color.FromHex("#f7f7f7") : Color.White, Celula(8, coluna).BackgroundColor);
            }

            // Four months per carousel page. Together the twelve are the first days of this year's
            // months in order, and only the current month's button is white, with its name in
            // upper case.
            var meses = Semana.CarouselViewMes.SelectMany(m => new[] { m.Mes1, m.Mes2, m.Mes3, m.Mes4 }).ToList();
            Assert.Equal(Enumerable.Range(1, 12).Select(m => new DateTime(hoje.Year, m, 1)), meses);
            var botoes = Elementos(CarrosselMeses.Content).OfType<Button>().ToList();
            var destacado = Assert.Single(botoes, b => b.BackgroundColor == Color.White);
            Assert.Equal(hoje.ToString("MMMM", CultureInfo.CurrentCulture).ToUpper(), destacado.Text);
        }

        [Fact]
        public void Agendamentos_DeCadaRegraSaoPintadosNaSuaCelula()
        {
            AbrirSemana();
            var dia1 = SemanaMostrada.Dia1.Date;
            var unico = Agendamento("unico", dia1.AddDays(2).AddHours(9));
            // Vermelho set instead of Azul draws the cell in #e60000, while the yearly one below
            // shows #2196F3.
            unico.Azul = false;
            unico.Vermelho = true;
            Repositorio.Inserir(unico);
            // Each start lies before the shown week, so only its rule places it there. Daily at
            // 7:00 fills every column. Weekly from two weeks back lands on Thursday, column 5.
            // Monthly lands on Friday, column 6, and yearly on Monday, column 2.
            Repositorio.Inserir(Agendamento("diario", dia1.AddDays(-10).AddHours(7), RepetirEnum.RepetirD));
            Repositorio.Inserir(Agendamento("semanal", dia1.AddDays(4 - 14).AddHours(13), RepetirEnum.RepetirS));
            var inicioMensal = Enumerable.Range(1, 12).Select(k => dia1.AddDays(5).AddMonths(-k)).First(d => d.Day == dia1.AddDays(5).Day);
            Repositorio.Inserir(Agendamento("mensal", inicioMensal.AddHours(15), RepetirEnum.RepetirM));
            Repositorio.Inserir(Agendamento("anual", dia1.AddDays(1).AddYears(-4).AddHours(18), RepetirEnum.RepetirA));
            // Nine days after the Sunday falls in the next week, so row 9 must hold only "unico".
            Repositorio.Inserir(Agendamento("outra semana", dia1.AddDays(9).AddHours(9)));

            IniciarApp();
            EsperarSemanaCarregada();

            Assert.Equal("unico", TituloCelula(9, 3));
            Assert.Equal(Color.FromHex("#e60000"), Celula(9, 3).BackgroundColor);
            Assert.All(Enumerable.Range(1, 7), coluna => Assert.Equal("diario", TituloCelula(7, coluna)));
            Assert.Equal("semanal", TituloCelula(13, 5));
            Assert.Equal("mensal", TituloCelula(15, 6));
            Assert.Equal("anual", TituloCelula(18, 2));
            Assert.Equal(Color.FromHex("#2196F3"), Celula(18, 2).BackgroundColor);
            Assert.Equal(1, Enumerable.Range(1, 7).Count(c => TituloCelula(9, c) != null));
            // The neighbouring columns stay empty, showing the weekly and monthly rows are not
            // drawn a day early.
            Assert.Null(TituloCelula(13, 4));
            Assert.Null(TituloCelula(15, 5));
        }

        [Fact]
        public void CelulaLivre_PrimeiroToqueMarcaMais_SegundoAbreAdicionarNoDiaEHora()
        {
            AbrirSemana();
            var dia2 = SemanaMostrada.Dia2.Date;

            // A first tap on a free cell marks it with "+". Tapping another cell moves the mark
            // and leaves the first with an empty title.
            TocarCelula(5, 4);
            Esperar(() => TituloCelula(5, 4) == "+");
            Assert.Equal(Color.FromHex("#00A2E8"), Celula(5, 4).BackgroundColor);
            TocarCelula(6, 2);
            Esperar(() => TituloCelula(6, 2) == "+");
            Assert.Equal("", TituloCelula(5, 4));

            // A second tap on the marked cell opens the add page, dated that day at that row's
            // hour: here Monday at 06:00.
            TocarCelula(6, 2);
            EsperarPagina<AgendaAddPage>();
            var adicionar = (AgendaAddViewModel)Pagina.BindingContext;
            Assert.Equal(dia2.AddHours(6), adicionar.Agendamento.Data);
        }

        [Fact]
        public void CelulaColorida_AbreAListaDosAgendamentosDaquelaHora()
        {
            AbrirSemana();
            var dia = SemanaMostrada.Dia3.Date;
            // Two appointments fall in the 11:00 hour and one at 12:00. Tapping that cell must
            // list just the two.
            Repositorio.Inserir(Agendamento("reuniao", dia.AddHours(11).AddMinutes(30)));
            Repositorio.Inserir(Agendamento("almoco", dia.AddHours(11)));
            Repositorio.Inserir(Agendamento("outra hora", dia.AddHours(12)));
            IniciarApp();
            EsperarSemanaCarregada();

            TocarCelula(11, 3);

            EsperarPagina<AgendamentoPage>();
            var lista = (AgendamentoViewModel)Pagina.BindingContext;
            // The list fills after the page opens, so the count is awaited.
            Esperar(() => lista.lstAgendamento.Count == 2);
            Assert.Equal(new[] { "almoco", "reuniao" }, lista.lstAgendamento.Select(a => a.Titulo).OrderBy(t => t));
            Assert.Single(Pagina.ToolbarItems);
        }

        [Fact]
        public void MoverNoTempo_DeslizarTocarMesEEscolherData()
        {
            AbrirSemana();
            var dia1 = SemanaMostrada.Dia1.Date;
            Repositorio.Inserir(Agendamento("proxima", dia1.AddDays(8).AddHours(10)));

            // Swiping one position ahead shows the next week, whose Monday holds the 10:00
            // appointment. Semana.Data falls in that week, whose Sunday is dia1 plus 7.
            CarrosselDias.Deslizar(CarrosselDias.Position + 1);
            EsperarSemanaCom(dia1.AddDays(7));
            Assert.Equal("proxima", TituloCelula(10, 2));
            Assert.Equal(dia1.AddDays(7), Semana.Data.Date.AddDays(-(int)Semana.Data.DayOfWeek));

            var botoes = Elementos(CarrosselMeses.Content).OfType<Button>().ToList();
            // Pressing a month that isn't highlighted jumps to the first of that month and
            // highlights its button.
            var outro = botoes.First(b => b.BackgroundColor != Color.White);
            ((IButtonController)outro).SendClicked();
            Esperar(() => Semana.Data.Day == 1);
            EsperarSemanaCom(Semana.Data);
            Assert.Equal(outro.Text, Semana.Data.ToString("MMMM").ToUpper());
            Assert.Equal(Color.White, outro.BackgroundColor);

            // The first toolbar item focuses the date picker, and picking a date moves the week to
            // it.
            var seletor = Elementos(Pagina).OfType<DatePicker>().First();
            var focado = false;
            seletor.FocusChangeRequested += (s, e) => focado = e.Focus;
            Pagina.ToolbarItems[0].Command.Execute(null);
            Assert.True(focado);
            var escolhida = DateTime.Today.AddDays(60);
            seletor.Date = escolhida;
            EsperarSemanaCom(escolhida);

            // Picking today's weekday in the last loaded week appends one more week. The count
            // goes from 97 to 98, and the new last week starts seven days later.
            var ultima = Semana.CarouselView.Last();
            var fimDaJanela = ultima.Dia1.AddDays((int)DateTime.Today.DayOfWeek).Date;
            seletor.Date = fimDaJanela;
            EsperarSemanaCom(fimDaJanela);
            Assert.Equal(98, Semana.CarouselView.Count);
            Assert.Equal(ultima.Dia1.AddDays(7).Date, Semana.CarouselView.Last().Dia1.Date);
        }
    }
}
