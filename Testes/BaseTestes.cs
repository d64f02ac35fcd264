/*
 * Tests the Base library pieces one at a time: the document and phone masks, e-mail validation,
 * the value converters, the hideable toolbar item, the event-to-command behavior, and the
 * DialogService calls that reach the phone. Most tests build the control or helper directly. Those
 * that need DependencyService or IoC start the app first with IniciarApp.
 */
using Aplicativo.Converters;
using Aplicativo.Models.Enums;
using Base.Behaviors;
using Base.BaseApp;
using Base.Converters;
using Base.Helpers;
using Base.Interfaces;
using Base.Models.Notificacao;
using Base.Renderer;
using Base.ViewModels.Base.Interfaces;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Telefone;
using Xamarin.Forms;
using Xunit;
using T = Aplicativo.Tradutor.TradutorModel;

namespace Testes
{
    public class BaseTestes : TesteApp
    {
        public BaseTestes(ServidorStandIn servidor) : base(servidor) { }

        /// <summary>
        /// Types one character at a time, as a keyboard would, so the mask reformats after each
        /// change; e.g. "F" with 11 digits ends as 123.456.789-01.
        /// </summary>
        static string DigitarNaMascara(string tipo, string digitos)
        {
            var campo = new DocumentoMascara { DocumentType = tipo, Text = "" };
            foreach (var digito in digitos)
                campo.Text += digito;
            return campo.Text;
        }

        [Fact]
        public void DocumentoMascara_FormataCadaTipoAoDigitarENaoAoApagar()
        {
            Assert.Equal("123.456.789-01", DigitarNaMascara("F", "12345678901"));
            Assert.Equal("12.345.678/0001-90", DigitarNaMascara("J", "12345678000190"));
            Assert.Equal("(11) 98765-4321", DigitarNaMascara("T", "11987654321"));
            // With an empty type the digit count picks the format: 11 digits as a CPF, 14 as a
            // CNPJ.
            Assert.Equal("123.456.789-01", DigitarNaMascara("", "12345678901"));
            Assert.Equal("12.345.678/0001-90", DigitarNaMascara("", "12345678000190"));

            var campo = new DocumentoMascara { DocumentType = "F", Text = "" };
            // From "" to "1234" the text grows and is masked to "123.4"; from "123.4" back to
            // "1234" it shrinks from 5 to 4 characters, so it is taken as erasing and kept as set;
            // null stays null.
            campo.Text = "1234";
            Assert.Equal("123.4", campo.Text);
            campo.Text = "1234";
            Assert.Equal("1234", campo.Text);
            campo.Text = null;
            Assert.Null(campo.Text);
        }

        [Fact]
        public void Mascaras_EntradaInteiraEParcial_EEmailsInvalidos()
        {
            var mascara = new MascaraCampoHelper();
            Assert.Equal("", mascara.FormatCPF(""));
            // Partial input is masked as far as it goes, and digits past a full CPF are dropped.
            Assert.Equal("123.45", mascara.FormatCPF("12345"));
            Assert.Equal("123.456.789-01", mascara.FormatCPF("123.456.789-0123"));
            Assert.Equal("12.345.6", mascara.FormatCNPJ("123456"));
            Assert.Equal("(11) 9", mascara.FormatarCelular("119"));
            // Twelve digits, more than a CPF's 11, come out as a partial CNPJ.
            Assert.Equal("12.345.678/9012", mascara.FormatarCPFCNPJ("123456789012"));
            Assert.Equal("Dentista", mascara.GetTituloPrimeiraLetraMaiusculo("dentista"));
            Assert.Equal("", mascara.GetTituloPrimeiraLetraMaiusculo(""));

            var validar = new ValidarCampoHelper();
            Assert.True(validar.EmailValido("ana.silva@exemplo.com.br"));
            // Each invalid address is also the assertion message, so a failure names it.
            foreach (var invalido in new[] { null, "", "ana", "ana@", "@exemplo.com", "ana@exemplo", "ana silva@exemplo.com", "ana@@exemplo.com", "ana@exemplo." })
                Assert.False(validar.EmailValido(invalido), invalido);
        }

        [Fact]
        public void Conversores_NegarDataEmMaiusculasRepeticaoEItemTocado()
        {
            IniciarApp();
            var negar = new NegateBooleanConverter();
            Assert.Equal(false, negar.Convert(true, typeof(bool), null, CultureInfo.InvariantCulture));
            Assert.Equal(true, negar.ConvertBack(false, typeof(bool), null, CultureInfo.InvariantCulture));

            var data = new DateFormateCaseUpperConverter();
            // The parameter is the format string and the given culture names the month, and the
            // result is upper-cased.
            Assert.Equal("MARCH 2024", data.Convert(new DateTime(2024, 3, 5), typeof(string), "MMMM yyyy", new CultureInfo("en-US")));
            Assert.Throws<NotSupportedException>(() => data.ConvertBack("MARCH", typeof(DateTime), null, CultureInfo.InvariantCulture));

            var repetir = new RepetirConverter();
            var rotulos = new Dictionary<RepetirEnum, string>
            {
                [RepetirEnum.Vazio] = "",
                [RepetirEnum.EventoU] = T.Current.EventoU,
                [RepetirEnum.RepetirD] = T.Current.RepetirD,
                [RepetirEnum.RepetirS] = T.Current.RepetirS,
                [RepetirEnum.RepetirM] = T.Current.RepetirM,
                [RepetirEnum.RepetirA] = T.Current.RepetirA,
            };
            // Each RepetirEnum value maps to its translated label, and Vazio maps to the empty
            // string.
            foreach (var rotulo in rotulos)
                Assert.Equal(rotulo.Value, repetir.Convert(rotulo.Key, typeof(string), null, CultureInfo.InvariantCulture));
            Assert.Throws<NotSupportedException>(() => repetir.ConvertBack("", typeof(RepetirEnum), null, CultureInfo.InvariantCulture));

            var tocado = new ItemTappedEventArgsConverter();
            Assert.Equal("item", tocado.Convert(new ItemTappedEventArgs(null, "item", 0), typeof(object), null, CultureInfo.InvariantCulture));
            // Anything but ItemTappedEventArgs throws ArgumentException.
            Assert.Throws<ArgumentException>(() => tocado.Convert(EventArgs.Empty, typeof(object), null, CultureInfo.InvariantCulture));
            Assert.Throws<NotSupportedException>(() => tocado.ConvertBack("item", typeof(object), null, CultureInfo.InvariantCulture));
        }

