/*
 * Read-only pair of double values: a position and its amplitude.
 */
namespace Minoza.Model.UltrasoundTechnology.Sizing.Dac
{
    public interface ISizingPoint
    {
        double Position { get; }
        double Amplitude { get; }
    }
}
