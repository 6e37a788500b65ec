/*
 * Extends the velocity calibration session with wedge delay calibration on the same group.
 * CalibrateWedgeDelay overrides the base hook. It computes a wedge delay result from the gate's
 * grabbed position and the target echo, keeps that result in _lastWedgeDelayResult, and applies it
 * unaccepted when it is valid. AcceptCalibration accepts the velocity through the base class and
 * then applies the kept result as accepted. Reset clears both calibrations, and Leave cancels a
 * result that was never accepted before it disposes the read-only calibrated-state property.
 */
using System;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore.Calibration;
using Minoza.Model.Diagnostic;
using Minoza.Model.Display;
using Minoza.Model.Display.Palette;
using Minoza.Model.Layout.Configuration;
using Minoza.Model.Layout.Data;
using Minoza.Model.Reading;
using Minoza.Model.Specimen;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology.Zoom;

namespace Minoza.Model.UltrasoundTechnology.Calibration
{
    /// <summary>
    /// Velocity and wedge delay calibrated in one session on one context. Each grabbed echo
    /// calibrates what PerformVelocity and PerformWedgeDelay ask for: the velocity from the two
    /// echoes, and the wedge delay from the measured time of the echo and its target distance.
    /// </summary>
    internal sealed class CombinableCalibration : VelocityCalibration, ICombinableCalibration
    {
        private readonly Group _targetGroup;
        private readonly ICalibrationService _calibrationService;
        private readonly IBusinessPipelineConfigurator _businessPipelineConfigurator;
        /// <summary>
        /// Read-only mirror of the business group's WedgeDelayCalibrated state; it blocks a second
        /// acceptance and decides in Leave whether the kept result is cancelled.
        /// </summary>
        private readonly ValueProperty<bool> _isWedgeDelayCalibrated;
        /// <summary>
        /// Latest computed result, kept even when it is invalid; null before the first grab and
        /// after Reset or Leave.
        /// </summary>
        private IWedgeDelayCalibrationResult _lastWedgeDelayResult;

        public CombinableCalibration(
            IChoiceProperty<IGroup> groupSelector,
            ICalibrationAcquisitionController calibrationAcquisitionController,
            IBusinessPipelineConfigurator businessPipelineConfigurator,
            ICalibrationReadingConfiguratorFactory readingConfiguratorFactory,
            ICalibrationService businessCalibration,
            IDisplaySettings displaySettings,
            IReadingDescriptorFactory readingDescriptorFactory,
            IPalettes palettes,
            EmptyCyclePublisher emptyCyclePublisher,
            IMergedAxisUpdater mergedAxisUpdater,
            IInternalSpecimen specimen)
            : base(groupSelector, calibrationAcquisitionController, businessPipelineConfigurator, readingConfiguratorFactory,
                businessCalibration, displaySettings, readingDescriptorFactory, palettes, emptyCyclePublisher,
                mergedAxisUpdater, specimen)
        {
            // The cast needs the selected group to be a Group, whose
            // BusinessPhasedArrayConventionalGroup holds the calibration state; any other IGroup
            // makes it throw InvalidCastException.
            _targetGroup = (Group)groupSelector.Value;
            _calibrationService = businessCalibration;
            _businessPipelineConfigurator = businessPipelineConfigurator;

            _isWedgeDelayCalibrated = PropertyBuilderPool.Instance.GetValuePropertyBuilderInstance<bool>(DiagnosticSingleton.HandlePropertyLogging)
                .SetSourceValue(_targetGroup.BusinessPhasedArrayConventionalGroup.CalibrationState.WedgeDelayCalibrated)
                .SetReadOnly(true)
                .BuildResult(nameof(IsWedgeDelayCalibrated));
        }

        /// <summary>
        /// The velocity calibration state comes from the base class.
        /// </summary>
        public IValueProperty<bool> IsVelocityCalibrated => IsCalibrated;

