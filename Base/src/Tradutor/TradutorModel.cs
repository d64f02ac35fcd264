/*
 * Supplies user-facing strings in Portuguese or English, chosen once from the UI culture when an
 * instance is built. The shared Current instance is created when the type initializes, and its
 * constructor also sets the static Culture to match.
 */
using System.Globalization;

namespace Base.Tradutor
{
    public class TradutorModel
    {
        public static CultureInfo Culture;
        bool _pt { get; set; }

        public TradutorModel()
        {
            var isoCode = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            // Any language other than Portuguese, such as "es", falls back to English.
            _pt = isoCode == "pt";
            Culture = _pt ? new CultureInfo("pt") : new CultureInfo("en");
        }

        public string MensagemErro
        {
            get
            {
                return _pt ? "Sem acesso, verifique sua conexão e tente novamente." :
                    "Without access, check your connection and try again.";
            }
        }

        public string Oferecer
        {
            get
            {
                return _pt ? "Você poderia me oferecer" :
                    "Could you offer me";
            }
        }

        public string Obrigado
        {
            get
            {
                return _pt ? "Obrigado!" : "Thanks!";
            }
        }

        public string RemoverAnuncios
        {
            get
            {
                return _pt ? "Remover anúncios" : "Remove ads";
            }
        }

        public string AnunciosRemovido
        {
            get
            {
                return _pt ? "Anúncios removido." : "Ads removed.";
            }
        }

        public string OK
        {
            get
            {
                return _pt ? "OK" : "OK";
            }
        }

        /// <summary>
        /// Built at type initialization, so Current keeps the language it found then, even if the
        /// UI culture changes later.
        /// </summary>
        public static TradutorModel Current = new TradutorModel();
    }
}
