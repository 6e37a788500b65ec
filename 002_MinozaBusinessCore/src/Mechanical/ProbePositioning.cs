/*
 * Holds the scan offset, index offset and skew of one probe assembly as bounded values that are
 * all built from one builder sharing a notification lock. The bare constructor wires setters that
 * run without a pipeline scope and use constant resolutions. The full constructor's setters run
 * inside a data-pipeline scope, read their resolutions from the specimen part and attach
 * state-constraint listeners. A skew change stores the angle, updates the wedge orientation and
 * the shared coordinate system for pulsers, negates offsets on a 90↔270 or 0↔180 switch, and then
 * notifies the updaters and subscribers. While an internal adjustment is running, value-change
 * notifications are suppressed, but setup-changed events still fire. Off a plate, the skew is
 * limited to 90 or 270.
 */
using System;
using Minoza.BusinessCore.Connector;
using Minoza.BusinessCore.Programming;
using Minoza.BusinessCore.Programming.StateConstraints;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Specimen;
using Minoza.BusinessCore.Utils;
using Minoza.BusinessCore.Volumetry;
using Minoza.Model.Probe;
using Minoza.Model.UltrasoundTechnology;

using BaseUtil.Net.Lock;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;

namespace Minoza.BusinessCore.Mechanical
{
    internal sealed class ProbePositioning : IProbePositioning, IDisposable
    {
        #region Parameters

        /// <summary>
        /// Used to match skew angles exactly at 0, 90, 180 and 270.
        /// </summary>
        private const double Tolerance = 1e-6;
        private const double DefaultScanOffsetMinimum = -50;
        private const double DefaultScanOffsetMaximum = 50;
        /// <summary>
        /// The resolution constants are used only by the bare constructor, which has no specimen to
        /// read resolutions from.
        /// </summary>
        private const double DefaultScanOffsetResolution = 0.001;
        private const double DefaultIndexOffsetMinimum = -50;
        private const double DefaultIndexOffsetMaximum = 50;
        private const double DefaultIndexOffsetResolution = 0.001;
        /// <summary>
        /// The pulser and receiver defaults are also the only two skews allowed off a plate.
        /// </summary>
        public  const double DefaultPulserSkewValue = 90;
        public  const double DefaultReceiverSkewValue = 270;
        #endregion


        #region Fields
        private readonly IDataPipelineScopeFactory _dataPipelineScopeFactory;
        private readonly ISetupChangedEventRaiser _setupChangedEventRaiser;
        private ISpecimen _specimen;
        private double _scanOffsetValue;
        private double _indexOffsetValue;
        /// <summary>
        /// Starts at the pulser default; InitializeSkew then sets the true default for receivers.
        /// </summary>
        private double _skewValue = DefaultPulserSkewValue;
        /// <summary>
        /// While true, RaiseValuePropertyChanged returns early; it is set by ApplySetup and by
        /// offset negation after a skew change.
        /// </summary>
        private bool _isInternalAdjusting;
        /// <summary>
        /// Applied to specimen part resolutions before they serve as offset resolutions; both ends
        /// of the conversion are meters.
        /// </summary>
        private UnitConverter<double> _scanOffsetConverter;
        #endregion

        #region Properties
        /// <summary>
        /// The interface exposes each value as IBoundedValue, while internal callers get the
        /// concrete BoundedValue.
        /// </summary>
        IBoundedValue<double> IProbePositioning.ScanOffset => ScanOffset;
        internal BoundedValue<double> ScanOffset => _scanOffsetBoundedValue;

        IBoundedValue<double> IProbePositioning.IndexOffset => IndexOffset;
        internal BoundedValue<double> IndexOffset => _indexOffsetBoundedValue;

        IBoundedValue<double> IProbePositioning.Skew => Skew;
        internal BoundedValue<double> Skew => _skewBoundedValue;

        public WedgeOrientation WedgeOrientation
        {
          get;
          private set;
        }

        public ProbeAssemblyIdentifier ProbeAssemblyIdentifier { get; }

        /// <summary>
        /// Probe assembly identifiers are handed out from the connector identifier ranges, so the
        /// connector carries the same number.
        /// </summary>
        public ConnectorIdentifier ConnectorIdentifier => new ConnectorIdentifier(ProbeAssemblyIdentifier.Identifier, ProbeAssemblyIdentifier.DebugName);
        /// <summary>
        /// Selects the default skew and makes UpdateCoordinateSystem skip the coordinate system and
        /// the wedge orientation.
        /// </summary>
        public bool IsReceiver { get; }
        
