using System.Xml.Serialization;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R8.Setup.Enums;

namespace BusinessSetupHistory.V1_0R8.Setup
{
    /// <summary>
    /// Class to describe the bar inspection object.
    /// </summary>
    public class BarSetup : System.IEquatable<BarSetup>
    {
        /// <summary>
        /// Get the bar material.
        /// </summary>
        public MaterialSetup Material = new MaterialSetup();

        /// <summary>
        /// Get the bar radius(mm).
        /// </summary>
        public double Radius;

        /// <summary>
        /// Get the bar length(mm).
        /// </summary>
        public double Length;

        /// <summary>
        /// Get the scan orientation.
        /// </summary>
        public ScanOrientation ScanOrientation;

        /// <inheritdoc />
        public bool Equals(BarSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Material goes through the static Equals, so two bars that both lack a material still
            // match. Radius and length use the shared tolerance, and the scan orientation must
            // match exactly.
            return Equals(Material, other.Material) &&
                   Comparison.AreApproximatelyEqual(Radius, other.Radius, BusinessSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(Length, other.Length, BusinessSetup.DoublePrecision) &&
                   ScanOrientation == other.ScanOrientation;
        }

        /// <inheritdoc />
        public override bool Equals(object other)
        {
            // Null or an object of another type becomes null here and makes the typed overload
            // return false.
            return Equals(other as BarSetup);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
