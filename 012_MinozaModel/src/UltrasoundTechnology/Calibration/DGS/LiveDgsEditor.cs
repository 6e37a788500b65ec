using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore;
using Minoza.BusinessCore.Calibration;
using Minoza.BusinessCore.Calibration.Dgs;
using Minoza.Model.UltrasoundTechnology.Sizing;
using Minoza.Model.UltrasoundTechnology.Sizing.Dgs;

namespace Minoza.Model.UltrasoundTechnology.Calibration.DGS
{
    /// <summary>
    /// Editor for the ultrasound acquisition where the DGS gets recalculated along with the
    /// modification of its parameters. It does not require any user actions to execute the changes.
    /// </summary>
    internal sealed class LiveDgsEditor : DgsEditor, ILiveDgsEditor
    {
        private readonly bool _applySpecimenAttenuationImmediately;
        private double[] _attenuationsForReset;

        public LiveDgsEditor(ICalibrationService calibrationService, IPhasedArrayConventionalContextGroup group, State state, ICompliance compliance = null)
            : base(calibrationService, group, compliance, true, state)
        {
            // Only conventional groups recalculate the DGS as soon as the specimen attenuation
            // changes; other technologies wait for ApplyAttenuations.
            _applySpecimenAttenuationImmediately = group.GroupTechnology == Technology.ConventionalUltrasound; // legacy behavior for conventional
            // Snapshot taken at construction so ResetAttenuations has a baseline before any apply
            // succeeds.
            _attenuationsForReset = GetCurrentAttenuations();
        }

        /// <summary>
        /// Passing false lets the service apply the output to the model directly, with no separate
        /// confirmation step.
        /// </summary>
        protected override IDistanceGainSizingOutput CalculateDistanceGainSizingCurve(uint contextIndex, DistanceGainSizingInput input)
        {
            // any output here will be applied to the model, therefore no further action from the user is required
            return CalibrationService.ModifyDistanceGainSizing(contextIndex, input, false);
        }

        protected override void SetSpecimenAttenuationIndBPerMeterValue(double value)
        {
            base.SetSpecimenAttenuationIndBPerMeterValue(value);

            if (_applySpecimenAttenuationImmediately)
            {
                RecalculateDgs();
            }
        }

        protected override void SetRegistrationLevel(double value)
        {
            // If the registration level setting did not fail, it doesn't necessarily mean that
            // it actually changed: if it was already set to the very same value, it stays the same.
            double valueBefore = GetRegistrationLevel();
            base.SetRegistrationLevel(value);
            double valueAfter = GetRegistrationLevel();

            // Skipping the recalculation when the value did not move avoids needless DGS work and
            // a spurious revert.
            if (valueBefore.AreApproximatelyEqual(valueAfter))
            {
                return;
            }

            // If any context fails, the old level is written back so the model and the curves stay
            // consistent.
            bool succeeded = RecalculateDgs();

            if (!succeeded)
            {
                // Revert the value in case the calculation generated errors
                base.SetRegistrationLevel(valueBefore);
            }
        }

        /// <summary>
        /// Returns null as soon as one context yields a null or failed output, so callers either
        /// get every context or none.
        /// </summary>
        private IReadOnlyList<IDistanceGainSizingOutput> GetAllOutputs()
        {
            var outputs = new List<IDistanceGainSizingOutput>();

            for (int contextIndex = 0; contextIndex < BusinessGroup.Contexts.Count; contextIndex++)
            {
                IDGSContextInfo dgsContextInfo = BusinessGroup.Contexts[contextIndex].DgsInfo;
                var output = GetDgsOutput((uint)contextIndex, dgsContextInfo.EchoPosition, dgsContextInfo.EchoAmplitude);

                if (output == null || output.HasError())
                {
                    // Errors are reported here, so callers only see the null result.
                    HandleErrors(output);
                    return null;
                }

                outputs.Add(output);
            }

            return outputs;
        }

        /// <summary>
        /// Called when the otput parameters are changed.
        /// </summary>
        private bool RecalculateDgs()
        {
            IReadOnlyList<IDistanceGainSizingOutput> outputs = GetAllOutputs();

            if (outputs != null)
            {
                foreach (IDistanceGainSizingOutput output in outputs)
                {
                    // Outputs are accepted only after all contexts succeeded; a failure in a later
                    // context leaves earlier ones unapplied.
                    output.Accept();
                }

                // S-scan factors depend on the accepted curves, so they are refreshed after the
                // accept loop.
                BusinessGroup.UpdateSscanFactors();
            }

            return outputs != null;
        }

        public void ApplyAttenuations()
        {
            bool succeeded = RecalculateDgs();

            if (succeeded)
            {
                // The reset baseline only advances on success, so a failed apply can still be
                // reset to the last good values.
                _attenuationsForReset = GetCurrentAttenuations();
            }
        }

        public void ResetAttenuations()
        {
            UpdateAllAttenuations(_attenuationsForReset);
        }
    }
}
