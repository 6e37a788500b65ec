/*
 * Describes one context of a group: its ID, delays, gains, angles, offsets, optional sizing curve
 * and list of gates. It compares two contexts by value, with doubles compared within a tolerance,
 * enums and the ID exactly, and the sizing curve and each gate through their own Equals. The hash
 * code mixes only ID and SumGainMode, both compared exactly, so contexts that compare equal always
 * hash alike.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R33.Setup.Enums;

#endregion

namespace BusinessSetupHistory.V1_0R33.Setup
{
    /// <summary>
    ///     Context Class: this class defines a Context defining Gates and Sizing Curve
    ///     The context defines the environment of a shot, it can be seen as a part of
    ///     the inspection volume
    /// </summary>
    public class ContextSetup : IEquatable<ContextSetup>
    {
        #region Public Fields

        /// <summary>
        ///     Unique shot identifier
        /// </summary>
        public uint ID;

        public double BeamDelay;
        public double GainOffset;
        public double SumGain;
        public SumGainMode SumGainMode;
        public double SkewAngle;
        public SizingCurveSetup SizingCurve;
        /// <summary>
        /// ScanOffset and IndexOffset are compared without DoublePrecision, so they use the
        /// tolerance of the two-argument AreApproximatelyEqual overload.
        /// </summary>
        public double ScanOffset;
        public double IndexOffset;

        public double RefractedAngle;

        /// <summary>
        /// Equals treats two null lists, or the same list, as equal and one null list as unequal.
        /// Otherwise it compares the gates pairwise in order.
        /// </summary>
        public List<GateSetup> GateSetups = new List<GateSetup>();

        #endregion

        #region Public Methods and Operators

        /// <summary>
        ///     Check all parameters and return true if Setup are equals;
        /// </summary>
        /// <param name="other">Setup to compare</param>
        public bool Equals(ContextSetup other)
        {
            if (other == null)
            {
                return false;
            }

            // SumGain matters only when the modes are not Auto. The modes must match first, so two
            // Auto contexts with SumGain 3 and 5 still compare equal. SizingCurve goes through the
            // static object.Equals, which makes two nulls equal.
            return ReferenceEquals(this, other) || (ID == other.ID
                                                    && Comparison.AreApproximatelyEqual(BeamDelay, other.BeamDelay, BusinessSetup.DoublePrecision)
                                                    && Comparison.AreApproximatelyEqual(GainOffset, other.GainOffset, BusinessSetup.DoublePrecision)
                                                    && SumGainMode == other.SumGainMode
                                                    && (SumGainMode == SumGainMode.Auto || Comparison.AreApproximatelyEqual(SumGain, other.SumGain, BusinessSetup.DoublePrecision))
                                                    && Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle, BusinessSetup.DoublePrecision)
                                                    && Equals(SizingCurve, other.SizingCurve)
                                                    && Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset)
                                                    && Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset)
                                                    && Comparison.AreApproximatelyEqual(RefractedAngle, other.RefractedAngle, BusinessSetup.DoublePrecision)
                                                    && (GateSetups == other.GateSetups || (GateSetups != null && other.GateSetups != null && GateSetups.SequenceEqual(other.GateSetups))));
        }

        public override bool Equals(object other)
        {
            return Equals(other as ContextSetup);
        }

        public override int GetHashCode()
        {
            unchecked { return (ID.GetHashCode() * 397) ^ SumGainMode.GetHashCode(); }
        }

        #endregion
    }
}
