/*
 * Declares one lookup that takes a database name string and returns a string.
 */
namespace Base.Interfaces
{
    public interface IConfiguracaoDB
    {
        string BuscarLocalArquivo(string nomeBanco);
    }
}
