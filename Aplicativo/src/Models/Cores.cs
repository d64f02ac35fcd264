/*
 * Holds fixed hex color strings that are shared through the static Cores.Current instance. The
 * setters are private, so the values can change only inside this class.
 */
namespace Aplicativo.Models
{
    public class Cores
    {
        public static Cores Current = new Cores();

        public string CorAzul { get; private set; } = "#2196F3";
        public string CorVermelho { get; private set; } = "#e60000";
        public string CorVerde { get; private set; } = "#00e600";
        public string CorAmarelo { get; private set; } = "#e6e600";
        public string CorAzulEscuro { get; private set; } = "#0000e6";
        public Cores()
        {

        }
    }
}
