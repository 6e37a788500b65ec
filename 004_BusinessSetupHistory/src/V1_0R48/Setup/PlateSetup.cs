/*
 * Describes a plate by material, thickness, length, width, weld and counterbores. Plates are
 * compared with a 1e-14 approximate comparison on the dimensions, the nested objects' Equals for
 * material and weld, and counterbores pairwise in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R48.Setup
{
    public class PlateSetup : IEquatable<PlateSetup>
    {
        #region Constructors and Destructor

        public PlateSetup()
        {
            Material = new MaterialSetup();
            Counterbores = new List<CounterboreSetup>();
        }

        #endregion

        #region Members

        public MaterialSetup Material;
        public double Thickness;
        public double Length;
        public double Width;
        public WeldSetup Weld;
        public List<CounterboreSetup> Counterbores;

        #endregion

        #region Public methods

        public bool Equals(PlateSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Equals(Material, other.Material) &&
                   Comparison.AreApproximatelyEqual(Thickness, other.Thickness, 1e-14) &&
                   Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14) &&
                   Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14) &&
                   Equals(Weld, other.Weld) &&
                   Counterbores.SequenceEqual(other.Counterbores);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PlateSetup);
        }

        /// <summary>
        /// Counterbore lists that pass SequenceEqual have equal lengths, so the count alone keeps
        /// equal plates hashing equal.
        /// </summary>
        public override int GetHashCode()
        {
            return Counterbores == null ? 0 : Counterbores.Count;
        }

        #endregion
    }
}
