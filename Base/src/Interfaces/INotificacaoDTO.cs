/*
 * Declares one untyped Get that maps an object context to an object.
 */
namespace Base.Interfaces
{
    public interface INotificacaoDTO
    {
        object Get(object context);
    }
}