        /// <summary>
        /// True from construction and after ApplySetup with a non-null setup; when false, skew
        /// requests go through SetSkewForCylinder.
        /// </summary>
        internal bool IsOnPlate { get; private set; }
        
        public bool IsUnderPlate { get; set; }
        #endregion

        #region Events
        public event Action<WedgeOrientation> WedgeOrientationChanged;      
        public event ProbePositioningChangedHandler ValuePropertyChanged;
        #endregion
        
        #region Constructors
        /// <summary>
        /// Bare constructor with no specimen, scope factory or constraints; a null lock throws.
        /// </summary>
        public ProbePositioning(ProbeAssemblyIdentifier probeAssemblyIdentifier, bool isReceiver, INotificationLock notificationLock)
            : this(probeAssemblyIdentifier, isReceiver)
        {
            if (notificationLock == null)
            {
                throw new ArgumentNullException(nameof(notificationLock));
            }
            InitializeScanOffsetConverter();
            // One builder serves all three values; each Create method calls Reset on it before
            // configuring.
            BoundedValueBuilder<double> builder = CreateValueBuilder(notificationLock);
            _scanOffsetBoundedValue = CreateScanOffsetValueNoScope(builder);
            _indexOffsetBoundedValue = CreateIndexOffsetValueNoScope(builder);
            _skewBoundedValue = CreateSkewValueNoScope(builder);
            // This must follow creation of the skew value, because InitializeSkew sets it.
            InitializeSkew();
        }

        /// <summary>
        /// The groups and geometry updaters may be null; they are only called through
        /// null-conditional calls.
        /// </summary>
        public ProbePositioning(ProbeAssemblyIdentifier probeAssemblyIdentifier, bool isReceiver, INotificationLock notificationLock,
            IStateConstraints stateConstraints, IDataPipelineScopeFactory dataPipelineScopeFactory,
            ISetupChangedEventRaiser setupChangedEventRaiser, ISpecimen specimen, IGroupsUpdater groupsUpdater,
            IProbeGeometryUpdater probeGeometryUpdater) : this(probeAssemblyIdentifier, isReceiver)
        {
            if (notificationLock == null)
            {
                throw new ArgumentNullException(nameof(notificationLock));
            }
            _stateConstraint = stateConstraints ?? throw new ArgumentNullException(nameof(stateConstraints));
            _setupChangedEventRaiser = setupChangedEventRaiser ?? throw new ArgumentNullException(nameof(setupChangedEventRaiser));
            _dataPipelineScopeFactory = dataPipelineScopeFactory ?? throw new ArgumentNullException(nameof(dataPipelineScopeFactory));
            _specimen = specimen ?? throw new ArgumentNullException(nameof(specimen));
            _groupsUpdater = groupsUpdater;
            _probeGeometryUpdater = probeGeometryUpdater;

            InitializeScanOffsetConverter();
            BoundedValueBuilder<double> builder = CreateValueBuilder(notificationLock);
            _scanOffsetBoundedValue = CreateScanOffsetValueScoped(builder);
            _indexOffsetBoundedValue = CreateIndexOffsetValueScoped(builder);
            _skewBoundedValue = CreateSkewValueScoped(builder);
            InitializeSkew();
            // Listeners attach to ScanOffset and Skew, so this must run after both exist; the
            // index offset gets no constraint.
            ApplyStateConstraints(stateConstraints);
        }

        private ProbePositioning(ProbeAssemblyIdentifier probeAssemblyIdentifier, bool isReceiver)
        {
            IsReceiver = isReceiver;
            ProbeAssemblyIdentifier = probeAssemblyIdentifier;
            IsOnPlate = true;
        }

        /// <summary>
        /// With the bare constructor the constraints are null, so the listener removal is skipped.
        /// </summary>
        public void Dispose()
        {
            ScanOffset?.Dispose();
            IndexOffset?.Dispose();
            Skew?.Dispose();
            _stateConstraint?.ConstraintChangeRegistry.RemoveChangeListener(_scanOffsetListener);
            _stateConstraint?.ConstraintChangeRegistry.RemoveChangeListener(_skewListener);
        }
        #endregion

        #region Public methods

        /// <summary>
        /// The scoped offsets read their resolutions from the specimen, so both are force-adjusted
        /// after the swap.
        /// </summary>
        public void SetSpecimen(ISpecimen specimen)
        {
            _specimen = specimen;
            ScanOffset.ForceAdjust();
            IndexOffset.ForceAdjust();
        }

