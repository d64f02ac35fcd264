/*
 * Reads and writes UsuarioModel rows through the inherited Conn, with one sqlite-net call per
 * method.
 */
using System.Collections.Generic;
using Aplicativo.Login.Models;
using Aplicativo.Login.Services;
using Aplicativo.Login.Repository.Interfaces;
using System.Linq;
using Base.Interfaces;
using Base.BaseApp;
using Base.Services.Base;

namespace Aplicativo.Login.Repository
{
    public class UsuarioRepository: BaseRepository, IUsuarioRepository
    {
        public List<UsuarioModel> FindAll()
        {
            return Conn.Table<UsuarioModel>().ToList();
        }

        public UsuarioModel Find(int id)
        {
            // Matches Codigo, not the primary key: Find(5) returns the row whose Codigo is 5
            // whatever its Id, or null when there is none.
            return Conn.Table<UsuarioModel>().Where(i => i.Codigo == id).FirstOrDefault();
        }

        public UsuarioModel FirstOrDefault()
        {
            // Returns null when the table is empty.
            return Conn.Table<UsuarioModel>().FirstOrDefault();
        }
        
        public int Update(UsuarioModel item)
        {
            // sqlite-net finds the row by the primary key Id, so an item whose Id matches no row
            // updates nothing and returns 0.
            return Conn.Update(item);
        }

        public int Insert(UsuarioModel item)
        {
            return Conn.Insert(item);
        }

        public void DeleteAll()
        {
            Conn.DeleteAll<UsuarioModel>();
        }
    }
}
