/*
 * Nests an enum naming the kinds of check: equality, near-zero equality, inequality, and four
 * orderings.
 */
using System.Collections;
using System.Collections.Generic;

namespace Minoza.DiagnosticFoundation.Comparer {
    public class ComparisonUtil {

        public enum ComparisonType {
            AreEqual,
            AreEqualNearZero,
            AreNotEqual,
            GreaterThan,
            GreaterOrEqualThan,
            SmallerThan,
            SmallerOrEqualThan
        }
    }
}
