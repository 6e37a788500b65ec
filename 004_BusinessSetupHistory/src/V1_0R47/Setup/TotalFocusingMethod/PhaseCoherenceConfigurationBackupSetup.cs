/*
 * Keeps the envelope and TCG-calibration flags, an uncalibrated area and a list of sizing curves,
 * and compares them field by field. A null area or list is tolerated when both sides are null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R47.Setup.TotalFocusingMethod
{
    public class PhaseCoherenceConfigurationBackupSetup : IEquatable<PhaseCoherenceConfigurationBackupSetup>
    {
        public bool IsEnvelopeEnabled;
        public bool IsTcgCalibrated;
        public UncalibratedAreaSetup UncalibratedArea = new UncalibratedAreaSetup();
        public List<SizingCurveSetup> SizingCurveSetups = new List<SizingCurveSetup>();

        #region IEquatable

        public bool Equals(PhaseCoherenceConfigurationBackupSetup other)
        {
            if (other == null) { return false; }
            // No == operator is declared in this class, so this is a reference check.
            if (other == this) { return true; }
            return IsEnvelopeEnabled == other.IsEnvelopeEnabled
                    && IsTcgCalibrated == other.IsTcgCalibrated
                    && Equals(UncalibratedArea, other.UncalibratedArea)
                    && AreSizingCurveSetupsEqual(SizingCurveSetups, other.SizingCurveSetups);
        }
        public override bool Equals(object obj) { return Equals(obj as PhaseCoherenceConfigurationBackupSetup); }

        /// <summary>
        /// Two null lists match and one null list fails; otherwise the curves must match pairwise
        /// in order.
        /// </summary>
        private static bool AreSizingCurveSetupsEqual(IReadOnlyList<SizingCurveSetup> first, IReadOnlyList<SizingCurveSetup> second)
        {
            if (first == null && second == null) { return true; }
            if (first == null || second == null) { return false; }
            return first.SequenceEqual(second);
        }
        /// <summary>
        /// The hash is constant because the nested curves and area are compared approximately.
        /// </summary>
        public override int GetHashCode() { return 0; }
        #endregion

    }
}
