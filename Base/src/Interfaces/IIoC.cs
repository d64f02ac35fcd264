/*
 * Type registration and resolution contract; the two-parameter overload requires T to implement
 * IT.
 */
namespace Base.Interfaces
{
    public interface IIoC
    {
        void RegisterType<T>();
        void RegisterType<T, IT>() where T : IT;
        void RegisterType<T>(T obj);
        void Build();
        T Resolve<T>();
    }
}
