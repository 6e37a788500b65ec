/*
 * Redeclares a read-only sizing point's position and value with setters so they can be edited.
 */
using Minoza.Model.UltrasoundTechnology.Sizing;

namespace Minoza.BusinessCore.Calibration
{
    public interface ISizingPoint : IReadOnlySizingPoint
    {
        new double Position { get; set; }

        new double Value { get; set; }
    }
}
