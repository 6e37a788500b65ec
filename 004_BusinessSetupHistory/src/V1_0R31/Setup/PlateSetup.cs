/*
 * Describes a flat specimen: its material, nominal thickness, length and width, an optional weld
 * and any counterbores. It defines value equality over these. Doubles match within the
 * AreApproximatelyEqual tolerance, nested setups match through their own Equals, and counterbores
 * are compared element by element in list order.
 */
using BusinessSetupHistory.V1_0R31.Setup.Enums;
using BaseUtil.Net.Math;
using System.Linq;
using System;
using System.Collections.Generic;

namespace BusinessSetupHistory.V1_0R31.Setup
{
    public class PlateSetup: IEquatable<PlateSetup>
    {
        /// <summary>
        /// Material properties
        /// </summary>
        public MaterialSetup Material = new MaterialSetup();
        /// <summary>
        /// Nominal thickness
        /// </summary>
        public double Thickness;
        /// <summary>
        /// Length
        /// </summary>
        public double Length;
        /// <summary>
        /// Width
        /// </summary>
        public double Width;

        // Weld Zone and Counterbore

        /// <summary>
        /// Weld properties
        /// </summary>
        public WeldSetup Weld;
        /// <summary>
        /// Describes the counterbore, if taking into account its presence.
        /// </summary>
        public List<CounterboreSetup> Counterbores = new List<CounterboreSetup>();


        public bool Equals(PlateSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The two-argument Equals is the static object.Equals. Two null Material or Weld
            // references match, a single null fails, and otherwise the nested type's own Equals
            // decides. Counterbores must hold equal items in the same order, so the lists [A, B]
            // and [B, A] differ.
            return Equals(Material, other.Material) &&
                   Thickness.AreApproximatelyEqual(other.Thickness) &&
                   Length.AreApproximatelyEqual(other.Length) &&
                   Width.AreApproximatelyEqual(other.Width) &&
                   Equals(Weld, other.Weld) &&
                   Counterbores.SequenceEqual(other.Counterbores);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PlateSetup);
        }

        /// <summary>
        /// Only the counterbore count is hashed, because the dimensions compare within a tolerance
        /// and would not hash reliably. Equal plates hold counterbore lists of the same length, so
        /// they always share a hash.
        /// </summary>
        public override int GetHashCode()
        {
            return Counterbores == null ? 0 : Counterbores.Count;
        }
    }
}
