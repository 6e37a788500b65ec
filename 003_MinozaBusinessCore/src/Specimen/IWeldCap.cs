/*
 * Weld cap given by a bounded height and width.
 */
using BaseUtil.Net.Value;

namespace Minoza.BusinessCore.Specimen
{
    public interface IWeldCap
    {
        IBoundedValue<double> Height { get; }

        IBoundedValue<double> Width { get; }
    }
}
