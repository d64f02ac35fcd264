/*
 * File contract keyed by file name: get a local path, write text, read text, or delete.
 */
namespace Base.Interfaces
{
    public interface IFileHelper
    {
        string GetLocalFilePath(string filename);
        bool Gravar(string filename, string text);
        string Ler(string filename);
        bool Deletar(string filename);
    }
}
