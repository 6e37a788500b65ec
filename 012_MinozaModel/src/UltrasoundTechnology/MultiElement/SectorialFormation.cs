/*
 * Presents a sectorial phased-array beam formation as numeric properties over a sectorial beam
 * generation parameters object: refracted beam angles and their step, skew angles and their step,
 * focus depth, first element and aperture, and a read-only last element derived from those two.
 * The constructor builds each property through the builder pools and subscribes to probe and wedge
 * changes, which Dispose undoes. UpdateParameters rebinds the properties to a new parameters
 * object, refreshes element increments for dual probes and then hands on to the base class. The
 * skew properties read the parameters field through closures, so they follow every swap without
 * being rebuilt. A transducer change resets the beam angles when delays are adjusted for
 * instrument limits, refreshes dual-probe settings and updates the skew parameters, in that order.
 */
using System;
using System.Collections.Generic;
using Minoza.BusinessCore;
using Minoza.BusinessCore.FocalLaws;
using Minoza.Model.Display.RayTracing;
using Minoza.Model.Inspection.Increments;
using Minoza.Model.Probe;
using Minoza.Model.Tool;
using static Minoza.Model.Tool.Units;
using Minoza.Model.UltrasoundTechnology;
using BaseUtil.Net.Utilities;
using BaseUtil.Net;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using IProbe = Minoza.Model.Probe.IProbe;

// ReSharper disable once CheckNamespace
namespace Minoza.Model.UltrasoundTechnology.MultiElement
{
    internal class SectorialFormation : FormationPhasedArrayBase, ISectorialFormation
    {
        #region Fields

        /// <summary>
        /// Backing value of LastElement; it stores nothing itself and computes its value from the
        /// first element and aperture each time it is read.
        /// </summary>
        private readonly BoundedValue<int> _lastElementBoundedValue;
        private readonly NumericProperty<double> _firstBeamAngle;
        private readonly NumericProperty<double> _lastBeamAngle;
        private readonly SimpleNumericProperty<double> _firstBeamSkewAngle;
        private readonly SimpleNumericProperty<double> _lastBeamSkewAngle;
        private readonly SimpleNumericProperty<double> _beamSkewAngleStep;
        private readonly NumericProperty<double> _beamAngleStep;
        private readonly NumericProperty<double> _focusDepth;
        private readonly NumericProperty<int> _firstElement;
        private readonly NumericProperty<int> _elementAperture;
        private readonly NumericProperty<int> _lastElement;
        /// <summary>
        /// Not readonly because UpdateParameters replaces it, and the skew angle closures read
        /// whatever object it holds at call time.
        /// </summary>
        private ISectorialBeamGenerationParameters _sectorialBeamGenerationParameters;

        public INumericProperty<double> FirstBeamAngle => _firstBeamAngle;

        public INumericProperty<double> LastBeamAngle => _lastBeamAngle;

        public INumericProperty<double> FirstBeamSkewAngle => _firstBeamSkewAngle;

        public INumericProperty<double> LastBeamSkewAngle => _lastBeamSkewAngle;

        public INumericProperty<double> BeamSkewAngleStep => _beamSkewAngleStep;

        public INumericProperty<double> BeamAngleStep => _beamAngleStep;

        public INumericProperty<double> FocusDepth => _focusDepth;

        public INumericProperty<int> FirstElement => _firstElement;

        public INumericProperty<int> ElementAperture => _elementAperture;

        public INumericProperty<int> LastElement => _lastElement;

        /// <summary>
        /// The bounded value under LastElement; its valid range follows the first element and the
        /// aperture.
        /// </summary>
        internal BoundedValue<int> LastElementBoundedValue => _lastElementBoundedValue;

        #endregion

