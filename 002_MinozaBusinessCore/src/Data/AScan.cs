/*
 * Holds one A-scan: amplitudes and point positions in buffers sized by Resize, of which PointCount
 * entries are in use, plus axes and volumetric legs. The constructor builds only the axes the
 * correction level needs, so the angle-corrected axes and the volume axes stay null at lower
 * levels and the IAScan views return null for them. Position accessors and leg accessors keep a
 * reference to this instance and read its current Positions array, so they see buffers replaced by
 * Resize. Clone builds an independent copy with its own arrays, axes and legs bound to the copy.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Data;
using BaseUtil.Net.MemoryZone;
using FoundationCLI.Geometry3D;
using UltrasoundFoundation.Data;
using IndexRange = BaseUtil.Net.MemoryZone.IndexRange;
using Minoza.Model.Data;

namespace Minoza.BusinessCore.Data
{
    /// <summary>
    /// One A-scan with its amplitudes and the positions of its points. The buffers are sized by
    /// Resize, while PointCount tells how many of their entries are in use. The corrected axes
    /// exist only at the correction levels that need them, as in AScanFormation.
    /// </summary>
    internal sealed class AScan : IAScan
    {
        public ulong ConfigurationNumber { get; set; }
        public ulong CycleID { get; set; }
        public TimeStamps PublishedTimeStamps { get; }
        public UltrasoundPositionCorrectionLevel CorrectionLevel { get; }
        public double RefractedAngle { get; }
        public double SkewAngle { get; }
        /// <summary>
        /// Set separately from Resize. The position accessors bound indexes by this count, not by
        /// the buffer length.
        /// </summary>
        public int PointCount { get; set; }
        public bool IsSaturated { get; set; }
        public bool IsMissed { get; set; }
        public bool IsNoData { get; set; }
        /// <summary>
        /// Private setters: only the constructor, Clone and Resize replace these arrays.
        /// </summary>
        public float[] Amplitudes { get; private set; }
        public Positions[] Positions { get; private set; }

        public ResetableAxis AmplitudeAxis { get; }
        public ResetableAxis SoundPathTimeAxis { get; }
        public ResetableAxis HalfPathDistanceAxis { get; }
        public ResetableAxis AngleCorrectedDepthAxis { get; }
        public ResetableAxis AngleCorrectedSurfaceAxis { get; }
        public ResetableAxis VolumeScanAxis { get; }
        public ResetableAxis VolumeIndexAxis { get; }
        public ResetableAxis VolumeDepthAxis { get; }

        public IPositionAccessor<SoundPathPosition> SoundPathPositionAccessor { get; }
        public IPositionAccessor<AngleCorrectedPosition> AngleCorrectedPositionAccessor { get; }
        public IReadOnlyList<IAScanLeg> VolumetricLegs => _legs;

        /// <summary>
        /// Explicit implementations expose only the read-only axis. The null-conditional forms
        /// return null for axes this correction level does not build.
        /// </summary>
        IReadOnlyAxis IAScan.AmplitudeAxis => AmplitudeAxis.Axis;
        IReadOnlyAxis IAScan.SoundPathTimeAxis => SoundPathTimeAxis.Axis;
        IReadOnlyAxis IAScan.HalfPathDistanceAxis => HalfPathDistanceAxis.Axis;
        IReadOnlyAxis IAScan.AngleCorrectedDepthAxis => AngleCorrectedDepthAxis?.Axis;
        IReadOnlyAxis IAScan.AngleCorrectedSurfaceAxis => AngleCorrectedSurfaceAxis?.Axis;
        IReadOnlyAxis IAScan.VolumeScanAxis => VolumeScanAxis?.Axis;
        IReadOnlyAxis IAScan.VolumeIndexAxis => VolumeIndexAxis?.Axis;
        IReadOnlyAxis IAScan.VolumeDepthAxis => VolumeDepthAxis?.Axis;

        public AScan(double refractedAngle, double skewAngle, UltrasoundPositionCorrectionLevel correctionLevel)
        {
            RefractedAngle = refractedAngle;
            SkewAngle = skewAngle;
            CorrectionLevel = correctionLevel;
            PublishedTimeStamps = new TimeStamps();
            Amplitudes = new float[0];
            Positions = new Positions[0];

            AmplitudeAxis = new ResetableAxis(BaseUtil.Net.Unit.UnitType.Percent);
            SoundPathTimeAxis = new ResetableAxis(BaseUtil.Net.Unit.UnitType.Second);
            HalfPathDistanceAxis = new ResetableAxis(BaseUtil.Net.Unit.UnitType.Meter);
            // Angle-corrected and volume-corrected levels get the depth and surface axes. Only the
            // volume-corrected level also gets the three volume axes.
            if (correctionLevel == UltrasoundPositionCorrectionLevel.AngleCorrected ||
                correctionLevel == UltrasoundPositionCorrectionLevel.VolumeCorrected)
            {
                AngleCorrectedDepthAxis = new ResetableAxis(BaseUtil.Net.Unit.UnitType.Meter);
                AngleCorrectedSurfaceAxis = new ResetableAxis(BaseUtil.Net.Unit.UnitType.Meter);
            }

            if (correctionLevel == UltrasoundPositionCorrectionLevel.VolumeCorrected)
            {
                VolumeDepthAxis = new ResetableAxis(BaseUtil.Net.Unit.UnitType.Meter);
                VolumeIndexAxis = new ResetableAxis(BaseUtil.Net.Unit.UnitType.Meter);
                VolumeScanAxis = new ResetableAxis(BaseUtil.Net.Unit.UnitType.Meter);
            }

            // Each accessor maps a stored Positions entry to one view of it: sound path (time and
            // half-path distance) or angle-corrected (depth and surface).
            SoundPathPositionAccessor = new PositionAccessor<SoundPathPosition>(this,
                positions => new SoundPathPosition { Time = positions.SoundPathTime, Distance = positions.HalfPathDistance });
            AngleCorrectedPositionAccessor = new PositionAccessor<AngleCorrectedPosition>(this,
                positions => new AngleCorrectedPosition { Depth = positions.AngleCorrectedDepth, Surface = positions.AngleCorrectedSurface });
        }

        /// <summary>
        /// Chains to the public constructor with the same correction level, so the copy has exactly
        /// the same set of non-null axes as the source.
        /// </summary>
        private AScan(AScan other) : this(other.RefractedAngle, other.SkewAngle, other.CorrectionLevel)
        {
            ConfigurationNumber = other.ConfigurationNumber;
            CycleID = other.CycleID;
            PublishedTimeStamps.Set(other.PublishedTimeStamps);
            PointCount = other.PointCount;
            IsSaturated = other.IsSaturated;
            IsMissed = other.IsMissed;
            IsNoData = other.IsNoData;
            // Array.Clone gives the copy its own arrays, so a later Resize or write on either
            // instance leaves the other unchanged.
            Amplitudes = (float[])other.Amplitudes.Clone();
            Positions = (Positions[])other.Positions.Clone();
            AmplitudeAxis.CopyFrom(other.AmplitudeAxis);
            SoundPathTimeAxis.CopyFrom(other.SoundPathTimeAxis);
            HalfPathDistanceAxis.CopyFrom(other.HalfPathDistanceAxis);
            AngleCorrectedDepthAxis?.CopyFrom(other.AngleCorrectedDepthAxis);
            AngleCorrectedSurfaceAxis?.CopyFrom(other.AngleCorrectedSurfaceAxis);
            VolumeDepthAxis?.CopyFrom(other.VolumeDepthAxis);
            VolumeIndexAxis?.CopyFrom(other.VolumeIndexAxis);
            VolumeScanAxis?.CopyFrom(other.VolumeScanAxis);
            // Rebuilds the legs from the source's stored indexes and segments. The new
            // LegAccessors then point at this copy instead of the source.
            SetLegs(other._legPointIndexes, other._legSegments);
        }

        /// <summary>
        /// No bounds check against PointCount; only the array length limits the index.
        /// </summary>
        public float AmplitudeAt(int index)
        {
            return Amplitudes[index];
        }

        public Positions PositionAt(int index)
        {
            return Positions[index];
        }

        /// <summary>
        /// New empty buffers of the given capacity; PointCount is left as it is.
        /// </summary>
        public void Resize(int capacity)
        {
            // The old contents are dropped, and the new arrays hold zeros and default positions.
            // Accessors created earlier read the new arrays because they go through the AScan.
            Amplitudes = new float[capacity];
            Positions = new Positions[capacity];
        }

        public void ResetAxes()
        {
            AmplitudeAxis.Reset();
            SoundPathTimeAxis.Reset();
            HalfPathDistanceAxis.Reset();
            AngleCorrectedDepthAxis?.Reset();
            AngleCorrectedSurfaceAxis?.Reset();
            VolumeDepthAxis?.Reset();
            VolumeIndexAxis?.Reset();
            VolumeScanAxis?.Reset();
        }

        public void StampTimes(TimeStamps timeStamps)
        {
            PublishedTimeStamps.Set(timeStamps);
        }

        /// <summary>
        /// Legs are given in order with the range of point indexes each one covers; leg i of the
        /// dictionary goes with segment i of the list.
        /// </summary>
        public void SetLegs(IReadOnlyDictionary<int, IndexRange> legPointIndexes, IReadOnlyList<LineSegment> legSegments)
        {
            // Fresh collections are built, so later changes to the caller's dictionary or list do
            // not reach the legs. Entries of the dictionary beyond the segment count are not kept.
            _legPointIndexes = new Dictionary<int, IndexRange>();
            _legSegments = new List<LineSegment>(legSegments);
            _legs = new List<AScanLeg>(legSegments.Count);
            for (int legIndex = 0; legIndex < legSegments.Count; legIndex++)
            {
                // Every index from 0 to segment count minus 1 must be a key of legPointIndexes, or
                // this lookup fails. Example: two segments with keys 0 and 1 give two legs.
                _legPointIndexes.Add(legIndex, legPointIndexes[legIndex]);
                _legs.Add(new AScanLeg(new LegAccessor(this, legSegments[legIndex], legPointIndexes[legIndex])));
            }
        }

        /// <summary>
        /// The amplitudes of this A-scan in a buffer shared with other beams, starting at offset.
        /// </summary>
        public IAScanAmplitudeAccessor CreateAmplitudeAccessor(float[] amplitudes, int offset)
        {
            // The range is built from offset and PointCount, and the current leg list is handed
            // over.
            return new AScanAmplitudeAccessor(amplitudes, IndexRange.CreateFromCount(offset, PointCount), _legs);
        }

        public AScan Clone()
        {
            return new AScan(this);
        }

        /// <summary>
        /// Empty by default, so an A-scan with no SetLegs call has no volumetric legs, and Clone
        /// copies empty lists.
        /// </summary>
        private Dictionary<int, IndexRange> _legPointIndexes = new Dictionary<int, IndexRange>();
        private List<LineSegment> _legSegments = new List<LineSegment>();
        private List<AScanLeg> _legs = new List<AScanLeg>();

        /// <summary>
        /// Gives an AScanLeg the angles, its segment, its point range and the positions of the
        /// owning A-scan.
        /// </summary>
        private sealed class LegAccessor : AScanLeg.IAScanAccessor
        {
            private readonly AScan _ascan;

            public double SkewAngle => _ascan.SkewAngle;
            public double RefractedAngle => _ascan.RefractedAngle;
            /// <summary>
            /// A leg whose second point has the same Z as its first also counts as going down.
            /// </summary>
            public bool IsGoingDown => Leg.SecondPoint.Z >= Leg.FirstPoint.Z;
            public LineSegment Leg { get; }
            public IndexRange LegPointIndexes { get; }

            public LegAccessor(AScan ascan, LineSegment leg, IndexRange legPointIndexes)
            {
                _ascan = ascan;
                Leg = leg;
                LegPointIndexes = legPointIndexes;
            }

            public Positions GetPositionAt(int index)
            {
                return _ascan.Positions[index];
            }
        }

        /// <summary>
        /// Converts stored positions to T through the selector given at construction. Indexes are
        /// checked against PointCount.
        /// </summary>
        private sealed class PositionAccessor<T> : IPositionAccessor<T> where T : struct
        {
            private readonly AScan _ascan;
            private readonly Func<Positions, T> _select;

            public T Start => GetPointPosition(0);
            /// <summary>
            /// With PointCount 0 both Start and End throw, because indexes 0 and -1 are out of
            /// range.
            /// </summary>
            public T End => GetPointPosition(PositionCount - 1);
            public int PositionCount => _ascan.PointCount;

            public PositionAccessor(AScan ascan, Func<Positions, T> select)
            {
                _ascan = ascan;
                _select = select;
            }

            public T GetPointPosition(int pointIndex)
            {
                // Indexes from PointCount up to the buffer length are rejected even though the
                // array holds entries there.
                if (pointIndex < 0 || pointIndex >= PositionCount)
                {
                    throw new ArgumentOutOfRangeException(nameof(pointIndex));
                }
                return _select(_ascan.Positions[pointIndex]);
            }
        }
    }
}
