/*
 * Turns each acquisition cycle's C-scan values into a per-context C-scan collection, stored on the
 * business cycle at a fixed output index. When the base configuration matching reports a new
 * configuration, the collection and one volumetric generator per beam are rebuilt, and each
 * generator's axes are tied to the incoming and outgoing axes. On every accepted cycle, each
 * generator then writes its beam's incoming values into the collection. The correction type fixes
 * the output unit and data type. A cycle whose configuration the base rejects is dropped by
 * returning false.
 */
using UltrasoundPositionCorrectionType = Minoza.Model.UltrasoundTechnology.UltrasoundPositionCorrectionType;

namespace Minoza.BusinessCore.Data.Process
{
    using System;
    using System.Collections.Generic;

    using Minoza.BusinessCore.Pipeline;
    using Minoza.BusinessCore.Pipeline.Configuration;
    using Minoza.BusinessCore.Volumetry;
    using Minoza.BusinessCore.Extensions;
    using Minoza.DataComponent;

    using FoundationCLI.Geometry3D;

    using BaseUtil.Net.Data;
    using Minoza.Model.Data;
    using DataType = Minoza.Model.Data.DataType;
    using Minoza.BusinessCore.Conventional;
    using BaseUtil.Net.Unit;
    using BaseUtil.Net.Extensions;