        #region Constructor & Destructor
        
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="businessGroup">The business sectorial group to build the model</param>
        /// <param name="sectorialBeamGenerationParameters">The sectorial beam generation parameters to build the model</param>
        /// <param name="ascanWindow">The "Display Options" model</param>
        /// <param name="dataFilteringConfiguration">The "Data Filtering" configuration</param>
        /// <param name="contextsAndGates">The model listing the current contexts, and the contexts and gates list of the business group</param>
        /// <param name="rayTracing">The group ray tracing</param>
        /// <param name="probe">The pulser probe</param>
        /// <param name="pauseBeamGenerationWrapper">The function to get a scope of paused beam generation</param>
        internal SectorialFormation
            (IPhasedArrayConventionalContextGroup businessGroup,
            ISectorialBeamGenerationParameters sectorialBeamGenerationParameters,
            IInternalAScanWindow ascanWindow,
            IInternalDataFilteringConfiguration dataFilteringConfiguration,
            ISynchronizedBusinessContextAndGateList contextsAndGates,
            IRayTracingAccessor rayTracing,
            IInternalProbe probe,
            Func<ScopeWrapper> pauseBeamGenerationWrapper)
            : base(businessGroup, sectorialBeamGenerationParameters, ascanWindow, dataFilteringConfiguration, contextsAndGates, rayTracing, probe, pauseBeamGenerationWrapper)
        {
            // Step choices for first element and aperture; UpdateIncrement restores the same list
            // for probes that are not dual matrix.
            List<int> elementsIncrements = new List<int>{1, 5, 10};
            // Focus depth step choices in millimeters; the inch list below is the same set scaled
            // down by ten.
            List<double> beamFocusing = new List<double>{0.01, 0.1, 1.0, 10.0};
            List<double> beamFocusingSmallScale = new List<double>{0.001, 0.01, 0.1, 1.0};
            _sectorialBeamGenerationParameters = sectorialBeamGenerationParameters;
            // Each property wraps the matching source value from the parameters and is named with
            // the group ID so properties of different groups stay distinct.
            _firstBeamAngle = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>().SetSourceValue(sectorialBeamGenerationParameters.FirstBeamRefractedAngle)
                .SetIncrementPreDefined(DefaultIncrements.AngleIncrements).SetDecimalDigits(1).BuildResult($"FirstBeamAngle_Group{businessGroup.ID}");
            _firstBeamAngle.UpdateDebugInformation(GetType().FullName);
            // Selects 1.0 as the active step among the predefined angle increments.
            _firstBeamAngle.IncrementsChoice.Value = 1.0;

            _lastBeamAngle = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>().SetSourceValue(sectorialBeamGenerationParameters.LastBeamRefractedAngle)
                .SetIncrementPreDefined(DefaultIncrements.AngleIncrements).SetDecimalDigits(1).BuildResult($"LastBeamAngle_Group{businessGroup.ID}");
            _lastBeamAngle.UpdateDebugInformation(GetType().FullName);
            _lastBeamAngle.IncrementsChoice.Value = 1.0;

            _firstBeamSkewAngle = InitializeFirstBeamSkewAngle();
            _lastBeamSkewAngle = InitializeLastBeamSkewAngle();

            _beamAngleStep = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>().SetSourceValue(sectorialBeamGenerationParameters.BeamRefractedAngleStep)
                .SetIncrementPreDefined(DefaultIncrements.AngleIncrements).SetDecimalDigits(1).BuildResult($"BeamAngleSte_Group{businessGroup.ID}");
            _beamAngleStep.UpdateDebugInformation(GetType().FullName);
            _beamAngleStep.IncrementsChoice.Value = 1.0;

            _beamSkewAngleStep = InitializeBeamSkewAngleStep();

            // Focus depth carries separate increment lists and settings for millimeters and
            // inches, and starts in whichever distance unit is currently chosen.
            _focusDepth = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>().SetSourceValue(sectorialBeamGenerationParameters.FocusDepth)
                .AddUnitParameters(UnitType.Millimeter, beamFocusing, 1.0, 2)
                .AddUnitParameters(UnitType.Inch, beamFocusingSmallScale, 0.1, 3)
                .SetUnit(Units.Instance.DistanceUnitType.ChoiceValue)
                .BuildResult($"FocusDepth_Group{businessGroup.ID}");
            _focusDepth.UpdateDebugInformation(GetType().FullName);

            _firstElement = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<int>()
                .SetSourceValue(sectorialBeamGenerationParameters.FirstElement)
                .SetIncrementPreDefined(elementsIncrements)
                .BuildResult($"FirstElement_Group{businessGroup.ID}");
            _firstElement.UpdateDebugInformation(GetType().FullName);

            _elementAperture = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<int>()
                .SetSourceValue(sectorialBeamGenerationParameters.ElementAperture)
                .SetIncrementPreDefined(elementsIncrements)
                .BuildResult($"ElementAperture_Group{businessGroup.ID}");
            _elementAperture.UpdateDebugInformation(GetType().FullName);

            // The bounds are fixed at 0 and 256, and the setter lambda discards writes, so the
            // value is always first element plus aperture minus one; for example first element 1
            // and aperture 16 give 16.
            _lastElementBoundedValue = ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<int>()
                .SetDelegatedBoundary(() => 0, () => 256)
                .SetValue(() => _firstElement.Value + _elementAperture.Value - 1, i => { })
                .BuildResult();

            // Read-only because the value is derived; the increments only affect how it is
            // displayed or stepped.
            _lastElement = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<int>().SetSourceValue(_lastElementBoundedValue)
                .SetIncrementPreDefined(elementsIncrements).SetReadonly(true)
                .BuildResult($"LastElement_Group{businessGroup.ID}");
            _lastElement.UpdateDebugInformation(GetType().FullName);
            // Paired with the unsubscription in Dispose; without it the probe would keep calling
            // into a disposed formation.
            InternalPulserProbe.ProbeWedgeChanged += OnProbeWedgeChanged;
        }

