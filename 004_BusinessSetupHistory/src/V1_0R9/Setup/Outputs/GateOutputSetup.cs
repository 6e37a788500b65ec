/*
 * Holds one gate's ID, enabled flag, configuration, start, range and threshold, and compares two
 * gates field by field, ID included. Equals(object) passes a failed cast on as null, which the
 * typed Equals rejects.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R9.Setup.Enums;

namespace BusinessSetupHistory.V1_0R9.Setup.Outputs
{
    public class GateOutputSetup : IEquatable<GateOutputSetup>
    {
        public uint ID;

        public bool GateEnabled;

        public GateConfigurationType GateConfiguration;

        public double GateStart;

        public double GateRange;

        public double Threshold;

        /// <summary>
        /// A new gate is enabled, uses TrueDepth, starts at 0 with range 1000 and has threshold 50.
        /// ID stays 0 until a context assigns one.
        /// </summary>
        public GateOutputSetup()
        {
            GateEnabled = true;
            GateConfiguration = GateConfigurationType.TrueDepth;
            GateStart = 0.0;
            GateRange = 1000.0;
            Threshold = 50.0;
        }

        /// <summary>
        /// ID is not copied and stays 0, so callers set it: the context copy constructor keeps the
        /// source ID, and AddCopyOf gives one past the last gate.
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

            return ID == other.ID
                && GateEnabled == other.GateEnabled
                && GateConfiguration == other.GateConfiguration
                && Comparison.AreApproximatelyEqual(GateStart, other.GateStart)
                && Comparison.AreApproximatelyEqual(GateRange, other.GateRange)
                && Comparison.AreApproximatelyEqual(Threshold, other.Threshold);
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
