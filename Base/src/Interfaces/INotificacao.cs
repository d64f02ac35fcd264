/*
 * Awaitable contract to send a NotificacaoModel or to cancel a notification by its integer id.
 */
using Base.Models.Notificacao;
using System.Threading.Tasks;

namespace Base.Interfaces
{
    public interface INotificacao
    {
        Task EnviarNotificacao(NotificacaoModel notificacaoModel);
        Task CancelarNotificacao(int id);
    }
}
