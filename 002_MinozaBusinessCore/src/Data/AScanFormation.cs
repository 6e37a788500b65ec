/*
 * Holds a set of A-scans keyed by context ID, each produced by a VolumetricAScanGenerator that Add
 * builds from beam geometry and raw data. It also keeps aggregate axes merged from every added
 * A-scan. The position correction level fixes which aggregate axes exist: amplitude, sound path
 * time and half path distance always exist; the angle-corrected axes exist for AngleCorrected and
 * VolumeCorrected; the volume axes exist only for VolumeCorrected. UpdateData sends fresh data
 * through the stored generators. CreateAmplitudeAccessor cuts one flat buffer into per-A-scan
 * accessors in key order. Clone rebuilds generators, axes and time stamps so the copy shares no
 * mutable state with the source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net;
using BaseUtil.Net.Data;
using Minoza.BusinessCore.FocalLaws;
using Minoza.BusinessCore.Volumetry;
using Minoza.DataComponent;
using UltrasoundFoundation.Data;
using FoundationCLI.Geometry3D;

namespace Minoza.BusinessCore.Data
{
    internal sealed class AScanFormation : IAScanFormation
    {
        public ulong ConfigurationNumber { get; set; }
        public ulong CycleID { get; set; }
        public TimeStamps PublishedTimeStamps { get; }
        public IReadOnlyAxis AmplitudeAxis => _amplitudeAxis.Axis;
        public IReadOnlyAxis SoundPathTimeAxis => _soundPathTimeAxis.Axis;
        public IReadOnlyAxis HalfPathDistanceAxis => _halfPathDistanceAxis.Axis;
        public IReadOnlyAxis AngleCorrectedDepthAxis => _angleCorrectedDepthAxis.Axis;
        public IReadOnlyAxis AngleCorrectedSurfaceAxis => _angleCorrectedSurfaceAxis.Axis;
        public IReadOnlyAxis VolumeScanAxis => _volumeScanAxis.Axis;
        public IReadOnlyAxis VolumeIndexAxis => _volumeIndexAxis.Axis;
        public IReadOnlyAxis VolumeDepthAxis => _volumeDepthAxis.Axis;
        public int GroupDataID => _groupDataID;

        IAScan UltrasoundFoundation.Data.IReadOnlyDataCollection<uint, IAScan>.this[uint key] => _ascans[key];
        public int Count => _ascans.Count;
        public IEnumerable<uint> Keys => _ascans.Keys;
        public IEnumerable<IAScan> Values => _ascans.Values;
        /// <summary>
        /// Sum of PointCount over every added A-scan, which equals the total span
        /// CreateAmplitudeAccessor walks through the buffer.
        /// </summary>
        public int TotalPointQuantity { get; private set; }
        /// <summary>
        /// Starts at int.MaxValue, and Add reads it only at the VolumeCorrected level. Changing it
        /// affects only A-scans added afterwards.
        /// </summary>
        public int MaximumLegQuantityFilter { get; set; }

        /// <summary>
        /// Returns the concrete AScan. As with any Dictionary lookup, an unknown key throws
        /// KeyNotFoundException.
        /// </summary>
        internal AScan this[uint key] => _ascans[key];

        internal UltrasoundPositionCorrectionLevel PositionCorrectionLevel { get; }

        /// <summary>
        /// Key under which StampTimes records this formation's own tick count.
        /// </summary>
        internal static readonly string PointStampName = "AScanFormation";

        /// <summary>
        /// Uses the VolumeCorrected level, so all eight aggregate axes are created.
        /// </summary>
        public AScanFormation() : this(UltrasoundPositionCorrectionLevel.VolumeCorrected, 0, null) { }

        public AScanFormation(UltrasoundPositionCorrectionLevel ultrasoundPositionCorrectionLevel,
            int groupDataID, IAscanWindowReader ascanWindow)
        {
            PositionCorrectionLevel = ultrasoundPositionCorrectionLevel;
            _groupDataID = groupDataID;
            // When the window is null the field stays null, and Add then skips generator
            // initialization.
            if (ascanWindow != null)
                _ascanWindow = ascanWindow;

            _amplitudeAxis = new ResetableAxis(BaseUtil.Net.Unit.UnitType.Percent);
            _soundPathTimeAxis = new ResetableAxis(BaseUtil.Net.Unit.UnitType.Second);
            _halfPathDistanceAxis = new ResetableAxis(BaseUtil.Net.Unit.UnitType.Meter);

            // For any other level these two fields stay null, and every use of them goes through a
            // null-conditional.
            if (PositionCorrectionLevel == UltrasoundPositionCorrectionLevel.AngleCorrected ||
                PositionCorrectionLevel == UltrasoundPositionCorrectionLevel.VolumeCorrected)
            {
                _angleCorrectedDepthAxis = new ResetableAxis(BaseUtil.Net.Unit.UnitType.Meter);
                _angleCorrectedSurfaceAxis = new ResetableAxis(BaseUtil.Net.Unit.UnitType.Meter);
            }

            if (PositionCorrectionLevel == UltrasoundPositionCorrectionLevel.VolumeCorrected)
            {
                _volumeDepthAxis = new ResetableAxis(BaseUtil.Net.Unit.UnitType.Meter);
                _volumeIndexAxis = new ResetableAxis(BaseUtil.Net.Unit.UnitType.Meter);
                _volumeScanAxis = new ResetableAxis(BaseUtil.Net.Unit.UnitType.Meter);
            }

            PublishedTimeStamps = new TimeStamps();

            _volumetricAScanGenerators = new Dictionary<uint, VolumetricAScanGenerator>();
            _ascans = new Dictionary<uint, AScan>();
            // Puts every created axis into its empty state before the first Add appends to it.
            ResetAxes();
            MaximumLegQuantityFilter = int.MaxValue;
        }

        /// <summary>
        /// Copies the incoming stamps and then adds this formation's own tick count. Each A-scan
        /// receives only the incoming stamps, not that extra entry.
        /// </summary>
        public void StampTimes(TimeStamps timeStamps)
        {
            PublishedTimeStamps.Set(timeStamps);
            PublishedTimeStamps.Set(PointStampName, Environment.TickCount);
            foreach (var item in _ascans.Values)
            {
                item.StampTimes(timeStamps);
            }
        }

        public void Add(BeamAngles beamAngles, IReadOnlyList<LineSegment> legs, Velocities velocities, double beamAndWedgeDelay,
            Minoza.DataComponent.IAScan ascan, uint contextID)
        {
            // The leg filter takes effect only at VolumeCorrected; every other level passes
            // int.MaxValue.
            var maximumLegQuantity = PositionCorrectionLevel == UltrasoundPositionCorrectionLevel.VolumeCorrected ?
                MaximumLegQuantityFilter : int.MaxValue;
            bool isVolumeRequested = PositionCorrectionLevel == UltrasoundPositionCorrectionLevel.VolumeCorrected;

            var volumetricAScanGenerator = new VolumetricAScanGenerator(beamAngles, legs, velocities, beamAndWedgeDelay, ascan,
                PositionCorrectionLevel, _ascanWindow, !isVolumeRequested, maximumLegQuantity);
            // The axes are extended before the key is stored. A duplicate contextID makes the
            // Dictionary.Add below throw ArgumentException after the axes and generator have
            // already been touched.
            UpdateAxes(volumetricAScanGenerator.AScan);

            if (_ascanWindow != null)
                volumetricAScanGenerator.Initialize();

            _volumetricAScanGenerators.Add(contextID, volumetricAScanGenerator);
            _ascans.Add(contextID, volumetricAScanGenerator.AScan);
            // Keeps the running total in step with the A-scans held.
            TotalPointQuantity += volumetricAScanGenerator.AScan.PointCount;
        }

        /// <summary>
        /// Drives the update from this formation's own keys. Each context ID is mapped to a data
        /// ID, and that entry of the incoming collection is passed to the matching generator.
        /// Entries in the collection with no matching context are ignored.
        /// </summary>
        public void UpdateData(IAScanCollection ascans, Func<uint, uint> businessContextIDToDataIDConverter)
        {
            foreach (var contextID in Keys)
            {
                var dataID = businessContextIDToDataIDConverter(contextID);
                var item = ascans[dataID];
                _volumetricAScanGenerators[contextID].UpdateData(item);
            }
        }

        public IReadOnlyDictionary<uint, IAScanAmplitudeAccessor> CreateAmplitudeAccessor(float[] amplitudes)
        {
            var result = new Dictionary<uint, IAScanAmplitudeAccessor>();
            // Offsets accumulate in Keys order: A-scans of 100 and 250 points read from offsets 0
            // and 100, so together they span 350 values.
            var offset = 0;
            foreach (var contextID in Keys)
            {
                var ascan = _ascans[contextID];
                var accessor = ascan.CreateAmplitudeAccessor(amplitudes, offset);
                result.Add(contextID, accessor);
                offset += ascan.PointCount;
            }
            return result;
        }

        public bool ContainsKey(uint key)
        {
            return _ascans.ContainsKey(key);
        }

        /// <summary>
        /// Enumerable.ElementAt walks the dictionary, so the position follows the same order as
        /// Keys and Values.
        /// </summary>
        public IAScan ElementAt(int index)
        {
            return _ascans.ElementAt(index).Value;
        }

        public AScanFormation Clone()
        {
            // Built with the same level, so the clone creates exactly the axes the source has. The
            // null-conditional copies below then match field for field.
            var clone = new AScanFormation(PositionCorrectionLevel, _groupDataID, _ascanWindow)
            {
                ConfigurationNumber = ConfigurationNumber,
                CycleID = CycleID,
                TotalPointQuantity = TotalPointQuantity,
                MaximumLegQuantityFilter = MaximumLegQuantityFilter,
            };
            // Copies the stamp values into the clone's own TimeStamps instance rather than sharing
            // the source's.
            clone.PublishedTimeStamps.Set(PublishedTimeStamps);
            clone._amplitudeAxis.CopyFrom(_amplitudeAxis);
            clone._soundPathTimeAxis.CopyFrom(_soundPathTimeAxis);
            clone._halfPathDistanceAxis.CopyFrom(_halfPathDistanceAxis);
            clone._angleCorrectedDepthAxis?.CopyFrom(_angleCorrectedDepthAxis);
            clone._angleCorrectedSurfaceAxis?.CopyFrom(_angleCorrectedSurfaceAxis);
            clone._volumeDepthAxis?.CopyFrom(_volumeDepthAxis);
            clone._volumeIndexAxis?.CopyFrom(_volumeIndexAxis);
            clone._volumeScanAxis?.CopyFrom(_volumeScanAxis);

            // Generators are cloned first, and each cloned generator's beam is stored under the
            // same key so that updates through the clone reach the beams it exposes.
            foreach (var keyValuePair in _volumetricAScanGenerators)
            {
                var value = keyValuePair.Value;
                clone._volumetricAScanGenerators.Add(keyValuePair.Key, value.Clone());
            }

            foreach (var keyValuePair in _ascans)
            {
                clone._ascans.Add(keyValuePair.Key, clone._volumetricAScanGenerators[keyValuePair.Key].AScan);
            }

            return clone;
        }

        /// <summary>
        /// Only ConfigurationNumber is compared. The cast throws InvalidCastException if other does
        /// not implement IUltrasoundData.
        /// </summary>
        public bool IsCompatible(IAScanFormation other)
        {
            return ConfigurationNumber == ((IUltrasoundData)other).ConfigurationNumber;
        }

        /// <summary>
        /// Applies the same flag to every held A-scan.
        /// </summary>
        public void SetMissedStatus(bool value)
        {
            foreach (var ascan in _ascans.Values)
            {
                ascan.IsMissed = value;
            }
        }

        private void ResetAxes()
        {
            _amplitudeAxis.Reset();
            _halfPathDistanceAxis.Reset();
            _soundPathTimeAxis.Reset();
            _angleCorrectedDepthAxis?.Reset();
            _angleCorrectedSurfaceAxis?.Reset();
            _volumeDepthAxis?.Reset();
            _volumeIndexAxis?.Reset();
            _volumeScanAxis?.Reset();
        }

        /// <summary>
        /// Each aggregate axis is extended with the matching axis of the new A-scan. Axes absent at
        /// this level are skipped.
        /// </summary>
        private void UpdateAxes(IAScan ascan)
        {
            _amplitudeAxis.Append(ascan.AmplitudeAxis);
            _soundPathTimeAxis.Append(ascan.SoundPathTimeAxis);
            _halfPathDistanceAxis.Append(ascan.HalfPathDistanceAxis);
            _angleCorrectedDepthAxis?.Append(ascan.AngleCorrectedDepthAxis);
            _angleCorrectedSurfaceAxis?.Append(ascan.AngleCorrectedSurfaceAxis);
            _volumeDepthAxis?.Append(ascan.VolumeDepthAxis);
            _volumeIndexAxis?.Append(ascan.VolumeIndexAxis);
            _volumeScanAxis?.Append(ascan.VolumeScanAxis);
        }

        private readonly ResetableAxis _amplitudeAxis;
        private readonly ResetableAxis _soundPathTimeAxis;
        private readonly ResetableAxis _halfPathDistanceAxis;
        private readonly ResetableAxis _angleCorrectedDepthAxis;
        private readonly ResetableAxis _angleCorrectedSurfaceAxis;
        private readonly ResetableAxis _volumeDepthAxis;
        private readonly ResetableAxis _volumeIndexAxis;
        private readonly ResetableAxis _volumeScanAxis;
        private readonly int _groupDataID;
        private readonly IAscanWindowReader _ascanWindow;
        /// <summary>
        /// Holds the same keys as _ascans, and each entry there is the AScan of the generator
        /// stored here under that key.
        /// </summary>
        private readonly Dictionary<uint, VolumetricAScanGenerator> _volumetricAScanGenerators;
        private readonly Dictionary<uint, AScan> _ascans;
    }
}
