/*
 * Receives new state constraints and returns a bool to its caller.
 */
namespace Minoza.BusinessCore.Programming
{
    public interface IConstraintChangeListener
    {
        bool OnStateConstraintsChanged(IStateConstraints newConstraints);
    }
}
