/*
 * Abstract base for state constraint sets: subclasses map each field to a constraint, while the
 * disabled flag and listener registry are stored as given.
 */
namespace Minoza.BusinessCore.Programming.StateConstraints
{
    internal abstract class StateConstraintsBase : IStateConstraints
    {
        public abstract Constraint GetConstraint(ConstraintField whichProperty);

        public bool IsDisabled { get; set; }

        public IConstraintChangeRegistry ConstraintChangeRegistry { get; set; }
    }
}
