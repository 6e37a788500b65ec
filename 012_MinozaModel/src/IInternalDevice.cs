/*
 * An internal view of a device that joins the public device with GPU destination access, group
 * removal and disposal. It exposes the device's alarm selection, groups, cursor positions, phased
 * array technology, zoom command and axis helpers. It builds the state transiter, readings,
 * calibration, indication, percentage and layout objects from the dependencies passed in. It also
 * moves the device between business attachment, state changes and setups.
 */
using System;
using Minoza.BusinessCore;
using Minoza.DataComponent;
using Minoza.Model.Alarm;
using Minoza.Model.Data;
using Minoza.Model.Display;
using Minoza.Model.Indication;
using Minoza.Model.Layout;
using Minoza.Model.Inspection;
using Minoza.Model.Inspection.Encoder.Preset;
using Minoza.Model.Reading;
using Minoza.Model.Setup.Enums;
using Minoza.Model.Setup;
using Minoza.Model.StateMachine;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Calibration;
using Minoza.Model.UltrasoundTechnology.MultiElement;
using Minoza.Model.UltrasoundTechnology.Zoom;
using Minoza.Model.Specimen;
using BaseUtil.Net.Value.Presentation;
using CursorMovingMode = Minoza.Model.Setup.Enums.CursorMovingMode;

namespace Minoza.Model
{
    internal interface IInternalDevice : IGpuDestinationAccessor, IDevice, IGroupRemover, IDisposable
    {
        /// <summary>
        /// Qualified as BusinessCore.IDevice because this interface itself extends the model's
        /// IDevice of the same name.
        /// </summary>
        BusinessCore.IDevice BusinessDevice { get; }

        IInternalAlarmSelection AlarmSelection { get; }

        IInternalGroups InternalGroups { get; }

        CursorPositions InternalCursorPositions { get; }

        /// <summary>
        /// Redeclared with new, which hides the inherited GpuDestination; through IInternalDevice
        /// the property can be set.
        /// </summary>
        new IGpuDestination GpuDestination { get; set; }

        PhasedArrayTechnology InternalPhasedArrayTechnology { get; }

        ZoomCommand NoPlaybackZoomCommand { get; }

        PatchAxisContainer PatchAxisContainer { get; }

        CoordinateSystemUpdater CoordinateSystemUpdater { get; }

        /// <summary>
        /// Create and Dispose form a pair for the group probe assembly synchronizer.
        /// </summary>
        void CreateGroupProbeAssemblySynchronizer();

        void DisposeGroupProbeAssemblySynchronizer();

        StateTransiter CreateStateTransiter(IReadOnlyStateMachine stateMachine, IInternalUltrasoundController ultrasoundController);

        ReadingsSettings CreateReadingsSettings(IReadingSource readingSource, Boolean isExecutingTests, IDisplaySettings displaySettings, IValueProperty<Double> percentageMode, IInternalAcquisitionController acquisitionController);

        CalibrationModel CreateCalibrationModel(ISetupApplier setupApplier, ReadingsSettings readingsSettings, Boolean isExecutingTests, IDisplaySettings displaySettings, IEncoderPresets encoderPresets);

        IndicationTable CreateIndicationTable(IReadingSource readingSource, ReadingsSettings readingsSettings);

        /// <summary>
        /// Takes the concrete AcquisitionController, whereas CreateReadingsSettings takes
        /// IInternalAcquisitionController.
        /// </summary>
        PercentageMode CreatePercentageMode(AcquisitionController acquisitionController);

        LayoutSelector CreateLayoutSelector();

        void UpdateTrackingMode();

        void SetStateMachine(IInternalStateMachine stateMachine);
        void OnStateChanged(State state);
        /// <summary>
        /// Its counterpart, AttachToBusiness, takes the State to attach under.
        /// </summary>
        void DetachFromBusiness();

        void AttachToBusiness(State state);

        /// <summary>
        /// Forms a round trip with ExtractSetup; cursorMovingMode resolves through the using alias
        /// to Setup.Enums.CursorMovingMode.
        /// </summary>
        void ApplySetup(DeviceSetup setup, CursorMovingMode cursorMovingMode);

        DeviceSetup ExtractSetup();

        void OnSpecimenConfigurationChanged();

        void SetAcquisitionController(AcquisitionController acquisitionController);

        void SetReadingsSettings(ReadingsSettings readingsSettings);

        void SetDisplaySettings(DisplaySettings displaySettings);
        void InitializePlaybackCommandManager();
    }
}
