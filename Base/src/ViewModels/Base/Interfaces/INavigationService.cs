/*
 * Navigation contract: the PushMain overloads are synchronous, while PushAsync and both pops are
 * awaitable; overloads with params forward optional object arguments.
 */
using System.Threading.Tasks;

namespace Base.ViewModels.Base.Interfaces
{
    public interface INavigationService
    {
        void PushMain<T>();
        Task PushAsync<T>();
        void PushMain<T>(params object[] args);
        Task PushAsync<T>(params object[] args);
        Task PopAsync();
        Task PopToRootAsync();
    }
}
