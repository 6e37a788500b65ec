/*
 * Holds a list of per-element outputs and lets it be compared or copied. Equality pairs the
 * elements by position, but a null or empty list on either side matches any other list.
 */
using System;
using System.Collections.Generic;
using BusinessSetupHistory.V1_0R48.Setup.Outputs;

namespace BusinessSetupHistory.V1_0R48.Setup.TotalFocusingMethod
{
    public class VsaLawSetup : IEquatable<VsaLawSetup>
    {
        public List<ElementOutputSetup> ElementsOutputSetup;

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

        public override bool Equals(Object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // The exact type check means an instance of a derived type never equals a plain
            // VsaLawSetup through this overload.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((VsaLawSetup) obj);
        }
        
        // this method is here to avoid a compiler warning even though we don't use that GetHashCode anywhere
        public override int GetHashCode()
        {
            return 0;
        }

        /// <summary>
        /// The copy gets its own list but shares the ElementOutputSetup objects, so changing an
        /// element's Delay through the copy also changes the original; a null list stays null in
        /// the copy.
        /// </summary>
        public VsaLawSetup Clone()
        {
            var copy = new VsaLawSetup();

            if (ElementsOutputSetup != null)
            {
                copy.ElementsOutputSetup = new List<ElementOutputSetup>();
                copy.ElementsOutputSetup.AddRange(ElementsOutputSetup);
            }

            return copy;
        }

        private static bool IsVsaLawSetupEquals(List<ElementOutputSetup> elementsOutputSetup1, List<ElementOutputSetup> elementsOutputSetup2)
        {
            // With either list null or empty the answer is true at once, so a null list and a list
            // of three elements compare equal.
            if (elementsOutputSetup1 == null || elementsOutputSetup1.Count == 0 || elementsOutputSetup2 == null ||
                elementsOutputSetup2.Count == 0)
            {
                return true;
            }

            // Lengths are checked before indexing, so the loop never reads past the shorter list.
            if (elementsOutputSetup1.Count != elementsOutputSetup2.Count)
            {
                return false;
            }

            for (var i = 0; i < elementsOutputSetup1.Count; i++)
            {
                var elementOutputSetup1 = elementsOutputSetup1[i];
                var elementOutputSetup2 = elementsOutputSetup2[i];
                if (!elementOutputSetup1.Equals(elementOutputSetup2))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
