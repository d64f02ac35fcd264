/*
 * Concrete repository base that makes sure the ConfiguracaoModel table exists whenever a
 * repository is built.
 */
using Base.Interfaces;
using Base.Models.Configuracao;
using Base.Services;

namespace Base.Repository
{
    public class BaseRepository : Base
    {
        public override void CreateTable()
        {
            Conn.CreateTable<ConfiguracaoModel>();
        }
    }
}
