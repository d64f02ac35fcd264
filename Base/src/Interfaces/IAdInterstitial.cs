/*
 * Declares one awaitable Display operation that takes no arguments and returns no value.
 */
using System.Threading.Tasks;

namespace Base.Interfaces
{
    public interface IAdInterstitial
    {
        Task Display();
    }
}
