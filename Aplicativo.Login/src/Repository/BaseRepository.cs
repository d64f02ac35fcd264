/*
 * Subclass of the shared base repository whose CreateTable override makes Conn build the Usuario
 * table from UsuarioModel's attributes.
 */
using Aplicativo.Login.Models;
using SQLite;
using Xamarin.Forms;

namespace Aplicativo.Login.Repository
{
    public class BaseRepository : Base.Repository.Base
    {
        public override void CreateTable()
        {
            Conn.CreateTable<UsuarioModel>();
        }
    }
}
