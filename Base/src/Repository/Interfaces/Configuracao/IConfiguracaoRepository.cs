/*
 * Synchronous ConfiguracaoModel store: FirstOrDefault returns one model, Update and Insert return
 * integers, and DeleteAll clears entries.
 */
using Base.Models.Configuracao;

namespace Base.Repository.Interfaces.Configuracao
{
    public interface IConfiguracaoRepository
    {
        ConfiguracaoModel FirstOrDefault();
        int Update(ConfiguracaoModel item);
        int Insert(ConfiguracaoModel item);
        void DeleteAll();
    }
}
