/*
 * Declares one awaitable, argument-free method that returns a string, named as an ID.
 */
using System.Threading.Tasks;

namespace Base.Interfaces
{
    public interface IDeviceFireBase
    {
        Task<string> GetIDFireBase();
    }
}
