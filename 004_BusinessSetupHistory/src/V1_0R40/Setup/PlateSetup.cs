/*
 * Describes a flat plate specimen by material, thickness, length, width, counterbores and an
 * optional weld. The dimensions are compared within the AreApproximatelyEqual default tolerance,
 * and the rest through object.Equals and the nested Equals methods.
 */
namespace BusinessSetupHistory.V1_0R40.Setup
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BaseUtil.Net.Math;

    public class PlateSetup : IEquatable<PlateSetup>
    {
        #region Members

        public MaterialSetup Material = new MaterialSetup();

        public double Thickness;

        public double Length;

        public double Width;

        /// <summary>
        /// Order matters: Equals pairs counterbores by list position, so a reordered list makes
        /// plates differ.
        /// </summary>
        public List<CounterboreSetup> Counterbores = new List<CounterboreSetup>();

        public WeldSetup Weld;
        #endregion Members

        #region IEquatable
        public bool Equals(PlateSetup other)
        {
            if (other is null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return object.Equals(this.Material, other.Material) &&
              this.Thickness.AreApproximatelyEqual(other.Thickness) &&
              this.Length.AreApproximatelyEqual(other.Length) &&
              this.Width.AreApproximatelyEqual(other.Width) &&
              object.Equals(this.Weld, other.Weld) &&
              this.Counterbores.SequenceEqual(other.Counterbores);
        }

        public override bool Equals(object other)
        {
            return this.Equals(other as PlateSetup);
        }

        public override int GetHashCode()
        {
            // SequenceEqual in Equals forces equal counterbore counts, so equal plates always
            // share this hash; a null list hashes to 0.
            return Counterbores == null ? 0 : Counterbores.Count;
        }
        #endregion IEquatable
    }
}
