/*
 * Describes an array element by an enabled flag, a number and two indices, all compared exactly,
 * and builds its hash from the same four fields so equal elements hash alike. The overloaded ==
 * and != cast both operands to object before testing for null, which keeps the operators from
 * calling themselves. If either side is null, the operators hand both operands to static
 * object.Equals; otherwise the typed Equals compares the fields. The null checks inside both
 * Equals methods go through these operators, which answer without calling back into Equals.
 */
using System.Diagnostics.CodeAnalysis;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R11.Setup.PhasedArray
{
    public class PhasedArrayElementSetup: System.IEquatable<PhasedArrayElementSetup>
    {
        #region member fields

        public bool Enabled;
        public int Number;
        public int PrimaryIndex;
        public int SecondaryIndex;

        #endregion

        #region IEquatable implementation

        public bool Equals(PhasedArrayElementSetup other)
        {

            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Enabled.Equals(other.Enabled) &&
                   Number.Equals(other.Number) &&
                   PrimaryIndex.Equals(other.PrimaryIndex) &&
                   SecondaryIndex.Equals(other.SecondaryIndex);
        }

        public override bool Equals(object obj)
        {
            // The `setup != null` test below uses the overloaded != operator, which returns true
            // for any non-null setup without comparing fields.
            var setup = obj as PhasedArrayElementSetup;
            return setup != null && Equals(setup);
        }

        /// <summary>
        /// The hash folds the fields left to right, multiplying the running value by 397 and
        /// XOR-ing in the next field. For Enabled true (hash 1), Number 2 and both indices 0:
        /// 1*397=397, 397^2=399, 399*397=158403, 158403*397=62885991. unchecked lets the
        /// multiplications wrap instead of throwing in a checked build.
        /// </summary>
        public override int GetHashCode() => unchecked(((Enabled.GetHashCode() * 397 ^ Number.GetHashCode()) * 397 ^ PrimaryIndex.GetHashCode()) * 397 ^ SecondaryIndex.GetHashCode());

        [SuppressMessage("ReSharper", "MergeConditionalExpression ")]
        [SuppressMessage("ReSharper", "ConvertIfToOrExpression")]
        // Those warnings are disabled because we keep the conditional expressions
        // in a specific order
        public static bool operator ==(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            // Two nulls give true through object.Equals, and a single null gives false.
            if ((object)element1 == null || (object)element2 == null)
            {
                return Equals(element1, element2);
            }
            return element1.Equals(element2);
        }

        [SuppressMessage("ReSharper", "MergeConditionalExpression ")]
        [SuppressMessage("ReSharper", "ConvertIfToOrExpression")]
        // Those warnings are disabled because we keep the conditional expressions
        // in a specific order
        public static bool operator !=(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            if ((object)element1 == null || (object)element2 == null)
            {
                // Mirrors ==: one null side gives true and two nulls give false.
                return !Equals(element1, element2);
            }
            return !element1.Equals(element2);
        }
         
        #endregion
    }
}
