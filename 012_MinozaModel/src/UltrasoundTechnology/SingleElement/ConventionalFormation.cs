/*
 * Exposes the editable beam settings of a conventional group as unit-aware properties: refracted
 * angle, index and scan offsets, the inspection technique and two TOFD target distances. The angle
 * and the offsets wrap bounded values taken from the beam generation parameters. The two TOFD
 * distances are backed by fields held in this class. An edit to the refracted angle goes through
 * SetBoundedValue, and BeamRegenerationRequested is raised only when the stored value actually
 * changes. Selecting TOFD makes the current gate read-only, and the instance follows the selected
 * context for its A-scan window until Dispose unsubscribes it.
 */
namespace Minoza.Model.UltrasoundTechnology.SingleElement
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;

    using BaseUtil.Net;
    using BaseUtil.Net.Math;
    using BaseUtil.Net.Unit;
    using BaseUtil.Net.Utilities;
    using BaseUtil.Net.Value;
    using BaseUtil.Net.Value.Presentation;

    using Minoza.BusinessCore;
    using Minoza.BusinessCore.FocalLaws;
    using Minoza.Model.Display.RayTracing;
    using Minoza.Model.Probe;
    using Minoza.Model.Tool;
    using Minoza.Model.UltrasoundTechnology.MultiElement;

    using IBusinessGroup = Minoza.BusinessCore.IPhasedArrayConventionalContextGroup;

    internal class ConventionalFormation : FormationPhasedArrayConventionalBase, IConventionalFormation
    {
        /// <summary>
        /// Raised only from ChangeRefractedAngle, and only when the new angle differs from the
        /// stored one. It carries empty arguments, so subscribers must read RefractedAngle
        /// themselves.
        /// </summary>
        public event EventHandler BeamRegenerationRequested;

        public INumericProperty<double> RefractedAngle
        {
            get { return _refractedAngle; }
        }

        public INumericProperty<double> IndexOffset
        {
            get { return _indexOffset; }
        }

        public INumericProperty<double> ScanOffset
        {
            get { return _scanOffset; }
        }

        public INumericProperty<double> TofdTargetEntryPointDistance
        {
            get { return _tofdTargetEntryPointDistance; }
        }

        public INumericProperty<double> TofdTargetBackwallDistance
        {
            get { return _tofdTargetBackwallDistance; }
        }

        /// <summary>
        /// These explicit interface members hand out the base class's internal A-scan window and
        /// filtering objects under their public interface types.
        /// </summary>
        Minoza.Model.UltrasoundTechnology.IAScanWindow IUltrasoundFormation.AScanWindow
        {
            get { return InternalAScanWindow; }
        }

        IDataFilteringConfiguration IUltrasoundFormation.DataFiltering
        {
            get { return InternalDataFiltering; }
        }

        public IChoiceProperty<InspectionTechnique> InspectionTechnique
        {
            get { return _inspectionTechnique; }
        }

        internal ConventionalFormation(IBusinessGroup businessGroup,
                                       IConventionalBeamGenerationParameters conventionalBeamGenerationParameters,
                                       IInternalAScanWindow ascanWindow,
                                       IInternalDataFilteringConfiguration dataFilteringConfiguration,
                                       ISynchronizedBusinessContextAndGateList contextsAndGates,
                                       IRayTracingAccessor rayTracing,
                                       IInternalProbe probe,
                                       Func<ScopeWrapper> pauseBeamGenerationWrapper)
            : base(businessGroup, ascanWindow, dataFilteringConfiguration, contextsAndGates, rayTracing, probe, pauseBeamGenerationWrapper)
        {
            // Step sizes offered for the angle. The 1.0 step is selected at the end of the
            // constructor, once the property exists.
            var refractedAngleIncrements = new List<double>
            {
                0.05,
                1.0,
                10.0
            };
            // The delegated setter sends every edit through ChangeRefractedAngle instead of
            // writing the bounded value directly, which is how the regeneration event gets raised.
            // Each BuildResult name carries the group ID.
            _refractedAngle =
                PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>()
                                   .SetSourceValue(conventionalBeamGenerationParameters.RefractedAngle)
                                   .SetDelegatedSetter(ChangeRefractedAngle)
                                   .SetIncrementPreDefined(refractedAngleIncrements)
                                   .SetDecimalDigits(1)
                                   .BuildResult(string.Format("RefractedAngle_Group{0}", businessGroup.ID));
            _refractedAngle.UpdateDebugInformation(GetType().FullName, ".ctor");

            // The minimum boundary of 0 keeps the distance from going negative. The getter and
            // setter lambdas make the private field the storage, with millimetre as the bounded
            // value's unit.
            BoundedValue<double> tofdTargetEntryPointDistanceBoundedValue =
                ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<double>()
                                .SetMinimumBoundary(0.0)
                                .SetValue(() => _tofdTargetEntryPointDistanceValue,
                                          v => _tofdTargetEntryPointDistanceValue = v)
                                .SetUnitType(UnitType.Millimeter)
                                .BuildResult();

            // The display unit follows the global distance unit choice, with separate step lists
            // registered for inch and millimetre.
            _tofdTargetEntryPointDistance =
                PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>()
                                   .SetSourceValue(tofdTargetEntryPointDistanceBoundedValue)
                                   .SetUnit(Units.Instance.DistanceUnitType.ChoiceValue)
                                   .AddUnitParameters(UnitType.Inch, new List<double> { 0.01, 0.1, 1.0 }, 1.0, 2)
                                   .AddUnitParameters(UnitType.Millimeter,
                                                      new List<double> { 0.001, 0.01, 0.1, 1.0 }, 1.0, 3)
                                   .BuildResult(string.Format("TofdTargetEntryPointDistance_Group{0}", businessGroup.ID));

            _tofdTargetEntryPointDistance.UpdateDebugInformation(GetType().FullName, ".ctor");

            // Built the same way as the entry point distance, but backed by
            // _tofdTargetBackWallDistanceValue.
            BoundedValue<double> tofdTargetBackWallDistanceBoundedValue =
                ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<double>()
                                .SetMinimumBoundary(0.0)
                                .SetValue(() => _tofdTargetBackWallDistanceValue,
                                          v => _tofdTargetBackWallDistanceValue = v)
                                .SetUnitType(UnitType.Millimeter)
                                .BuildResult();

            _tofdTargetBackwallDistance =
                PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>()
                                   .SetSourceValue(tofdTargetBackWallDistanceBoundedValue)
                                   .SetUnit(Units.Instance.DistanceUnitType.ChoiceValue)
                                   .AddUnitParameters(UnitType.Inch, new List<double> { 0.01, 0.1, 1.0 }, 1.0, 2)
                                   .AddUnitParameters(UnitType.Millimeter,
                                                      new List<double> { 0.001, 0.01, 0.1, 1.0 }, 1.0, 3)
                                   .BuildResult(string.Format("TofdTargetEntryPointDistance_Group{0}", businessGroup.ID));

            _tofdTargetBackwallDistance.UpdateDebugInformation(GetType().FullName, ".ctor");

            // The offsets reuse the bounded values from the parameters, which lets
            // UpdateParameters swap them later. No delegated setter is given, so edits here never
            // pass through ChangeRefractedAngle and raise no regeneration event from this class.
            _indexOffset = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>()
                                              .SetSourceValue(conventionalBeamGenerationParameters.BeamIndexOffset)
                                              .SetUnit(Units.Instance.DistanceUnitType.ChoiceValue)
                                              .AddUnitParameters(UnitType.Inch, new List<double> { 0.01, 0.1, 1.0 }, 1.0, 2)
                                              .AddUnitParameters(UnitType.Millimeter, 
                                                                 new List<double> {0.001, 0.01, 0.1, 1.0}, 1.0, 3)
                                              .BuildResult(string.Format("IndexOffset_Group{0}", businessGroup.ID));
            _indexOffset.UpdateDebugInformation(GetType().FullName, ".ctor");

            _scanOffset = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>()
                                             .SetSourceValue(conventionalBeamGenerationParameters.BeamScanOffset)
                                             .SetUnit(Units.Instance.DistanceUnitType.ChoiceValue)
                                             .AddUnitParameters(UnitType.Inch, new List<double> { 0.01, 0.1, 1.0 }, 1.0, 2)
                                             .AddUnitParameters(UnitType.Millimeter, 
                                                                new List<double> { 0.001, 0.01, 0.1, 1.0 }, 1.0, 3)
                                             .BuildResult(string.Format("ScanOffset_Group{0}", businessGroup.ID));
            _scanOffset.UpdateDebugInformation(GetType().FullName, ".ctor");

            // The callback handles later technique changes. The call made after construction
            // applies the starting value to the gate.
            _inspectionTechnique = PropertyBuilderPool.Instance.GetChoicePropertyBuilderInstance<InspectionTechnique>()
                                                      .SetSourceValue(businessGroup.InspectionTechnique)
                                                      .SetValueChangedCallback(OnInspectionTechniqueChanged)
                                                      .BuildResult(
                                                                   string.Format("InspectionTechnique_Group{0}",
                                                                                 businessGroup.ID));

            _inspectionTechnique.UpdateDebugInformation(GetType().FullName, ".ctor");
            // Applies the initial technique, so a group that starts in TOFD has its current gate
            // read-only from the start.
            OnInspectionTechniqueChanged();

            // Selects the 1.0 entry from the increment list above. This only works after
            // _refractedAngle has been built.
            _refractedAngle.IncrementsChoice.Value = 1.0;

            // Subscribing last means OnCurrentContextChanged can only run once every property and
            // the base A-scan window exist.
            RegisterToContextsChanged();
        }

        /// <summary>
        /// Rebinds the angle and both offsets to a new parameter set. The TOFD distances and the
        /// technique keep their current values because they do not come from these parameters.
        /// </summary>
        public void UpdateParameters(IConventionalBeamGenerationParameters conventionalBeamGenerationParameters)
        {
            _refractedAngle.BoundedValue = conventionalBeamGenerationParameters.RefractedAngle;
            _indexOffset.BoundedValue = conventionalBeamGenerationParameters.BeamIndexOffset;
            _scanOffset.BoundedValue = conventionalBeamGenerationParameters.BeamScanOffset;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _refractedAngle.Dispose();
                _indexOffset.Dispose();
                _scanOffset.Dispose();
                _inspectionTechnique.Dispose();
                _tofdTargetEntryPointDistance.Dispose();
                _tofdTargetBackwallDistance.Dispose();
                // Unsubscribing stops the context list from calling OnCurrentContextChanged on a
                // disposed formation.
                UnregisterFromContextsChanged();
            }

            base.Dispose(disposing);
        }

        private void OnInspectionTechniqueChanged()
        {
            // Any technique other than Tofd passes false, which makes the gate editable again.
            ContextsAndGates.SetCurrentGateReadOnly(InspectionTechnique.Value == SingleElement.InspectionTechnique.Tofd);
        }

        private void ChangeRefractedAngle(double newAngle)
        {
            // Example: with 45.0 stored, a new value of 45.0 returns false and raises no event,
            // while 46.0 stores 46.0 and returns true.
            bool needsToRegenerateBeams = SetBoundedValue(_refractedAngle, newAngle);
            if (needsToRegenerateBeams)
            {
                BeamRegenerationRequested?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Converts the incoming value from the property's display unit to the unit of its bounded
        /// value. It writes the value only if it is not approximately equal to the stored one, and
        /// returns whether a write happened. The approximate comparison keeps tiny floating-point
        /// differences from counting as a change and triggering beam regeneration.
        /// </summary>
        private static bool SetBoundedValue(NumericProperty<double> property, double newValue)
        {
            var newValueInWantedUnit = UnitUtils.Convert(newValue, property.Unit, property.BoundedValue.Unit);
            if (!Comparison.AreApproximatelyEqual(property.BoundedValue.Value, newValueInWantedUnit))
            {
                property.BoundedValue.Value = newValueInWantedUnit;
                return true;
            }

            return false;
        }

        private void UnregisterFromContextsChanged()
        {
            Contexts.ContextSelector.Contexts.PropertyChanged -= OnCurrentContextChanged;
        }

        private void RegisterToContextsChanged()
        {
            Contexts.ContextSelector.Contexts.PropertyChanged += OnCurrentContextChanged;
        }

        private void OnCurrentContextChanged(object sender,
                                             PropertyChangedEventArgs args)
        {
            // nameof yields only the last identifier, so this filters on a property named "Value"
            // raised by the contexts collection. Every other notification is ignored.
            if (args.PropertyName != nameof(Contexts.ContextSelector.SelectedContextID.Value))
            {
                return;
            }

            // Detaching around the update keeps any PropertyChanged that UpdateCurrentContext
            // raises on the same collection from re-entering this handler.
            UnregisterFromContextsChanged();
            InternalAScanWindow.UpdateCurrentContext(Contexts.ContextSelector.SelectedContextID.Value);
            RegisterToContextsChanged();
        }

        #region Members

        // ReSharper disable InconsistentNaming

        private readonly NumericProperty<double> _refractedAngle;
        private readonly NumericProperty<double> _indexOffset;
        private readonly NumericProperty<double> _scanOffset;
        private readonly ChoiceProperty<InspectionTechnique> _inspectionTechnique;
        private readonly NumericProperty<double> _tofdTargetEntryPointDistance;
        private readonly NumericProperty<double> _tofdTargetBackwallDistance;
        /// <summary>
        /// Storage for the two TOFD bounded values, in millimetres. They start at 0 and do not come
        /// from the beam generation parameters, so UpdateParameters never changes them.
        /// </summary>
        private double _tofdTargetEntryPointDistanceValue;
        private double _tofdTargetBackWallDistanceValue;
        // ReSharper restore InconsistentNaming

        #endregion
    }
}
