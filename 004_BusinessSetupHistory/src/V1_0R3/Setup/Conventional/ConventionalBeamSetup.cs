/*
 * Holds a conventional beam's refracted angle and its primary and secondary offsets, and gives the
 * class value equality over those three doubles, so two separately built setups with the same
 * numbers compare equal.
 */
using System;
using BaseUtil.Net.Math;

//******************************************************************************
namespace BusinessSetupHistory.V1_0R3.Setup.Conventional
{
    public class ConventionalBeamSetup : IEquatable<ConventionalBeamSetup>
    {
        #region Methods

        public bool Equals(ConventionalBeamSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // double.Equals is exact here and no tolerance helper is used, so 45.0 and 45.0000001
            // differ, while NaN matches NaN.
            return RefractedAngle.Equals(other.RefractedAngle) && PrimaryOffset.Equals(other.PrimaryOffset) 
                && SecondaryOffset.Equals(other.SecondaryOffset);
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as ConventionalBeamSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion

        #region Fields

        public double RefractedAngle;
        public double PrimaryOffset;
        public double SecondaryOffset;
        #endregion
    }
}
