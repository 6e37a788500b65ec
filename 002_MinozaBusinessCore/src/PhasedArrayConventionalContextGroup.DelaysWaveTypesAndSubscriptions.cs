/*
 * Checks and clamps focal-law emitter, receiver and beam delays against the instrument's maximum
 * delays, and keeps the set of available wave types in line with the part material and the law
 * set. It also switches the wave type, asking before calibrations are lost, and builds beam
 * generation parameters from setup objects. For phased-array parameters it copies probe, velocity,
 * specimen and connector elements from the group's current parameters. Other members acquire or
 * release context quantity, wire input properties and beam delay events to notifications, and
 * check that an incoming setup belongs to this group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Value;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Math;
using HFocalLawCalculatorCLI;
using MathNet.Numerics.LinearAlgebra;
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.Diagnostic;
using Minoza.BusinessCore.Exceptions;
using Minoza.Model;
using Minoza.Model.Data;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.SingleElement;
using Minoza.BusinessCore.FocalLaws;
using Minoza.BusinessCore.Ressources;
using Minoza.BusinessCore.Calibration;
using Minoza.BusinessCore.RayTracing;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Setup.Conventional;
using Minoza.BusinessCore.Setup.FocalLaws;
using Minoza.BusinessCore.Specimen;
using IVelocity = Minoza.BusinessCore.Specimen.IVelocity;
using Minoza.BusinessCore.Programming;
using Minoza.Model.Filter;
using Minoza.BusinessCore.Pipeline.Configuration;

namespace Minoza.BusinessCore {

   /// <summary>
   /// Encapsulates a PA probe and a specific selection of firing elements
   /// </summary>
   internal partial class PhasedArrayConventionalContextGroup : IInternalPhasedArrayConventionalContextGroup,
                                                                IEditableConventionalUpdater
   {
      /// <summary>
      /// Ensures all receiver delays can be conformed to instrument capabilities represented by <see cref="DeviceCapabilities"/>
      /// </summary>
      /// <param name="calculatorOutput">Calculated focal law</param>
      private bool ValidateReceiverDelay(FocalLawCalculator.LawInformation calculatorOutput)
      {
         // Stops at the first element whose receiver delay fails IsDelayInvalid, logs it and
         // returns false. An empty element list returns true.
         foreach (var elementInformation in calculatorOutput.ElementsInformations)
         {
            var delay = elementInformation.Receiver.Delay;
            if (IsDelayInvalid(delay, DeviceCapabilities.PhasedArrayReceiverDelayMaximum))
            {
               var errorMessage = $"Receiver delay {delay} s exceeds instrument capability of {DeviceCapabilities.PhasedArrayReceiverDelayMaximum}";
               DiagnosticSingleton.Instance.Logger.LogError(errorMessage, nameof(ValidateReceiverDelay));
               return false;
            }
         }
         return true;
      }

      /// <summary>
      /// Ensures all emitter delays can be conformed to instrument capabilities represented by <see cref="DeviceCapabilities"/>
      /// </summary>
      /// <param name="calculatorOutput">Calculated focal law</param>
      private bool ValidateEmitterDelay(FocalLawCalculator.LawInformation calculatorOutput)
      {
         // Same scan as ValidateReceiverDelay, but on emitter delays against the pulser maximum.
         foreach (var elementInformation in calculatorOutput.ElementsInformations)
         {
            var delay = elementInformation.Emitter.Delay;
            if (IsDelayInvalid(delay, DeviceCapabilities.PhasedArrayPulserDelayMaximum))
            {
               var errorMessage = $"Emitter delay {delay} s exceeds instrument capability of {DeviceCapabilities.PhasedArrayPulserDelayMaximum}";
               DiagnosticSingleton.Instance.Logger.LogError(errorMessage, nameof(ValidateEmitterDelay));
               return false;
            }
         }
         return true;
      }

      /// <summary>
      /// Adjust out of bounds receiver delays
      /// </summary>
      /// <param name="calculatorOutput">Calculated focal law</param>
      private void AdjustReceiverDelays(FocalLawCalculator.LawInformation calculatorOutput)
      {
         // Rebuilds the list, clamping each invalid receiver delay to the maximum. A NaN delay is
         // also replaced by the maximum. Example: with a maximum of 10e-6 s, a delay of 12e-6 s
         // becomes 10e-6 s and 8e-6 s is left as is.
         calculatorOutput.ElementsInformations = calculatorOutput.ElementsInformations
            .Select(elementInformation =>
            {
               if (IsDelayInvalid(elementInformation.Receiver.Delay, DeviceCapabilities.PhasedArrayReceiverDelayMaximum))
               {
                  elementInformation.Receiver.Delay = DeviceCapabilities.PhasedArrayReceiverDelayMaximum;
               }
               return elementInformation;
            })
            .ToList();
         // Re-runs validation on the clamped list and throws InvalidOperationException if any
         // delay still fails.
         if (!ValidateReceiverDelay(calculatorOutput))
         {
            throw new InvalidOperationException();
         }
      }

      /// <summary>
      /// Adjust out of bounds emitter delays
      /// </summary>
      /// <param name="calculatorOutput">Calculated focal law</param>
      private void AdjustEmitterDelays(FocalLawCalculator.LawInformation calculatorOutput)
      {
         // Mirrors AdjustReceiverDelays for emitter delays, clamping to the pulser maximum.
         calculatorOutput.ElementsInformations = calculatorOutput.ElementsInformations
            .Select(elementInformation =>
            {
               if (IsDelayInvalid(elementInformation.Emitter.Delay, DeviceCapabilities.PhasedArrayPulserDelayMaximum))
               {
                  elementInformation.Emitter.Delay = DeviceCapabilities.PhasedArrayPulserDelayMaximum;
               }
               return elementInformation;
            })
            .ToList();
         // Throws InvalidOperationException if the clamped emitter delays still fail validation.
         if (!ValidateEmitterDelay(calculatorOutput))
         {
            throw new InvalidOperationException();
         }
      }

      /// <summary>
      /// Ensures all receiver/emitter delays can be conformed to instrument capabilities represented by <see cref="DeviceCapabilities"/>
      /// </summary>
      /// <param name="calculatorOutputInformations">Calculated beam information to validate</param>
      private void AdjustInvalidBeamDelay(List<FocalLawCalculator.LawInformation> calculatorOutputInformations)
      {
         // Checks each law's beam-level delay against the smaller of the two instrument maxima, so
         // a delay must fit both pulser and receiver limits to pass.
         calculatorOutputInformations.ForEach((output =>
         {
            var delay = output.Delay;
            var maximumDelay = Math.Min(
               DeviceCapabilities.PhasedArrayPulserDelayMaximum,
               DeviceCapabilities.PhasedArrayReceiverDelayMaximum);
            if (IsDelayInvalid(delay, maximumDelay))
            {
               output.Delay = DeviceCapabilities.PhasedArrayPulserDelayMaximum;
            }
         }));
      }

      /// <summary>
      /// NaN compares false with every number, so the explicit IsNaN check is what flags it. Only
      /// the upper bound is tested; negative delays pass.
      /// </summary>
      private static bool IsDelayInvalid(double delay, double maximumDelay) => delay > maximumDelay || double.IsNaN(delay);

      private void SetAreReceiverDelaysAreAdjustedFlag()
      {
         // Records in the observable flag that receiver delays were changed to meet instrument
         // limits.
         _areReceiverDelaysAdjustedForInstrumentLimitations.SetValue(true);
      }

      private void ResetInspectionTechnique()
      {
         // The type is fully qualified because the InspectionTechnique property name hides the
         // enum.
         InspectionTechnique.Value = Model.UltrasoundTechnology.SingleElement.InspectionTechnique.Standard;
      }

      private void ApplyInspectionTechnique(ContextGroupSetup newSetup)
      {
         // Converts the setup enum to the model enum and calls the setter only when it differs
         // from the current value, so re-applying the same setup changes nothing.
         var newInspectionTechnique = SetupEnumsConverter.Convert(newSetup.InspectionTechnique);
         if (newInspectionTechnique != _inspectionTechniqueValue)
         {
            SetInspectionTechnique(newInspectionTechnique, true);
         }
      }

      private void ApplyAscanWindowSetup(ContextGroupSetup newSetup)
      {
         // Forwards the six A-scan window fields of the setup to the window in one call.
         _beamsCollections.AScanWindow.ApplySetup(
            newSetup.AScanStart,
            newSetup.AScanRange,
            newSetup.ProgrammedAScanStart,
            newSetup.ProgrammedAScanRange,
            newSetup.AScanScaleFactor,
            newSetup.AScanPointQuantity);
      }

      private void UpdateAvailableWaveTypes()
      {
         // Shear is offered only when the part material has a shear velocity and the current law
         // set supports shear.
         var shouldMaterialShearWaveTypeBeAvailable = _specimen.GetPart().MaterialClass.HasShearVelocity.Value && _lawSetSupportsShear;

         // Adds Shear only if missing, so repeated calls do not add duplicates.
         if (shouldMaterialShearWaveTypeBeAvailable && !_availableWaveTypes.Contains(Model.UltrasoundTechnology.WaveType.Shear))
         {
            _availableWaveTypes.Add(Model.UltrasoundTechnology.WaveType.Shear);
         }
         else if (!shouldMaterialShearWaveTypeBeAvailable && _availableWaveTypes.Contains(Model.UltrasoundTechnology.WaveType.Shear))
         {
            // If Shear is the current wave type, the selection is switched to Longitudinal before
            // Shear is removed, so the current value is no longer Shear when the entry goes away.
            if (_waveType == Model.UltrasoundTechnology.WaveType.Shear)
            {
               WaveType.Value = Model.UltrasoundTechnology.WaveType.Longitudinal;
            }
            _availableWaveTypes.Remove(Model.UltrasoundTechnology.WaveType.Shear);
         }
      }

      private void RegisterToBeamOffsets()
      {
         // Subscribes to every beam context present at call time. Contexts added later are not
         // covered by this loop.
         foreach (var beams in _beamsCollections.Contexts.Values)
         {
            beams.InternalBeamDelayChanged += OnBeamDelayChanged;
         }
      }

      private void OnBeamDelayChanged(object sender, EventArgs e)
      {
         // Re-applies the A-scan window with its own current start, range and scale factor, so it
         // is recalculated after a beam delay change.
         AScanWindow.SetInTime(AScanWindow.StartInTime.Value, AScanWindow.RangeInTime.Value, AScanWindow.ScaleFactor, null);
      }

      private void SetWaveTypeWithoutChoiceValue(WaveType waveType, bool callOnVelocityChanged)
      {
         // No-op when the requested wave type is already current.
         if (waveType == _waveType)
         {
            return;
         }
         // With no available wave types there is nothing to pick, so the request is dropped.
         if (_availableWaveTypes.Count == 0)
         {
            return;
         }

         // Falls back to the first available wave type when the requested one is not offered.
         // Example: asking for Shear when only Longitudinal is listed selects Longitudinal.
         var newWaveType = _availableWaveTypes.Contains(waveType) ? waveType : _availableWaveTypes[0];

         // Without calibration state or a notification lock, the change is applied with no
         // confirmation step.
         if (_calibrationState == null || _parentNotificationLock == null)
         {
            SetWaveTypeWithoutChoiceValue_AfterCalibrationsLostHandled(newWaveType, callOnVelocityChanged);
            return;
         }

         // While parent notifications are enabled, the change is applied directly and calibrations
         // are kept.
         if (_parentNotificationLock.AreNotificationsEnabled)
         {
            SetWaveTypeWithoutChoiceValue_AfterCalibrationsLostHandled(newWaveType, callOnVelocityChanged);
            return;
         }

         // Otherwise every calibration type counts as affected. The change is applied only if
         // ConfirmChangesIfNeeded returns true, and then all calibrations are dropped. If it
         // returns false, the wave type stays unchanged.
         var calibrationTypesAffectedByChange = CalibrationStateWrapper.AllTypes.ToList();

         if (_calibrationState.ConfirmChangesIfNeeded(calibrationTypesAffectedByChange))
         {
            SetWaveTypeWithoutChoiceValue_AfterCalibrationsLostHandled(newWaveType, callOnVelocityChanged);
            _calibrationState.LoseAllCalibrations();
         }
      }

      private void SetWaveTypeWithoutChoiceValue_AfterCalibrationsLostHandled(WaveType waveType, bool callOnVelocityChanged)
      {
         // Applies the wave type, then notifies the choice value so observers of the choice see
         // the new selection.
         SetWaveType(waveType, callOnVelocityChanged);
         _waveTypeChoice.NotifyValuePropertyChanged();
      }

      private void SetWaveType(WaveType waveType)
      {
         // Convenience overload that always asks the velocity to raise its change handling.
         SetWaveType(waveType, true);
      }

      private void SetWaveType(WaveType waveType, bool callOnVelocityChanged)
      {
         // Updates the field first, then the velocity, the velocities collection and the beam
         // spread updater, all from the same value.
         _waveType = waveType;
         _velocity.SetWaveTypeWithoutObservableValue(waveType, callOnVelocityChanged);
         // The velocities collection is swapped for a single entry keyed by the new wave type and
         // pointing at the shared velocity object.
         _velocities.Swap(new[] { new KeyValuePair<WaveType, IVelocity>(_waveType, _velocity) });

         _beamSpreadUpdater.SetWaveType(_waveType);
      }

      private void ValidateAndAdjustContextQuantity(uint newContextsCount)
      {
         // Signed difference between the requested and current context counts. Example: 3 contexts
         // and a request for 5 gives +2, so 2 are acquired; a request for 1 gives -2, so 2 are
         // released.
         var contextNumberDifference = (int)newContextsCount - _beamsCollections.Contexts.Count;

         // Throws before acquiring anything when the allocator cannot supply the whole increase,
         // so no partial acquisition happens.
         if (contextNumberDifference > 0 && (uint)contextNumberDifference > _contextQuantityAllocator.AvailableQuantity)
         {
            throw new InvalidOperationException($"Tried to acquire {contextNumberDifference} but only {_contextQuantityAllocator.AvailableQuantity} are available");
         }

         if (contextNumberDifference > 0)
         {
            _contextQuantityAllocator.Acquire((uint)contextNumberDifference);
            return;
         }
         // An equal count acquires and releases nothing.
         if (contextNumberDifference < 0)
         {
            _contextQuantityAllocator.Release((uint)Math.Abs(contextNumberDifference));
         }
      }

      private ConventionalBeamGenerationParameters CreateBeamParametersFromSetup(ConventionalBeamSetup conventionalSetup)
      {
         // Conventional parameters come straight from the group factory and take only the
         // refracted angle and reference point from the setup.
         var conventionalBeamParameters =
            _groupBeamParametersFactory.InternalCreateConventionalBeamGenerationParameters();

         conventionalBeamParameters.RefractedAngle.Value = conventionalSetup.RefractedAngle;
         conventionalBeamParameters.ReferencePoint = conventionalSetup.PrimaryOffset;
         return conventionalBeamParameters;
      }

      private PhasedArrayBeamGenerationParameters CreateBeamParametersFromSetup(SectorialBeamFormationSetup sectorialSetup)
      {
         // The current parameters are cast to the phased-array type. This throws
         // InvalidCastException if the group holds any other kind.
         var previousBeamParameters = (PhasedArrayBeamGenerationParameters)_beamGenerationParameters;
         var sectorialParameters =
            _groupBeamParametersFactory.DefaultBeamGenerationParametersFactory.InternalCreateSectorialBeamGenerationParameters();

         // Shared probe, velocity, specimen and connector elements are copied in before
         // ApplySetup, so the setup is applied on top of the group's current probe context.
         InjectPhasedArrayBeamGenerationParameters(sectorialParameters, previousBeamParameters);
         sectorialParameters.ApplySetup(sectorialSetup);

         return sectorialParameters;
      }

      private PhasedArrayBeamGenerationParameters CreateBeamParametersFromSetup(LinearBeamFormationSetup linearSetup)
      {
         var previousBeamParameters = (PhasedArrayBeamGenerationParameters)_beamGenerationParameters;
         // The linear formation type from the setup picks which linear parameters the factory
         // creates.
         var linearParameters =
             _groupBeamParametersFactory.DefaultBeamGenerationParametersFactory.InternalCreateLinearBeamGenerationParameters(
                 SetupEnumsConverter.Convert(linearSetup.FormationType));

         InjectPhasedArrayBeamGenerationParameters(linearParameters, previousBeamParameters);
         linearParameters.ApplySetup(linearSetup);

         return linearParameters;
      }

      private PhasedArrayBeamGenerationParameters CreateBeamParametersFromSetup(CompoundBeamFormationSetup compoundSetup)
      {
         var previousBeamParameters = (PhasedArrayBeamGenerationParameters)_beamGenerationParameters;
         var compoundParameters =
            _groupBeamParametersFactory.DefaultBeamGenerationParametersFactory.InternalCreateCompoundBeamGenerationParameters();

         InjectPhasedArrayBeamGenerationParameters(compoundParameters, previousBeamParameters);

         // The depth type is set before the depth value, and the setup's angle and element ranges
         // are then set as whole triples.
         compoundParameters.FocusingDepthType = SetupEnumsConverter.Convert(compoundSetup.FocusingDepthType);
         compoundParameters.SetFocusDepth(compoundSetup.FocusDepth);

         compoundParameters.ScanAngles.SetAllValuesAtOnce(
            compoundSetup.FirstBeamRefractedAngle,
            compoundSetup.LastBeamRefractedAngle,
            compoundSetup.BeamRefractedAngleStep);
         compoundParameters.ScanElements.SetAllCompoundValuesAtOnce(
            compoundSetup.FirstElement,
            compoundSetup.LastElement,
            compoundSetup.ElementAperture);
         return compoundParameters;
      }

      private CustomBeamGenerationParameters CreateBeamParametersFromFirstConnectorPulser(uint firstConnectorPulser)
      {
         var previousBeamParameters = (PhasedArrayBeamGenerationParameters)_beamGenerationParameters;
         // Custom parameters reuse the current probe, but use the given pulser index as both the
         // first pulsing and the first receiving element. Unlike
         // InjectPhasedArrayBeamGenerationParameters, HasReceiver and probe positioning are not
         // copied.
         var customParameters =
            _groupBeamParametersFactory.DefaultBeamGenerationParametersFactory.InternalCreateCustomBeamGenerationParameters();

         customParameters.Velocity = _velocity;
         customParameters.Probe = previousBeamParameters.Probe;
         customParameters.Specimen = _specimen;

         customParameters.ScanElements.SetConnectorFirstPulsingElement(firstConnectorPulser);
         customParameters.ScanElements.SetConnectorFirstReceivingElement(firstConnectorPulser);
         return customParameters;
      }

      private void InjectPhasedArrayBeamGenerationParameters(
         IConfigurablePhasedArrayBeamGenerationParameters beamParameters,
         IConfigurablePhasedArrayBeamGenerationParameters previousBeamParameters)
      {
         // Velocity and specimen come from this group. Probe, receiver presence and first
         // connector elements come from the previous parameters, so the new beam formation keeps
         // the same probe wiring.
         beamParameters.Velocity = _velocity;
         beamParameters.Probe = previousBeamParameters.Probe;
         beamParameters.HasReceiver = previousBeamParameters.HasReceiver;
         beamParameters.Specimen = _specimen;

         beamParameters.ScanElements.SetConnectorFirstPulsingElement(
            previousBeamParameters.ScanElements.ConnectorFirstPulsingElement);

         beamParameters.ScanElements.SetConnectorFirstReceivingElement(
            previousBeamParameters.ScanElements.ConnectorFirstReceivingElement);

         // The factory copies probe positioning last, once the probe is set on the new parameters.
         _groupBeamParametersFactory.InjectProbePositioning(beamParameters, previousBeamParameters);
      }

      private void SubscribeToInputChanges()
      {
         // Each listed input raises the setup-changed notification. This list must stay in step
         // with UnsubscribeToInputChanges, or handlers stay attached.
         AScanWindow.PointsQuantity.PropertyChanged +=
            RaiseSetupChangedEvent;

         _averagingFactor.PropertyChanged +=
            RaiseSetupChangedEvent;

         _filter.PropertyChanged +=
            RaiseSetupChangedEvent;

         GroupGain.AcquisitionGain.PropertyChanged +=
            RaiseSetupChangedEvent;

         _isVideoFilterEnabled.PropertyChanged +=
            RaiseSetupChangedEvent;

         _pulseWidth.PropertyChanged +=
            RaiseSetupChangedEvent;

         _pulserFrequency.PropertyChanged +=
            RaiseSetupChangedEvent;

         _rectificationType.PropertyChanged +=
            RaiseSetupChangedEvent;

         _transceiverMode.PropertyChanged +=
            RaiseSetupChangedEvent;

         _wedgeDelay.PropertyChanged +=
            RaiseSetupChangedEvent;

         _rejectionLevel.PropertyChanged +=
            RaiseSetupChangedEvent;

         _referenceAmplitude.PropertyChanged +=
            RaiseSetupChangedEvent;
      }

      private void UnsubscribeToInputChanges()
      {
         // Detaches the same handlers added in SubscribeToInputChanges. Each -= removes one
         // matching subscription, so a double subscribe needs a double unsubscribe.
         AScanWindow.PointsQuantity.PropertyChanged -=
            RaiseSetupChangedEvent;

         _averagingFactor.PropertyChanged -=
            RaiseSetupChangedEvent;

         _filter.PropertyChanged -=
            RaiseSetupChangedEvent;

         GroupGain.AcquisitionGain.PropertyChanged -=
            RaiseSetupChangedEvent;

         _isVideoFilterEnabled.PropertyChanged -=
            RaiseSetupChangedEvent;

         _pulseWidth.PropertyChanged -=
            RaiseSetupChangedEvent;

         _pulserFrequency.PropertyChanged -=
            RaiseSetupChangedEvent;

         _rectificationType.PropertyChanged -=
            RaiseSetupChangedEvent;

         _transceiverMode.PropertyChanged -=
            RaiseSetupChangedEvent;

         _wedgeDelay.PropertyChanged -=
            RaiseSetupChangedEvent;

         _rejectionLevel.PropertyChanged -=
            RaiseSetupChangedEvent;

         _referenceAmplitude.PropertyChanged -=
            RaiseSetupChangedEvent;
      }

      private void RaiseSetupChangedEvent(object sender, System.ComponentModel.PropertyChangedEventArgs e)
      {
         // Only changes to the Value property raise the notification. Other property change names
         // on the same objects are ignored.
         if (e.PropertyName == "Value")
         {
            _setupChangedEventRaiser.RaiseSetupChangedEvent();
         }
      }

      /// <summary>
      /// Checks if new Setup has the right number of contexts and if its technology is the right one.
      /// </summary>
      private void ValidateNewAppliedSetup(ContextGroupSetup contextGroupSetup)
      {
         // The null and ID checks run first, so a null setup fails with ArgumentNullException
         // before any property is read.
         BasicSetupValidate(contextGroupSetup);

         // Group technology, connector identifier and connector technology must all match this
         // group. A mismatch in any one throws ArgumentException.
         if (contextGroupSetup.GroupTechnology != SetupEnumsConverter.Convert(GroupTechnology)
            || contextGroupSetup.ConnectorIdentifier != ProbeAssemblyIdentifier.Identifier
            || contextGroupSetup.ConnectorTechnology != SetupEnumsConverter.Convert(ConnectorTechnology))
         {
            throw new ArgumentException("BusinessCore: Group has not been created correctly.");
         }
      }

      private void BasicSetupValidate(ContextGroupSetup contextGroupSetup)
      {
         if (contextGroupSetup == null)
         {
            throw new ArgumentNullException(nameof(contextGroupSetup));
         }
         // A setup carrying another group's ID is rejected with ArgumentException.
         if (this.ID != contextGroupSetup.ID)
         {
            throw new ArgumentException("BusinessCore: Invalid context group id.");
         }
      }
   }
}
