/*
 * Declares one awaitable method that takes no arguments and returns a Stream.
 */
using System.IO;
using System.Threading.Tasks;

namespace Base.Interfaces
{
    public interface IGaleria
    {
        Task<Stream> RetornaArquivo();
    }
}
