/*
 * Drives the sign-up page. Bound fields collect email, name and password, and InscreverCommand
 * checks them locally, asks the server whether the email is taken, then inserts the user and pops
 * back. The checks run in a fixed order and stop at the first failure with a toast, so only one
 * message appears. A loading indicator wraps the whole attempt and is removed in finally, which
 * also runs after early returns and exceptions.
 */
using System;
using Aplicativo.Login.Models;
using Aplicativo.Login.Services.Interfaces;
using Aplicativo.Login.Tradutor;
using Base.BaseApp;
using Base.Helpers;
using Base.ViewModels.Base;
using Base.ViewModels.Base.Interfaces;
using Xamarin.Forms;

namespace Aplicativo.Login.ViewModels
{
    public class CadastroViewModel: BaseViewModel
    {
        public string Email
        {
            get
            {
                return _email;
            }
            set
            {
                _email = value;
                OnPropertyChanged("Email");
                // Raises CanExecuteChanged so a bound control queries the command again after each
                // edit.
                InscreverCommand.ChangeCanExecute();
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
                InscreverCommand.ChangeCanExecute();
            }
        }
        public string Nome
        {
            get
            {
                return _nome;
            }
            set
            {
                _nome = value;
                OnPropertyChanged("Nome");
            }
        }
        public string ConfirmarSenha
        {
            get
            {
                return _confirmarSenha;
            }
            set
            {
                _confirmarSenha = value;
                OnPropertyChanged("ConfirmarSenha");
                InscreverCommand.ChangeCanExecute();
            }
        }
        public Command InscreverCommand { get; set; }
        public Command VoltarCommand { get; set; }


        #region Variaveis
        /// <summary>
        /// These start as empty strings, so the == "" checks work before the user types anything.
        /// </summary>
        private string _email = "";
        private string _senha = "";
        private string _nome = "";
        private string _confirmarSenha = "";
        private IUsuarioService _usuarioService;
        private INavigationService _navigationService;
        private IDialogService _dialog;
        #endregion

        #region Construtor
        public CadastroViewModel(INavigationService navigationService, IDialogService dialog, IUsuarioService usuarioService)
        {
            _navigationService = navigationService;
            _dialog = dialog;
            _usuarioService = usuarioService;

            VoltarCommand = new Command(executeVoltarCommand);
            InscreverCommand = new Command(executeInscrever);
        }
        #endregion

        #region Commands
        async void executeInscrever()
        {
            await _dialog.MostrarLoading();

            try
            {
                UsuarioModel usuario = new UsuarioModel();
                // Email is trimmed before it is checked and stored, but Senha is not, so spaces in
                // a password count toward its length. A null Email throws here and lands in the
                // catch, which shows the exception's message.
                usuario.Email = Email.Trim();
                usuario.Nome = Nome;
                usuario.Senha = Senha;
                usuario.Situacao = "ATIVO";
                // DataCadastro is the device's local time, and every new account starts with
                // Situacao ATIVO.
                usuario.DataCadastro = DateTime.Now;

                if (usuario.Email == "" || usuario.Senha == "")
                {
                    await _dialog.MostrarToast(TradutorModel.Current.VerifiqueOsCampos);
                    return;
                }
                if (usuario.Email == "" || !new ValidarCampoHelper().EmailValido(usuario.Email))
                {
                    await _dialog.MostrarToast(TradutorModel.Current.FavorPreencherOEmailCorretamente);
                    return;
                }
                if (usuario.Senha == "")
                {
                    await _dialog.MostrarToast(TradutorModel.Current.FavorPreencherASenhaCorretamente);
                    return;
                }
                 // Example: "abc12" has length 5 and stops here, while "abc123" goes on to the
                 // confirmation check.
                 if (usuario.Senha.Length < 6)
                {
                    await _dialog.MostrarToast(TradutorModel.Current.ASenhaDeveConterNoMinimo06Caracteres);
                    return;
                }
                 // Compared with the raw ConfirmarSenha, so the confirmation must match exactly,
                 // character for character.
                 if (usuario.Senha != ConfirmarSenha)
                {
                    await _dialog.MostrarToast(TradutorModel.Current.AConfirmacaoDeSenhaNaoConfere);
                    return;
                }
                
                
                // A true answer means the email is already registered, which leads to the alert
                // instead of an insert.
                if (!await _usuarioService.Get(usuario.Email))
                {
                    // Only a result above 0 closes the page. Any other result leaves the page open
                    // with no message, and finally still removes the loading indicator.
                    if (await _usuarioService.Insert(usuario) > 0)
                    {
                        await _navigationService.PopAsync();
                    }
                }
                else
                {
                    await _dialog.DisplayAlert(TradutorModel.Current.Atencao, TradutorModel.Current.UsuarioJaExistente, TradutorModel.Current.OK);
                }
            }
            catch (Exception ex)
            {
                await _dialog.MostrarToast(ex.Message);
            }
            finally
            {
                await _dialog.RemoverLoading();
            }
        }

        private async void executeVoltarCommand()
        {
            await _navigationService.PopAsync();
        }

        #endregion
    }
}
