/*
 * Keeps a static table of what each reading type requires: the gate it reads from, the
 * technologies and inspection techniques it supports, two flags, a playback type and sometimes a
 * TFM mode. It also builds live readings for one group from that table. The constructor binds to
 * the group, which subscribes to the group's C-scan gate list and to gates I, A and B. It then
 * creates two empty reading lists and the list currently shown, caches the reading definitions by
 * category, and builds a bounded index property that chooses the shown list. Derived code fills
 * the lists through CreateActiveReading and assigns ConfigureCurrentReadingsAction, which gate,
 * thickness-source and A-scan synchronization changes invoke. Changing the index passes the chosen
 * list to CurrentActiveReadings.Swap, stores the index on the group and raises
 * CurrentReadingSelectionChanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using BaseUtil.Net;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Disposable;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Layout.Configuration;
using Minoza.Model.Layout.Configuration.Configurators;
using Minoza.Model.Playback;
using Minoza.Model.Reading.Accessor;
using Minoza.Model.Specimen;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Gate;
using Minoza.Model.UltrasoundTechnology.SingleElement;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;
using Minoza.Model.Diagnostic;

namespace Minoza.Model.Reading
{
    /// <summary>
    /// base class to configure readings for ultrasound view
    /// </summary>
    internal class ReadingsConfiguratorBase : IDisposable
    {
        #region Static Nested Types

        public static readonly Dictionary<ReadingType, ReadingRequirement> ReadingsRequirements;

        #endregion

        #region Instance Fields

        /// <summary>
        /// Each getter below passes the current Group.ID to this configurator, so after SetGroup
        /// the returned configurators belong to the new group.
        /// </summary>
        protected readonly IBusinessPipelineConfigurator _businessPipelineConfigurator;

        #endregion

        #region Private Fields

        /// <summary>
        /// Creates one reading accessor per ReadingType each time CreateActiveReading builds a
        /// reading.
        /// </summary>
        private readonly IReadingAccessorFactory _readingAccessorFactory;

        private readonly DisposableComposite _cursorsObserver = new DisposableComposite();

        /// <summary>
        /// Built from the constructor's group and re-pointed by SetGroup through UpdateGroup, so
        /// properties created later use the current group.
        /// </summary>
        private readonly ReadingPropertyFactory _readingPropertyFactory;

        /// <summary>
        /// Holds every gate trigger, the ConfigureReadings unsubscriptions and the thickness-source
        /// and A-scan synchronization triggers; RegisterToGatesEvent clears and rebuilds it
        /// whenever the gate list or group changes.
        /// </summary>
        private readonly DisposableComposite _gatesObserver = new DisposableComposite();

        /// <summary>
        /// Not null-checked by the constructor; it is handed as-is to each requirement's
        /// IsReadingAvailable.
        /// </summary>
        private readonly ISpecimen _specimen;

        /// <summary>
        /// Assigned through the out parameter of InitializeCurrentReadingListIndex, which the
        /// language allows for a readonly field inside the constructor.
        /// </summary>
        private readonly NumericProperty<int> _currentReadingListIndex;

        /// <summary>
        /// AvailableValues of the current C-scan gate selector, or null when the group has no
        /// ultrasound formation, accessor or selector; while it is null no gate or thickness
        /// triggers are registered.
        /// </summary>
        private IObservableReadOnlyList<IGate> _gates;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Builds the requirement table once per process. A ReadingType listed twice in the
        /// initializer throws during type initialization, so every member of this class becomes
        /// unusable until the duplicate is removed.
        /// </summary>
        static ReadingsConfiguratorBase()
        {
            // Holds all three technologies; rows using it do not restrict the reading by
            // technology.
            List<Technology> pahtTransmissionAndPulseEcho = new List<Technology>
            {
                Technology.ConventionalUltrasound,
                Technology.PhasedArrayUltrasound,
                Technology.FullMatrixCaptureUltrasound
            };

            List<Technology> conventionAndSingleElement = new List<Technology>
            {
                Technology.ConventionalUltrasound,
                Technology.PhasedArrayUltrasound
            };

            // Used only by the TFM rows; gate B rows never list FullMatrixCaptureUltrasound, so
            // every second-gate reading is unavailable for FMC groups.
            List<Technology> tfmOnly = new List<Technology>
            {
                Technology.FullMatrixCaptureUltrasound
            };

            // Despite its name this holds only PhasedArrayUltrasound; it is used by the four
            // GateIWeld rows, together with pulseEchoOnly.
            List<Technology> conventionOnly = new List<Technology>
            {
                Technology.PhasedArrayUltrasound
            };

            List<InspectionTechnique> pulseEchoAndTransmission = new List<InspectionTechnique>
            {
                InspectionTechnique.Standard,
                InspectionTechnique.PitchCatch
            };

            List<InspectionTechnique> pulseEchoOnly = new List<InspectionTechnique>
            {
                InspectionTechnique.Standard
            };

            // Only TransmissionAmplitude and TransmissionAmplitudeDb use this list, so they are
            // limited to the PitchCatch technique.
            List<InspectionTechnique> transmission = new List<InspectionTechnique>
            {
                InspectionTechnique.PitchCatch
            };

            // Arguments are gate, technologies, techniques, two flags, playback type and an
            // optional TFM mode. The first flag is true only for the C-scan position and statistic
            // rows and ThicknessReview. The second flag is true only for the four time-of-flight
            // rows and ThicknessReview. PlayAll is used only by C-scan rows; CScanAreaRatio is the
            // one C-scan statistic with PlayAt. Only TfmAmplitude (DelayAndSum) and
            // TfmGateIAmplitude (Pci) pass a TFM mode.
            ReadingsRequirements = new Dictionary<ReadingType, ReadingRequirement>
            {
                { ReadingType.GateIAmplitude,                new ReadingRequirement(GateID.A,  pahtTransmissionAndPulseEcho, pulseEchoAndTransmission, false, false, PlaybackType.PlayAt) },
                { ReadingType.GateIDepth,                    new ReadingRequirement(GateID.A,  pahtTransmissionAndPulseEcho, pulseEchoAndTransmission, false, false, PlaybackType.None) },
                { ReadingType.GateIProbeDistance,            new ReadingRequirement(GateID.A,  pahtTransmissionAndPulseEcho, pulseEchoAndTransmission, false, false, PlaybackType.None) },
                { ReadingType.GateIAmplitudeDb,              new ReadingRequirement(GateID.A,  pahtTransmissionAndPulseEcho, pulseEchoAndTransmission, false, false, PlaybackType.PlayAt) },
                { ReadingType.TfmAmplitude,                  new ReadingRequirement(null,          tfmOnly,                      pulseEchoAndTransmission, false, false, PlaybackType.None, TfmMode.DelayAndSum) },
                { ReadingType.CScanMinimumScanPosition,      new ReadingRequirement(null,          conventionAndSingleElement,   pulseEchoAndTransmission, true,  false, PlaybackType.PlayAll) },
                { ReadingType.CScanMinimumIndexPosition,     new ReadingRequirement(null,          conventionAndSingleElement,   pulseEchoAndTransmission, true,  false, PlaybackType.PlayAll) },
                { ReadingType.GateIAmplitudeToReference,     new ReadingRequirement(GateID.A,  pahtTransmissionAndPulseEcho, pulseEchoAndTransmission, false, false, PlaybackType.PlayAt) },
                { ReadingType.GateISoundPath,                new ReadingRequirement(GateID.A,  pahtTransmissionAndPulseEcho, pulseEchoAndTransmission, false, false, PlaybackType.None) },
                { ReadingType.GateISurfaceDistance,          new ReadingRequirement(GateID.A,  pahtTransmissionAndPulseEcho, pulseEchoAndTransmission, false, false, PlaybackType.None) },
                { ReadingType.GateIAmplitudeToCurve,         new ReadingRequirement(GateID.A,  pahtTransmissionAndPulseEcho, pulseEchoAndTransmission, false, false, PlaybackType.PlayAt) },
                { ReadingType.GateIAmplitudeToCurveDb,       new ReadingRequirement(GateID.A,  pahtTransmissionAndPulseEcho, pulseEchoAndTransmission, false, false, PlaybackType.PlayAt) },
                { ReadingType.GateIWeldLeg,                  new ReadingRequirement(GateID.A,  conventionOnly,               pulseEchoOnly,            false, false, PlaybackType.None) },
                { ReadingType.GateIWeldDepth,                new ReadingRequirement(GateID.A,  conventionOnly,               pulseEchoOnly,            false, false, PlaybackType.None) },
                { ReadingType.GateIWeldSurfaceDistance,      new ReadingRequirement(GateID.A,  conventionOnly,               pulseEchoOnly,            false, false, PlaybackType.None) },
                { ReadingType.GateIReferenceDepth,           new ReadingRequirement(GateID.A,  conventionAndSingleElement,   pulseEchoAndTransmission, false, false, PlaybackType.None) },
                { ReadingType.GateIWeldSoundPath,            new ReadingRequirement(GateID.A,  conventionOnly,               pulseEchoOnly,            false, false, PlaybackType.None) },
                { ReadingType.GateIIAmplitude,               new ReadingRequirement(GateID.B, conventionAndSingleElement,   pulseEchoAndTransmission, false, false, PlaybackType.PlayAt) },
                { ReadingType.GateIIDepth,                   new ReadingRequirement(GateID.B, conventionAndSingleElement,   pulseEchoAndTransmission, false, false, PlaybackType.None) },
                { ReadingType.GateIIProbeDistance,           new ReadingRequirement(GateID.B, conventionAndSingleElement,   pulseEchoAndTransmission, false, false, PlaybackType.None) },
                { ReadingType.GateIIAmplitudeDb,             new ReadingRequirement(GateID.B, conventionAndSingleElement,   pulseEchoAndTransmission, false, false, PlaybackType.PlayAt) },
                { ReadingType.GateIIAmplitudeToReference,    new ReadingRequirement(GateID.B, conventionAndSingleElement,   pulseEchoAndTransmission, false, false, PlaybackType.PlayAt) },
                { ReadingType.GateIISoundPath,               new ReadingRequirement(GateID.B, conventionAndSingleElement,   pulseEchoAndTransmission, false, false, PlaybackType.None) },
                { ReadingType.GateIISurfaceDistance,         new ReadingRequirement(GateID.B, conventionAndSingleElement,   pulseEchoAndTransmission, false, false, PlaybackType.None) },
                { ReadingType.GateIIAmplitudeToCurve,        new ReadingRequirement(GateID.B, conventionAndSingleElement,   pulseEchoAndTransmission, false, false, PlaybackType.PlayAt) },
                { ReadingType.GateIIAmplitudeToCurveDb,      new ReadingRequirement(GateID.B, conventionAndSingleElement,   pulseEchoAndTransmission, false, false, PlaybackType.PlayAt) },
                { ReadingType.GateIPeakAmplitude,            new ReadingRequirement(GateID.A,  pahtTransmissionAndPulseEcho, pulseEchoAndTransmission, false, false, PlaybackType.PlayAt) },
                { ReadingType.GateIIPeakAmplitude,           new ReadingRequirement(GateID.B, conventionAndSingleElement,   pulseEchoAndTransmission, false, false, PlaybackType.PlayAt) },
                { ReadingType.GateIITimeOfFlight,            new ReadingRequirement(null,          pahtTransmissionAndPulseEcho, pulseEchoAndTransmission, false, true,  PlaybackType.None) },
                { ReadingType.TfmAmplitudeDb,                new ReadingRequirement(null,          tfmOnly,                      pulseEchoAndTransmission, false, false, PlaybackType.PlayAt) },
                { ReadingType.TfmTimeOfFlight,               new ReadingRequirement(null,          tfmOnly,                      pulseEchoAndTransmission, false, true,  PlaybackType.None) },
                { ReadingType.GateITimeOfFlight,             new ReadingRequirement(null,          pahtTransmissionAndPulseEcho, pulseEchoAndTransmission, false, true,  PlaybackType.None) },
                { ReadingType.GateIFlawHeight,               new ReadingRequirement(GateID.A,  conventionAndSingleElement,   pulseEchoAndTransmission, false, false, PlaybackType.None) },
                { ReadingType.GateIFlawDepthStart,           new ReadingRequirement(GateID.A,  conventionAndSingleElement,   pulseEchoAndTransmission, false, false, PlaybackType.None) },
                { ReadingType.GateIFlawScanStart,            new ReadingRequirement(GateID.A,  conventionAndSingleElement,   pulseEchoAndTransmission, false, false, PlaybackType.None) },
                { ReadingType.GateIFlawDepthEnd,             new ReadingRequirement(GateID.A,  conventionAndSingleElement,   pulseEchoAndTransmission, false, false, PlaybackType.None) },
                { ReadingType.GateIFlawScanEnd,              new ReadingRequirement(GateID.A,  conventionAndSingleElement,   pulseEchoAndTransmission, false, false, PlaybackType.None) },
                { ReadingType.GateIFlawIndexStart,           new ReadingRequirement(GateID.A,  conventionAndSingleElement,   pulseEchoAndTransmission, false, false, PlaybackType.None) },
                { ReadingType.GateIFlawLength,               new ReadingRequirement(GateID.A,  conventionAndSingleElement,   pulseEchoAndTransmission, false, false, PlaybackType.None) },
                { ReadingType.PulseRepetitionFrequency,      new ReadingRequirement(null,          conventionAndSingleElement,   pulseEchoAndTransmission, false, false, PlaybackType.None) },
                { ReadingType.TfmGateIAmplitude,             new ReadingRequirement(GateID.A,  tfmOnly,                      pulseEchoAndTransmission, false, false, PlaybackType.None, TfmMode.Pci) },
                { ReadingType.InterfaceTimeOfFlight,         new ReadingRequirement(null,          conventionAndSingleElement,   pulseEchoAndTransmission, false, true,  PlaybackType.None) },
                { ReadingType.SoundVelocity,                 new ReadingRequirement(null,          pahtTransmissionAndPulseEcho, pulseEchoAndTransmission, false, false, PlaybackType.None) },
                { ReadingType.ThicknessMinimum,              new ReadingRequirement(null,          pahtTransmissionAndPulseEcho, pulseEchoAndTransmission, false, false, PlaybackType.None) },
                { ReadingType.TfmAmplitudeToReference,       new ReadingRequirement(null,          tfmOnly,                      pulseEchoAndTransmission, false, false, PlaybackType.PlayAt) },
                { ReadingType.ThicknessMaximum,              new ReadingRequirement(null,          pahtTransmissionAndPulseEcho, pulseEchoAndTransmission, false, false, PlaybackType.None) },
                { ReadingType.CScanGateAmplitude,            new ReadingRequirement(GateID.I,  conventionAndSingleElement,   pulseEchoAndTransmission, false, false, PlaybackType.PlayAt) },
                { ReadingType.CScanGateAmplitudeDb,          new ReadingRequirement(GateID.I,  conventionAndSingleElement,   pulseEchoAndTransmission, false, false, PlaybackType.PlayAt) },
                { ReadingType.Thickness,                     new ReadingRequirement(null,          pahtTransmissionAndPulseEcho, pulseEchoAndTransmission, false, false, PlaybackType.None) },
                { ReadingType.CScanMaximumScanPosition,      new ReadingRequirement(null,          conventionAndSingleElement,   pulseEchoAndTransmission, true,  false, PlaybackType.PlayAll) },
                { ReadingType.CScanMaximumIndexPosition,     new ReadingRequirement(null,          conventionAndSingleElement,   pulseEchoAndTransmission, true,  false, PlaybackType.PlayAll) },
                { ReadingType.BeamAngle,                     new ReadingRequirement(null,          conventionAndSingleElement,   pulseEchoAndTransmission, false, false, PlaybackType.None) },
                { ReadingType.CScanGatePosition,             new ReadingRequirement(GateID.I,  conventionAndSingleElement,   pulseEchoAndTransmission, false, false, PlaybackType.None) },
                { ReadingType.AcquisitionRate,               new ReadingRequirement(null,          conventionAndSingleElement,   pulseEchoAndTransmission, false, false, PlaybackType.None) },
                { ReadingType.TfmPeakDepth,                  new ReadingRequirement(null,          tfmOnly,                      pulseEchoAndTransmission, false, false, PlaybackType.None) },
                { ReadingType.TfmPeakIndexPosition,          new ReadingRequirement(null,          tfmOnly,                      pulseEchoAndTransmission, false, false, PlaybackType.None) },
                { ReadingType.GateIAmplitudeToDac,           new ReadingRequirement(GateID.A,  conventionAndSingleElement,   pulseEchoAndTransmission, false, false, PlaybackType.PlayAt) },
                { ReadingType.GateIIAmplitudeToDac,          new ReadingRequirement(GateID.B, conventionAndSingleElement,   pulseEchoAndTransmission, false, false, PlaybackType.PlayAt) },
                { ReadingType.ThicknessReview,               new ReadingRequirement(null,          conventionAndSingleElement,   pulseEchoAndTransmission, true,  true,  PlaybackType.PlayAt) },
                { ReadingType.GateIRelativeSoundPath,        new ReadingRequirement(GateID.A,  conventionAndSingleElement,   pulseEchoAndTransmission, false, false, PlaybackType.None) },
                { ReadingType.GateIRelativeDepth,            new ReadingRequirement(GateID.A,  conventionAndSingleElement,   pulseEchoAndTransmission, false, false, PlaybackType.None) },
                { ReadingType.GateIIRelativeSoundPath,       new ReadingRequirement(GateID.B, conventionAndSingleElement,   pulseEchoAndTransmission, false, false, PlaybackType.None) },
                { ReadingType.GateIIRelativeDepth,           new ReadingRequirement(GateID.B, conventionAndSingleElement,   pulseEchoAndTransmission, false, false, PlaybackType.None) },
                { ReadingType.TfmPeakAmplitude,              new ReadingRequirement(null,          tfmOnly,                      pulseEchoAndTransmission, false, false, PlaybackType.PlayAt) },
                { ReadingType.TfmAmplitudeReview,            new ReadingRequirement(null,          tfmOnly,                      pulseEchoAndTransmission, false, false, PlaybackType.PlayAt) },
                { ReadingType.GateIAmplitudeToTcg,           new ReadingRequirement(GateID.A,  pahtTransmissionAndPulseEcho, pulseEchoAndTransmission, false, false, PlaybackType.PlayAt) },
                { ReadingType.GateIIAmplitudeToTcg,          new ReadingRequirement(GateID.B, conventionAndSingleElement,   pulseEchoAndTransmission, false, false, PlaybackType.PlayAt) },
                { ReadingType.InterfaceSoundPath,            new ReadingRequirement(null,          pahtTransmissionAndPulseEcho, pulseEchoAndTransmission, false, false, PlaybackType.None) },
                { ReadingType.InterfaceAmplitude,            new ReadingRequirement(null,          pahtTransmissionAndPulseEcho, pulseEchoAndTransmission, false, false, PlaybackType.PlayAt) },
                { ReadingType.InterfaceDepth,                new ReadingRequirement(null,          pahtTransmissionAndPulseEcho, pulseEchoAndTransmission, false, false, PlaybackType.None) },
                { ReadingType.TransmissionAmplitudeDb,       new ReadingRequirement(null,          conventionAndSingleElement,   transmission,             false, false, PlaybackType.PlayAt) },
                { ReadingType.TransmissionAmplitude,         new ReadingRequirement(null,          conventionAndSingleElement,   transmission,             false, false, PlaybackType.PlayAt) },
                { ReadingType.Ir,                new ReadingRequirement(null,          conventionAndSingleElement,   pulseEchoAndTransmission, false, false, PlaybackType.None) },
                { ReadingType.Ur,           new ReadingRequirement(null,          conventionAndSingleElement,   pulseEchoAndTransmission, false, false, PlaybackType.None) },
                { ReadingType.Sr,                 new ReadingRequirement(null,          conventionAndSingleElement,   pulseEchoAndTransmission, false, false, PlaybackType.None) },
                { ReadingType.GateIAmplitudeToDgs,           new ReadingRequirement(GateID.A,  conventionAndSingleElement,   pulseEchoAndTransmission, false, false, PlaybackType.PlayAt) },
                { ReadingType.GateIIAmplitudeToDgs,          new ReadingRequirement(GateID.B, conventionAndSingleElement,   pulseEchoAndTransmission, false, false, PlaybackType.PlayAt) },
                { ReadingType.GateIEquivalentReflectorSize,  new ReadingRequirement(GateID.A,  conventionAndSingleElement,   pulseEchoAndTransmission, false, false, PlaybackType.PlayAt) },
                { ReadingType.GateIIEquivalentReflectorSize, new ReadingRequirement(GateID.B, conventionAndSingleElement,   pulseEchoAndTransmission, false, false, PlaybackType.PlayAt) },
                { ReadingType.SkipDistance,                  new ReadingRequirement(null,          conventionAndSingleElement,   pulseEchoAndTransmission, false, false, PlaybackType.None) },
                { ReadingType.Im,                  new ReadingRequirement(null,          pahtTransmissionAndPulseEcho, pulseEchoAndTransmission, false, false, PlaybackType.None) },
                { ReadingType.Um,             new ReadingRequirement(null,          pahtTransmissionAndPulseEcho, pulseEchoAndTransmission, false, false, PlaybackType.None) },
                { ReadingType.GateIFlawIndexEnd,             new ReadingRequirement(GateID.A,  conventionAndSingleElement,   pulseEchoAndTransmission, false, false, PlaybackType.None) },
                { ReadingType.Sm,                   new ReadingRequirement(null,          pahtTransmissionAndPulseEcho, pulseEchoAndTransmission, false, false, PlaybackType.None) },
                { ReadingType.CScanMeanValue,                new ReadingRequirement(null,          conventionAndSingleElement,   pulseEchoAndTransmission, true,  false, PlaybackType.PlayAll) },
                { ReadingType.CScanStandardDeviation,        new ReadingRequirement(null,          conventionAndSingleElement,   pulseEchoAndTransmission, true,  false, PlaybackType.PlayAll) },
                { ReadingType.CScanAreaRatio,                new ReadingRequirement(null,          conventionAndSingleElement,   pulseEchoAndTransmission, true,  false, PlaybackType.PlayAt) },
                { ReadingType.CScanMinimumValue,             new ReadingRequirement(null,          conventionAndSingleElement,   pulseEchoAndTransmission, true,  false, PlaybackType.PlayAll) },
                { ReadingType.CScanMaximumValue,             new ReadingRequirement(null,          conventionAndSingleElement,   pulseEchoAndTransmission, true,  false, PlaybackType.PlayAll) },
                { ReadingType.Imr,                    new ReadingRequirement(null,          conventionAndSingleElement,   pulseEchoAndTransmission, false, false, PlaybackType.None) },
                { ReadingType.Umr,               new ReadingRequirement(null,          conventionAndSingleElement,   pulseEchoAndTransmission, false, false, PlaybackType.None) },
                { ReadingType.Smr,                     new ReadingRequirement(null,          conventionAndSingleElement,   pulseEchoAndTransmission, false, false, PlaybackType.None) },
                { ReadingType.FlawIndex,                     new ReadingRequirement(null,          conventionAndSingleElement,   pulseEchoAndTransmission, false, false, PlaybackType.None) },
                { ReadingType.FlawUltrasound,                new ReadingRequirement(null,          conventionAndSingleElement,   pulseEchoAndTransmission, false, false, PlaybackType.None) },
                { ReadingType.FlawScan,                      new ReadingRequirement(null,          conventionAndSingleElement,   pulseEchoAndTransmission, false, false, PlaybackType.None) },
                { ReadingType.DataIndex,                     new ReadingRequirement(null,          conventionAndSingleElement,   pulseEchoAndTransmission, false, false, PlaybackType.None) },
                { ReadingType.DataUltrasound,                new ReadingRequirement(null,          conventionAndSingleElement,   pulseEchoAndTransmission, false, false, PlaybackType.None) },
                { ReadingType.DataScan,                      new ReadingRequirement(null,          conventionAndSingleElement,   pulseEchoAndTransmission, false, false, PlaybackType.None) },
                { ReadingType.GateIAmplitudeReview,          new ReadingRequirement(GateID.A,  pahtTransmissionAndPulseEcho, pulseEchoAndTransmission, false, false, PlaybackType.PlayAt) },
                { ReadingType.GateIIAmplitudeReview,         new ReadingRequirement(GateID.B, conventionAndSingleElement,   pulseEchoAndTransmission, false, false, PlaybackType.PlayAt) },
                { ReadingType.GateIAmplitudeToAws,           new ReadingRequirement(GateID.A,  conventionAndSingleElement,   pulseEchoAndTransmission, false, false, PlaybackType.PlayAt) },
                { ReadingType.GateIIAmplitudeToAws,          new ReadingRequirement(GateID.B, conventionAndSingleElement,   pulseEchoAndTransmission, false, false, PlaybackType.PlayAt) },
                { ReadingType.EncoderScanPosition,           new ReadingRequirement(null,          conventionAndSingleElement,   pulseEchoAndTransmission, false, false, PlaybackType.None) },
                { ReadingType.EncoderIndexPosition,          new ReadingRequirement(null,          conventionAndSingleElement,   pulseEchoAndTransmission, false, false, PlaybackType.None) },
                { ReadingType.ScanSpeed,                     new ReadingRequirement(null,          conventionAndSingleElement,   pulseEchoAndTransmission, false, false, PlaybackType.None) },
                { ReadingType.IndexSpeed,                    new ReadingRequirement(null,          conventionAndSingleElement,   pulseEchoAndTransmission, false, false, PlaybackType.None) }
            };
        }

        /// <summary>
        /// Steps run in a fixed order: the property factory must exist before SetGroup calls
        /// UpdateGroup on it, and Group must be set before InitializeCurrentReadingListIndex reads
        /// Group.Readings for the index boundary. Specimen and playback command manager may be
        /// null.
        /// </summary>
        public ReadingsConfiguratorBase(
            IReadingAccessorFactory readingAccessorFactory,
            IReadingSource readingSource,
            IBusinessPipelineConfigurator businessPipelineConfigurator,
            IReadingDescriptorFactory readingDescriptorFactory,
            ISpecimen specimen,
            IInternalGroup group,
            int selectedIndex,
            bool initializeWithGroup,
            IPlaybackCommandManager playbackCommandManager)
        {
            // Checked before anything else because SetGroup dereferences the group's formation
            // settings. Since Group is still null here, the ReferenceEquals shortcut in SetGroup
            // cannot fire on this first call.
            group.ThrowIfNull("group");

            _readingAccessorFactory = readingAccessorFactory ?? throw new ArgumentNullException("readingAccessorFactory");
            ReadingSource = readingSource ?? throw new ArgumentNullException("readingSource");
            _businessPipelineConfigurator = businessPipelineConfigurator ?? throw new ArgumentNullException("businessPipelineConfigurator");
            ReadingDescriptorFactory = readingDescriptorFactory ?? throw new ArgumentNullException("readingDescriptorFactory");
            _specimen = specimen;
            PlaybackCommandManager = playbackCommandManager;

            _readingPropertyFactory = new ReadingPropertyFactory(group);

            SetGroup(group);

            // Exactly two inner lists, so ActiveReadingList indexes 0 and 1 exist from
            // construction on; derived code fills them, and SelectReadingList indexes into them.
            ActiveReadingList = new LocalObservableList<ObservableList<ActiveReading>>
            {
                new LocalObservableList<ActiveReading>(),
                new LocalObservableList<ActiveReading>()
            };

            CurrentActiveReadings = new LocalObservableList<IReading>();

            // Read once here; group changes made later through SetGroup do not refresh this cache,
            // and both CreateActiveReading overloads search only this snapshot.
            ReadingDefinitionByCategoryCache = ReadingSource.GetReadingDefinitionsByCategory();

            InitializeCurrentReadingListIndex(out _currentReadingListIndex, selectedIndex, initializeWithGroup);
        }

        /// <summary>
        /// Raised by SelectReadingList after the shown list and the group's index are updated; the
        /// property name in the arguments is the caller's member name, here "SelectReadingList".
        /// </summary>
        public event PropertyChangedEventHandler CurrentReadingSelectionChanged;

        #endregion

        #region Public Properties

        /// <summary>
        /// The same object as CurrentActiveReadings, exposed read-only; its contents change when
        /// SelectReadingList swaps in another list.
        /// </summary>
        public IObservableReadOnlyList<IReading> SelectedActiveReadings => CurrentActiveReadings;

        /// <summary>
        /// The same outer list that GetActiveReadings returns, typed read-only for outside callers.
        /// </summary>
        public IObservableReadOnlyList<IObservableReadOnlyList<IInternalReading>> ActiveReadings => ActiveReadingList;

        public INumericProperty<int> CurrentReadingListIndex => _currentReadingListIndex;

        /// <summary>
        /// Read only when a reading is created, where it switches off DispatchToMainThread;
        /// readings created before it is set keep main-thread dispatch.
        /// </summary>
        public bool IsExecutingTests { get; set; }

        #endregion

        #region Properties

        protected IInternalGroup Group { get; private set; }

        protected IReadingSource ReadingSource { get; }

        protected IReadingDescriptorFactory ReadingDescriptorFactory { get; }

        protected IDictionary<ReadingCategoryDefinition, IEnumerable<ReadingDefinition>> ReadingDefinitionByCategoryCache { get; }

        protected ObservableList<IReading> CurrentActiveReadings { get; }

        protected ObservableList<ObservableList<ActiveReading>> ActiveReadingList { get; }

        /// <summary>
        /// Derived code sets it; only this class reads it, and gate, thickness-source and A-scan
        /// synchronization triggers call it without a null check, so it has to be assigned before
        /// any of those can fire.
        /// </summary>
        protected Action ConfigureCurrentReadingsAction { private get; set; }

        /// <summary>
        /// Evaluated on every access, so it follows the group's current technology rather than the
        /// value at construction.
        /// </summary>
        protected bool IsFmc => Group.GroupTechnology.Value == Technology.FullMatrixCaptureUltrasound;

        protected IPlaybackCommandManager PlaybackCommandManager { get; }

        #endregion

        #region Public Methods and Operators

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Does nothing when the same instance is passed again. Otherwise it re-points the property
        /// factory and moves the gate subscriptions to the new group's C-scan gate accessor; a
        /// group without a formation leaves _gates null and no triggers registered.
        /// </summary>
        public void SetGroup(IInternalGroup group)
        {
            if (ReferenceEquals(group, Group))
                return;

            Group = group;
            _readingPropertyFactory.UpdateGroup(Group);
            SetCscanGateAccessor(Group.FormationSettings.UltrasoundFormation.Value?.CScanGateAccessor);
        }

        /// <summary>
        /// Returns null for a reading type missing from the table, since TryGetValue leaves the out
        /// value at its default.
        /// </summary>
        public static ReadingRequirement GetReadingRequirement(ReadingType readingType)
        {
            ReadingsRequirements.TryGetValue(readingType, out var readingRequirement);

            return readingRequirement;
        }

        internal ObservableList<ObservableList<ActiveReading>> GetActiveReadings()
        {
            return ActiveReadingList;
        }

        /// <summary>
        /// Asks the pipeline configurator for the A-scan configurator of the current group; the
        /// three getters here differ only in which configurator they request.
        /// </summary>
        public ISingleContextAScanConfigurator GetSingleContextAScanDataConfigurator()
        {
            return _businessPipelineConfigurator.GetReadingAScanConfigurator(Group.ID);
        }

        public ISingleContextCScanDataConfigurator GetSingleContextCScanDataConfigurator()
        {
            return _businessPipelineConfigurator.GetSingleContextCScanDataConfigurator(Group.ID);
        }

        public IBoxGateDataConfigurator GetBoxGateDataConfigurator()
        {
            return _businessPipelineConfigurator.GetBoxGateDataConfigurator(Group.ID);
        }

        /// <summary>
        /// CallerMemberName fills in the name of the calling member when no name is given.
        /// </summary>
        protected void RaiseCurrentReadingSelectionChanged([CallerMemberName] string propertyName = null)
        {
            CurrentReadingSelectionChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Disposes each reading in both inner lists, then clears and disposes the list itself;
        /// null entries are skipped.
        /// </summary>
        protected void DisposeAllActiveReadings()
        {
            foreach (var readingslist in ActiveReadingList)
            {
                foreach (var reading in readingslist)
                    reading?.Dispose();

                readingslist.Clear();
                readingslist.Dispose();
            }
        }

        /// <summary>
        /// Releases everything only when disposing is true. Readings go first, then the outer,
        /// shown and index objects, then the gate triggers, and finally the handler on the gate
        /// collection.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
            {
                return;
            }

            DisposeAllActiveReadings();

            ActiveReadingList?.Dispose();
            CurrentActiveReadings?.Dispose();
            _currentReadingListIndex?.Dispose();

            _gatesObserver?.Dispose();

            UnregisterFromGatesCollectionEvent();

            _cursorsObserver?.Dispose();
        }

        /// <summary>
        /// Availability comes from the table requirement checked against the current group and
        /// specimen; a type without a requirement is never available and gets PlaybackType.None.
        /// For example, GateIIAmplitude on an FMC group is unavailable because its row lists only
        /// conventional and phased array.
        /// </summary>
        protected ActiveReading CreateActiveReading(ReadingDefinition readingDefinition, string caption, IReadOnlyList<ReadingDescriptor> readingDescriptors)
        {
            var requirement = GetReadingRequirement(readingDefinition.Type);
            var isAvailable = requirement?.IsReadingAvailable(Group, _specimen) ?? false;

            var readingAccessor = _readingAccessorFactory.CreateReadingAccessor(readingDefinition.Type);

            // One notification lock, built on the shared property-changed lock, is handed to both
            // the reading property and the ActiveReading so both use the same lock.
            var readingPropertyNotification = new NotificationLock(NotificationLockProvider.Instance.PropertyChangedLock);
            // The accessor's current value seeds the reading property, so a new reading starts
            // with the value the accessor already holds.
            var readingValue = readingAccessor.GetReadingValue();
            var readingProperty = _readingPropertyFactory.Create(readingDefinition.Type, readingValue.Value, readingDefinition, readingPropertyNotification);

            var playbackType = requirement?.PlaybackType ?? PlaybackType.None;

            return new ActiveReading(readingAccessor, readingDefinition.Type, caption, readingDescriptors, isAvailable, readingProperty, readingPropertyNotification, playbackType)
            {
                DispatchToMainThread = !IsExecutingTests,
            };
        }

        /// <summary>
        /// Collects descriptors only from available readings, in list order and then reading order,
        /// and keeps duplicates. For example, list 0 with one available reading of two descriptors
        /// and list 1 with one unavailable and one available reading of one descriptor gives three
        /// descriptors.
        /// </summary>
        protected List<ReadingDescriptor> GetReadingDescriptors()
        {
            var readingDescriptors = new List<ReadingDescriptor>();

            foreach (var activeReadingList in ActiveReadingList)
            {
                var activeReadingDescriptors = activeReadingList.Where(activeReading => activeReading.IsReadingAvailable)
                                                                      .SelectMany(activeReading => activeReading.ReadingDescriptors);
                readingDescriptors.AddRange(activeReadingDescriptors);
            }

            return readingDescriptors;
        }

        /// <summary>
        /// Looks up the definition for the type in the first cached category that contains it, and
        /// throws InvalidOperationException if no category does.
        /// </summary>
        protected void CreateActiveReading(List<ActiveReading> newActiveReadings, ReadingType readingType)
        {
            var fittingDefinitions = ReadingDefinitionByCategoryCache.Values.FirstOrDefault(definitions => definitions.Any(definition => definition.Type == readingType));
            if (fittingDefinitions == null)
                throw new InvalidOperationException($"Unable to find definition for {readingType}.");

            // If newActiveReadings already has a reading of this type, that same instance is added
            // again instead of building a new accessor and property.
            var activeReading = newActiveReadings.FirstOrDefault(x => x.Type == readingType);
            if (activeReading == null)
            {
                var readingDescriptors = ReadingDescriptorFactory.Create(readingType);
                // Uses the first descriptor from the factory for the caption, so the factory has
                // to return at least one descriptor for this type.
                var caption = ReadingCaptionUtils.GetReadingCaption(readingType, ReadingSource, readingDescriptors[0]);
                activeReading = CreateActiveReading(fittingDefinitions.First(definition => definition.Type == readingType), caption, readingDescriptors);
            }
            newActiveReadings.Add(activeReading);
        }

        #endregion

        #region Methods

        /// <summary>
        /// The old collection handler must be removed before _gates is overwritten, or it would
        /// stay attached to the previous group's gate list.
        /// </summary>
        private void SetCscanGateAccessor(ICScanGateAccessor cscanGateAccessor)
        {
            UnregisterFromGatesCollectionEvent();
            _gates = cscanGateAccessor?.GetCurrentGateSelector()?.AvailableValues;
            RegisterToGatesCollectionEvent();

            RegisterToGatesEvent();
        }

        private void UnregisterFromGatesCollectionEvent()
        {
            if (_gates != null)
                _gates.CollectionChanged -= OnGatesCollectionChanged;
        }

        private void RegisterToGatesCollectionEvent()
        {
            if (_gates != null)
                _gates.CollectionChanged += OnGatesCollectionChanged;
        }

        /// <summary>
        /// Clear runs first so each rebuild starts from an empty composite. Gates are matched by
        /// numeric ID against I, A and B in that order; a missing gate, or one that is not an
        /// IInternalGate, gets no observers.
        /// </summary>
        private void RegisterToGatesEvent()
        {
            _gatesObserver.Clear();

            if (_gates == null)
                return;

            GateID[] gateIds =
            {
                GateID.I, GateID.A, GateID.B
            };

            foreach (GateID gateId in gateIds)
            {
                // Gate IDs are compared as uint, so the GateID enum value must equal the gate's
                // numeric ID.
                if (_gates.FirstOrDefault(g => g.ID == (uint)gateId) is IInternalGate gate)
                {
                    _gatesObserver.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(
                        gate.IsEnabled,
                        _ =>
                        {
                            ConfigureCurrentReadingsAction();
                        }));

                    _gatesObserver.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(
                        gate.SynchronizationType,
                        _ =>
                        {
                            ConfigureCurrentReadingsAction();
                        }));

                    // The handler is kept in a local so the same delegate instance can be removed
                    // later; removing a fresh lambda with the same body would not detach it.
                    Action configureReadings = () => ConfigureCurrentReadingsAction();
                    gate.ConfigureReadings += configureReadings;

                    Action cleanUpGate = () =>
                    {
                        gate.ConfigureReadings -= configureReadings;
                    };
                    // The wrapper's second action removes the ConfigureReadings handler, tying
                    // that unsubscription to the composite's lifetime along with the value
                    // triggers.
                    _gatesObserver.Add(new ScopeWrapper(() => { }, cleanUpGate));
                }
            }

            // Runs only after the early return for a null gate list, so thickness-source and
            // A-scan synchronization changes are observed only while the group has a gate list.
            RegisterToThicknessAndAscanSynchronizationEvent();
        }

        private void RegisterToThicknessAndAscanSynchronizationEvent()
        {
            _gatesObserver.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(
                Group.ThicknessSource,
                _ => OnThicknessSourceChanged()));

            _gatesObserver.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(
                Group.AScanSynchronization,
                _ => ConfigureCurrentReadingsAction()));
        }

        /// <summary>
        /// After the readings are reconfigured, a replay at the current data cursor is requested
        /// when a playback command manager was supplied.
        /// </summary>
        private void OnThicknessSourceChanged()
        {
            ConfigureCurrentReadingsAction();
            PlaybackCommandManager?.PlayAtCurrentDataCursor();
        }

        /// <summary>
        /// Any add, remove or replace in the gate list rebuilds every gate observer; the collection
        /// subscription itself stays in place.
        /// </summary>
        private void OnGatesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RegisterToGatesEvent();
        }

        /// <summary>
        /// Builds the index property from the shared builder pool with integer steps and no unit;
        /// value changes are routed to SelectReadingList.
        /// </summary>
        protected void InitializeCurrentReadingListIndex(out NumericProperty<int> numericProperty, int selectedIndex, bool initializeWithGroup)
        {
            // The upper bound is one less than the number of reading lists in the group, or zero when
            // initializeWithGroup is false; Math.Max keeps it from going negative. With three
            // lists the index may be 0 to 2; with initializeWithGroup false only 0 is
            // allowed, so a nonzero selectedIndex has to fit inside that range.
            numericProperty = PropertyBuilderPool.Instance.GetLocalNumericPropertyBuilderInstance<int>(DiagnosticSingleton.HandlePropertyLogging)
                                     .SetResolution(1)
                                     .SetBoundary(0, Math.Max(0, initializeWithGroup ? Group.Readings.ReadingSelection.AvailableValues.Count - 1 : 0))
                                     .SetReadOnly(false)
                                     .SetValue(selectedIndex)
                                     .SetCallback(SelectReadingList)
                                     .AddUnitParameters(UnitType.None, new []{ 1 }, 1, 0)
                                     .SetUnit(UnitType.None)
                                     .BuildResult(nameof(CurrentReadingListIndex) + "_Property");
        }

        /// <summary>
        /// Receives the new and previous index; only the new one is used. The shown list is
        /// replaced first, then the group's index is stored, and the event comes last so listeners
        /// see the new state.
        /// </summary>
        private void SelectReadingList(int index, int previousValue)
        {
            CurrentActiveReadings.Swap(ActiveReadingList[index]);

            Group.Readings.SetReadingListsIndex(index);
            RaiseCurrentReadingSelectionChanged();
        }

        #endregion
    }
}
