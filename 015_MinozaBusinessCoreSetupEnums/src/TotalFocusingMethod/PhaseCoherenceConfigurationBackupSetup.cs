/*
 * Holds a TCG calibration flag, a list of sizing curves and an uncalibrated area, and decides
 * whether two such backups match. Equals(object) casts and forwards to the typed Equals, which
 * checks the flag, then the area, then the curve lists in order. GetHashCode returns a constant,
 * so equal instances always hash alike.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Minoza.BusinessCore.Setup.TotalFocusingMethod
{
    /// <summary>
    ///  Represents a back up setup configuration for a phase coherence configuration backup setup.
    /// </summary>
    public class PhaseCoherenceConfigurationBackupSetup : IEquatable<PhaseCoherenceConfigurationBackupSetup>
    {
        #region Fields
        public bool IsTcgCalibrated;
        public List<SizingCurveSetup> SizingCurveSetups = new List<SizingCurveSetup>();

        public UncalibratedAreaSetup UncalibratedArea = new UncalibratedAreaSetup();

        #endregion

        #region IEquatable<PhaseCoherenceConfigurationBackupSetup>

        public bool Equals(PhaseCoherenceConfigurationBackupSetup other)
        {
            if (other == null) { return false; }
            // The class defines no == operator, so this is a reference check.
            if (other == this) { return true; }

            // The two-argument Equals is the static object.Equals, which treats two null areas as
            // equal before calling UncalibratedArea's own Equals.
            return IsTcgCalibrated == other.IsTcgCalibrated
                   && Equals(UncalibratedArea, other.UncalibratedArea)
                   && AreSizingCurveSetupsEqual(SizingCurveSetups, other.SizingCurveSetups);
        }

        private static bool AreSizingCurveSetupsEqual(IReadOnlyList<SizingCurveSetup> first, IReadOnlyList<SizingCurveSetup> second)
        {
            if (first == null && second == null) return true;
            if (first == null || second == null) return false;

            // Curves compare pairwise in order through SizingCurveSetup.Equals, so [A, B] and [B,
            // A] are unequal.
            return first.SequenceEqual(second);
        }

        #endregion

        #region Override of Object

        /// <summary>
        /// Override of the method Equals(Object).
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as PhaseCoherenceConfigurationBackupSetup);
        }

        /// <summary>
        /// Override of the method GetHashCode.
        /// </summary>
        /// <returns> Override hash code.</returns>
        public override int GetHashCode()
        {
            return 0;
        }
        #endregion

    }
}
