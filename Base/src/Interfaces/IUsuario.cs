/*
 * User shape: integer Codigo and CodigoDevice, and string Nome and TokenDevice, all read-write.
 */
namespace Base.Interfaces
{
    public interface IUsuario
    {
        int Codigo { get; set; }
        string Nome { get; set; }
        string TokenDevice { get; set; }
        int CodigoDevice { get; set; }
    }
}
