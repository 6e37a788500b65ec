namespace BusinessSetupHistory.V1_0R47.Setup.Outputs
{
    using System;
    using BaseUtil.Net.Math;

    /// <summary>
    /// Setup for element outputs
    /// </summary>
    public class ElementOutputSetup : IEquatable<ElementOutputSetup>
    {
        /// <inheritdoc cref="IEquatable{T}.Equals(T)"/>
        public bool Equals(ElementOutputSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // Delay in nanoseconds uses a 1e-14 tolerance, while Index and State must match
            // exactly. A null or foreign object yields false through the as cast in
            // Equals(object).
            return Comparison.AreApproximatelyEqual(Delay, other.Delay, 1e-14)
                   && Index.Equals(other.Index)
                   && State.Equals(other.State);
        }

        /// <inheritdoc />
        public override bool Equals(object other)
        {
            return Equals(other as ElementOutputSetup);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Delay of the element, expressed in nanosecond (ns)
        /// </summary>
        public double Delay;

        /// <summary>
        /// Index of the element within the element group
        /// </summary>
        public uint Index;

        /// <summary>
        /// State of the element
        /// </summary>
        public bool State;
    }
}
