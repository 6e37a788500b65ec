/*
 * Extends a weld section's height with a bounded angle value.
 */
using BaseUtil.Net.Value;

namespace Minoza.BusinessCore.Specimen
{
    public interface IAngularWeldSection : IWeldSection
    {
        IBoundedValue<double> Angle { get; }
    }
}
