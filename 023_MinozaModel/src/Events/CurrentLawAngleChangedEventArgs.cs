namespace Minoza.Model.Events
{
    using System;

    /// <summary>
    /// Event arguments to CurrentLawAngleChanged event.
    /// </summary>
    [Obsolete]
    internal class CurrentLawAngleChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Current refracted angle (degree).
        /// </summary>
        public double RefractedAngle;

        /// <summary>
        /// Initializes a new instance of the CurrentLawAngleChangedEventArgs class.
        /// </summary>
        /// <param name="refractedAngle">Current refracted angle (degree).</param>
        public CurrentLawAngleChangedEventArgs(double refractedAngle)
        {
            // Stored as given, in degrees, with no normalisation or range check.
            this.RefractedAngle = refractedAngle;
        }
    }
}
