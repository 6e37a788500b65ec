/*
 * Groups everything configured for one device: the conventional, phased-array and
 * full-matrix-capture technology setups, the ordered list of context groups it acquires, and its
 * output setup. BusinessSetup compares its DeviceSetups list with SequenceEqual, which calls this
 * Equals for each pair. Here each member is compared in turn, and the comparison stops at the
 * first mismatch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BusinessSetupHistory.V1_0R49.Setup.Conventional;
using BusinessSetupHistory.V1_0R49.Setup.Outputs;
using BusinessSetupHistory.V1_0R49.Setup.PhasedArray;
using BusinessSetupHistory.V1_0R49.Setup.TotalFocusingMethod;

namespace BusinessSetupHistory.V1_0R49.Setup
{
    public class DeviceSetup : IEquatable<DeviceSetup>
    {
        #region Inspection mode setup

        /// <summary>Conventional configuration and settings</summary>
        public ConventionalTechnologySetup ConventionalTechnology = new ConventionalTechnologySetup();

        /// <summary>Phased array configuration and settings</summary>
        public PhasedArrayTechnologySetup PhasedArrayTechnology = new PhasedArrayTechnologySetup();

        /// <summary>Full Matrix Capture configuration and settings</summary>
        public FullMatrixCaptureTechnologySetup FullMatrixCaptureTechnology = new FullMatrixCaptureTechnologySetup();

        #endregion

        #region Inspection context

        /// <summary> List of inspection context physically acquired </summary>
        public List<ContextGroupSetup> ContextGroupSetups = new List<ContextGroupSetup>();

        #endregion

        #region Output setup

        /// <summary>Output configuration</summary>
        public OutputSetup OutputSetup = new OutputSetup();

        #endregion

        #region Comparison

        public bool Equals(DeviceSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Static object.Equals lets a technology setup be null on both sides and still compare
            // equal. OutputSetup further down is called directly, so it must be non-null on this
            // side.
            bool ret = Equals(ConventionalTechnology, other.ConventionalTechnology);
            ret = ret && Equals(PhasedArrayTechnology, other.PhasedArrayTechnology);
            ret = ret && Equals(FullMatrixCaptureTechnology, other.FullMatrixCaptureTechnology);
            // The context groups must appear in the same order on both sides, and each pair is
            // compared through ContextGroupSetup.Equals.
            ret = ret && ContextGroupSetups.SequenceEqual(other.ContextGroupSetups);
            ret = ret && OutputSetup.Equals(other.OutputSetup);

            return ret;
        }

        public override bool Equals(object other)
        {
            return Equals(other as DeviceSetup);
        }

        public override int GetHashCode()
        {
            // Constant hash: equal devices share it trivially, and in hashed collections Equals
            // alone decides.
            return 0;
        }

        #endregion
    }
}
