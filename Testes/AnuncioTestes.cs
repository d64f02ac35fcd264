/*
 * Tests ads and purchases. It checks that the first run stores ads as on, that the interstitial
 * shows on every fourth counted action while ads are on, that buying the removal is listed,
 * recorded and thanked, and that the device token reaches the server only once. LojaVende puts
 * products into LojaStandIn, and the number of interstitials shown is read from
 * AdInterstitialStandIn. Dialogs and alerts are read and answered through TesteApp's helpers.
 */
using Base.BaseApp;
using Base.Interfaces;
using Base.Repository.Interfaces.Configuracao;
using Base.ViewModels.Base;
using Base.ViewModels.Base.Interfaces;
using Aplicativo.Login.Repository.Interfaces;
using Aplicativo.View;
using Plugin.InAppBilling;
using Plugin.InAppBilling.Abstractions;
using System.Linq;
using Telefone;
using Xamarin.Forms;
using Xunit;
using T = Aplicativo.Tradutor.TradutorModel;

namespace Testes
{
    public class AnuncioTestes : TesteSemana
    {
        public AnuncioTestes(ServidorStandIn servidor) : base(servidor) { }

        static IConfiguracaoRepository Configuracao => IoC.Resolve<IConfiguracaoRepository>();
        static AdInterstitialStandIn Intersticial => (AdInterstitialStandIn)DependencyService.Get<IAdInterstitial>();

        /// <summary>
        /// Product id p becomes a product named "Produto p (Agenda)" priced "R$ p", so tests can
        /// tell products apart by title or price; true is passed where the base setup passes false.
        /// </summary>
        static void LojaVende(params string[] produtos)
            => LojaStandIn.ConfigurarParaTeste(produtos.Select(p => new InAppBillingProduct { ProductId = p, Name = $"Produto {p} (Agenda)", Description = "sem anuncios", LocalizedPrice = "R$ " + p }), true);

        [Fact]
        public void PrimeiraExecucao_PerguntaALojaEGuardaAnunciosLigados_DepoisNaoPerguntaMais()
        {
            IniciarApp();
            // Waits until the app has stored a configuration row before reading it.
            Esperar(() => Configuracao.FirstOrDefault() != null);
            var configuracao = Configuracao.FirstOrDefault();
            Assert.True(configuracao.MostrarAnuncio);
            configuracao.MostrarAnuncio = false;
            Configuracao.Update(configuracao);

            // On the next start with the stored value off, both the live configuration and the
            // stored row stay off.
            IniciarApp();

            Assert.False(IoC.Resolve<IConfiguracaoBase>().ConfiguracaoModel.MostrarAnuncio);
            Assert.False(Configuracao.FirstOrDefault().MostrarAnuncio);
        }

        [Fact]
        public void Intersticial_NaQuartaAcaoContadaEnquantoHaAnuncios()
        {
            AbrirSemana();
            // Three syncs are counted without an interstitial; the fourth one shows it.
            for (int i = 1; i <= 3; i++)
                TocarMenu(T.Current.Sincronizar);
            Esperar(() => Dialogo.Toasts.Count(t => t == T.Current.Sincronizacao) == 3);
            Assert.Equal(0, Intersticial.Exibidos);

            TocarMenu(T.Current.Sincronizar);
            Esperar(() => Intersticial.Exibidos == 1);
        }

        [Fact]
        public void ContadorDoIntersticial_MenosUmMostraLogoESemAnunciosNada()
        {
            IniciarApp();
            var configuracao = IoC.Resolve<IConfiguracaoBase>();
            Esperar(() => configuracao.ConfiguracaoModel != null);
            // -1 makes the next call show the interstitial at once.
            configuracao.quantidadeMostrarAnuncio = -1;
            Aguardar(new DialogService().MostrarAnuncioIntential());
            Assert.Equal(1, Intersticial.Exibidos);

            // When the ad fails, the loading text must not stay on.
            Intersticial.Falhar = true;
            configuracao.quantidadeMostrarAnuncio = -1;
            Aguardar(new DialogService().MostrarAnuncioIntential());
            Assert.False(Dialogo.CarregandoTexto);

            // With ads off, five more calls show nothing: the count stays at the one shown
            // earlier.
            configuracao.AtualizarConfiguracao(false);
            configuracao.quantidadeMostrarAnuncio = -1;
            var semAnuncio = new DialogService();
            for (int i = 0; i < 5; i++)
                Aguardar(semAnuncio.MostrarAnuncioIntential());
            Assert.Equal(1, Intersticial.Exibidos);
        }

