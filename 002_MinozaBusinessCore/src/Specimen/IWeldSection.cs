/*
 * Gives a weld section one bounded height; angular sections extend it.
 */
using BaseUtil.Net.Value;

namespace Minoza.BusinessCore.Specimen
{
    public interface IWeldSection
    {
        IBoundedValue<double> Height { get; }
    }
}
