/*
 * Supplies every user-facing string of the login screens in Portuguese or English, chosen from the
 * device UI language. Each property checks the _pt flag and returns one of two literals, so
 * callers read TradutorModel.Current.X for their text. The flag is fixed when an instance is
 * built. Current is built when the type's static fields are first initialized, so a language
 * change made later is not seen through Current. Every language other than Portuguese gets
 * English.
 */
using System.Globalization;

namespace Aplicativo.Login.Tradutor
{
    public class TradutorModel
    {
        /// <summary>
        /// Static, and overwritten by every constructor call, so it reflects the last TradutorModel
        /// created rather than a choice per instance.
        /// </summary>
        public static CultureInfo Culture;
        /// <summary>
        /// Its initializer runs the constructor, and that constructor is what assigns Culture, so
        /// both are set once static initialization happens.
        /// </summary>
        public static TradutorModel Current = new TradutorModel();

        /// <summary>
        /// True only when the UI language's two-letter code is exactly "pt".
        /// </summary>
        bool _pt { get; set; }

        public TradutorModel()
        {
            // Only the language part is compared: pt-BR and pt-PT both give "pt" and Portuguese,
            // while es-ES gives "es" and English.
            string idioma = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            _pt = idioma == "pt";

            // Culture is a neutral culture, "pt" or "en", with no region, matching the two-way
            // choice of strings.
            Culture = _pt ? new CultureInfo("pt") : new CultureInfo("en");
        }

        public string Email
        {
            get
            {
                // Both branches return the same text, so this string reads the same in either
                // language.
                if (_pt == false)
                    return "Email";
                return "Email";
            }
        }
        public string Senha
        {
            get
            {
                if (!_pt)
                    return "Password";
                return "Senha";
            }
        }
        public string Entrar
        {
            get
            {
                if (!_pt)
                    return "Log in";
                return "Entrar";
            }
        }
        public string CriarNovaConta
        {
            get
            {
                if (!_pt)
                    return "Create new account";
                return "Criar nova conta";
            }
        }
        public string Pular
        {
            get
            {
                if (!_pt)
                    return "Jump";
                return "Pular";
            }
        }
        public string Nome
        {
            get
            {
                if (!_pt)
                    return "Name";
                return "Nome";
            }
        }
        public string ConfirmarSenha
        {
            get
            {
                if (!_pt)
                    return "Confirm password";
                return "Confirmar senha";
            }
        }
        public string InscreverSe
        {
            get
            {
                if (!_pt)
                    return "Sign up";
                return "Inscrever-se";
            }
        }
        /// <summary>
        /// All three view models show this as a toast when required fields are empty or blank,
        /// before any server call.
        /// </summary>
        public string VerifiqueOsCampos
        {
            get
            {
                if (!_pt)
                    return "Check the fields";
                return "Verifique os campos";
            }
        }
        /// <summary>
        /// CadastroViewModel shows this in an alert, under the Atencao title with an OK button,
        /// when the email is already registered.
        /// </summary>
        public string UsuarioJaExistente
        {
            get
            {
                if (!_pt)
                    return "User already exist.";
                return "Usuário já existente.";
            }
        }
        public string Atencao
        {
            get
            {
                if (!_pt)
                    return "Warning";
                return "Atenção";
            }
        }
        public string OK
        {
            get
            {
                if (!_pt)
                    return "OK";
                return "OK";
            }
        }
        /// <summary>
        /// CadastroViewModel and RedefinirSenhaViewModel show this when
        /// ValidarCampoHelper.EmailValido rejects the email.
        /// </summary>
        public string FavorPreencherOEmailCorretamente
        {
            get
            {
                if (!_pt)
                    return "Please fill in the email correctly.";
                return "Favor preencher o email corretamente.";
            }
        }
        /// <summary>
        /// Shown when Senha and ConfirmarSenha differ. The comparison is exact and case-sensitive,
        /// so "Abc123" and "abc123" do not match.
        /// </summary>
        public string AConfirmacaoDeSenhaNaoConfere
        {
            get
            {
                if (!_pt)
                    return "Password confirmation does not match.";
                return "A confirmação de senha não confere.";
            }
        }
        /// <summary>
        /// Matches the Length &lt; 6 checks in sign-up and reset: five characters are refused and
        /// six pass.
        /// </summary>
        public string ASenhaDeveConterNoMinimo06Caracteres
        {
            get
            {
                if (!_pt)
                    return "The password must contain at least 06 characters.";
                return "A senha deve conter no mínimo 06 caracteres.";
            }
        }
        public string FavorPreencherASenhaCorretamente
        {
            get
            {
                if (!_pt)
                    return "Please fill in the password correctly.";
                return "Favor preencher a senha corretamente.";
            }
        }
        /// <summary>
        /// LoginViewModel shows this when the login call returns null.
        /// </summary>
        public string UsuarioOuSenhaInvalida
        {
            get
            {
                if (!_pt)
                    return "Invalid username or password.";
                return "Usuário ou senha inválida.";
            }
        }
        public string EsqueciMinhaSenha
        {
            get
            {
                if (!_pt)
                    return "forgot password";
                return "Esqueci minha senha";
            }
        }
        public string InformeSeuEnderecoDeEmail
        {
            get
            {
                if (!_pt)
                    return "Enter your email address to reset your password";
                return "Informe seu endereço de email para redefinir sua senha";
            }
        }
        public string RedefinirSenha
        {
            get
            {
                if (!_pt)
                    return "Redefine password";
                return "Redefinir senha";
            }
        }
        /// <summary>
        /// Shown when the send-code call returns false. An exception shows its own message instead.
        /// </summary>
        public string NaoFoiPossivelEnviarCodigoVerificacao
        {
            get
            {
                if (!_pt)
                    return "We were unable to send your verification code, please check your email.";
                return "Não foi possível enviar seu código de verificação, por favor verifique seu email.";
            }
        }
        public string CodigoDeVerificacaoNaoConfere
        {
            get
            {
                if (!_pt)
                    return "The verification code does not match.";
                return "O código de verificação não confere.";
            }
        }
        public string InformeOCodigoDeVerificacao
        {
            get
            {
                if (!_pt)
                    return "Enter the verification code";
                return "Informe o código de verificação";
            }
        }
        public string UmCodigoDeVerificacaoEnviado
        {
            get
            {
                if (!_pt)
                    return "A verification code has just been sent to {0}";
                return "Um código de verificação acabou de ser enviado para {0}";
            }
        }
        
        /// <summary>
        /// Shown when the server rejects the code in the confirm step.
        /// </summary>
        public string CodigoDeVerificacaoInvalido
        {
            get
            {
                if (!_pt)
                    return "Invalid verification code";
                return "Código de verificação inválido";
            }
        }
        
        public string InformeNovaSenha
        {
            get
            {
                if (!_pt)
                    return "Enter a new password";
                return "Informe uma nova senha";
            }
        }

        /// <summary>
        /// Shown when UpdateSenha returns false, and the user stays on the new-password step.
        /// </summary>
        public string NaoFoiPossivelRedefinirSenha
        {
            get
            {
                if (!_pt)
                    return "We were unable to reset your password. Try again.";
                return "Não foi possível redefinir sua senha. Tente novamente.";
            }
        }
        
        public string Continuar
        {
            get
            {
                if (!_pt)
                    return "Continue";
                return "Continuar";
            }
        }
    }
}
