/*
 * Calls the RecuperarSenha endpoints through HttpClientService and returns the server's bool for
 * each step of the reset flow.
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
    public class RecuperarSenhaService: IRecuperarSenhaService
    {
        public async Task<bool> EnviarEmailCodigoVerificacao(string email, string app)
        {
            return await HttpClientService.Instance.Get<bool>("api/RecuperarSenha/" + Uri.EscapeDataString(email) + "/NA/" + Uri.EscapeDataString(app));
        }

        public async Task<bool> ValidarCodigoVerificacao(string email, string codigo)
        {
            return await HttpClientService.Instance.Get<bool>("api/RecuperarSenha/" + Uri.EscapeDataString(email) + "/" + Uri.EscapeDataString(codigo));
        }
    }
}
