/*
 * Plain data for a device: its code, user code, token and status.
 */
namespace Base.Models
{
    public class DeviceModel
    {
        public int Codigo { get; set; }
        public int CodigoUsuario { get; set; }
        public string Token { get; set; }
        public string Situacao { get; set; }
    }
}
