/*
 * Holds the per-element output settings of one VSA law. Equality and cloning act on the
 * ElementsOutputSetup list. The group setup compares its VsaLaws list by position through this
 * Equals and clones each law when the group is cloned.
 */
using System;
using System.Collections.Generic;
using BusinessSetupHistory.V1_0R49.Setup.Outputs;

namespace BusinessSetupHistory.V1_0R49.Setup.TotalFocusingMethod
{
    public class VsaLawSetup : IEquatable<VsaLawSetup>
    {
        public List<ElementOutputSetup> ElementsOutputSetup;

        #region Equality Members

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

            // Derived-type instances never equal a base instance through this overload.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((VsaLawSetup) obj);
        }

        public override int GetHashCode()
        {
            return 0;
        }

        #endregion

        public VsaLawSetup Clone()
        {
            // The copy gets a new list holding the same ElementOutputSetup objects. Changing
            // either list leaves the other alone, but editing an item affects both. A null list
            // stays null.
            VsaLawSetup cloneSetup = new VsaLawSetup();
            if (ElementsOutputSetup != null)
            {
                cloneSetup.ElementsOutputSetup = new List<ElementOutputSetup>();
                cloneSetup.ElementsOutputSetup.AddRange(ElementsOutputSetup);
            }

            return cloneSetup;
        }

        /// <summary>
        /// Once both lists are present and non-empty, items compare by position. A null or empty
        /// list on either side makes the result true, so a law without element outputs equals every
        /// other law. For example, lists of 3 and 4 items fail the count check, while two lists of
        /// 3 are equal only if each pair at the same index matches.
        /// </summary>
        static bool IsVsaLawSetupEquals(List<ElementOutputSetup> elementsOutputSetup1, List<ElementOutputSetup> elementsOutputSetup2)
        {
            //At least one collection does not exist, so cannot compare
            if (elementsOutputSetup1 == null || elementsOutputSetup1.Count == 0 || elementsOutputSetup2 == null || elementsOutputSetup2.Count == 0)
            {
                return true;
            }

            if (elementsOutputSetup1.Count != elementsOutputSetup2.Count)
            {
                return false;
            }

            for (int iElementOutputSetup = 0; iElementOutputSetup < elementsOutputSetup1.Count; iElementOutputSetup++)
            {
                var elementOutput1 = elementsOutputSetup1[iElementOutputSetup];
                var elementOutput2 = elementsOutputSetup2[iElementOutputSetup];
                if (!elementOutput1.Equals(elementOutput2))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
