/*
 * Sets up the shared test environment. A module initializer fixes the culture to en-US. An xUnit
 * collection fixture launches the server DLL named in the assembly metadata on a free loopback
 * port and exports its URL in AGENDA_API_URL. TesteApp gives every test a new data folder in
 * AGENDA_DADOS before the phone starts. Tests then start the app with IniciarApp and drive the
 * shown page's controls, always waiting through Esperar, which runs TelefoneStandIn's main-thread
 * queue on every poll so work posted to that thread can progress while the test thread blocks.
 * TesteSemana adds lookups into the week screen's carousels, hour rows and cells.
 */
using Aplicativo;
using Base.Interfaces;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Telefone;
using Xamarin.Forms;
using Xunit;
using Aplicativo.Models.Enums;

namespace Testes
{
    static class Cultura
    {
        /// <summary>
        /// Runs when the test assembly loads, before any test, so dates, numbers and month names in
        /// assertions format the same on every machine; the Default* properties cover threads
        /// started later, the Current* ones the loading thread.
        /// </summary>
        [ModuleInitializer]
        internal static void Fixar()
        {
            var cultura = new CultureInfo("en-US");
            CultureInfo.DefaultThreadCurrentCulture = cultura;
            CultureInfo.DefaultThreadCurrentUICulture = cultura;
            CultureInfo.CurrentCulture = cultura;
            CultureInfo.CurrentUICulture = cultura;
        }
    }

    /// <summary>
    /// Every class marked [Collection("App")] shares one ServidorStandIn, built before the first
    /// test and disposed after the last; xUnit also runs a collection's tests one at a time, which
    /// the process-wide environment variables set below rely on.
    /// </summary>
    [CollectionDefinition("App")]
    public class ColecaoApp : ICollectionFixture<ServidorStandIn> { }

    /// <summary>Starts the server stand-in for the run and points the app at it.</summary>
    public class ServidorStandIn : IDisposable
    {
        /// <summary>
        /// _processo is replaced on each Iniciar; _saida keeps the output lines of every run and is
        /// guarded by its own lock, because the output callback adds to it from another thread.
        /// </summary>
        Process _processo;
        readonly List<string> _saida = new List<string>();
        readonly string _dll;
        readonly int _porta;
        public string Url { get; }

        public ServidorStandIn()
        {
            // The DLL path comes from the assembly's AssemblyMetadata attribute with key
            // "Servidor"; First throws InvalidOperationException if there is none.
            _dll = typeof(ServidorStandIn).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().First(a => a.Key == "Servidor").Value;
            // Binding to port 0 lets the system pick a free loopback port; the listener is stopped
            // at once so the server can bind that same port, which is kept for later restarts.
            var ouvinte = new TcpListener(IPAddress.Loopback, 0);
            ouvinte.Start();
            _porta = ((IPEndPoint)ouvinte.LocalEndpoint).Port;
            ouvinte.Stop();
            Url = $"http://127.0.0.1:{_porta}/api";
            Iniciar();
            // Set only after the server is ready, so any app a test starts reads this URL.
            Environment.SetEnvironmentVariable("AGENDA_API_URL", Url);
        }

        /// <summary>Starts the server (again, after Parar: on the same port, with no data).</summary>
        public void Iniciar()
        {
            // Counts the ready lines already seen, so after a restart the wait needs a new ready
            // line rather than the one left from the earlier run.
            var prontos = Saida.Count(l => l.StartsWith("[servidor] pronto"));
            var inicio = new ProcessStartInfo("dotnet", $"\"{_dll}\" --urls http://127.0.0.1:{_porta}") { RedirectStandardOutput = true, UseShellExecute = false };
            _processo = Process.Start(inicio);
            // e.Data is null when the output stream ends, so only real lines are stored.
            _processo.OutputDataReceived += (s, e) => { if (e.Data != null) lock (_saida) _saida.Add(e.Data); };
            _processo.BeginOutputReadLine();
            // Waits up to 30 seconds for the new ready line; Esperar throws TimeoutException
            // otherwise.
            TesteApp.Esperar(() => Saida.Count(l => l.StartsWith("[servidor] pronto")) > prontos, 30000);
        }

