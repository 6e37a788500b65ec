/*
 * Describes one gate: ID, enabled flag, configuration, start, range and threshold. A gate can be
 * built with defaults or copied from another. Two gates are equal when ID, flag and configuration
 * match exactly and the three doubles agree within 1e-14.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R5.Setup.Outputs
{
    public class GateOutputSetup : IEquatable<GateOutputSetup>
    {
        public uint ID;
        public bool GateEnabled;
        public Enums.GateConfigurationType GateConfiguration;
        public double GateStart;
        public double GateRange;
        public double Threshold;

        /// <summary>
        /// New gates start enabled, in TrueDepth configuration, at start 0 with range 1000 and
        /// threshold 50. ID keeps its default 0 until the owning context assigns one.
        /// </summary>
        public GateOutputSetup()
        {
            GateEnabled = true;
            GateConfiguration = Enums.GateConfigurationType.TrueDepth;
            GateStart = 00;
            GateRange = 1000.0;
            Threshold = 50.000;
        }

        /// <summary>
        /// Copies every setting except ID, which stays 0. ContextOutputSetup sets it afterwards: to
        /// the source's ID when copying a whole context, or to the next ID in AddCopyOf.
        /// </summary>
        public GateOutputSetup(GateOutputSetup gateSetup)
        {
            GateEnabled = gateSetup.GateEnabled;
            GateConfiguration = gateSetup.GateConfiguration;
            GateStart = gateSetup.GateStart;
            GateRange = gateSetup.GateRange;
            Threshold = gateSetup.Threshold;
        }

        #region Implementation of IEquatable<GateOutputSetup>

        public bool Equals(GateOutputSetup other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // ID is part of equality, so a copy counts as equal to its source only after it has
            // been given the same ID.
            if (ID != other.ID)
            {
                return false;
            }

            if(GateEnabled != other.GateEnabled)
            {
                return false;
            }

            if (GateConfiguration != other.GateConfiguration)
                return false;

            if (!Comparison.AreApproximatelyEqual(GateStart, other.GateStart, 1e-14))
            {
                return false;
            }

            if (!Comparison.AreApproximatelyEqual(GateRange, other.GateRange, 1e-14))
            {
                return false;
            }

            if (!Comparison.AreApproximatelyEqual(Threshold, other.Threshold, 1e-14))
            {
                return false;
            }

            return true;
        }

        #endregion

        #region Overrides of Object

        public override bool Equals(object other)
        {
            return Equals(other as GateOutputSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }
}
