/*
 * Describes a plate specimen by material, thickness, length, width, an optional weld and
 * counterbores, compared the same way as a pipe: material and weld through object.Equals,
 * dimensions within 1e-14, counterbores in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R2.Setup
{
    /// <summary>
    /// Use to create a plate setup element
    /// </summary>
    public class PlateSetup : IEquatable<PlateSetup>
    {
        #region Fields (Serialized)
        public MaterialSetup Material = new MaterialSetup();
        public double Thickness;
        public double Length;
        public double Width;
        public WeldSetup Weld;
        public List<CounterboreSetup> Counterbores = new List<CounterboreSetup>();
        #endregion

        #region IEquatable implementation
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
            // object.Equals returns true for two null welds and false when only one is null,
            // before WeldSetup.Equals is called.
            return
                object.Equals(Material, other.Material) &&
                Comparison.AreApproximatelyEqual(Thickness, other.Thickness, 1e-14) &&
                Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14) &&
                Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14) &&
                object.Equals(Weld, other.Weld) &&
                Counterbores.SequenceEqual(other.Counterbores);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PlateSetup);
        }

        /// <summary>
        /// The counterbore count is the only hash input; equal plates share it because
        /// SequenceEqual requires equal lengths. A plate with three counterbores hashes to 3.
        /// </summary>
        public override int GetHashCode()
        {
            return Counterbores == null ? 0 : Counterbores.Count;
        }
        #endregion
    }
}
