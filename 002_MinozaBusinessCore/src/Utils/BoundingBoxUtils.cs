/*
 * Lists the positions in [start, end) that are whole multiples of a quarter circumference, keeping
 * at most four.
 */
using System;
using System.Collections.Generic;

namespace Minoza.BusinessCore.Utils
{
    public static class BoundingBoxUtils
    {
        public static IEnumerable<double> GetPositionsToAddToBoundingBox(
            double radius, double start, double end)
        {
            var result = new List<double>();
            double len = 2 * Math.PI * radius;
            double quarterCircle = len / 4;

            // Example: radius 2 gives a quarter of π; start 0 and end 4π give qty 0 to 3, so 0, π,
            // 2π and 3π, with end itself excluded.
            for (double qty = Math.Ceiling(start / quarterCircle),
                maxQty = end / quarterCircle; qty < maxQty; ++qty)
            {
                result.Add(qty * quarterCircle);
                if (result.Count == 4)
                    break;
            }

            return result;
        }
    }
}
