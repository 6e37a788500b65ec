/*
 * Exposes the linear beam parameters of a phased-array group as numeric properties bound to the
 * business parameter values: refracted angle, first and last element, element step, element
 * aperture and focus depth. It also exposes the read-only total laws aperture, read from the
 * business group. Each property is built with its own increment choices and decimal digits, and
 * the two distances also get millimetre and inch settings that follow the system distance unit.
 * UpdateParameters rebinds all the properties to a new parameter set and group, then lets the base
 * class swap its own parameters. Dispose releases the seven properties before the base class.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore;
using Minoza.BusinessCore.FocalLaws;
using Minoza.Model.Display.RayTracing;
using Minoza.Model.Inspection.Increments;
using Minoza.Model.Probe;
using Minoza.Model.Tool;

namespace Minoza.Model.UltrasoundTechnology.MultiElement
{
    /// <summary>
    /// Linear formation (also linear at zero degree and coupling check): one refracted angle, an
    /// aperture of elements moved from the first to the last element by the element step, and the
    /// focus depth. The total aperture the laws cover is read-only and comes from the group.
    /// </summary>
    internal class LinearFormation : FormationPhasedArrayBase, ILinearFormation
    {
        private readonly NumericProperty<double> _beamRefractedAngle;
        private readonly NumericProperty<int> _firstElement;
        private readonly NumericProperty<int> _lastElement;
        private readonly NumericProperty<double> _elementStep;
        private readonly NumericProperty<int> _elementAperture;
        private readonly NumericProperty<double> _focusDepth;
        private readonly NumericProperty<double> _totalLawsAperture;

        public INumericProperty<double> BeamRefractedAngle => _beamRefractedAngle;
        public INumericProperty<int> FirstElement => _firstElement;
        public INumericProperty<int> LastElement => _lastElement;
        public INumericProperty<double> ElementStep => _elementStep;
        public INumericProperty<int> ElementAperture => _elementAperture;
        public INumericProperty<double> FocusDepth => _focusDepth;
        public INumericProperty<double> TotalLawsAperture => _totalLawsAperture;

        /// <summary>
        /// The base constructor runs first and receives the business group, parameters, A-scan
        /// window, filtering, contexts and gates, ray tracing, probe and pause wrapper. The
        /// properties here are built only after that.
        /// </summary>
        internal LinearFormation(IPhasedArrayConventionalContextGroup businessGroup,
                                 ILinearBeamGenerationParameters linearBeamGenerationParameters,
                                 IInternalAScanWindow ascanWindow,
                                 IInternalDataFilteringConfiguration dataFilteringConfiguration,
                                 ISynchronizedBusinessContextAndGateList contextsAndGates,
                                 IRayTracingAccessor rayTracing,
                                 IInternalProbe probe,
                                 Func<ScopeWrapper> pauseBeamGenerationWrapper) :
            base(businessGroup, linearBeamGenerationParameters, ascanWindow, dataFilteringConfiguration, contextsAndGates, rayTracing, probe, pauseBeamGenerationWrapper)
        {
            // Element counts step by whole elements and the element step by fractions or multiples
            // of one. Distances use increments matched to each unit: every millimetre increment is
            // ten times the corresponding inch increment.
            var elementIncrements = new List<int> { 1, 5, 10 };
            var elementStepIncrements = new List<double> { 0.5, 1, 5, 10 };
            var distanceMmIncrements = new List<double> { 0.01, 0.1, 1, 10 };
            var distanceInchIncrements = new List<double> { 0.001, 0.01, 0.1, 1 };

            // Each property's name carries the business group ID, for example
            // BeamRefractedAngle_Group2 for group 2, so the same property of different groups gets
            // different names.
            _beamRefractedAngle = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>()
                .SetSourceValue(linearBeamGenerationParameters.BeamRefractedAngle)
                .SetIncrementPreDefined(DefaultIncrements.AngleIncrements).SetDecimalDigits(1)
                .BuildResult($"BeamRefractedAngle_Group{businessGroup.ID}");
            _beamRefractedAngle.UpdateDebugInformation(GetType().FullName);
            // One degree out of the predefined angle increments.
            _beamRefractedAngle.IncrementsChoice.Value = 1.0;

            _firstElement = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<int>()
                .SetSourceValue(linearBeamGenerationParameters.FirstElement)
                .SetIncrementPreDefined(elementIncrements)
                .BuildResult($"FirstElement_Group{businessGroup.ID}");
            _firstElement.UpdateDebugInformation(GetType().FullName);

            _lastElement = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<int>()
                .SetSourceValue(linearBeamGenerationParameters.LastElement)
                .SetIncrementPreDefined(elementIncrements)
                .BuildResult($"LastElement_Group{businessGroup.ID}");
            _lastElement.UpdateDebugInformation(GetType().FullName);

            _elementStep = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>()
                .SetSourceValue(linearBeamGenerationParameters.ElementStep)
                .SetIncrementPreDefined(elementStepIncrements).SetDecimalDigits(1)
                .BuildResult($"ElementStep_Group{businessGroup.ID}");
            _elementStep.UpdateDebugInformation(GetType().FullName);
            // Like the angle, the element step starts at an increment of 1.0, one of its four
            // predefined increments.
            _elementStep.IncrementsChoice.Value = 1.0;

            _elementAperture = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<int>()
                .SetSourceValue(linearBeamGenerationParameters.ElementAperture)
                .SetIncrementPreDefined(elementIncrements)
                .BuildResult($"ElementAperture_Group{businessGroup.ID}");
            _elementAperture.UpdateDebugInformation(GetType().FullName);

            // Each unit gets its own increment list and settings. The property's unit is tied to
            // the system distance unit choice, so switching to inch changes which set applies.
            _focusDepth = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>()
                .SetSourceValue(linearBeamGenerationParameters.FocusDepth)
                .AddUnitParameters(UnitType.Millimeter, distanceMmIncrements, 1, 2)
                .AddUnitParameters(UnitType.Inch, distanceInchIncrements, 0.1, 3)
                .SetUnit(Units.Instance.DistanceUnitType.ChoiceValue)
                .BuildResult($"FocusDepth_Group{businessGroup.ID}");
            _focusDepth.UpdateDebugInformation(GetType().FullName);

            // Bound to the business group rather than to the beam parameters, and read-only here.
            // UpdateParameters rebinds it to the new group's value.
            _totalLawsAperture = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>()
                .SetSourceValue(businessGroup.TotalLawsAperture)
                .AddUnitParameters(UnitType.Millimeter, distanceMmIncrements, 1, 2)
                .AddUnitParameters(UnitType.Inch, distanceInchIncrements, 0.1, 3)
                .SetUnit(Units.Instance.DistanceUnitType.ChoiceValue)
                .SetReadonly(true)
                .BuildResult($"TotalLawsAperture_Group{businessGroup.ID}");
            _totalLawsAperture.UpdateDebugInformation(GetType().FullName);
        }

        /// <summary>
        /// The properties are rebound before the base swap, so skew and focusing type are
        /// refreshed against the new parameters.
        /// </summary>
        public void UpdateParameters(ILinearBeamGenerationParameters linearBeamGenerationParameters, IPhasedArrayConventionalContextGroup group)
        {
            // Rebinding keeps the same property objects, so anything that holds them goes on using
            // them against the new parameters.
            _beamRefractedAngle.BoundedValue = linearBeamGenerationParameters.BeamRefractedAngle;
            _firstElement.BoundedValue = linearBeamGenerationParameters.FirstElement;
            _lastElement.BoundedValue = linearBeamGenerationParameters.LastElement;
            _elementStep.BoundedValue = linearBeamGenerationParameters.ElementStep;
            _elementAperture.BoundedValue = linearBeamGenerationParameters.ElementAperture;
            _focusDepth.BoundedValue = linearBeamGenerationParameters.FocusDepth;
            // Comes from the group argument; it is the only value here that is not taken from the
            // beam parameters.
            _totalLawsAperture.BoundedValue = group.TotalLawsAperture;
            base.UpdateParameters(linearBeamGenerationParameters);
        }

        public void UpdateCurrentContext()
        {
            // The A-scan context is synced only while the group uses one of the linear formations.
            if (!InternalBusinessGroup.BeamFormationType.Value.IsLinear())
            {
                return;
            }

            // Selects, in the A-scan window, the context currently chosen in the context selector.
            InternalAScanWindow.UpdateCurrentContext(Contexts.ContextSelector.SelectedContextID.Value);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The seven properties built in the constructor are owned here and are released
                // before the base class disposes its own resources.
                _beamRefractedAngle?.Dispose();
                _firstElement?.Dispose();
                _lastElement?.Dispose();
                _elementStep?.Dispose();
                _elementAperture?.Dispose();
                _focusDepth?.Dispose();
                _totalLawsAperture?.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
