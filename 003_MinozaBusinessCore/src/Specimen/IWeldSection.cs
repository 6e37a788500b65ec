/*
 * Weld section with just a bounded height. Angular sections add an angle.
 */
using BaseUtil.Net.Value;

namespace Minoza.BusinessCore.Specimen
{
    public interface IWeldSection
    {
        IBoundedValue<double> Height { get; }
    }
}