        public void SetSkewAngle(double value)
        {
            _skewBoundedValue.SetValue(value);
        }

        public void SetIndexOffset(double value)
        {
            _indexOffsetBoundedValue.SetValue(value);
        }
        
        public void SetScanOffset(double value)
        {
            _scanOffsetBoundedValue.SetValue(value);
        }

        /// <summary>
        /// Raises the index offset change notification so that observers refresh their display.
        /// </summary>
        public void ForceIndexOffsetChanged()
        {
            // The current value is passed as the previous value, since nothing actually changed.
            RaiseValuePropertyChanged(nameof(IndexOffset), _indexOffsetValue);
        }

        /// <summary>
        /// The skew is reset only on a switch from plate to non-plate with adjustSkew set;
        /// IsOnPlate is updated first, so the new default goes through the cylinder path.
        /// </summary>
        public void SetIsOnPlate(bool isOnPlate, bool isReceiver, bool adjustSkew)
        {
            bool pipeWallPassed = IsOnPlate && !isOnPlate;
            IsOnPlate = isOnPlate;
            if (!adjustSkew || !pipeWallPassed)
            {
                return;
            }

            Skew.SetValue(GetDefaultSkew());
        }

        public ProbePositioningSetup ExtractSetup()
        {
            return new ProbePositioningSetup
            {
                ScanOffset = ScanOffset.Value,
                IndexOffset = IndexOffset.Value,
                SkewAngle = Skew.Value
            };
        }

        /// <summary>
        /// The flag is restored to false, not to its earlier value; setup-changed events from the
        /// setters are still raised.
        /// </summary>
        public void ApplySetup(ProbePositioningSetup newSetup)
        {
            _isInternalAdjusting = true;
            try
            {
                ApplySetupNoFlag(newSetup);
            }
            finally
            {
                _isInternalAdjusting = false;
            }
        }

        #region Reset

        /// <summary>
        /// This goes through ApplySetup, so subscribers get no value-change notifications for the
        /// reset.
        /// </summary>
        public void ResetToDefaultValues()
        {
            var defaultSetup = new ProbePositioningSetup
            {
                ScanOffset = 0,
                IndexOffset = 0,
                SkewAngle = GetDefaultSkew()
            };
            ApplySetup(defaultSetup);
        }
        #endregion

      #endregion

      #region Private methods

        #region value initialization

        private void InitializeScanOffsetConverter()
        {
            _scanOffsetConverter = new UnitConverter<double>(UnitType.Meter, UnitType.Meter);
        }

      /// <summary>
      /// No specimen exists with the bare constructor, so a constant resolution is used and the
      /// pipeline-scope setter is avoided.
      /// </summary>
      private BoundedValue<double> CreateScanOffsetValueNoScope(BoundedValueBuilder<double> builder)
      {
            return CreateScanOffsetValue(builder, SetScanOffsetValueNoScope, () => DefaultScanOffsetResolution);
      }

      private BoundedValue<double> CreateScanOffsetValueScoped(BoundedValueBuilder<double> builder)
      {
            return CreateScanOffsetValue(builder, SetScanOffsetValue, GetScanOffsetResolution);
      }

      private BoundedValue<double> CreateIndexOffsetValueNoScope(BoundedValueBuilder<double> builder)
      {
            return CreateIndexOffsetValue(builder, SetIndexOffsetValue, () => DefaultIndexOffsetResolution);
      }

      private BoundedValue<double> CreateIndexOffsetValueScoped(BoundedValueBuilder<double> builder)
      {
            return CreateIndexOffsetValue(builder, SetIndexOffsetValue, GetIndexOffsetResolution);
      }

      /// <summary>
      /// Resolution can only be read through the getter; any attempt to set it throws
      /// NotSupportedException.
      /// </summary>
      private BoundedValue<double> CreateScanOffsetValue(BoundedValueBuilder<double> builder, Action<double> setter, Func<double> resolutionGetter)
        {
            return builder
              .Reset()
              .SetFullBoundary(DefaultScanOffsetMinimum, DefaultScanOffsetMaximum)
              .SetDelegatedResolution(resolutionGetter,
                _ =>
                {
                    throw new NotSupportedException();
                })
              .SetValue(() => _scanOffsetValue, setter)
              .SetUnitType(UnitType.Meter)
              .SetReadOnly(false)
              .BuildResult("ProbePositioning.ScanOffset");
        }

