/*
 * Holds a list of rectangles and compares two areas by comparing the lists in order, each pair
 * through RectangleSetup's tolerance-based Equals.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R43.Setup.TotalFocusingMethod
{
    public class UncalibratedAreaSetup : IEquatable<UncalibratedAreaSetup>
    {
        public List<RectangleSetup> Rectangles = new List<RectangleSetup>();

        public override bool Equals(object obj) => Equals(obj as UncalibratedAreaSetup);

        public bool Equals(UncalibratedAreaSetup other)
        {
            if (other is null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            return ElementEquals(Rectangles, other.Rectangles);
        }

        public override int GetHashCode() => base.GetHashCode();

        private static bool ElementEquals(IReadOnlyList<RectangleSetup> first, IReadOnlyList<RectangleSetup> second)
        {
            if (first == null && second == null) return true;

            // Once the both-null case has returned, this condition is true exactly when one side
            // is null, which keeps null away from SequenceEqual.
            if ((first != null && second == null) ||
                first == null) return false;

            return first.SequenceEqual(second);
        }
    }
}
