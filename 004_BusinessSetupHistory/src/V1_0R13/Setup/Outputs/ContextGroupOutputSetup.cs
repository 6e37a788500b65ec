using System.Collections.Generic;
using System.Linq;

using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R13.Setup.Outputs
{
    /// <summary>
    /// Parameters for Output emitted with the same pulser and the same A-scan information.
    /// </summary>
    /// <seealso cref="System.IEquatable{BusinessSetupHistory.V1_0R13.Setup.Outputs.ContextGroupOutputSetup}"/>
    public class ContextGroupOutputSetup : System.IEquatable<ContextGroupOutputSetup>
    {
        /// <summary>
        /// List of the <see cref="ContextOutputSetup"/> associated to this same pulser and A-scan information.
        /// </summary>
        public List<ContextOutputSetup> ContextOutputSetups = new List<ContextOutputSetup>();

        /// <summary>
        /// Identifier for the ContextGroupOutputSetup.
        /// </summary>
        public uint ID;

        /// <summary>
        /// Wedge delay of the first element (0).
        /// </summary>
        public double WedgeDelay;

        /// <summary>
        /// Add a default  <see cref="ContextOutputSetup"/> to the <see cref="ContextOutputSetups"/> list.
        /// </summary>
        public void AddDefaultContext()
        {
            var contextOutputSetup = NewContextOutputSetup();
            // The new ID is one past the last entry's ID, or 0 for an empty list: IDs {0, 1, 4}
            // give 5. It follows the last entry, not the largest, so IDs stay unique only while
            // the list stays in ascending order. In an unchecked build, uint.MaxValue wraps to 0.
            contextOutputSetup.ID =
                    ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            ContextOutputSetups.Add(contextOutputSetup);
        }

        /// <summary>
        /// Deep copy a <see cref="ContextOutputSetup"/> to the <see cref="ContextOutputSetups"/> list.
        /// </summary>
        /// <param name="contextSetup">The <see cref="ContextOutputSetup"/> to copy.</param>
        public void AddCopyOf(ContextOutputSetup contextSetup)
        {
            var contextOutputSetup = CreateCopyContextOutputSetup(contextSetup);
            // The source's ID never carries over; the copy gets the next ID after the last entry.
            contextOutputSetup.ID =
                ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            ContextOutputSetups.Add(contextOutputSetup);
        }

        /// <summary>
        /// Factory method for <see cref="ContextOutputSetup"/>.
        /// </summary>
        protected virtual ContextOutputSetup NewContextOutputSetup()
        {
            // Virtual so that a derived group can supply a derived context type. AddDefaultContext
            // and AddCopyOf both create contexts only through these factories.
            return new ContextOutputSetup();
        }

        /// <summary>
        /// Factory method for copy constructor of <see cref="ContextOutputSetup"/>.
        /// </summary>
        /// <param name="other">The other.</param>
        protected virtual ContextOutputSetup CreateCopyContextOutputSetup(ContextOutputSetup other)
        {
            return new ContextOutputSetup(other);
        }

        /// <inheritdoc/>
        public bool Equals(ContextGroupOutputSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if(ReferenceEquals(this, other))
            {
                return true;
            }

            // The contexts must match one by one in order before ID and WedgeDelay are looked at.
            if (!ContextOutputSetups.SequenceEqual(other.ContextOutputSetups))
            {
                return false;
            }

            return
                ID == other.ID &&
                Comparison.AreApproximatelyEqual(WedgeDelay, other.WedgeDelay, 1e-14);
        }

        public override bool Equals(object other)
        {
            // The as operator gives null for other types, and the typed Equals turns that into
            // false.
            return Equals(other as ContextGroupOutputSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
