using System;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R10.Setup.Outputs
{ 
    /// <summary>
    /// Delay and state for one array element, identified by Index.
    /// </summary>
    public class ElementOutputSetup : IEquatable<ElementOutputSetup>
    {
        /// <summary>
        /// The delay to be apllied on the element.
        /// </summary>
        public double Delay;

        /// <summary>
        /// The index of the element.
        /// </summary>
        public int Index;

        /// <summary>
        /// The status of the element.
        /// </summary>
        public int State;

        /// <summary>
        /// Delay must match within 1e-14; Index and State must match exactly. SequenceEqual in
        /// ContextOutputSetup relies on this.
        /// </summary>
        public bool Equals(ElementOutputSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            if (!Comparison.AreApproximatelyEqual(Delay, other.Delay, 1e-14)) return false;
            if (Index != other.Index) return false;
            if (State != other.State) return false;
            
            return true;
        }

        public override bool Equals(object other)
        {
            return Equals(other as ElementOutputSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