        [Fact]
        public void RemoverAnuncios_SemCompraNadaMuda_ComCompraRegistraNoServidorDesligaEAgradece()
        {
            EntrarComNovaConta();
            TocarMenu(T.Current.RemoverAnuncios);
            Esperar(() => Dialogo.DialogAberto);
            // With nothing for sale the list is empty and ads stay on.
            Assert.Empty(Dialogo.ListaItens);
            Assert.True(Configuracao.FirstOrDefault().MostrarAnuncio);

            LojaVende("1", "2", "3");
            TocarMenu(T.Current.RemoverAnuncios);
            Esperar(() => Dialogo.ListaItens.Count == 3);
            Assert.Equal(T.Current.Oferecer, Dialogo.ListaTitulo);
            // The shown title is the product name without "(Agenda)", keeping the trailing space.
            Assert.Equal("Produto 2 ", Dialogo.ListaItens[1].Titulo);
            // Picks the second item; the thanks alert is answered before the configuration is read
            // as off.
            Dialogo.ListaClique(null, 1);

            Assert.Equal(T.Current.AnunciosRemovido, UltimoAlerta());
            TelefoneStandIn.ResponderAlerta(true);
            Assert.False(Configuracao.FirstOrDefault().MostrarAnuncio);
            var codigoUsuario = IoC.Resolve<IConfiguracaoBase>().UsuarioModel.Codigo;
            // The purchase is recorded on the server under the user's Codigo.
            Assert.Contains($"\"CodigoUsuario\":{codigoUsuario}", Servidor.Get($"Produto/{codigoUsuario}"));
            Assert.Contains("\"Titulo\":\"Produto 2 \"", Servidor.Get($"Produto/{codigoUsuario}"));
        }

        [Fact]
        public void Comprar_ComProdutoJaCompradoListaOsRestantesEDesligaAnuncios()
        {
            AbrirSemana();
            LojaVende("1", "2", "3");
            // Product 2 is bought beforehand, so Comprar lists only 1 and 3, read back from the
            // prices by dropping the "R$ " prefix, and turns ads off.
            Aguardar(CrossInAppBilling.Current.PurchaseAsync("2", ItemType.InAppPurchase, "anterior"));

            Aguardar(IoC.Resolve<IDialogService>().Comprar());

            Assert.Equal(new[] { "1", "3" }, Dialogo.ListaItens.Select(i => i.Preco.Substring(3)));
            Assert.False(IoC.Resolve<IConfiguracaoBase>().ConfiguracaoModel.MostrarAnuncio);
        }

        [Fact]
        public void RegistroDoDevice_EnviaOTokenGuardaOCodigoENaoReenviaOMesmoToken()
        {
            AbrirSemana();
            var configuracao = IoC.Resolve<IConfiguracaoBase>();
            // The device is registered in the background; the test waits until a CodigoDevice is
            // stored.
            Esperar(() => configuracao.UsuarioModel.CodigoDevice > 0);
            var token = Dialogo.GetIDFireBase().Result;
            Assert.Equal(token, configuracao.UsuarioModel.TokenDevice);
            var guardado = IoC.Resolve<IUsuarioRepository>().FirstOrDefault();
            Assert.Equal((configuracao.UsuarioModel.CodigoDevice, token), (guardado.CodigoDevice, guardado.TokenDevice));
            // Exactly one server line ends with the token.
            Assert.Single(Servidor.Saida, l => l.EndsWith(token));

            IniciarApp();
            EsperarSemanaCarregada();
            // After a restart with the same token, AtualizarDevice(false) sends nothing new.
            Aguardar(IoC.Resolve<IDialogService>().AtualizarDevice(false));
            Assert.Single(Servidor.Saida, l => l.EndsWith(token));

            Aguardar(IoC.Resolve<IDialogService>().AtualizarDevice(true));
            // AtualizarDevice(true) sends the same device again as INATIVO.
            Assert.Contains($"[device] {guardado.CodigoDevice} INATIVO {token}", Servidor.Saida);
        }
    }
}
