/*
 * Registers a device with the API and returns the code the server sends back; any failure,
 * including a non-success status, becomes 0.
 */
using Base.Interfaces;
using Base.Models;
using Base.Services.Base;
using System;
using System.Threading.Tasks;

namespace Base.Services.Device
{
    public class DeviceService : IDeviceService
    {
        public async Task<int> Insert(DeviceModel device)
        {
            try
            {
                return await HttpClientService.Instance.Post<int>
                    ("api/Device", device);
            }
            catch
            {
                return 0;
            }
        }
    }
}
