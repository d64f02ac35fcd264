/*
 * Accepts text, after trimming, with a single @ and a domain whose last dot-separated part is
 * non-empty; null fails.
 */
using System.Text.RegularExpressions;

namespace Base.Helpers
{
    public class ValidarCampoHelper
    {
        public bool EmailValido(string email)
        {
            return email != null && Regex.IsMatch(email.Trim(), @"^[^@\s]+@[^@\s]+\.[^@\s.]+$");
        }
    }
}
