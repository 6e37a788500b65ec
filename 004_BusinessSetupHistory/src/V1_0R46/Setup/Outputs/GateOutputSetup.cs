/*
 * Describes one gate: an enabled flag, a configuration type, a start, a range, a threshold, a
 * SoftProcessed flag and an ID. The default constructor fills fixed starting values, the copy
 * constructor copies every field except ID, and Equals compares every field, ID included.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R46.Setup.Enums;
using System;

namespace BusinessSetupHistory.V1_0R46.Setup.Outputs
{
    public class GateOutputSetup : IEquatable<GateOutputSetup>
    {
        #region Constructors/Destructor ...

        public GateOutputSetup()
        {
            GateEnabled = true;
            GateConfiguration = GateConfigurationType.TrueDepth;
            GateStart = 0;
            GateRange = 1000;
            // SoftProcessed is not set and stays false, and ID stays 0 until an owning context
            // assigns one.
            Threshold = 50;
        }

        public GateOutputSetup(GateOutputSetup gateSetup)
        {
            // ID is left at 0 here, and owners such as ContextOutputSetup set it after copying.
            // Because Equals includes ID, a fresh copy equals its source only when the source's ID
            // is 0.
            GateEnabled = gateSetup.GateEnabled;
            GateConfiguration = gateSetup.GateConfiguration;
            GateStart = gateSetup.GateStart;
            GateRange = gateSetup.GateRange;
            Threshold = gateSetup.Threshold;
            SoftProcessed = gateSetup.SoftProcessed;
        }

        #endregion

        #region Fields ...

        public uint ID;
        public bool GateEnabled;
        public GateConfigurationType GateConfiguration;
        public double GateStart;
        public double GateRange;
        public double Threshold;
        public bool SoftProcessed;

        #endregion

        public bool Equals(GateOutputSetup other)
        {
            if (other == null)
                return false;

            if (this == other)
                return true;

            return ID.Equals(other.ID) &&
                   GateEnabled.Equals(other.GateEnabled) &&
                   GateConfiguration.Equals(other.GateConfiguration) &&
                   GateStart.AreApproximatelyEqual(other.GateStart, 1e-14) &&
                   GateRange.AreApproximatelyEqual(other.GateRange, 1e-14) &&
                   Threshold.AreApproximatelyEqual(other.Threshold, 1e-14) &&
                   SoftProcessed.Equals(other.SoftProcessed);
        }

        public override bool Equals(object other)
        {
            return Equals(other as GateOutputSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
