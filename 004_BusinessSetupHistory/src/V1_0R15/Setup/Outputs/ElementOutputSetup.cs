using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R15.Setup.Outputs
{
    /// <summary>
    /// Delay, index and state of one emitter or receiver element in a context output.
    /// </summary>
    public class ElementOutputSetup : System.IEquatable<ElementOutputSetup>
    {
        #region Fields

        /// <summary>
        /// Gets or sets the delay.
        /// </summary>
        public double Delay;
        /// <summary>
        /// Gets or sets the index of element.
        /// </summary>
        public int Index;
        /// <summary>
        /// Gets or sets the state.
        /// </summary>
        public int State;

        #endregion

        #region Methods

        /// <summary>
        /// Determines whether inspection ElementOutputSetup is equal to another object.
        /// </summary>
        /// <param name="other">The other ElementOutputSetup object.</param>
        /// <returns>true if equal, false otherwise</returns>
        public bool Equals(ElementOutputSetup other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // Delay matches within 1e-14, while Index and State must match exactly.
            return Comparison.AreApproximatelyEqual(Delay, other.Delay, 1e-14)
                   && Index == other.Index
                   && State == other.State;
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object" /> is equal to this instance.
        /// </summary>
        /// <param name="other">The object to compare with the current object.</param>
        /// <returns> <c>True</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.</returns>
        public override bool Equals(object other)
        {
            // A null or a foreign type becomes null through as and compares false.
            return Equals(other as ElementOutputSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }
}
