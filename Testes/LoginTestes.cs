/*
 * Drives the login screens end to end through the helpers inherited from TesteApp. Each test types
 * into the field named by the given text, taps buttons by their label and waits for a page type.
 * It then checks the toast, the alert, the repositories resolved from IoC or the state held by
 * Servidor. Sign-up, login, skipping and password reset are covered. Each test starts from a new
 * address from NovoEmail. Accounts a test needs beforehand are made with CriarConta instead of
 * through the screens.
 */
using Aplicativo.Login.Models;
using Aplicativo.Login.Repository.Interfaces;
using Aplicativo.Login.View;
using Aplicativo.Repository.Interfaces;
using Aplicativo.View;
using Base.BaseApp;
using Base.Interfaces;
using System;
using System.Linq;
using Telefone;
using Xunit;
using T = Aplicativo.Login.Tradutor.TradutorModel;

namespace Testes
{
    public class LoginTestes : TesteApp
    {
        public LoginTestes(ServidorStandIn servidor) : base(servidor) { }

        /// <summary>
        /// Fills both login fields and taps Log in. Callers check the outcome themselves
        /// afterwards, by page, toast or alert.
        /// </summary>
        void Entrar(string email, string senha)
        {
            Digitar("Email", email);
            Digitar("Password", senha);
            Tocar("Log in");
        }

        [Fact]
        public void Cadastro_CriaAContaNoServidorEVoltaAoLogin()
        {
            // A new address each run, so the later lookup of Usuario/<email> sees only the account
            // this test creates.
            var email = NovoEmail();
            IniciarApp();
            Tocar("Create new account");
            EsperarPagina<CadastroPage>();
            Digitar("Name", "Ana");
            Digitar("Email", email);
            Digitar("Password", "segredo1");
            Digitar("Confirm password", "segredo1");
            Tocar("Sign up");

            EsperarPagina<LoginPage>();
            // Once the address is taken, the server answers this path with the text true. The
            // e-mail is escaped with Uri.EscapeDataString because its @ would otherwise go raw
            // into a URL path.
            Assert.Equal("true", Servidor.Get("Usuario/" + Uri.EscapeDataString(email)));
            // Logging in with the new credentials shows the account was stored with that password,
            // not only registered by address.
            Entrar(email, "segredo1");
            EsperarPagina<AgendaSemanaPage>();
        }

        [Fact]
        public void Cadastro_CamposInvalidosDaoToastEEmailExistenteDaAlerta()
        {
            var existente = NovoEmail();
            CriarConta(existente, "segredo1");
            IniciarApp();
            Tocar("Create new account");
            EsperarPagina<CadastroPage>();

            // Sends one sign-up attempt. Name is never filled here, so the first case, with every
            // field empty, fails on the field check.
            void Inscrever(string email, string senha, string confirmacao)
            {
                Digitar("Email", email);
                Digitar("Password", senha);
                Digitar("Confirm password", confirmacao);
                Tocar("Sign up");
            }
            // Each case clears the fault of the one before it: empty, then no @, then a short
            // password, then a mismatched confirmation. That way each toast answers exactly one
            // rule.
            Inscrever("", "", "");
            Assert.Equal(T.Current.VerifiqueOsCampos, Dialogo.UltimoToast);
            Inscrever("sem-arroba", "segredo1", "segredo1");
            Assert.Equal(T.Current.FavorPreencherOEmailCorretamente, Dialogo.UltimoToast);
            // Five characters is one short of the six-character minimum the message names.
            Inscrever(NovoEmail(), "12345", "12345");
            Assert.Equal(T.Current.ASenhaDeveConterNoMinimo06Caracteres, Dialogo.UltimoToast);
            Inscrever(NovoEmail(), "segredo1", "segredo2");
            Assert.Equal(T.Current.AConfirmacaoDeSenhaNaoConfere, Dialogo.UltimoToast);

            // A taken address passes every local check and is refused by the server, which shows
            // an alert instead of a toast. Once the alert is answered, the app stays on the
            // sign-up page.
            Inscrever(existente, "segredo1", "segredo1");
            Assert.Equal(T.Current.UsuarioJaExistente, UltimoAlerta());
            TelefoneStandIn.ResponderAlerta(true);
            Assert.IsType<CadastroPage>(Pagina);
        }

