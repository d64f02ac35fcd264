/*
 * Formats Brazilian document and phone numbers by pouring the input's digits into a mask, where
 * each 0 takes the next digit.
 */
using System.Linq;
using System.Text;

namespace Base.Helpers
{
    /// <summary>
    /// Masks typed digits; partial input gets the part of the mask its digits reach.
    /// </summary>
    public class MascaraCampoHelper
    {
        public string FormatCPF(string texto)
        {
            return Aplicar(texto, "000.000.000-00");
        }

        public string FormatCNPJ(string texto)
        {
            return Aplicar(texto, "00.000.000/0000-00");
        }

        public string FormatarCelular(string texto)
        {
            return Aplicar(texto, "(00) 00000-0000");
        }

        /// <summary>
        /// Up to 11 digits is a CPF, more is a CNPJ.
        /// </summary>
        public string FormatarCPFCNPJ(string texto)
        {
            return Digitos(texto).Length <= 11 ? FormatCPF(texto) : FormatCNPJ(texto);
        }

        public string GetTituloPrimeiraLetraMaiusculo(string texto)
        {
            if (string.IsNullOrEmpty(texto))
                return texto;
            // Only the first character changes; the rest keeps its case.
            return char.ToUpper(texto[0]) + texto.Substring(1);
        }

        private static string Digitos(string texto)
        {
            // Every non-digit, including mask characters already present, is dropped, so
            // reformatting a masked value gives the same result. Null counts as empty.
            return new string((texto ?? "").Where(char.IsDigit).ToArray());
        }

        private static string Aplicar(string texto, string mascara)
        {
            var digitos = Digitos(texto);
            var resultado = new StringBuilder();
            int i = 0;
            foreach (var c in mascara)
            {
                // Literal characters are written only while digits remain. For example, "1234" on
                // the mask 000.000.000-00 gives "123.4", with no separator after the last digit.
                if (i == digitos.Length)
                    break;
                resultado.Append(c == '0' ? digitos[i++] : c);
            }
            return resultado.ToString();
        }
    }
}
