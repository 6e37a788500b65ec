/*
 * Counterbore slope described by four bounded values: offset, width, height and angle.
 */
using BaseUtil.Net.Value;

namespace Minoza.BusinessCore.Specimen
{
    public interface ICounterbore
    {
        IBoundedValue<double> SlopeOffset { get; }

        IBoundedValue<double> SlopeWidth { get; }

        IBoundedValue<double> SlopeHeight { get; }

        IBoundedValue<double> SlopeAngle { get; }
    }
}
