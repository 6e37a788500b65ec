/*
 * Exposes a Constraint per ConstraintField, a disabled flag and a constraint-change registry.
 */
namespace Minoza.BusinessCore.Programming
{
    public interface IStateConstraints
    {
        Constraint GetConstraint(ConstraintField whichProperty);

        bool IsDisabled { get; set; }

        IConstraintChangeRegistry ConstraintChangeRegistry { get; set; }
    }
}
