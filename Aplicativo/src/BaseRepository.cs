/*
 * Creates the local appointment and configuration tables by overriding the base repository's
 * table-creation hook.
 */
using Aplicativo.Models;
using Base.Models.Configuracao;
using Base.Repository;

namespace Aplicativo
{
    public class BaseRepository: Base.Repository.Base
    {
        public override void CreateTable()
        {
            Conn.CreateTable<Agendamento>();
            Conn.CreateTable<ConfiguracaoModel>();                       
        }
    }
}
