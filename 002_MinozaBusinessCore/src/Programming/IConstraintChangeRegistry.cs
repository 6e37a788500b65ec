/*
 * Adds and removes IConstraintChangeListener instances to be notified of state constraint changes.
 */
namespace Minoza.BusinessCore.Programming
{
    public interface IConstraintChangeRegistry
    {
        void AddChangeListener(IConstraintChangeListener listener);
        void RemoveChangeListener(IConstraintChangeListener listener);
    }
}
