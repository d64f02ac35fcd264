/*
 * Contract for local storage of UsuarioModel rows. Find takes a Codigo, not the table's Id, and
 * Insert and Update return the number of rows affected.
 */
using System.Collections.Generic;
using Aplicativo.Login.Models;

namespace Aplicativo.Login.Repository.Interfaces
{
    public interface IUsuarioRepository
    {
        UsuarioModel FirstOrDefault();
        List<UsuarioModel> FindAll();
        UsuarioModel Find(int id);
        int Update(UsuarioModel item);
        int Insert(UsuarioModel item);

        void DeleteAll();
    }
}
