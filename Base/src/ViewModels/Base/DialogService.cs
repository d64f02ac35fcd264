/*
 * Gathers platform dialogs, notifications, file access, device registration, ad display and the
 * ad-removal purchase flow behind one service. Most members pass straight through to the dialog,
 * notification or file helper resolved in the constructor. A static counter shared by all
 * instances decides which calls show an interstitial, MostrarAnuncio asks the store whether
 * anything was bought, and Comprar lists the products, runs a purchase and then records it with
 * the API and updates the configuration.
 */
using Base.Interfaces;
using Base.Models;
using Base.Models.Notificacao;
using Base.Models.Produto;
using Base.Services.Produto;
using Base.Tradutor;
using Base.ViewModels.Base.Interfaces;
using Plugin.InAppBilling;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Base.ViewModels.Base
{
    public class DialogService : IDialogService, IDisposable
    {
        IDialog _dialog;
        INotificacao _notificacao;
        ICompra _compra;
        IProdutoService _produtoService;
        IConfiguracaoBase _configuracaoBase;
        IFileHelper _fileHelper;
        /// <summary>
        /// Static, so every instance shares it; each construction resets it to the configured
        /// value.
        /// </summary>
        private static int quantidadeMostrarAnuncio = 0;

        public DialogService()
        {
            _dialog = DependencyService.Get<IDialog>();
            _notificacao = DependencyService.Get<INotificacao>();
            _compra = new Compra();
            _produtoService = new ProdutoService();
            _configuracaoBase = BaseApp.IoC.Resolve<IConfiguracaoBase>();
            _fileHelper = DependencyService.Get<IFileHelper>();
            // A configured -1 shows an ad on the first MostrarAnuncioIntential call; 0 waits until
            // the fourth.
            quantidadeMostrarAnuncio = _configuracaoBase.quantidadeMostrarAnuncio;
        }

        /// <summary>
        /// Store product IDs that the purchase flow checks and offers.
        /// </summary>
        string[] _produtos = new string[] { "1", "2", "3" };

        public async Task DisplayAlert(string titulo, string texto, string cancelar)
        {
            // Requires Application.Current.MainPage to be set.
            await Application.Current.MainPage.DisplayAlert(titulo, texto, cancelar);
        }

        public async Task<bool> DisplayAlert(string titulo, string texto, string ok, string cancelar)
        {
            return await Application.Current.MainPage.DisplayAlert(titulo, texto, ok, cancelar);
        }

        public Task MostrarInput()
        {
            return _dialog.MostrarDialog();
        }

        public Task MostrarLoading()
        {
            return _dialog.MostrarLoading();
        }

        public Task MostrarToast(string toastString)
        {
            return _dialog.MostrarToast(toastString);
        }

        public Task RemoveInput()
        {
            return _dialog.RemoverDialog();
        }

        public Task RemoverLoading()
        {
            return _dialog.RemoverLoading();
        }

        public Task Vibrar(int miliseconds)
        {
            return _dialog.Vibrar(miliseconds);
        }

        public Task CopyText(string texto)
        {
            return _dialog.CopyText(texto);
        }

        public Task Share(string texto)
        {
            return _dialog.Share(texto);
        }

        public Task EnviarNotificacao(NotificacaoModel notificacaoModel)
        {
            return _notificacao.EnviarNotificacao(notificacaoModel);
        }

        public Task CancelarNotificacao(int id)
        {
            return _notificacao.CancelarNotificacao(id);
        }

        public async Task CancelarTodasNotificacao(List<NotificacaoModel> notificacao)
        {
            // Cancels one at a time in list order; a null list does nothing.
            if(notificacao != null)
                foreach (var item in notificacao)
                    await CancelarNotificacao(item.Id);
        }

        public async Task MostrarAnuncioIntential()
        {
            try
            {
                if (_configuracaoBase.ConfiguracaoModel != null
                    && _configuracaoBase.ConfiguracaoModel.MostrarAnuncio)
                {
                    // After an ad the counter restarts at 1, so three calls pass and the fourth
                    // shows the next one. A configured value above 3 only grows, so it never shows
                    // an ad.
                    if(quantidadeMostrarAnuncio == -1 || quantidadeMostrarAnuncio == 3)
                    {
                        await _dialog.MostrarLoadingText();
                        await Task.Delay(100);
                        await DependencyService.Get<IAdInterstitial>().Display();
                        quantidadeMostrarAnuncio = 0;
                        await _dialog.RemoverLoadingText();
                    }

                    quantidadeMostrarAnuncio++;
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
                // The counter is neither reset nor incremented here, so a call that failed at a
                // show value tries again on the next call.
                await _dialog.RemoverLoadingText();
            }
        }

        /// <summary>
        /// Answers whether ads should show: true when the store can't connect, on any error, or
        /// when nothing was bought; false once any in-app purchase is found.
        /// </summary>
        public async Task<bool> MostrarAnuncio()
        {
            try
            {
                bool conectado = await _compra.Connect();
                if (conectado)
                {
                    var produtos = await _compra.GetProdutosComprado(_produtos);
                    await _compra.Disconnect();
                    return produtos == null || produtos.Length == 0;
                }
                else
                    return true;
            }
            catch
            {
                //Usa a pagina sem a compra de produto
                return true;
            }
        }

        /// <summary>
        /// Shows the products still for sale and buys the one picked. Nothing happens when the
        /// store doesn't connect, and any error message appears as a toast.
        /// </summary>
        public async Task Comprar()
        {
            try
            {
                bool conectado = await _compra.Connect();
                if (conectado)
                {
                    var comprados = await _compra.GetProdutosComprado(_produtos);
                    List<ProdutoModel> produtos;
                    if (comprados != null && comprados.Length > 0)
                    {
                        // With "2" already bought, the list offered holds "1" and "3".
                        var restantes = new List<string>(_produtos);
                        foreach (var item in comprados)
                            restantes.Remove(item);
                        produtos = await _compra.GetProdutos(restantes.ToArray());
                        // The configuration gets false when something was already bought and true
                        // otherwise; a new purchase later writes false too.
                        _configuracaoBase.AtualizarConfiguracao(false);
                    }
                    else
                    {
                        produtos = await _compra.GetProdutos(_produtos);
                        _configuracaoBase.AtualizarConfiguracao(true);
                    }

                    var itens = new List<ItemLista>();
                    foreach (var item in produtos)
                    {
                        var itemLista = new ItemLista();
                        itemLista.Titulo = item.Titulo;
                        itemLista.Descricao = item.Descricao;
                        itemLista.Preco = item.Preco;
                        itens.Add(itemLista);
                    }

                    // The callback gets the tapped row index, which matches produtos because itens
                    // was built in the same order.
                    await _dialog.InitLista(TradutorModel.Current.Oferecer, itens, async (s, e) =>
                    {
                        var item = produtos[e];
                        // Products that already carry a token are skipped.
                        if (item != null && string.IsNullOrWhiteSpace(item.Token))
                        {
                            var produto = await _compra.Comprar(item);
                            // Compra.Comprar writes the token onto this same object, so checking
                            // item sees the purchase result.
                            if (!string.IsNullOrWhiteSpace(item.Token))
                            {
                                await _dialog.MostrarLoading();
                                await _dialog.RemoverDialog();
                                await _compra.Disconnect();
                                // Needs a logged-in user in the configuration, whose code is sent
                                // with the product.
                                produto.CodigoUsuario = _configuracaoBase.UsuarioModel.Codigo;
                                await _produtoService.Insert(produto);
                                _configuracaoBase.AtualizarConfiguracao(false);
                                await _dialog.RemoverLoading();

                                await DisplayAlert(TradutorModel.Current.Obrigado, TradutorModel.Current.AnunciosRemovido, TradutorModel.Current.OK);
                            }
                        }
                    });
                    await _dialog.MostrarDialog();
                }
            }
            catch (Exception ex)
            {
                await MostrarToast(ex.Message);
            }
        }

        /// <summary>
        /// Callers can't await this disconnect, and its errors are swallowed.
        /// </summary>
        public async void Dispose()
        {
            try
            {
                await _compra.Disconnect();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Explicit implementations, reachable only through an IDialogService reference.
        /// </summary>
        bool IDialogService.Gravar(string filename, string text)
        {
            return _fileHelper.Gravar(filename, text);
        }

        string IDialogService.Ler(string filename)
        {
            return _fileHelper.Ler(filename);
        }

        public bool Deletar(string filename)
        {
            return _fileHelper.Deletar(filename);
        }

        public Task MostrarInput(string titulo, string textoInput, Action<string> eventoOK)
        {
            return _dialog.MostrarInput(titulo, textoInput, eventoOK);
        }

        public void ManterTelaAtiva(bool manter)
        {
            _dialog.ManterTelaAtiva(manter);
        }

        public void ChangeOrientation(bool portrait)
        {
            _dialog.ChangeOrientation(portrait);
        }

        public bool PortraitOrientation()
        {
            return _dialog.PortraitOrientation();
        }

        /// <summary>
        /// Registers or updates this device with the API when its push token differs from the saved
        /// one, or when an already registered device is being marked inactive; a positive server
        /// code saves the token and code on the logged-in user.
        /// </summary>
        public async Task AtualizarDevice(bool inativo)
        {
            var token = await _dialog.GetIDFireBase();

            var config = BaseApp.IoC.Resolve<IConfiguracaoBase>();
            if (config != null && config.UsuarioModel != null)
            {
                // With the same token, CodigoDevice 5 and inativo true, device 5 is sent as
                // INATIVO; the same token with inativo false sends nothing.
                if (config.UsuarioModel.TokenDevice != token ||
                    (config.UsuarioModel.CodigoDevice > 0 & inativo))
                {
                    var device = new Models.DeviceModel()
                    {
                        Codigo = config.UsuarioModel.CodigoDevice,
                        CodigoUsuario = config.UsuarioModel.Codigo,
                        Token = token,
                        Situacao =  inativo? "INATIVO" : "ATIVO"
                    };

                    // DeviceService turns failures into 0, so nothing is saved and a later call
                    // sends again.
                    var codigo = await BaseApp.IoC.Resolve<IDeviceService>().Insert(device);
                    if (codigo > 0)
                    {
                        config.UsuarioModel.TokenDevice = token;
                        config.UsuarioModel.CodigoDevice = codigo;
                        config.AtualizarUsuarioLogado(config.UsuarioModel);
                    }
                }
            }
        }

        public void RemoverStatusBar(bool mostrar)
        {
            _dialog.RemoverStatusBar(mostrar);
        }

        public void ChangeInitScreenOrientation()
        {
            _dialog.ChangeInitScreenOrientation();
        }

        public void SetDefaltScreenOrientation()
        {
            _dialog.SetDefaltScreenOrientation();
        }
        public void HideKeyboard()
        {
            _dialog.HideKeyboard();
        }
    }
}