        [Fact]
        public void Entrar_GuardaOUsuarioTrazOsAgendamentosComLembreteEAbreASemana()
        {
            var email = NovoEmail();
            var codigo = CriarConta(email, "segredo1");
            var data = DateTime.Today.AddDays(2).AddHours(10);
            // The appointment goes straight to the server under the user's code: two days from now
            // at 10:00, with a reminder 15 minutes before. It can reach the phone only through the
            // download that follows the login.
            Servidor.Post("Agendamento", $"{{\"CodigoUsuario\":{codigo},\"Titulo\":\"dentista\",\"Data\":\"{data:yyyy-MM-ddTHH:mm:ss}\",\"MinAntesNotificao\":15,\"Repeticoes\":\"1\",\"Situacao\":\"ATIVO\"}}");
            IniciarApp();

            Entrar(email, "segredo1");

            EsperarPagina<AgendaSemanaPage>();
            var usuario = IoC.Resolve<IUsuarioRepository>().FirstOrDefault();
            Assert.Equal(email, usuario.Email);
            Assert.Equal(codigo, usuario.Codigo);
            var agendamento = Assert.Single(IoC.Resolve<IAgendamentoRepository>().GetList());
            Assert.Equal("dentista", agendamento.Titulo);
            // Only the time of day is compared, through Hora, against the 10:00 set above.
            Assert.Equal(new TimeSpan(10, 0, 0), agendamento.Hora);
            // Exactly one reminder is scheduled, at 09:45 on that day, which is the appointment
            // time less MinAntesNotificao.
            var lembrete = Assert.Single(Notificacoes.Agendadas.Values);
            Assert.Equal(data.AddMinutes(-15), lembrete.Data);
            Assert.Equal(TipoNotificacao.Normal, lembrete.Tipo);

            // The next login, with the server out of reach, keeps the appointments on the phone.
            var semana = Pagina;
            Servidor.Parar();
            try
            {
                // Runs the IAction held by the container. The wait then needs a week page other
                // than the one saved in semana, so the old page cannot satisfy it.
                IoC.Resolve<IAction>().Execute();
                Esperar(() => Pagina is AgendaSemanaPage && Pagina != semana);
            }
            finally
            {
                // Restarted in finally so that a failed wait does not leave the server stopped for
                // later tests.
                Servidor.Iniciar();
            }
            // The one appointment from before is still there, so the failed download did not empty
            // the local list.
            Assert.Equal("dentista", Assert.Single(IoC.Resolve<IAgendamentoRepository>().GetList()).Titulo);
        }

        [Fact]
        public void Entrar_CamposVaziosDaoToastESenhaErradaDaAlerta()
        {
            var email = NovoEmail();
            CriarConta(email, "segredo1");
            IniciarApp();

            // An empty password fails the local field check and gives a toast.
            Entrar(email, "");
            Assert.Equal(T.Current.VerifiqueOsCampos, Dialogo.UltimoToast);

            // A wrong password of valid length is refused by the server, which shows an alert.
            Entrar(email, "errada1");
            Assert.Equal(T.Current.UsuarioOuSenhaInvalida, UltimoAlerta());
            TelefoneStandIn.ResponderAlerta(true);
            // Waits for the loading indicator to close before checking that the page stayed and no
            // user was stored locally.
            Esperar(() => !Dialogo.Carregando);
            Assert.IsType<LoginPage>(Pagina);
            Assert.Null(IoC.Resolve<IUsuarioRepository>().FirstOrDefault());
        }

        [Fact]
        public void Pular_GuardaUsuarioLocalComCodigoZeroEAbreASemana()
        {
            IniciarApp();
            Tocar("Jump");

            EsperarPagina<AgendaSemanaPage>();
            // Skipping stores a user with Codigo 0, both in the configuration and as the only row
            // of the user repository.
            Assert.Equal(0, IoC.Resolve<IConfiguracaoBase>().UsuarioModel.Codigo);
            Assert.Equal(0, Assert.Single(IoC.Resolve<IUsuarioRepository>().FindAll()).Codigo);
        }

        [Fact]
        public void RedefinirSenha_EmailCodigoENovaSenha_EntraComANovaSenha()
        {
            var email = NovoEmail();
            CriarConta(email, "antiga1");
            IniciarApp();
            Tocar("forgot password");
            EsperarPagina<RedefinirSenhaPage>();

            // The e-mail is checked locally first. An address without @ gives the same toast as on
            // sign-up.
            Digitar("Email", "sem-arroba");
            Tocar("Redefine password");
            Assert.Equal(T.Current.FavorPreencherOEmailCorretamente, Dialogo.UltimoToast);
            Digitar("Email", email);
            Tocar("Redefine password");
            // The same page changes its fields, so the wait is for the code entry to appear, not
            // for a new page.
            Esperar(() => Controle<Xamarin.Forms.Entry>(e => e.Placeholder == "Enter the verification code") != null);

            // A wrong code gives a toast that is awaited with EsperarToast, unlike the local
            // checks, which read UltimoToast at once.
            Digitar("Enter the verification code", "000000");
            Tocar("Continue");
            EsperarToast(T.Current.CodigoDeVerificacaoInvalido);
            // Servidor.CodigoEnviado gives the code sent to this address, and entering it brings
            // up the password fields.
            Digitar("Enter the verification code", Servidor.CodigoEnviado(email));
            Tocar("Continue");
            Esperar(() => Controle<Xamarin.Forms.Entry>(e => e.Placeholder == "Confirm password") != null);

            Digitar("Password", "nova12");
            Digitar("Confirm password", "outra12");
            Tocar("Redefine password");
            Assert.Equal(T.Current.AConfirmacaoDeSenhaNaoConfere, Dialogo.UltimoToast);
            Digitar("Confirm password", "nova12");
            Tocar("Redefine password");

            EsperarPagina<LoginPage>();
            // The old password must now be refused and the new one accepted.
            Entrar(email, "antiga1");
            Assert.Equal(T.Current.UsuarioOuSenhaInvalida, UltimoAlerta());
            TelefoneStandIn.ResponderAlerta(true);
            Entrar(email, "nova12");
            EsperarPagina<AgendaSemanaPage>();
        }
    }
}
