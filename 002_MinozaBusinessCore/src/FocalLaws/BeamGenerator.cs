/*
 * Computes phased-array focal-law delays and applies them, or conventional or custom beam
 * settings, to a context group. Calculate runs the delay calculator for phased-array formations
 * and caches its input, per-law output and focalization points. Calculate also sets an up-to-date
 * flag; conventional, custom or skipped calculations set the flag without computing anything.
 * Configure and OffsetBeams check the state constraint and the group type, then ConfigureNoCheck
 * copies the flag to the group and dispatches on the formation type. A phased-array apply needs
 * cached results and the flag set, and it clears the flag afterwards, so every phased-array apply
 * must follow its own Calculate.
 */
using Minoza.BusinessCore.Exceptions;
using Minoza.BusinessCore.Specimen;
using Minoza.Model.UltrasoundTechnology;
using System;
using System.Collections.Generic;
using Minoza.BusinessCore.Programming;
using Minoza.BusinessCore.Programming.StateConstraints;
using DelayCalculator = Minoza.BusinessCore.DelayCalculator;
using Point = FoundationCLI.Geometry3D.Point;
using Minoza.DiagnosticFoundation;
using System.Diagnostics;
using Minoza.BusinessCore.Diagnostic;
using Minoza.BusinessCore.Capabilities;
using Minoza.Model;
using BaseUtil.Net.Lock;
using Minoza.BusinessCore.Calibration;

namespace Minoza.BusinessCore.FocalLaws
{
    internal class BeamGenerator : IBeamGenerator, IBeamOffsetter
    {
        /// <summary>
        /// Taken from the first item of the calculator's result pair; null after
        /// ResetCalculatorInfos or before any successful phased-array Calculate.
        /// </summary>
        internal HFocalLawCalculatorCLI.FocalLawCalculator.InputInformations CalculatorInput { get; private set; }
        /// <summary>
        /// One entry per focal law; its count is checked against the device's per-group context
        /// maximum before being applied.
        /// </summary>
        internal List<HFocalLawCalculatorCLI.FocalLawCalculator.LawInformation> CalculatorOutput { get; private set; }
        /// <summary>
        /// Replaced on each successful phased-array Calculate but not cleared by
        /// ResetCalculatorInfos, so after a failure it still holds the previous points.
        /// </summary>
        public List<Point> FocalizationPoints { get; private set; } = new List<Point>();

        private readonly DeviceCapabilities _deviceCapabilities;
        private readonly ConfigurationParameter _configParams;
        private readonly ILogger _logger;
        /// <summary>
        /// Set by Calculate, copied onto the group by ConfigureNoCheck, and cleared after a
        /// phased-array apply or by ResetCalculatorInfos.
        /// </summary>
        private bool _areDelaysUpToDate;

        public BeamGenerator(DeviceCapabilities deviceCapabilities, ConfigurationParameter configParams)
        {
            _deviceCapabilities = deviceCapabilities;
            _configParams = configParams;
            _logger = DiagnosticSingleton.Instance.Logger;
        }

        /// <summary>
        /// Returns the calculator's non-fatal errors, or an empty list when no delays are computed.
        /// With calculateDelays false the flag is set but the cached results are left as they were.
        /// </summary>
        public virtual List<DelayCalculatorError> Calculate(ICommonBeamGenerationParameters beamGenerationParameters, bool calculateDelays = true)
        {
            List<DelayCalculatorError> delayCalculatorErrors = new List<DelayCalculatorError>();

            if (!calculateDelays || beamGenerationParameters.BeamFormationType == FormationType.Conventional
                || beamGenerationParameters.BeamFormationType == FormationType.Custom)
            {
                _areDelaysUpToDate = true;
                return delayCalculatorErrors;
            }

            try
            {
                // The 'as' cast passes null when the parameters are not phased-array parameters;
                // any exception from the calculator ends in the catch below.
                var paCalculatorResult = DelayCalculator.PaDelayCalculator.Calculate(beamGenerationParameters as IPhasedArrayBeamGenerationParameters);
                CalculatorInput = paCalculatorResult.PairSetupLaws.Item1;
                CalculatorOutput = paCalculatorResult.PairSetupLaws.Item2;
                delayCalculatorErrors = paCalculatorResult.CalculatorErrors;
                FocalizationPoints = paCalculatorResult.FocalizationPointsInSpecimen;

                _areDelaysUpToDate = true;
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
                // Logging runs before the reset because it reads CalculatorInput. That input may
                // come from an earlier call, since new results are stored only after the
                // calculator returns.
                LogCalculatorError();
                ResetCalculatorInfos();
                // The original exception is kept as the inner exception.
                throw new BeamCalculationException("Parameters used to calculate focal laws are wrong", e);
            }

            return delayCalculatorErrors;
        }

