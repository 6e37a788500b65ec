/*
 * Builds reading definitions for the currently selected group, grouped either by measurement mode
 * or by category. Reading types come from the reading source and are checked against each
 * reading's requirements. Those checks use the selected group's technology, conventional
 * inspection technique, gates and TFM mode. The types that pass are turned into definitions, most
 * of them with a thickness source built from a gate's event and peak type obtained through the
 * injected getters. The group selector's value is read on every call, so results reflect the
 * selection at call time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.File;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Gate;
using Minoza.Model.UltrasoundTechnology.SingleElement;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;
using SetupReadingType = Minoza.Model.Setup.Enums.ReadingType;
using SetupEnumsConverter = Minoza.Model.File.SetupEnumsConverter;

namespace Minoza.Model.Reading
{
    public class ReadingService : IReadingService
    {
        private readonly IReadingSource _readingSource;
        /// <summary>
        /// Used only for the LOSS display reading, and invoked each time that definition is built.
        /// </summary>
        private readonly Func<IThicknessSource> _thicknessSourceGetter;
        /// <summary>
        /// Yields the event type (Item1) and peak type (Item2) configured for a gate.
        /// </summary>
        private readonly Func<GateID, Tuple<GateEventType, GatePeakType>> _gateInfosGetter;
        private readonly IChoiceProperty<IGroup> _groupSelector;
        /// <summary>
        /// Decides whether a gate's reading stands alone (Pulse) or also carries a synchronizing
        /// gate's measure.
        /// </summary>
        private readonly Func<GateID, GateSynchronizationType> _gateSynchronizationTypeGetter;

        public ReadingService(
            IReadingSource readingSource, 
            Func<IThicknessSource> thicknessSourceGetter, 
            Func<GateID, Tuple<GateEventType, GatePeakType>> gateInfosGetter, 
            Func<GateID, GateSynchronizationType> gateSynchronizationTypeGetter, 
            IChoiceProperty<IGroup> groupSelector)
        {
            readingSource.ThrowIfNull(nameof(readingSource));
            thicknessSourceGetter.ThrowIfNull(nameof(thicknessSourceGetter));
            gateInfosGetter.ThrowIfNull(nameof(gateInfosGetter));
            groupSelector.ThrowIfNull(nameof(groupSelector));
            gateSynchronizationTypeGetter.ThrowIfNull(nameof(gateSynchronizationTypeGetter));

            _readingSource = readingSource;
            _thicknessSourceGetter = thicknessSourceGetter;
            _gateInfosGetter = gateInfosGetter;
            _groupSelector = groupSelector;
            _gateSynchronizationTypeGetter = gateSynchronizationTypeGetter;
        }

        /// <summary>
        /// A mode is kept only when every one of its readings is available. Example: with five
        /// readings of which four pass, the counts differ (5 against 4) and the whole mode is left
        /// out. A mode with no readings is also omitted.
        /// </summary>
        public IDictionary<MeasurementModeDefinition, IEnumerable<ReadingDefinition>> GetReadingDefinitionsByMeasurementMode()
        {
            var result =
                new Dictionary<MeasurementModeDefinition, IEnumerable<ReadingDefinition>>();

            foreach (var modeName in _readingSource.MeasurementModes)
            {
                var modeDefinition = _readingSource.GetMeasurementModeDefinition(modeName);
                var allReadingTypes = GetReadingsByMeasurementMode(modeName);

                var readingDefinitions = allReadingTypes
                    .Where(readingType => IsReadingAvailable(_groupSelector.Value, readingType))
                    .Select(GetReadingDefinition).ToList();

                if (readingDefinitions.Count > 0 && allReadingTypes.Count == readingDefinitions.Count)
                {
                    result.Add(modeDefinition, readingDefinitions);
                }
            }

            return result;
        }

        /// <summary>
        /// Unlike modes, a category is kept as soon as one of its readings is available, and it
        /// carries only the available ones.
        /// </summary>
        public IDictionary<ReadingCategoryDefinition, IEnumerable<ReadingDefinition>> GetReadingDefinitionsByCategory()
        {
            var result = new Dictionary<ReadingCategoryDefinition, IEnumerable<ReadingDefinition>>();

            foreach (string category in _readingSource.ReadingCategories)
            {
                var categoryDefinition = _readingSource.GetReadingCategoryDefinition(category);
                var readingDefinitions = _readingSource.GetReadingsByCategory(category)
                    .Where(readingType => IsReadingAvailable(_groupSelector.Value, readingType))
                    .Select(GetReadingDefinition).ToList();

                if (readingDefinitions.Count > 0)
                {
                    result.Add(categoryDefinition, readingDefinitions);
                }
            }

            return result;
        }

        /// <summary>
        /// The enum value's name is used as the mode key, so it has to match a name in the reading
        /// source's MeasurementModes.
        /// </summary>
        public IEnumerable<ReadingType> GetReadingTypes(MeasurementMode measurementMode)
        {
            return GetReadingsByMeasurementMode(measurementMode.ToString());
        }

        /// <summary>
        /// Checks are combined with &amp;=, so every applicable check runs and any single failure
        /// makes the reading unavailable. Technology and inspection technique come from the
        /// selector's current group, while the gate and TFM checks use the group argument.
        /// </summary>
        private bool IsReadingAvailable(IGroup group, ReadingType readingType)
        {
            var readingRequirement = ReadingsConfiguratorBase.GetReadingRequirement(readingType);

            // A reading with no requirement entry is always available.
            if (readingRequirement == null)
            {
                return true;
            }

            Technology technology = _groupSelector.Value.GroupTechnology.Value;

            IConventionalFormation conventional = _groupSelector.Value.FormationSettings.Conventional.Value;
            InspectionTechnique? inspectionTechnique = conventional?.InspectionTechnique.Value;
            
            var result = readingRequirement.IsGroupTechnologyRequirementMet(technology);

            // The technique is checked only when the group has a conventional formation; without
            // one, this requirement is skipped rather than failed.
            if (inspectionTechnique != null)
            {
                result &= readingRequirement.IsInspectionTechniqueRequirementMet(inspectionTechnique.Value);
            }

            if (readingRequirement.NeedAtLeastOneGateAvailable)
            {
                result &= readingRequirement.IsNeedAtLeastOneGateAvailableRequirementMet(group);
            }

            if (readingRequirement.TfmMode != null)
            {
                result &= readingRequirement.IsTfmModeRequirementMet(group);
            }
            // The feature flag applies to every reading that has a requirement, whatever the other
            // checks gave.
            result &= readingRequirement.FeatureEnabled;
            return result;
        }

        /// <summary>
        /// Picks which reading source overload to call and which thickness source to pass. Unlisted
        /// readings get no thickness source and conventional technology.
        /// </summary>
        private ReadingDefinition GetReadingDefinition(ReadingType reading)
        {
            switch (reading)
            {
                case ReadingType.PlusWidth10Db:
                    return GetReadingWithSynchronization(reading, GateID.I);
                
                case ReadingType.EquivSizeA1DACC:
                case ReadingType.EquivSizeA2DACC:
                case ReadingType.EquivSizeIIDACC:
                case ReadingType.EquivSizeIPDACC:
                case ReadingType.EquivSizeI2DACC:
                case ReadingType.EquivSizeIIDACA:
                case ReadingType.EquivSizeIPDACA:
                    return _readingSource.GetReadingDefinition(reading, new ThicknessSource(GetMeasureInfo(GateID.I), null), _groupSelector.Value.GroupTechnology.Value);

                case ReadingType.AmplitudeRatioB:
                    return GetReadingWithSynchronization(reading, GateID.B);
                
                case ReadingType.EquivSizeIDAC:
                case ReadingType.EquivSizeIIDAC:
                case ReadingType.EquivSizeIPDAC:
                case ReadingType.EquivSizeI2DAC:
                case ReadingType.EquivSizeA1DAC:
                case ReadingType.EquivSizeA2DAC:
                case ReadingType.EquivSizeA2IDAC:
                case ReadingType.EquivSizeGroAC:
                    return _readingSource.GetReadingDefinition(reading, new ThicknessSource(GetMeasureInfo(GateID.B), null), Technology.ConventionalUltrasound);

                case ReadingType.EquivSizeA23SDH:
                case ReadingType.EquivSizeA45SDH:
                case ReadingType.EquivSizeArea:
                    return _readingSource.GetReadingDefinition(reading, new ThicknessSource(GetMeasureInfo(GateID.A), null), Technology.ConventionalUltrasound);

                case ReadingType.LOSSLossDisplay:
                    return _readingSource.GetReadingDefinition(reading, _thicknessSourceGetter(), Technology.ConventionalUltrasound);

                case ReadingType.TomographyBeamNumber:
                {
                    var tfmMode = GetTfmMode();
                    if (tfmMode == TfmMode.DelayAndSum)
                    {
                        return _readingSource.GetReadingDefinition(reading, tfmMode);
                    }

                    return _readingSource.GetReadingDefinition(reading,
                        new ThicknessSource(GetMeasureInfo(GateID.I), null), Technology.ConventionalUltrasound);
                }

                case ReadingType.TomographyAmplitude:
                case ReadingType.TomographyDepth:
                case ReadingType.TomographySoundPath:
                case ReadingType.TomographyScanPosition:
                case ReadingType.TomographyIndexPosition:
                    return _readingSource.GetReadingDefinition(reading, GetTfmMode());

                default:
                    return _readingSource.GetReadingDefinition(reading, null, Technology.ConventionalUltrasound);
            }
        }

        private ReadingDefinition GetReadingWithSynchronization(ReadingType reading, GateID gateId)
        {
            // With Pulse synchronization the thickness source holds only the gate's own measure.
            // Any other type adds a second measure for the synchronizing gate, for example
            // GateAPeak adds gate A, Peak, Highest.
            var synchronizationType = _gateSynchronizationTypeGetter(gateId);

            if (synchronizationType == GateSynchronizationType.Pulse)
            {
                return _readingSource.GetReadingDefinition(reading, new ThicknessSource(GetMeasureInfo(gateId), null), Technology.ConventionalUltrasound);
            }

            return _readingSource.GetReadingDefinition(reading, new ThicknessSource(GetMeasureInfo(gateId), GetMeasureFromSynchronization(synchronizationType)), Technology.ConventionalUltrasound);
        }

        private IThicknessMeasure GetMeasureInfo(GateID gateId)
        {
            Tuple<GateEventType, GatePeakType> gateInfos = _gateInfosGetter(gateId);

            return new ThicknessMeasure(gateId, gateInfos.Item1, gateInfos.Item2);
        }

        /// <summary>
        /// Covers the three gate-based synchronization types. Pulse is handled by the caller before
        /// this point, and any other value throws.
        /// </summary>
        private static IThicknessMeasure GetMeasureFromSynchronization(GateSynchronizationType synchronizationType)
        {
            switch (synchronizationType)
            {
                case GateSynchronizationType.GateACrossing:
                    return new ThicknessMeasure(GateID.A, GateEventType.Crossing, GatePeakType.Highest);
                case GateSynchronizationType.GateICrossing:
                    return new ThicknessMeasure(GateID.I, GateEventType.Crossing, GatePeakType.Highest);
                case GateSynchronizationType.GateAPeak:
                    return new ThicknessMeasure(GateID.A, GateEventType.Peak, GatePeakType.Highest);
                default:
                    throw new ArgumentOutOfRangeException(nameof(synchronizationType), synchronizationType, null);
            }
        }

        private TfmMode GetTfmMode()
        {
            return _groupSelector.Value.TfmMode;
        }

        /// <summary>
        /// ToList copies the source's sequence, so the TFM adjustment edits a new list rather than
        /// the source's collection.
        /// </summary>
        private List<ReadingType> GetReadingsByMeasurementMode(string measurementMode)
        {
            var readingTypes = _readingSource.GetReadingsByMeasurementMode(measurementMode).ToList();

            AdjustReadingsForTfmModeIfNeeded(readingTypes);

            return readingTypes;
        }

        /// <summary>
        /// In DelayAndSum mode, each TomographyBeamIndex is replaced in place, keeping its
        /// position, by the setup enum's TomographyBeamNumber converted to the model type. In any
        /// other mode the list is left untouched.
        /// </summary>
        private void AdjustReadingsForTfmModeIfNeeded(IList<ReadingType> readingTypes)
        {
            var tfmMode = GetTfmMode();
            if (tfmMode != TfmMode.DelayAndSum)
            {
                return;
            }

            for (int i = 0; i < readingTypes.Count; i++)
            {
                if (readingTypes[i] == ReadingType.TomographyBeamIndex)
                {
                    readingTypes[i] = SetupEnumsConverter.Convert(SetupReadingType.TomographyBeamNumber);
                }
            }
        }
    }
}
