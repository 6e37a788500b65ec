/*
 * Is a sizing curve built from a default point at position 0 with ratio 1. Clone builds a fresh
 * curve and replaces its points with this curve's Points by calling Swap.
 */
using Minoza.Model.UltrasoundTechnology.Sizing;

namespace Minoza.BusinessCore.Calibration.Dac
{
    internal sealed class DistanceAmplitudeCorrection : SizingCurve
    {
        public DistanceAmplitudeCorrection()
            : base(DistanceAmplitudeCorrection.DefaultPosition, DistanceAmplitudeCorrection.DefaultAmplitudeRatio)
        {
        }

        internal DistanceAmplitudeCorrection Clone()
        {
            DistanceAmplitudeCorrection dac = new DistanceAmplitudeCorrection();
            dac.Swap(Points);
            return dac;
        }

        private const double DefaultPosition = 0;
        private const double DefaultAmplitudeRatio = 1;
    }
}
