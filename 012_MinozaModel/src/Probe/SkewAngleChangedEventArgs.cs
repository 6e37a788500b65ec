/*
 * Event data for a skew angle change, carrying the previous and the new angle as read-only doubles
 * that only the constructor sets.
 */
namespace Minoza.Model.Probe
{
    using System;

    public sealed class SkewAngleChangedEventArgs : EventArgs
    {
        public double PreviousSkewAngle { get; }

        public double SkewAngle { get; }

        public SkewAngleChangedEventArgs(double previousSkewAngle, double skewAngle)
        {
            this.PreviousSkewAngle = previousSkewAngle;
            this.SkewAngle = skewAngle;
        }
    }
}
