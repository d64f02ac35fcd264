// Stand-ins for the phone project's DependencyService implementations: database path, dialogs,
// local notifications, files and the interstitial ad.
using Base.Interfaces;
using Base.Models;
using Base.Models.Notificacao;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Telefone
{
    public class ConfiguracaoDBStandIn : IConfiguracaoDB
    {
        public string BuscarLocalArquivo(string nomeBanco) => Path.Combine(TelefoneStandIn.PastaDados, nomeBanco);
    }

    public class DialogStandIn : IDialog
    {
        public List<string> Toasts { get; } = new List<string>();
        public string UltimoToast => Toasts.Count > 0 ? Toasts[Toasts.Count - 1] : null;
        public bool Carregando { get; private set; }
        public bool CarregandoTexto { get; private set; }
        public bool DialogAberto { get; private set; }
        public string ListaTitulo { get; private set; }
        public List<ItemLista> ListaItens { get; private set; }
        public EventHandler<int> ListaClique { get; private set; }
        public string InputTitulo { get; private set; }
        public string InputTexto { get; private set; }
        public Action<string> InputOK { get; private set; }
        public List<int> Vibracoes { get; } = new List<int>();
        public string TextoCopiado { get; private set; }
        public string TextoCompartilhado { get; private set; }
        public bool TelaAtiva { get; private set; }
        public bool Retrato { get; private set; } = true;
        public bool? StatusBar { get; private set; }
        public bool TecladoEscondido { get; private set; }

        public Task MostrarToast(string toastString)
        {
            Console.WriteLine($"[toast] {toastString}");
            Toasts.Add(toastString);
            return Task.CompletedTask;
        }

        public Task MostrarLoading() { Carregando = true; return Task.CompletedTask; }
        public Task RemoverLoading() { Carregando = false; return Task.CompletedTask; }
        public Task MostrarLoadingText() { CarregandoTexto = true; return Task.CompletedTask; }
        public Task RemoverLoadingText() { CarregandoTexto = false; return Task.CompletedTask; }

        public Task MostrarDialog()
        {
            Console.WriteLine($"[dialogo] {ListaTitulo}");
            DialogAberto = true;
            return Task.CompletedTask;
        }

        public Task RemoverDialog() { DialogAberto = false; return Task.CompletedTask; }

        public Task MostrarInput(string titulo, string textoInput, Action<string> eventoOK)
        {
            Console.WriteLine($"[entrada] {titulo}: {textoInput}");
            InputTitulo = titulo;
            InputTexto = textoInput;
            InputOK = eventoOK;
            return Task.CompletedTask;
        }

        public Task Vibrar(int miliseconds) { Vibracoes.Add(miliseconds); return Task.CompletedTask; }
        public Task CopyText(string texto) { TextoCopiado = texto; return Task.CompletedTask; }
        public Task Share(string texto) { TextoCompartilhado = texto; return Task.CompletedTask; }

        public Task InitLista(string titulo, List<ItemLista> iten, EventHandler<int> ItemClick)
        {
            foreach (var item in iten)
                Console.WriteLine($"[lista] {item.Titulo} {item.Preco}");
            ListaTitulo = titulo;
            ListaItens = iten;
            ListaClique = ItemClick;
            return Task.CompletedTask;
        }

        public void ManterTelaAtiva(bool manter) => TelaAtiva = manter;
        public void ChangeOrientation(bool portrait) => Retrato = portrait;
        public bool PortraitOrientation() => Retrato;
        public void ChangeInitScreenOrientation() => Retrato = true;
        public void SetDefaltScreenOrientation() => Retrato = true;
        public void RemoverStatusBar(bool mostrar) => StatusBar = mostrar;
        public void HideKeyboard() => TecladoEscondido = true;

        /// <summary>The device token: made once and kept in the data folder.</summary>
        public Task<string> GetIDFireBase()
        {
            var arquivo = Path.Combine(TelefoneStandIn.PastaDados, "token.txt");
            if (!File.Exists(arquivo))
                File.WriteAllText(arquivo, Guid.NewGuid().ToString("N"));
            return Task.FromResult(File.ReadAllText(arquivo));
        }
    }

    public class NotificacaoStandIn : INotificacao
    {
        public Dictionary<int, NotificacaoModel> Agendadas { get; } = new Dictionary<int, NotificacaoModel>();

        public Task EnviarNotificacao(NotificacaoModel notificacaoModel)
        {
            Console.WriteLine($"[lembrete] {notificacaoModel.Id} {notificacaoModel.Data:yyyy-MM-dd HH:mm} {notificacaoModel.Tipo} {notificacaoModel.Titulo}: {notificacaoModel.Texto}");
            lock (Agendadas)
                Agendadas[notificacaoModel.Id] = notificacaoModel;
            return Task.CompletedTask;
        }

        public Task CancelarNotificacao(int id)
        {
            lock (Agendadas)
                Agendadas.Remove(id);
            return Task.CompletedTask;
        }
    }

    public class FileHelperStandIn : IFileHelper
    {
        public string GetLocalFilePath(string filename) => Path.Combine(TelefoneStandIn.PastaDados, filename);

        public bool Gravar(string filename, string text)
        {
            try
            {
                File.WriteAllText(GetLocalFilePath(filename), text);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
        }

        public string Ler(string filename)
        {
            var caminho = GetLocalFilePath(filename);
            return File.Exists(caminho) ? File.ReadAllText(caminho) : null;
        }

        public bool Deletar(string filename)
        {
            var caminho = GetLocalFilePath(filename);
            if (!File.Exists(caminho))
                return false;
            File.Delete(caminho);
            return true;
        }
    }

    public class AdInterstitialStandIn : IAdInterstitial
    {
        public int Exibidos { get; private set; }
        /// <summary>For tests only: no ad can be shown, and Display fails.</summary>
        public bool Falhar { get; set; }

        public Task Display()
        {
            if (Falhar)
                throw new InvalidOperationException("anuncio indisponivel");
            Exibidos++;
            Console.WriteLine($"[anuncio] intersticial {Exibidos}");
            return Task.CompletedTask;
        }
    }
}
