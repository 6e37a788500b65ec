/*
 * Exposes the compound beam-formation settings of a phased-array group as bound numeric
 * properties: focus depth, first and last element, element aperture, and the refracted-angle sweep
 * (first angle, last angle, step). The constructor builds each property from a shared compound
 * parameter object, names it with the group ID, and subscribes to the pulser probe's wedge-change
 * event. UpdateParameters pushes a new parameter object's values into those properties and hands
 * the object to the base class, which rebinds the skew and focusing properties. When the
 * transducer changes on a compound group whose delays are adjusted for instrument limitations, the
 * angle sweep is reset from the wedge angle inside the pause-beam-generation scope.
 */
using BaseUtil.Net;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore;
using Minoza.BusinessCore.FocalLaws;
using Minoza.Model.Display.RayTracing;
using Minoza.Model.Probe;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology;
using System;
using System.Collections.Generic;
using IProbe = Minoza.Model.Probe.IProbe;

namespace Minoza.Model.UltrasoundTechnology.MultiElement
{
    internal class CompoundFormation : FormationPhasedArrayBase, ICompoundFormation
    {
        /// <summary>
        /// Not readonly because UpdateParameters replaces it, and OnProbeWedgeChanged passes
        /// whichever object is current at that moment.
        /// </summary>
        private ICompoundBeamGenerationParameters _compoundBeamGenerationParameters; 

        private readonly NumericProperty<int> _firstElement;
        public INumericProperty<int> FirstElement { get { return _firstElement; } }
        private readonly NumericProperty<int> _lastElement;
        public INumericProperty<int> LastElement { get { return _lastElement; } }
        private readonly NumericProperty<int> _elementAperture;
        public INumericProperty<int> ElementAperture { get { return _elementAperture; } }
        private readonly NumericProperty<double> _focusDepth;
        public INumericProperty<double> FocusDepth { get { return _focusDepth; } }
        private readonly NumericProperty<double> _firstBeamAngle;
        public INumericProperty<double> FirstBeamAngle { get { return _firstBeamAngle; } }
        private readonly NumericProperty<double> _lastBeamAngle;
        public INumericProperty<double> LastBeamAngle { get { return _lastBeamAngle; } }
        private readonly NumericProperty<double> _beamAngleStep;
        public INumericProperty<double> BeamAngleStep { get { return _beamAngleStep; } }