        /// <summary>
        /// Clears calibrations and TCG by default before applying; with clearCalibration false it
        /// only reconfigures the beams.
        /// </summary>
        public virtual void Configure(ICommonBeamGenerationParameters beamGenerationParameters,
            IPhasedArrayConventionalContextGroup contextGroup, bool clearCalibration = true)
        {
            StateConstraintUtility.ValidateMutable(
                _configParams.DataProgramming.Capabilities.Constraints,
                ConstraintField.PhasedArrayTechnology);

            // TryClearAllCalibrations runs only when notifications are enabled, which guarantees
            // the group is a PhasedArrayConventionalContextGroup with a lock. If clearing fails,
            // the method returns without configuring anything and without reporting an error.
            if (AreNotificationsEnabled(contextGroup) && clearCalibration && !TryClearAllCalibrations(contextGroup))
            {
                return;
            }

            // Must run before the IContextGroupSetter cast below.
            ValidateGroupType(contextGroup);

            if (clearCalibration)
            {
                ((IContextGroupSetter)contextGroup).RemoveTcg();
            }
                
            ConfigureNoCheck(beamGenerationParameters, contextGroup);
        }

        /// <summary>
        /// Same path as Configure with clearCalibration false: calibrations and TCG are left in
        /// place.
        /// </summary>
        public void OffsetBeams(ICommonBeamGenerationParameters beamGenerationParameters, IPhasedArrayConventionalContextGroup contextGroup)
        {
            StateConstraintUtility.ValidateMutable(
                _configParams.DataProgramming.Capabilities.Constraints,
                ConstraintField.PhasedArrayTechnology);

            ValidateGroupType(contextGroup);
            ConfigureNoCheck(beamGenerationParameters, contextGroup);
        }

        /// <summary>
        /// Does nothing when no calculator input is cached.
        /// </summary>
        private void LogCalculatorError()
        {
            if (CalculatorInput == null)
            {
                return;
            }
            LogCalculatorInput(CalculatorInput);
            LogElementQuantityUsedOnPrimaryAxis(CalculatorInput);
        }
        #region logging

        private void LogCalculatorInput(HFocalLawCalculatorCLI.FocalLawCalculator.InputInformations calculatorInput)
        {
            _logger.LogError(calculatorInput.ToString(), nameof(LogCalculatorInput));
        }

        private void LogElementQuantityUsedOnPrimaryAxis(HFocalLawCalculatorCLI.FocalLawCalculator.InputInformations calculatorInput)
        {
            _logger.LogError($"Element used quantity on primary axis is {calculatorInput.ElementUsedQuantityPrimaryAxis}.", nameof(LogElementQuantityUsedOnPrimaryAxis));
        }

        #endregion logging

