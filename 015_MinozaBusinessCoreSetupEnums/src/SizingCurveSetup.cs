using BaseUtil.Net.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Minoza.BusinessCore.Setup
{
    /// <summary>
    /// Represents the setup for a sizing curve.
    /// </summary>
    public class SizingCurveSetup : IEquatable<SizingCurveSetup>
    {
        #region Fields
        public int SectionIndex;
        public List<SizingPointSetup> Points = new List<SizingPointSetup>();
        #endregion

        #region Methods

        /// <summary>
        /// Clone the current instance of a SizingCurveSetup.
        /// </summary>
        /// <returns> A SizingCurveSetup object. </returns>
        public SizingCurveSetup Clone()
        {
            // Points are cloned one by one, so editing the copy's points leaves the original
            // untouched. A null Points list or a null point throws here.
            return new SizingCurveSetup
            {
                SectionIndex = SectionIndex,
                Points = Points.Select((p) => p.Clone()).ToList()
            };
        }

        /// <summary>
        /// Compare 2 SizingCurveSetup objects.
        /// </summary>
        /// <param name="other"> SizingCurveSetup object to compare to.</param>
        /// <returns> Return if the 2 SizingCurveSetup objects are identicals or not.</returns>
        public bool Equals(SizingCurveSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            // SectionIndex must match exactly and the points must match in order, so the same
            // points reordered give a different curve.
            return SectionIndex == other.SectionIndex
                && Points.SequenceEqual(other.Points);
        }

        /// <summary>
        ///Override of the method Equal(Object)
        /// </summary>
        public override bool Equals(object obj)
        {
            return this.Equals(obj as SizingCurveSetup);
        }
        /// <summary>
        /// Override of the method GetHashCode
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }
        #endregion
    }
}
