/*
 * Declares one contract with a single parameterless, void Execute method.
 */
namespace Base.Interfaces
{
    public interface IAction
    {
        void Execute();
    }
}
