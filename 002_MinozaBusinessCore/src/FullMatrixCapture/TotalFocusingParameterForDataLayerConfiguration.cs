/*
 * Carries one column's TFM configuration for the data layer. It holds the column and settings IDs,
 * the depth row range and depth limits taken from the computation zone, and pulser and receiver
 * coefficients that are computed on demand.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Value;

namespace Minoza.BusinessCore.FullMatrixCapture
{
    public class TotalFocusingParameterForDataLayerConfiguration
    {
        public uint ColumnID { get; }
        public uint FmcSettingsID { get; }
        public uint PointQuantity { get; }
        public uint FirstRow { get; }
        public uint LastRow { get; }
        public double MinimumDepth { get; }
        public double MaximumDepth { get; }

        /// <summary>
        /// Computed on the first access to Value and cached by Lazy from then on.
        /// </summary>
        public Lazy<List<Tuple<bool, double[]>>> PulserCoefficients { get; }
        public Lazy<List<Tuple<bool, double[]>>> ReceiverCoefficients { get; }

        private HashSet<uint> Pulsers { get; }
        private HashSet<uint> Receivers { get; }
        /// <summary>
        /// Column ID passed to the coefficient getters. It is set separately from ColumnID and may
        /// differ from it.
        /// </summary>
        private uint ColumnIDForCoeff { get; }

        internal TotalFocusingParameterForDataLayerConfiguration(uint columnID, ITotalFocusingMethodComputationZone zone,
            IFullMatrixCaptureSettings settings,
            Func<HashSet<uint>, uint, List<Tuple<bool, double[]>>> receiverCoefficientsGetter,
            Func<HashSet<uint>, uint, List<Tuple<bool, double[]>>> pulserCoefficientsGetter, HashSet<uint> pulsers,
            HashSet<uint> receivers, uint columnIdForCoeff)
        {
            ColumnID = columnID;
            ColumnIDForCoeff = columnIdForCoeff;
            FmcSettingsID = settings.ID;
            PointQuantity = (uint) zone.DepthOffsetCount.Value;
            FirstRow = 0;
            // Rows run from 0 to count - 1. A DepthOffsetCount of 100 gives PointQuantity 100,
            // FirstRow 0 and LastRow 99.
            LastRow = (uint) (zone.DepthOffsetCount.Value - 1);
            MinimumDepth = zone.DepthOffsetMinimum.Value;
            MaximumDepth = zone.DepthOffsetMaximum.Value;
            Pulsers = pulsers;
            Receivers = receivers;
            // The getters receive the pulser or receiver set stored here by reference, not a copy.
            // Changes to those sets before the first access therefore change the computed result.
            PulserCoefficients = new Lazy<List<Tuple<bool, double[]>>>(() => pulserCoefficientsGetter(Pulsers, ColumnIDForCoeff));
            ReceiverCoefficients = new Lazy<List<Tuple<bool, double[]>>>(() => receiverCoefficientsGetter(Receivers, ColumnIDForCoeff));
        }
    }
}
