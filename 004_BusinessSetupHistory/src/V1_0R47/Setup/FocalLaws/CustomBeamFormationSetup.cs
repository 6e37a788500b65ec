namespace BusinessSetupHistory.V1_0R47.Setup.FocalLaws
{
    using System;
    using BaseUtil.Net.Math;

    /// <summary>
    /// Setup for a custom beam formation
    /// </summary>
    public class CustomBeamFormationSetup : IEquatable<CustomBeamFormationSetup>
    {
        /// <inheritdoc cref="IEquatable{T}.Equals(T)"/>
        public bool Equals(CustomBeamFormationSetup other)
        {
            const bool bResult = true;

            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // FocusDepth is the only field compared. It uses the library's default tolerance
            // rather than the 1e-14 used by the compound and sectorial formations.
            return bResult && Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth);
        }

        /// <inheritdoc />
        public override bool Equals(object other)
        {
            return Equals(other as CustomBeamFormationSetup);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return 0;
        }

        /// <summary>
        /// Focus depth, expressed in milimeter (mm)
        /// </summary>
        public double FocusDepth;
    }
}