        public IValueProperty<bool> IsWedgeDelayCalibrated => _isWedgeDelayCalibrated;

        /// <summary>
        /// Accepts the calibrations that were asked for; each needs its valid result first.
        /// </summary>
        public override void AcceptCalibration()
        {
            // Both wedge delay checks run before anything is accepted, so a failed check throws
            // before the velocity is accepted too.
            if (PerformWedgeDelay.Value)
            {
                if (_isWedgeDelayCalibrated.Value)
                {
                    throw new InvalidOperationException("Cannot accept calibration over a calibrated group. Reset first.");
                }

                if (_lastWedgeDelayResult == null || !_lastWedgeDelayResult.IsValid)
                {
                    throw new InvalidOperationException("Cannot accept wedge delay calibration before grabbing a valid position.");
                }
            }

            if (PerformVelocity.Value)
            {
                base.AcceptCalibration();
            }

            if (PerformWedgeDelay.Value)
            {
                // The result was already applied unaccepted when it was grabbed; here it is
                // applied again with the second argument true, after the velocity.
                _lastWedgeDelayResult.Apply(null, true);
            }
        }

        public override void Reset()
        {
            // Both resets run inside one pipeline configuration scope, which is disposed when the
            // block ends, even if a reset throws.
            using (_businessPipelineConfigurator.GetPipelineConfigurationScope())
            {
                base.Reset();
                _calibrationService.CreateResetCalibrationResult(_targetGroup.BusinessPhasedArrayConventionalGroup,
                        Minoza.BusinessCore.Calibration.CalibrationType.WedgeDelay)
                    .Apply(null, false);
                // Dropping the result makes AcceptCalibration throw until a new position is
                // grabbed.
                _lastWedgeDelayResult = null;
            }
        }

        /// <summary>
        /// A wedge delay result that was not accepted is cancelled.
        /// </summary>
        public override void Leave()
        {
            // A result already accepted on the group is left in place.
            if (!_isWedgeDelayCalibrated.Value)
            {
                _lastWedgeDelayResult?.Cancel();
            }
            _lastWedgeDelayResult = null;

            base.Leave();
            // Disposed last, after the base class has left.
            _isWedgeDelayCalibrated.Dispose();
        }

        /// <summary>
        /// The grabbed position is the measured time of the echo; its target is the full path
        /// distance of that echo. A valid result is applied at once, without acceptance.
        /// </summary>
        protected override WedgeDelayCalibrationResult CalibrateWedgeDelay(CalibrationGate gate, IBoundedValue<double> targetEcho)
        {
            // Only the outcome is returned; the business result itself stays in
            // _lastWedgeDelayResult for acceptance.
            var result = new WedgeDelayCalibrationResult();
            try
            {
                using (_businessPipelineConfigurator.GetPipelineConfigurationScope())
                {
                    var inputs = new WedgeDelayCalibrationInputs(_targetGroup.BusinessPhasedArrayConventionalGroup);
                    inputs.SetTarget(gate.GrabbedPosition.Value, targetEcho.Value);

                    // Each grab replaces the previous result, so an invalid grab after a valid one
                    // leaves AcceptCalibration nothing to accept.
                    _lastWedgeDelayResult = _calibrationService.ComputeCalibration(inputs);
                    if (_lastWedgeDelayResult.IsValid)
                    {
                        _lastWedgeDelayResult.Apply(null, false);
                        result.Type = WedgeDelayCalibrationResult.ResultType.Valid;
                    }
                    else
                    {
                        result.Type = WedgeDelayCalibrationResult.ResultType.InvalidComputedDelay;
                    }
                }
            }
            catch (Exception exception)
            {
                // Any exception, from the scope or from the computation, becomes an
                // InvalidComputedDelay outcome that carries the error instead of propagating.
                result.LastError = exception;
                result.Type = WedgeDelayCalibrationResult.ResultType.InvalidComputedDelay;
            }

            return result;
        }
    }
}
