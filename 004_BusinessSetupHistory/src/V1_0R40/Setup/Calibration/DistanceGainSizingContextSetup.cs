using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R40.Setup.Calibration
{
    /// <summary>
    /// Distance gain sizing curve of one context, as points of time and value.
    /// </summary>
    public class DistanceGainSizingContextSetup : IEquatable<DistanceGainSizingContextSetup>
    {
        public List<SizingPointSetup> Curve = new List<SizingPointSetup>();

        public bool Equals(DistanceGainSizingContextSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Two missing curves match; a missing curve never matches a present one.
            return Curve == null || other.Curve == null
                ? Curve == other.Curve
                : Curve.SequenceEqual(other.Curve);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as DistanceGainSizingContextSetup);
        }

        public override int GetHashCode() => 0;
    }
}
