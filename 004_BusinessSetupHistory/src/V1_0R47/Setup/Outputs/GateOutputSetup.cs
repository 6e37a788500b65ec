namespace BusinessSetupHistory.V1_0R47.Setup.Outputs
{
    using System;
    using BaseUtil.Net.Math;
    using Enums;

    /// <summary>
    /// Setup for Gate outputs
    /// </summary>
    public class GateOutputSetup : IEquatable<GateOutputSetup>
    {
        /// <summary>
        /// Identifier of the gate output
        /// </summary>
        public uint ID;

        /// <summary>
        /// The gate is enabled
        /// </summary>
        public bool GateEnabled;

        /// <summary>
        /// Configuration of the gate (possible values of <see cref="GateConfigurationType"/>)
        /// </summary>
        public GateConfigurationType GateConfiguration;

        /// <summary>
        /// Start position of the gate, expressed in milimeter (mm)
        /// </summary>
        public double GateStart;

        /// <summary>
        /// Range of the gate, expressed in milimeter (mm)
        /// </summary>
        public double GateRange;

        /// <summary>
        /// Threshold of the gate, expressed in percentage (%)
        /// </summary>
        public double Threshold;

        /// <summary>
        /// Softwaare evaluator
        /// </summary>
        public bool SoftProcessed;

        /// <summary>
        /// Initialize a new instance of the <see cref="GateOutputSetup"/> class
        /// </summary>
        public GateOutputSetup() : base()
        {
            // Defaults for a new gate: enabled, true-depth configuration, starting at 0 mm with a
            // 1000 mm range and a 50 % threshold. SoftProcessed keeps its default of false.
            GateEnabled = true;
            GateConfiguration = GateConfigurationType.TrueDepth;

            GateStart = default(double);
            GateRange = 1000.0;
            Threshold = 50.0;
        }

        /// <summary>
        /// Initialize a new instance of the <see cref="GateOutputSetup"/> class based on an existing instance
        /// </summary>
        /// <param name="gateSetup">Another instance of <see cref="GateOutputSetup"/> to be copied</param>
        public GateOutputSetup(GateOutputSetup gateSetup)
        {
            // gateSetup must not be null. ID is not copied and stays 0 until AddCopyOf sets it.
            GateEnabled = gateSetup.GateEnabled;
            GateConfiguration = gateSetup.GateConfiguration;

            GateStart = gateSetup.GateStart;
            GateRange = gateSetup.GateRange;
            Threshold = gateSetup.Threshold;
            SoftProcessed = gateSetup.SoftProcessed;
        }

        /// <inheritdoc cref="IEquatable{T}.Equals(T)"/>
        public bool Equals(GateOutputSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // The enum and the flags are compared exactly and the three doubles within 1e-14. A
            // changed ID alone therefore makes two gates unequal.
            return ID.Equals(other.ID) &&
                   GateEnabled.Equals(other.GateEnabled) &&
                   GateConfiguration.Equals(other.GateConfiguration) &&
                   Comparison.AreApproximatelyEqual(GateStart, other.GateStart, 1e-14) &&
                   Comparison.AreApproximatelyEqual(GateRange, other.GateRange, 1e-14) &&
                   Comparison.AreApproximatelyEqual(Threshold, other.Threshold, 1e-14) &&
                   SoftProcessed.Equals(other.SoftProcessed);
        }

        /// <inheritdoc />
        public override bool Equals(object other)
        {
            return Equals(other as GateOutputSetup);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
