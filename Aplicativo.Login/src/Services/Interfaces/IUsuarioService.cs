/*
 * Contract for the remote user calls. CadastroViewModel treats true from Get(Email) as an email
 * already registered, and LoginViewModel treats a null from Get(Email, Senha) as a failed login.
 */
using System.Threading.Tasks;
using Aplicativo.Login.Models;

namespace Aplicativo.Login.Services.Interfaces
{
    public interface IUsuarioService
    {
        Task<bool> Get(string Email);
        Task<UsuarioModel> Get (string Email, string Senha);
        Task<int> Insert(UsuarioModel usuario);
        Task<bool> Update(UsuarioModel usuario);
        Task<bool> UpdateSenha(string email, string senha, string token);
    }
}
