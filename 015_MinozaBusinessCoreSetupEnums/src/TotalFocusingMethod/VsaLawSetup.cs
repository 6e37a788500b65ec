using System;
using System.Collections.Generic;
using Minoza.BusinessCore.Setup.Outputs;

namespace Minoza.BusinessCore.Setup.TotalFocusingMethod
{
    /// <summary>
    /// Saved VSA law for one beam, holding the per-element output setups.
    /// </summary>
    public class VsaLawSetup : IEquatable<VsaLawSetup>
    {
        /// <summary>
        /// Gets or sets the element output setup.
        /// </summary>
        public List<ElementOutputSetup> ElementsOutputSetup;

        /// <summary>
        /// Returns a value indicating whether the current instance is equal to another.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns>
        /// A value indicating whether the object are equal.
        /// </returns>
        public bool Equals(VsaLawSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return IsVsaLawSetupEquals(ElementsOutputSetup, other.ElementsOutputSetup);
        }

        /// <summary>
        /// Returns a value indicating whether the current instance is equal to another.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <returns>
        /// A value indicating whether the object are equal.
        /// </returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return this.Equals((VsaLawSetup)obj);
        }

        /// <summary>
        /// Provides the hash code.
        /// </summary>
        /// <returns>The hash code.</returns>
        public override int GetHashCode()
        {
            // A constant hash stays consistent with Equals, which treats empty lists as matching
            // anything.
            return 0;
        }

        public VsaLawSetup Clone()
        {
            // The clone gets a new list holding the same ElementOutputSetup objects. A null list
            // stays null in the clone.
            var setup = new VsaLawSetup();

            if (ElementsOutputSetup != null)
            {
                setup.ElementsOutputSetup = new List<ElementOutputSetup>();
                setup.ElementsOutputSetup.AddRange(ElementsOutputSetup);
            }

            return setup;
        }

        private static bool IsVsaLawSetupEquals(List<ElementOutputSetup> elementsOutputSetup1, List<ElementOutputSetup> elementsOutputSetup2)
        {
            // A null or empty list on either side counts as equal, so a law with no element
            // outputs equals any law. Otherwise counts and order must match, and items compare one
            // by one through Equals. A null item in the first list throws.
            if (elementsOutputSetup1 == null || elementsOutputSetup1.Count == 0 || elementsOutputSetup2 == null || elementsOutputSetup2.Count == 0)
            {
                return true;
            }

            if (elementsOutputSetup1.Count != elementsOutputSetup2.Count)
            {
                return false;
            }

            for (int i = 0; i < elementsOutputSetup1.Count; i++)
            {
                var ElementOutputSetup1 = elementsOutputSetup1[i];
                var ElementOutputSetup2 = elementsOutputSetup2[i];

                if (!ElementOutputSetup1.Equals(ElementOutputSetup2))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
