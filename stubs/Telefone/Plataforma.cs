// Stand-in for the phone's Xamarin.Forms platform: Device.PlatformServices, system resources,
// the renderer's part in showing pages (appearing, alerts) and the app's data folder.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Telefone
{
    public static class TelefoneStandIn
    {
        /// <summary>The app's data folder: AGENDA_DADOS, else a folder in the temp folder.</summary>
        public static string PastaDados
        {
            get
            {
                var pasta = Environment.GetEnvironmentVariable("AGENDA_DADOS") ?? Path.Combine(Path.GetTempPath(), "agenda-dados");
                Directory.CreateDirectory(pasta);
                return pasta;
            }
        }

        internal static readonly ConcurrentQueue<Action> FilaPrincipal = new ConcurrentQueue<Action>();

        /// <summary>
        /// The main thread's loop: the thread that drives the app runs, when it waits, what was
        /// queued for it with Device.BeginInvokeOnMainThread.
        /// </summary>
        public static void ProcessarFila()
        {
            IdThreadPrincipal = Environment.CurrentManagedThreadId;
            for (var pendentes = FilaPrincipal.Count; pendentes > 0 && FilaPrincipal.TryDequeue(out var acao); pendentes--)
                acao();
        }

        /// <summary>
        /// Makes the calling thread the main thread: what awaits there goes on there, through the
        /// queue, as on the phone's UI thread.
        /// </summary>
        public static void ThreadPrincipal()
        {
            IdThreadPrincipal = Environment.CurrentManagedThreadId;
            SynchronizationContext.SetSynchronizationContext(new ContextoPrincipal());
        }

        internal static int IdThreadPrincipal;

        class ContextoPrincipal : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => FilaPrincipal.Enqueue(() => d(state));
            public override SynchronizationContext CreateCopy() => this;
        }

        /// <summary>Alerts shown and not yet answered, oldest first.</summary>
        public static List<AlertArguments> Alertas { get; } = new List<AlertArguments>();
        public static List<Uri> EnderecosAbertos { get; } = new List<Uri>();
        static readonly object assinante = new object();

        public static void Iniciar()
        {
            ThreadPrincipal();
            FilaPrincipal.Clear();
            Device.PlatformServices = new PlataformaStandIn();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, RecursosStandIn>();
            DependencyService.Register<Base.Interfaces.IConfiguracaoDB, ConfiguracaoDBStandIn>();
            DependencyService.Register<Base.Interfaces.IDialog, DialogStandIn>();
            DependencyService.Register<Base.Interfaces.INotificacao, NotificacaoStandIn>();
            DependencyService.Register<Base.Interfaces.IFileHelper, FileHelperStandIn>();
            DependencyService.Register<Base.Interfaces.IAdInterstitial, AdInterstitialStandIn>();
            lock (Alertas)
                Alertas.Clear();
            EnderecosAbertos.Clear();
            MessagingCenter.Unsubscribe<Page, AlertArguments>(assinante, "Xamarin.SendAlert");
            MessagingCenter.Subscribe<Page, AlertArguments>(assinante, "Xamarin.SendAlert", (pagina, alerta) =>
            {
                Console.WriteLine($"[alerta] {alerta.Title}: {alerta.Message} [{alerta.Accept}] [{alerta.Cancel}]");
                lock (Alertas)
                    Alertas.Add(alerta);
            });
        }

        /// <summary>Answers the oldest alert as a tap on its accept (true) or cancel (false) button.</summary>
        public static void ResponderAlerta(bool aceitar)
        {
            AlertArguments alerta;
            lock (Alertas)
            {
                alerta = Alertas[0];
                Alertas.RemoveAt(0);
            }
            alerta.SetResult(aceitar);
        }

        /// <summary>
        /// What the platform's LoadApplication does: shows the app's main page, and each page that
        /// replaces it or is pushed or popped on it.
        /// </summary>
        public static void CarregarAplicacao(Application app)
        {
            app.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage))
                    Mostrar(app.MainPage);
            };
            Mostrar(app.MainPage);
        }

        static void Mostrar(Page pagina)
        {
            if (pagina == null)
                return;
            typeof(VisualElement).GetProperty("IsPlatformEnabled", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .SetValue(pagina, true);
            if (pagina is NavigationPage navegacao)
            {
                navegacao.Pushed += (s, e) =>
                {
                    var pilha = navegacao.Navigation.NavigationStack;
                    if (pilha.Count > 1)
                        pilha[pilha.Count - 2].SendDisappearing();
                    navegacao.CurrentPage.SendAppearing();
                };
                navegacao.Popped += (s, e) => { e.Page.SendDisappearing(); navegacao.CurrentPage.SendAppearing(); };
                navegacao.PoppedToRoot += (s, e) => navegacao.CurrentPage.SendAppearing();
            }
            pagina.SendAppearing();
        }

        /// <summary>The page now shown: the main page, or the top of its navigation stack.</summary>
        public static Page PaginaAtual
        {
            get
            {
                var pagina = Application.Current?.MainPage;
                return pagina is NavigationPage navegacao ? navegacao.CurrentPage : pagina;
            }
        }

        /// <summary>Prints a page as a user sees it: title, labels, entries, buttons and toolbar items.</summary>
        public static string DescreverTela(Page pagina)
        {
            var texto = new StringBuilder();
            texto.AppendLine($"== {pagina.GetType().Name}: {pagina.Title}");
            Descrever(pagina, texto);
            foreach (var item in pagina.ToolbarItems)
                texto.AppendLine($"[menu] {item.Text ?? "(icone)"}");
            return texto.ToString();
        }

        static void Descrever(Element elemento, StringBuilder texto)
        {
            if (elemento is VisualElement visual && !visual.IsVisible)
                return;
            switch (elemento)
            {
                case Label label when !string.IsNullOrEmpty(label.Text):
                    texto.AppendLine($"[texto] {label.Text}");
                    break;
                case Entry entry:
                    texto.AppendLine($"[campo] {entry.Placeholder}: {entry.Text}");
                    break;
                case Button botao:
                    texto.AppendLine($"[botao] {botao.Text}");
                    break;
            }
            foreach (var filho in ((IElementController)elemento).LogicalChildren)
                Descrever(filho, texto);
            if (elemento is ContentView conteudo && conteudo.Content != null && !((IElementController)elemento).LogicalChildren.Contains(conteudo.Content))
                Descrever(conteudo.Content, texto);
        }
    }

    class PlataformaStandIn : IPlatformServices
    {
        /// <summary>Off the main thread, Xamarin.Forms queues binding updates for it, as on the phone.</summary>
        public bool IsInvokeRequired => Environment.CurrentManagedThreadId != TelefoneStandIn.IdThreadPrincipal;
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public string RuntimePlatform => Device.Android;

        /// <summary>As on the phone, the action is queued for the main thread, to run after its current work.</summary>
        public void BeginInvokeOnMainThread(Action action) => TelefoneStandIn.FilaPrincipal.Enqueue(action);

        public Ticker CreateTicker() => new TickerStandIn();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
            => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: case NamedSize.Caption: return 12;
                case NamedSize.Medium: return 16;
                case NamedSize.Large: return 20;
                case NamedSize.Title: case NamedSize.Header: return 24;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
            => new HttpClient().GetStreamAsync(uri, cancellationToken);

        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

        public void OpenUriAction(Uri uri)
        {
            Console.WriteLine($"[abrir] {uri}");
            TelefoneStandIn.EnderecosAbertos.Add(uri);
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => { if (!callback()) timer.Dispose(); }, null, interval, interval);
        }

        public void QuitApplication() => Console.WriteLine("[sair]");

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
            => new SizeRequest(new Size(0, 0));
    }

    class TickerStandIn : Ticker
    {
        protected override void EnableTimer() { }
        protected override void DisableTimer() { }
    }

    class RecursosStandIn : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}
