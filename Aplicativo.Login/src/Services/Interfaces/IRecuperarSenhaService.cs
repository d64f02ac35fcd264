/*
 * Contract for the two password-recovery calls: send a verification code to an email, then check a
 * code against that email.
 */
using System.Threading.Tasks;
using Aplicativo.Login.Models;

namespace Aplicativo.Login.Services.Interfaces
{
    public interface IRecuperarSenhaService
    {
        Task<bool> EnviarEmailCodigoVerificacao(string email, string app);
        Task<bool> ValidarCodigoVerificacao(string email, string codigo);
    }
}