        /// <summary>
        /// Releases the resources
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Properties are released only on an explicit dispose, not from a finalizer path.
            if (disposing)
            {
                _firstBeamAngle?.Dispose();
                _lastBeamAngle?.Dispose();
                _beamAngleStep?.Dispose();
                _focusDepth?.Dispose();
                _firstElement?.Dispose();
                _elementAperture?.Dispose();
                _lastElement?.Dispose();
                // Removes the handler so a probe that outlives this formation no longer holds or
                // calls it.
                InternalPulserProbe.ProbeWedgeChanged -= OnProbeWedgeChanged;
            }

            // Called last so the base class tears down its own state after this class has released
            // its handlers.
            base.Dispose(disposing);
        }

        #endregion

        /// <summary>
        /// True when the debug option allows editing, or when the probe of the current parameters
        /// is not flagged as DMA SM.
        /// </summary>
        public bool IsApertureControlEnabled => DebugOptions.Editable_DMA_SM_Aperture_CouplingCheck || !_sectorialBeamGenerationParameters.Probe.IsProbeDmaSm;

        /// <summary>
        /// Picks the step choices for first element and aperture according to the probe
        /// configuration.
        /// </summary>
        private void UpdateIncrement()
        {
            if (IsProbeDualMatrix())
            {
                // For a dual matrix probe the only increment is the secondary axis element
                // quantity; with a quantity of 4, first element and aperture move in steps of 4.
                var elementIncrements = new List<int>() { InternalPulserProbe.PhasedArrayBusinessProbe.Pulser.SecondaryAxis.ElementQuantity };
                _elementAperture.Increments = elementIncrements;
                _firstElement.Increments = elementIncrements;
            }
            else
            {
                // Fresh lists replace any single-value list set while a dual matrix probe was
                // configured.
                _elementAperture.Increments = new List<int>() { 1, 5, 10 };
                _firstElement.Increments = new List<int>() { 1, 5, 10 };
            }
        }

        /// <summary>
        /// Dual matrix here means a dual probe whose secondary axis has more than one element; a
        /// dual probe with a single secondary element counts as linear.
        /// </summary>
        private bool IsProbeDualMatrix()
        {
            return IsProbeDual() && InternalPulserProbe.PhasedArrayBusinessProbe.Pulser.SecondaryAxis.ElementQuantity > 1;
        }

