/*
 * Builds a group's active readings from a calibration reading-type list and passes their
 * descriptors to the group's data configurator. SetCalibrationReadingTypeList only stores the
 * list, and ConfigureCurrentReadings does nothing while it is unset or empty. A configuration run
 * disposes the old active readings and creates one per listed type. It swaps them into slot 0 and
 * the current set, hands the descriptors to a box-gate or single-context C-scan configurator, and
 * raises the selection-changed notification. A BoxGateZoneUpdater owned by this object is told
 * after each box-gate run whether to update its zone on gate changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Extensions;
using Minoza.BusinessCore;
using Minoza.Model.Layout.Configuration;
using Minoza.Model.Layout.Configuration.Configurators;
using Minoza.Model.Playback;
using Minoza.Model.Reading.Accessor;
using Minoza.Model.Specimen;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Gate;

namespace Minoza.Model.Reading
{
    internal class CalibrationReadingsConfigurator : ReadingsConfiguratorBase, ICalibrationReadingConfigurator
    {
        #region Fields

        /// <summary>
        /// Created in the constructor for the group passed in, and released in Dispose.
        /// </summary>
        private readonly BoxGateZoneUpdater _boxGateZoneUpdater;

        /// <summary>
        /// Null until SetCalibrationReadingTypeList runs; IsEmpty treats null and a zero count
        /// alike.
        /// </summary>
        private IReadOnlyList<ReadingType> _readingsTypes;

        #endregion Fields

        #region Properties

        /// <inheritdoc />
        public bool IsEmpty => _readingsTypes == null || _readingsTypes.Count == 0;

        #endregion Properties

        #region Constructors

        public CalibrationReadingsConfigurator(IReadingAccessorFactory readingAccessorFactory, IReadingSource readingSource, IBusinessPipelineConfigurator businessPipelineConfigurator, IReadingDescriptorFactory readingDescriptorFactory, IInternalGroup group, ISpecimen specimen,
            IPlaybackCommandManager playbackCommandManager) : base(readingAccessorFactory, readingSource, businessPipelineConfigurator, readingDescriptorFactory, specimen, group, 0, false, playbackCommandManager)
        {
            // Points the inherited action at ConfigureCurrentReadings, so invoking that action
            // runs the calibration path in this class.
            ConfigureCurrentReadingsAction = ConfigureCurrentReadings;
            SetGroup(group);
            _boxGateZoneUpdater = new BoxGateZoneUpdater(playbackCommandManager, businessPipelineConfigurator);
            _boxGateZoneUpdater.SetCurrentGroup(group);
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// The updater is disposed before the base releases its own resources.
        /// </summary>
        public new void Dispose()
        {
            _boxGateZoneUpdater.Dispose();
            base.Dispose();
        }

        /// <inheritdoc />
        public void ConfigureCurrentReadings()
        {
            // With no types set, no readings are rebuilt and no selection change is raised.
            if (IsEmpty)
            {
                return;
            }

            ConfigureReadings();
            // Raised only after ConfigureReadings returns, so listeners see the rebuilt readings.
            // It is also raised when ConfigureReadings left the readings untouched because it
            // found no data configurator.
            RaiseCurrentReadingSelectionChanged("ConfigureCurrentReadings");
        }

        /// <inheritdoc />
        public void SetCalibrationReadingTypeList(IReadOnlyList<ReadingType> types)
        {
            // Stores the caller's list reference; nothing is rebuilt until the next
            // ConfigureCurrentReadings call.
            types.ThrowIfNull("types");
            _readingsTypes = types;
        }

        #region BoxGate settings

        private void ConfigureReadings()
        {
            IReadingsDataConfigurator dataConfigurator = GetReadingsDataConfigurator();
            // Without a data configurator the existing active readings are kept as they are.
            if (dataConfigurator == null)
            {
                return;
            }

            UpdateActiveReadings();
            dataConfigurator.SetReadingDescriptors(GetReadingDescriptors(), clearConfigurations: false);
            // The zone flag is updated only when the chosen configurator implements
            // IBoxGateDataConfigurator.
            if (dataConfigurator is IBoxGateDataConfigurator)
            {
                UpdateBoxGateZoneIfNeeded();
            }
        }

       private IReadingsDataConfigurator GetReadingsDataConfigurator()
       {
           // Full matrix capture groups use the box-gate configurator, and every other technology
           // uses the single-context C-scan one.
           if (Group.GroupTechnology.Value == Technology.FullMatrixCaptureUltrasound)
           {
               return GetBoxGateDataConfigurator();
           }

           return GetSingleContextCScanDataConfigurator();
       }
        #endregion BoxGate settings

        private void UpdateActiveReadings()
        {
            // Old readings are disposed first. Slot 0 of ActiveReadingList then takes the new
            // ones, and the current set is swapped to match slot 0.
            DisposeAllActiveReadings();
            IEnumerable<ActiveReading> activeReadingList = GetActiveReadingList();
            ActiveReadingList[0].Swap(activeReadingList);
            CurrentActiveReadings.Swap(ActiveReadingList[0]);
        }

        private IEnumerable<ActiveReading> GetActiveReadingList()
        {
            var result = new List<ActiveReading>();

            // Types are visited in list order, and each occurrence is handed to
            // CreateActiveReading with the shared result list, so a duplicated type is processed
            // twice.
            foreach (ReadingType calibrationReadingType in _readingsTypes)
            {
                CreateActiveReading(result, calibrationReadingType);
            }
            return result;
        }

        private void UpdateBoxGateZoneIfNeeded()
        {
            // Zone updates on gate changes are enabled only while a BoxGateMinPositiveAmplitude
            // reading is active. For example, a list holding only BoxGateAbsoluteAmplitude turns
            // them off.
            var currentBoxGateReadingType = CurrentActiveReadings.Any(r => r.Type == ReadingType.BoxGateMinPositiveAmplitude);
            _boxGateZoneUpdater.SetUpdateZoneOnGateChanges(currentBoxGateReadingType);
        }
        #endregion Methods
    }
}
