/*
 * Contract for shared settings: a ConfiguracaoModel, an IUsuario, App and DB strings, and two
 * integer values. It also has setup, update, synchronisation and removal methods that take at most
 * one argument each.
 */
using Base.Models.Configuracao;

namespace Base.Interfaces
{
    public interface IConfiguracaoBase
    {
        ConfiguracaoModel ConfiguracaoModel { get; set; }
        IUsuario UsuarioModel { get; set; }
        string App { get; set; }
        string DB { get; set; }
        int SecondsTimeoutApi { get; set; }
        int quantidadeMostrarAnuncio { get; set; }

        void RegisterTypes();
        void Init();
        void AtualizarConfiguracao(bool mostrarAnuncio);
        void AtualizarUsuarioLogado(IUsuario usuarioModel);
        void Sincronizar();
        void RemoverAllUsuario();
    }
}
