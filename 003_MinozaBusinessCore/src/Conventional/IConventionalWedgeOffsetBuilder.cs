/*
 * Edits the three wedge offset components as bounded values, then builds a ConventionalWedgeOffset
 * after Reset or Initialize from an existing offset.
 */
using BaseUtil.Net.Value;

namespace Minoza.BusinessCore.Conventional
{
    public interface IConventionalWedgeOffsetBuilder
    {
        IBoundedValue<double> Primary { get; }
        IBoundedValue<double> Secondary { get; }
        IBoundedValue<double> Tertiary { get; }

        void Reset();
        void Initialize(IConventionalWedgeOffset offset);
        ConventionalWedgeOffset BuildResult();
    }
}