        /// <summary>
        /// Update all the modelisation variables
        /// </summary>
        /// <param name="sectorialBeamGenerationParameters">The sectorial beam generation parameters to build the model</param>
        public void UpdateParameters(ISectorialBeamGenerationParameters sectorialBeamGenerationParameters)
        {
            // Rebinds each property to the source value in the new parameters object; the skew
            // properties need no rebinding because their closures read the field.
            _firstBeamAngle.BoundedValue = sectorialBeamGenerationParameters.FirstBeamRefractedAngle;
            _lastBeamAngle.BoundedValue = sectorialBeamGenerationParameters.LastBeamRefractedAngle;
            _beamAngleStep.BoundedValue = sectorialBeamGenerationParameters.BeamRefractedAngleStep;
            _focusDepth.BoundedValue = sectorialBeamGenerationParameters.FocusDepth;
            _elementAperture.BoundedValue = sectorialBeamGenerationParameters.ElementAperture;
            _firstElement.BoundedValue = sectorialBeamGenerationParameters.FirstElement;

            // Runs after the rebinding so the increments match the probe configuration that
            // applies now.
            UpdateIncrement();
            
            // Swapped only after the properties are rebound, so from here on the skew angle
            // getters, setters and bounds read the new object.
            _sectorialBeamGenerationParameters = sectorialBeamGenerationParameters;
            // The last element has no source of its own to rebind, so a change notification is
            // raised by hand once first element and aperture point at the new values.
            _lastElementBoundedValue.NotifyValuePropertyChanged();
            // The base class gets the new parameters last, after this class's own properties are
            // consistent.
            base.UpdateParameters(sectorialBeamGenerationParameters);
        }

        /// <summary>
        /// Adjust first and last beam refracted angles of the group if they are not in min/max delays
        /// Do not change anything if no instrument limit is active for delays
        /// </summary>
        /// <param name="businessGroup">The business group to build the model</param>
        /// <param name="pulserProbe">The pulser probe</param>
        /// <param name="beamGenerationParameters">The phased array beam generation parameters to build the model</param>
        /// <param name="pauseBeamGenerationWrapper">The function to get a scope of paused business group with the given group id</param>
        internal static void AdjustFormationIfDelaysAreInvalid
            (IPhasedArrayConventionalContextGroup businessGroup,
            IProbe pulserProbe,
            ISectorialBeamGenerationParameters beamGenerationParameters,
            Func<ScopeWrapper> pauseBeamGenerationWrapper)
        {
            // Nothing happens unless the group is sectorial and delays are being adjusted for
            // instrument limitations.
            if (businessGroup.BeamFormationType.Value != FormationType.Sectorial || !businessGroup.AreDelaysAdjustedForInstrumentLimitations.Value)
                return;

            // Uses the multi-element wedge angle, or 0.0 when the configured wedge has none.
            var wedgeAngle = pulserProbe.ConfiguredWedge.Value.MultiElementWedge?.Angle.Value ?? 0.0;
            // A null wrapper becomes one that returns an empty scope, so the using block below
            // needs no null check.
            pauseBeamGenerationWrapper = pauseBeamGenerationWrapper ?? (() => ScopeWrapper.Empty);

            // Both writes happen inside a single paused scope rather than each one setting off
            // beam generation on its own.
            using (pauseBeamGenerationWrapper())
            {
                // First and last refracted angles both take the wedge angle, which collapses the
                // sector to one angle; a wedge of 36 gives 36 to 36.
                beamGenerationParameters.FirstBeamRefractedAngle.Value = wedgeAngle;
                beamGenerationParameters.LastBeamRefractedAngle.Value = wedgeAngle;
            }
        }

        /// <summary>
        /// Only acts while the group's formation type is sectorial.
        /// </summary>
        public void UpdateCurrentContext()
        {
            if (InternalBusinessGroup.BeamFormationType.Value != FormationType.Sectorial)
                return;
            // Forwards the context ID currently selected in the context selector to the A-scan
            // window.
            InternalAScanWindow.UpdateCurrentContext(Contexts.ContextSelector.SelectedContextID.Value);
        }
        /// <summary>
        /// Handler for the probe's wedge change event; the wedgeChanged flag is not read.
        /// </summary>
        private void OnProbeWedgeChanged(bool transducerChanged, bool wedgeChanged)
        {
            // Only a transducer change triggers the refresh below.
            if (!transducerChanged)
                return;
            // The angles are reset first, so the later dual probe refresh rebinds the properties
            // to parameters that already hold the adjusted angles.
            AdjustFormationIfDelaysAreInvalid(InternalBusinessGroup, InternalPulserProbe, _sectorialBeamGenerationParameters, GetPauseBeamGenerationWrapper);
            AdjustForDualProbe();
            // Runs after the dual probe refresh, which may have rebound the properties and changed
            // the increments.
            UpdateSkewAngleParameters();
        }

