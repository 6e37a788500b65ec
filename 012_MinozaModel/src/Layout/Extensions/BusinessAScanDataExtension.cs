/*
 * Picks which depth axis of an A-scan to use from its correction level: volume depth,
 * angle-corrected depth or half sound-path distance.
 */
using BaseUtil.Net.Data;
using System;
using Minoza.BusinessCore.Data;

namespace Minoza.Model.Layout.Extensions
{
    internal static class BusinessAScanDataExtension
    {
        public static IReadOnlyAxis GetAxisFromCorrectionLevel(this IAScan ascan)
        {
            switch (ascan.CorrectionLevel)
            {
                case Minoza.BusinessCore.UltrasoundPositionCorrectionLevel.VolumeCorrected:
                    return ascan.VolumeDepthAxis;
                case Minoza.BusinessCore.UltrasoundPositionCorrectionLevel.AngleCorrected:
                    return ascan.AngleCorrectedDepthAxis;
                case Minoza.BusinessCore.UltrasoundPositionCorrectionLevel.SoundPath:
                    return ascan.HalfPathDistanceAxis;
                default:
                    // Any correction level outside these three throws instead of falling back to a
                    // default axis.
                    throw new ArgumentException("Unknown correction level.");
            }
        }
    }
}
