/*
 * Runs the password reset as three steps on one page: send a code to the email, confirm that code,
 * then save a new password. The bools InformarEmail, InformarCodigo and InformarNovaSenha mark the
 * current step. Each command, on success, turns its own flag off and the next one on, so exactly
 * one flag is true at a time. Email and CodigoDeVerificacao are kept across the steps and both are
 * sent again with the new password. Every command shows the loading indicator first and removes it
 * in finally, early returns included.
 */
using System;
using Aplicativo.Login.Services.Interfaces;
using Aplicativo.Login.Tradutor;
using Base.BaseApp;
using Base.Helpers;
using Base.Interfaces;
using Base.ViewModels.Base;
using Base.ViewModels.Base.Interfaces;
using Xamarin.Forms;

namespace Aplicativo.Login.ViewModels
{
    public class RedefinirSenhaViewModel : BaseViewModel
    {
        #region Variaveis
        /// <summary>
        /// The first three start empty. _codigoDeVerificacao starts null, which the confirm step's
        /// IsNullOrWhiteSpace check treats the same as empty.
        /// </summary>
        string _email = "";
        string _senha = "";
        string _confirmarSenha = "";
        /// <summary>
        /// Holds the formatted message that names the email the code went to, and is set only after
        /// a successful send.
        /// </summary>
        string _umCodigoDeVerificacaoEnviado;
        string _codigoDeVerificacao;
        bool _informarEmail;
        bool _informarCodigo;
        bool _informarNovaSenha;
        private IDialogService _dialog;
        private IRecuperarSenhaService _recuperarSenhaService;
        private IUsuarioService _usuarioService;
        private INavigationService _navigationService;
        #endregion

        #region Propriedades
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
            }
        }
        public string UmCodigoDeVerificacaoEnviado
        {
            get
            {
                return _umCodigoDeVerificacaoEnviado;
            }
            set
            {
                _umCodigoDeVerificacaoEnviado = value;
                OnPropertyChanged("UmCodigoDeVerificacaoEnviado");
            }
        }
        public string CodigoDeVerificacao
        {
            get
            {
                return _codigoDeVerificacao;
            }
            set
            {
                _codigoDeVerificacao = value;
                OnPropertyChanged("CodigoDeVerificacao");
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
            }
        }
        public bool InformarEmail
        {
            get
            {
                return _informarEmail;
            }
            set
            {
                _informarEmail = value;
                OnPropertyChanged("InformarEmail");
            }
        }
        public bool InformarCodigo
        {
            get
            {
                return _informarCodigo;
            }
            set
            {
                _informarCodigo = value;
                OnPropertyChanged("InformarCodigo");
            }
        }
        public bool InformarNovaSenha
        {
            get
            {
                return _informarNovaSenha;
            }
            set
            {
                _informarNovaSenha = value;
                OnPropertyChanged("InformarNovaSenha");
            }
        }
        public Command RedefinirSenhaCommand { get; set; }
        public Command ConfirmarCommand { get; set; }
        public Command SalvarCommand { get; set; }
        #endregion

        #region Construtor
        public RedefinirSenhaViewModel(INavigationService navigationService, IDialogService dialog, IRecuperarSenhaService recuperarSenhaService, IUsuarioService usuarioService)
        {
            _dialog = dialog;
            _recuperarSenhaService = recuperarSenhaService;
            _usuarioService = usuarioService;
            _navigationService = navigationService;

            RedefinirSenhaCommand = new Command(executeRedefinirSenha);
            ConfirmarCommand = new Command(executeConfirmar);
            SalvarCommand = new Command(executeSalvar);

            // The page starts at the email step. The code and new-password steps open only after
            // the call before them succeeds.
            InformarEmail = true;
            InformarCodigo = false;
            InformarNovaSenha = false;
        }
        #endregion

        private async void executeSalvar()
        {
            try
            {
                await _dialog.MostrarLoading();

                // Blank or whitespace-only passwords are refused before any length or match check.
                if (string.IsNullOrWhiteSpace(Senha) || string.IsNullOrWhiteSpace(ConfirmarSenha))
                {
                    await _dialog.MostrarToast(TradutorModel.Current.VerifiqueOsCampos);
                    return;
                }
                // Length counts characters: "12345" stops here and "123456" goes on to the match
                // check.
                if (Senha.Length < 6)
                {
                    await _dialog.MostrarToast(TradutorModel.Current.ASenhaDeveConterNoMinimo06Caracteres);
                    return;
                }
                if (Senha != ConfirmarSenha)
                {
                    await _dialog.MostrarToast(TradutorModel.Current.AConfirmacaoDeSenhaNaoConfere);
                    return;
                }
                // The confirmed code is sent as the token along with the email. On success,
                // PopToRootAsync removes every page above the root of the navigation stack.
                if (await _usuarioService.UpdateSenha(Email, Senha, CodigoDeVerificacao))
                    await _navigationService.PopToRootAsync();
                else
                    await _dialog.MostrarToast(TradutorModel.Current.NaoFoiPossivelRedefinirSenha);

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

        private async void executeConfirmar()
        {
            try
            {
                await _dialog.MostrarLoading();

                // An empty or blank code does nothing beyond showing and removing the loading
                // indicator: no call and no message.
                if (!string.IsNullOrWhiteSpace(CodigoDeVerificacao))
                {
                    if (await _recuperarSenhaService.ValidarCodigoVerificacao(Email, CodigoDeVerificacao))
                    {
                        // Switching the flags moves the page from the code step to the
                        // new-password step. When the code is rejected the flags stay as they are,
                        // so the user can try again.
                        InformarCodigo = false;
                        InformarNovaSenha = true;
                    }
                    else
                        await _dialog.MostrarToast(TradutorModel.Current.CodigoDeVerificacaoInvalido);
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

        private async void executeRedefinirSenha()
        {
            try
            {
                await _dialog.MostrarLoading();

                // This check runs after the loading indicator is shown. The early return still
                // reaches finally, which removes it.
                if (!new ValidarCampoHelper().EmailValido(Email))
                {
                    await _dialog.MostrarToast(TradutorModel.Current.FavorPreencherOEmailCorretamente);
                    return;
                }

                // Resolved from the IoC container; its App value goes with the email in the send
                // request.
                var config = BaseApp.IoC.Resolve<IConfiguracaoBase>();
                
                if (await _recuperarSenhaService.EnviarEmailCodigoVerificacao(Email, config.App))
                {
                    UmCodigoDeVerificacaoEnviado = string.Format(TradutorModel.Current.UmCodigoDeVerificacaoEnviado, Email);
                    // The email step closes and the code step opens. When the send fails the flags
                    // stay as they are, so the email can be sent again.
                    InformarEmail = false;
                    InformarCodigo = true;
                }
                else
                    await _dialog.MostrarToast(TradutorModel.Current.NaoFoiPossivelEnviarCodigoVerificacao);

            }
            catch (Exception ex)
            {
                // Exceptions from the service, such as network failures, show their message and
                // leave the step flags unchanged.
                await _dialog.MostrarToast(ex.Message);
            }
            finally
            {
                await _dialog.RemoverLoading();
            }
        }
    }
}
