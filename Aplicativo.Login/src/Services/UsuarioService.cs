/*
 * Maps each user operation onto an api/Usuario request through HttpClientService and returns the
 * deserialized result as is.
 */
using System;
using System.Threading.Tasks;
using Aplicativo.Login.Models;
using Aplicativo.Login.Repository.Interfaces;
using Aplicativo.Login.Services.Interfaces;
using Base.BaseApp;
using Base.Interfaces;
using Base.Services.Base;

namespace Aplicativo.Login.Services
{
    public class UsuarioService: IUsuarioService
    {
        public async Task<UsuarioModel> Get(string Email, string Senha)
        {
            // Credentials go in the POST body as an anonymous object with Email and Senha members,
            // not in the URL.
            return await HttpClientService.Instance.Post<UsuarioModel>("api/Usuario/Login", new { Email, Senha });
        }

        public async Task<bool> Get(string Email)
        {
            // The email is escaped because it becomes a path segment. CadastroViewModel refuses
            // sign-up when this returns true.
            return await HttpClientService.Instance.Get<bool>("api/Usuario/" + Uri.EscapeDataString(Email));
        }
        
        public async Task<int> Insert(UsuarioModel usuario)
        {
            // CadastroViewModel closes its page only when this result is above 0.
            return await HttpClientService.Instance.Post<int>("api/Usuario", usuario);
        }
        
        public async Task<bool> Update(UsuarioModel usuario)
        {
            return await HttpClientService.Instance.Put<bool>("api/Usuario", usuario);
        }
        
        public async Task<bool> UpdateSenha(string email, string senha, string token)
        {
            // Token carries the verification code the user confirmed in RedefinirSenhaViewModel.
            return await HttpClientService.Instance.Put<bool>("api/Usuario/Senha", new { Email = email, Senha = senha, Token = token });
        }
    }
}