        internal CompoundFormation(IPhasedArrayConventionalContextGroup businessGroup,
                                   ICompoundBeamGenerationParameters compoundBeamGenerationParameters,
                                   IInternalAScanWindow ascanWindow,
                                   IInternalDataFilteringConfiguration dataFilteringConfiguration,
                                   ISynchronizedBusinessContextAndGateList contextsAndGates,
                                   IRayTracingAccessor rayTracing,
                                   IInternalProbe probe,
                                   Func<ScopeWrapper> pauseBeamGenerationWrapper) :
           base(businessGroup, compoundBeamGenerationParameters, ascanWindow, dataFilteringConfiguration, contextsAndGates, rayTracing, probe, pauseBeamGenerationWrapper)
        {
            // Predefined step sizes offered for the first and last beam angle properties.
            var beamRefractedAngleIncrements = new List<double>
            {
                0.1,
                1,
                10,
            };
            // Step sizes shared by the first element, last element and aperture properties.
            var elementIncrements = new List<int>
            {
                1,
                5,
                10,
            };
            // Distance step lists for focus depth, one per unit; each list is paired with its unit
            // through AddUnitParameters, and the active unit comes from the current distance unit
            // choice.
            var distanceMmIncrements = new List<double>
            {
                0.01,
                0.1,
                1,
                10,
            };
            var distanceInchIncrements = new List<double>
            {
                0.001,
                0.01,
                0.1,
                1,
            };
            // Step sizes for the angle step property; the values match the first and last angle
            // list but are held in a separate list instance.
            var beamRefractedAngleIncrementsUltrafine = new List<double>
            {
                0.1,
                1,
                10,
            };
            _compoundBeamGenerationParameters = compoundBeamGenerationParameters;
            // The property name gets the group ID appended, so several groups can each hold their
            // own FocusDepth property, for example "FocusDepth_Group3" for group 3.
            _focusDepth = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>()
                                                        .SetSourceValue(compoundBeamGenerationParameters.FocusDepth)
                                                        .AddUnitParameters(UnitType.Millimeter, distanceMmIncrements, 1, 2)
                                                        .AddUnitParameters(UnitType.Inch, distanceInchIncrements, 0.1, 3)
                                                        .SetUnit(Units.Instance.DistanceUnitType.ChoiceValue)
                                                        .BuildResult("FocusDepth_Group" + businessGroup.ID);
            // Tags the property with the runtime type's full name.
            _focusDepth.UpdateDebugInformation(GetType().FullName);

            _firstElement = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<int>()
                                                            .SetSourceValue(compoundBeamGenerationParameters.FirstElement)
                                                            .SetIncrementPreDefined(elementIncrements)
                                                            .BuildResult("FirstElement_Group" + businessGroup.ID);
            _firstElement.UpdateDebugInformation(GetType().FullName);

            _lastElement = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<int>()
                                                        .SetSourceValue(compoundBeamGenerationParameters.LastElement)
                                                        .SetIncrementPreDefined(elementIncrements)
                                                        .BuildResult("LastElement_Group" + businessGroup.ID);
            _lastElement.UpdateDebugInformation(GetType().FullName);

            _elementAperture = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<int>()
                                                            .SetSourceValue(compoundBeamGenerationParameters.ElementAperture)
                                                            .SetIncrementPreDefined(elementIncrements)
                                                            .BuildResult("ElementAperture_Group" + businessGroup.ID);
            _elementAperture.UpdateDebugInformation(GetType().FullName);

            _firstBeamAngle = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>()
                                                            .SetSourceValue(compoundBeamGenerationParameters.FirstBeamRefractedAngle)
                                                            .SetIncrementPreDefined(beamRefractedAngleIncrements)
                                                            .SetDecimalDigits(1)
                                                            .BuildResult("FirstBeamAngle_Group" + businessGroup.ID);
            _firstBeamAngle.UpdateDebugInformation(GetType().FullName);

            _lastBeamAngle = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>()
                                                            .SetSourceValue(compoundBeamGenerationParameters.LastBeamRefractedAngle)
                                                            .SetIncrementPreDefined(beamRefractedAngleIncrements)
                                                            .SetDecimalDigits(1)
                                                            .BuildResult("LastBeamAngle_Group" + businessGroup.ID);
            _lastBeamAngle.UpdateDebugInformation(GetType().FullName);

            _beamAngleStep = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>()
                                                            .SetSourceValue(compoundBeamGenerationParameters.BeamRefractedAngleStep)
                                                            .SetIncrementPreDefined(beamRefractedAngleIncrementsUltrafine)
                                                            .SetDecimalDigits(1)
                                                            .BuildResult("BeamAngleStep_Group" + businessGroup.ID);
            _beamAngleStep.UpdateDebugInformation(GetType().FullName);

            // All three angle properties start with increment choice 1. In both angle lists, the
            // entry at index 1 also has the value 1, so the step is 1 whether the choice is read
            // as an index or as a value.
            _firstBeamAngle.IncrementsChoice.Value = 1;
            _lastBeamAngle.IncrementsChoice.Value = 1;
            _beamAngleStep.IncrementsChoice.Value = 1;

            // This subscription must be removed in Dispose. Otherwise the probe keeps a reference
            // to this instance and would call the handler after disposal.
            InternalPulserProbe.ProbeWedgeChanged += OnProbeWedgeChanged;
        }