        /// <summary>The server goes down, as when the phone is offline.</summary>
        public void Parar()
        {
            // Kill(true) ends the whole process tree, and WaitForExit returns only once the
            // process has exited, before a later Iniciar reuses the port.
            _processo.Kill(true);
            _processo.WaitForExit();
        }

        /// <summary>
        /// Returns a copy made under the lock, so callers can enumerate it while new output keeps
        /// arriving.
        /// </summary>
        public List<string> Saida { get { lock (_saida) return _saida.ToList(); } }

        /// <summary>The verification code last "e-mailed" to this address.</summary>
        public string CodigoEnviado(string email)
        {
            // Takes the last matching line, so the newest code wins; Last throws if nothing was
            // sent to that address. The regex keeps the trailing digits, e.g. a line ending ",
            // 123456" gives "123456".
            var linha = Saida.Last(l => l.StartsWith($"[e-mail] para {email},"));
            return Regex.Match(linha, @"(\d+)$").Groups[1].Value;
        }

        public string Post(string rota, string json)
        {
            using var cliente = new HttpClient();
            // Blocks on Result and answers the body text whatever the status code; PostAsync does
            // not throw on an error status.
            return cliente.PostAsync($"{Url}/{rota}", new StringContent(json, Encoding.UTF8, "application/json")).Result.Content.ReadAsStringAsync().Result;
        }

        public string Get(string rota)
        {
            using var cliente = new HttpClient();
            // GetStringAsync throws HttpRequestException on a non-success status, which surfaces
            // through Result as an AggregateException.
            return cliente.GetStringAsync($"{Url}/{rota}").Result;
        }

        public void Dispose() => Parar();
    }

    /// <summary>
    /// Each test runs the app on the phone stand-in, in a data folder of its own, and acts on the
    /// shown page's controls.
    /// </summary>
    [Collection("App")]
    public abstract class TesteApp
    {
        protected readonly ServidorStandIn Servidor;
        /// <summary>
        /// Static and raised with Interlocked, so no two e-mails from NovoEmail share a counter
        /// value.
        /// </summary>
        static int _contador;

