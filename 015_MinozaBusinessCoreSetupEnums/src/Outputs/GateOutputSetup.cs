/*
 * Holds one gate's output settings: enabled state, configuration, start, range, threshold and
 * soft-processing flag. It has a default constructor, a copy constructor and value equality.
 * Equals matches the ID, the flags and the configuration exactly, and matches start, range and
 * threshold within 1e-14.
 */
using System;
using BaseUtil.Net.Math;
using Minoza.BusinessCore.Setup.Enums;

namespace Minoza.BusinessCore.Setup.Outputs
{
    public class GateOutputSetup : IEquatable<GateOutputSetup>
    {
        public uint ID; //0 base
        public bool GateEnabled;
        public GateConfigurationType GateConfiguration;
        public double GateStart;
        public double GateRange;
        public double Threshold; //in percent
        public bool SoftProcessed;

        /// <summary>
        /// Defaults are enabled, TrueDepth configuration, start 0, range 1000 and threshold 50.
        /// SoftProcessed stays false and ID stays 0.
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
        /// ID is not copied and stays 0 until a caller such as ContextOutputSetup.AddCopyOf gives
        /// the copy its own ID.
        /// </summary>
        public GateOutputSetup(GateOutputSetup gateSetup)
        {
            GateEnabled = gateSetup.GateEnabled;
            GateConfiguration = gateSetup.GateConfiguration;
            GateStart = gateSetup.GateStart;
            GateRange = gateSetup.GateRange;
            Threshold = gateSetup.Threshold;
            SoftProcessed = gateSetup.SoftProcessed;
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

            // Because ID is compared, a copy and its source become unequal once the copy receives
            // a different ID.
            return ID == other.ID &&
                   GateEnabled == other.GateEnabled &&
                   GateConfiguration == other.GateConfiguration &&
                   Comparison.AreApproximatelyEqual(GateStart, other.GateStart, 1e-14) &&
                   Comparison.AreApproximatelyEqual(GateRange, other.GateRange, 1e-14) &&
                   Comparison.AreApproximatelyEqual(Threshold, other.Threshold, 1e-14) &&
                   SoftProcessed == other.SoftProcessed;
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
