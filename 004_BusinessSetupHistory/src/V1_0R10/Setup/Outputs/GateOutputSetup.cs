/*
 * Describes one gate: an ID, an enabled flag, a configuration type, start, range and threshold.
 * New gates start enabled in TrueDepth mode with start 0, range 1000 and threshold 50; copies take
 * every field but the ID. Equality compares ID, flag and type exactly and the three doubles with a
 * 1e-14 tolerance.
 */
using System;
using BaseUtil.Net.Math;

using BusinessSetupHistory.V1_0R10.Setup.Enums;

namespace BusinessSetupHistory.V1_0R10.Setup.Outputs
{
    
    public class GateOutputSetup : IEquatable<GateOutputSetup>
    {
        /// <summary>
        /// ID of the gate
        /// </summary> 
        public uint ID;

        /// <summary>
        /// True if the gate is enabled, false otherwise.
        /// </summary> 
        public bool GateEnabled;

        /// <summary>
        /// Gate setting type.
        /// </summary>
        public GateConfigurationType GateConfiguration;

        /// <summary>
        /// Start of the gate.
        /// </summary> 
        public double GateStart;

        /// <summary>
        /// Range of the gate.
        /// </summary> 
        public double GateRange;

        /// <summary>
        /// Threshold of the gate.
        /// </summary>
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
        /// ID is not copied and stays 0; ContextOutputSetup sets it afterwards, either to the last
        /// gate's ID plus one in AddCopyOf or to the source's ID in its copy constructor.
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
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // Because ID is compared, a fresh copy equals its source only when the source's ID is
            // 0.
            return ID == other.ID &&
                   GateEnabled == other.GateEnabled &&
                   GateConfiguration == other.GateConfiguration &&
                   Comparison.AreApproximatelyEqual(GateStart, other.GateStart, 1e-14) &&
                   Comparison.AreApproximatelyEqual(GateRange, other.GateRange, 1e-14) &&
                   Comparison.AreApproximatelyEqual(Threshold, other.Threshold, 1e-14);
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
