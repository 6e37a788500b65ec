/*
 * Event data that carries one refracted angle, held in a public field set by the constructor.
 */
using System;

namespace Minoza.Model.Events
{
    internal class CurrentLawAngleChangedEventArgs : EventArgs
    {
        internal CurrentLawAngleChangedEventArgs(double refractedAngle)
        {
            RefractedAngle = refractedAngle;
        }

        public double RefractedAngle;
    }
}
