/*
 * Describes one gate by an ID, an enabled flag, a configuration type, start, range and threshold.
 * New gates get fixed defaults and copies take every field except ID. Equality includes the ID, so
 * a gate with a different number counts as a different gate.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R2.Setup.Enums;

namespace BusinessSetupHistory.V1_0R2.Setup.Outputs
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
        /// ID stays 0 here; ContextOutputSetup sets it after copying, either to the source's ID or
        /// to the next free number.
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
            if (other is null) return false;
            if (ReferenceEquals(this, other)) return true;

            // ID, flag and configuration are compared exactly, and the three doubles within 1e-14.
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
