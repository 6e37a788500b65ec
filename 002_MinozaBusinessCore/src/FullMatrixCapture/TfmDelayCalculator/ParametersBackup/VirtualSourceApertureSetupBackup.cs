/*
 * Keeps a snapshot of a virtual source aperture setup in an immutable struct so a later setup can
 * be compared against it. The constructor copies the eight values it tracks; Equals compares the
 * floating-point values approximately and the integer values exactly; GetHashCode folds all eight
 * values into one integer.
 */
using System;
using BaseUtil.Net.Math;
using DelayCalculatorCLI;

namespace Minoza.BusinessCore.FullMatrixCapture.TfmDelayCalculator.ParametersBackup
{
    /// <summary>
    /// Backup class for TFM parameters list.
    /// </summary>
    internal readonly struct VirtualSourceApertureSetupBackup
    {
        public double AngleStart { get; }
        public double AngleStop { get; }
        public double AngleStep { get; }
        public int BeamQuantity { get; }
        public double WedgeVelocity { get; }
        public double SpecimentVelocity { get; }
        public int FirstElementID { get; }
        public int NumberOfActiveElements { get; }
        public VirtualSourceApertureSetupBackup(VirtualSourceApertureSetup vsaSetup)
        {
            AngleStart = vsaSetup.AngleStart;
            AngleStop = vsaSetup.AngleStop;
            AngleStep = vsaSetup.AngleStep;
            // BeamQuantity is held as uint in the setup and cast to int here, so equality and
            // hashing work on int values.
            BeamQuantity = (int) vsaSetup.BeamQuantity;
            WedgeVelocity = vsaSetup.WedgeVelocity;
            SpecimentVelocity = vsaSetup.SpecimenVelocity;
            FirstElementID = vsaSetup.FirstElementID;
            NumberOfActiveElements = vsaSetup.NumberOfActiveElements;
        }

        public override bool Equals(object obj)
        {
            // A null argument or any other type is never equal to a backup.
            if (!(obj is VirtualSourceApertureSetupBackup))
            {
                return false;
            }

            var other = (VirtualSourceApertureSetupBackup) obj;
            return AreAttributesEqual(other);
        }

        private bool AreAttributesEqual(VirtualSourceApertureSetupBackup other)
        {
            // Angles and velocities are compared with Comparison.AreApproximatelyEqual, so small
            // floating-point noise does not count as a change; beam count, first element and
            // element count must match exactly.
            return Comparison.AreApproximatelyEqual(AngleStart, other.AngleStart) &&
                   Comparison.AreApproximatelyEqual(AngleStop, other.AngleStop) &&
                   Comparison.AreApproximatelyEqual(AngleStep, other.AngleStep) &&
                   BeamQuantity == other.BeamQuantity &&
                   Comparison.AreApproximatelyEqual(WedgeVelocity, other.WedgeVelocity) &&
                   Comparison.AreApproximatelyEqual(SpecimentVelocity, other.SpecimentVelocity) &&
                   FirstElementID == other.FirstElementID &&
                   NumberOfActiveElements == other.NumberOfActiveElements;
        }

        public override int GetHashCode()
        {
            // Each double is truncated toward zero before the XOR, so only its integer part
            // counts: for example, AngleStart values of 30.2 and 30.9 both contribute 30.
            return (int) AngleStart ^
                   (int) AngleStop ^
                   (int) AngleStep ^
                   BeamQuantity ^
                   (int) WedgeVelocity ^
                   (int) SpecimentVelocity ^
                   FirstElementID ^
                   NumberOfActiveElements;
        }
    }
}
