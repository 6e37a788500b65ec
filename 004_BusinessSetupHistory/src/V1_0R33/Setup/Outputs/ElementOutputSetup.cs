/*
 * Holds the delay, index and state of one element output. Two outputs are equal when index and
 * state match exactly and delay matches through AreApproximatelyEqual at 1e-14, and the object
 * overload maps null or other types to false.
 */
using System;
using BaseUtil.Net.Math;

/// <summary>
/// Phasers 3rd V1_0R33 Business Layer
/// </summary>
namespace BusinessSetupHistory.V1_0R33.Setup.Outputs
{
    /// <summary>
    /// class for defining Element output setup
    /// </summary>
    public class ElementOutputSetup : IEquatable<ElementOutputSetup>
    {
        public double Delay = 0;

        public int Index = 0;

        public int State = 0;

        public bool Equals(ElementOutputSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Comparison.AreApproximatelyEqual(Delay, other.Delay, 0.0000000000000100) &&
                   Index.Equals(other.Index) && State.Equals(other.State);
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
