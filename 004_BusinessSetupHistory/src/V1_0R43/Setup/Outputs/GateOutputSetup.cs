/*
 * Holds one gate's settings: ID, enabled flag, configuration, start, range, threshold and a
 * soft-processed flag. One constructor gives starting values and the other copies another gate.
 * Equality compares every field, the three doubles within 1e-14.
 */
using System;
using BusinessSetupHistory.V1_0R43.Setup.Enums;

// ReSharper disable once CheckNamespace
namespace BusinessSetupHistory.V1_0R43.Setup.Outputs
{
    public class GateOutputSetup : IEquatable<GateOutputSetup>
    {
        public uint ID;
        public bool GateEnabled;
        public GateConfigurationType GateConfiguration;
        public double GateStart;
        public double GateRange;
        public double Threshold;
        public bool SoftProcessed;

        /// <summary>
        /// ID and SoftProcessed are not set here, so they stay 0 and false.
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
        /// Copies everything except ID, which stays 0. ContextOutputSetup either sets it from the
        /// source gate or assigns the ID after the last gate's.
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

            // ID is part of equality, so a copy equals its source only once its ID is set to
            // match.
            return ID == other.ID
                   && GateEnabled == other.GateEnabled
                   && GateConfiguration == other.GateConfiguration
                   && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(GateStart, other.GateStart, 1e-14)
                   && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(GateRange, other.GateRange, 1e-14)
                   && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Threshold, other.Threshold, 1e-14)
                   && SoftProcessed == other.SoftProcessed;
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