        #region FirstBeamSkewAngle

        private SimpleNumericProperty<double> InitializeFirstBeamSkewAngle()
        {
            // These closures read the field, so they follow the parameters object that
            // UpdateParameters swaps in.
            Func<double> getter = () => _sectorialBeamGenerationParameters.FirstBeamSkewAngle;
            // Writes go straight to the current parameters object; no separate value is kept.
            Action<double> setter = (double value) => _sectorialBeamGenerationParameters.FirstBeamSkewAngle = value;
            Func<double> getLowerBound = () => _sectorialBeamGenerationParameters.MinimumSkewAngle;
            // The first skew angle ranges from the minimum skew angle up to the current last skew
            // angle, so the two bounds are read live and follow each other.
            Func<double> getUpperBound = () => _sectorialBeamGenerationParameters.LastBeamSkewAngle;
            // Read-only in every case.
            Func<bool> isReadonly = () => true;
            return new SimpleNumericProperty<double>(getter, setter, getLowerBound, getUpperBound, isReadonly, DefaultUnitParameters.GetStandardDegreeParameters());
        }

        #endregion

        #region LastBeamSkewAngle

        private SimpleNumericProperty<double> InitializeLastBeamSkewAngle()
        {
            // Mirrors the first skew angle property, with the roles of the bounds swapped.
            Func<double> getter = () => _sectorialBeamGenerationParameters.LastBeamSkewAngle;
            Action<double> setter = (double value) => _sectorialBeamGenerationParameters.LastBeamSkewAngle = value;
            // The lower bound is the current first skew angle and the upper bound the maximum,
            // which keeps first no greater than last.
            Func<double> getLowerBound = () => _sectorialBeamGenerationParameters.FirstBeamSkewAngle;
            Func<double> getUpperBound = () => _sectorialBeamGenerationParameters.MaximumSkewAngle;
            Func<bool> isReadonly = () => true;
            return new SimpleNumericProperty<double>(getter, setter, getLowerBound, getUpperBound, isReadonly, DefaultUnitParameters.GetStandardDegreeParameters());
        }

        #endregion

        #region BeamSkewAngleStep

        /// <summary>
        /// The skew step shares the degree unit parameters and the always read-only rule of the two
        /// skew angles.
        /// </summary>
        private SimpleNumericProperty<double> InitializeBeamSkewAngleStep()
        {
            Func<double> getter = () => _sectorialBeamGenerationParameters.BeamSkewAngleStep;
            Action<double> setter = (double value) => _sectorialBeamGenerationParameters.BeamSkewAngleStep = value;
            // Its range comes from the parameters' minimum and maximum skew angle step, read at
            // call time.
            Func<double> getLowerBound = () => _sectorialBeamGenerationParameters.MinimumSkewAngleStep;
            Func<double> getUpperBound = () => _sectorialBeamGenerationParameters.MaximumSkewAngleStep;
            Func<bool> isReadonly = () => true;
            return new SimpleNumericProperty<double>(getter, setter, getLowerBound, getUpperBound, isReadonly, DefaultUnitParameters.GetStandardDegreeParameters());
        }

        #endregion

        #region Probe Dual

        /// <summary>
        /// Set last element read-only on view side and, if probe is dual, refresh the parameters
        /// </summary>
        private void AdjustForDualProbe()
        {
            // The last element is set read-only again after every probe change, whatever the probe
            // configuration.
            _lastElement.IsReadOnly = true;
            if (IsProbeDual())
            {
                // Passing the current parameters object rebinds the same values, and in doing so
                // refreshes the element increments for the dual probe.
                UpdateParameters(_sectorialBeamGenerationParameters);
            }
        }

        /// <summary>
        /// Both dual linear and dual matrix configurations count as dual; IsProbeDualMatrix adds
        /// the secondary axis check on top of this one.
        /// </summary>
        private bool IsProbeDual()
        {
            return InternalPulserProbe.ProbeConfiguration == ProbeConfigurationType.DualLinearArray ||
                   InternalPulserProbe.ProbeConfiguration == ProbeConfigurationType.DualMatrixArray;
        }

        #endregion
    }
}
