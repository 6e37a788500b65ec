/*
 * Base for phased-array formations that adds skew angle, focusing type, focus distance and focus
 * angle as simple properties. The getter, setter, bounds and readonly flag of each property are
 * lambdas that read the current beam-generation parameter object on every call. Because of that,
 * UpdateParameters only has to swap the object and raise notifications; it does not rebuild the
 * properties. State tracks the acquisition phase: all four properties report readonly while
 * acquiring. OnStateChanged stores the new state before notifying bindings and then forwards the
 * state to the parameter object.
 */
using BaseUtil.Net;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore;
using Minoza.BusinessCore.FocalLaws;
using Minoza.Model.Display;
using Minoza.Model.Display.RayTracing;
using Minoza.Model.Probe;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology;
using System;

namespace Minoza.Model.UltrasoundTechnology.MultiElement
{
    internal abstract class FormationPhasedArrayBase : FormationPhasedArrayConventionalBase
    {
        /// <summary>
        /// The property lambdas capture this field rather than its value, so replacing it redirects
        /// every property.
        /// </summary>
        private IPhasedArrayBeamGenerationParameters _beamGenerationParameters;
        private readonly SimpleNumericProperty<double> _skewAngle;
        /// <summary>
        /// Read by the readonly lambdas; it holds its default value until OnStateChanged is first
        /// called.
        /// </summary>
        protected State State { get; private set; }
        public INumericProperty<double> SkewAngle => _skewAngle;
        private readonly SimpleChoiceProperty<FocusingType> _focusingType;
        public IChoiceProperty<FocusingType> FocusingType => _focusingType;
        private readonly SimpleNumericProperty<double> _focusDistance;
        public INumericProperty<double> FocusDistance => _focusDistance;
        private readonly SimpleNumericProperty<double> _focusAngle;
        public INumericProperty<double> FocusAngle => _focusAngle;

        protected FormationPhasedArrayBase(IPhasedArrayConventionalContextGroup businessGroup,
                                        IPhasedArrayBeamGenerationParameters beamGenerationParameters,
                                        IInternalAScanWindow ascanWindow,
                                        IInternalDataFilteringConfiguration dataFilteringConfiguration,
                                        ISynchronizedBusinessContextAndGateList contextsAndGates,
                                        IRayTracingAccessor rayTracing,
                                        IInternalProbe probe,
                                        Func<ScopeWrapper> pauseBeamGenerationWrapper) :
           base(businessGroup, ascanWindow, dataFilteringConfiguration, contextsAndGates, rayTracing, probe, pauseBeamGenerationWrapper)
        {
            _beamGenerationParameters = beamGenerationParameters;
            // Focusing type is created before focus distance and angle, yet its setter notifies
            // both. This works because the setter runs only after construction has finished.
            _skewAngle = InitializeSkewAngle();
            _focusingType = InitializeFocusingType();
            _focusDistance = InitializeFocusDistance();
            _focusAngle = InitializeFocusAngle();
        }

        /// <summary>
        /// Skew is readonly during acquisition, or whenever the parameter object marks it readonly.
        /// Its bounds are re-read from the parameters on each query.
        /// </summary>
        private SimpleNumericProperty<double> InitializeSkewAngle()
        {
            return new SimpleNumericProperty<double>(() => _beamGenerationParameters.SkewAngle,
                                                     value => _beamGenerationParameters.SkewAngle = value,
                                                     () => _beamGenerationParameters.MinimumSkewAngle,
                                                     () => _beamGenerationParameters.MaximumSkewAngle,
                                                     () => State == State.Acquisition || _beamGenerationParameters.IsSkewAngleReadonly,
                                                     DefaultUnitParameters.GetStandardDegreeParameters());
        }

        /// <summary>
        /// The setter notifies focus distance and focus angle so that views re-read their values
        /// after the type changes. The choice is readonly during acquisition or when only one
        /// focusing type is available. The list of available types passed here is replaced later by
        /// UpdateFocusingTypeParameters.
        /// </summary>
        private SimpleChoiceProperty<FocusingType> InitializeFocusingType()
        {
            return new SimpleChoiceProperty<FocusingType>(() => _beamGenerationParameters.FocusingDepthType,
                                                          focusingType =>
                                                                {
                                                                    _beamGenerationParameters.FocusingDepthType = focusingType;
                                                                    _focusDistance.NotifyValuePropertyChanged();
                                                                    _focusAngle.NotifyValuePropertyChanged();
                                                                },
                                                          _beamGenerationParameters.AvailableFocusingDepthTypes,
                                                          () => State == State.Acquisition || _beamGenerationParameters.AvailableFocusingDepthTypes.Count == 1);
        }

