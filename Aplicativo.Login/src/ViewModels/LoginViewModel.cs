/*
 * Drives the login page. EntrarCommand checks the fields, sends the credentials to the server and,
 * on success, records the user through IConfiguracaoBase before running the injected IAction.
 * PularCommand takes the same path with a placeholder user whose Codigo is 0, and the other
 * commands push the sign-up and reset pages. The loading indicator is removed only on failure
 * paths; on success it is still shown when control passes to the login action.
 */
using System;
using Aplicativo.Login.Models;
using Aplicativo.Login.Repository.Interfaces;
using Aplicativo.Login.Services.Interfaces;
using Aplicativo.Login.Tradutor;
using Base.BaseApp;
using Base.Interfaces;
using Base.ViewModels.Base;
using Base.ViewModels.Base.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Aplicativo.Login.ViewModels
{
    public class LoginViewModel : BaseViewModel
    {
        string _login, _senha;
        INavigationService _navigationService;
        IDialogService _dialogService;
        IUsuarioService _usuarioService;
        IAction _loginAction;
        public string Login
        {
            get
            {
                return _login;
            }
            set
            {
                _login = value;
                OnPropertyChanged("Login");

                // Raises CanExecuteChanged so a bound button queries EntrarCommand again after
                // each edit.
                EntrarCommand.ChangeCanExecute();
            }
        }
        public string Senha
        {
            get
            {
                return _senha;
            }
            set
            {
                _senha = value;
                OnPropertyChanged("Senha");

                EntrarCommand.ChangeCanExecute();
            }
        }
        public Command EntrarCommand { get; set; }
        public Command CriarNovaContaCommand { get; set; }
        public Command PularCommand { get; set; }
        public Command EsqueciMinhaSenhaCommand { get; set; }
        public LoginViewModel(INavigationService navigationService, IDialogService dialogService, IUsuarioService usuarioService, IUsuarioRepository usuarioRepository, IAction loginAction)
        {
            _navigationService = navigationService;
            _dialogService = dialogService;
            _usuarioService = usuarioService;
            _loginAction = loginAction;
           
            EntrarCommand = new Command(executeEntrarCommand);
            CriarNovaContaCommand = new Command(executeCriarNovaContaCommand);
            PularCommand = new Command(executePular);
            EsqueciMinhaSenhaCommand = new Command(executeEsqueciMinhaSenha);
        }

        private async void executeEsqueciMinhaSenha()
        {
            await _navigationService.PushAsync<RedefinirSenhaViewModel>();
        }

        private async void executePular()
        {
            try
            {
                await _dialogService.MostrarLoading();
                
                // Records a user with Codigo 0 as the logged-in user, so the app can go on without
                // credentials.
                BaseApp.IoC.Resolve<IConfiguracaoBase>().AtualizarUsuarioLogado(new UsuarioModel { Codigo = 0 });
                _loginAction.Execute();
            }
            catch (Exception ex)
            {
                await _dialogService.MostrarToast(ex.Message);
                await _dialogService.RemoverLoading();
            }
        }

        private async void executeCriarNovaContaCommand()
        {
            await _navigationService.PushAsync<CadastroViewModel>();
        }

        private async void executeEntrarCommand()
        {
            try
            {
                // Checked before MostrarLoading, so this early return needs no RemoverLoading.
                // Blank input such as "   " counts as empty.
                if (string.IsNullOrWhiteSpace(Login) || string.IsNullOrWhiteSpace(Senha))
                {
                    await _dialogService.MostrarToast(TradutorModel.Current.VerifiqueOsCampos);
                    return;
                }

                await _dialogService.MostrarLoading();

                // Login and Senha are sent as typed, without trimming, so a trailing space in the
                // email reaches the server.
                UsuarioModel usuario = await _usuarioService.Get(Login, Senha);
                
                if (usuario != null)
                {
                    // Order matters: the user is recorded before the login action runs.
                    BaseApp.IoC.Resolve<IConfiguracaoBase>().AtualizarUsuarioLogado(usuario);
                    _loginAction.Execute();
                }
                else
                {
                    // A null user is treated as wrong credentials. The alert is awaited before the
                    // loading indicator is removed.
                    await _dialogService.DisplayAlert(TradutorModel.Current.Atencao, TradutorModel.Current.UsuarioOuSenhaInvalida, TradutorModel.Current.OK);

                    await _dialogService.RemoverLoading();
                }
            }
            catch (Exception ex)
            {
                // Network or server errors appear as the exception text. The loading indicator is
                // removed here because the success path never removes it.
                await _dialogService.MostrarToast(ex.Message);
                await _dialogService.RemoverLoading();
            }
        }
    }
}