        protected TesteApp(ServidorStandIn servidor)
        {
            Servidor = servidor;
            // A new folder per test under the temp path; the app reads it from AGENDA_DADOS, so
            // nothing one test stores is seen by the next.
            var pasta = Path.Combine(Path.GetTempPath(), "agenda-testes", Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("AGENDA_DADOS", pasta);
            // The phone starts after the variable is set, and the store is reset to sell no
            // products before every test; LojaVende in AnuncioTestes replaces this list.
            TelefoneStandIn.Iniciar();
            Plugin.InAppBilling.LojaStandIn.ConfigurarParaTeste(new Plugin.InAppBilling.Abstractions.InAppBillingProduct[0], false);
        }

        protected static App IniciarApp()
        {
            // Makes the calling thread the phone's main thread before App is built, then loads the
            // app.
            TelefoneStandIn.ThreadPrincipal();
            var app = new App();
            TelefoneStandIn.CarregarAplicacao(app);
            return app;
        }

        protected static Page Pagina => TelefoneStandIn.PaginaAtual;
        /// <summary>
        /// The casts throw InvalidCastException if the registered services are of other types.
        /// </summary>
        protected static DialogStandIn Dialogo => (DialogStandIn)DependencyService.Get<IDialog>();
        protected static NotificacaoStandIn Notificacoes => (NotificacaoStandIn)DependencyService.Get<INotificacao>();

        protected static string NovoEmail() => $"u{Interlocked.Increment(ref _contador)}.{Guid.NewGuid():N}@teste.com";

        /// <summary>
        /// Polls every 20 ms until the condition holds or the deadline passes, then throws
        /// TimeoutException; the default limit is 15 seconds.
        /// </summary>
        public static void Esperar(Func<bool> condicao, int milissegundos = 15000)
        {
            var limite = DateTime.UtcNow.AddMilliseconds(milissegundos);
            while (!Condicao(condicao))
            {
                if (DateTime.UtcNow > limite)
                    throw new TimeoutException("condition not reached");
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Runs queued main-thread work before each check, and treats an exception in the check as
        /// not yet true, so conditions may touch pages or items that do not exist yet.
        /// </summary>
        static bool Condicao(Func<bool> condicao)
        {
            TelefoneStandIn.ProcessarFila();
            try { return condicao(); }
            catch (Exception) { return false; }
        }

        /// <summary>Waits for a task as the main thread does: running its queue meanwhile.</summary>
        protected static void Aguardar(System.Threading.Tasks.Task tarefa)
        {
            // Waiting through Esperar keeps running the main-thread queue, so continuations posted
            // there can finish the task; GetResult then rethrows the task's own exception, if any.
            Esperar(() => tarefa.IsCompleted);
            tarefa.GetAwaiter().GetResult();
        }

        protected static void EsperarPagina<T>() where T : Page => Esperar(() => Pagina is T);

        /// <summary>
        /// Alertas is shared with the phone's threads, so it is read under its lock.
        /// </summary>
        protected static void EsperarAlerta() => Esperar(() => { lock (TelefoneStandIn.Alertas) return TelefoneStandIn.Alertas.Count > 0; });

        protected static string UltimoAlerta()
        {
            // Answers the first alert in the list, not the newest.
            EsperarAlerta();
            lock (TelefoneStandIn.Alertas)
                return TelefoneStandIn.Alertas[0].Message;
        }

        protected static void EsperarToast(string texto) => Esperar(() => Dialogo.Toasts.Contains(texto));

        /// <summary>Every element under the root, the content of content views included.</summary>
        protected static IEnumerable<Element> Elementos(Element raiz)
        {
            // Depth first, each element before its children.
            yield return raiz;
            var filhos = ((IElementController)raiz).LogicalChildren.ToList();
            // A ContentView's Content is added only when it is not already among the logical
            // children, so it is never visited twice.
            if (raiz is ContentView conteudo && conteudo.Content != null && !filhos.Contains(conteudo.Content))
                filhos.Add(conteudo.Content);
            foreach (var filho in filhos)
                foreach (var elemento in Elementos(filho))
                    yield return elemento;
        }

        /// <summary>
        /// Searches the shown page when raiz is null and returns the first visible match in tree
        /// order; First throws when none is found, which Esperar counts as not yet.
        /// </summary>
        protected static T Controle<T>(Func<T, bool> filtro = null, Element raiz = null) where T : Element
            => Elementos(raiz ?? Pagina).OfType<T>().First(c => Visivel(c) && (filtro == null || filtro(c)));

        static bool Visivel(Element elemento)
        {
            // Walks up through the parents: one hidden ancestor hides the element.
            for (; elemento != null; elemento = elemento.Parent)
                if (elemento is VisualElement visual && !visual.IsVisible)
                    return false;
            return true;
        }

        protected static void Digitar(string placeholder, string texto)
            => Controle<Entry>(e => e.Placeholder == placeholder).Text = texto;

        /// <summary>
        /// Raises Clicked as a tap would, so the button's handlers and command run on the test
        /// thread.
        /// </summary>
        protected static void Tocar(string texto)
            => ((IButtonController)Controle<Button>(b => b.Text == texto)).SendClicked();

        /// <summary>
        /// Matches toolbar items of the shown page by text and executes their Command directly with
        /// a null parameter.
        /// </summary>
        protected static void TocarMenu(string texto)
            => Pagina.ToolbarItems.First(t => t.Text == texto).Command.Execute(null);

        /// <summary>An account made on the server, as another phone would; answers its Codigo.</summary>
        protected int CriarConta(string email, string senha)
            => int.Parse(Servidor.Post("Usuario", $"{{\"Email\":\"{email}\",\"Senha\":\"{senha}\",\"Nome\":\"Teste\"}}"));

        /// <summary>Logs in through the Login page with a new account; the week screen opens.</summary>
        protected string EntrarComNovaConta(string senha = "segredo1")
        {
            // The account exists on the server before the app starts, so the login page can log
            // into it.
            var email = NovoEmail();
            CriarConta(email, senha);
            IniciarApp();
            EsperarPagina<Aplicativo.Login.View.LoginPage>();
            Digitar("Email", email);
            Digitar("Password", senha);
            Tocar("Log in");
            EsperarPagina<Aplicativo.View.AgendaSemanaPage>();
            return email;
        }
    }
}

namespace Testes
{
    using Aplicativo.Models;
    using Aplicativo.ViewModels;
    using CarouselView.FormsPlugin.Abstractions;

    /// <summary>Tests on the week screen: its carousels, the shown week and its hour × day cells.</summary>
    public abstract class TesteSemana : TesteApp
    {
        protected TesteSemana(ServidorStandIn servidor) : base(servidor) { }

        /// <summary>
        /// The week page's view model, cast from the shown page's BindingContext.
        /// </summary>
        private protected static AgendaSemanaViewModel Semana => (AgendaSemanaViewModel)Pagina.BindingContext;
        /// <summary>
        /// The months carousel is the first CarouselViewControl in tree order and the days carousel
        /// the second.
        /// </summary>
        protected static CarouselViewControl CarrosselMeses => Elementos(Pagina).OfType<CarouselViewControl>().ElementAt(0);
        protected static CarouselViewControl CarrosselDias => Elementos(Pagina).OfType<CarouselViewControl>().ElementAt(1);
        /// <summary>
        /// The Carousel item the days carousel currently shows, which holds one week.
        /// </summary>
        private protected static Carousel SemanaMostrada => (Carousel)CarrosselDias.ItemAtual;
        /// <summary>The app's local store of appointments.</summary>
        protected static Aplicativo.Repository.Interfaces.IAgendamentoRepository Repositorio => Base.BaseApp.IoC.Resolve<Aplicativo.Repository.Interfaces.IAgendamentoRepository>();
        /// <summary>
        /// The hour list inside the content the days carousel shows.
        /// </summary>
        protected static ListView Lista => Elementos(CarrosselDias.Content).OfType<ListView>().First();

        /// <summary>Skips the login (a local user) and waits for the week screen to load.</summary>
        protected static void AbrirSemana()
        {
            IniciarApp();
            Tocar("Jump");
            EsperarSemanaCarregada();
        }

        protected static void EsperarSemanaCarregada()
        {
            EsperarPagina<Aplicativo.View.AgendaSemanaPage>();
            // Loaded means at least 97 carousel items, the shown week updated and showing its ad
            // header, and the list bound to that week's lstAgenda, so later reads of rows and
            // cells see the current week's data.
            Esperar(() => Semana.CarouselView.Count >= 97 && SemanaMostrada.Atualizado && SemanaMostrada.IsVisibleAnuncioHeader && Lista.ItemsSource == SemanaMostrada.lstAgenda);
        }

        /// <summary>Waits for a move in time to end: the shown week holds the day, is loaded, and shows its ads.</summary>
        protected static void EsperarSemanaCom(DateTime dia)
            => Esperar(() => SemanaMostrada.Dia1.Date <= dia.Date && dia.Date <= SemanaMostrada.Dia7.Date && SemanaMostrada.Atualizado && SemanaMostrada.IsVisibleAnuncioHeader && Lista.ItemsSource == SemanaMostrada.lstAgenda);

        /// <summary>The shown week's row for the hour, as the list's renderer makes it.</summary>
        protected static Grid Linha(int hora) => (Grid)((ViewCell)((ITemplatedItemsView<Cell>)Lista).TemplatedItems[hora]).View;

        /// <summary>The cell of the hour and the day column (1 Sunday to 7 Saturday).</summary>
        protected static BoxView Celula(int hora, int coluna) => Linha(hora).Children.OfType<BoxView>().ElementAt(coluna - 1);

        /// <summary>
        /// Unlike Celula, the Label index is coluna itself, so day column 1 reads the row's second
        /// Label and the first Label is skipped.
        /// </summary>
        protected static string TituloCelula(int hora, int coluna) => Linha(hora).Children.OfType<Label>().ElementAt(coluna).Text;

        protected static void TocarCelula(int hora, int coluna)
        {
            // The tap is sent through the cell's first gesture recognizer, as a finger would.
            var celula = Celula(hora, coluna);
            ((TapGestureRecognizer)celula.GestureRecognizers[0]).SendTapped(celula);
        }

        /// <summary>
        /// Builds an active appointment on the date, with Hora taken from its time of day and the
        /// repetition stored as the enum's number in a string; one-off by default.
        /// </summary>
        private protected static Agendamento Agendamento(string titulo, DateTime data, RepetirEnum repetir = RepetirEnum.EventoU)
            => new Agendamento { Titulo = titulo, Data = data, Hora = data.TimeOfDay, Repeticoes = ((int)repetir).ToString(), Situacao = "ATIVO", Azul = true };
    }
}
