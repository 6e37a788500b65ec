/*
 * Describes one VSA law as a list of element output setups. Equality treats a null or empty list
 * as matching any other law, and otherwise compares outputs position by position; Clone gives the
 * copy its own list.
 */
using System;
using System.Collections.Generic;
using BusinessSetupHistory.V1_0R47.Setup.Outputs;

namespace BusinessSetupHistory.V1_0R47.Setup.TotalFocusingMethod
{
    public class VsaLawSetup : IEquatable<VsaLawSetup>
    {
        public List<ElementOutputSetup> ElementsOutputSetup;

        #region Equatable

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

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((VsaLawSetup) obj);
        }

        public override int GetHashCode()
        {
            // A constant is needed because a law with an empty list equals every law, so no hash
            // built from the fields could stay consistent with Equals.
            return 0;
        }

        #endregion

        #region Clone

        public VsaLawSetup Clone()
        {
            // A new instance is built rather than a MemberwiseClone, so the copy's list is
            // separate; a null source list leaves the copy's list null.
            VsaLawSetup vsaLawSetup = new VsaLawSetup();
            if (ElementsOutputSetup != null)
            {
                vsaLawSetup.ElementsOutputSetup = new List<ElementOutputSetup>();
                // The copy holds the source's items in a new list, so adding or removing outputs
                // on the copy leaves the source list unchanged.
                vsaLawSetup.ElementsOutputSetup.AddRange(ElementsOutputSetup);
            }
            return vsaLawSetup;
        }

        #endregion

        #region Private

        private static bool IsVsaLawSetupEquals(List<ElementOutputSetup> elementsOutputSetup1, List<ElementOutputSetup> elementsOutputSetup2)
        {
            // Example: [] against [a, b] gives true, [a] against [a, b] gives false at the count
            // check, and [a, b] against [b, a] gives false unless a equals b.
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
                ElementOutputSetup elementOutputSetup1 = elementsOutputSetup1[i];
                ElementOutputSetup elementOutputSetup2 = elementsOutputSetup2[i];

                if (elementOutputSetup1.Equals(elementOutputSetup2) == false)
                {
                    return false;
                }
            }

            return true;
        }

        #endregion
    }
}
