using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R1.Setup
{
    /// <summary>
    /// color palettes for the ampltiude, position, tofd and tfm zoi indications
    /// </summary>
    public class PaletteSetup: IEquatable<PaletteSetup>
    {
        /// <summary>
        /// Both colour lists are compared in order with ordinal string equality, so reordering or
        /// changing the case of an entry makes the palettes unequal.
        /// </summary>
        public List<string> MainColors = new List<string>();
        public List<string> SpecialColors = new List<string>();

        #region Implementation of IEquatable<PaletteSetup>

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <returns>
        /// true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
        /// </returns>
        /// <param name="other">An object to compare with this object.</param>
        public bool Equals(PaletteSetup other)
        {
            // A null argument is never equal.
            if (other == null)
            {
                return false;
            }

            // Same reference: skips the list comparison.
            if (this == other)
            {
                return true;
            }

            return MainColors.SequenceEqual(other.MainColors) && SpecialColors.SequenceEqual(other.SpecialColors);
        }

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>
        /// true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        /// <param name="other">The object to compare with the current object. </param><filterpriority>2</filterpriority>
        public override bool Equals(object other)
        {
            // An unrelated type becomes null through the as-cast and compares unequal.
            return Equals(other as PaletteSetup);
        }

        /// <summary>
        /// Serves as a hash function for a particular type. 
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        /// <filterpriority>2</filterpriority>
        public override int GetHashCode()
        {
            return MainColors.Count * 397 ^ SpecialColors.Count;
        }

        #endregion

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public PaletteSetup Clone()
        {
            // New lists holding the same immutable strings, so adding or removing colours in the
            // copy leaves the original intact.
            return new PaletteSetup
            {
                MainColors = new List<string>(this.MainColors),
                SpecialColors = new List<string>(this.SpecialColors)
            };
        }
    }
}
