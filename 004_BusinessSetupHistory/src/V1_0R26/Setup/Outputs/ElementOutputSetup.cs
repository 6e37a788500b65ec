/*
 * Describes one element's output as a delay, an index in the probe and an integer State. Equals
 * compares Index and State exactly and Delay with a 1e-14 tolerance. ContextOutputSetup compares
 * lists of these entries in order and copies them field by field, so any field added here must be
 * added to its copy lambdas too.
 */
using System;
using System.ComponentModel;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R26.Setup.Outputs
{
    //---------------------------------------------------------------------------------------
    // ElementOutputSetup
    /// <summary>
    /// Description of an output element.
    /// </summary>
    public class ElementOutputSetup : IEquatable<ElementOutputSetup>
    {
        /// <summary>
        /// The only field compared with a tolerance.
        /// </summary>
        [Description("Delay of the element in ns.")]
        public double Delay;

        [Description("Index of the element in the probe.")]
        public int Index;

        /// <summary>
        /// An int, so it is compared exactly.
        /// </summary>
        [Description("Time corrected gain applied to the element.")]
        public int State;

        //-----------------------------------------------------------------------------------
        public bool Equals(ElementOutputSetup other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // All three fields must match. The delay test runs first, and a mismatch there skips
            // the integer checks.
            return Comparison.AreApproximatelyEqual(Delay, other.Delay,1e-14)
                   && Index == other.Index
                   && State == other.State;
        }

        //-----------------------------------------------------------------------------------
        public override bool Equals(object other)
        {
            // The as cast makes null or another type return false from the typed overload.
            return Equals(other as ElementOutputSetup);
        }

        //-----------------------------------------------------------------------------------
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
