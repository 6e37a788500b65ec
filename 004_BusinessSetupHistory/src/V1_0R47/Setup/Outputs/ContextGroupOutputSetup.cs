namespace BusinessSetupHistory.V1_0R47.Setup.Outputs
{
    using System.Collections.Generic;
    using System;
    using System.Linq;
    using BaseUtil.Net.Math;

    /// <summary>
    /// Setup for Context Group outputs
    /// </summary>
    public class ContextGroupOutputSetup : IEquatable<ContextGroupOutputSetup>
    {
        /// <summary>
        /// Identifier of the context group outputs
        /// </summary>
        public uint ID;

        /// <summary>
        /// List of <see cref="ContextOutputSetup"/> outputs within the context group
        /// </summary>
        public List<ContextOutputSetup> ContextOutputSetups = new List<ContextOutputSetup>();

        /// <summary>
        /// Wedge delay, expressed in nanosecond (ns)
        /// </summary>
        public double WedgeDelay;

        /// <summary>
        /// Create a new instance of <see cref="ContextOutputSetup"/> and add it to <see cref="ContextOutputSetups"/>
        /// </summary>
        /// <returns>Identifier of the new <see cref="ContextOutputSetup"/> added</returns>
        public uint AddDefaultContext()
        {
            ContextOutputSetup newContextOutputSetup = NewContextOutputSetup();
            // The new ID is the last item's ID plus one, or 0 when the list is empty: IDs 0, 1, 4
            // give 5. It follows the last entry, not the largest, and wraps to 0 after
            // uint.MaxValue in an unchecked context.
            newContextOutputSetup.ID = ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            ContextOutputSetups.Add(newContextOutputSetup);

            return newContextOutputSetup.ID;
        }

        /// <summary>
        /// Add a copy of the <see cref="ContextOutputSetup"/> to <see cref="ContextOutputSetups"/>
        /// </summary>
        /// <param name="contextSetup"><see cref="ContextOutputSetup"/> to be copied</param>
        public void AddCopyOf(ContextOutputSetup contextSetup)
        {
            ContextOutputSetup newContextOutputSetup = CreateCopyContextOutputSetup(contextSetup);
            // Any ID on the copy is overwritten, so copies are numbered by their position in this
            // list and not by their source.
            newContextOutputSetup.ID = ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            ContextOutputSetups.Add(newContextOutputSetup);
        }

        /// <summary>
        /// Copy the values from an existing <see cref="ContextGroupOutputSetup"/> to this object
        /// </summary>
        /// <param name="groupOutputSetup">Source <see cref="ContextGroupOutputSetup"/> object that will be copied to this object</param>
        public virtual void AssignFrom(ContextGroupOutputSetup groupOutputSetup)
        {
            // groupOutputSetup must not be null. Its ID and WedgeDelay are taken as they are, but
            // each context is re-added through AddCopyOf, so the copies are renumbered 0, 1, 2 in
            // source order.
            ID = groupOutputSetup.ID;
            WedgeDelay = groupOutputSetup.WedgeDelay;

            // Clearing first is what makes the renumbering start at 0.
            ContextOutputSetups.Clear();

            foreach (ContextOutputSetup contextOutputSetup in groupOutputSetup.ContextOutputSetups)
            {
                AddCopyOf(contextOutputSetup);
            }
        }

        /// <summary>
        /// Create a new instance of an object that inherits from <see cref="ContextOutputSetup"/>
        /// </summary>
        protected virtual ContextOutputSetup NewContextOutputSetup()
        {
            return new ContextOutputSetup();
        }

        /// <summary>
        /// Create a copy of an object that inherits from <see cref="ContextOutputSetup"/>
        /// </summary>
        /// <param name="other">Source object</param>
        protected virtual ContextOutputSetup CreateCopyContextOutputSetup(ContextOutputSetup other)
        {
            return new ContextOutputSetup(other);
        }

        /// <inheritdoc cref="IEquatable{T}.Equals(T)"/>
        public bool Equals(ContextGroupOutputSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // Order matters: SequenceEqual compares position by position through
            // ContextOutputSetup.Equals. The same contexts in another order, or a different count,
            // make the groups unequal.
            if (!ContextOutputSetups.SequenceEqual(other.ContextOutputSetups))
                return false;

            // ID must match exactly, and WedgeDelay in nanoseconds is compared with a tolerance of
            // 1e-14.
            return ID.Equals(other.ID)
                && Comparison.AreApproximatelyEqual(WedgeDelay, other.WedgeDelay, 1e-14);
        }

        /// <inheritdoc />
        public override bool Equals(object other)
        {
            return Equals(other as ContextGroupOutputSetup);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
