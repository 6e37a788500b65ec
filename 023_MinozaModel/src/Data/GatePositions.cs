/*
 * Holds a gate's start, width and threshold as plain settable doubles.
 */
namespace Minoza.Model.Data
{
    public struct GatePositions
    {
        public double Start { get; set; }

        public double Width { get; set; }

        public double Threshold { get; set; }
    }
}