        [Fact]
        public void HideableToolbarItem_SomeEVoltaABarraDaPagina()
        {
            var item = new HideableToolbarItem { Text = "+" };
            var pagina = new ContentPage();
            pagina.ToolbarItems.Add(item);

            // Hiding removes the item from its page's toolbar and showing puts it back; each
            // change is awaited with Esperar.
            item.IsVisible = false;
            Esperar(() => pagina.ToolbarItems.Count == 0);
            item.IsVisible = true;
            Esperar(() => pagina.ToolbarItems.Count == 1);
        }

        class Contexto
        {
            public List<string> Recebidos { get; } = new List<string>();
            public Command Comando { get; }
            /// <summary>
            /// Each context records its own name when its command runs.
            /// </summary>
            public Contexto(string nome) => Comando = new Command(() => Recebidos.Add(nome));
        }

        [Fact]
        public void EventToCommandBehavior_EventoRodaOComandoDoContextoDoElemento()
        {
            var comportamento = new EventToCommandBehavior { EventName = "TextChanged" };
            // Bound by path, so the command follows whatever BindingContext the element has at the
            // time.
            comportamento.SetBinding(EventToCommandBehavior.CommandProperty, "Comando");
            var campo = new Entry();
            campo.Behaviors.Add(comportamento);
            var primeiro = new Contexto("primeiro");
            var segundo = new Contexto("segundo");

            campo.BindingContext = primeiro;
            campo.Text = "a";
            // After the context changes, the next event runs only the new context's command.
            campo.BindingContext = segundo;
            campo.Text = "ab";

            Assert.Equal(new[] { "primeiro" }, primeiro.Recebidos);
            Assert.Equal(new[] { "segundo" }, segundo.Recebidos);
            // Once removed, the behavior no longer reacts to the event.
            campo.Behaviors.Remove(comportamento);
            campo.Text = "abc";
            Assert.Single(segundo.Recebidos);
        }

        [Fact]
        public void DialogService_ChegaAoTelefone()
        {
            IniciarApp();
            var dialogos = IoC.Resolve<IDialogService>();

            Assert.True(dialogos.Gravar("nota.txt", "ola"));
            // Files land in the phone's data folder, so Ler and Deletar work on the same file; Ler
            // answers null once it is gone.
            Assert.Equal("ola", File.ReadAllText(Path.Combine(TelefoneStandIn.PastaDados, "nota.txt")));
            Assert.Equal("ola", dialogos.Ler("nota.txt"));
            Assert.True(dialogos.Deletar("nota.txt"));
            Assert.False(File.Exists(Path.Combine(TelefoneStandIn.PastaDados, "nota.txt")));
            Assert.Null(dialogos.Ler("nota.txt"));

            dialogos.MostrarToast("oi");
            Assert.Equal("oi", Dialogo.UltimoToast);
            dialogos.MostrarLoading();
            Assert.True(Dialogo.Carregando);
            dialogos.RemoverLoading();
            Assert.False(Dialogo.Carregando);
            dialogos.Vibrar(200);
            dialogos.CopyText("copiado");
            dialogos.Share("compartilhado");
            // Vibracoes records durations in call order, so index 0 is this call's 200.
            Assert.Equal((200, "copiado", "compartilhado"), (Dialogo.Vibracoes[0], Dialogo.TextoCopiado, Dialogo.TextoCompartilhado));
            dialogos.ManterTelaAtiva(true);
            dialogos.ChangeOrientation(false);
            dialogos.RemoverStatusBar(true);
            dialogos.HideKeyboard();
            // ChangeOrientation(false) is read back as not portrait.
            Assert.True(Dialogo.TelaAtiva && Dialogo.StatusBar == true && Dialogo.TecladoEscondido);
            Assert.False(dialogos.PortraitOrientation());

            string digitado = null;
            // The callback runs only when the input is confirmed, and gets the confirmed text.
            dialogos.MostrarInput("Nome", "Ana", texto => digitado = texto);
            Assert.Equal(("Nome", "Ana"), (Dialogo.InputTitulo, Dialogo.InputTexto));
            Dialogo.InputOK("Ana Maria");
            Assert.Equal("Ana Maria", digitado);

            var lembretes = new List<NotificacaoModel>();
            for (int id = 1; id <= 3; id++)
            {
                lembretes.Add(new NotificacaoModel { Id = id, Titulo = "t", Texto = "x", Data = DateTime.Today, Tipo = TipoNotificacao.Normal });
                dialogos.EnviarNotificacao(lembretes[id - 1]);
            }
            // Notifications are kept by Id: cancelling 1 leaves 2 and 3, and cancelling the whole
            // list empties them.
            dialogos.CancelarNotificacao(1);
            Assert.Equal(new[] { 2, 3 }, Notificacoes.Agendadas.Keys);
            dialogos.CancelarTodasNotificacao(lembretes);
            Assert.Empty(Notificacoes.Agendadas);
        }
    }
}
