/*
 * Holds the settings of one gate and compares two gate setups by value. The parameterless
 * constructor fills in default settings, and the copy constructor takes its settings from another
 * instance. Equals decides equality field by field, matching the three double fields within a
 * tolerance of 1e-14 instead of exactly.
 */
using System;
using System.ComponentModel;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R26.Setup.Enums;

namespace BusinessSetupHistory.V1_0R26.Setup.Outputs
{
    //---------------------------------------------------------------------------------------
    // GateOutputSetup
    /// <summary>
    /// Description of a gate.
    /// </summary>
    public class GateOutputSetup : IEquatable<GateOutputSetup>
    {
        [Description("Gate index in the context.")]
        public uint ID;

        [Description("Flag indicating whether a gate is enabled or not.")]
        public bool GateEnabled;

        [Description("Configuration of the gate (according to what is measured).")]
        public GateConfigurationType GateConfiguration;

        [Description("Start position of the gate in ns, relative on the configuration.")]
        public double GateStart;

        [Description("End position of the gate in ns, relative on the configuration.")]
        public double GateRange;

        [Description("Threshold of the gate in %.")]
        public double Threshold;

        [Description("Ask for the output of the gate at the soft level.")]
        public bool SoftProcessed;

        //-----------------------------------------------------------------------------------
        public GateOutputSetup()
        {
            // Defaults for a new gate are enabled, TrueDepth configuration, start 0, range 1000
            // and threshold 50; ID and SoftProcessed keep the language defaults of 0 and false.
            GateEnabled = true;
            GateConfiguration = GateConfigurationType.TrueDepth;
            GateStart = 0;
            GateRange = 1000;
            Threshold = 50;
        }
        /// <summary>
        /// Copies the enabled flag, configuration, start, range, threshold and soft-processing flag
        /// from gateSetup; a null argument throws NullReferenceException on the first read.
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

        //-----------------------------------------------------------------------------------
        public bool Equals(GateOutputSetup other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // ID, the flags and the configuration must match exactly. GateStart, GateRange and
            // Threshold go through Comparison.AreApproximatelyEqual, so tiny floating-point
            // differences left by arithmetic do not make two setups unequal.
            return ID == other.ID
                   && GateEnabled == other.GateEnabled
                   && GateConfiguration == other.GateConfiguration
                   && Comparison.AreApproximatelyEqual(GateStart, other.GateStart, 1e-14)
                   && Comparison.AreApproximatelyEqual(GateRange, other.GateRange, 1e-14)
                   && Comparison.AreApproximatelyEqual(Threshold, other.Threshold, 1e-14)
                   && SoftProcessed == other.SoftProcessed;
        }

        //-----------------------------------------------------------------------------------
        public override bool Equals(object other)
        {
            // Anything that is not a GateOutputSetup becomes null through the as cast, so the
            // typed overload returns false for it.
            return Equals(other as GateOutputSetup);
        }

        //-----------------------------------------------------------------------------------
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
