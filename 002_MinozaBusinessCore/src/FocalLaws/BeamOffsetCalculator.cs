/*
 * Converts a beam's primary and secondary offsets on the probe into universe scan and index
 * offsets by rotating them through the probe skew. It also solves the scan formula back for the
 * secondary offset and adds the beam skew to the probe skew.
 */
using System;
using BaseUtil.Net.Math;

namespace Minoza.BusinessCore.FocalLaws
{
    public static class BeamOffsetCalculator
    {
        /// <summary>
        /// At skew 0 the result is the probe scan plus the primary offset. At skew 90 it is the
        /// probe scan plus the secondary offset, or minus it when the scan offset is not editable.
        /// </summary>
        public static double GetBeamScanOffsetFromUniverse(double probeScanOffset, double probeSkew, double beamPrimaryOffset,
            double beamSecondaryOffset, bool isScanOffsetEditable)
        {
            double probeSkewInRadians = AngleConversion.ConvertDegreesToRadians(probeSkew);
            double correctedBeamSecondaryOffset = isScanOffsetEditable ? beamSecondaryOffset : -beamSecondaryOffset;

            double beamScanOffset = probeScanOffset +
                                        Math.Cos(probeSkewInRadians) * beamPrimaryOffset +
                                        Math.Sin(probeSkewInRadians) * correctedBeamSecondaryOffset;
            return beamScanOffset;
        }

        /// <summary>
        /// The secondary offset is not sign-corrected here, unlike in the scan formula.
        /// </summary>
        public static double GetBeamIndexOffsetFromUniverse(double probeIndexOffset, double probeSkew, double beamPrimaryOffset,
            double beamSecondaryOffset)
        {
            double probeSkewInRadians = AngleConversion.ConvertDegreesToRadians(probeSkew);
            double beamIndexOffset = probeIndexOffset +
                                        Math.Sin(probeSkewInRadians) * beamPrimaryOffset +
                                         Math.Cos(probeSkewInRadians) * beamSecondaryOffset;
            return beamIndexOffset;
        }

        /// <summary>
        /// Inverse of the scan formula without sign correction, dividing by sin(skew). Near 0 or
        /// 180 degrees the result is huge or not finite; BeamPositioningBase calls it only at 90 or
        /// 270. Example at 90: target minus probe scan.
        /// </summary>
        public static double GetBeamSecondaryOffset(double probeScanOffset, double probeSkew, double beamPrimaryOffset, double beamScanOffsetFromUniverse)
        {
            double probeSkewInRadians = AngleConversion.ConvertDegreesToRadians(probeSkew);
            double beamSecondaryOffset = (beamScanOffsetFromUniverse - probeScanOffset -
                                          Math.Cos(probeSkewInRadians) * beamPrimaryOffset) / Math.Sin(probeSkewInRadians);
            return beamSecondaryOffset;
        }

        public static double GetBeamSkewRelativeToUniverse(double skewRelativeToProbe, double probeSkew)
        {
            // C# % keeps the sign of the dividend: 270 + 180 gives 90, but -30 + 0 stays -30, so
            // results lie in (-360, 360).
            double beamSkewRelativeToUniverse = (skewRelativeToProbe + probeSkew) % 360;
            return beamSkewRelativeToUniverse;
        }
    }
}
