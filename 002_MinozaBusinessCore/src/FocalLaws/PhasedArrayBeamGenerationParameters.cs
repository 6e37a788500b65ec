/*
 * Holds the beam-generation settings of a phased-array probe: the focusing type, focus depth,
 * distance and angle, the skew angle, and the elements to scan. These settings stay consistent
 * with the probe, specimen, receiver and beam formation type. Both constructors store their
 * collaborators, mark the present scan-element values read-only for the phased-array constraint
 * field, then rebuild the list of allowed focusing types. Any change of probe, specimen or
 * receiver rebuilds that list and may reset the chosen type to the first allowed one. Focus depth
 * is a bounded value whose getter, setter and read-only state are lambdas over this object's
 * fields. Effective changes of the tunable values raise OnBeamGenerationParametersChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using BaseUtil.Net.Lock;
using Minoza.BusinessCore.Extensions;
using Minoza.BusinessCore.PhasedArray;
using Minoza.BusinessCore.Programming;
using Minoza.BusinessCore.Programming.StateConstraints;
using Minoza.BusinessCore.Specimen;
using IVelocity = Minoza.BusinessCore.Specimen.IVelocity;
using ISpecimen = Minoza.BusinessCore.Specimen.ISpecimen;
using Minoza.BusinessCore.Mechanical;
using Minoza.Model.Probe;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.MultiElement;
using State = Minoza.Model.State;
using Minoza.Model.Specimen;

namespace Minoza.BusinessCore.FocalLaws
{
    /// <summary>
    /// Phased array focus beam generation parameters.
    /// </summary>
    internal abstract class PhasedArrayBeamGenerationParameters : IConfigurablePhasedArrayBeamGenerationParameters, IBeamGenerationParametersCopyable
    {
        /// <summary>
        /// Lower and upper boundary of the FocusDepth bounded value, which CreateFocusDepth sets to
        /// millimetres.
        /// </summary>
        public const double MinimalFocusDepth = 0.5;
        public const double MaximalFocusDepth = 1000000.0;

        /// <summary>
        /// Clip range of the FocusDistance setter. The lower bound is also the distance that
        /// projection focusing starts from.
        /// </summary>
        public const double MinimumFocusDistance = 0.0005;
        public const double MaximumFocusDistance = 1000;

        public const double DefaultFocusDepth = 50.0;
        /// <summary>
        /// Depth that FocusDepth reports while the focusing type is UnfocusedFocusing. The stored
        /// _focusDepthValue is left unchanged meanwhile.
        /// </summary>
        public const double DefaultUnfocusedDepthMm = 1000.0;
        /// <summary>
        /// Upper limit on the coupling-check aperture. Probes with fewer elements use their element
        /// count instead.
        /// </summary>
        private const int DefaultCouplingCheckAperture = 8;

        private const FocusingType DefaultFocusingType = FocusingType.TrueDepthFocusing;
        protected INotificationLock _notificationLock;
        protected ScanElements _scanElements;
        /// <summary>
        /// Backing store of the FocusDepth bounded value, written only through its setter lambda.
        /// Because unfocused mode reports a constant instead, the user depth survives a switch to
        /// unfocused and back.
        /// </summary>
        protected double _focusDepthValue = DefaultFocusDepth;
        protected BoundedValue<double> _focusDepth;
        protected IVelocity _velocity;
        protected ISpecimen _specimen;
        private IPhasedArrayProbe _probe;
        private double _skewAngle;
        private FocusingType _focusingDepthType;
        private double _focusDistance;
        private double _focusAngle;
        private Model.State _state;
        private bool _hasReceiver;
        /// <summary>
        /// Refilled in place by Clear and AddRange, so the collection returned by
        /// AvailableFocusingDepthTypes stays the same object across updates.
        /// </summary>
        private readonly List<FocusingType> _availableFocusingDepthTypes = new List<FocusingType>();

        protected PhasedArrayBeamGenerationParameters(INotificationLock notificationLock,
                                                      FormationType beamFormationType,
                                                      IPhasedArrayProbe phasedArrayProbe,
                                                      IProbePositioning probePositioning,
                                                      IVelocity velocity,
                                                      ISpecimen specimen,
                                                      ScanElements scanElements,
                                                      FocusingType focusingDepthType,
                                                      ConfigurationParameter configParams,
                                                      State state)
        {
            // configParams and state are not checked here. configParams is read below only when a
            // scan element exists.
            if ((notificationLock == null) || (phasedArrayProbe == null) || (probePositioning == null) || velocity == null ||
                (specimen == null) || (scanElements == null))
            {
                throw new ArgumentNullException();
            }

            // The fields that the focusing-type checks read (probe, specimen, velocity, beam
            // formation type) must be assigned before UpdateAvailableFocusingDepthTypes runs
            // below.
            ConfigurationParameters = configParams;
            _notificationLock = notificationLock;
            BeamFormationType = beamFormationType;
            _probe = phasedArrayProbe;
            ProbePositioning = probePositioning;
            // Assigned through the property, so this also subscribes OnVelocityChanged to the
            // velocity's total-velocity changes.
            Velocity = velocity;
            _scanElements = scanElements;
            _specimen = specimen;
            _state = state;
            _focusingDepthType = focusingDepthType;
            // Created before the focusing type is adjusted. The lambdas of the bounded value read
            // _focusingDepthType and _state on every access, so later changes show through without
            // rebuilding it.
            _focusDepth = CreateFocusDepth();

            if (_scanElements.ElementAperture != null)
            {
                // Each scan-element value that exists is registered with the capability
                // constraints as read-only under the phased-array technology field. A null element
                // is skipped.
                ConfigurationParameters.DataProgramming.Capabilities.Constraints.SetReadOnlyFor(_scanElements.ElementAperture,
                                                             ConstraintField.PhasedArrayTechnology);

            }

            if (_scanElements.FirstElement != null)
            {
                ConfigurationParameters.DataProgramming.Capabilities.Constraints.SetReadOnlyFor(_scanElements.FirstElement,
                                                          ConstraintField.PhasedArrayTechnology);
            }

            if (_scanElements.LastElement != null)
            {
                ConfigurationParameters.DataProgramming.Capabilities.Constraints.SetReadOnlyFor(_scanElements.LastElement,
                                                         ConstraintField.PhasedArrayTechnology);
            }

            // Builds the allowed-type list from the current probe, specimen and receiver. A
            // requested type that is not allowed falls back to the first entry of the list.
            UpdateAvailableFocusingDepthTypes();
            AdjustFocusingDepthType();
            // Seeds focus distance and angle for the chosen type. This runs after the type is
            // settled because projection uses different defaults.
            InitializeFocusParametersToDefaultValues();
            RegisterEvents();
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        protected PhasedArrayBeamGenerationParameters(PhasedArrayBeamGenerationParameters other)
        {
            // Probe, positioning, velocity, specimen, configuration and notification lock are
            // shared references with the source. Scan elements get a new ScanElements built from
            // the source's.
            BeamFormationType = other.BeamFormationType;
            _probe = other.Probe;
            ProbePositioning = other.ProbePositioning;
            // Going through the property subscribes this copy to the same velocity object that the
            // source listens to.
            Velocity = other.Velocity;
            _scanElements = new ScanElements(other._scanElements);
            _focusDepthValue = other._focusDepthValue;
            _skewAngle = other.SkewAngle;
            _specimen = other.Specimen;
            ConfigurationParameters = other.ConfigurationParameters;
            _state = other._state;
            _notificationLock = other._notificationLock;
            _focusingDepthType = other.FocusingDepthType;
            _focusDistance = other.FocusDistance;
            _focusAngle = other.FocusAngle;
            // Built after _focusDepthValue and _focusingDepthType are copied, so the new bounded
            // value immediately reads the copied depth. The source's bounded value is not shared.
            _focusDepth = CreateFocusDepth();
            _hasReceiver = other._hasReceiver;

            if (_scanElements.ElementAperture != null)
            {
                ConfigurationParameters.DataProgramming.Capabilities.Constraints.SetReadOnlyFor(_scanElements.ElementAperture,
                                                             ConstraintField.PhasedArrayTechnology);

            }

            if (_scanElements.FirstElement != null)
            {
                ConfigurationParameters.DataProgramming.Capabilities.Constraints.SetReadOnlyFor(_scanElements.FirstElement,
                                                          ConstraintField.PhasedArrayTechnology);
            }

            if (_scanElements.LastElement != null)
            {
                ConfigurationParameters.DataProgramming.Capabilities.Constraints.SetReadOnlyFor(_scanElements.LastElement,
                                                         ConstraintField.PhasedArrayTechnology);
            }

            // Re-derives the allowed types, which may replace the copied focusing type. Unlike the
            // main constructor, it does not reset focus distance and angle, so the copied values
            // are kept.
            UpdateAvailableFocusingDepthTypes();
            RegisterEvents();
        }

        private void RegisterEvents()
        {
            // Any change of the focus depth bounded value is forwarded as a general
            // parameters-changed notification.
            FocusDepth.ValueChanged += OnParameterChanged;
        }

        protected void OnParameterChanged(object sender, EventArgs e)
        {
            OnBeamGenerationParametersChanged?.Invoke();
        }
        /// <summary>
        /// Called after _probe already holds the new value. Dual-linear presets apply only when the
        /// probe actually changed. The coupling-check preset applies on every assignment.
        /// </summary>
        private void SetDefaultParametersForProbeChange(IPhasedArrayProbe value, 
                                                                bool isProbeDifferent)
        {
            if (_probe.ProbeConfigurationType == ProbeConfigurationType.DualLinearArray && isProbeDifferent)
            {
                SetDefaultParametersForDualLinearInspection();
            }
            else if (_probe.ProbeConfigurationType == ProbeConfigurationType.DualLinearCorrosion && isProbeDifferent)
            {
                SetDefaultParametersForDualLinearCorrosionInspection();
            }
            else if (isProbeDifferent)
            {
                // For other probe types, only a focusing type that is not allowed is corrected,
                // falling back to the first allowed type.
                AdjustFocusingDepthType();
            }

            if( BeamFormationType == FormationType.CouplingCheck )
            {
                SetDefaultParameterForCouplingCheck(value);
            }
        }

        protected void SetDefaultParameterForCouplingCheck(IPhasedArrayProbe value)
        {
            // Aperture is the smaller of the probe's element count and 8. For example, 16 elements
            // give aperture 8, first 1 and last 8, while 5 elements give aperture 5 and last 5.
            // The last element is read back from ElementAperture.Value after it is set.
            _scanElements.ElementAperture.SetValue(Math.Min(value.Pulser.Elements.Count, DefaultCouplingCheckAperture));
            _scanElements.FirstElement.SetValue(1);
            _scanElements.LastElement.SetValue(_scanElements.ElementAperture.Value);
        }

        public void Dispose()
        {
            Dispose( true );
        }

        /// <summary>
        /// Removes only the handler attached to the current velocity's total-velocity change.
        /// </summary>
        protected virtual void Dispose( bool disposing )
        {
            if (disposing)
            {
                _velocity.TotalVelocity.ValueChanged -= OnVelocityChanged;
            }
        }

        /// <summary>
        /// Exposes the phased-array probe through the common interface as a plain IProbe.
        /// </summary>
        IProbe ICommonBeamGenerationParameters.Probe
        {
            get
            {
                return Probe;
            }
        }

         public IPhasedArrayProbe Probe
        {
            get
            {
                return _probe;
            }
            // Compares with the previous probe before replacing it. Then it refreshes element
            // quantities, allowed focusing types and probe-specific defaults, and re-clips the
            // skew angle against the new probe's range.
            set
            {
                // Equals is called on the old probe, which the constructor guarantees is non-null.
                var isProbeDifferent = !_probe.Equals(value);
                _probe = value;

                // update velocity range change for velocity change event
                _wedgeChanged?.Invoke();

                _scanElements.SetProbeElementQuantity(_probe.Pulser.PrimaryAxis.ElementQuantity,
                                                      _probe.Pulser.SecondaryAxis.ElementQuantity,
                                                      _probe.IsProbeDmaSm);

                UpdateAvailableFocusingDepthTypes();
                SetDefaultParametersForProbeChange(value, isProbeDifferent);
                AdjustSkewAngle();
            }
        }

        public ISpecimen Specimen
        {
            get
            {
                return _specimen;
            }
            // Changing the specimen geometry changes which focusing types are allowed, so the list
            // is rebuilt and the current type may be corrected.
            set
            {
                _specimen = value;
                UpdateAvailableFocusingDepthTypes();
            }
        }
        public IProbePositioning ProbePositioning { get; set; }


        public IVelocity Velocity
        {
            get
            {
                return _velocity;
            }
            // The old velocity is unsubscribed before replacement, so only the current velocity
            // object can raise _velocityChanged through OnVelocityChanged. Setting the same object
            // again ends with one subscription.
            set
            {
                if (_velocity != null)
                {
                    _velocity.TotalVelocity.ValueChanged -= OnVelocityChanged;
                }

                _velocity = value;

                _velocityChanged?.Invoke();
                // A null value fails here with NullReferenceException, after _velocity has already
                // been replaced.
                _velocity.TotalVelocity.ValueChanged += OnVelocityChanged;
            }
        }

        public IBoundedValue<double> FocusDepth
        {
            get
            {
                return _focusDepth;
            }
        }

        public double SkewAngle
        {
            get
            {
                return _skewAngle;
            }
            // The value goes through RoundToResolution with the 0.1 step, then is clipped into the
            // current minimum and maximum. For example, 60 becomes 45, and any value becomes 0
            // while the skew angle is read-only. A result approximately equal to the stored angle
            // raises no event.
            set
            {
                var skewAngleValue = value.RoundToResolution( MinimumSkewAngleStep );
                skewAngleValue = skewAngleValue.Clip( MinimumSkewAngle, MaximumSkewAngle );

                if (_skewAngle.AreApproximatelyEqual( skewAngleValue ))
                {
                    return;
                }

                _skewAngle = skewAngleValue;
                OnBeamGenerationParametersChanged?.Invoke();
            }
        }

        /// <summary>
        /// The range is ±45 degrees when the skew angle is editable and collapses to [0, 0]
        /// otherwise, so the setter forces 0.
        /// </summary>
        public double MinimumSkewAngle
        {
            get
            {
                if (IsSkewAngleReadonly)
                {
                    return 0;
                }

                return -45;
            }
        }

        public double MaximumSkewAngle
        {
            get
            {
                if (IsSkewAngleReadonly)
                {
                    return 0;
                }
                
                return 45;
            }
        }

        public bool IsSkewAngleReadonly
        {
            get
            {
                return GetIsSkewAngleReadonly();
            }
        }

        public int LastUsedElement
        {
            get
            {
                return _scanElements.LastUsedElement;
            }
        }

        public FocusingType FocusingDepthType
        {
            get
            {
                return _focusingDepthType;
            }
            // Types that are unchanged or not in the allowed list are ignored silently. An
            // accepted type resets focus distance and angle, then notifies both the read-only
            // state and the value of FocusDepth, since both lambdas depend on the type. Switching
            // to UnfocusedFocusing, for example, makes FocusDepth read 1000 and become read-only.
            set
            {
                if (_focusingDepthType == value)
                {
                    return;
                }

                if (!_availableFocusingDepthTypes.Contains( value ))
                {
                    return;
                }

                _focusingDepthType = value;

                InitializeFocusParametersToDefaultValues();
                _focusDepth.NotifyReadOnlyPropertyChanged();

                _focusDepth.NotifyValuePropertyChanged();
                OnBeamGenerationParametersChanged?.Invoke();
            }
        }

        public double FocusDistance
        {
            get
            {
                return _focusDistance;
            }
            set
            {
                // Clipped into [0.0005, 1000] before comparison. A value of 0 is stored as 0.0005,
                // and a result approximately equal to the current distance raises no event.
                var newValue = value.Clip( MinimumFocusDistance, MaximumFocusDistance );
                if (newValue.AreApproximatelyEqual( _focusDistance ))
                {
                    return;
                }

                _focusDistance = newValue;
                OnParameterChanged( this, EventArgs.Empty );
            }
        }

        public double FocusAngle
        {
            get
            {
                return _focusAngle;
            }
            set
            {
                // Clipped into [-90, 90], so 120 becomes 90. An unchanged result raises no event.
                var newValue = value.Clip( MinimumFocusAngle, MaximumFocusAngle );
                if (newValue.AreApproximatelyEqual( _focusAngle ))
                {
                    return;
                }

                _focusAngle = newValue;
                OnParameterChanged( this, EventArgs.Empty );
            }
        }

        public bool HasReceiver
        {
            get
            {
                return _hasReceiver;
            }
            // Half-path, true-depth and projection support all depend on the receiver flag, so the
            // allowed list is rebuilt first.
            set
            {
                if (_hasReceiver == value)
                {
                    return;
                }

                var wasHavingReceiver = _hasReceiver;
                _hasReceiver = value;
                UpdateAvailableFocusingDepthTypes();

                // Only when the receiver goes from present to absent is true-depth requested. The
                // FocusingDepthType setter applies it only if true-depth is now allowed.
                if (wasHavingReceiver)
                {
                    FocusingDepthType = FocusingType.TrueDepthFocusing;
                }
            }
        }

        public IReadOnlyCollection<FocusingType> AvailableFocusingDepthTypes
        {
            get
            {
                return _availableFocusingDepthTypes;
            }
        }

        /// <summary>
        /// Raised by effective changes of skew angle, focusing type, focus distance, focus angle
        /// and the focus depth bounded value.
        /// </summary>
        public event Action OnBeamGenerationParametersChanged;


        /// <summary>
        /// Protected so derived classes can subscribe. _velocityChanged fires on velocity
        /// replacement and on total-velocity changes, and _wedgeChanged fires on every probe
        /// assignment.
        /// </summary>
        protected event Action _velocityChanged;
        protected event Action _wedgeChanged;

        public double MinimumFocusAngle
        {
            get
            {
                return( -90.0 );
            }
        }

        public double MaximumFocusAngle
        {
            get
            {
                return( 90.0 );
            }
        }

        protected ConfigurationParameter ConfigurationParameters { get; }

        public ScanElements ScanElements
        {
            get
            {
                return _scanElements;
            }
        }

        public FormationType BeamFormationType { get; }

        /// <summary>
        /// Resolution used when rounding SkewAngle.
        /// </summary>
        public double MinimumSkewAngleStep
        {
            get
            {
                return 0.1;
            }
        }

        public double MaximumSkewAngleStep
        {
            get
            {
                return 90.0;
            }
        }

        /// <summary>
        /// Lower bound of the total velocity. It is virtual so derived parameter sets can supply
        /// another minimum.
        /// </summary>
        public virtual double GetMinimumVelocity()
        {
            return _velocity.TotalVelocity.Minimum;
        }

        /// <summary>
        /// Without a wedge, the specimen velocity serves as both media in the Snell's-law limit.
        /// The result is floored to whole degrees, so 33.9 becomes 33.
        /// </summary>
        public double GetMaximumAngle()
        {
            var specimenVelocity = _velocity.TotalVelocity.Value;
            var wedgeVelocity = (_probe.Wedge == null) ? specimenVelocity : _probe.Wedge.Velocity;

            // truncate the decimals
            return Math.Floor(SnellLaw.GetMaxRefractedAngleAccordingToSnellLaw(wedgeVelocity, specimenVelocity));
        }

        /// <summary>
        /// The source must implement IConfigurablePhasedArrayBeamGenerationParameters. Otherwise
        /// the as-cast yields null and reading its ScanElements throws NullReferenceException. The
        /// connector first elements are copied before the derived class copies the rest.
        /// </summary>
        public void CopyFromSourceParameters(ICommonBeamGenerationParameters sourceParameters)
        {
            CopySourceFirstPulser( sourceParameters as IConfigurablePhasedArrayBeamGenerationParameters );
            RealCopyFromSourceParameters( sourceParameters );
        }

        protected abstract void RealCopyFromSourceParameters(ICommonBeamGenerationParameters sourceParameters);

        /// <summary>
        /// FocusDepth is read-only in the Analysis state, so its read-only notification is raised
        /// for every state change.
        /// </summary>
        public void OnStateChanged(Model.State state)
        {
            _state = state;
            _focusDepth.NotifyReadOnlyPropertyChanged();
        }

        /// <summary>
        /// Writes through the bounded value rather than the field, so the depth reaches
        /// _focusDepthValue through the setter lambda set up in CreateFocusDepth.
        /// </summary>
        public void SetFocusDepth(double focusDepth)
        {
            _focusDepth.SetValue( focusDepth );
        }
        
        private void CopySourceFirstPulser(IConfigurablePhasedArrayBeamGenerationParameters sourceParameters)
        {
            _scanElements.SetConnectorFirstPulsingElement(sourceParameters.ScanElements.ConnectorFirstPulsingElement);
            _scanElements.SetConnectorFirstReceivingElement(sourceParameters.ScanElements.ConnectorFirstReceivingElement);
        }

        /// <summary>
        /// Returns whether the wedge velocity is higher than material velocity.
        /// </summary>
        private bool IsWedgeVelocityHigherThanSpecimenVelocity()
        {
            double wedgeVelocity = _probe.Wedge.Velocity;
            double specimenVelocity = _velocity.TotalVelocity.Value;

            return wedgeVelocity > specimenVelocity;
        }

        /// <summary>
        /// Returns whether the angles are read-only.
        /// </summary>
        protected virtual bool AreAnglesReadOnly()
        {
            // Angles are read-only only when the wedge is faster than the specimen and the floored
            // maximum refracted angle is 0.
            return IsWedgeVelocityHigherThanSpecimenVelocity() && (GetMaximumAngle() < Double.Epsilon);
        }

        /// <summary>
        /// The getter returns 1000 while unfocused and the stored depth otherwise. The setter
        /// always writes the stored depth. Read-only holds in the Analysis state or while
        /// unfocused.
        /// </summary>
        private BoundedValue<double> CreateFocusDepth()
        {
            return new BoundedValueBuilder<double>( "FocusDepth" )
                   {
                       NotificationLock = _notificationLock
                   }.SetFullBoundary(MinimalFocusDepth, MaximalFocusDepth)
                    .SetValue(
                              () =>
                              {
                                  return ( _focusingDepthType == FocusingType.UnfocusedFocusing) ? DefaultUnfocusedDepthMm : _focusDepthValue;
                              },
                              focusDepth => _focusDepthValue = focusDepth)
                    .SetUnitType( BaseUtil.Net.Unit.UnitType.Millimeter )
                    .SetReadOnly(() => ((_state == Model.State.Analysis) || (_focusingDepthType == FocusingType.UnfocusedFocusing)))
                    .BuildResult( "FocusDepth" );
        }

        /// <summary>
        /// Rebuilds the allowed types, then corrects the current type if it dropped out.
        /// </summary>
        private void UpdateAvailableFocusingDepthTypes()
        {
            _availableFocusingDepthTypes.Clear();
            var availableFocusingDepthTypes = GetCurrentAvailableFocusingDepthTypes();
            _availableFocusingDepthTypes.AddRange( availableFocusingDepthTypes );
            AdjustFocusingDepthType();
        }

        /// <summary>
        /// Writes the field directly, with no notifications and no reset of focus distance and
        /// angle. Because UnfocusedFocusing is always added first to the list, the fallback is
        /// always unfocused.
        /// </summary>
        private void AdjustFocusingDepthType()
        {
            // Try assign first available focusing depth
            if (( !_availableFocusingDepthTypes.Contains( _focusingDepthType ) ) && _availableFocusingDepthTypes.Count > 0)
            {
                _focusingDepthType = _availableFocusingDepthTypes[0];
            }
        }

        /// <summary>
        /// Order matters: unfocused, half-path, true-depth, projection. The first entry serves as
        /// the fallback in AdjustFocusingDepthType.
        /// </summary>
        private IEnumerable<FocusingType> GetCurrentAvailableFocusingDepthTypes()
        {
            var availableFocusingDepthTypes = new List<FocusingType>();
            availableFocusingDepthTypes.Add( FocusingType.UnfocusedFocusing );

            if (SupportsHalfPath())
            {
                availableFocusingDepthTypes.Add( FocusingType.HalfPathFocusing );
            }

            if (SupportsTrueDepth())
            {
                availableFocusingDepthTypes.Add( FocusingType.TrueDepthFocusing );
            }

            if (SupportProjection())
            {
                availableFocusingDepthTypes.Add( FocusingType.Projection );
            }

            return availableFocusingDepthTypes;
        }

        /// <summary>
        /// A single matrix array always allows skew. Other single or dual matrix probes allow it
        /// only with a dual wedge that passes the wedge check. Every other probe has skew
        /// read-only.
        /// </summary>
        private bool GetIsSkewAngleReadonly()
        {
            if (_probe.ProbeConfigurationType == ProbeConfigurationType.SingleMatrixArray)
            {
                return false;
            }
            
            bool skewAngleAllowed = false;

            if (_probe.IsSingleOrDualMatrixProbe)
            {
                skewAngleAllowed = _probe.Wedge is IPhasedArrayDualWedge;
                skewAngleAllowed &= !_probe.Wedge.HasInvalidWedge();
            }

            return !skewAngleAllowed;
        }

        /// <summary>
        /// Projection requires total focusing method formation. Dual phased-array probes also need
        /// a dual wedge and must not be dual linear corrosion. A single linear array is excluded on
        /// an axial bar or with a receiver, and a single matrix array is always excluded.
        /// </summary>
        private bool SupportProjection()
        {
            var isProjectionMode = BeamFormationType == FormationType.TotalFocusingMethod;
            var isAxial = _specimen.IsAxial();

            var projectionSupported = isProjectionMode;

            if (_probe.ProbeConfigurationType.IsDualPhasedArray())
            {
                projectionSupported &= _probe.Wedge.IsDual;
                projectionSupported &= !(_probe.ProbeConfigurationType == ProbeConfigurationType.DualLinearCorrosion);
            }

            if (_probe.ProbeConfigurationType == ProbeConfigurationType.SingleLinearArray && isAxial)
            {
                var isFillet = _specimen.PartType.Value == PartType.Bar;
                projectionSupported &= !isFillet;
            }

            projectionSupported &= !(_probe.ProbeConfigurationType == ProbeConfigurationType.SingleLinearArray && _hasReceiver);
            projectionSupported &= !(_probe.ProbeConfigurationType == ProbeConfigurationType.SingleMatrixArray);

            return projectionSupported;
        }

        /// <summary>
        /// Half-path is excluded for dual linear corrosion and single matrix probes. Otherwise it
        /// is allowed with no receiver, in coupling-check mode, or with a receiver on a single
        /// linear array over an axial specimen.
        /// </summary>
        private bool SupportsHalfPath()
        {
            var isCouplingCheckMode = BeamFormationType == FormationType.CouplingCheck;
            var isPipeOrBar = Specimen.IsAxial();
            var isInspectionWithSinglePhaseArrayAxial = _hasReceiver && ( _probe.ProbeConfigurationType == ProbeConfigurationType.SingleLinearArray ) && isPipeOrBar;

            var supportsHalfPath = !(_probe.ProbeConfigurationType == ProbeConfigurationType.DualLinearCorrosion) &&
                                   !(_probe.ProbeConfigurationType == ProbeConfigurationType.SingleMatrixArray) &&
                                   (!_hasReceiver || isCouplingCheckMode || isInspectionWithSinglePhaseArrayAxial);
            return supportsHalfPath;
        }

        /// <summary>
        /// The geometry test passes for a plate, for a circumferentially scanned pipe, curved plate
        /// or bar, or for a non-bar axial specimen in total focusing mode. A single matrix probe,
        /// or a receiver outside coupling check, then rules it out. For example, a plate with a
        /// receiver in total focusing mode gives false.
        /// </summary>
        private bool SupportsTrueDepth()
        {
            var isInspectionMode = BeamFormationType == FormationType.TotalFocusingMethod;
            var isCouplingCheckMode = BeamFormationType == FormationType.CouplingCheck;

            var isPipeOrBar = _specimen.IsAxial();
            var isPipe = _specimen.PartType.Value == PartType.Pipe || _specimen.PartType.Value == PartType.CurvedPlate;
            var isFillet = _specimen.PartType.Value == PartType.Bar;
            var isFlatSpecimen = _specimen.PartType.Value == PartType.Plate;

            var isInspPipeInCrossSectionOrientation = isPipe && _specimen.Pipe.ScanOrientation.Value == ScanOrientation.Circumferential;
            var isInspBarInCrossSectionOrientation = isFillet && _specimen.Bar.ScanOrientation.Value == ScanOrientation.Circumferential;

            
            var supportsTrueDepth = (( isPipeOrBar && isInspectionMode && !isFillet ) ||
                                     isFlatSpecimen ||
                                     isInspPipeInCrossSectionOrientation ||
                                     isInspBarInCrossSectionOrientation);

            var trueDepthSupported = supportsTrueDepth && !(_probe.ProbeConfigurationType == ProbeConfigurationType.SingleMatrixArray) && (!_hasReceiver || isCouplingCheckMode);

            return trueDepthSupported;
        }

        private void OnVelocityChanged(object s, EventArgs e)
        {
            _velocityChanged?.Invoke();
        }

        private void SetDefaultParametersForDualLinearInspection()
        {
            FocusingDepthType = FocusingType.HalfPathFocusing;
            _scanElements.ElementAperture.Value = _scanElements.ElementAperture.Maximum;
        }

        private void SetDefaultParametersForDualLinearCorrosionInspection()
        {
            // Last element goes to its maximum and aperture to 5. The footprint is 2 for
            // non-contiguous elements and 1 otherwise. The focus depth is then set to the specimen
            // thickness expressed in FocusDepth's unit.
            _scanElements.LastElement.Value = _scanElements.LastElement.Maximum;
            _scanElements.ElementAperture.Value = 5;
            _scanElements.ProbeFootprint = (uint)( _probe.AreElementsNonContiguous ? 2 : 1 );
            FocusingDepthType = FocusingType.HalfPathFocusing;
            SetDefaultFocusDepth();
        }

        private void SetDefaultFocusDepth()
        {
            _focusDepth.SetValue( GeometryUtils.GetThicknessIn( this.Specimen, FocusDepth.Unit ) );
        }

        private void AdjustSkewAngle()
        {
            // Re-assigns through the setter so the current angle is rounded and clipped to the new
            // probe's range. For example, 30 becomes 0 once skew turns read-only.
            SkewAngle = _skewAngle;
        }

        /// <summary>
        /// Writes the fields directly, bypassing the clipping and change notification of the
        /// FocusDistance and FocusAngle setters. Projection starts at the minimum distance, and
        /// every other type starts at distance 0, with angle 0 in both cases.
        /// </summary>
        private void InitializeFocusParametersToDefaultValues()
        {
            var isProjectionType = _focusingDepthType == FocusingType.Projection;

            if (isProjectionType)
            {
                _focusDistance = MinimumFocusDistance;
                _focusAngle = 0.0;
            }
            else
            {
                _focusDistance = 0.0;
                _focusAngle = 0.0;
            }
        }
    }
}
