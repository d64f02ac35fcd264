/*
 * Contract for view models that gathers alerts, toasts, loading and input prompts, vibration,
 * clipboard and sharing, notifications, purchases, ads, file access and screen control in one
 * place. Many members have the same signatures as members of IDialog and IFileHelper.
 */
using Base.Models.Notificacao;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Base.ViewModels.Base.Interfaces
{
    public interface IDialogService
    {
        Task DisplayAlert(string titulo, string texto, string cancelar);
        /// <summary>
        /// The four-argument overload returns a bool answer, while the three-argument overload
        /// returns nothing.
        /// </summary>
        Task<bool> DisplayAlert(string titulo, string texto, string ok, string cancelar);
        Task MostrarToast(string toastString);
        Task MostrarLoading();
        Task RemoverLoading();
        Task MostrarInput();
        Task RemoveInput();
        /// <summary>
        /// Callers that omit the argument get 100; C# inserts defaults at the call site, so
        /// changing the value requires callers to be recompiled.
        /// </summary>
        Task Vibrar(int miliseconds = 100);
        Task CopyText(string texto);
        Task Share(string texto);
        Task MostrarAnuncioIntential();
        Task MostrarInput(string titulo, string textoInput, Action<string> eventoOK);
        Task EnviarNotificacao(NotificacaoModel notificacaoModel);
        Task CancelarNotificacao(int id);
        /// <summary>
        /// Takes the whole list of NotificacaoModel, unlike CancelarNotificacao, which takes a
        /// single integer id.
        /// </summary>
        Task CancelarTodasNotificacao(List<NotificacaoModel> notificacao);
        Task Comprar();
        /// <summary>
        /// Unlike MostrarAnuncioIntential, this method returns a bool result to the caller.
        /// </summary>
        Task<bool> MostrarAnuncio();
        bool Gravar(string filename, string text);
        string Ler(string filename);
        bool Deletar(string filename);
        void ManterTelaAtiva(bool manter);
        void ChangeOrientation(bool portrait);
        bool PortraitOrientation();
        void ChangeInitScreenOrientation();
        void SetDefaltScreenOrientation();
        void RemoverStatusBar(bool mostrar);
        void HideKeyboard();
        Task AtualizarDevice(bool inativo);
    }
}
