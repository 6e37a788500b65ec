/*
 * Holds the editable settings of a linear phased-array beam (element range, aperture, step,
 * refracted angle and focus depth) on top of the shared phased-array base. Element values come
 * from the ScanElements passed in, while the refracted angle is a bounded value built here; its
 * limits are queried through delegates from the probe's maximum angle, and its read-only state
 * combines the at-zero formation, the base rules and state constraints. ExtractSetup and
 * ApplySetup snapshot and restore these values, and CompareSetupAndRaise re-raises change
 * notifications for those that differ from a snapshot. Both constructors register event handlers
 * and constraint listeners, which Dispose removes.
 */
using System;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.PhasedArray;
using Minoza.BusinessCore.Programming;
using Minoza.BusinessCore.Programming.StateConstraints;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Setup.FocalLaws;
using Minoza.BusinessCore.Specimen;
using IVelocity = Minoza.BusinessCore.Specimen.IVelocity;
using Minoza.Model;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.MultiElement;
using static Minoza.BusinessCore.FocalLaws.DefaultBeamGenerationParametersFactory;

namespace Minoza.BusinessCore.FocalLaws
{
    internal class LinearBeamGenerationParameters : PhasedArrayBeamGenerationParameters,
                                                    ILinearBeamGenerationParameters,
                                                    IConstraintChangeListener
    {
        /// <summary>
        /// Owned by this instance and disposed in Dispose.
        /// </summary>
        private readonly BoundedValue<double> _beamRefractedAngle;
        /// <summary>
        /// Listener returned by SetReadOnlyFor, kept only so Dispose can remove it from the
        /// constraint registry.
        /// </summary>
        private readonly IConstraintChangeListener _beamRefractedAngleReadOnlyListener;
        /// <summary>
        /// Last read-only status seen, so OnWedgeOrVelocityChanged raises a notification only when
        /// the status flips.
        /// </summary>
        private bool _lastReadOnlyStatus;

        public IBoundedValue<double> BeamRefractedAngle
        {
            get { return _beamRefractedAngle; }
        }

        /// <summary>
        /// The element values are forwarded from the ScanElements given to the constructor.
        /// </summary>
        public IBoundedValue<int> FirstElement
        {
            get { return _scanElements.FirstElement; }
        }

        public IBoundedValue<int> LastElement
        {
            get { return _scanElements.LastElement; }
        }

        public IBoundedValue<double> ElementStep
        {
            get { return _scanElements.ElementStep; }
        }

        public IBoundedValue<int> ElementAperture
        {
            get { return _scanElements.ElementAperture; }
        }

        /// <summary>
        /// True for LinearAtZero and CouplingCheck; such beams start at angle 0 and keep the angle
        /// read-only.
        /// </summary>
        internal bool IsAtZero
        {
            get { return _formationType == FormationType.LinearAtZero || _formationType == FormationType.CouplingCheck; }
        }

        /// <summary>
        /// Written through the setter callback given to SetReadOnly, and folded into
        /// AreAnglesReadOnly.
        /// </summary>
        private bool _isReadOnly;

        /// <summary>
        /// Can be overwritten by ApplySetup, which changes what IsAtZero reports afterwards.
        /// </summary>
        private FormationType _formationType;

        public LinearBeamGenerationParameters(INotificationLock notificationLock,
                                              IPhasedArrayProbe probe,
                                              IProbePositioning probePositioning,
                                              IVelocity velocity,
                                              ISpecimen specimen,
                                              ScanElements scanElements,
                                              FocusingType focusingDepthType,
                                              ConfigurationParameter configParams,
                                              FormationType formationType,
                                              State state)
          : base(notificationLock, formationType, probe, probePositioning, velocity, specimen, scanElements, focusingDepthType, configParams, state)
        {
            // The element properties and RegisterEvents dereference scanElements, so null is
            // rejected before they run.
            if (scanElements == null)
            {
                throw new ArgumentNullException("scanElements");
            }
            _formationType = formationType;

            // Delegated boundaries are evaluated on query, so the limits follow the probe's
            // current maximum angle; the start is 0 at zero and 45 otherwise.
            _beamRefractedAngle = new BoundedValueBuilder<double>("LinearBeamGenerationParameters") { NotificationLock = _notificationLock }
              .SetDelegatedBoundary(GetMinimalBeamRefractedAngle, GetMaximalBeamRefractedAngle)
              .SetValue(GetDefaultBeamRefractedAngle(IsAtZero))
              .SetUnitType(UnitType.Degree)
              .SetReadOnly(AreAnglesReadOnly, b => _isReadOnly = b)
              .SetFixedResolution(RefractedAngleResolution)
              .BuildResult("BeamRefractedAngle");


            // Captured after the value is built so the first wedge or velocity event compares
            // against a real status.
            _lastReadOnlyStatus = _beamRefractedAngle.IsReadOnly;

            RegisterEvents();
            // Makes the angle follow the PhasedArrayTechnology constraint.
            _beamRefractedAngleReadOnlyListener = StateConstraintUtility.SetReadOnlyFor(ConfigurationParameters.DataProgramming.Capabilities.Constraints,
                                                                                        _beamRefractedAngle,
                                                                                        ConstraintField.PhasedArrayTechnology);
            // Registers this object so constraint changes also update the element step read-only
            // state.
            ConfigurationParameters.DataProgramming.Capabilities.Constraints.ConstraintChangeRegistry.AddChangeListener(this);

            // Coupling-check defaults are applied only on this constructor, not on the copy
            // constructor.
            if (BeamFormationType == FormationType.CouplingCheck)
            {
                SetDefaultParameterForCouplingCheck(probe);
            }
        }

        /// <summary>
        /// Copies the angle's value, unit and resolution from other, but its bounds are delegated
        /// to this instance's probe maximum angle.
        /// </summary>
        public LinearBeamGenerationParameters(LinearBeamGenerationParameters other) : base(other)
        {
            _formationType = other.BeamFormationType;

            _beamRefractedAngle = new BoundedValueBuilder<double>(".ctor") { NotificationLock = other._notificationLock }
              .SetDelegatedBoundary(GetMinimalBeamRefractedAngle, GetMaximalBeamRefractedAngle)
              .SetValue(other.BeamRefractedAngle.Value)
              .SetUnitType(other.BeamRefractedAngle.Unit)
              .SetReadOnly(AreAnglesReadOnly, b => _isReadOnly = b)
              .SetFixedResolution(other.BeamRefractedAngle.Resolution)
              .BuildResult("LinearBeamGenerationParameters.BeamRefractedAngle");

            _lastReadOnlyStatus = _beamRefractedAngle.IsReadOnly;

            RegisterEvents();
            _beamRefractedAngleReadOnlyListener = StateConstraintUtility.SetReadOnlyFor(ConfigurationParameters.DataProgramming.Capabilities.Constraints,
                                                                                        _beamRefractedAngle,
                                                                                        ConstraintField.PhasedArrayTechnology);
            ConfigurationParameters.DataProgramming.Capabilities.Constraints.ConstraintChangeRegistry.AddChangeListener(this);
        }

        /// <summary>
        /// Both listeners are removed before the angle is disposed, then the base releases its own
        /// resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                ConfigurationParameters.DataProgramming.Capabilities.Constraints.ConstraintChangeRegistry.RemoveChangeListener(_beamRefractedAngleReadOnlyListener);
                ConfigurationParameters.DataProgramming.Capabilities.Constraints.ConstraintChangeRegistry.RemoveChangeListener(this);
                _beamRefractedAngle.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// For example, a LinearAtZero beam starts at 0 degrees and a Linear beam at 45.
        /// </summary>
        private static double GetDefaultBeamRefractedAngle(bool isAtZero)
        {
            return isAtZero ? DefaultBeamRefractedAngleAtZero : DefaultBeamRefractedAngle;
        }

        /// <summary>
        /// Focusing and formation types are converted to the setup's own enum types; ApplySetup
        /// converts them back.
        /// </summary>
        public LinearBeamFormationSetup ExtractSetup()
        {
            return new LinearBeamFormationSetup
            {
                FirstElement = FirstElement.Value,
                LastElement = LastElement.Value,
                ElementAperture = ElementAperture.Value,
                ElementStep = ElementStep.Value,
                BeamRefractedAngle = BeamRefractedAngle.Value,
                FocusDepth = FocusDepth.Value,
                FocusingDepthType = FocusingDepthType.Convert(),
                FormationType = _formationType.Convert()
            };
        }

        /// <summary>
        /// Integer values are compared exactly and doubles approximately, so tiny rounding
        /// differences raise no notification.
        /// </summary>
        public void CompareSetupAndRaise(LinearBeamFormationSetup backup)
        {
            if (_scanElements.FirstElement.Value != backup.FirstElement)
            {
                _scanElements.FirstElement.NotifyValuePropertyChanged();
            }
            if (_scanElements.LastElement.Value != backup.LastElement)
            {
                _scanElements.LastElement.NotifyValuePropertyChanged();
            }
            if (_scanElements.ElementAperture.Value != backup.ElementAperture)
            {
                _scanElements.ElementAperture.NotifyValuePropertyChanged();
            }
            if (!Comparison.AreApproximatelyEqual(_scanElements.ElementStep.Value, backup.ElementStep))
            {
                _scanElements.ElementStep.NotifyValuePropertyChanged();
            }
            if (!Comparison.AreApproximatelyEqual(_beamRefractedAngle.Value, backup.BeamRefractedAngle))
            {
                _beamRefractedAngle.NotifyValuePropertyChanged();
            }
            if (!Comparison.AreApproximatelyEqual(_focusDepth.Value, backup.FocusDepth))
            {
                _focusDepth.NotifyValuePropertyChanged();
            }
        }

        /// <summary>
        /// The formation type is set first so that IsAtZero, read when setting the read-only flag,
        /// reflects the new setup; the element values are set together through one call.
        /// </summary>
        public void ApplySetup(LinearBeamFormationSetup newSetup)
        {
            _formationType = newSetup.FormationType.Convert();
            _focusDepth.SetValue(newSetup.FocusDepth);
            _scanElements.SetAllLinearValuesAtOnce(newSetup.FirstElement, newSetup.LastElement, newSetup.ElementAperture, newSetup.ElementStep);
            _beamRefractedAngle.SetValue(newSetup.BeamRefractedAngle);
            _beamRefractedAngle.IsReadOnly = IsAtZero;
            FocusingDepthType = newSetup.FocusingDepthType.Convert();
        }

        /// <summary>
        /// Without a wedge the specimen's minimum total velocity is returned; with one, Snell's law
        /// gives the minimum velocity from the wedge velocity and the current refracted angle.
        /// </summary>
        public override double GetMinimumVelocity()
        {
            if (Probe.Wedge == null)
            {
                return Velocity.TotalVelocity.Minimum;
            }
            double refractedAngle = BeamRefractedAngle.Value;
            return SnellLaw.GetMinimumVelocityAccordingToSnellLaw(Probe.Wedge.Velocity, refractedAngle);
        }

        /// <summary>
        /// The cast throws InvalidCastException if the source is not linear parameters; copying
        /// goes through a full setup snapshot.
        /// </summary>
        protected override void RealCopyFromSourceParameters(ICommonBeamGenerationParameters sourceParameters)
        {
            LinearBeamFormationSetup setup = ((LinearBeamGenerationParameters)sourceParameters).ExtractSetup();
            ApplySetup(setup);
        }

        /// <summary>
        /// Read-only when the beam is at zero, the base rules require it, or the read-only setter
        /// stored true.
        /// </summary>
        protected override bool AreAnglesReadOnly()
        {
            return IsAtZero || base.AreAnglesReadOnly() || _isReadOnly;
        }

        /// <summary>
        /// For example, a maximum angle of 70 gives [-70, 70], while 95 is clamped to [-89, 89].
        /// </summary>
        private double GetMinimalBeamRefractedAngle()
        {
            return Math.Max(-GetMaximumAngle(), MinimalBeamRefractedAngle);
        }

        private double GetMaximalBeamRefractedAngle()
        {
            return Math.Min(GetMaximumAngle(), MaximalBeamRefractedAngle);
        }

        private void RegisterEvents()
        {
            _wedgeChanged += OnWedgeOrVelocityChanged;
            _velocityChanged += OnWedgeOrVelocityChanged;
            _beamRefractedAngle.ValueChanged += OnParameterChanged;
            _scanElements.FirstElement.ValueChanged += OnParameterChanged;
            _scanElements.ElementAperture.ValueChanged += OnParameterChanged;
            _scanElements.ElementStep.ValueChanged += OnParameterChanged;
            _scanElements.LastElement.ValueChanged += OnParameterChanged;
        }

        /// <summary>
        /// Read-only status depends on the wedge and velocity, so it is rechecked on each change
        /// and notified only when it differs.
        /// </summary>
        private void OnWedgeOrVelocityChanged()
        {
            bool currentReadOnlyStatus = _beamRefractedAngle.IsReadOnly;
            if (_lastReadOnlyStatus != currentReadOnlyStatus)
            {
                _beamRefractedAngle.NotifyReadOnlyPropertyChanged();
            }

            _lastReadOnlyStatus = currentReadOnlyStatus;
        }

        /// <summary>
        /// Returns whether the element step still has subscribers, as reported by HasSubscribers.
        /// </summary>
        public bool OnStateConstraintsChanged(IStateConstraints newConstraints)
        {
            SetScanElementStepConstraint(newConstraints);
            return _scanElements.ElementStep.HasSubscribers();
        }

        /// <summary>
        /// The element step becomes read-only, with the extra flag set, whenever
        /// PhasedArrayTechnology is anything other than Enabled.
        /// </summary>
        private void SetScanElementStepConstraint(IStateConstraints newConstraints)
        {
            Constraint phasedArrayTechnology = newConstraints.GetConstraint(ConstraintField.PhasedArrayTechnology);
            StateConstraintUtility.SetReadOnlyFor(newConstraints, _scanElements.ElementStep, ConstraintField.PhasedArrayTechnology);

            _scanElements.ChangeAdditionalScanElementStepReadOnlyFlag(phasedArrayTechnology != Constraint.Enabled);
        }
    }
}
