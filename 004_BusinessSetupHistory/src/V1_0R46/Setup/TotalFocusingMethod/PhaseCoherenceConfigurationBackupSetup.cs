/*
 * Keeps a backup of phase coherence settings: envelope and TCG flags, an uncalibrated area and
 * sizing curves. The flags are compared exactly, the area through the static object.Equals, and
 * the curves through a helper that accepts null lists.
 */
namespace BusinessSetupHistory.V1_0R46.Setup.TotalFocusingMethod
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class PhaseCoherenceConfigurationBackupSetup : IEquatable<PhaseCoherenceConfigurationBackupSetup>
    {
        public bool IsEnvelopeEnabled;
        public UncalibratedAreaSetup UncalibratedArea = new UncalibratedAreaSetup();
        public List<SizingCurveSetup> SizingCurveSetups = new List<SizingCurveSetup>();
        public bool IsTcgCalibrated;

        public bool Equals(PhaseCoherenceConfigurationBackupSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(other, this))
            {
                return true;
            }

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
            // Constant hash, so instances that Equals accepts always share a hash code.
            return 0;
        }

        /// <summary>
        /// Two null lists are equal and a single null is not. Otherwise curves are compared
        /// pairwise in order through SizingCurveSetup.Equals. Example: null against an empty list
        /// returns false, while two empty lists return true.
        /// </summary>
        private static bool AreSizingCurveSetupsEqual(
            IReadOnlyList<SizingCurveSetup> first,
            IReadOnlyList<SizingCurveSetup> second)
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
