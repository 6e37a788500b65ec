/*
 * Maps ultrasound time positions to corrected positions (sound path, half path distance,
 * angle-corrected and volume coordinates) by pushing them through a chain of position processors.
 * VolumetricAScanGenerator builds its chain once in the constructor, then walks the samples of a
 * source A-scan or of a configured window. It stores each kept sample's positions in its own
 * AScan, records which sample indices fall on which beam leg, and tracks the first and last sample
 * the half-path filter kept. UpdateData later copies only that span of amplitudes from incoming
 * A-scans. The C-scan classes hold a processor chain that subclasses fill in, plus a selector,
 * picked by correction type, that pulls one coordinate out of the processed positions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.MemoryZone;
using BaseUtil.Net.Unit;
using FoundationCLI.Geometry3D;
using Minoza.BusinessCore.Data;
using IAScan = Minoza.DataComponent.IAScan;
using Minoza.BusinessCore.FocalLaws;
using Minoza.BusinessCore.Helpers.CoreDataHelpers;
using Minoza.DataComponent;
using Minoza.Model.UltrasoundTechnology;
using UltrasoundFoundation.Data;
using IAxis = Minoza.DataComponent.IAxis;
using IndexRange = BaseUtil.Net.MemoryZone.IndexRange;
using Positions = Minoza.BusinessCore.Data.Positions;

namespace Minoza.BusinessCore.Volumetry
{
	/// <summary>
	/// Runs as its own processor chain, so the ProcessPositions calls and the valid point indexes
	/// used below come from the base class.
	/// </summary>
	internal class VolumetricAScanGenerator : PositionProcessors
	{
		/// <summary>
		/// Sentinel for maximumLegQuantity that skips the range check; used as a Take count, it
		/// takes every remaining leg.
		/// </summary>
		internal const int UnlimitedLegQuantity = int.MaxValue;

		private Minoza.BusinessCore.Data.AScan _ascan;
		/// <summary>
		/// Sample being processed, shared between the precalculation loops and OnPositionsKept; it
		/// is -1 while the axis start is probed so that probe never marks a valid point.
		/// </summary>
		private int _currentPointIndex;
		private IReadOnlyList<LineSegment> _legs;
		private readonly int _maximumLegQuantity;
		private readonly bool _keepPointsOutsideSpecimen;
		private readonly BeamAngles _beamAngles;
		private readonly Velocities _velocities;
		private readonly float _beamAndWedgeDelay;
		private readonly IAScan _sourceAScan;
		private readonly UltrasoundPositionCorrectionLevel _positionCorrectionLevel;
		/// <summary>
		/// Null at SoundPath level, where no filter is built; ApplyLegLimitsToFilter checks for
		/// this.
		/// </summary>
		private readonly HalfPathDistanceFilter _halfPathDistanceFilter;
		private readonly int _pointCount;
		private readonly IAscanWindowReader _ascanWindow;
		/// <summary>
		/// Set only when built from a window without a source A-scan; both axes get the same
		/// bounds, so the absolute-minus-relative offset taken from them is zero.
		/// </summary>
		private readonly Axis _relative;
		private readonly Axis _absolute;
		private readonly TimePosition _positions;

		public Minoza.BusinessCore.Data.AScan AScan
		{
			get { return _ascan; }
		}

		public ulong ConfigurationNumber
		{
			// ulong.MaxValue stands in while no AScan has been built yet.
			get { return _ascan?.ConfigurationNumber ?? ulong.MaxValue; }
		}

		/// <summary>
		/// Maps a leg index from the supplied legs to the range of sample indices on it; ApplyLegs
		/// renumbers these keys before handing them to the AScan.
		/// </summary>
		public Dictionary<int, IndexRange> LegsPointIndexes { get; private set; }

		/// <summary>
		/// The calls at the end must stay in order: samples exist before AddGenerators reads the
		/// AScan axes, the chain exists before positions are precalculated, and the leg map is
		/// filled before ApplyLegs reads it.
		/// </summary>
		public VolumetricAScanGenerator(BeamAngles beamAngles, IReadOnlyList<LineSegment> legs, Velocities velocities, double beamAndWedgeDelay, IAScan ascan, UltrasoundPositionCorrectionLevel positionCorrectionLevel, IAscanWindowReader ascanWindow = null, bool keepPointsOutsideSpecimen = true, int maximumLegQuantity = UnlimitedLegQuantity)
		{
			if (legs.Count == 0)
			{
				throw new ArgumentException("legs is empty");
			}
			if (ascan == null && ascanWindow == null)
			{
				throw new ArgumentNullException("ascan", "A-Scan and A-scanWindow are null.");
			}
			if (maximumLegQuantity != UnlimitedLegQuantity && maximumLegQuantity < 1)
			{
				throw new ArgumentOutOfRangeException("maximumLegQuantity", "Filtering no legs is useless.");
			}
			// Volume correction is refused while points outside the specimen are kept, so at that
			// level the filter limits are always applied.
			if (positionCorrectionLevel == UltrasoundPositionCorrectionLevel.VolumeCorrected && keepPointsOutsideSpecimen)
			{
				throw new NotSupportedException("Cannot keep point outside of speciment with volumetric correction.");
			}

			_ascanWindow = ascanWindow;
			// When both a source A-scan and a window are given, the source A-scan drives sampling
			// and the window axes are left unset.
			if (_ascanWindow != null && ascan == null)
			{
				// Programmed start and range are converted to seconds so the axes add them
				// directly to the beam and wedge delay.
				float startInSeconds = new UnitConverter<float>(UnitType.Second, _ascanWindow.ProgrammedStartInTime.Unit).Convert((float)ascanWindow.ProgrammedStartInTime.Value);
				_pointCount = ascanWindow.PointsQuantity.Value;
				_relative = new Axis(UnitType.Second, startInSeconds + (float)beamAndWedgeDelay, GetAscanLengthInSeconds() + startInSeconds + (float)beamAndWedgeDelay);
				_absolute = new Axis(UnitType.Second, startInSeconds + (float)beamAndWedgeDelay, GetAscanLengthInSeconds() + startInSeconds + (float)beamAndWedgeDelay);
				_positions = new TimePosition(_pointCount, _relative);
			}

			_beamAngles = beamAngles;
			_legs = legs;
			_velocities = velocities;
			_beamAndWedgeDelay = (float)beamAndWedgeDelay;
			if (ascan != null)
			{
				_sourceAScan = ascan;
			}
			_positionCorrectionLevel = positionCorrectionLevel;
			_keepPointsOutsideSpecimen = keepPointsOutsideSpecimen;
			_maximumLegQuantity = maximumLegQuantity;
			LegsPointIndexes = new Dictionary<int, IndexRange>();

			InitializeSamples();
			_halfPathDistanceFilter = AddGenerators();
			PreCalculateSamplePositions(_halfPathDistanceFilter);
			ApplyLegs();
			// Runs again after precalculation: the call inside AddGenerators saw a point count
			// that sample appending may have changed since.
			if (_positionCorrectionLevel == UltrasoundPositionCorrectionLevel.SoundPath)
			{
				UpdateValidPointIndexes();
			}
		}

		/// <summary>
		/// Reads the window, so it is only valid when a window was supplied.
		/// </summary>
		private float GetAscanLengthInSeconds()
		{
			return new UnitConverter<float>(UnitType.Second, _ascanWindow.ProgrammedRangeInTime.Unit).Convert((float)_ascanWindow.ProgrammedRangeInTime.Value);
		}

		public void UpdateData(IAScan ascan)
		{
			UpdateData(ascan, _ascan);
		}

		/// <summary>
		/// Copies amplitudes from the first to the last valid sample into the destination starting
		/// at 0, plus saturation, cycle and no-data state.
		/// </summary>
		public void UpdateData(IAScan ascanSource, Minoza.BusinessCore.Data.AScan ascanDestination)
		{
			if (ascanSource == null || ascanDestination == null)
			{
				throw new ArgumentNullException("ascanSource or ascanDestination is null.");
			}

			// With no valid span recorded and the source now holding data, positions are
			// precalculated again to find the span.
			if (!FirstValidPointIndex.HasValue && !LastValidPointIndex.HasValue && !ascanSource.Status.IsNoData)
			{
				Initialize();
			}

			int firstIndex = FirstValidPointIndex.GetValueOrDefault();
			int indexSpan = LastValidPointIndex.GetValueOrDefault() - firstIndex;
			// Inclusive count: first 10 and last 25 give span 15 and copy 16 points; when first
			// equals last, or neither is set, nothing is copied.
			int count = indexSpan == 0 ? 0 : indexSpan + 1;
			ascanSource.CopyToAmplitudes(firstIndex, ascanDestination.Amplitudes, 0, count);
			ascanDestination.IsSaturated = ascanSource.Status.IsSaturated;
			ascanDestination.CycleID = ascanSource.CycleID;
			ascanDestination.IsNoData = ascanSource.Status.IsNoData;
		}

		public VolumetricAScanGenerator Clone()
		{
			// MemberwiseClone copies references, so every field not replaced below stays shared
			// with the original.
			VolumetricAScanGenerator clone = MemberwiseClone() as VolumetricAScanGenerator;
			clone._ascan = _ascan.Clone();
			// The AScan, legs and leg map are deep copied so the clone can be changed without
			// touching the original.
			clone._legs = _legs.Select(leg => leg.Clone() as LineSegment).ToList();
			clone.LegsPointIndexes = new Dictionary<int, IndexRange>();
			foreach (KeyValuePair<int, IndexRange> legPointIndexes in LegsPointIndexes)
			{
				clone.LegsPointIndexes.Add(legPointIndexes.Key, legPointIndexes.Value);
			}
			return clone;
		}

		/// <summary>
		/// Rebuilds the leg map and sample positions with the existing chain and filter; the valid
		/// indexes are left as they are.
		/// </summary>
		public void Initialize()
		{
			LegsPointIndexes.Clear();
			PreCalculateSamplePositions(_halfPathDistanceFilter);
		}

		private void InitializeSamples()
		{
			if (_sourceAScan == null)
			{
				InitializeSamplesFromConfig();
				return;
			}
			InitializeSamplesFromSourceAscan();
		}

		private void InitializeSamplesFromSourceAscan()
		{
			_ascan = new Minoza.BusinessCore.Data.AScan(_beamAngles.Refracted, _beamAngles.Skew, _positionCorrectionLevel)
			{
				ConfigurationNumber = _sourceAScan.ConfigurationNumber.StoppingAcquisition
			};
			_ascan.ResetAxes();
			_ascan.Resize(_sourceAScan.PointCount);
			// Storage is sized for every source point, but the count starts at 0 because
			// UpdateAscanPositions appends only the kept points.
			_ascan.PointCount = 0;
			_ascan.AmplitudeAxis.CopyFrom(_sourceAScan.AmplitudeAxis);
		}

		private void InitializeSamplesFromConfig()
		{
			_ascan = new Minoza.BusinessCore.Data.AScan(_beamAngles.Refracted, _beamAngles.Skew, _positionCorrectionLevel)
			{
				ConfigurationNumber = 1ul
			};
			_ascan.ResetAxes();
			_ascan.Resize(_pointCount);
			// Config samples are preallocated at full count and written by index rather than
			// appended.
			_ascan.PointCount = _pointCount;
		}

		/// <summary>
		/// Builds the chain in stages and returns the half-path filter whose limits are set later;
		/// each appender writes the stage's outputs into the AScan axes it was given.
		/// </summary>
		private HalfPathDistanceFilter AddGenerators()
		{
			AxisPositionsAppender appender = new AxisPositionsAppender();
			SoundPathCorrector soundPathCorrector = new SoundPathCorrector(_beamAndWedgeDelay, (float)_velocities.Wedge, (float)_velocities.Specimen);
			AddPositionProcessor(soundPathCorrector);
			appender.SoundPathTimeAxis = _ascan.SoundPathTimeAxis;
			appender.HalfPathDistanceAxis = _ascan.HalfPathDistanceAxis;
			if (_positionCorrectionLevel == UltrasoundPositionCorrectionLevel.SoundPath)
			{
				AddPositionProcessor(appender);
				// Point count is still 0 for a source A-scan here, giving last index -1; the
				// constructor calls this again after precalculation.
				UpdateValidPointIndexes();
				return null;
			}
			AddPositionProcessor(appender);

			// A fresh appender collects the angle-corrected, and later the volume, outputs.
			appender = new AxisPositionsAppender();
			// Created with no limits; ApplyLegLimitsToFilter narrows it once the starting leg is
			// known.
			HalfPathDistanceFilter distanceFilter = CreateSoundPathFilter(_legs, true, UnlimitedLegQuantity);
			distanceFilter.PositionsKeptHandler = OnPositionsKept;
			AddPositionProcessor(distanceFilter);
			AngleCorrector angleCorrector = new AngleCorrector((float)_beamAngles.Refracted, (float)_beamAngles.Skew, false);
			AddPositionProcessor(angleCorrector);
			AngleCorrectedSurfacePointOffsetter pointOffsetter = CreatePlatePointOffsetter(_legs, (float)_beamAngles.Skew, new Point(), false);
			AddPositionProcessor(pointOffsetter);
			appender.AngleCorrectedDepthAxis = _ascan.AngleCorrectedDepthAxis;
			appender.AngleCorrectedSurfaceAxis = _ascan.AngleCorrectedSurfaceAxis;
			// At AngleCorrected level the chain ends here without the volume corrector.
			if (_positionCorrectionLevel == UltrasoundPositionCorrectionLevel.AngleCorrected)
			{
				AddPositionProcessor(appender);
				return distanceFilter;
			}

			AScanVolumeCorrector volumeCorrector = new AScanVolumeCorrector(_legs, (float)_beamAngles.Refracted);
			AddPositionProcessor(volumeCorrector);
			appender.VolumeDepthAxis = _ascan.VolumeDepthAxis;
			appender.VolumeIndexAxis = _ascan.VolumeIndexAxis;
			appender.VolumeScanAxis = _ascan.VolumeScanAxis;
			AddPositionProcessor(appender);
			return distanceFilter;
		}

		/// <summary>
		/// At SoundPath level no filter reports kept points, so every sample counts as valid.
		/// </summary>
		private void UpdateValidPointIndexes()
		{
			FirstValidPointIndex = 0;
			LastValidPointIndex = _ascan.PointCount - 1;
		}

		/// <summary>
		/// Filter callback: the first kept sample sets the start once, and every kept sample moves
		/// the end.
		/// </summary>
		private void OnPositionsKept()
		{
			if (_currentPointIndex < 0)
			{
				return;
			}
			if (!FirstValidPointIndex.HasValue)
			{
				FirstValidPointIndex = _currentPointIndex;
			}
			LastValidPointIndex = _currentPointIndex;
		}

		private void PreCalculateSamplePositions(HalfPathDistanceFilter distanceFilter)
		{
			if (_sourceAScan != null)
			{
				PrecalculateSamplePositionsWithSourceAscan(distanceFilter);
				return;
			}
			PreCalculateSamplePositionsFromConfiguration(distanceFilter);
		}

		/// <summary>
		/// Limits are skipped when no filter exists, when the axis start gave no leg, or when
		/// points outside the specimen are kept.
		/// </summary>
		private void ApplyLegLimitsToFilter(HalfPathDistanceFilter distanceFilter, int firstLegIndex)
		{
			if (distanceFilter == null || firstLegIndex < 0 || _keepPointsOutsideSpecimen)
			{
				return;
			}
			// Minimum is the summed length of legs before the start leg, and maximum adds up to
			// _maximumLegQuantity legs from it; leg lengths 10, 10, 10 with start leg 1 and
			// quantity 1 give 10 to 20.
			distanceFilter.MinimumValue = (float)_legs.Take(firstLegIndex).Sum(leg => leg.Length);
			distanceFilter.MaximumValue = distanceFilter.MinimumValue.GetValueOrDefault() + (float)_legs.Skip(firstLegIndex).Take(_maximumLegQuantity).Sum(leg => leg.Length);
		}

		private void PreCalculateSamplePositionsFromConfiguration(HalfPathDistanceFilter distanceFilter)
		{
			// Set before the axis-start probe so OnPositionsKept ignores it.
			_currentPointIndex = -1;
			int lastLegIndex = AddFirstLegAtAScanStartFromConfiguration();
			ApplyLegLimitsToFilter(distanceFilter, lastLegIndex);

			// Stops early once a processor asks to stop; later preallocated samples keep whatever
			// positions they already held.
			for (_currentPointIndex = 0; _currentPointIndex < _pointCount; _currentPointIndex++)
			{
				if (PreCalculateSamplePositionFromConfiguration(ref lastLegIndex))
				{
					break;
				}
			}
		}

		/// <summary>
		/// Returns whether processing should stop; a sample the chain rejects is left unwritten and
		/// not added to any leg.
		/// </summary>
		private bool PreCalculateSamplePositionFromConfiguration(ref int lastLegIndex)
		{
			float timePosition = _positions.GetTimePositionsAt(_currentPointIndex);
			PositionProcessRequest request = new PositionProcessRequest { Positions = default(Positions) };
			// Converts the sample time to the relative axis; with the axes built alike this is
			// zero.
			float absoluteOffset = _absolute.Start - _relative.Start;
			Positions generatedPositions;
			if (!ProcessPositions(timePosition - absoluteOffset, ref request, out generatedPositions))
			{
				return request.StopProcessing;
			}
			UpdateAscanPositionsFromConfiguration(generatedPositions);
			UpdateLegsPointIndexes(request, lastLegIndex);
			lastLegIndex = request.LegIndex;
			return request.StopProcessing;
		}

		/// <summary>
		/// Probes the axis start to learn which leg the A-scan begins on, registering it with an
		/// empty range; returns -1 when no leg applies.
		/// </summary>
		private int AddFirstLegAtAScanStartFromConfiguration()
		{
			// True only when the start is float.MinValue, since any other start leaves a large
			// positive difference; no probe is run then.
			if (_relative.Start - float.MinValue < float.Epsilon)
			{
				return -1;
			}
			PositionProcessRequest request = new PositionProcessRequest { Positions = default(Positions) };
			Positions generatedPositions;
			if (!ProcessPositions(_relative.Start, ref request, out generatedPositions) || !request.PointIsValid)
			{
				return -1;
			}
			// Registered empty so the first sample on this leg extends it rather than creating leg
			// entries before it.
			LegsPointIndexes.Add(request.LegIndex, IndexRange.Empty);
			return request.LegIndex;
		}

		private void PrecalculateSamplePositionsWithSourceAscan(HalfPathDistanceFilter distanceFilter)
		{
			_currentPointIndex = -1;
			int lastLegIndex = AddFirstLegAtAScanStartSourceAscan();
			ApplyLegLimitsToFilter(distanceFilter, lastLegIndex);

			// With no data, only the start leg and filter limits are set, and the AScan keeps a
			// point count of 0.
			if (_sourceAScan.Status.IsNoData)
			{
				return;
			}

			// Loops over source indices; stored positions are compacted, but leg ranges and valid
			// indexes use these source indices.
			for (_currentPointIndex = 0; _currentPointIndex < _sourceAScan.PointCount; _currentPointIndex++)
			{
				if (PreCalculateSamplePositionSourceAscan(ref lastLegIndex))
				{
					break;
				}
			}
		}

		private int AddFirstLegAtAScanStartSourceAscan()
		{
			if (BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(_sourceAScan.RelativeTimeAxis.Start, float.MinValue))
			{
				return -1;
			}
			PositionProcessRequest request = new PositionProcessRequest { Positions = default(Positions) };
			Positions generatedPositions;
			if (!ProcessPositions(_sourceAScan.RelativeTimeAxis.Start, ref request, out generatedPositions) || !request.PointIsValid)
			{
				return -1;
			}
			LegsPointIndexes.Add(request.LegIndex, IndexRange.Empty);
			return request.LegIndex;
		}

		private bool PreCalculateSamplePositionSourceAscan(ref int lastLegIndex)
		{
			float timePosition = _sourceAScan.AbsolutePositionAt(_currentPointIndex);
			PositionProcessRequest request = new PositionProcessRequest { Positions = default(Positions) };
			// Shifts absolute sample times onto the relative axis: absolute start 5, relative
			// start 2, so a point at absolute 7 is processed at 4.
			float absoluteOffset = _sourceAScan.AbsoluteTimeAxis.Start - _sourceAScan.RelativeTimeAxis.Start;
			Positions generatedPositions;
			if (!ProcessPositions(timePosition - absoluteOffset, ref request, out generatedPositions))
			{
				return request.StopProcessing;
			}
			UpdateAscanPositions(generatedPositions);
			UpdateLegsPointIndexes(request, lastLegIndex);
			lastLegIndex = request.LegIndex;
			return request.StopProcessing;
		}

		/// <summary>
		/// Appends at the current count and increments it, so rejected samples leave no gap.
		/// </summary>
		private void UpdateAscanPositions(Positions generatedPositions)
		{
			int pointIndex = _ascan.PointCount++;
			_ascan.Positions[pointIndex] = generatedPositions;
		}

		/// <summary>
		/// Writes at the source index because config storage was preallocated to full size.
		/// </summary>
		private void UpdateAscanPositionsFromConfiguration(Positions generatedPositions)
		{
			_ascan.Positions[_currentPointIndex] = generatedPositions;
		}

		/// <summary>
		/// Extends the range of the request's leg with the current sample, or starts a new range
		/// when the leg is not in the map yet.
		/// </summary>
		private void UpdateLegsPointIndexes(PositionProcessRequest request, int lastLegIndex)
		{
			IndexRange indexRange;
			if (LegsPointIndexes.TryGetValue(request.LegIndex, out indexRange))
			{
				// Removed first because Add throws on an existing key; the extended range is added
				// back below.
				LegsPointIndexes.Remove(request.LegIndex);
				indexRange.AppendAdjustCapacity(_currentPointIndex);
			}
			else
			{
				CreateAnyMissingLegs(request, lastLegIndex, out indexRange);
			}
			LegsPointIndexes.Add(request.LegIndex, indexRange);
		}

		/// <summary>
		/// Fills any skipped leg indices with empty ranges so no leg between the last one seen and
		/// this one is missing: last leg 0 and request leg 3 add legs 1 and 2 empty.
		/// </summary>
		private void CreateAnyMissingLegs(PositionProcessRequest request, int lastLegIndex, out IndexRange indexRange)
		{
			if (request.LegIndex > lastLegIndex + 1)
			{
				for (int legIndex = lastLegIndex + 1; legIndex < request.LegIndex; legIndex++)
				{
					LegsPointIndexes.Add(legIndex, IndexRange.Empty);
				}
			}
			indexRange = IndexRange.CreateFromOffset(_currentPointIndex);
		}

		/// <summary>
		/// Renumbers the recorded legs from 0 in ascending order and pairs each with its segment:
		/// keys 1 and 2 become 0 and 1 with legs[1] and legs[2].
		/// </summary>
		private void ApplyLegs()
		{
			List<LineSegment> appliedLegs = new List<LineSegment>(LegsPointIndexes.Count);
			Dictionary<int, IndexRange> appliedPointIndexes = new Dictionary<int, IndexRange>(LegsPointIndexes.Count);
			foreach (int legIndex in LegsPointIndexes.Keys.OrderBy(k => k))
			{
				appliedPointIndexes.Add(appliedLegs.Count, LegsPointIndexes[legIndex]);
				appliedLegs.Add(_legs[legIndex]);
			}
			AScan.SetLegs(appliedPointIndexes, appliedLegs);
		}
	}


	/// <summary>
	/// Converts C-scan values and gate windows from time to one corrected coordinate; subclasses
	/// add processors through the protected helpers, and the coordinate read is fixed by the
	/// correction type at construction.
	/// </summary>
	internal abstract class VolumetricCScanDataGenerator
	{
		private ValueSelector _valueSelector;
		private readonly PositionProcessors _positionProcessors;

		protected UltrasoundPositionCorrectionType CorrectionType { get; }

		protected VolumetricCScanDataGenerator(UltrasoundPositionCorrectionType correctionType)
		{
			CorrectionType = correctionType;
			_positionProcessors = new PositionProcessors();
			SetValueSelector();
		}

		/// <summary>
		/// Status is always copied; when the chain rejects the value, the destination value is left
		/// unchanged.
		/// </summary>
		public virtual void UpdateData(ICScanValue originalValue, IMutableCScanData destinationData)
		{
			destinationData.Status = originalValue.Status.ToBusinessStatus();
			if (CorrectionType == UltrasoundPositionCorrectionType.None)
			{
				destinationData.Value = originalValue.Value;
				return;
			}
			Positions positions;
			if (_positionProcessors.ProcessPositions(originalValue.Value, out positions))
			{
				destinationData.Value = _valueSelector(positions);
			}
		}

		/// <summary>
		/// Absolute limits are always set; corrected limits are set only if both ends pass the
		/// chain, otherwise the window limits stay as they were.
		/// </summary>
		public virtual void UpdateData(IAxis absoluteTimeAxis, IMutableGateWindow mutableGateWindow)
		{
			float start = absoluteTimeAxis.Start;
			float end = absoluteTimeAxis.End;
			mutableGateWindow.SetAbsoluteValues(start, end);
			if (CorrectionType == UltrasoundPositionCorrectionType.None)
			{
				mutableGateWindow.SetWindowLimits(start, end);
				return;
			}
			Positions startPositions;
			Positions endPositions;
			if (_positionProcessors.ProcessPositions(start, out startPositions) && _positionProcessors.ProcessPositions(end, out endPositions))
			{
				float correctedStart = _valueSelector(startPositions);
				float correctedEnd = _valueSelector(endPositions);
				mutableGateWindow.SetWindowLimits(correctedStart, correctedEnd);
			}
		}

		/// <summary>
		/// Returns 0 when the chain rejects the value.
		/// </summary>
		public virtual float ConvertValue(float value)
		{
			if (CorrectionType == UltrasoundPositionCorrectionType.None)
			{
				return value;
			}
			Positions positions;
			if (!_positionProcessors.ProcessPositions(value, out positions))
			{
				return 0f;
			}
			return _valueSelector(positions);
		}

		protected AngleCorrectedSurfacePointOffsetter CreatePipePointOffsetter(IReadOnlyList<LineSegment> legs, Specimen.Specimen pipeSpecimen, Point wedgeFrontFaceOffset, bool offsetFromWedgeFrontFaceToEntryPoint)
		{
			return _positionProcessors.CreatePipePointOffsetter(legs, pipeSpecimen, wedgeFrontFaceOffset, offsetFromWedgeFrontFaceToEntryPoint);
		}

		protected HalfPathDistanceFilter CreateSoundPathFilter(IReadOnlyList<LineSegment> legs, bool keepPointsOutsideSpecimen, int maximumLegQuantity)
		{
			return _positionProcessors.CreateSoundPathFilter(legs, keepPointsOutsideSpecimen, maximumLegQuantity);
		}

		protected void AddPositionProcessor(PositionProcessor positionProcessor)
		{
			_positionProcessors.AddPositionProcessor(positionProcessor);
		}

		protected AngleCorrectedSurfacePointOffsetter CreatePlatePointOffsetter(IReadOnlyList<LineSegment> beamLegs, float skewAngle, Point wedgeFrontFaceOffset, bool offsetFromWedgeFrontFaceToEntryPoint)
		{
			return _positionProcessors.CreatePlatePointOffsetter(beamLegs, skewAngle, wedgeFrontFaceOffset, offsetFromWedgeFrontFaceToEntryPoint);
		}

		/// <summary>
		/// CorrectionType must be set before this runs, which the constructor ensures; an unknown
		/// type throws during construction.
		/// </summary>
		private void SetValueSelector()
		{
			switch (CorrectionType)
			{
				case UltrasoundPositionCorrectionType.None:
					_valueSelector = null;
					return;
				case UltrasoundPositionCorrectionType.SoundPathTime:
					_valueSelector = p => p.SoundPathTime;
					return;
				case UltrasoundPositionCorrectionType.HalfPathDistance:
					_valueSelector = p => p.HalfPathDistance;
					return;
				case UltrasoundPositionCorrectionType.AngleCorrectedDepth:
					_valueSelector = p => p.AngleCorrectedDepth;
					return;
				case UltrasoundPositionCorrectionType.AngleCorrectedSurface:
					_valueSelector = p => p.AngleCorrectedSurface;
					return;
				case UltrasoundPositionCorrectionType.VolumeDepth:
					_valueSelector = p => p.VolumeDepth;
					return;
				case UltrasoundPositionCorrectionType.VolumeScan:
					_valueSelector = p => p.VolumeScan;
					return;
				case UltrasoundPositionCorrectionType.VolumeIndex:
					_valueSelector = p => p.VolumeIndex;
					return;
				default:
					throw new NotSupportedException("Unsupported UltrasoundCorrectionType");
			}
		}

		internal delegate float ValueSelector(Positions positions);
	}

	/// <summary>
	/// Builds a pipe processor chain that stops at the stage the correction type needs.
	/// </summary>
	internal class VolumetricPipeCScanGenerator : VolumetricCScanDataGenerator
	{
		private SoundPathCorrector _soundPathGenerator;
		private readonly double _refractedAngle;

		public VolumetricPipeCScanGenerator(IReadOnlyList<LineSegment> legs, Specimen.Specimen pipeSpecimen, Velocities velocities, double beamAndWedgeDelay, Point wedgeFrontFaceOffset, bool offsetFromWedgeFrontFaceToEntryPoint, float skewAngle, double refractedAngle, UltrasoundPositionCorrectionType correctionType = UltrasoundPositionCorrectionType.VolumeScan)
			: base(correctionType)
		{
			// Stored before AddGenerators because the pipe angle corrector reads it.
			_refractedAngle = refractedAngle;
			AddGenerators((float)velocities.Wedge, (float)velocities.Specimen, (float)beamAndWedgeDelay, legs, pipeSpecimen, wedgeFrontFaceOffset, offsetFromWedgeFrontFaceToEntryPoint, correctionType, skewAngle);
		}

		private void AddGenerators(float velocitiesWedge, float velocitiesSpecimen, float beamAndWedgeDelay, IReadOnlyList<LineSegment> legs, Specimen.Specimen pipeSpecimen, Point wedgeFrontFaceOffset, bool offsetFromWedgeFrontFaceToEntryPoint, UltrasoundPositionCorrectionType ultrasoundPositionCorrectionType, float skewAngle)
		{
			// These comparisons rely on the enum's numeric order: None and SoundPathTime, then
			// HalfPathDistance, then the angle-corrected types up to AngleCorrectedSurface, then
			// the volume types.
			if (ultrasoundPositionCorrectionType <= UltrasoundPositionCorrectionType.SoundPathTime)
			{
				AddPositionProcessor(new NullGenerator());
				return;
			}

			_soundPathGenerator = new SoundPathCorrector(beamAndWedgeDelay, velocitiesWedge, velocitiesSpecimen);
			AddPositionProcessor(_soundPathGenerator);
			// Keeps points outside the specimen and allows every leg, so this filter sets no
			// specimen limits.
			HalfPathDistanceFilter distanceFilter = CreateSoundPathFilter(legs, true, legs.Count);
			AddPositionProcessor(distanceFilter);
			if (ultrasoundPositionCorrectionType <= UltrasoundPositionCorrectionType.HalfPathDistance)
			{
				return;
			}

			// Receives the inverse of the entry-point flag, while the point offsetter below gets
			// it unchanged.
			PipeAngleCorrector angleCorrector = new PipeAngleCorrector(legs, pipeSpecimen, skewAngle, !offsetFromWedgeFrontFaceToEntryPoint, _refractedAngle);
			AddPositionProcessor(angleCorrector);
			AngleCorrectedSurfacePointOffsetter pointOffsetter = CreatePipePointOffsetter(legs, pipeSpecimen, wedgeFrontFaceOffset, offsetFromWedgeFrontFaceToEntryPoint);
			AddPositionProcessor(pointOffsetter);
			// Only the volume types go on to the pipe volume corrector.
			if (ultrasoundPositionCorrectionType <= UltrasoundPositionCorrectionType.AngleCorrectedSurface)
			{
				return;
			}

			PipeVolumeCorrector volumeCorrector = new PipeVolumeCorrector(legs, pipeSpecimen);
			AddPositionProcessor(volumeCorrector);
		}
	}
}
