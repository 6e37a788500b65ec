/*
 * Holds the settings of one output gate: identifier, enable flag, configuration, start, range,
 * threshold and a soft-processed flag. The parameterless constructor fills in the defaults for a
 * new gate. The copy constructor takes every setting from an existing gate except ID, which stays
 * 0. Equality needs the same ID, flags and configuration, while start, range and threshold may
 * differ within the 1E-14 tolerance.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R25.Setup.Enums;

namespace BusinessSetupHistory.V1_0R25.Setup.Outputs
{
    public class GateOutputSetup : IEquatable<GateOutputSetup>
    {
        /// <summary>
        /// Neither constructor assigns this field, so every new instance starts at 0.
        /// </summary>
        public uint ID;
        public bool GateEnabled;
        public GateConfigurationType GateConfiguration;
        public double GateStart;
        public double GateRange;
        public double Threshold;
        public bool SoftProcessed;

        /// <summary>
        /// New gate defaults: enabled, TrueDepth, start 0, range 1000, threshold 50. SoftProcessed
        /// stays false.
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
        /// ID is not copied and stays 0; ContextOutputSetup.AddCopyOf assigns the next one.
        /// </summary>
        public GateOutputSetup(GateOutputSetup gateSetup)
        {
            // A null argument throws NullReferenceException on this first read, before any field
            // is set.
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
            // ID takes part in equality, so a copy that received a new ID compares unequal to its
            // source.
            return ID.Equals(other.ID) &&
                GateEnabled.Equals(other.GateEnabled) &&
                GateConfiguration.Equals(other.GateConfiguration) &&
                Comparison.AreApproximatelyEqual(GateStart, other.GateStart, 1E-14) &&
                Comparison.AreApproximatelyEqual(GateRange, other.GateRange, 1E-14) &&
                Comparison.AreApproximatelyEqual(Threshold, other.Threshold, 1E-14) &&
                SoftProcessed.Equals(other.SoftProcessed);
        }

        public override bool Equals(object other)
        {
            // Null and unrelated types become null through the as-cast and give false; a derived
            // instance still reaches the typed comparison.
            return Equals(other as GateOutputSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
