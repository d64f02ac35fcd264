/*
 * Declares one awaitable Insert that takes a DeviceModel and returns an integer.
 */
using Base.Models;
using System.Threading.Tasks;

namespace Base.Interfaces
{
    public interface IDeviceService
    {
        Task<int> Insert(DeviceModel device);
    }
}
