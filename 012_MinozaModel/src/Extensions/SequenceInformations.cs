/*
 * Describes a sequence by its bounds, its step and whether that step is constant; as a mutable
 * struct it is copied on assignment.
 */
namespace Minoza.Model.Extensions
{
    internal struct SequenceInformations<T>
    {
        public T Minimum;
        public T Maximum;
        public bool IsStepConstant;
        public T Step;
    }
}
