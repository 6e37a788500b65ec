/*
 * Describes a conventional beam by its refracted angle and its primary and secondary offsets.
 * Description attributes carry text for each field that reflection-based tools can read. Equality
 * compares the three doubles exactly.
 */
using System;
using System.ComponentModel;

namespace BusinessSetupHistory.V1_0R26.Setup.Conventional
{
    //---------------------------------------------------------------------------------------
    // ConventionalBeamSetup
    /// <summary>
    /// Description of conventional beam.
    /// </summary>
    public class ConventionalBeamSetup : IEquatable<ConventionalBeamSetup>
    {
        [Description("Refracted angle for the wedge placed on the probe.")]
        public double RefractedAngle;

        [Description("Beam offset position in the primary axis given by the default layout of the system or UF4i.")]
        public double PrimaryOffset;

        [Description("Beam offset position in the secondary axis given by the default layout of the system or UF4i.")]
        public double SecondaryOffset;

        //-----------------------------------------------------------------------------------
        public bool Equals(ConventionalBeamSetup other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // double.Equals is exact, unlike the approximate comparisons used by other setup
            // classes, so 0.1 + 0.2 and 0.3 differ here. It also treats NaN as equal to NaN, which
            // == does not.
            return RefractedAngle.Equals(other.RefractedAngle)
                   && PrimaryOffset.Equals(other.PrimaryOffset)
                   && SecondaryOffset.Equals(other.SecondaryOffset);
        }

        //-----------------------------------------------------------------------------------
        public override bool Equals(object obj)
        {
            // The as cast yields null for any other type, and the typed Equals then returns false.
            return Equals(obj as ConventionalBeamSetup);
        }

        //-----------------------------------------------------------------------------------
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
