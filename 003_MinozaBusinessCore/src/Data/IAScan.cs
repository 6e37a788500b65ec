/*
 * A single A-scan with an amplitude axis, a correction level and beam angles. It carries three
 * families of positions: sound path time and half-path distance, angle-corrected depth and
 * surface, and volumetric scan, index and depth with per-leg accessors.
 */
using System.Collections.Generic;
using BaseUtil.Net.Data;
using Minoza.Model.Data;

namespace Minoza.BusinessCore.Data
{
    /// <summary>
    /// Closes IAScan&lt;TPosition&gt; on Positions, so PositionAt returns Positions values.
    /// </summary>
    public interface IAScan : IAScan<Positions>, IUltrasoundData
    {
        UltrasoundPositionCorrectionLevel CorrectionLevel { get; }
        IReadOnlyAxis AmplitudeAxis { get; }

        double RefractedAngle { get; }
        double SkewAngle { get; }
        IReadOnlyAxis SoundPathTimeAxis { get; }
        IReadOnlyAxis HalfPathDistanceAxis { get; }
        IPositionAccessor<SoundPathPosition> SoundPathPositionAccessor { get; }

        IReadOnlyAxis AngleCorrectedDepthAxis { get; }
        IReadOnlyAxis AngleCorrectedSurfaceAxis { get; }
        IPositionAccessor<AngleCorrectedPosition> AngleCorrectedPositionAccessor { get; }

        IReadOnlyAxis VolumeScanAxis { get; }
        IReadOnlyAxis VolumeIndexAxis { get; }
        IReadOnlyAxis VolumeDepthAxis { get; }
        IReadOnlyList<IAScanLeg> VolumetricLegs { get; }
    }

}
