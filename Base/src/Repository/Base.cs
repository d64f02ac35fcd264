/*
 * Each repository instance opens its own SQLite connection to the configured database file, then
 * has the subclass create its tables; Dispose closes that connection.
 */
using Base.Interfaces;
using Base.Models.Configuracao;
using SQLite;
using System;
using Xamarin.Forms;

namespace Base.Repository
{
    public abstract class Base : IDisposable
    {
        public SQLiteConnection Conn { get; }


        public Base()
        {
            var conf = DependencyService.Get<IConfiguracaoDB>();
            var arquivo = BaseApp.IoC.Resolve<IConfiguracaoBase>().DB;
            var pathDB = conf.BuscarLocalArquivo(arquivo);
            Conn = new SQLiteConnection(pathDB, SQLiteOpenFlags.Create | SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.FullMutex, true);
            Conn.BusyTimeout = new TimeSpan(0, 0, 0, 2); // 2 sec timeout
            // Runs from the base constructor, before any subclass constructor body, so overrides
            // may rely only on Conn.
            CreateTable();
        }

        public abstract void CreateTable();

        public void Dispose()
        {
            Conn.Close();
        }
    }
}
