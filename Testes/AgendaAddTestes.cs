/*
 * Checks how the form for adding and editing appointments maps reminder minutes, repetition and
 * colour between its fields and the stored Agendamento. Each test opens the app first, either
 * through the week screen or on its own, and builds the form with services resolved from IoC and
 * the shared Repositorio. Editing is checked by reading what the form shows for an existing
 * appointment. Saving is checked by polling the repository until the saved record appears.
 */
using Aplicativo.Models;
using Aplicativo.Models.Enums;
using Aplicativo.Repository.Interfaces;
using Aplicativo.Services.Interfaces;
using Aplicativo.ViewModels;
using Base.BaseApp;
using Base.ViewModels.Base.Interfaces;
using System;
using System.Linq;
using Xunit;
using T = Aplicativo.Tradutor.TradutorModel;

namespace Testes
{
    /// <summary>The rules that adding and editing rest on: reminder minutes, colour and repetition.</summary>
    public class AgendaAddTestes : TesteSemana
    {
        public AgendaAddTestes(ServidorStandIn servidor) : base(servidor) { }

        /// <summary>
        /// Builds the form for tomorrow at nine; with no agendamento it is a new appointment,
        /// otherwise that one is edited.
        /// </summary>
        static AgendaAddViewModel Formulario(Agendamento agendamento = null)
            => new AgendaAddViewModel(IoC.Resolve<INavigationService>(), IoC.Resolve<IDialogService>(), IoC.Resolve<IAgendamentoService>(), Repositorio, DateTime.Today.AddDays(1).AddHours(9), agendamento);

        [Fact]
        public void Editar_MostraMinutosRepeticaoECorGuardados()
        {
            AbrirSemana();
            var duasCores = Agendamento("a", DateTime.Today.AddHours(9), RepetirEnum.RepetirA);
            // A stored 45 minutes should read back as the notification title, the number and the
            // minutes-before label.
            duasCores.MinAntesNotificao = 45;
            duasCores.Azul = false;
            // Both Vermelho and AzulEscuro are set, yet the form is expected to show AzulEscuro
            // alone.
            duasCores.Vermelho = true;
            duasCores.AzulEscuro = true;
            var formulario = Formulario(duasCores);
            Assert.Equal($"{T.Current.TituloNotificacao} 45 {T.Current.MinutosAntes}", formulario.itemTempo);
            // RepetirA is expected to select the repetition item whose Id is 5.
            Assert.Equal(5, formulario.itemRepeticoes.Id);
            Assert.True(formulario.AzulEscuro && !formulario.Vermelho && !formulario.Azul);

            var semCor = Agendamento("b", DateTime.Today.AddHours(9));
            semCor.Azul = false;
            // Repetition is stored as the Portuguese label; the form must still find item 4.
            semCor.Repeticoes = Aplicativo.App.TradutorModelPT.RepetirM;
            formulario = Formulario(semCor);
            Assert.Equal($"{T.Current.TituloNotificacao} {T.Current.NaHora}", formulario.itemTempo);
            Assert.Equal(4, formulario.itemRepeticoes.Id);
            // With no colour stored, the form selects Azul and also writes it back to the
            // appointment.
            Assert.True(formulario.Azul && semCor.Azul);
        }

        [Fact]
        public void Salvar_GuardaMinutosDeCadaOpcaoRepeticaoECorEscolhida()
        {
            AbrirSemana();
            // Pairs of itemsTempo index and saved minutes, for example index 12 saves 60.
            var casos = new[] { (0, 0), (1, 5), (3, 15), (12, 60) };
            foreach (var (opcao, minutos) in casos)
            {
                var formulario = Formulario();
                formulario.Agendamento.Titulo = $"opcao {opcao}";
                formulario.itemTempo = formulario.itemsTempo[opcao];
                // Option 3 leaves repetition empty, which must save as "0"; the others pick item
                // 1, which saves "2".
                formulario.itemRepeticoes = opcao == 3 ? null : formulario.itemsRepeticoes[1];
                formulario.SelectedChangeImagem3.Execute(null);
                formulario.SalvarCommand.Execute(null);
                // Saving completes asynchronously, so the test polls the list before reading it.
                Esperar(() => Repositorio.GetList().Any(a => a.Titulo == $"opcao {opcao}"));
                var salvo = Repositorio.GetList().Single(a => a.Titulo == $"opcao {opcao}");
                Assert.Equal(minutos, salvo.MinAntesNotificao);
                Assert.Equal(opcao == 3 ? "0" : "2", salvo.Repeticoes);
                Assert.True(salvo.Amarelo && !salvo.Azul && !salvo.Verde && !salvo.Vermelho && !salvo.AzulEscuro);
            }
        }

        [Fact]
        public void RepeticoesEnum_RotulosNasDuasLinguasENumeros()
        {
            IniciarApp();
            var en = Aplicativo.App.TradutorModelEN;
            var pt = Aplicativo.App.TradutorModelPT;
            // Each case gives the stored text, the enum read from it, and the text left after that
            // read. A label in either language becomes its number. "0", unknown text and null give
            // Vazio and stay as they were.
            var casos = new (string, RepetirEnum, string)[]
            {
                (pt.RepetirD, RepetirEnum.RepetirD, "2"),
                (en.RepetirA, RepetirEnum.RepetirA, "5"),
                (pt.EventoU, RepetirEnum.EventoU, "1"),
                (en.RepetirS, RepetirEnum.RepetirS, "3"),
                ("4", RepetirEnum.RepetirM, "4"),
                ("0", RepetirEnum.Vazio, "0"),
                ("semanal", RepetirEnum.Vazio, "semanal"),
                (null, RepetirEnum.Vazio, null),
            };
            foreach (var (guardado, esperado, reescrito) in casos)
            {
                var agendamento = new Agendamento { Repeticoes = guardado };
                Assert.Equal(esperado, agendamento.RepeticoesEnum);
                Assert.Equal(reescrito, agendamento.Repeticoes);
            }
        }
    }
}