    /// <label id="Conversion.DataComponent.Map"/>
    /// <summary>
    /// Handles the conversion of data component C-Scan values into business cycle data.
    /// </summary>
    internal class DataComponentCScanValueToBusinessCycleConverter
        : PhasedArrayConventionalCycleConverterBase
    {
        /// <summary>
        /// Rebuilt only on a configuration change and otherwise reused, so successive business
        /// cycles receive the same instance, refilled by UpdateData. It is null until the first
        /// rebuild.
        /// </summary>
        private BunchedCScanDataCollectionByContext _cscanCollection;

        private struct VolumetryInfo
        {
            /// <summary>
            /// The data component id obtained through the context converter, used to look up the
            /// beam's incoming C-scan each cycle.
            /// </summary>
            public ushort DataKey;
            public VolumetricPlateCScanGenerator Generator;
        }

        /// <summary>
        /// Keyed by the beam key as a ushort, matching the context ids added to the collection.
        /// </summary>
        private Dictionary<ushort, VolumetryInfo> _volumetryInfos;

        private readonly Func<uint, uint> _businessContextIDToDataIDConverter;

        private readonly MultiContextCScanDataConfiguration _configuration;
        /// <summary>
        /// Second-level key into the incoming C-scan collection, after the data id.
        /// </summary>
        private readonly uint _userId;
        /// <summary>
        /// Position of this converter's output in the business cycle's list of multi-context
        /// C-scans.
        /// </summary>
        private readonly int _businessCycleOutputCScanIndex;

        public DataComponentCScanValueToBusinessCycleConverter(Func<uint, uint> businessContextIDToDataIDConverter, MultiContextCScanDataConfiguration configuration, uint userId, int businessCycleOutputCScanIndex)
        {
            businessContextIDToDataIDConverter.ThrowIfNull(nameof(businessContextIDToDataIDConverter));
            configuration.ThrowIfNull(nameof(configuration));

            _businessContextIDToDataIDConverter = businessContextIDToDataIDConverter;
            _configuration = configuration;
            _userId = userId;
            _businessCycleOutputCScanIndex = businessCycleOutputCScanIndex;
        }

        public override bool Convert(Minoza.DataComponent.ICycleData cycleData, BusinessCycleData businessCycleData)
        {
            // The collection's configuration number is null before the first rebuild.
            var result = UpdateMatchingConfiguration(cycleData.ConfigurationNumber.StoppingAcquisition, _cscanCollection?.ConfigurationNumber);
            if (result == MatchingConfigurationResult.InvalidateData)
                return false;
            else if (result == MatchingConfigurationResult.Updated)
                UpdateConfiguration(cycleData.CScanValues, LastMatchedConfiguration, cycleData);

            var businessCycleCollection = businessCycleData.MultiContextCScans;
            // Example: an empty list and index 0 inserts, while a list already holding index 0 has
            // that slot replaced, so repeated cycles do not grow the list.
            if (businessCycleCollection.Count <= _businessCycleOutputCScanIndex)
                businessCycleCollection.Insert(_businessCycleOutputCScanIndex, _cscanCollection);
            else
                businessCycleCollection[_businessCycleOutputCScanIndex] = _cscanCollection;

            UpdateData(cycleData.CScanValues);

            // CycleIdToPatchPositionGenerator and MissingDataGenerator read this id.
            businessCycleData.RawCycleId = cycleData.CycleID;
            return true;
        }

        private void UpdateConfiguration(ICScanValueCycleCollection cscans, PhasedArrayConfiguration configuration, ICycleData cycleData)
        {
            UnitType outputUnit;
            DataType outputDataType;
            // None gives unitless amplitudes, sound path time gives positions in seconds, and the
            // six distance-type corrections give positions in metres; any other type throws
            // NotSupportedException.
            if (_configuration.CorrectionType == UltrasoundPositionCorrectionType.None)
            {
                outputUnit = UnitType.None;
                outputDataType = DataType.Amplitude;
            }
            else if (_configuration.CorrectionType == UltrasoundPositionCorrectionType.SoundPathTime)
            {
                outputUnit = UnitType.Second;
                outputDataType = DataType.Position;
            }
            else if (_configuration.CorrectionType == UltrasoundPositionCorrectionType.HalfPathDistance ||
                     _configuration.CorrectionType == UltrasoundPositionCorrectionType.AngleCorrectedDepth ||
                     _configuration.CorrectionType == UltrasoundPositionCorrectionType.AngleCorrectedSurface ||
                     _configuration.CorrectionType == UltrasoundPositionCorrectionType.VolumeDepth ||
                     _configuration.CorrectionType == UltrasoundPositionCorrectionType.VolumeScan ||
                     _configuration.CorrectionType == UltrasoundPositionCorrectionType.VolumeIndex)
            {
                outputUnit = UnitType.Meter;
                outputDataType = DataType.Position;
            }
            else
            {
                throw new NotSupportedException("Unsupported UltrasoundCorrectionType");
            }

            _cscanCollection = new BunchedCScanDataCollectionByContext(cycleData, outputUnit, outputDataType, int.MaxValue);

            _volumetryInfos = new Dictionary<ushort, VolumetryInfo>();
            // Each beam adds one context and one generator under the same key. Shared memory is
            // updated once, after all contexts are added, and only then are the elements' axes
            // read below.
            foreach (var beam in configuration.PositionsConfiguration.Beams)
            {
                var contextId = new CScanDataIdentifier(beam.Key);
                var dataId = (ushort)beam.Key;
                var beamConfig = beam.Value;
                var volumetryInfo = CreateVolumetryInfo(configuration, dataId, beamConfig);
                _volumetryInfos.Add(dataId, volumetryInfo);
                _cscanCollection.Add(contextId);
            }
            _cscanCollection.UpdateSharedMemory();

            foreach (var contextId in _cscanCollection.Keys)
            {
                var dataId = (ushort)contextId.ToUint();
                // This lookup converts the context id first. It throws InvalidOperationException
                // when the current cycle lacks that C-scan for the user id.
                var cscanValue = GetCScanByContextId(cscans, dataId);
                var cscanData = _cscanCollection[contextId];
                _volumetryInfos[dataId].Generator.UpdateAxis(cscanValue.Axis, (DiscreteAxis)cscanData.Axis);
            }
        }

        private VolumetryInfo CreateVolumetryInfo(PhasedArrayConfiguration configuration, ushort contextId, BeamConfiguration beamConfiguration)
        {
            var dataId = _businessContextIDToDataIDConverter((uint)contextId);

            // With IsCScanSpan set no wedge delay is applied; otherwise the beam delay and the
            // wedge delay are added.
            double wedgeDelay = _configuration.IsCScanSpan ? 0 : beamConfiguration.Delay + configuration.PositionsConfiguration.WedgeDelay;

            var generator = new VolumetricPlateCScanGenerator(
                                beamConfiguration.Angles.Refracted, beamConfiguration.Angles.Skew,
                                beamConfiguration.Legs,
                                configuration.PositionsConfiguration.Velocities,
                                wedgeDelay, new Point(), /* isFirstCriticalUsed */false,
                                _configuration.CorrectionType);

            // DataKey holds the converted data id, so UpdateData looks values up without
            // converting again.
            return new VolumetryInfo { DataKey = (ushort)dataId, Generator = generator };
        }

        private ICScanValue GetCScanByContextId(ICScanValueCycleCollection cscans, uint contextId)
        {
            var dataId = _businessContextIDToDataIDConverter(contextId);
            return GetCScanByDataId(cscans, dataId);
        }

        private ICScanValue GetCScanByDataId(ICScanValueCycleCollection cscans, uint dataId)
        {
            // Both levels, data id then user id, must be present or the conversion fails with
            // InvalidOperationException.
            if (!cscans.ContainsKey(dataId) || !cscans[dataId].ContainsKey(_userId))
                throw new InvalidOperationException("Unable to find expected C-Scan");

            return cscans[dataId][_userId];
        }

        private void UpdateData(ICScanValueCycleCollection cscans)
        {
            // On every cycle, each context's generator writes its incoming values in place into
            // the collection's mutable element.
            foreach (var contextId in _cscanCollection.Keys)
            {
                var volumetryInfo = _volumetryInfos[(ushort)contextId.ToUint()];
                var cscanValue = GetCScanByDataId(cscans, volumetryInfo.DataKey);
                var cscanData = _cscanCollection.GetConcreteElement(contextId);
                volumetryInfo.Generator.UpdateData(cscanValue, (IMutableCScanData)cscanData);
            }
        }
    }
}
