/*
 * Weld section that adds a bounded angle to the height it inherits.
 */
using BaseUtil.Net.Value;

namespace Minoza.BusinessCore.Specimen
{
    public interface IAngularWeldSection: IWeldSection
    {
        IBoundedValue<double> Angle { get; }
    }
}
