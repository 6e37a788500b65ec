using System;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.FocalLaws
{
    /// <summary>
    /// Class that represents the scan angles
    /// </summary>
    public class ScanAngles
    {
        public const double MinimalFirstBeamRefractedAngle = -89;
        public const double MaximalLastBeamRefractedAngle = 89;

        public const double MinimalRefractedAngleStep = 0.1;
        public const double MaximalRefractedAngleStep = 178;

        public const double RefractedAngleResolution = 0.1;
        public const double RefractedAngleStepResolution = 0.1;

        public const double MaximalSectorialFirstBeamRefractedAngle = 89;
        public const double MinimalSectorialLastBeamRefractedAngle = -89;
        public const int MinimalSectorialLawQuantity = 1;

        public const double MaximalCompoundFirstBeamRefractedAngle = 88;
        public const double MinimalCompoundLastBeamRefractedAngle = -88;
        public const int MinimalCompoundLawQuantity = 2;

        public const double DefaultSectorialFirstBeamRefractedAngle = 40;
        public const double DefaultLateralSectorialFirstBeamRefractedAngle = 54;
        public const double DefaultLateralSectorialLastBeamRefractedAngle = 54;
        public const double DefaultLateralSectorialFirstBeamSkewAngle = -30;
        public const double DefaultLateralSectorialLastBeamSkewAngle = 30;
        public const double DefaultCompoundFirstBeamRefractedAngle = 40;
        public const double DefaultSectorialLastBeamRefractedAngle = 70;
        public const double DefaultCompoundLastBeamRefractedAngle = 70;
        public const double DefaultRefractedAngleStep = 1;
        public const double DefaultAngleResolution = 0.1;
        public const double MinimumSkewAngle = -45;
        public const double MaximumSkewAngle = 45;
        public const double MinimumFocusAngle = -90;
        public const double MaximumFocusAngle = 90;
        public const double MinimumSkewAngleStep = 0.1;
        public const double MaximumSkewAngleStep = 90;

        private readonly INotificationLock _notificationLock;
        private readonly FormationType _beamFormationType;
        private double _firstBeamRefractedAngleValue;
        private double _lastBeamRefractedAngleValue;
        private double _beamRefractedAngleStepValue = DefaultRefractedAngleStep;
        private double _firstBeamSkewAngle;
        private double _lastBeamSkewAngle;
        private double _beamSkewAngleStep = 1;
        private double _firstBeamMaximalValue;
        private readonly int _minimalLawQuantity;
        private double _lastBeamMinimalValue;
        private Func<double> _delegateGetMaximumAngle;

        private readonly Action<double> _setBeamRefractedAngleStep;
        private readonly Action _updateFirstBeamRefractedLimits;
        private readonly Action _updateLastBeamRefractedAngleLimits;

        private bool _areAnglesReadOnly;
        private bool _isFirstAngleStateConstrained;
        private bool _isLastAngleStateConstrained;
        private bool _isAngleStepStateConstrained;

        /// <summary>
        /// Gets the FirstBeamRefraction
        /// </summary>
        public BoundedValue<double> FirstBeamRefractedAngle { get; }

        /// <summary>
        /// Gets the LastBeamRefraction
        /// </summary>
        public BoundedValue<double> LastBeamRefractedAngle { get; }

        /// <summary>
        /// Gets the FirstBeamSkewAngle.
        /// </summary>
        public double FirstBeamSkewAngle => _firstBeamSkewAngle;

        /// <summary>
        /// Gets the LastBeamSkewAngle.
        /// </summary>
        public double LastBeamSkewAngle => _lastBeamSkewAngle;

        /// <summary>
        /// Gets the Angle Step
        /// </summary>
        public BoundedValue<double> BeamRefractedAngleStep { get; }

        /// <summary>
        /// Gets the BeamSkewAngleStep.
        /// </summary>
        public double BeamSkewAngleStep => _beamSkewAngleStep;

        /// <summary>
        /// Initializes a new instance of the <see cref="ScanAngles"/> class.
        /// </summary>
        /// <param name="beamFormationType">The type of beam used to compute the angles</param>
        /// <param name="notificationLock">notification lock used to prevent unnecessary notification</param>
        public ScanAngles(FormationType beamFormationType, INotificationLock notificationLock) : this(beamFormationType, notificationLock, null) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScanAngles"/> class.
        /// </summary>
        /// <param name="beamFormationType">The type of beam used to compute the angles</param>
        /// <param name="notificationLock">notification lock used to prevent unnecessary notification</param>
        /// <param name="delegateGetMaximumAngle">delegate used to retrieve the maximal angle value of the delegate bounds</param>
        public ScanAngles(FormationType beamFormationType, INotificationLock notificationLock, Func<double> delegateGetMaximumAngle)
        {
            // With no delegate, the maximum reported is 88 + 2 = 90, so the limits fall back to
            // the fixed ±89 bounds.
            _delegateGetMaximumAngle = delegateGetMaximumAngle ?? (() => MaximalCompoundFirstBeamRefractedAngle + 2f);

            _beamFormationType = beamFormationType;
            // Each formation type fixes its own defaults, limit values, minimal law quantity and
            // the limit and step handlers used later; only sectorial, lateral sectorial and
            // compound are accepted.
            switch (beamFormationType)
            {
                case FormationType.Sectorial:
                    _firstBeamRefractedAngleValue = DefaultSectorialFirstBeamRefractedAngle;
                    _lastBeamRefractedAngleValue = DefaultSectorialLastBeamRefractedAngle;
                    _lastBeamMinimalValue = MinimalSectorialLastBeamRefractedAngle;
                    _firstBeamMaximalValue = MaximalSectorialFirstBeamRefractedAngle;
                    _minimalLawQuantity = MinimalSectorialLawQuantity;
                    _setBeamRefractedAngleStep = SetSectorialBeamRefractedAngleStep;
                    _updateFirstBeamRefractedLimits = UpdateSectorialFirstBeamRefractedLimits;
                    _updateLastBeamRefractedAngleLimits = UpdateSectorialLastBeamRefractedAngleLimits;
                    break;
                // Lateral sectorial uses the sectorial limits and handlers and also starts with a
                // skew sweep of -30 to 30 around a fixed refracted angle of 54.
                case FormationType.LateralSectorial:
                    _firstBeamRefractedAngleValue = DefaultLateralSectorialFirstBeamRefractedAngle;
                    _lastBeamRefractedAngleValue = DefaultLateralSectorialLastBeamRefractedAngle;
                    _lastBeamMinimalValue = MinimalSectorialLastBeamRefractedAngle;
                    _firstBeamMaximalValue = MaximalSectorialFirstBeamRefractedAngle;
                    _minimalLawQuantity = MinimalSectorialLawQuantity;
                    _setBeamRefractedAngleStep = SetSectorialBeamRefractedAngleStep;
                    _updateFirstBeamRefractedLimits = UpdateSectorialFirstBeamRefractedLimits;
                    _updateLastBeamRefractedAngleLimits = UpdateSectorialLastBeamRefractedAngleLimits;
                    _firstBeamSkewAngle = DefaultLateralSectorialFirstBeamSkewAngle;
                    _lastBeamSkewAngle = DefaultLateralSectorialLastBeamSkewAngle;
                    break;
                // Compound needs at least two laws, so its first and last limits keep one step
                // apart.
                case FormationType.Compound:
                    _firstBeamRefractedAngleValue = DefaultCompoundFirstBeamRefractedAngle;
                    _lastBeamRefractedAngleValue = DefaultCompoundLastBeamRefractedAngle;
                    _lastBeamMinimalValue = MinimalCompoundLastBeamRefractedAngle;
                    _firstBeamMaximalValue = MaximalCompoundFirstBeamRefractedAngle;
                    _minimalLawQuantity = MinimalCompoundLawQuantity;
                    _setBeamRefractedAngleStep = SetCompoundBeamRefractedAngleStep;
                    _updateFirstBeamRefractedLimits = UpdateCompoundFirstBeamRefractedLimits;
                    _updateLastBeamRefractedAngleLimits = UpdateCompoundLastBeamRefractedAngleLimits;
                    break;
                case FormationType.Conventional:
                    throw new InvalidOperationException();
                case FormationType.TotalFocusingMethod:
                    throw new InvalidOperationException();
                case FormationType.Custom:
                    throw new InvalidOperationException();
                default:
                    throw new InvalidOperationException();
            }
            // The lock must be assigned before the bounded values are built, since each builder
            // captures it.
            _notificationLock = notificationLock;
            FirstBeamRefractedAngle = CreateFirstBeamRefractedAngle();
            LastBeamRefractedAngle = CreateLastBeamRefractedAngle();
            BeamRefractedAngleStep = CreateBeamRefractedAngleStep();
        }

        /// <summary>
        /// construct from another instance
        /// </summary>
        /// <param name="scanAngles">instance to construct from</param>
        public ScanAngles(ScanAngles scanAngles)
            : this(scanAngles._beamFormationType, scanAngles._notificationLock)
        {
            _firstBeamRefractedAngleValue = scanAngles._firstBeamRefractedAngleValue;
            _lastBeamRefractedAngleValue = scanAngles._lastBeamRefractedAngleValue;
            _beamRefractedAngleStepValue = scanAngles._beamRefractedAngleStepValue;
            // A copied step is snapped to the 0.1 resolution; for example 1.04 becomes 1.0.
            AdjustAngleStepToMinimumResolution();
            _firstBeamMaximalValue = scanAngles._firstBeamMaximalValue;
            _minimalLawQuantity = scanAngles._minimalLawQuantity;
            _lastBeamMinimalValue = scanAngles._lastBeamMinimalValue;
            _delegateGetMaximumAngle = scanAngles._delegateGetMaximumAngle;
        }

        /// <summary>
        /// Sets the value of the firstBeamSkewAngle and adjust the last, if needed.
        /// </summary>
        /// <param name="value">a double that specifies the first skew angle.</param>
        public void SetFirstBeamSkewAngle(double value)
        {
            // Clipping to ±45 first, then raising the last angle, keeps first <= last after the
            // call.
            _firstBeamSkewAngle = Clipping.Clip(value, MinimumSkewAngle, MaximumSkewAngle);
            _lastBeamSkewAngle = System.Math.Max(_lastBeamSkewAngle, _firstBeamSkewAngle);
        }

        /// <summary>
        /// Sets the value of the lastBeamSkewAngle and adjust the first, if needed.
        /// </summary>
        /// <param name="value">a double that specifies the last skew angle.</param>
        public void SetLastBeamSkewAngle(double value)
        {
            // Clipping to ±45 first, then lowering the first angle, keeps first <= last after the
            // call.
            _lastBeamSkewAngle = Clipping.Clip(value, MinimumSkewAngle, MaximumSkewAngle);
            _firstBeamSkewAngle = System.Math.Min(_lastBeamSkewAngle, _firstBeamSkewAngle);
        }

        /// <summary>
        /// Sets the value of the BeamSkewAngleStep.
        /// </summary>
        /// <param name="value">a double that specifies the step between 2 beam skewAngles.</param>
        public void SetBeamSkewAngleStep(double value)
        {
            // The value is stored as given, with no check against the skew step constants.
            _beamSkewAngleStep = value;
        }

        /// <summary>
        /// Sets the maximum angle delegate
        /// </summary>
        /// <param name="delegateGetMaximumAngle">delegate called to retrieve the compound maximal angle value to report</param>
        public void SetMaximumAngleDelegate(Func<double> delegateGetMaximumAngle)
        {
            _delegateGetMaximumAngle = delegateGetMaximumAngle;
        }

        /// <summary>
        /// Sets whether or not the <see cref="FirstBeamRefractedAngle"/>, <see cref="LastBeamRefractedAngle"/>, and
        /// <see cref="BeamRefractedAngleStep"/> should be read-only, without sending out notifications.
        /// </summary>
        /// <param name="areAnglesReadOnly">boolean to interpret whether angles should be read-only</param>
        public void SetAnglesAreReadonlyWithNoNotifications(bool areAnglesReadOnly)
        {
            // Returning early when the state is unchanged avoids sending read-only notifications
            // that change nothing.
            if (_areAnglesReadOnly == areAnglesReadOnly)
            {
                return;
            }

            _areAnglesReadOnly = areAnglesReadOnly;
            FirstBeamRefractedAngle.NotifyReadOnlyPropertyChanged();
            LastBeamRefractedAngle.NotifyReadOnlyPropertyChanged();
            BeamRefractedAngleStep.NotifyReadOnlyPropertyChanged();
        }

        /// <summary>
        /// Sets all values together and notifies only once
        /// </summary>
        /// <param name="firstAngle">angle to represent the first beam refraction angle</param>
        /// <param name="lastAngle">angle to represent the last beam refraction angle</param>
        /// <param name="angleStep">angle increment between beam angles</param>
        public void SetAllValuesAtOnce(double firstAngle, double lastAngle, double angleStep)
        {
            // The notifiers are disposed after the values are set, so each bounded value reports
            // at most one change for the whole update.
            using (var firstBeamNotifier = new NotifyIfObservableValueChanged<double>(FirstBeamRefractedAngle))
            using (var lastBeamNotifier = new NotifyIfObservableValueChanged<double>(LastBeamRefractedAngle))
            using (var angleStepNotifier = new NotifyIfObservableValueChanged<double>(BeamRefractedAngleStep))
            {
                ValidateAndSetValues(firstAngle, lastAngle, angleStep);
            }
        }

        /// <summary>
        /// set angle to sector default and notify
        /// </summary>
        public void ResetAnglesToSectorialDefaults()
        {
            ResetAnglesToDefaults(DefaultSectorialFirstBeamRefractedAngle, DefaultSectorialLastBeamRefractedAngle);
        }

        /// <summary>
        /// set angle to compound default and notify
        /// </summary>
        public void ResetAnglesToCompoundDefaults()
        {
            ResetAnglesToDefaults(DefaultCompoundFirstBeamRefractedAngle, DefaultCompoundLastBeamRefractedAngle);
        }

        /// <summary>
        /// Applies the given default angles with the default step and notifies each changed value
        /// once.
        /// </summary>
        private void ResetAnglesToDefaults(double firstAngle, double lastAngle)
        {
            using (var firstBeamNotifier = new NotifyIfObservableValueChanged<double>(FirstBeamRefractedAngle))
            using (var lastBeamNotifier = new NotifyIfObservableValueChanged<double>(LastBeamRefractedAngle))
            using (var angleStepNotifier = new NotifyIfObservableValueChanged<double>(BeamRefractedAngleStep))
            {
                // Read-only is lifted only while the defaults are applied and is then restored, so
                // a reset succeeds even when the angles are locked.
                var curState = _areAnglesReadOnly;
                _areAnglesReadOnly = false;
                try
                {
                    ValidateAndSetValues(firstAngle, lastAngle, DefaultRefractedAngleStep);
                }
                finally
                {
                    _areAnglesReadOnly = curState;
                }
            }
        }

        /// <summary>
        /// Sets all values together and don't notify
        /// </summary>
        /// <param name="firstAngle">angle to represent the first beam refraction angle</param>
        /// <param name="lastAngle">angle to represent the last beam refraction angle</param>
        /// <param name="angleStep">angle increment between beam angles</param>
        public void SetAllValuesAtOnceWithoutNotifying(double firstAngle, double lastAngle, double angleStep)
        {
            ValidateAndSetValues(firstAngle, lastAngle, angleStep);
        }

        /// <summary>
        /// internal function that allow to set all values at once and validate
        /// </summary>
        /// <param name="firstAngle">angle to represent the first beam refraction angle</param>
        /// <param name="lastAngle">angle to represent the last beam refraction angle</param>
        /// <param name="angleStep">angle increment between beam angles</param>
        internal void ValidateAndSetValues(double firstAngle, double lastAngle, double angleStep)
        {
            // While read-only, setting the same values within tolerance does nothing, and any
            // other values throw.
            if (_areAnglesReadOnly)
            {
                if (!Comparison.AreApproximatelyEqual(firstAngle, _firstBeamRefractedAngleValue) ||
                    !Comparison.AreApproximatelyEqual(lastAngle, _lastBeamRefractedAngleValue) ||
                    !Comparison.AreApproximatelyEqual(angleStep, _beamRefractedAngleStepValue))
                {
                    throw new InvalidOperationException("Angles are currently read-only");
                }

                return;
            }

            // The old values are kept so that a rejected request leaves the instance unchanged.
            var firstAngleBackup = _firstBeamRefractedAngleValue;
            var lastAngleBackup = _lastBeamRefractedAngleValue;
            var angleStepBackup = _beamRefractedAngleStepValue;
            _firstBeamRefractedAngleValue = firstAngle;
            _lastBeamRefractedAngleValue = lastAngle;
            _beamRefractedAngleStepValue = angleStep;
            UpdateBeamRefractedAngleLimitsAndValues();

            // The request is accepted only if the limit and aliasing pass leaves every value
            // within 1e-6 of the input. Values that would need adjusting are rejected instead of
            // being silently moved.
            if (!Comparison.AreApproximatelyEqual(_firstBeamRefractedAngleValue, firstAngle, 1e-6) ||
                !Comparison.AreApproximatelyEqual(_lastBeamRefractedAngleValue, lastAngle, 1e-6) ||
                !Comparison.AreApproximatelyEqual(_beamRefractedAngleStepValue, angleStep, 1e-6))
            {
                _firstBeamRefractedAngleValue = firstAngleBackup;
                _lastBeamRefractedAngleValue = lastAngleBackup;
                _beamRefractedAngleStepValue = angleStepBackup;
                // The limits are recomputed from the restored step, because the failed pass may
                // have moved them.
                _updateFirstBeamRefractedLimits();
                _updateLastBeamRefractedAngleLimits();
                throw new ArgumentException("One or more of the angle values need to be adjusted");
            }
        }

        /// <summary>
        /// internal function that allow to set up the configuration of the bounded values
        /// and adjust the value based on the new limits. Notification are not fired.
        /// </summary>
        internal void UpdateBeamRefractedAngleLimitsAndValues()
        {
            // The limits are set before the values so that the value updates read the new Minimum
            // and Maximum.
            _updateFirstBeamRefractedLimits();
            _updateLastBeamRefractedAngleLimits();
            UpdateFirstBeamRefractedAngle();
            UpdateLastBeamRefractedAngle();
        }

        /// <summary>
        /// create instance
        /// </summary>
        private BoundedValue<double> CreateFirstBeamRefractedAngle()
        {
            return
                new BoundedValueBuilder<double>("CreateFirstBeamRefractedAngle")
                    {
                        NotificationLock = _notificationLock
                    }.SetDelegatedBoundary(GetMinimalFirstBeamRefractedAngle, () => _firstBeamMaximalValue)
                    .SetValue(() => _firstBeamRefractedAngleValue, SetFirstBeamRefractedAngle)
                    .SetFixedResolution(RefractedAngleResolution)
                    .SetUnitType(UnitType.Degree)
                    .SetReadOnly(() => _areAnglesReadOnly || _isFirstAngleStateConstrained,
                        b => _isFirstAngleStateConstrained = b).BuildResult("ScanAngles.FirstBeamRefractedAngle");
        }

        /// <summary>
        /// set the first beam refracted angle
        /// </summary>
        /// <param name="firstAngle">the first beam refracted angle</param>
        private void SetFirstBeamRefractedAngle(double firstAngle)
        {
            // A change to the first angle can move the last angle to keep it on the step grid, so
            // the last value's notification is wrapped here too.
            using (var lastBeamNotifier = new NotifyIfObservableValueChanged<double>(LastBeamRefractedAngle))
            {
                _firstBeamRefractedAngleValue = firstAngle;
                UpdateLastBeamRefractedAngle();
            }
        }

        /// <summary>
        /// delegate to get the minimal refracted angle
        /// </summary>
        /// <returns>the minimal refracted angle</returns>
        private double GetMinimalFirstBeamRefractedAngle()
        {
            // The delegate maximum is mirrored to give the lower limit, clamped to -89. For
            // example, a maximum of 60 gives -60, and a maximum of 90 gives -89.
            return System.Math.Max(-_delegateGetMaximumAngle(), MinimalFirstBeamRefractedAngle);
        }

        /// <summary>
        /// create instance
        /// </summary>
        private BoundedValue<double> CreateLastBeamRefractedAngle()
        {
            return
                new BoundedValueBuilder<double>("CreateLastBeamRefractedAngle")
                    {
                        NotificationLock = _notificationLock
                    }.SetDelegatedBoundary(() => _lastBeamMinimalValue, GetMaximalLastBeamRefractedAngle)
                    .SetValue(() => _lastBeamRefractedAngleValue, SetLastBeamRefractedAngle)
                    .SetFixedResolution(RefractedAngleResolution)
                    .SetUnitType(UnitType.Degree)
                    .SetReadOnly(() => _areAnglesReadOnly || _isLastAngleStateConstrained,
                        b => _isLastAngleStateConstrained = b).BuildResult("ScanAngles.LastBeamRefractedAngle");
        }

        /// <summary>
        /// set the last beam refracted angle
        /// </summary>
        /// <param name="lastAngle">the last beam refracted angle</param>
        private void SetLastBeamRefractedAngle(double lastAngle)
        {
            // A change to the last angle can move the first angle, so the first value's
            // notification is wrapped here.
            using (var firstBeamNotifier = new NotifyIfObservableValueChanged<double>(FirstBeamRefractedAngle))
            {
                _lastBeamRefractedAngleValue = lastAngle;
                UpdateFirstBeamRefractedAngle();
            }
        }

        /// <summary>
        /// delegate to get the maximal refracted angle
        /// </summary>
        /// <returns>the maximal refracted angle</returns>
        private double GetMaximalLastBeamRefractedAngle()
        {
            // Returns the lesser of the delegate maximum and 89.
            return System.Math.Min(_delegateGetMaximumAngle(), MaximalLastBeamRefractedAngle);
        }

        /// <summary>
        /// create instance
        /// </summary>
        private BoundedValue<double> CreateBeamRefractedAngleStep()
        {
            return
                new BoundedValueBuilder<double>("CreateBeamRefractedAngleStep")
                    {
                        NotificationLock = _notificationLock
                    }.SetFullBoundary(MinimalRefractedAngleStep, MaximalRefractedAngleStep)
                    .SetValue(() => _beamRefractedAngleStepValue, _setBeamRefractedAngleStep)
                    .SetFixedResolution(RefractedAngleStepResolution)
                    .SetUnitType(UnitType.Degree)
                    .SetReadOnly(() => _areAnglesReadOnly || _isAngleStepStateConstrained,
                        b => _isAngleStepStateConstrained = b).BuildResult("ScanAngles.BeamRefractedAngleStep");
        }

        /// <summary>
        /// set the beam refracted angle step
        /// </summary>
        /// <param name="angleStep">the beam refracted angle step</param>
        private void SetSectorialBeamRefractedAngleStep(double angleStep)
        {
            // After the step changes, the first angle is kept and the last angle is realigned to
            // the new step.
            using (var firstBeamNotifier = new NotifyIfObservableValueChanged<double>(FirstBeamRefractedAngle))
            using (var lastBeamNotifier = new NotifyIfObservableValueChanged<double>(LastBeamRefractedAngle))
            {
                _beamRefractedAngleStepValue = angleStep;
                AdjustAngleStepToMinimumResolution();
                UpdateLastBeamRefractedAngle();
            }
        }

        /// <summary>
        /// set the beam refracted angle step
        /// </summary>
        /// <param name="angleStep">the beam refracted angle step</param>
        private void SetCompoundBeamRefractedAngleStep(double angleStep)
        {
            using (var firstBeamNotifier = new NotifyIfObservableValueChanged<double>(FirstBeamRefractedAngle))
            using (var lastBeamNotifier = new NotifyIfObservableValueChanged<double>(LastBeamRefractedAngle))
            {
                _beamRefractedAngleStepValue = angleStep;
                AdjustAngleStepToMinimumResolution();
                // In compound mode the limits depend on the step, so they must be recomputed
                // before the last angle is realigned.
                _updateFirstBeamRefractedLimits();
                _updateLastBeamRefractedAngleLimits();
                UpdateLastBeamRefractedAngle();
            }
        }
    
        /// <summary>
        /// update the first beam angle limits and values
        /// </summary>
        private void UpdateCompoundFirstBeamRefractedLimits()
        {
            // Keeps room for a second law. With a maximum of 89 and a step of 1, the first angle
            // can be at most 88.
            _firstBeamMaximalValue = GetMaximalLastBeamRefractedAngle() - _beamRefractedAngleStepValue;
            _firstBeamRefractedAngleValue = System.Math.Min(_firstBeamRefractedAngleValue, _firstBeamMaximalValue);
        }

        /// <summary>
        /// update the first beam angle limits and values
        /// </summary>
        private void UpdateSectorialFirstBeamRefractedLimits()
        {
            _firstBeamMaximalValue = GetMaximalLastBeamRefractedAngle();
            _firstBeamRefractedAngleValue = System.Math.Min(_firstBeamRefractedAngleValue, _firstBeamMaximalValue);
        }

        /// <summary>
        /// update the last beam angle limits and values
        /// </summary>
        private void UpdateCompoundLastBeamRefractedAngleLimits()
        {
            // Mirrors the first-angle limit. With a minimum of -89 and a step of 1, the last angle
            // must be at least -88.
            _lastBeamMinimalValue = GetMinimalFirstBeamRefractedAngle() + _beamRefractedAngleStepValue;
            _lastBeamRefractedAngleValue = System.Math.Max(_lastBeamRefractedAngleValue, _lastBeamMinimalValue);
        }

        /// <summary>
        /// update the last beam angle limits and values
        /// </summary>
        private void UpdateSectorialLastBeamRefractedAngleLimits()
        {
            _lastBeamMinimalValue = GetMinimalFirstBeamRefractedAngle();
            _lastBeamRefractedAngleValue = System.Math.Max(_lastBeamRefractedAngleValue, _lastBeamMinimalValue);
        }

        /// <summary>
        /// Adjust the angle step to the minimum resolution.
        /// </summary>
        private void AdjustAngleStepToMinimumResolution()
        {
            // Rounding only takes place when the value modulo 0.1 differs from the value itself,
            // which is the case for steps of 0.1 and above. Smaller steps are left as they are.
            if (Comparison.AreNotEqual(_beamRefractedAngleStepValue % RefractedAngleStepResolution, _beamRefractedAngleStepValue, double.Epsilon))
            {
                _beamRefractedAngleStepValue = System.Math.Round(_beamRefractedAngleStepValue/RefractedAngleStepResolution)*RefractedAngleStepResolution;
            }
        }

        /// <summary>
        /// Set the last beam angle value according to the first beam value and the
        /// angle step.
        /// </summary>
        private void UpdateLastBeamRefractedAngle()
        {
            _lastBeamRefractedAngleValue = GetAdjustedLastAngle(_firstBeamRefractedAngleValue,
                                                                _lastBeamRefractedAngleValue, _beamRefractedAngleStepValue,
                                                                LastBeamRefractedAngle.Maximum, _minimalLawQuantity);

            // The result is clamped to the lower limit, since the adjustment only enforces the
            // upper one.
            _lastBeamRefractedAngleValue = System.Math.Max(_lastBeamRefractedAngleValue, _lastBeamMinimalValue);
        }

        /// <summary>
        /// Set the first beam angle value according to the last beam value and the
        /// angle step.
        /// </summary>
        private void UpdateFirstBeamRefractedAngle()
        {
            _firstBeamRefractedAngleValue = GetAdjustedFirstAngle(_firstBeamRefractedAngleValue,
                                                                  _lastBeamRefractedAngleValue, _beamRefractedAngleStepValue,
                                                                  FirstBeamRefractedAngle.Minimum,
                                                                  _minimalLawQuantity);

            // The result is clamped to the upper limit, since the adjustment only enforces the
            // lower one.
            _firstBeamRefractedAngleValue = System.Math.Min(_firstBeamRefractedAngleValue, _firstBeamMaximalValue);
        }

        /// <summary>
        /// Adjust the last angle to avoid aliasing.
        /// </summary>
        /// <param name="firstAngle">first angle.</param>
        /// <param name="lastAngle">last angle.</param>
        /// <param name="angleStep">angular step.</param>
        /// <param name="lastAngleMaximum">maximum value for the last angle.</param>
        /// <param name="minimalLawQuantity">minimal number of laws accepted</param>
        /// <returns>the adjusted angle.</returns>
        internal static double GetAdjustedLastAngle(double firstAngle, double lastAngle, double angleStep, double lastAngleMaximum, double minimalLawQuantity)
        {
            // A zero step would make the loops below run forever, so the angle is returned
            // unchanged.
            if (Comparison.AreApproximatelyEqual(angleStep, 0))
            {
                return lastAngle;
            }

            // The span is rounded to a whole number of steps. For example, first 40, last 70.4 and
            // step 1 give 30, so last becomes 70.
            var numberOfSteps = Rounding.RoundToResolution(lastAngle - firstAngle, angleStep);
            // The last angle is never placed below the first.
            lastAngle = System.Math.Max(firstAngle, firstAngle + numberOfSteps);

            while (lastAngle > lastAngleMaximum)
            {
                lastAngle -= angleStep;
            }

            // The angle is extended until there are enough laws. Compound needs two, so with a
            // first of 40 and a step of 1, a last of 40 becomes 41.
            while (GetLawQuantity(firstAngle, lastAngle, angleStep) < minimalLawQuantity)
            {
                lastAngle += angleStep;
            }

            // The 1e-6 margin tolerates floating drift from the repeated step subtraction.
            if (lastAngle > lastAngleMaximum + 1e-6)
            {
                throw new InvalidOperationException("Can't adjust last angle without exceeding limit.");
            }

            return lastAngle;
        }

        /// <summary>
        /// Adjust the first angle to avoid aliasing.
        /// </summary>
        /// <param name="firstAngle">the first beam angle</param>
        /// <param name="lastAngle">the last beam angle.</param>
        /// <param name="angleStep">the beam angle step.</param>
        /// <param name="firstAngleMinimum">the minimum value of this beam angle</param>
        /// <param name="minimalLawQuantity">minimal number of laws accepted</param>
        /// <returns>the adjusted angle.</returns>
        internal static double GetAdjustedFirstAngle(double firstAngle, double lastAngle, double angleStep, double firstAngleMinimum, double minimalLawQuantity)
        {
            // A zero step would make the loops below run forever, so the angle is returned
            // unchanged.
            if (Comparison.AreApproximatelyEqual(angleStep, 0))
            {
                return firstAngle;
            }

            // The span is kept as a whole number of steps measured back from the last angle.
            var numberOfSteps = Rounding.RoundToResolution(lastAngle - firstAngle, angleStep);
            firstAngle = System.Math.Min(lastAngle, lastAngle - numberOfSteps);

            while (firstAngle < firstAngleMinimum)
            {
                firstAngle += angleStep;
            }

            while (GetLawQuantity(firstAngle, lastAngle, angleStep) < minimalLawQuantity)
            {
                firstAngle -= angleStep;
            }

            // Unlike the last-angle check, this one has no tolerance margin.
            if (firstAngle < firstAngleMinimum)
            {
                throw new InvalidOperationException("Can't adjust first angle without exceeding limit.");
            }

            return firstAngle;
        }

        /// <summary>
        /// return the law quantity from the inputs
        /// </summary>
        /// <param name="firstAngle">the first beam angle</param>
        /// <param name="lastAngle">the last beam angle.</param>
        /// <param name="angleStep">the beam angle step.</param>
        /// <returns>the quantity of laws</returns>
        private static int GetLawQuantity(double firstAngle, double lastAngle, double angleStep)
        {
            // The count includes both ends. For example, 40 to 70 with a step of 1 gives 30 + 1 =
            // 31 laws.
            return (int)System.Math.Round((lastAngle - firstAngle) / angleStep, 0) + 1;
        }
    }
}
