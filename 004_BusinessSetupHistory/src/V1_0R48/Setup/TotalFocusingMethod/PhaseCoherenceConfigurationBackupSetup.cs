using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R48.Setup.TotalFocusingMethod
{
    /// <summary>
    /// Phase coherence options: envelope, TCG calibration, uncalibrated area and sizing curves.
    /// </summary>
    public class PhaseCoherenceConfigurationBackupSetup : IEquatable<PhaseCoherenceConfigurationBackupSetup>
    {
        /// <summary>
        /// Gets a value indicating whether an envelope component is applied to phase coherence result.
        /// </summary>
        public bool IsEnvelopeEnabled;

        /// <summary>
        /// Gets the uncalibrated area.
        /// </summary>
        public UncalibratedAreaSetup UncalibratedArea = new UncalibratedAreaSetup();

        /// <summary>
        /// Gets a value indicating whether the results of phase coherence are previously calibrated in time correction gate.
        /// </summary>
        public bool IsTcgCalibrated;

        /// <summary>
        /// Gets the sizing curve setups.
        /// </summary>
        public List<SizingCurveSetup> SizingCurveSetups = new List<SizingCurveSetup>();

        public bool Equals(PhaseCoherenceConfigurationBackupSetup other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(other, this)) return true;
            // Static Equals makes two null uncalibrated areas equal.
            return IsEnvelopeEnabled == other.IsEnvelopeEnabled &&
                   IsTcgCalibrated == other.IsTcgCalibrated &&
                   Equals(UncalibratedArea, other.UncalibratedArea) &&
                   AreSizingCurveSetupsEqual(SizingCurveSetups, other.SizingCurveSetups);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as PhaseCoherenceConfigurationBackupSetup);
        }

        public override int GetHashCode()
        {
            // Every instance hashes to 0, which stays consistent with the value-based Equals
            // whatever the fields hold.
            return 0;
        }

        /// <summary>
        /// Two null lists are equal and one null list differs. Otherwise comparison is ordered, so
        /// an empty list differs from null.
        /// </summary>
        private static bool AreSizingCurveSetupsEqual(IReadOnlyList<SizingCurveSetup> first, IReadOnlyList<SizingCurveSetup> second)
        {
            if (first == null && second == null)
            {
                return true;
            }

            if (first == null || second == null)
            {
                return false;
            }

            return first.SequenceEqual(second);
        }
    }
}
