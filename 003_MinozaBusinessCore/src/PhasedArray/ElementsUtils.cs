using Minoza.Model.Probe;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Minoza.BusinessCore.PhasedArray
{
    /// <summary>
    /// Derives wiring from element Number order against the primary and secondary indices.
    /// </summary>
    public static class ElementsUtils
    {
        /// <summary>
        /// Calculates the wiring axis from a list of elements. 
        /// </summary>
        /// <param name="elements"></param>
        /// <returns></returns>
        public static WiringAxis GetWiringAxis(IReadOnlyList<IPhasedArrayElement> elements)
        {
            // Null or a single element has no axis to compare, so the primary axis is the default.
            if (elements == null || elements.Count <= 1)
            {
                return WiringAxis.PrimaryAxis;
            }

            // Only the two lowest-numbered elements decide. For example, Number 1 at secondary 0
            // and Number 2 at secondary 0 give the primary axis. Secondary 0 then 1 gives the
            // secondary axis.
            var orderedEements = OrderElementsByNumber(elements);

            var firstElement = orderedEements[0];
            var secondElement = orderedEements[1];

            return firstElement.SecondaryIndex == secondElement.SecondaryIndex ? WiringAxis.PrimaryAxis : WiringAxis.SecondaryAxis;
        }

        /// <summary>
        /// Gets the primary wiring direction based on the already ordered list of elements.
        /// Ordering is crucial here as the first and last elements are the only ones checked to determine the direction.
        /// </summary>
        /// <param name="orderedElements">The list of elements grouped ordered according to the wiring.</param>
        /// <returns>The direction of the primary wiring index in relation to the ordered elements</returns>
        public static WiringDirection GetPrimaryWiringDirectionFromOrderedList(IReadOnlyList<IPhasedArrayElement> orderedElements)
        {
            // Null or a single element defaults to Increasing.
            if (orderedElements == null || orderedElements.Count <=1)
            {
                return WiringDirection.Increasing;
            }

            var firstElement = orderedElements[0];
            var lastElement = orderedElements[orderedElements.Count - 1];

            // Only the ends are compared, and equal indices count as Increasing. For example,
            // primary 7 first and 0 last gives Decreasing.
            return firstElement.PrimaryIndex <= lastElement.PrimaryIndex ? WiringDirection.Increasing : WiringDirection.Decreasing;
        }

        /// <summary>
        /// Gets the secondary wiring direction based on the already ordered list of elements.
        /// Ordering is crucial here as the first and last elements are the only ones checked to determine the direction.
        /// </summary>
        /// <param name="orderedElements">The list of elements grouped ordered according to the wiring.</param>
        /// <returns>The direction of the secondary wiring index in relation to the ordered elements</returns>
        public static WiringDirection GetSecondaryWiringDirectionFromOrderedList(IReadOnlyList<IPhasedArrayElement> orderedElements)
        {
            if (orderedElements == null || orderedElements.Count <= 1)
            {
                return WiringDirection.Increasing;
            }

            var firstElement = orderedElements[0];
            var lastElement = orderedElements[orderedElements.Count - 1];

            // Same rule on the secondary index. For example, 2 then 2 gives Increasing.
            return firstElement.SecondaryIndex <= lastElement.SecondaryIndex ? WiringDirection.Increasing : WiringDirection.Decreasing;
        }
        /// <summary>
        /// Order the given list of elements by number.
        /// </summary>
        /// <param name="elements">The list of elements to order</param>
        /// <returns>The ordered list by number of elements</returns>
        public static List<IPhasedArrayElement> OrderElementsByNumber(IReadOnlyList<IPhasedArrayElement> elements)
        {
            // Null input returns null, not an empty list.
            if (elements == null)
            {
                return null;
            }
            // Null entries are dropped. OrderBy is stable, so equal numbers keep their input
            // order.
            return elements.Where(e => e != null)
                           .OrderBy(e => e.Number)
                           .ToList();
        }
    }
}
