/*
 * Keeps a copy of phase-coherence settings: envelope and TCG flags, an uncalibrated area and
 * sizing curves. Two copies are equal only when every part matches, with the curves compared in
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R45.Setup.TotalFocusingMethod
{
    public class PhaseCoherenceConfigurationBackupSetup : IEquatable<PhaseCoherenceConfigurationBackupSetup>
    {
        public UncalibratedAreaSetup UncalibratedArea = new UncalibratedAreaSetup();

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

            // object.Equals lets two null areas match, while SequenceEqual needs both curve lists
            // non-null.
            return
                this.IsEnvelopeEnabled == other.IsEnvelopeEnabled
                && this.IsTcgCalibrated == other.IsTcgCalibrated
                && object.Equals(this.UncalibratedArea, other.UncalibratedArea)
                && this.SizingCurveSetups.SequenceEqual(other.SizingCurveSetups);
        }

        public List<SizingCurveSetup> SizingCurveSetups = new List<SizingCurveSetup>();
        public bool IsEnvelopeEnabled;
        public bool IsTcgCalibrated;

        public override bool Equals(object obj)
        {
            return this.Equals(obj as PhaseCoherenceConfigurationBackupSetup);
        }

        public override int GetHashCode()
        {
            // A constant hash keeps instances that Equals finds equal in one bucket, since their
            // nested doubles are compared within a tolerance.
            return 0;
        }
    }
}