        /// <summary>
        /// The flag is copied to the group before the dispatch. For phased arrays, the field is
        /// then cleared, but the group keeps the value copied here.
        /// </summary>
        private void ConfigureNoCheck(ICommonBeamGenerationParameters beamGenerationParameters, IPhasedArrayConventionalContextGroup contextGroup)
        {
            var groupSetter = (IContextGroupSetter)contextGroup;
            groupSetter.AreDelaysUpToDate = _areDelaysUpToDate;

            if (beamGenerationParameters.BeamFormationType == FormationType.Custom)
            {
                var configBeamGenerationParameters = (IConfigurablePhasedArrayBeamGenerationParameters)beamGenerationParameters;
                // Connector numbering starts at 1, so first pulsing element 1 gives offset 0. The
                // hard cast throws when the parameters are not configurable.
                LawFileConfigurator.ApplyConnectorOffset(contextGroup, configBeamGenerationParameters.ScanElements.ConnectorFirstPulsingElement - 1);
            }
            else if (beamGenerationParameters.BeamFormationType == FormationType.Conventional)
            {
                groupSetter.Configure(beamGenerationParameters as IConventionalBeamGenerationParameters);
            }
            else
            {
                ConfigurePhasedArray(beamGenerationParameters, groupSetter);
            }
        }

        /// <summary>
        /// False for any group that is not a PhasedArrayConventionalContextGroup or that has no
        /// notification lock.
        /// </summary>
        private static bool AreNotificationsEnabled(IPhasedArrayConventionalContextGroup contextGroup)
        {
            var notificationLock = (contextGroup as PhasedArrayConventionalContextGroup)?.NotificationLock;
            if (notificationLock == null)
            {
                return false;
            }

            return notificationLock.AreNotificationsEnabled;
        }

        /// <summary>
        /// Returns false when the calibration state is not a CalibrationState; otherwise returns
        /// the result of ClearAny.
        /// </summary>
        private static bool TryClearAllCalibrations(IContextGroup contextGroup)
        {
            var notificationLock = ((PhasedArrayConventionalContextGroup)contextGroup).NotificationLock;
            var calibrationState = contextGroup.CalibrationState as CalibrationState;
            if (calibrationState == null)
            {
                return false;
            }

            return CalibrationStateWrapper.ClearAny(calibrationState, notificationLock);
        }

        /// <summary>
        /// Clears the cached results before throwing, so a failed configure also needs a new
        /// Calculate.
        /// </summary>
        private void ValidateGroupType(IPhasedArrayConventionalContextGroup contextGroup)
        {
            if (contextGroup is IContextGroupSetter)
            {
                return;
            }

            ResetCalculatorInfos();
            throw new InvalidOperationException("Attempted to configure a group which doesn't support beams");
        }

        private void ConfigurePhasedArray(ICommonBeamGenerationParameters beamGenerationParameters, IContextGroupSetter groupSetter)
		{
            // The order matters: the law count check reads CalculatorOutput, which the first check
            // guarantees is not null.
            ValidateCalculateHasBeenDone();
            ValidateNumberOfLaw();

			groupSetter.Configure(beamGenerationParameters as IPhasedArrayBeamGenerationParameters, CalculatorInput, CalculatorOutput);
			// Consumes the calculation, so a second apply without Calculate fails in
			// ValidateCalculateHasBeenDone.
			_areDelaysUpToDate = false;
			return;
		}

		private

			void ValidateCalculateHasBeenDone()
        {
            // All three must hold: results present and not yet consumed by an earlier apply.
            if (CalculatorInput != null && CalculatorOutput != null && _areDelaysUpToDate)
            {
                return;
            }

            ResetCalculatorInfos();
            throw new BeamCalculationException("Calculate must be called before applying");
        }

        /// <summary>
        /// Example: with a maximum of 256, 256 laws pass and 300 throw. Unlike the other checks,
        /// this one keeps the cached results and the flag.
        /// </summary>
        private void ValidateNumberOfLaw()
        {
            int numberOfLaws = CalculatorOutput.Count;
            if (numberOfLaws <= _deviceCapabilities.MaximumContextQuantityPerGroup)
            {
                return;
            }

            throw new TooMuchLawsException("Attempted to configure too much laws", nameof(CalculatorOutput), numberOfLaws, _deviceCapabilities.MaximumContextQuantityPerGroup);
        }

        /// <summary>
        /// FocalizationPoints is not reset here.
        /// </summary>
        private void ResetCalculatorInfos()
        {
            CalculatorInput = null;
            CalculatorOutput = null;
            _areDelaysUpToDate = false;
        }
    }
}