        private BoundedValue<double> CreateIndexOffsetValue(BoundedValueBuilder<double> builder, Action<double> setter, Func<double> resolutionGetter)
        {
            return builder
              .Reset()
              .SetFullBoundary(DefaultIndexOffsetMinimum, DefaultIndexOffsetMaximum)
              .SetDelegatedResolution(resolutionGetter,
                v =>
                {
                    throw new NotSupportedException();
                })
              .SetValue(() => _indexOffsetValue, setter)
              .SetUnitType(UnitType.Meter)
              .SetReadOnly(false)
              .BuildResult("ProbePositioning.IndexOffset");
        }

        private BoundedValue<double> CreateSkewValueNoScope(BoundedValueBuilder<double> builder)
        {
            return CreateSkewValue(builder, SetSkewValueNoScope);
        }

        private BoundedValue<double> CreateSkewValueScoped(BoundedValueBuilder<double> builder)
        {
              return CreateSkewValue(builder, SetSkewValue);
        }

        /// <summary>
        /// The skew ranges from 0 to 359.99 in steps of 0.01 degree; unlike the offsets, its
        /// read-only state is not set here.
        /// </summary>
        private BoundedValue<double> CreateSkewValue(BoundedValueBuilder<double> builder, Action<double> setter)
        {
            return builder
              .Reset()
              .SetFullBoundary(0, 359.99)
              .SetValue(() => _skewValue, setter)
              .SetFixedResolution(0.01)
              .SetUnitType(UnitType.Degree)
              .BuildResult("ProbePositioning.Skew");
        }
        #endregion

        private void InitializeSkew()
        {
            double skewValue = GetDefaultSkew();
            Skew.SetValue(skewValue);
            // A pulser already holds its default, so the setter did not run: the shared coordinate
            // system learns the skew here.
            UpdateCoordinateSystem(skewValue);
    }

    #region Apply setup
    /// <summary>
    /// The listeners are kept so that Dispose can unregister them.
    /// </summary>
    private void ApplyStateConstraints(IStateConstraints stateConstraints)
    {
        _scanOffsetListener = StateConstraintUtility.SetReadOnlyFor(stateConstraints, ScanOffset, ConstraintField.ProbePositioningScanOffset);
        _skewListener = StateConstraintUtility.SetReadOnlyFor(stateConstraints, Skew, ConstraintField.ProbePositioningSkew);
    }

    private void ApplySetupNoFlag(ProbePositioningSetup newSetup)
        {
            // A null setup writes the fields directly: no setters, no events, no coordinate
            // update, and IsOnPlate is left unchanged.
            if (newSetup == null)
            {
                _scanOffsetValue = 0.0;
                _indexOffsetValue = 0.0;
                _skewValue = GetDefaultSkew();
                return;
            }

            IsOnPlate = true;
            // The setters run, but ApplySetup's flag suppresses their value-change notifications.
            ScanOffset.SetValue(newSetup.ScanOffset);
            IndexOffset.SetValue(newSetup.IndexOffset);
            // Writing the field directly skips AdjustOffsetsWhenSkewChanges, which would otherwise
            // negate the offsets just applied when the skew moves between 90 and 270 or between 0
            // and 180.
            if (!Skew.IsValueOutOfBound(newSetup.SkewAngle))
            {
                _skewValue = newSetup.SkewAngle;
                UpdateCoordinateSystem(_skewValue);
            }
            else
            {
                // An out-of-bound skew is left to the bounded value to handle.
                Skew.SetValue(newSetup.SkewAngle);
            }
        }
        #endregion Apply setup

        #region Set values
        /// <summary>
        /// The change happens inside a pipeline scope taken from the scope factory, which is
        /// disposed right after.
        /// </summary>
        private void SetScanOffsetValue(double newScanOffset)
        {
            using (GetStopClearStartScope())
            {
                SetScanOffsetValueNoScope(newScanOffset);
            }
        }

        private void SetScanOffsetValueNoScope(double newScanOffset)
        {
            double previousValue = _scanOffsetValue;
            _scanOffsetValue = newScanOffset;
            RaiseValuePropertyChanged(nameof(ScanOffset), previousValue);
            RaiseSetupChanged();
        }
        
        /// <summary>
        /// Index offset changes take no pipeline scope with either constructor.
        /// </summary>
        private void SetIndexOffsetValue(double newIndexOffset)
        {
            double previousValue = _indexOffsetValue;
            _indexOffsetValue = newIndexOffset;
            RaiseValuePropertyChanged(nameof(IndexOffset), previousValue);
            RaiseSetupChanged();
        }
      
