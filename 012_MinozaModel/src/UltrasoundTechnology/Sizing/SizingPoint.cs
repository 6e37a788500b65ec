/*
 * Plain mutable point pairing a position with an amplitude; the constructor stores time as
 * Position and gain as Amplitude.
 */
namespace Minoza.Model.UltrasoundTechnology.Sizing
{
    public class SizingPoint : ISizingPoint
    {
        public double Position
        {
            get; set;
        }

        public double Amplitude
        {
            get; set;
        }

        public SizingPoint(double time, double gain)
        {
            this.Position = time;
            this.Amplitude = gain;
        }
    }
}
