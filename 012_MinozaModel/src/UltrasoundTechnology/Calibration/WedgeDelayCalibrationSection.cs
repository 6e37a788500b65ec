/*
 * Represents one wedge-delay calibration section. Calibrate grabs a gate-position envelope and
 * stops if any position was not detected. It then sets target distances from the target echo
 * according to the echo type, and computes and applies the business calibration inside a pipeline
 * scope. A change of general gain clears the envelope. A change of compensation gain recomputes
 * and applies the compensation gain, then clears the envelope. These handlers are attached in the
 * constructor and detached only in Leave.
 */
using System;
using System.Linq;
using System.Reflection;
using BaseUtil.Net.Value.Builder;
using BaseUtil.Net.Value.Presentation;
using BaseUtil.Net.Value.Presentation.Builder;
using BaseUtil.Net.Utilities;
using Minoza.BusinessCore;
using Minoza.BusinessCore.Calibration;
using Minoza.BusinessCore.Pipeline;
using Minoza.Model.Diagnostic;
using Minoza.Model.Layout.Configuration;
using Minoza.Model.UltrasoundTechnology.Gate;
using System.ComponentModel;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology;
using BaseUtil.Net;
using IGate = Minoza.Model.UltrasoundTechnology.Gate.IGate;

namespace Minoza.Model.UltrasoundTechnology.Calibration
{
    internal class WedgeDelayCalibrationSection : SensitivityWedgeDelaySectionBase, IWedgeDelayCalibrationSection
    {
        private readonly ICalibrationEnvelopeGrabber _envelopeGrabber;
        private readonly IWedgeDelayCalibrationInputs _businessInputs;
        private readonly INumericProperty<double> _targetEcho;
        private readonly IChoiceProperty<EchoType> _echoType;
        public IWedgeDelayCalibrationResult LastCalibratedResults { get; private set; }
        private readonly ICompensationGainInputs _businessCompensationGainInputs;
        private readonly Action _clearEnvelope;
        private readonly Func<IDisposable> _pipelineScopeGetter;

        public WedgeDelayCalibrationSection(
            INumericProperty<double> referenceAmplitude, INumericProperty<double> targetEcho, 
            Func<double> businessReferenceAmplitude, 
            INumericProperty<double> generalGain,
            IGate gateA,
            ICalibrationService calibrationService, 
            IWedgeDelayCalibrationInputs businessInputs,
            IContextCollection contexts, 
            IReferenceAmplitudeSetter referenceAmplitudeSetter,
            ICalibrationEnvelopeGrabber envelopeGrabber,
            IChoiceProperty<EchoType> echoType,
            ICompensationGainInputs businessCompensationGainInputs,
            INumericProperty<double> ascanStart,
            INumericProperty<double> ascanRange,
            CScanDataIdentifier referenceAmplitudeGateSourceDataId,
            Action clearEnvelope,
            Func<IDisposable> pipelineScopeGetter,
            int sectionIndex,
            IBusinessPipelineConfigurator businessPipelineConfigurator, 
            uint groupId)
        :base(referenceAmplitude, 
               businessReferenceAmplitude, 
               referenceAmplitudeSetter, 
               calibrationService, 
               contexts, 
               generalGain, 
               gateA,
               businessCompensationGainInputs,
               ascanStart,
               ascanRange,
               referenceAmplitudeGateSourceDataId,
               sectionIndex,
               businessPipelineConfigurator,
               groupId)
        {
            if (echoType == null) throw new ArgumentNullException("echoType");
            if (targetEcho == null) throw new ArgumentNullException("targetEcho");
            if (businessInputs == null) throw new ArgumentNullException("businessInputs");
            if (businessCompensationGainInputs == null) throw new ArgumentNullException("businessCompensationGainInputs");
            if (clearEnvelope == null) throw new ArgumentNullException("clearEnvelope");
            if (pipelineScopeGetter == null) throw new ArgumentNullException("pipelineScopeGetter");

            _targetEcho = targetEcho;
            _businessInputs = businessInputs;
            _envelopeGrabber = envelopeGrabber;
            _echoType = echoType;
            _businessCompensationGainInputs = businessCompensationGainInputs;
            _clearEnvelope = clearEnvelope;
            _pipelineScopeGetter = pipelineScopeGetter;

            var valueBuilderPool = ValueBuilderPool.Instance;
            var propertyBuilderPool = PropertyBuilderPool.Instance;

            var value = valueBuilderPool.GetObservableValueBuilderInstance<bool>(DiagnosticSingleton.HandlePropertyLogging, MethodInfo.GetCurrentMethod().Name)
                .SetValue(true)
                .SetReadOnly(true)
                .BuildResult(string.Format("{0}_Value", IsLastSection));

            // IsLastSection wraps a read-only observable whose value is set to true.
            IsLastSection = propertyBuilderPool.GetValuePropertyBuilderInstance<bool>(DiagnosticSingleton.HandlePropertyLogging, MethodInfo.GetCurrentMethod().Name)
                .SetSourceValue(value)
                .BuildResult("IsLastSection_Property");

            UpdateAvailabilityAndReadOnly(false);

            // These handlers are removed only in Leave, so a section not left keeps reacting to
            // gain changes.
            CompensationGain.PropertyChanged += OnCompensationGainPropertyChanged;
            GeneralGain.PropertyChanged += OnGainPropertyChanged;
        }