        /// <summary>
        /// Each property is updated through BoundedValue instead of being rebuilt, so existing
        /// bindings and subscribers stay attached. The stored reference is replaced only after
        /// that, and the base class then rebinds its skew and focusing properties to the same
        /// object.
        /// </summary>
        public void UpdateParameters(ICompoundBeamGenerationParameters compoundBeamGenerationParameters)
        {
            _focusDepth.BoundedValue = compoundBeamGenerationParameters.FocusDepth;
            _firstElement.BoundedValue = compoundBeamGenerationParameters.FirstElement;
            _lastElement.BoundedValue = compoundBeamGenerationParameters.LastElement;
            _elementAperture.BoundedValue = compoundBeamGenerationParameters.ElementAperture;
            _firstBeamAngle.BoundedValue = compoundBeamGenerationParameters.FirstBeamRefractedAngle;
            _lastBeamAngle.BoundedValue = compoundBeamGenerationParameters.LastBeamRefractedAngle;
            _beamAngleStep.BoundedValue = compoundBeamGenerationParameters.BeamRefractedAngleStep;
            _compoundBeamGenerationParameters = compoundBeamGenerationParameters;
            base.UpdateParameters(compoundBeamGenerationParameters);
        }

        /// <summary>
        /// Does nothing unless the group uses compound formation and its delays are adjusted for
        /// instrument limitations. Otherwise it sets the first angle to the wedge angle and the
        /// last angle to the first plus the step. For example, a wedge angle of 36 and a step of 1
        /// give a sweep from 36 to 37.
        /// </summary>
        internal static void AdjustFormationIfDelaysAreInvalid(IPhasedArrayConventionalContextGroup businessGroup, IProbe pulserProbe, ICompoundBeamGenerationParameters beamGenerationParameters, Func<ScopeWrapper> pauseBeamGenerationWrapper)
        {
            if (businessGroup.BeamFormationType.Value != FormationType.Compound || !businessGroup.AreDelaysAdjustedForInstrumentLimitations.Value)
            {
                return;
            }

            var actualA = pulserProbe.ConfiguredWedge.Value.MultiElementWedge.Angle.Value;

            // A null wrapper factory falls back to ScopeWrapper.Empty, so the using block always
            // has a scope. Both angle writes happen inside that single scope.
            pauseBeamGenerationWrapper = pauseBeamGenerationWrapper ?? (() => ScopeWrapper.Empty);
            using (pauseBeamGenerationWrapper())
            {
                beamGenerationParameters.FirstBeamRefractedAngle.Value = actualA;
                beamGenerationParameters.LastBeamRefractedAngle.Value = actualA + beamGenerationParameters.BeamRefractedAngleStep.Value;
            }
        }

        /// <summary>
        /// Disposes the seven numeric properties and detaches the wedge handler before the base
        /// class releases its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _focusDepth?.Dispose();
                _firstElement?.Dispose();
                _lastElement?.Dispose();
                _elementAperture?.Dispose();
                _firstBeamAngle?.Dispose();
                _lastBeamAngle?.Dispose();
                _beamAngleStep?.Dispose();
                InternalPulserProbe.ProbeWedgeChanged -= OnProbeWedgeChanged;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Has no effect unless the group's formation type is compound. Otherwise it forwards the
        /// currently selected context ID to the A-scan window.
        /// </summary>
        public void UpdateCurrentContext()
        {
            if (InternalBusinessGroup.BeamFormationType.Value != FormationType.Compound)
            {
                return;
            }

            InternalAScanWindow.UpdateCurrentContext(Contexts.ContextSelector.SelectedContextID.Value);
        }

        /// <summary>
        /// Only transducer changes matter here; a wedge-only change returns without touching the
        /// angles. The base class's GetPauseBeamGenerationWrapper is passed as the scope factory.
        /// </summary>
        private void OnProbeWedgeChanged(bool transducerChanged, bool wedgeChanged)
        {
            if (!transducerChanged)
            {
                return;
            }

            AdjustFormationIfDelaysAreInvalid(InternalBusinessGroup, InternalPulserProbe, _compoundBeamGenerationParameters, GetPauseBeamGenerationWrapper);
        }
    }
}
