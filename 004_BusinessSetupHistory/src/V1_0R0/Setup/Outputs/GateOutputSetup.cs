/*
 * Holds one output gate's ID, enabled flag, configuration, start, range and threshold. The
 * parameterless constructor fills in working defaults and the copy constructor copies every field
 * except ID. Equals compares ID, the flag and the configuration exactly and the three doubles
 * within 1E-14.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R0.Setup.Enums;
using System;

namespace BusinessSetupHistory.V1_0R0.Setup.Outputs
{
    public class GateOutputSetup : IEquatable<GateOutputSetup>
    {
        public uint ID;
        public bool GateEnabled;
        public GateConfigurationType GateConfiguration;
        public double GateStart;
        public double GateRange;
        public double Threshold;

        public GateOutputSetup()
        {
            GateEnabled = true;
            GateConfiguration = GateConfigurationType.TrueDepth;
            GateStart = 0;
            GateRange = 1000;
            Threshold = 50;
        }

        /// <summary>
        /// A null gateSetup throws NullReferenceException at the first read. ID keeps its default
        /// of 0, so the copy equals its source only when the source's ID is also 0.
        /// </summary>
        public GateOutputSetup(GateOutputSetup gateSetup)
        {
            GateEnabled = gateSetup.GateEnabled;
            GateConfiguration = gateSetup.GateConfiguration;
            GateStart = gateSetup.GateStart;
            GateRange = gateSetup.GateRange;
            Threshold = gateSetup.Threshold;
        }

        public bool Equals(GateOutputSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return ID == other.ID &&
                GateEnabled == other.GateEnabled &&
                GateConfiguration == other.GateConfiguration &&
                Comparison.AreApproximatelyEqual(GateStart, other.GateStart, 1E-14) &&
                Comparison.AreApproximatelyEqual(GateRange, other.GateRange, 1E-14) &&
                Comparison.AreApproximatelyEqual(Threshold, other.Threshold, 1E-14);
        }

        public override bool Equals(object other)
        {
            return Equals(other as GateOutputSetup);
        }

        public override int GetHashCode()
        {
            // The hash comes from the object reference, not from the fields.
            return base.GetHashCode();
        }
    }
}
