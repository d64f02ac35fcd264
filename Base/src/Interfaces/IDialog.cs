/*
 * UI contract: awaitable members show or remove loading indicators and dialogs, show toasts, input
 * prompts and lists, vibrate, copy and share text. Synchronous members handle orientation, the
 * status bar, the keyboard and keeping the screen on.
 */
using Base.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Base.Interfaces
{
    public interface IDialog
    {
        Task MostrarToast(string toastString);
        Task MostrarLoading();
        Task RemoverLoading();
        Task MostrarLoadingText();
        Task RemoverLoadingText();
        Task MostrarDialog();
        Task RemoverDialog();
        /// <summary>
        /// eventoOK takes a string; the contract leaves open when it is called and what it
        /// receives.
        /// </summary>
        Task MostrarInput(string titulo, string textoInput, Action<string> eventoOK);
        Task Vibrar(int miliseconds);
        Task CopyText(string texto);
        Task Share(string texto);
        /// <summary>
        /// ItemClick is an EventHandler with an int argument, and each implementation decides when
        /// it is raised.
        /// </summary>
        Task InitLista(string titulo, List<ItemLista> iten, EventHandler<int> ItemClick);
        void ManterTelaAtiva(bool manter);
        void ChangeOrientation(bool portrait);
        bool PortraitOrientation();
        void ChangeInitScreenOrientation();
        void SetDefaltScreenOrientation();
        void RemoverStatusBar(bool mostrar);
        void HideKeyboard();
        Task<string> GetIDFireBase();
    }
}
