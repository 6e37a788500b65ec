/*
 * Backs up a phase coherence configuration: the uncalibrated area, the sizing curve setups, and
 * whether TCG is calibrated. Equality compares the flag exactly. The area goes through the static
 * object.Equals, which treats two nulls as equal and otherwise defers to the area's own Equals.
 * The curves are compared in order by a helper that also tolerates null lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace BusinessSetupHistory.V1_0R49.Setup.TotalFocusingMethod
{
    public class PhaseCoherenceConfigurationBackupSetup : IEquatable<PhaseCoherenceConfigurationBackupSetup>
    {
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

            // The unqualified two-argument Equals resolves to the static object.Equals, so a null
            // UncalibratedArea on either side does not throw.
            return IsTcgCalibrated == other.IsTcgCalibrated &&
                   Equals(UncalibratedArea, other.UncalibratedArea) &&
                   AreSizingCurveSetupsEqual(SizingCurveSetups, other.SizingCurveSetups);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as PhaseCoherenceConfigurationBackupSetup);
        }

        public override int GetHashCode()
        {
            // A constant hash stays consistent with equality but puts every instance in one hash
            // bucket.
            return 0;
        }

        /// <summary>
        /// Two null lists are equal and a single null list is unequal. Otherwise the lists must
        /// hold equal curves in the same order, so the same curves reordered are unequal.
        /// </summary>
        private static bool AreSizingCurveSetupsEqual(IReadOnlyList<SizingCurveSetup> first,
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