      /// <summary>
      /// Needs a non-null specimen, so it is wired only by the full constructor.
      /// </summary>
      private double GetIndexOffsetResolution()
      {
          return _scanOffsetConverter.Convert(_specimen.GetPart().GetIndexOffsetResolution());
      }

      private double GetScanOffsetResolution()
      {
          return _scanOffsetConverter.Convert(_specimen.GetPart().GetScanOffsetResolution());
      }

      /// <summary>
      /// Storing the skew comes first because the offset adjustment reads Skew.Value; setup-changed
      /// is raised only after the scope is disposed.
      /// </summary>
      private void SetSkewValue(double newSkew)
        {
            double previousSkew = _skewValue;
            using (GetStopClearStartScope())
            {
                SetSkewValueNoRaiseChanged(newSkew);
                AdjustOffsetsWhenSkewChanges(previousSkew);
                RaiseValuePropertyChanged(nameof(Skew), previousSkew);
            }
            RaiseSetupChanged();
      }

        /// <summary>
        /// Off a plate, the requested angle is mapped to 90 or 270 instead of being stored as is.
        /// </summary>
        private void SetSkewValueNoRaiseChanged(double newSkew)
        {
            if (IsOnPlate)
            {
                _skewValue = newSkew;
            }
            else
            {
                SetSkewForCylinder(newSkew);
            }
            UpdateCoordinateSystem(_skewValue);
        }

        /// <summary>
        /// Same steps as SetSkewValue without a pipeline scope, except that the coordinate system
        /// is updated after the offsets are adjusted.
        /// </summary>
        private void SetSkewValueNoScope(double newSkew)
      {
          double previousSkew = _skewValue;
          if (IsOnPlate)
          {
              _skewValue = newSkew;
          }
          else
          {
              SetSkewForCylinder(newSkew);
          }
          AdjustOffsetsWhenSkewChanges(previousSkew);
          UpdateCoordinateSystem(_skewValue);
          RaiseValuePropertyChanged(nameof(Skew), previousSkew);
          RaiseSetupChanged();
      }

        /// <summary>
        /// Only pulsers publish the skew, so a receiver's WedgeOrientation is never updated here.
        /// </summary>
        private void UpdateCoordinateSystem(double newSkew)
        {
            if (IsReceiver)
            {
                return;
            }

            UpdateWedgeOrientation(newSkew);
            ProbeSkewAngle newSkewAngle = newSkew.ToEnum();
            CoordinateSystemConverter.SetProbeSkewAngle(ProbeAssemblyIdentifier, newSkewAngle);
        }

        /// <summary>
        /// The event fires only when the orientation actually changes.
        /// </summary>
        private void UpdateWedgeOrientation(double newSkew)
        {
            var newWedgeOrientation = SkewUtils.GetWedgeOrientation(newSkew);
            if (newWedgeOrientation == this.WedgeOrientation)
            {
                return;
            }
            this.WedgeOrientation = newWedgeOrientation;
            WedgeOrientationChanged?.Invoke(this.WedgeOrientation);       
        }

        private IDisposable GetStopClearStartScope(bool clearPipelineRequest = true)
        {
            // The pipeline is cleared only if the factory reports it as clearable and the caller
            // requests it.
            bool clearPipeline = _dataPipelineScopeFactory.IsClearable & clearPipelineRequest;
            return _dataPipelineScopeFactory.GetScopeFromAccessor(clearPipeline, false);
        }
        #endregion Set values
      #endregion Private methods

      #region Skew Utils
      /// <summary>
      /// Example: the current skew is 135 and the request is 45; the skew is first reset to the
      /// default (90 for a pulser), and since 45 is neither 90 nor 270, it becomes 270. A request
      /// of 90 or 270 is stored as is.
      /// </summary>
      private void SetSkewForCylinder(double newSkew)
        {
            bool skewIsDefautOrBack = SkewUtils.IsSkew90(newSkew) || SkewUtils.IsSkew270(newSkew);
            if (!SkewUtils.IsSkew90(_skewValue) && !SkewUtils.IsSkew270(_skewValue))
            {
                _skewValue = GetDefaultSkew();
            }

            if (skewIsDefautOrBack)
            {
                _skewValue = newSkew;
            }
            else if (SkewUtils.IsSkew90(_skewValue))
            {
                _skewValue = DefaultReceiverSkewValue;
            }
            else if (SkewUtils.IsSkew270(_skewValue))
            {
                _skewValue = DefaultPulserSkewValue;
            }
            else
            {
                throw new ArithmeticException("Skew angle could not be converted, this should never happen");
            }
        }

