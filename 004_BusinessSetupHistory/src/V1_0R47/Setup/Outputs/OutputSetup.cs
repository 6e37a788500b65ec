/*
 * Compares two output setups by their context group list alone: they are equal when both lists
 * hold equal groups in the same order.
 */
using System;

namespace BusinessSetupHistory.V1_0R47.Setup.Outputs
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Setup for Output
    /// </summary>
    public class OutputSetup : IEquatable<OutputSetup>
    {
        /// <summary>
        /// List of <see cref="ContextGroupOutputSetup"/> outputs
        /// </summary>
        public List<ContextGroupOutputSetup> ContextGroupOutputSetups = new List<ContextGroupOutputSetup>();

        /// <inheritdoc cref="IEquatable{T}.Equals(T)"/>
        public bool Equals(OutputSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // SequenceEqual walks both lists pairwise, calling each group's own Equals, so the
            // same groups in another order compare unequal.
            if (!ContextGroupOutputSetups.SequenceEqual(other.ContextGroupOutputSetups))
                return false;

            return true;
        }

        /// <inheritdoc />
        public override bool Equals(object other)
        {
            // A non-OutputSetup argument becomes null here, which the typed Equals turns into
            // false.
            return Equals(other as OutputSetup);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
