/*
 * Works out how a phased array's element numbering runs across the grid of primary and secondary
 * indices. GetWiringAxis looks at the two lowest-numbered elements. The direction methods compare
 * only the two ends of a list that the caller must already have put in Number order, for example
 * with OrderElementsByNumber.
 */
namespace Minoza.BusinessCore.PhasedArray
{
    using System.Collections.Generic;
    using System.Linq;

    using Minoza.Model.Probe;

    public static class ElementsUtils
    {
        /// <summary>
        /// Only the first two elements by Number are compared. For example, numbers 1 and 2 at
        /// secondary indices 0 and 0 give Primary, while 0 and 1 give Secondary. Null or
        /// single-element input defaults to Primary.
        /// </summary>
        public static WiringAxis GetWiringAxis(IReadOnlyList<IPhasedArrayElement> elements)
        {
            if (elements == null || elements.Count <= 1)
                return WiringAxis.Primary;

            var orderedByNumber = OrderElementsByNumber(elements);

            var e0 = orderedByNumber[0];
            var e1 = orderedByNumber[1];

            //if the seciondary indices don't follow Number, then its a wiring along a the secondary axis
            return e0.SecondaryIndex == e1.SecondaryIndex ?
                WiringAxis.Primary : WiringAxis.Secondary;
        }

        public static WiringDirection GetPrimaryWiringDirectionFromOrderedList(IReadOnlyList<IPhasedArrayElement> orderedElements)
        {
            if (orderedElements == null || orderedElements.Count <= 1)
                return WiringDirection.Normal;

            var e0 = orderedElements[0];
            var e1 = orderedElements[orderedElements.Count - 1];

            // Equal end indices count as Normal. For example, a first PrimaryIndex of 15 and a
            // last of 0 gives Reversed.
            return e0.PrimaryIndex <= e1.PrimaryIndex ?
                WiringDirection.Normal :
                WiringDirection.Reversed;
        }

        public static WiringDirection GetSecondaryWiringDirectionFromOrderedList(IReadOnlyList<IPhasedArrayElement> orderedElements)
        {
            if (orderedElements == null || orderedElements.Count <= 1)
                return WiringDirection.Normal;

            var e0 = orderedElements[0];
            var e1 = orderedElements[orderedElements.Count - 1];

            return e0.SecondaryIndex <= e1.SecondaryIndex ?
                WiringDirection.Normal :
                WiringDirection.Reversed;
        }

        public static List<IPhasedArrayElement> OrderElementsByNumber(IReadOnlyList<IPhasedArrayElement> elements)
        {
            // Null input yields null and null entries are dropped. LINQ OrderBy is stable, so
            // elements sharing a Number keep their input order.
            return elements?.Where(e => e != null).OrderBy(e => e.Number).ToList();
        }
    }
}