        /// <summary>
        /// The unit parameters and the conversion factor from FocusDepth's unit to meters are
        /// computed once, here. The bounds are the FocusDepth minimum and maximum scaled by that
        /// factor; for example, if FocusDepth is in millimeters, a maximum of 100 becomes 0.1.
        /// </summary>
        private SimpleNumericProperty<double> InitializeFocusDistance()
        {
            var defaultUnitParameters = DefaultUnitParameters.GetStandardDistanceParameters(Units.Instance.CurrentUnitSystem.Value);
            var unitFactor = UnitUtils.GetConversionFactor(_beamGenerationParameters.FocusDepth.Unit, UnitType.Meter);
            return new SimpleNumericProperty<double>(() => _beamGenerationParameters.FocusDistance,
                                                     value => _beamGenerationParameters.FocusDistance = value,
                                                     () => unitFactor * _beamGenerationParameters.FocusDepth.Minimum,
                                                     () => unitFactor * _beamGenerationParameters.FocusDepth.Maximum,
                                                     () => State == State.Acquisition,
                                                     defaultUnitParameters);
        }

        private SimpleNumericProperty<double> InitializeFocusAngle()
        {
            // Focus angle is readonly only during acquisition; its bounds come from the parameter
            // object on each query.
            return new SimpleNumericProperty<double>(() => _beamGenerationParameters.FocusAngle,
                                                     value => _beamGenerationParameters.FocusAngle = value,
                                                     () => _beamGenerationParameters.MinimumFocusAngle,
                                                     () => _beamGenerationParameters.MaximumFocusAngle,
                                                     () => State == State.Acquisition,
                                                     DefaultUnitParameters.GetStandardDegreeParameters());
        }

        /// <summary>
        /// Raises readonly, minimum and maximum notifications so that bindings re-query the lambdas
        /// against the current parameter object.
        /// </summary>
        protected void UpdateSkewAngleParameters()
        {
            _skewAngle.NotifyIsReadonlyPropertyChanged();
            _skewAngle.NotifyMinimumPropertyChanged();
            _skewAngle.NotifyMaximumPropertyChanged();
        }

        /// <summary>
        /// Replaces the offered choices with the current parameter object's list, after notifying
        /// the readonly flag and the value.
        /// </summary>
        private void UpdateFocusingTypeParameters()
        {
            _focusingType.NotifyIsReadonlyPropertyChanged();
            _focusingType.NotifyValuePropertyChanged();
            _focusingType.ChangeAvailableValues(_beamGenerationParameters.AvailableFocusingDepthTypes);
        }

        /// <summary>
        /// Swaps the parameter object first, so the notifications that follow read from the new
        /// one.
        /// </summary>
        protected void UpdateParameters(IPhasedArrayBeamGenerationParameters beamGenerationParameters)
        {
            _beamGenerationParameters = beamGenerationParameters;
            UpdateSkewAngleParameters();
            UpdateFocusingTypeParameters();
        }

        /// <summary>
        /// State is assigned before the notifications so that the readonly lambdas evaluate the new
        /// state.
        /// </summary>
        public void OnStateChanged(State state)
        {
            State = state;
            _skewAngle.NotifyIsReadonlyPropertyChanged();
            _focusingType.NotifyIsReadonlyPropertyChanged();
            _beamGenerationParameters.OnStateChanged(state);
        }

        /// <summary>
        /// Only focus distance depends on the unit system, so it is the only property whose unit
        /// parameters are replaced.
        /// </summary>
        public void OnUnitSystemChanged(UnitSystem unitSystem)
        {
            var defaultUnitParameter = DefaultUnitParameters.GetStandardDistanceParameters(unitSystem);
            _focusDistance.UpdateUnitParameters(defaultUnitParameter);
        }
    }
}