        public WedgeDelayCalibrationResult Calibrate()
        {
            var returnResult = new WedgeDelayCalibrationResult();

            // The context IDs and a freshly grabbed envelope overwrite whatever the shared inputs
            // held from a previous call.
            _businessInputs.ContextIds = GetSectionContextIds();
            _businessInputs.PositionEnvelope = _envelopeGrabber.GrabEnvelope();
            // A single undetected gate position aborts before any computation, and
            // LastCalibratedResults keeps its previous value.
            if (_businessInputs.PositionEnvelope.Values.Any(v => !v.IsDetected))
            {
                returnResult.Type = WedgeDelayCalibrationResult.ResultType.NotAllGatePositionGrabbed;
                return returnResult;
            }

            var targetDistance = _targetEcho.Value;
            // Radius echoes treat the target as a half path, and every other echo type treats it
            // as true depth, with the same value and unit passed either way.
            if (_echoType.Value == EchoType.Radius)
                _businessInputs.SetTargetDistancesFromHalfPath(targetDistance, _targetEcho.Unit);
            else
                _businessInputs.SetTargetDistancesFromTrueDepth(targetDistance, _targetEcho.Unit);
            
            try
            {
                // Computation and Apply run while the pipeline scope is held, and the using block
                // disposes the scope even when an exception is thrown.
                using (_pipelineScopeGetter())
                {
                    LastCalibratedResults = CalibrationService.ComputeCalibration(_businessInputs);

                    // An invalid result is still stored in LastCalibratedResults but is not
                    // applied.
                    if (LastCalibratedResults.IsValid)
                        LastCalibratedResults.Apply();

                    returnResult.Type = LastCalibratedResults.IsValid ? WedgeDelayCalibrationResult.ResultType.Valid : WedgeDelayCalibrationResult.ResultType.InvalidComputedDelay;
                }
            }
            catch (Exception e)
            {
                // Any exception, whether from the scope getter, the computation or Apply, becomes
                // InvalidComputedDelay with the exception kept in LastError.
                returnResult.LastError = e;
                returnResult.Type = WedgeDelayCalibrationResult.ResultType.InvalidComputedDelay;
            }

            return returnResult;
        }

        /// <summary>
        /// Both branches return null, and the read-only switch happens only when IsLastSection is
        /// false.
        /// </summary>
        public IWedgeDelayCalibrationSection GetNext()
        {
            if (IsLastSection.Value)
                return null;

            SetReadOnly(true, true);

            return null;
        }

        /// <summary>
        /// The gain handlers are detached before base.Leave runs.
        /// </summary>
        public override void Leave()
        {
            CompensationGain.PropertyChanged -= OnCompensationGainPropertyChanged;
            GeneralGain.PropertyChanged -= OnGainPropertyChanged;

            base.Leave();
        }

        private void OnGainPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Value changes matter, so other property notifications leave the envelope
            // intact.
            if (e.PropertyName != "Value") return;
            _clearEnvelope();
        }
        private void OnCompensationGainPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "Value") return;

            // An invalid compensation result leaves both the gain and the envelope untouched.
            var result = CalibrationService.ComputeCalibration(_businessCompensationGainInputs);
            if (!result.IsValid) return;

            result.Apply();
            _clearEnvelope();
        }
    }
}
