using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore.Calibration;
using Minoza.BusinessCore.Pipeline;
using Minoza.Model.Diagnostic;
using Minoza.Model.Layout.Configuration;
using IGate = Minoza.Model.UltrasoundTechnology.Gate.IGate;

namespace Minoza.Model.UltrasoundTechnology.Calibration
{
    /// <summary>
    /// What a sensitivity and a wedge delay calibration section share: the range of contexts the
    /// section calibrates (from FirstContext to LastContext), the gains, the reference amplitude,
    /// gate A and the A-scan window the user adjusts while calibrating.
    /// </summary>
    internal abstract class SensitivityWedgeDelaySectionBase
    {
        private readonly Func<double> _businessReferenceAmplitude;
        private readonly IReferenceAmplitudeSetter _referenceAmplitudeSetter;
        private readonly IContextCollection _contexts;
        private readonly NumericProperty<double> _compensationGain;
        private readonly ContextSelector _firstContext;
        private readonly ContextSelector _lastContext;

        protected SensitivityWedgeDelaySectionBase(
            INumericProperty<double> referenceAmplitude,
            Func<double> businessReferenceAmplitude,
            IReferenceAmplitudeSetter referenceAmplitudeSetter,
            ICalibrationService calibrationService,
            IContextCollection contexts,
            INumericProperty<double> generalGain,
            IGate gateA,
            ICompensationGainInputs businessCompensationGainInputs,
            INumericProperty<double> ascanStart,
            INumericProperty<double> ascanRange,
            CScanDataIdentifier referenceAmplitudeGateSourceDataId,
            int sectionIndex,
            IBusinessPipelineConfigurator businessPipelineConfigurator,
            uint groupId)
        {
            ReferenceAmplitude = referenceAmplitude ?? throw new ArgumentNullException(nameof(referenceAmplitude));
            _businessReferenceAmplitude = businessReferenceAmplitude ?? throw new ArgumentNullException(nameof(businessReferenceAmplitude));
            _referenceAmplitudeSetter = referenceAmplitudeSetter ?? throw new ArgumentNullException(nameof(referenceAmplitudeSetter));
            CalibrationService = calibrationService ?? throw new ArgumentNullException(nameof(calibrationService));
            _contexts = contexts ?? throw new ArgumentNullException(nameof(contexts));
            GeneralGain = generalGain ?? throw new ArgumentNullException(nameof(generalGain));
            if (gateA == null) throw new ArgumentNullException(nameof(gateA));
            if (businessCompensationGainInputs == null) throw new ArgumentNullException(nameof(businessCompensationGainInputs));
            AScanStart = ascanStart ?? throw new ArgumentNullException(nameof(ascanStart));
            AScanRange = ascanRange ?? throw new ArgumentNullException(nameof(ascanRange));

            GateAStart = gateA.Start;
            GateAWidth = gateA.Width;
            GateAThreshold = gateA.Threshold;
            ReferenceAmplitudeGateSourceDataId = referenceAmplitudeGateSourceDataId;
            SectionIndex = sectionIndex;

            _compensationGain = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging, ".ctor")
                .SetSourceValue(businessCompensationGainInputs.CompensationGain)
                .SetUnit(UnitType.Decibel)
                .SetIncrementPreDefined(new[] { 0.1, 0.5, 1.0, 2.0, 6.0 })
                .SetDecimalDigits(1)
                .BuildResult($"CompensationGain_Section{sectionIndex}");

            // The section covers every context at first: from the first one to the last one.
            _firstContext = new ContextSelector(contexts, false, businessPipelineConfigurator, groupId);
            _lastContext = new ContextSelector(contexts, false, businessPipelineConfigurator, groupId);
            if (contexts.Count > 0)
                _lastContext.Contexts.Value = contexts[contexts.Count - 1];
        }

        public int SectionIndex { get; }

        public INumericProperty<double> CompensationGain => _compensationGain;

        public INumericProperty<double> GeneralGain { get; }

        public INumericProperty<double> ReferenceAmplitude { get; }

        public INumericProperty<double> GateAStart { get; }

        public INumericProperty<double> GateAWidth { get; }

        public INumericProperty<double> GateAThreshold { get; }

        public INumericProperty<double> AScanStart { get; }

        public INumericProperty<double> AScanRange { get; }

        public IContextSelector FirstContext => _firstContext;

        public IContextSelector LastContext => _lastContext;

        public IValueProperty<bool> IsFirstSection { get; protected set; }

        public IValueProperty<bool> IsLastSection { get; protected set; }

        protected ICalibrationService CalibrationService { get; }

        protected CScanDataIdentifier ReferenceAmplitudeGateSourceDataId { get; }

        /// <summary>
        /// Sets the gain of the contexts of the section so their gate A amplitude reaches the
        /// reference amplitude.
        /// </summary>
        public void AutoSetToReference()
        {
            foreach (var contextId in GetSectionContextIds())
                _referenceAmplitudeSetter.SetToReference(ReferenceAmplitudeGateSourceDataId, contextId);
        }

        /// <summary>
        /// A calibrated section cannot be changed; with includeContexts its context range is also
        /// locked.
        /// </summary>
        public void SetReadOnly(bool isReadOnly, bool includeContexts = true)
        {
            _compensationGain.IsReadOnly = isReadOnly;
            if (includeContexts)
                UpdateAvailabilityAndReadOnly(isReadOnly);
        }

        /// <summary>
        /// Stops following the calibration.
        /// </summary>
        public virtual void Leave()
        {
            _firstContext.Dispose();
            _lastContext.Dispose();
            _compensationGain.Dispose();
        }

        /// <summary>
        /// The context range can be chosen only when it is not read-only and the group has more
        /// than one context.
        /// </summary>
        protected void UpdateAvailabilityAndReadOnly(bool isReadOnly)
        {
            var isContextRangeReadOnly = isReadOnly || _contexts.Count <= 1;
            _firstContext.IsReadOnly = isContextRangeReadOnly;
            _lastContext.IsReadOnly = isContextRangeReadOnly;
        }

        /// <summary>
        /// The identifiers of the contexts from FirstContext to LastContext, in the order of the
        /// group.
        /// </summary>
        protected IEnumerable<uint> GetSectionContextIds()
        {
            var firstIndex = IndexOfContext(_firstContext.Contexts.Value);
            var lastIndex = IndexOfContext(_lastContext.Contexts.Value);
            if (firstIndex > lastIndex)
            {
                var index = firstIndex;
                firstIndex = lastIndex;
                lastIndex = index;
            }

            return _contexts.Skip(firstIndex).Take(lastIndex - firstIndex + 1).Select(context => context.ID).ToList();
        }

        /// <summary>
        /// The reference amplitude of the business context group.
        /// </summary>
        protected double GetReferenceAmplitude()
        {
            return _businessReferenceAmplitude();
        }

        private int IndexOfContext(IContext context)
        {
            for (var index = 0; index < _contexts.Count; index++)
            {
                if (_contexts[index].ID == context?.ID)
                    return index;
            }

            return 0;
        }
    }
}
