/*
 * Names the four corner positions a counterbore can take and describes a counterbore slope by
 * bounded offset, width, height and angle.
 */
using BaseUtil.Net.Value;

namespace Minoza.BusinessCore.Specimen
{
    public enum CounterboreType
    {
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }

    public interface ICounterbore
    {
        IBoundedValue<double> SlopeOffset { get; }
        IBoundedValue<double> SlopeWidth { get; }
        IBoundedValue<double> SlopeHeight { get; }
        IBoundedValue<double> SlopeAngle { get; }
    }
}
