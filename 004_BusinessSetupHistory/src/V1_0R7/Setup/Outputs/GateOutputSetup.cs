/*
 * Holds one gate's output settings: ID, enabled flag, configuration, start, range and threshold.
 * One constructor gives defaults and the other copies settings without the ID. Equals compares
 * every field, including ID.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R7.Setup.Enums;

namespace BusinessSetupHistory.V1_0R7.Setup.Outputs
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
        /// Defaults are enabled, TrueDepth, start 0, range 1000 and threshold 50. ID stays 0 until
        /// a caller such as AddDefaultGate assigns it.
        /// </summary>
        public GateOutputSetup()
        {
            GateEnabled = true;
            GateConfiguration = GateConfigurationType.TrueDepth;
            GateStart = 0;
            GateRange = 1000;
            Threshold = 50;
        }

        /// <summary>
        /// Copies all settings except ID, which stays 0. ContextOutputSetup's copy constructor and
        /// AddCopyOf set it afterward.
        /// </summary>
        public GateOutputSetup(GateOutputSetup gateSetup)
        {
            GateEnabled   = gateSetup.GateEnabled;
            GateConfiguration = gateSetup.GateConfiguration;
            GateStart      = gateSetup.GateStart;
            GateRange      = gateSetup.GateRange;
            Threshold      = gateSetup.Threshold;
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

            // ID is part of equality, so two gates with identical settings but different IDs are
            // unequal.
            return ID == other.ID && GateEnabled == other.GateEnabled  && GateConfiguration == other.GateConfiguration
                                  && Comparison.AreApproximatelyEqual(GateStart, other.GateStart, 1e-14)
                                  && Comparison.AreApproximatelyEqual(GateRange, other.GateRange, 1e-14)
                                  && Comparison.AreApproximatelyEqual(Threshold, other.Threshold, 1e-14);
        }

        /// <summary>
        /// A non-matching type becomes null through as, and the typed overload returns false for
        /// null.
        /// </summary>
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
