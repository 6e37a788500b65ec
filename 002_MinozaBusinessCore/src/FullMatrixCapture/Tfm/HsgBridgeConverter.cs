/*
 * Builds the bridge-side description of one TFM column from a computation zone, the TFM mode, the
 * envelope flag and caller-supplied coefficient getters. ConvertToBridgeTfmColumn reads the depth
 * grid from the zone and maps the mode to a bridge data type through ToTfmDataType. It then asks
 * each getter for the coefficients of the given elements and column, and repackages every (flag,
 * values) tuple as a bridge coefficient.
 */
using System;
using System.Collections.Generic;

using HALServiceGTW = HALServiceGatewayBridge;

using TotalF = Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;

namespace Minoza.BusinessCore.FullMatrixCapture.Tfm
{
    static class HsgBridgeConverter
    {
        /// <summary>
        /// Each getter is called once: the transmission getter with the pulser set and the
        /// reception getter with the receiver set, both with the same columnIdForCoeff. ConvertAll
        /// keeps the order of the lists they return.
        /// </summary>
        public static HALServiceGTW.TotalFocusingMethodColumn ConvertToBridgeTfmColumn(ITotalFocusingMethodComputationZone zone, TotalF.TfmMode tfmMode, bool enveloppeEnabled,
                                                                                                                                        Func<HashSet<uint>, uint, List<Tuple<bool, double[]>>> receptionCoefficientsGetter,
                                                                                                                                        Func<HashSet<uint>, uint, List<Tuple<bool, double[]>>> transmissionCoefficientsGetter,
                                                                                                                                        HashSet<uint> pulsers, HashSet<uint> receivers, uint columnIdForCoeff)
        {
            uint pointQuantity = (uint)zone.DepthOffsetCount.Value;
            // Rows are zero-based and inclusive, so a zone with 256 depth offsets gives
            // PointQuantity 256, FirstRow 0 and LastRow 255.
            uint lastRow = (uint)(zone.DepthOffsetCount.Value - 1);
            double minimumDepth = zone.DepthOffsetMinimum.Value;
            double maximumDepth = zone.DepthOffsetMaximum.Value;

            HALServiceGTW.TfmDataType tfmDataType = ToTfmDataType(tfmMode, enveloppeEnabled);

            var pulsersCoefficients = transmissionCoefficientsGetter(pulsers, columnIdForCoeff);
            var receiversCoefficients = receptionCoefficientsGetter(receivers, columnIdForCoeff);

            // The tuple holds the flag first and the values second, while the bridge coefficient
            // takes the values first, hence Item2 before Item1.
            var convertedPulsersCoefficients = pulsersCoefficients.ConvertAll(pulserCoefficient => { return new HALServiceGTW.TotalFocusingMethodCoefficient(pulserCoefficient.Item2, pulserCoefficient.Item1); });
            var convertedReceiversCoefficients = receiversCoefficients.ConvertAll(receiverCoefficient => { return new HALServiceGTW.TotalFocusingMethodCoefficient(receiverCoefficient.Item2, receiverCoefficient.Item1); });
            
            return new HALServiceGTW.TotalFocusingMethodColumn
            {
                CorrespondingFullMatrixCaptureID = 0,
                PointQuantity = pointQuantity,
                FirstRow = 0,
                LastRow = lastRow,
                TfmData = tfmDataType,
                MinimumDepth = minimumDepth,
                MaximumDepth = maximumDepth,
                PulserCoefficients = convertedPulsersCoefficients,
                ReceiverCoefficients = convertedReceiversCoefficients

            };
        }

        /// <summary>
        /// DelayAndSum maps to Envelope or Amplitude depending on the envelope flag, and Pci maps
        /// to PhaseCoherence whatever the flag. Any other mode throws ArgumentException.
        /// </summary>
        private static HALServiceGTW.TfmDataType ToTfmDataType(TotalF.TfmMode tfmMode, bool enveloppeEnabled)
        {
            switch (tfmMode)
            {
                case TotalF.TfmMode.DelayAndSum:
                    return enveloppeEnabled ? HALServiceGTW.TfmDataType.Envelope : HALServiceGTW.TfmDataType.Amplitude;

                case TotalF.TfmMode.Pci:
                    return HALServiceGTW.TfmDataType.PhaseCoherence;

                default:
                    throw new ArgumentException(nameof(tfmMode));
            }
        }
    }
}