        /// <summary>
        /// The previous flag value is restored, so a call nested inside ApplySetup keeps
        /// notifications suppressed.
        /// </summary>
        private void AdjustOffsetsWhenSkewChanges(double previousSkew)
        {
            var wasInternalAdjusting = _isInternalAdjusting;
            _isInternalAdjusting = true;
            try
            {
                AdjustOffsetsWhenSkewChangesNoFlag(previousSkew);
            }
            finally
            {
                _isInternalAdjusting = wasInternalAdjusting;
            }
        }

        private void AdjustOffsetsWhenSkewChangesNoFlag(double previousSkew)
        {
            // Skew.Value already returns the new _skewValue, which is compared against the
            // previous value.
            double currentSkew = Skew.Value;
            AdjustOffsetsWhenSkewChangesNoFlag(previousSkew, currentSkew);
      }

        /// <summary>
        /// Example: a skew change from 90 to 270 turns an index offset of 12 into -12; a change
        /// from 0 to 180 negates the scan offset.
        /// </summary>
        private void AdjustOffsetsWhenSkewChangesNoFlag(double previousSkew, double currentSkew)
        {
            if (ShouldAdjustIndexOffset(previousSkew, currentSkew))
            {
                IndexOffset.SetValue(-IndexOffset.Value);
            }
            if (ShouldAdjustScanOffset(previousSkew, currentSkew))
            {
                ScanOffset.SetValue(-ScanOffset.Value);
            }
        }

        private double GetDefaultSkew()
        {
            return IsReceiver ? DefaultReceiverSkewValue : DefaultPulserSkewValue;
        }
      #endregion


      /// <summary>
      /// Only 0↔180 counts, within the tolerance; 359.99 does not match 0.
      /// </summary>
      private static bool ShouldAdjustScanOffset(double previousSkew, double newSkew)
        {
            return IsBelowTolerance(previousSkew) && CustomEquals(newSkew, 180) ||
                   CustomEquals(previousSkew, 180) && IsBelowTolerance(newSkew);
        }

        private static bool ShouldAdjustIndexOffset(double previousSkew, double newSkew)
        {
            return CustomEquals(previousSkew, DefaultPulserSkewValue) &&
                   CustomEquals(newSkew, DefaultReceiverSkewValue) ||
                   CustomEquals(previousSkew, DefaultReceiverSkewValue) &&
                   CustomEquals(newSkew, DefaultPulserSkewValue);
        }

        private static bool CustomEquals(double value, double expected)
        {
            return IsBelowTolerance(value - expected);
        }

        private static bool IsBelowTolerance(double value)
        {
            return Math.Abs(value) < Tolerance;
        }

        private static BoundedValueBuilder<double> CreateValueBuilder(INotificationLock notificationLock)
      {
        return new BoundedValueBuilder<double>("CreateValueBuilder"){NotificationLock = notificationLock};
      }

      /// <summary>
      /// Order: the groups updater, the wedge geometry for this role, and then subscribers, all
      /// receiving the previous value.
      /// </summary>
      private void RaiseValuePropertyChanged(string name, double previousValue)
        {
            if (_isInternalAdjusting)
            {
                return;
            }
            var args = new ProbePositioningChangeEventArgs(this, name, previousValue);
            _groupsUpdater?.UpdateGroupAfterProbePositioningChanged(args);
            _probeGeometryUpdater?.UpdateWedgeGeometry(IsReceiver);
            ValuePropertyChanged?.Invoke(this, name, previousValue);
        }

      private void RaiseSetupChanged()
      {
          // Null with the bare constructor, so no setup-changed event is raised there.
          _setupChangedEventRaiser?.RaiseSetupChangedEvent();
      }

        #region fields

        private readonly BoundedValue<double> _skewBoundedValue;
        private readonly BoundedValue<double> _scanOffsetBoundedValue;
        private readonly BoundedValue<double> _indexOffsetBoundedValue;
      private readonly IGroupsUpdater _groupsUpdater;
      private readonly IProbeGeometryUpdater _probeGeometryUpdater;
      /// <summary>
      /// Held only so that Dispose can unregister them.
      /// </summary>
      private IConstraintChangeListener _scanOffsetListener;
      private readonly IStateConstraints _stateConstraint;
      private IConstraintChangeListener _skewListener;

      #endregion
   }
}
