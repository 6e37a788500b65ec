/*
 * Holds one gate's ID, enabled flag, configuration, start, range and threshold. A gate can be
 * built with defaults or copied from another, and gates compare by all six values, with tolerance
 * on the three doubles.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R3.Setup.Enums;

//******************************************************************************
namespace BusinessSetupHistory.V1_0R3.Setup.Outputs
{
    public class GateOutputSetup : IEquatable<GateOutputSetup>
    {
        #region Methods

        /// <summary>
        /// A new gate is enabled and set to TrueDepth, with start 0, range 1000 and threshold 50;
        /// its ID stays 0 until a ContextOutputSetup numbers it.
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
        /// ID is not copied, so the copy keeps ID 0 until the caller sets it; ContextOutputSetup
        /// restores or assigns the ID right after this call.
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

            // ID is part of equality, so a copy differs from its source until it is given the same
            // ID.
            return ID == other.ID && GateEnabled == other.GateEnabled && GateConfiguration == other.GateConfiguration
                   && Comparison.AreApproximatelyEqual(GateStart, other.GateStart) && Comparison.AreApproximatelyEqual(GateRange, other.GateRange)
                   && Comparison.AreApproximatelyEqual(Threshold, other.Threshold);
        }

        public override bool Equals(object other)
        {
            return this.Equals(other as GateOutputSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion

        #region Fields

        public uint ID;
        public bool GateEnabled;
        public GateConfigurationType GateConfiguration;
        public double GateStart;
        public double GateRange;
        public double Threshold;
    #endregion
    }
}
