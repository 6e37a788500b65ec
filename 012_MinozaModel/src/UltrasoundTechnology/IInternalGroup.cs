using System;
using System.Collections.Generic;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.UltrasoundTechnology
{
    using Minoza.BusinessCore;
    using Minoza.BusinessCore.FullMatrixCapture;
    using Minoza.Model.Position;
    using Minoza.Model.Probe;
    using Minoza.Model.UltrasoundTechnology.Calibration;
    using Minoza.Model.UltrasoundTechnology.Gate;
    using Minoza.Model.UltrasoundTechnology.Sizing;
    using Minoza.Model.UltrasoundTechnology.Zoom;
    using Minoza.DataComponent;
    using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;
    using Minoza.Model.Inspection;
    using Minoza.Model.Layout.Configuration;
    using Minoza.Model.Setup;
    using Minoza.Model.Display;
    using IGate = Minoza.Model.UltrasoundTechnology.Gate.IGate;

    /// <summary>
    /// Internal contract of an acquisition group that the rest of the model works through. It
    /// exposes the business context group and its phased-array/conventional and total focusing
    /// method views, along with gates, contexts, positions, zooms, patch, probe assembly, thickness
    /// settings and gain properties. It also creates several kinds of calibration, configures the
    /// pipeline against a GPU destination, and handles unit-system changes and context selection.
    /// </summary>
    internal interface IInternalGroup : IGroup
    {
        /// <summary>
        /// Business Group.
        /// </summary>
        IContextGroup BusinessGroup { get; }
        /// <summary>
        /// Typed views of the same business group for the phased-array/conventional and total
        /// focusing method group kinds.
        /// </summary>
        IPhasedArrayConventionalContextGroup BusinessPhasedArrayConventionalGroup { get; }
        ITotalFocusingMethodContextGroup BusinessTotalFocusingMethodGroup { get; }
        VelocityPhasedArrayAndConventional PhasedArrayConventionalVelocity { get; }

        /// <summary>
        /// List of available and active gates.
        /// </summary>
        IReadOnlyList<IGate> InternalGates { get; }

        /// <summary>
        /// List of available context.
        /// </summary>
        IContextCollection InternalContexts { get; }

        /// <summary>
        /// Parameters of the formation belonging to the group.
        /// </summary>
        new IInternalFormationSettings InternalFormationSettings { get; }

        /// <summary>
        /// Group amplitude parameters.
        /// </summary>
        new IInternalAmplitudeSettings InternalAmplitudeSettings { get; }

        /// <summary>
        /// Group position parameters.
        /// </summary>
        IGroupPositionCollection PositionList { get; }

        /// <summary>
        /// List of available zooms.
        /// </summary>
        IZooms Zooms { get; }

        /// <summary>
        /// The group patch.
        /// </summary>
        IInternalPatch InternalPatch { get; }
        /// <summary>
        /// Gate-synchronization and beam scan offset flags, both read-only.
        /// </summary>
        bool HasGateSynchronizationEnabled { get; }
        bool HasBeamScanOffset { get; }
        /// <summary>
        /// Scan and index data cursors, each exposing a position in meters or seconds.
        /// </summary>
        ICursor ScanDataCursor { get; }
        ICursor IndexDataCursor { get; }
        IInternalProbeAssembly InternalProbeAssembly { get; }
        IInternalThicknessSettings InternalThicknessSettings { get; }

        /// <summary>
        /// Thickness source held as a choice value, next to the thickness settings.
        /// </summary>
        ChoiceValue<IThicknessSource> ThicknessSourceChoiceValue { get; }

        /// <summary>
        /// Per-context time-corrected gain editing flag, followed by reference amplitude, total
        /// gain and programmed A-scan range as numeric properties.
        /// </summary>
        IValueProperty<bool> TimeCorrectedGainIsModificationByContext { get; }
        INumericProperty<double> ReferenceAmplitude { get; }
        INumericProperty<double> TotalGain { get; }
        INumericProperty<double> ProgrammedAScanRange { get; }

        ReadingSetup ExtractReadingSetup();

        /// <summary>
        /// Takes no arguments, so the group's own state decides which cursor position source comes
        /// next.
        /// </summary>
        void SwapCursorPositionSource();
        /// <summary>
        /// The manual DAC calibration is built from a context selector, while the other calibration
        /// factories take an envelope grabber, a unit system or wedge profiler input.
        /// </summary>
        IManualDacCalibration CreateManualDacCalibration(IContextSelector calibrationContextSelector);

        IDacCalibration CreateDacCalibration(Minoza.BusinessCore.Calibration.ICalibrationEnvelopeGrabber envelopeGrabber, UnitSystem unitSystem);

        IWedgeProfilerCalibration CreateWedgeProfilerCalibration(Minoza.BusinessCore.Calibration.WedgeProfiler.WedgeProfilerCalibrationInput input);

        /// <summary>
        /// Besides the envelope grabber and unit system, this calibration receives a callback that
        /// clears the envelope.
        /// </summary>
        ITfmTcgCalibration CreateTfmTcgCalibration(Minoza.BusinessCore.Calibration.ICalibrationEnvelopeGrabber envelopeGrabber, UnitSystem unitSystem, Action clearEnvelope);
        void UpdateAscanDataSource();
        void ConfigurePipeline(IGpuDestination gpuDestination);
        /// <summary>
        /// True when at least one gate is synchronized on ICrossing.
        /// </summary>
        bool IsAtLeastOneGateSynchronizedOnICrossing();
        void OnUnitSystemChanged(UnitSystem unitSystem);

        /// <summary>
        /// Contexts are selected by an int id, whereas groups are looked up by uint.
        /// </summary>
        void SelectContextById(int id);
    }
}
