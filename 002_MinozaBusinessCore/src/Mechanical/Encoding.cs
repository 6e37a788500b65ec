/*
 * Keeps a set of encoders, the inspection type (one-line scan or raster) and the encoder chosen
 * for each axis, and turns that state into DataLayerEncoder records written to the data
 * programming configuration. Changes to encoders, inspection type, axis choices, clicker reset
 * positions and data area axes lead to ConfigureDataLayerEncoders, which rebuilds the records,
 * picks timer or encoder pacing and re-snaps the on-play start positions.
 * GetEncoderConfigurationNeededScope batches this work: while a scope is open, a rebuild request
 * only sets a flag, and disposing the outermost scope runs one rebuild. Position-to-distance
 * converters map encoder ticks to data area distances. Encoder positions are set by writing a
 * temporary preset, presetting the encoder, then writing the old preset back. ExtractSetup and
 * ApplySetup carry this state to and from EncodingSetup.
 */
namespace Minoza.BusinessCore.Mechanical
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BaseUtil.Net;
    using BaseUtil.Net.Collections;
    using BaseUtil.Net.Data;
    using BaseUtil.Net.Extensions;
    using BaseUtil.Net.Lock;
    using BaseUtil.Net.Math;
    using BaseUtil.Net.Unit;
    using BaseUtil.Net.Utilities;
    using BaseUtil.Net.Value;
    using BaseUtil.Net.Value.Builder;
    using Minoza.BusinessCore.Data.Buffer;
    using Minoza.BusinessCore.DataArea;
    using Minoza.BusinessCore.Programming;
    using Minoza.BusinessCore.Setup;
    using Minoza.Model.Display;
    using Minoza.Model.Inspection;
    using Minoza.Model.Inspection.Encoder;

    /// <summary>
    /// Implements IEncoding. Dispose releases the encoder dictionary, the available inspection type
    /// list and the axis mapping; the per-axis choice pools and their available-value lists are not
    /// disposed there.
    /// </summary>
    internal sealed class Encoding : IEncoding, IDisposable
    {
        #region Private Fields

        /// <summary>
        /// Passed to the inspection type choice, each per-axis choice value and each Encoder, so
        /// all of their change notifications use this one lock.
        /// </summary>
        private readonly NotificationLock _notificationLock;
        private readonly IInternalDataFileArea _dataArea;
        private readonly ISetupChangedEventRaiser _setupChangedEventRaiser;
        private readonly ConfigurationParameter _configurationParameter;
        /// <summary>
        /// Every data layer write runs inside a scope from this factory. ConfigureDataLayerEncoders
        /// and SetInspectionType build the first two arguments from IsClearable and IsStoppable;
        /// the other callers pass false for both.
        /// </summary>
        private readonly IDataPipelineScopeFactory _pipelineScopeFactory;
        /// <summary>
        /// Filled once in InitializeEncoders with one Encoder for each identifier from 0 to
        /// _maxEncoderIdentifier - 1. It stays empty when that maximum is 0.
        /// </summary>
        private readonly ObservableDictionary<EncoderIdentifier, IEncoder> _encoders;
        /// <summary>
        /// Reads and writes through _inspectionTypeValue. A set through this choice runs
        /// SetInspectionType. ApplySetup writes the backing field directly, so that path skips
        /// SetInspectionType.
        /// </summary>
        private readonly ChoiceValue<InspectionType> _inspectionType;
        private InspectionType _inspectionTypeValue;
        /// <summary>
        /// Holds only the axes that are active for the current inspection type: Scan alone for
        /// OneLineScan, and Scan plus Index for Raster. Its values are the ChoiceValues from
        /// _inspectionEncoderPool, swapped in by UpdateInspectionEncoders.
        /// </summary>
        private readonly ObservableDictionary<EncoderAxis, IChoiceValue<EncoderIdentifier>> _axisToEncoderMapping;
        private readonly uint _maxEncoderIdentifier;
        /// <summary>
        /// Holds one ChoiceValue for every EncoderAxis value. Each is created once and kept while
        /// its axis is out of the mapping, so an Index choice made under Raster is still there
        /// after a switch to OneLineScan and back.
        /// </summary>
        private readonly Dictionary<EncoderAxis, ChoiceValue<EncoderIdentifier>> _inspectionEncoderPool;
        /// <summary>
        /// The available-item lists behind the pool choices. The Scan list gets the time encoder at
        /// the front under OneLineScan and loses it under Raster. UpdateIndexAxisAvailableEncoders
        /// rebuilds the Index list.
        /// </summary>
        private readonly Dictionary<EncoderAxis, ObservableList<EncoderIdentifier>> _inspectionEncoderAvailableValues;
        private readonly ScanDeckConfiguration _scanDeckConfiguration;
        /// <summary>
        /// True while the outermost configuration scope is open. While it is true,
        /// ConfigureDataLayerEncoders only sets _encoderConfigurationNeeded and returns.
        /// </summary>
        private bool _configuringEncoder;
        /// <summary>
        /// Records that a rebuild was asked for while a scope was open. Disposing the outermost
        /// scope rebuilds only when this is set, and ConfigureDataLayerEncoders clears it after
        /// writing the records.
        /// </summary>
        private bool _encoderConfigurationNeeded;
        private bool _forceActivateEncoders;
        private readonly LocalObservableList<InspectionType> _availableInspectionTypes;
        /// <summary>
        /// Clicker reset positions in inches. Their resolution is read from
        /// GetEncodedPresetResolution for the matching axis at each query.
        /// </summary>
        private readonly BoundedValue<double> _clickerResetScanPosition;
        private readonly BoundedValue<double> _clickerResetIndexPosition;
        private readonly IInspectionTypeChangeNotifier _inspectionTypeChangedNotifier;
        private double _clickerResetScanPositionValue;
        private double _clickerResetIndexPositionValue;
        /// <summary>
        /// Set at the start of ConfigureDataLayerEncoders and cleared at the end of a full rebuild.
        /// OnDataAreaScanResolutionChanged checks it, so a scan resolution change raised during a
        /// rebuild does not start another rebuild.
        /// </summary>
        private bool _isConfiguringDataLayerEncoder;
        /// <summary>
        /// Absolute start positions used on play. Each is stored as the data area start plus a
        /// non-negative offset rounded to GetEncodedPresetResolution for its axis.
        /// </summary>
        private double _scanOnPlay;
        private double _indexOnPlay;
        /// <summary>
        /// Starts true. While it is false, AdjustDataFileArea skips its data area update.
        /// GetNoDataAreaConfigurationNeededScope turns it off for the life of its scope.
        /// </summary>
        private bool _dataAreaConfigurationNeeded = true;

        #endregion Private Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Encoding" /> class.
        /// </summary>
        /// <param name="notificationLock">The notification lock.</param>
        /// <param name="pipelineScopeFactory">The <see cref="IDataPipelineScopeFactory" />.</param>
        /// <param name="maxEncoderIdentifier">The maximum encoder identifier.</param>
        /// <param name="dataArea">The data area configuration.</param>
        /// <param name="setupChangedEventRaiser">The setup changed event raiser.</param>
        /// <param name="configurationParameter">The configuration parameter.</param>
        /// <param name="configurationTreeRetriever">The configuration tree retriever.</param>
        /// <param name="inspectionTypeChangeNotifier">Notifier to whom to send notifications when inspection type changed.</param>
        /// <exception cref="System.ArgumentNullException">
        /// notificationLock
        /// or
        /// pipelineScopeFactory
        /// or
        /// dataArea
        /// or
        /// setupChangedEventRaiser
        /// or
        /// configurationParameter
        /// </exception>
        public Encoding(
            NotificationLock notificationLock,
            uint maxEncoderIdentifier,
            IDataPipelineScopeFactory pipelineScopeFactory,
            IInternalDataFileArea dataArea,
            ISetupChangedEventRaiser setupChangedEventRaiser,
            ConfigurationParameter configurationParameter,
            EncoderSimulation.ConfigurationTreeRetrieverHandler configurationTreeRetriever,
            IInspectionTypeChangeNotifier inspectionTypeChangeNotifier)
        {
            // This handler is only passed on to EncoderSimulation. It is checked before any field
            // is assigned.
            if (configurationTreeRetriever == null)
            {
                throw new ArgumentNullException("configurationTreeRetriever");
            }

            this._isConfiguringDataLayerEncoder = false;
            this._notificationLock = notificationLock ?? throw new ArgumentNullException("notificationLock");
            this._maxEncoderIdentifier = maxEncoderIdentifier;
            this._dataArea = dataArea ?? throw new ArgumentNullException("dataArea");
            this._setupChangedEventRaiser = setupChangedEventRaiser ?? throw new ArgumentNullException("setupChangedEventRaiser");
            this._pipelineScopeFactory = pipelineScopeFactory ?? throw new ArgumentNullException("pipelineScopeFactory");
            this._configurationParameter = configurationParameter ?? throw new ArgumentNullException("configurationParameter");
            this._inspectionTypeChangedNotifier = inspectionTypeChangeNotifier ?? throw new ArgumentNullException("inspectionTypeChangeNotifier");

            this._encoders = new ObservableDictionary<EncoderIdentifier, IEncoder>();

            // The object starts in OneLineScan with that type as the only choice. Raster becomes
            // selectable only after AddRasterScanToInspectionType.
            this._inspectionTypeValue = Model.Inspection.InspectionType.OneLineScan;
            this._availableInspectionTypes = new LocalObservableList<InspectionType> { Model.Inspection.InspectionType.OneLineScan };
            this._inspectionType = new ChoiceValueBuilder<InspectionType>
                                       {
                                           NotificationLock = this._notificationLock
                                       }.SetAvailableItemsExternal(this._availableInspectionTypes)
                                        .SetValue(() => this._inspectionTypeValue, this.SetInspectionType)
                                        .BuildResult("InspectionType");

            this._axisToEncoderMapping = new ObservableDictionary<EncoderAxis, IChoiceValue<EncoderIdentifier>>();

            this._inspectionEncoderPool = new Dictionary<EncoderAxis, ChoiceValue<EncoderIdentifier>>();
            this._inspectionEncoderAvailableValues = new Dictionary<EncoderAxis, ObservableList<EncoderIdentifier>>();

            // The simulation gets this instance and the data area. The position setters later call
            // it to mirror every preset they write.
            this.EncoderSimulation = new EncoderSimulation(
                configurationTreeRetriever,
                this,
                this._dataArea);
            // With a maximum of zero, no encoders or axis pools are created, and the axis mapping
            // stays empty.
            if (this._maxEncoderIdentifier > 0)
            {
                this.InitializeEncoders();
            }

            // The resolution delegate is called on each read, so the step follows the current axis
            // encoder and data area. Setting the resolution through the value throws
            // NotSupportedException.
            this._clickerResetScanPosition = this.CreateDelegatedValueWithAxisResolution(
                                                   () => this._clickerResetScanPositionValue,
                                                   this.SetClickerResetScanPosition,
                                                   EncoderAxis.Scan,
                                                   "ClickerResetScanPosition");

            this._clickerResetIndexPosition = this.CreateDelegatedValueWithAxisResolution(
                                                   () => this._clickerResetIndexPositionValue,
                                                   this.SetClickerResetIndexPosition,
                                                   EncoderAxis.Index,
                                                   "ClickerResetIndexPosition");

            // Assigning through the property runs the clamp-and-round path. With value equal to
            // the start, the offset is max(0, 0) = 0, so the stored value is exactly the data area
            // start. Each assignment also raises the setup changed event.
            this.ScanOnPlay = this._dataArea.ScanStart.Value;
            this.IndexOnPlay = this._dataArea.IndexStart.Value;

            // The four handlers fill the listener's slots in order. Scan has its own start
            // handler, and its own resolution handler in the third slot. The other slots use
            // OnDataAreaScanAxisChanged.
            this.ScanAxisChangeListener = new AxisChangeListener(
                this.OnDataAreaScanStartChanged,
                this.OnDataAreaScanAxisChanged,
                this.OnDataAreaScanResolutionChanged,
                this.OnDataAreaScanAxisChanged);

            // Index has its own start handler. The other three slots all use
            // OnDataAreaIndexAxisChanged, so an index resolution change also adjusts the index
            // encoder tolerance, but it does not rebuild the data layer records.
            this.IndexAxisChangeListener = new AxisChangeListener(
                this.OnDataAreaIndexStartChanged,
                this.OnDataAreaIndexAxisChanged,
                this.OnDataAreaIndexAxisChanged,
                this.OnDataAreaIndexAxisChanged);

            this._scanDeckConfiguration = new ScanDeckConfiguration(this._setupChangedEventRaiser);
        }

        #endregion Constructors

        #region Public Events

        /// <summary>
        /// Occurs when the inspection mode changed, meaning that the pace source type was changed.
        /// </summary>
        public event InspectionModeChangedEventHandler InspectionModeChanged;

        #endregion Public Events

        #region Public Properties

        /// <summary>
        /// Gets the encoders.
        /// </summary>
        /// <value>The encoders.</value>
        public IObservableReadOnlyDictionary<EncoderIdentifier, IEncoder> Encoders => this._encoders;

        /// <summary>
        /// Gets the inspection type.
        /// </summary>
        /// <value>The inspection type chosen.</value>
        public IChoiceValue<InspectionType> InspectionType => this._inspectionType;

        /// <summary>
        /// Gets the axis to encoder mapping.
        /// </summary>
        /// <value>The axis to encoder mapping.</value>
        public IObservableReadOnlyDictionary<EncoderAxis, IChoiceValue<EncoderIdentifier>> AxisToEncoderMapping => this._axisToEncoderMapping;

        /// <summary>
        /// Gets the encoder simulation object, it allows for simulation of a user rolling an encoder.
        /// </summary>
        /// <value>The encoder simulation.</value>
        public IEncoderSimulation EncoderSimulation { get; }

        /// <summary>
        /// Gets the scan deck configuration object.
        /// </summary>
        /// <value>The scan deck configuration.</value>
        public IScanDeckConfiguration ScanDeckConfiguration => this._scanDeckConfiguration;

        /// <summary>
        /// Gets the clicker reset scan position.
        /// </summary>
        /// <value>The clicker reset scan position.</value>
        public IBoundedValue<double> ClickerResetScanPosition => this._clickerResetScanPosition;

        /// <summary>
        /// Gets the clicker reset index position.
        /// </summary>
        /// <value>The clicker reset index position.</value>
        public IBoundedValue<double> ClickerResetIndexPosition => this._clickerResetIndexPosition;

        /// <summary>
        /// Gets or sets a value indicating whether encoders are forced to be active.
        /// This is accomplished by telling the DataLayer that all encoders are in use.
        /// </summary>
        /// <value><c>true</c> if force activate encoders; otherwise, <c>false</c>.</value>
        public bool ForceActivateEncoders
        {
            get
            {
                return this._forceActivateEncoders;
            }

            set
            {
                // An unchanged value returns early, so no rebuild and no setup changed event
                // follow.
                if (this._forceActivateEncoders == value)
                {
                    return;
                }

                this._forceActivateEncoders = value;
                // Rebuilds the records with clearing allowed. Enabled is then true for every
                // encoder when this flag is set, whatever the axis mapping holds.
                this.ConfigureDataLayerEncoders(false, true);
            }
        }

        /// <summary>
        /// Gets the listener for the data area scan axis change events.
        /// </summary>
        /// <value>The scan axis change listener.</value>
        public AxisChangeListener ScanAxisChangeListener { get; }

        /// <summary>
        /// Gets the listener for the data area index axis change events.
        /// </summary>
        /// <value>The index axis change listener.</value>
        public AxisChangeListener IndexAxisChangeListener { get; }

        /// <summary>
        /// Gets the scan encoder.
        /// </summary>
        /// <value>The scan encoder.</value>
        public IEncoder ScanEncoder
        {
            get
            {
                // Goes through the current Scan choice, so the result follows each
                // SetInspectionEncoder change on that axis.
                var id = this.AxisToEncoderMapping[EncoderAxis.Scan].Value;
                return this.Encoders[id];
            }
        }

        /// <summary>
        /// Gets or sets the scan on play.
        /// </summary>
        /// <value>The scan start position on play.</value>
        public double ScanOnPlay
        {
            get
            {
                return this._scanOnPlay;
            }

            set
            {
                var scanOnPlay = value;
                var resolution = this.GetEncodedPresetResolution(EncoderAxis.Scan);
                // Positions before the data area start are clamped to offset 0. Example: with
                // start 2.0, the value 1.5 gives max(-0.5, 0) = 0, which is stored as 2.0. With
                // resolution 0.5, the value 2.5 keeps its offset of 0.5 and is stored as 2.5.
                scanOnPlay = Rounding.RoundToResolution(Math.Max(scanOnPlay - this._dataArea.ScanStart.Value, 0), resolution);
                this._scanOnPlay = scanOnPlay + this._dataArea.ScanStart.Value;
                // Raised on every assignment, including the re-snaps done by the data area
                // handlers and by ConfigureDataLayerEncoders.
                this._setupChangedEventRaiser.RaiseSetupChangedEvent();
            }
        }

        /// <summary>
        /// Gets or sets the index on play.
        /// </summary>
        /// <value>The index start position on play.</value>
        public double IndexOnPlay
        {
            get
            {
                return this._indexOnPlay;
            }

            set
            {
                var indexOnPlay = value;
                var resolution = this.GetEncodedPresetResolution(EncoderAxis.Index);
                indexOnPlay = Rounding.RoundToResolution(Math.Max(indexOnPlay - this._dataArea.IndexStart.Value, 0), resolution);
                this._indexOnPlay = indexOnPlay + this._dataArea.IndexStart.Value;
                this._setupChangedEventRaiser.RaiseSetupChangedEvent();
            }
        }

        #endregion Public Properties

        #region Public Methods

        /// <inheritdoc/>
        public void Dispose()
        {
            this._encoders.Dispose();
            this._availableInspectionTypes.Dispose();
            this._axisToEncoderMapping.Dispose();
        }

        /// <inheritdoc/>
        public double GetEncodedPresetResolution(EncoderAxis axis)
        {
            // The Index axis uses the index cell resolution. Every other axis uses the data area
            // scan axis resolution.
            var dataAreaResolution = axis == EncoderAxis.Index ? this._dataArea.IndexCellResolution.Value : this._dataArea.ScanAxis.Resolution;
            var id = this.GetEncoderIdentifierFromAxis(axis);
            // No encoder is mapped to the axis (for example Index under OneLineScan), or the axis
            // runs on the time encoder. Either way only the data area resolution applies.
            if (id == null || id.Equals(EncoderIdentifier.TimeEncoderIdentifier))
            {
                return dataAreaResolution;
            }

            var relevantEncoder = this._encoders[id];

            // Resolution.Value is steps per distance unit, so its inverse is the distance covered
            // by one step, and the coarser of the two distances wins. Example: data area 0.01 with
            // an encoder of 200 gives max(0.01, 0.005) = 0.01. An encoder of 50 gives 0.02.
            var encoderResolution = 1.0 / relevantEncoder.Resolution.Value;
            var resolutionIncludingEncoderResolution = Math.Max(dataAreaResolution, encoderResolution);
            return resolutionIncludingEncoderResolution;
        }

        /// <inheritdoc/>
        public void ResetAllEncoders()
        {
            // Hands the reset straight to the data layer configuration. Nothing here changes the
            // simulation or the stored presets.
            this._configurationParameter.DataProgramming.Configuration.ResetAllEncoders();
        }

        /// <inheritdoc/>
        public void PresetEncoder(EncoderIdentifier identifier)
        {
            // Presets the encoder in the data layer with the preset value it already holds.
            // SetEncoderPositionNoValidation uses the same call after swapping in a temporary
            // preset.
            this._configurationParameter.DataProgramming.Configuration.PresetEncoder(identifier, false);
        }

        /// <inheritdoc/>
        public void SetEncoderPosition(EncoderIdentifier identifier, double position)
        {
            // Rejects a null identifier, the time encoder and any identifier without an encoder,
            // before anything is converted or written.
            this.ValidateEncoderExistsAndIsNotTime(identifier);
            // The position is a distance in millimetres. It becomes a tick through the encoder's
            // converter, which includes the data area start when the encoder is mapped to an axis.
            var encoderTick = this.GetEncoderTickFromDistance(identifier, position);

            this.SetEncoderPositionNoValidation(identifier, encoderTick);
            // The simulation gets the requested distance, not the distance recomputed from the
            // rounded tick.
            this.EncoderSimulation.SetEncoderPosition(identifier, position);
        }

        /// <inheritdoc/>
        public void SetRawEncoderPosition(EncoderIdentifier identifier, int rawPosition)
        {
            this.ValidateEncoderExistsAndIsNotTime(identifier);

            // Turns the raw tick back into millimetres for the simulation. The tick is written
            // unchanged.
            var tolerance = this.GetEncoderDistanceFromTick(identifier, rawPosition);
            this.SetEncoderPositionNoValidation(identifier, rawPosition);
            this.EncoderSimulation.SetEncoderPosition(identifier, tolerance);
        }

        /// <inheritdoc/>
        public void SetEncoderPositions(IReadOnlyDictionary<EncoderIdentifier, double> positions)
        {
            // Every distance is turned into millimetre ticks before any validation or write. The
            // raw overload then applies them in one batch.
            var positionToSet = positions.ToDictionary(item => item.Key, item => this.GetEncoderTickFromDistance(item.Key, item.Value));
            this.SetRawEncoderPositions(positionToSet);
        }

        /// <inheritdoc/>
        public void SetRawEncoderPositions(IReadOnlyDictionary<EncoderIdentifier, int> rawPosition)
        {
            // The outer pipeline scope opens before the empty check. An empty dictionary still
            // opens and disposes a scope, and changes nothing.
            using (this._pipelineScopeFactory.GetScopeFromAccessor(false, false, "SetRawEncoderPositions"))
            {
                if (rawPosition.Count == 0)
                {
                    return;
                }

                // Every identifier is validated before any preset is touched, so one bad
                // identifier leaves every preset as it was.
                foreach (var encoderIdentifier in rawPosition.Keys)
                {
                    this.ValidateEncoderExistsAndIsNotTime(encoderIdentifier);
                }

                var dataLayerConfiguration = this._configurationParameter.DataProgramming.Configuration;
                var previousPresetValuesDictionary = new Dictionary<EncoderIdentifier, uint>();

                // Records are found by identifier.ToInt(), so a record's position in the data
                // layer list must equal its identifier number.
                var encoderList = dataLayerConfiguration.Encoders.Cast<DataLayerEncoder>().ToList();
                this.SetDataLayerEncoderPresets(rawPosition, previousPresetValuesDictionary, encoderList, dataLayerConfiguration);

                // Runs after the inner scope is disposed but still inside the outer one. The data
                // layer keeps its original presets, and only the encoders' positions move.
                RestorePreviousDataLayerPresetValues(rawPosition, encoderList, previousPresetValuesDictionary, dataLayerConfiguration);
            }
        }

        /// <inheritdoc/>
        public EncodingSetup ExtractSetup()
        {
            var setup = new EncodingSetup();

            // Each value is cast to the concrete Encoder type. InitializeEncoders adds only
            // Encoder instances.
            foreach (Encoder encoder in this._encoders.Values)
            {
                setup.EncoderSetups.Add(encoder.ExtractSetup());
            }

            setup.InspectionType = this._inspectionTypeValue.Convert();

            // Every pool entry is saved, including axes that the current inspection type does not
            // use. An Index choice therefore survives a OneLineScan save.
            foreach (var axisToEncoderPair in this._inspectionEncoderPool)
            {
                setup.InspectionEncoderSetups.Add(new InspectionEncoderSetup
                {
                    Axis = axisToEncoderPair.Key.Convert(),
                    EncoderIdentifier = axisToEncoderPair.Value.Value.ToUint()
                });
            }

            setup.ClickerResetScanPosition = this._clickerResetScanPosition.Value;
            setup.ClickerResetIndexPosition = this._clickerResetIndexPosition.Value;

            // The stored absolute positions are saved, already clamped and rounded by the property
            // setters.
            setup.AcquisitionStartScanPosition = this._scanOnPlay;
            setup.AcquisitionStartIndexPosition = this._indexOnPlay;

            setup.ScanDeckSetup = this._scanDeckConfiguration.ExtractSetup();

            return setup;
        }

        /// <inheritdoc/>
        public void ApplySetup(EncodingSetup newSetup)
        {
            // The whole apply runs in one configuration scope. Setters that ask for a rebuild only
            // set the flag, and one rebuild runs when the scope is disposed. If a scope is already
            // open, the rebuild waits for the outer scope.
            using (this.GetEncoderConfigurationNeededScope(false))
            {
                // This is the identifier saved for the Index axis, or null when the setup has no
                // Index entry. A null never equals an encoder identifier, so no encoder gets the
                // tolerance limit.
                var encoderIdentifierTickResolution = newSetup.InspectionEncoderSetups.FirstOrDefault(i => i.Axis == Setup.Enums.EncoderAxis.Index)?.EncoderIdentifier;
                foreach (var encoderSetup in newSetup.EncoderSetups)
                {
                    var id = EncoderIdentifier.Create(encoderSetup.Identifier);
                    // An identifier with no Encoder instance ends the apply with an
                    // ArgumentNullException, after earlier encoders have already been updated.
                    var encoder = this._encoders[id] as Encoder;
                    if (encoder == null)
                    {
                        throw new ArgumentNullException("encoder", $"Encoder with Identifier {id} not found!");
                    }

                    if (encoderSetup.Identifier == encoderIdentifierTickResolution)
                    {
                        // The index encoder gets its maximum tolerance from the data area index
                        // formation size before its own setup is applied, so the saved tolerance
                        // is applied under that limit.
                        var dataAreaResolution = this.GetDataAreaIndexFormationSize();
                        encoder.SetMaximumTolerance(dataAreaResolution);
                    }

                    encoder.ApplySetup(encoderSetup);
                }

                // Writes the backing field directly and swaps the axis mapping only when the type
                // really changes. The encoder type adjustment, the data area update and the
                // inspection type notifier in SetInspectionType do not run on this path.
                var newInspectionType = newSetup.InspectionType.Convert();
                if (newInspectionType != this._inspectionTypeValue)
                {
                    this._inspectionTypeValue = newInspectionType;
                    this.UpdateInspectionEncoders();
                }

                // The type is set before the axis choices, so the mapping and the Scan list's time
                // encoder entry match the new type. Setting the Scan choice also refreshes the
                // Index choices.
                foreach (var inspectionEncoderSetup in newSetup.InspectionEncoderSetups)
                {
                    var axis = inspectionEncoderSetup.Axis.Convert();
                    var id = EncoderIdentifier.Create(inspectionEncoderSetup.EncoderIdentifier);
                    this._inspectionEncoderPool[axis].SetValue(id);
                }

                // These setters call ConfigureDataLayerEncoders. Because the scope is open, that
                // call only sets the flag.
                this._clickerResetScanPosition.SetValue(newSetup.ClickerResetScanPosition);
                this._clickerResetIndexPosition.SetValue(newSetup.ClickerResetIndexPosition);

                // The start positions are rounded with the resolution of the encoders and axis
                // choices applied above.
                this.ScanOnPlay = newSetup.AcquisitionStartScanPosition;
                this.IndexOnPlay = newSetup.AcquisitionStartIndexPosition;

                this._scanDeckConfiguration.ApplySetup(newSetup.ScanDeckSetup);

                // Makes the closing scope rebuild the records even if no setter asked for it.
                this._encoderConfigurationNeeded = true;
            }
        }

        /// <inheritdoc/>
        public double GetEncoderStepCount(EncoderIdentifier identifier)
        {
            // Returns 1 when pacing runs on the time encoder, or when the encoder drives no axis.
            // Under OneLineScan an unmapped encoder therefore also reports one step.
            if (this.IsInspectionWithTimeEncoder() || !this.IsEncoderInCurrentInspection(identifier))
            {
                return 1;
            }

            // Example: scan resolution 0.01 with an encoder of 1000 steps per unit gives 10
            // encoder steps per sample.
            var axis = this.GetAxisFromEncoderIdentifier(identifier);
            return this.GetEncoderStepCount(identifier, axis);
        }

        /// <inheritdoc />
        public double GetEncoderStepCount(EncoderAxis axis)
        {
            // Unlike the identifier overload, this does not check whether the axis is mapped. It
            // looks up the axis's current encoder.
            if (this.IsInspectionWithTimeEncoder())
            {
                return 1;
            }

            var identifier = this.GetEncoderIdentifierFromAxis(axis);
            return this.GetEncoderStepCount(identifier, axis);
        }

        /// <inheritdoc/>
        public IReadOnlyDiscreteAxis GetEncoderPositionToDistanceConverter(
            EncoderIdentifier identifier,
            UnitType unitType,
            IDataArea dataArea,
            bool startAtZero = false)
        {
            // A mapped encoder gets a converter limited to its data area axis, with start, length
            // and sample resolution.
            if (this.IsEncoderInCurrentInspection(identifier))
            {
                var axis = this.GetAxisFromEncoderIdentifier(identifier);
                return this.GetEncoderPositionToDistanceConverter(identifier, axis, unitType, dataArea, startAtZero);
            }

            // An unmapped encoder gets a converter built from its own resolution and polarity
            // alone, with its start at 0.
            var encoder = this._encoders[identifier];
            return GetEncoderPositionToDistanceConverter(unitType, encoder);
        }

        /// <inheritdoc/>
        public IReadOnlyDiscreteAxis GetEncoderPositionToDistanceConverter(EncoderAxis axis, UnitType unitType, IDataArea dataArea)
        {
            var identifier = this.GetEncoderIdentifierFromAxis(axis);
            return this.GetEncoderPositionToDistanceConverter(identifier, axis, unitType, dataArea);
        }

        /// <inheritdoc/>
        public IReadOnlyDiscreteAxis GetPatchPositionToDistanceConverter(
            EncoderIdentifier identifier,
            UnitType unitType,
            IDataArea dataArea)
        {
            // Under OneLineScan the axis lookup returns Scan for any identifier. Under Raster an
            // unmapped identifier throws ArgumentException.
            return GetPatchPositionToDistanceConverter(this.GetAxisFromEncoderIdentifier(identifier), unitType, dataArea);
        }

        /// <inheritdoc/>
        public static IReadOnlyDiscreteAxis GetPatchPositionToDistanceConverter(EncoderAxis axis, UnitType unitType, IDataArea dataArea)
        {
            // Any axis other than Scan is treated as the index axis.
            if (axis == EncoderAxis.Scan)
            {
                return GetPatchPositionToDistanceConverterScanAxis(unitType, dataArea);
            }
            else
            {
                return GetPatchPositionToDistanceConverterIndexAxis(unitType, dataArea);
            }
        }

        /// <inheritdoc/>
        public EncoderAxis GetAxisFromEncoderIdentifier(EncoderIdentifier identifier)
        {
            // Under OneLineScan every identifier maps to Scan, including encoders that are not
            // selected.
            if (this.InspectionType.Value == Model.Inspection.InspectionType.OneLineScan)
            {
                return EncoderAxis.Scan;
            }

            if (!this.IsEncoderInCurrentInspection(identifier))
            {
                throw new ArgumentException(string.Format("Encoder {0} is not currently configured for inspection", identifier));
            }

            // Returns the first active axis whose choice holds the identifier.
            return this._axisToEncoderMapping.First(
                axisIdentifierPair => axisIdentifierPair.Value.Value == identifier).Key;
        }

        /// <inheritdoc/>
        public EncoderIdentifier GetEncoderIdentifierFromAxis(EncoderAxis axis)
        {
            // Returns null when the axis is not active for the current inspection type. Callers
            // check for null before indexing _encoders.
            if (this._axisToEncoderMapping.TryGetValue(axis, out var value))
            {
                return value.Value;
            }

            return null;
        }

        /// <inheritdoc/>
        public bool IsEncoderInCurrentInspection(EncoderIdentifier identifier)
        {
            // Compares only against the axes in the current mapping, so an encoder chosen for
            // Index stops counting once the type is OneLineScan.
            return this._axisToEncoderMapping.Any(axisIdentifierPair => axisIdentifierPair.Value.Value == identifier);
        }

        /// <inheritdoc/>
        public void AddRasterScanToInspectionType()
        {
            // Checking first keeps Raster in the list only once, however many times this is
            // called.
            if (this._availableInspectionTypes.Contains(Model.Inspection.InspectionType.Raster))
            {
                return;
            }

            this._availableInspectionTypes.Add(Model.Inspection.InspectionType.Raster);
        }

        /// <inheritdoc/>
        public void RemoveRasterScanFromInspectionType()
        {
            // Only the offered choices change. A current Raster value is left as it is.
            this._availableInspectionTypes.Remove(Model.Inspection.InspectionType.Raster);
        }

        /// <inheritdoc/>
        public bool IsInspectionWithTimeEncoder()
        {
            // object.Equals also copes with a null Scan choice.
            return object.Equals(this._axisToEncoderMapping[EncoderAxis.Scan].Value, EncoderIdentifier.TimeEncoderIdentifier);
        }

        /// <inheritdoc/>
        public void ForceTimeEncoders()
        {
            // Only axes in the current mapping are switched to the time encoder. Each set goes
            // through SetInspectionEncoder, so each one asks for a rebuild.
            foreach (var axis in this._axisToEncoderMapping.Keys)
            {
                this._inspectionEncoderPool[axis].SetValue(EncoderIdentifier.TimeEncoderIdentifier);
            }
        }

        private BoundedValue<double> CreateDelegatedValueWithAxisResolution(
            Func<double> valueGetter,
            Action<double> valueSetter,
            EncoderAxis axis,
            string propertyName)
        {
            // Builds an inch-valued bounded value with no limits. Its resolution getter
            // re-evaluates the axis resolution on each read, and its resolution setter throws
            // NotSupportedException.
            return ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<double>(null)
                                   .SetUnitType(UnitType.Inch)
                                   .SetDelegatedResolution(() => this.GetEncodedPresetResolution(axis), _ => throw new NotSupportedException())
                                   .SetUnlimitedBoundary()
                                   .SetValue(valueGetter, valueSetter)
                                   .BuildResult("Encoding." + propertyName);
        }

        private static IReadOnlyDiscreteAxis GetPatchPositionToDistanceConverterScanAxis(UnitType unitType, IDataArea dataArea)
        {
            // Start, end and resolution are converted from the unit of ScanStart to the target
            // unit. The length is end minus start. Example: start 1, end 11 and resolution 0.5 in
            // inches become start 25.4 mm, length 254 mm and resolution 12.7 mm.
            var converter = new UnitConverter<double>(unitType, dataArea.ScanStart.Unit);
            var start = converter.Convert(dataArea.ScanStart.Value);
            var end = converter.Convert(dataArea.ScanEnd.Value);
            var resolution = converter.Convert(dataArea.ScanResolution.Value);
            var totalDistance = end - start;
            return new DiscreteAxis(unitType, start, totalDistance, resolution);
        }

        private static IReadOnlyDiscreteAxis GetPatchPositionToDistanceConverterIndexAxis(UnitType unitType, IDataArea dataArea)
        {
            // Same as the scan version, but built on the index start and end and the index cell
            // resolution.
            var converter = new UnitConverter<double>(unitType, dataArea.IndexStart.Unit);
            var start = converter.Convert(dataArea.IndexStart.Value);
            var end = converter.Convert(dataArea.IndexEnd.Value);
            var resolution = converter.Convert(dataArea.IndexCellResolution.Value);
            var totalDistance = end - start;
            return new DiscreteAxis(unitType, start, totalDistance, resolution);
        }

        private void SetEncoderPositionNoValidation(EncoderIdentifier identifier, int encoderPosition)
        {
            var dataLayerConfiguration = this._configurationParameter.DataProgramming.Configuration;

            var encoderList = dataLayerConfiguration.Encoders.Cast<DataLayerEncoder>().ToList();
            var index = identifier.ToInt();
            // The current preset is read before the scope opens, so it can be put back after the
            // temporary write.
            var previousPresetValue = encoderList[index].Preset;

            using (this._pipelineScopeFactory.GetScopeFromAccessor(false, false, "SetEncoderPositionNoValidation"))
            {
                // Writes the target tick as a temporary preset, stores the list and presets the
                // encoder, so the encoder jumps to that tick.
                encoderList[index].Preset = (uint)encoderPosition;
                dataLayerConfiguration.Encoders = encoderList;
                dataLayerConfiguration.PresetEncoder(identifier, false);

                // Puts the old preset back and stores the list again, so the configuration's
                // preset is unchanged afterwards.
                encoderList[index].Preset = previousPresetValue;
                dataLayerConfiguration.Encoders = encoderList;
            }
        }

        private void ValidateEncoderExistsAndIsNotTime(EncoderIdentifier identifier)
        {
            // The checks run in order: a null identifier, then the time encoder
            // (NotSupportedException), then an identifier with no encoder
            // (ArgumentOutOfRangeException).
            identifier.ThrowIfNull(nameof(identifier));
            if (EncoderIdentifier.TimeEncoderIdentifier.Equals(identifier))
            {
                throw new NotSupportedException("Cannot set the encoder position for the time encoder");
            }

            if (!this._encoders.ContainsKey(identifier))
            {
                throw new ArgumentOutOfRangeException($"No encoder exists with {nameof(identifier)} {identifier}");
            }
        }

        private int GetEncoderTickFromDistance(EncoderIdentifier identifier, double position)
        {
            // Converts with the shared data area, in millimetres, through the same converter
            // choice as GetEncoderPositionToDistanceConverter.
            return this.GetEncoderPositionToDistanceConverter(identifier, UnitType.Millimeter, this._dataArea).ToInt(position);
        }

        private double GetEncoderDistanceFromTick(EncoderIdentifier identifier, int position)
        {
            return this.GetEncoderPositionToDistanceConverter(identifier, UnitType.Millimeter, this._dataArea).ToDouble(position);
        }

        private void SetDataLayerEncoderPresets(
            IReadOnlyDictionary<EncoderIdentifier, int> positions,
            IDictionary<EncoderIdentifier, uint> previousPreset,
            IReadOnlyList<DataLayerEncoder> encoderList,
            IDataLayerConfiguration dataLayerConfiguration)
        {
            // Runs inside the caller's outer scope. The list is stored once and each encoder is
            // preset after every preset value is in place.
            using (this._pipelineScopeFactory.GetScopeFromAccessor(false, false, "SetDataLayerEncoderPresets"))
            {
                foreach (var position in positions)
                {
                    var identifier = position.Key;
                    var value = position.Value;

                    var listIndex = identifier.ToInt();
                    // Saves the old preset before overwriting it.
                    // RestorePreviousDataLayerPresetValues reads that value back by identifier.
                    previousPreset[identifier] = encoderList[listIndex].Preset;
                    encoderList[listIndex].Preset = (uint)value;

                    // The simulation gets the distance recomputed from the tick, so it matches
                    // what the data layer will hold.
                    this.EncoderSimulation.SetEncoderPosition(identifier, this.GetEncoderDistanceFromTick(identifier, value));
                }

                dataLayerConfiguration.Encoders = encoderList;
                foreach (var identifier in positions.Keys)
                {
                    dataLayerConfiguration.PresetEncoder(identifier, false);
                }
            }
        }

        private static void RestorePreviousDataLayerPresetValues(IReadOnlyDictionary<EncoderIdentifier, int> positions, IReadOnlyList<DataLayerEncoder> encoderList, IReadOnlyDictionary<EncoderIdentifier, uint> previousPreset, IDataLayerConfiguration dataLayerConfiguration)
        {
            foreach (var identifier in positions.Keys)
            {
                // Only the listed encoders are restored. Every other record keeps the preset it
                // was given, and the list is stored again.
                encoderList[identifier.ToInt()].Preset = previousPreset[identifier];
            }

            dataLayerConfiguration.Encoders = encoderList;
        }

        private static IReadOnlyDiscreteAxis GetEncoderPositionToDistanceConverter(UnitType targetUnitType, IEncoder encoder)
        {
            // Maps the target distance unit to its steps-per unit. Only inch, millimetre and meter
            // are handled; any other unit throws NotSupportedException.
            var stepByDistanceUnitType = ConvertDistanceUnitTypeToStepByDistanceUnitType(targetUnitType);
            var converter = CreateEncoderTickToTargetUnitConverter(encoder, stepByDistanceUnitType);

            var stepByDistanceResolution = encoder.Resolution;
            // Converts the encoder resolution into steps per target unit. Example: 100 steps per
            // inch with a millimetre target gives 100 / 25.4, about 3.937.
            var tickToDistance = converter.Convert(stepByDistanceResolution.Value);

            var distanceUnitType = ConvertStepByDistanceUnitTypeToDistanceUnitType(stepByDistanceResolution.Unit);
            // One step's distance, converted to the target unit, is passed as both the length and
            // the resolution. Example: 1/100 inch is 0.254 mm.
            var distanceToTick = UnitUtils.Convert(1.0 / stepByDistanceResolution.Value, distanceUnitType, targetUnitType);
            return new EncoderPositionBufferAxis(
                targetUnitType,
                tickToDistance,
                encoder.Polarity.Value,
                0,
                distanceToTick,
                distanceToTick);
        }

        private IReadOnlyDiscreteAxis GetEncoderPositionToDistanceConverter(
            EncoderIdentifier identifier,
            EncoderAxis axis,
            UnitType targetUnitType,
            IDataArea dataArea,
            bool startAtZero = false)
        {
            // All start, end and resolution values, for both axes, are converted from the unit of
            // ScanResolution.
            var converter = new UnitConverter<double>(targetUnitType, dataArea.ScanResolution.Unit);
            double start;
            double end;
            double resolution;
            switch (axis)
            {
                case EncoderAxis.Scan:
                    start = converter.Convert(dataArea.ScanStart.Value);
                    end = converter.Convert(dataArea.ScanEnd.Value);
                    resolution = converter.Convert(dataArea.ScanResolution.Value);
                    break;

                case EncoderAxis.Index:
                    start = converter.Convert(dataArea.IndexStart.Value);
                    end = converter.Convert(dataArea.IndexEnd.Value);
                    resolution = converter.Convert(dataArea.IndexCellResolution.Value);
                    break;

                default:
                    throw new NotSupportedException($"Unsupported axis {axis}");
            }

            // The length is taken before startAtZero clears the start, so zeroing moves the axis
            // but keeps its length.
            var totalDistance = end - start;
            if (startAtZero)
            {
                start = 0.0;
            }

            // Pacing on the time encoder gives a plain data area axis, and no encoder is looked
            // up.
            if (this.IsInspectionWithTimeEncoder())
            {
                return new DiscreteAxis(targetUnitType, start, totalDistance, resolution);
            }

            var stepByDistanceUnitType = ConvertDistanceUnitTypeToStepByDistanceUnitType(targetUnitType);
            var encoder = this._encoders[identifier];
            var converterEncoder = CreateEncoderTickToTargetUnitConverter(encoder, stepByDistanceUnitType);
            // Steps per target distance unit for the encoder. It goes in with the encoder polarity
            // and the data area span.
            var tickToDistance = converterEncoder.Convert(encoder.Resolution.Value);
            return new EncoderPositionBufferAxis(
                targetUnitType,
                tickToDistance,
                encoder.Polarity.Value,
                start,
                totalDistance,
                resolution);
        }

        private double GetEncoderStepCount(EncoderIdentifier identifier, EncoderAxis axis)
        {
            double stepCount;
            if (axis == EncoderAxis.Scan)
            {
                // Steps per sample is sample length times steps per unit. Example: scan resolution
                // 0.02 with 500 steps per unit gives 10.
                stepCount = this._dataArea.ScanResolution.Value * this._encoders[identifier].Resolution.Value;
            }
            else if (axis == EncoderAxis.Index)
            {
                stepCount = this._dataArea.IndexCellResolution.Value * this._encoders[identifier].Resolution.Value;
            }
            else
            {
                throw new NotSupportedException($"Unsupported axis {axis}");
            }

            return stepCount;
        }

        #endregion Public Methods

        #region Private Delegates

        private void SetClickerResetScanPosition(double value)
        {
            // The value is stored first, then the records are rebuilt so each encoder's preset
            // uses the new clicker position.
            this._clickerResetScanPositionValue = value;
            // The rebuild runs with data area reconfiguration off, so AdjustDataFileArea skips its
            // data area update this time.
            using (this.GetNoDataAreaConfigurationNeededScope())
            {
                this.ConfigureDataLayerEncoders(false, true);
            }
        }

        private void SetClickerResetIndexPosition(double value)
        {
            this._clickerResetIndexPositionValue = value;
            using (this.GetNoDataAreaConfigurationNeededScope())
            {
                this.ConfigureDataLayerEncoders(false, true);
            }
        }
        #endregion Private Delegates

        #region Private Event handler methods

        private void OnDataAreaScanAxisChanged()
        {
            // ForceAdjust asks the bounded value to fit itself to the new resolution. Reassigning
            // ScanOnPlay re-clamps and re-rounds it against the new start and resolution.
            this._clickerResetScanPosition.ForceAdjust();
            this.ScanOnPlay = this._scanOnPlay;
        }

        private void OnDataAreaIndexAxisChanged()
        {
            this._clickerResetIndexPosition.ForceAdjust();
            this.IndexOnPlay = this._indexOnPlay;
            // Index changes also reset the index encoder tolerance when in Raster.
            this.AdjustIndexEncoderTolerance();
        }

        private void AdjustIndexEncoderTolerance()
        {
            // Only Raster maps an Index encoder. Its maximum tolerance and its tolerance are both
            // set to the data area index formation size.
            if (this._inspectionTypeValue == Model.Inspection.InspectionType.Raster)
            {
                var id = this.GetEncoderIdentifierFromAxis(EncoderAxis.Index);
                var enc = this._encoders[id];
                var dataAreaResolution = this.GetDataAreaIndexFormationSize();
                enc.SetMaximumTolerance(dataAreaResolution);
                enc.Tolerance.Value = dataAreaResolution;
            }
        }

        private double GetDataAreaIndexFormationSize()
        {
            return this._dataArea.GetDataAreaIndexFormationSize();
        }

        private void OnDataAreaScanStartChanged()
        {
            // The axis handler already re-snaps ScanOnPlay. The records are then rebuilt because
            // every mapped encoder's preset is computed from the data area start.
            this.OnDataAreaScanAxisChanged();
            this.ScanOnPlay = this._scanOnPlay;
            using (this.GetNoDataAreaConfigurationNeededScope())
            {
                this.ConfigureDataLayerEncoders(false, true);
            }
        }

        private void OnDataAreaIndexStartChanged()
        {
            // Unlike the scan start handler, this one does not rebuild the data layer records.
            this.OnDataAreaIndexAxisChanged();
            this.IndexOnPlay = this._indexOnPlay;
        }

        private void OnDataAreaScanResolutionChanged()
        {
            this.OnDataAreaScanAxisChanged();
            using (this.GetNoDataAreaConfigurationNeededScope())
            {
                // Skipped while ConfigureDataLayerEncoders is running, so this handler does not
                // start a nested rebuild when it fires during one.
                if (!this._isConfiguringDataLayerEncoder)
                {
                    this.ConfigureDataLayerEncoders(false, true);
                }
            }
        }

        private void ConfigureDataLayerEncoders(bool adjustStreamSize, bool clearNeeded)
        {
            this._isConfiguringDataLayerEncoder = true;
            // Inside an open configuration scope the request is only recorded. The scope's
            // disposal runs the rebuild.
            if (this._configuringEncoder)
            {
                // Already in encoder configuration, we need to wait for the end of it.
                this._encoderConfigurationNeeded = true;
                return;
            }

            // Clearing is asked for only when the factory can clear and the caller wants it.
            // Stopping follows IsStoppable alone.
            using (this._pipelineScopeFactory.GetScopeFromAccessor(this._pipelineScopeFactory.IsClearable && clearNeeded, this._pipelineScopeFactory.IsStoppable, "ConfigureDataLayerEncoders"))
            {
                // Compares the stored pace source with the new one before the write below, so
                // InspectionModeChanged fires only on a real switch.
                this.FireInspectionModeChangedEvent();
                this.AdjustDataFileArea();

                var dataLayerEncoders = new List<DataLayerEncoder>();
                foreach (var encoder in this._encoders.Values)
                {
                    // Reset-on-count comes from the first other encoder, in dictionary order,
                    // through its ResetOtherEncoderOnCount flag.
                    var resetOnCount = this.GetOtherEncoderResetOnCount(encoder.Identifier);
                    var dataLayerEncoder = new DataLayerEncoder()
                    {
                        Identifier = encoder.Identifier,
                        Type = encoder.EncoderType.Value,
                        Enabled = this.ForceActivateEncoders || this.GetIsEncoderInUse(encoder.Identifier),
                        DirectionMode = encoder.DirectionMode.Value,
                        Polarity = encoder.Polarity.Value,
                        ResetOnCount = resetOnCount,
                        Preset = this.GetEncoderPreset(encoder.Identifier, resetOnCount),
                        StepCount = Math.Max((uint)this.GetEncoderStepCount(encoder.Identifier), 1),
                        Tolerance = encoder.Tolerance.Value
                    };

                    dataLayerEncoders.Add(dataLayerEncoder);
                }

                // Replaces the full encoder list at once. The pace source is then set to Timer
                // when Scan runs on the time encoder, and to Encoder otherwise.
                this._configurationParameter.DataProgramming.Configuration.Encoders = dataLayerEncoders;
                this._configurationParameter.DataProgramming.Configuration.PaceSourceType = this.ChooseNewPaceSourceType();
                this._encoderConfigurationNeeded = false;
            }

            // The encoder resolution may have changed, so the start positions are re-rounded
            // against it. This also raises the setup changed event.
            this.ScanOnPlay = this._scanOnPlay;
            this.IndexOnPlay = this._indexOnPlay;
            this._setupChangedEventRaiser.RaiseSetupChangedEvent();
            this._isConfiguringDataLayerEncoder = false;
        }

        internal uint GetEncoderPreset(EncoderIdentifier identifier, bool resetOnCount)
        {
            var clickerPosition = this.GetClickerPosition(resetOnCount, identifier);
            // The clicker position is in inches and becomes a tick through the axis converter,
            // which includes the data area start and the encoder resolution.
            return (uint)this.GetEncoderPositionToDistanceConverter(
                this.GetAxisFromEncoderIdentifier(identifier),
                UnitType.Inch,
                this._dataArea).ToInt(clickerPosition);
        }

        private bool IsPresetInvalid(bool resetOnCount)
        {
            // A preset is treated as invalid when reset-on-count is off or when only one axis is
            // in use.
            return !resetOnCount || this.InspectionType.Value == Model.Inspection.InspectionType.OneLineScan;
        }

        private double GetClickerPosition(bool resetOnCount, EncoderIdentifier identifier)
        {
            if (this.IsPresetInvalid(resetOnCount))
            {
                return GetDefaultResetPosition();
            }

            if (this.GetAxisFromEncoderIdentifier(identifier) == EncoderAxis.Scan)
            {
                return this._clickerResetScanPosition.Value;
            }

            return this._clickerResetIndexPosition.Value;
        }

        private static double GetDefaultResetPosition()
        {
            return 0.0;
        }

        private bool GetOtherEncoderResetOnCount(EncoderIdentifier identifier)
        {
            // Needs at least two encoders. With one, First finds no match and throws
            // InvalidOperationException.
            return this._encoders.Values.First(e => e.Identifier != identifier).ResetOtherEncoderOnCount.Value;
        }

        private void FireInspectionModeChangedEvent()
        {
            if (this._configurationParameter.DataProgramming.Configuration.PaceSourceType !=
                this.ChooseNewPaceSourceType())
            {
                this.InspectionModeChanged?.Invoke();
            }
        }

        private PaceSourceType ChooseNewPaceSourceType()
        {
            // Pacing follows the Scan axis alone. Any real encoder there gives encoder pacing.
            if (!this.IsInspectionWithTimeEncoder())
            {
                return PaceSourceType.Encoder;
            }

            return PaceSourceType.Timer;
        }

        private void AdjustDataFileArea()
        {
            // Returns early while GetNoDataAreaConfigurationNeededScope has turned reconfiguration
            // off.
            if (!this._dataAreaConfigurationNeeded)
            {
                return;
            }

            this.UpdateDataArea();
            // Time pacing puts both resolution limits back to their defaults. Otherwise the limits
            // come from each mapped encoder.
            if (this.IsInspectionWithTimeEncoder())
            {
                this._dataArea.ResetScanResolutionBoundaries();
                this._dataArea.ResetIndexResolutionBoundaries();
            }
            else
            {
                var scanEncoderIdentifier = this.GetEncoderIdentifierFromAxis(EncoderAxis.Scan);
                // With nothing mapped to Scan, the scan limits are left as they were.
                if (scanEncoderIdentifier != null)
                {
                    var scanEncoder = this._encoders[scanEncoderIdentifier];
                    var (min, max) = this.GetResolutionBoundaries(scanEncoder);
                    this._dataArea.SetScanResolutionBoundaries(min, max);
                }

                var indexEncoderIdentifier = this.GetEncoderIdentifierFromAxis(EncoderAxis.Index);
                if (indexEncoderIdentifier != null)
                {
                    var indexEncoder = this._encoders[indexEncoderIdentifier];
                    // The index encoder's resolution and type are passed on to the data area.
                    // Resolution limits are then applied only when the index axis is not merged.
                    this._dataArea.SetIndexEncoder(indexEncoder.Resolution.Value, indexEncoder.EncoderType.Value);
                    if (!this._dataArea.IsIndexAxisMerged)
                    {
                        var (min, max) = this.GetResolutionBoundaries(indexEncoder);
                        this._dataArea.SetIndexResolutionBoundaries(min, max);
                    }
                }
            }
        }

        private (double, double) GetResolutionBoundaries(IEncoder encoder)
        {
            var encoderResolution = encoder.Resolution.Value;
            // The finest resolution is one step, and the coarsest is the most steps the
            // capabilities allow. Example: 1000 steps per unit with at most 256 steps gives 0.001
            // to 0.256.
            var min = 1.0 / encoderResolution;
            var max = this._configurationParameter.DataProgramming.Capabilities.GetMaximumEncoderStepCount() / encoderResolution;
            return (min, max);
        }

        /// <inheritdoc />
        private ScopeWrapper GetNoDataAreaConfigurationNeededScope()
        {
            // When reconfiguration is already off, an empty scope is returned, so an inner scope
            // does not turn it back on early.
            if (!this._dataAreaConfigurationNeeded)
            {
                return ScopeWrapper.Empty;
            }

            return new ScopeWrapper(() => { this._dataAreaConfigurationNeeded = false; }, () => { this._dataAreaConfigurationNeeded = true; });
        }

        private double GetDataAreaResolution(EncoderIdentifier identifier)
        {
            // An encoder that no axis selects gets a divisor of 1.0.
            if (this._axisToEncoderMapping.Values.All(v => v.Value != identifier))
            {
                return 1.0;
            }

            // The Scan axis gives the scan resolution. Index and any other axis throw
            // NotSupportedException.
            switch (this._axisToEncoderMapping.First(kvp => kvp.Value.Value == identifier).Key)
            {
                case EncoderAxis.Scan:
                    return this._dataArea.ScanResolution.Value;
                case EncoderAxis.Index:
                default:
                    throw new NotSupportedException();
            }
        }

        private bool GetIsEncoderInUse(EncoderIdentifier identifier)
        {
            // Enabled in the data layer means the encoder is chosen for an active axis.
            return this._axisToEncoderMapping.Values.Any(inspectionEncoder => inspectionEncoder.Value == identifier);
        }

        public IDisposable GetEncoderConfigurationNeededScope(bool adjustStreamSize)
        {
            // A nested call gets an empty scope, so only the outermost scope's disposal can start
            // a rebuild.
            if (this._configuringEncoder)
            {
                return ScopeWrapper.Empty;
            }

            return new ScopeWrapper(() =>
                {
                    this._configuringEncoder = true;
                },
                () =>
                    {
                        // The flag is cleared before the rebuild, so ConfigureDataLayerEncoders
                        // runs fully instead of deferring again.
                        this._configuringEncoder = false;
                        if (!this._encoderConfigurationNeeded)
                        {
                            return;
                        }

                        this.ConfigureDataLayerEncoders(adjustStreamSize, true);
                    });
        }

        public IScanDeckEditor CreateScanDeckEditor(UnitSystem unitSystem)
        {
            // The editor works on the shared scan deck configuration in the given unit system.
            return new ScanDeckEditor(this._scanDeckConfiguration, unitSystem);
        }

        #endregion Private Event handler methods

        #region Private Initializers

        private void InitializeEncoders()
        {
            // The existing data layer records are read before anything changes. They seed the
            // type, the axis choices and the encoder settings below.
            var dataLayerEncoders = this._configurationParameter.DataProgramming.Configuration.Encoders;
            using (this.GetEncoderConfigurationNeededScope(true))
            {
                // Identifiers run from 0 to the maximum minus one, so their numbers match the
                // record positions used by ToInt.
                for (uint i = 0; i < this._maxEncoderIdentifier; i++)
                {
                    var encoder = new Encoder(i, this.ConfigureDataLayerEncoders, this._notificationLock);
                    this._encoders.Add(encoder.Identifier, encoder);
                }

                // One choice pool is created for every axis value, so both Scan and Index exist
                // before any mapping swap.
                foreach (var axis in Enum.GetValues(typeof(EncoderAxis)).OfType<EncoderAxis>())
                {
                    this.CreateInspectionEncoderIdentifier(axis);
                }

                // Builds the OneLineScan mapping and adds the time encoder as the first Scan
                // choice.
                this.UpdateInspectionEncoders();

                // Setting the type through the choice value runs SetInspectionType. Inside this
                // scope that only asks for a rebuild.
                this.UpdateInspectionEncodersValue(dataLayerEncoders);

                this.UpdateEncodersFromDataLayerEncoders(dataLayerEncoders);

                // Clears the request, so closing the scope writes nothing back and the data layer
                // keeps the records it was read from.
                this._encoderConfigurationNeeded = false;
            }
        }

        private void UpdateEncodersFromDataLayerEncoders(IReadOnlyList<IDataLayerEncoder> dataLayerEncoders)
        {
            foreach (var encoder in this._encoders.Values)
            {
                // The record is found by the identifier number, so the data layer list must hold
                // at least as many records as there are encoders.
                var dataLayerEncoder = dataLayerEncoders[encoder.Identifier.ToInt()];

                encoder.EncoderType.Value = dataLayerEncoder.Type;

                if (!encoder.Resolution.IsReadOnly)
                {
                    // Reverses the step count formula. Example: a step count of 10 with scan
                    // resolution 0.01 gives 1000 steps per unit. An encoder with no axis is
                    // divided by 1.
                    encoder.Resolution.Value = dataLayerEncoder.StepCount / this.GetDataAreaResolution(encoder.Identifier);
                }

                if (!encoder.Polarity.IsReadOnly)
                {
                    encoder.Polarity.Value = dataLayerEncoder.Polarity;
                }

                if (!encoder.DirectionMode.IsReadOnly)
                {
                    encoder.DirectionMode.Value = dataLayerEncoder.DirectionMode;
                }

                if (!encoder.ResetOtherEncoderOnCount.IsReadOnly)
                {
                    // Mirrors GetOtherEncoderResetOnCount: the flag is read from the first other
                    // record.
                    encoder.ResetOtherEncoderOnCount.Value = GetDataLayerOtherEncoderResetOnCount(dataLayerEncoders, encoder.Identifier);
                }

                if (!encoder.Tolerance.IsReadOnly)
                {
                    var dataAreaResolution = this.GetDataAreaIndexFormationSize();
                    encoder.SetMaximumTolerance(dataAreaResolution);
                    // Each writable tolerance starts at the data area index formation size, which
                    // is also its maximum.
                    encoder.Tolerance.Value = dataAreaResolution;
                }
            }
        }

        private void UpdateInspectionEncodersValue(IReadOnlyList<IDataLayerEncoder> dataLayerEncoders)
        {
            // The number of enabled records decides the type: 0 gives OneLineScan on the time
            // encoder, 1 gives OneLineScan on that encoder, 2 gives Raster. More than two throws
            // NotSupportedException.
            var count = dataLayerEncoders.Count(e => e.Enabled);
            switch (count)
            {
                case 0:
                    this._inspectionType.Value = Model.Inspection.InspectionType.OneLineScan;
                    this.AxisToEncoderMapping[EncoderAxis.Scan].Value = EncoderIdentifier.TimeEncoderIdentifier;
                    break;

                case 1:
                    this._inspectionType.Value = Model.Inspection.InspectionType.OneLineScan;
                    this.AxisToEncoderMapping[EncoderAxis.Scan].Value = dataLayerEncoders.First(e => e.Enabled)
                                                                                          .Identifier;
                    break;

                case 2:
                    this._inspectionType.Value = Model.Inspection.InspectionType.Raster;
                    this.AxisToEncoderMapping[EncoderAxis.Scan].Value = dataLayerEncoders.First(e => e.Enabled).Identifier;
                    // In Raster, the enabled record earlier in the list becomes Scan and the
                    // second becomes Index.
                    this.AxisToEncoderMapping[EncoderAxis.Index].Value = dataLayerEncoders.Where(e => e.Enabled).ElementAt(1).Identifier;
                    break;

                default:
                    throw new NotSupportedException();
            }
        }

        private static bool GetDataLayerOtherEncoderResetOnCount(IEnumerable<IDataLayerEncoder> dataLayerEncoders, EncoderIdentifier identifier)
        {
            // Throws InvalidOperationException when no record has a different identifier.
            return dataLayerEncoders.First(e => e.Identifier != identifier).ResetOnCount;
        }

        private void CreateInspectionEncoderIdentifier(EncoderAxis axis)
        {
            // Each axis starts with every encoder identifier in ascending numeric order.
            this._inspectionEncoderAvailableValues[axis] = new LocalObservableList<EncoderIdentifier>(this._encoders.Keys.OrderBy(i => i.ToUint()).ToList());

            // The default choice is the lowest identifier. The captured local choiceValue is the
            // choice's storage, and SetInspectionEncoder updates it through its out parameter.
            EncoderIdentifier choiceValue = this._inspectionEncoderAvailableValues[axis].First();
            EncoderAxis choiceAxis = axis;
            var valuePool = new ChoiceValueBuilder<EncoderIdentifier>
                                {
                                    NotificationLock = this._notificationLock
                                }.SetAvailableItemsExternal(this._inspectionEncoderAvailableValues[axis])
                                 .SetValue(() => choiceValue, v => this.SetInspectionEncoder(v, choiceAxis, out choiceValue))
                                 .BuildResult($"ChoiceValue for {nameof(EncoderAxis)} {axis}");

            this._inspectionEncoderPool[axis] = valuePool;
        }

        #endregion Private Initializers

        #region Private Methods

        private void SetInspectionType(InspectionType value)
        {
            // The pipeline scope wraps the configuration scope, so the rebuild at the inner
            // scope's disposal still runs inside the pipeline scope.
            using (this._pipelineScopeFactory.GetScopeFromAccessor(this._pipelineScopeFactory.IsClearable, this._pipelineScopeFactory.IsStoppable, "SetInspectionType"))
            {
                using (this.GetEncoderConfigurationNeededScope(true))
                {
                    this._inspectionTypeValue = value;
                    // Forces a rebuild when the inner scope closes, even if no step below asks for
                    // one.
                    this._encoderConfigurationNeeded = true;
                    // The encoder type is adjusted before the mapping swap, so ScanEncoder still
                    // reads the previous Scan choice.
                    this.AdjustEncoderTypeForInspectionType();
                    this.UpdateInspectionEncoders();
                    this.UpdateDataArea();
                    this.AdjustIndexEncoderTolerance();
                    this._inspectionTypeChangedNotifier.InspectionTypeChanged();
                    this._setupChangedEventRaiser.RaiseSetupChangedEvent();
                }
            }
        }

        private void AdjustEncoderTypeForInspectionType()
        {
            // Notch mode does not currently support absolute encoders for the primary encoder and if we are inside a Notch mode we should switch to non-absolute mode.
            if (this._inspectionTypeValue == Model.Inspection.InspectionType.OneLineScan)
            {
                // The null-conditional chain returns without change when no Scan encoder or type
                // can be resolved.
                if (this.ScanEncoder?.EncoderType?.Value == Model.Inspection.Encoder.EncoderType.Absolute)
                {
                    this.ScanEncoder.SetEncoderType(Model.Inspection.Encoder.EncoderType.Quad);
                }
            }
        }

        private void UpdateDataArea()
        {
            this._dataArea.InspectionTypeChanged(this._inspectionTypeValue);
        }

        private void SetInspectionEncoder(EncoderIdentifier encoderIdentifier, EncoderAxis axis, out EncoderIdentifier choiceValue)
        {
            using (this.GetEncoderConfigurationNeededScope(false))
            {
                // Updates the choice's captured storage, then asks for a rebuild when the scope
                // closes.
                choiceValue = encoderIdentifier;
                this._encoderConfigurationNeeded = true;
                if (axis == EncoderAxis.Scan)
                {
                    // A new Scan encoder changes which encoders Index may offer.
                    this.UpdateIndexAxisAvailableEncoders();
                }
            }
        }

        private void UpdateInspectionEncoders()
        {
            switch (this._inspectionTypeValue)
            {
                case Model.Inspection.InspectionType.OneLineScan:
                    // Swap replaces the whole mapping, so Index leaves it under OneLineScan.
                    this._axisToEncoderMapping.Swap(
                        new[]
                        {
                            new KeyValuePair<EncoderAxis, IChoiceValue<EncoderIdentifier>>(EncoderAxis.Scan, this._inspectionEncoderPool[EncoderAxis.Scan])
                        });
                    // Puts the time encoder first among the Scan choices under OneLineScan.
                    this._inspectionEncoderAvailableValues[EncoderAxis.Scan].Insert(0, EncoderIdentifier.TimeEncoderIdentifier);
                    break;

                case Model.Inspection.InspectionType.Raster:
                    this._axisToEncoderMapping.Swap(
                        new[]
                        {
                            new KeyValuePair<EncoderAxis, IChoiceValue<EncoderIdentifier>>(
                                EncoderAxis.Scan,
                                this._inspectionEncoderPool[EncoderAxis.Scan]),
                            new KeyValuePair<EncoderAxis, IChoiceValue<EncoderIdentifier>>(
                                EncoderAxis.Index,
                                this._inspectionEncoderPool[EncoderAxis.Index])
                        });
                    // Under Raster, Scan must use a real encoder, so the time encoder is dropped
                    // from its choices.
                    this._inspectionEncoderAvailableValues[EncoderAxis.Scan].Remove(EncoderIdentifier.TimeEncoderIdentifier);
                    break;

                default:
                    throw new NotSupportedException();
            }

            this.UpdateIndexAxisAvailableEncoders();
        }

        private void UpdateIndexAxisAvailableEncoders()
        {
            if (this._inspectionTypeValue == Model.Inspection.InspectionType.OneLineScan)
            {
                // Under OneLineScan, Index offers every encoder, because it is not in use.
                this._inspectionEncoderAvailableValues[EncoderAxis.Index].Swap(
                    this._encoders.Keys.OrderBy(i => i.ToUint()));
            }
            else
            {
                // Under Raster, Index offers the Scan choices minus the current Scan encoder, so
                // both axes never share one encoder.
                this._inspectionEncoderAvailableValues[EncoderAxis.Index].Swap(
                    this._inspectionEncoderAvailableValues[EncoderAxis.Scan].Where(e => e != this._axisToEncoderMapping[EncoderAxis.Scan].Value));
                // The Index choice is locked when only one candidate is left. Example: with
                // encoders 0 and 1 and Scan set to 0, Index offers only 1 and is read-only.
                this._inspectionEncoderPool[EncoderAxis.Index].IsReadOnly =
                    this._inspectionEncoderAvailableValues[EncoderAxis.Index].Count == 1;
            }
        }

        private static UnitType ConvertDistanceUnitTypeToStepByDistanceUnitType(UnitType distanceUnitType)
        {
            // Only inch, millimetre and meter have a steps-per unit here. Any other unit throws
            // NotSupportedException.
            switch (distanceUnitType)
            {
                case UnitType.Inch:
                    return UnitType.StepPerInch;
                case UnitType.Millimeter:
                    return UnitType.StepPerMillimeter;
                case UnitType.Meter:
                    return UnitType.StepPerMeter;
                default:
                    throw new NotSupportedException();
            }
        }

        private static UnitType ConvertStepByDistanceUnitTypeToDistanceUnitType(UnitType stepByDistanceUnitType)
        {
            // The reverse of the mapping above. Any other unit throws NotSupportedException.
            switch (stepByDistanceUnitType)
            {
                case UnitType.StepPerInch:
                    return UnitType.Inch;
                case UnitType.StepPerMillimeter:
                    return UnitType.Millimeter;
                case UnitType.StepPerMeter:
                    return UnitType.Meter;
                default:
                    throw new NotSupportedException();
            }
        }

        private static UnitConverter<double> CreateEncoderTickToTargetUnitConverter(IEncoder encoder, UnitType targetUnitType)
        {
            // The converter goes from the unit of the encoder's resolution to the requested
            // steps-per unit.
            var sourceUnit = encoder.Resolution.Unit;
            return new UnitConverter<double>(targetUnitType, sourceUnit);
        }

        #endregion Private Methods
    }
}
