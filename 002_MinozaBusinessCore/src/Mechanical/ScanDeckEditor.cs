/*
 * Exposes the configuration's index step and step window as numeric properties for editing. Their
 * units, digits, increment and optional converter depend on the unit system given at construction.
 * Each property reads and writes the configuration through delegates, takes its limits from it and
 * is never read-only, so clamping and setup-changed events stay in the configuration.
 */
using System;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Display;
using Minoza.Model.Inspection;
using Minoza.Model.Tool;

namespace Minoza.BusinessCore.Mechanical
{
    internal sealed class ScanDeckEditor : IScanDeckEditor
    {
        /// <summary>
        /// Step choices shared by both properties.
        /// </summary>
        private static readonly double[] Increments = new double[] { 0.01, 0.1, 1 };

        private readonly SimpleNumericProperty<double> _indexStep;
        private readonly SimpleNumericProperty<double> _stepWindow;

        private readonly IEditableScanDeckConfiguration _scanDeck;
        private readonly UnitSystem _unitSystem;

        public INumericProperty<double> IndexStep { get { return _indexStep; } }
        public INumericProperty<double> StepWindow { get { return _stepWindow; } }

        /// <summary>
        /// Metric defaults are 50 and 2; any other system gets 2 and 0.075. They are written
        /// through the properties, so the configuration clips them and raises its event.
        /// </summary>
        public void ResetToDefaultValues()
        {
            IndexStep.Value = _unitSystem == UnitSystem.Metric ? 50 : 2;
            StepWindow.Value = _unitSystem == UnitSystem.Metric ? 2 : 0.075;
        }

        public ScanDeckEditor(IEditableScanDeckConfiguration scanDeck, UnitSystem unitSystem)
        {
            // A null configuration throws ArgumentNullException; the unit system is kept for
            // ResetToDefaultValues.
            _scanDeck = scanDeck ?? throw new ArgumentNullException(nameof(scanDeck));
            _unitSystem = unitSystem;

            var unitParameters = GetUnitParameters(unitSystem);
            _indexStep = InitializeIndexStep(unitParameters);
            _stepWindow = InitializeStepWindow(unitParameters);
        }

        private SimpleNumericProperty<double> InitializeIndexStep(UnitParameters<double> unitParameters)
        {
            // The property works in double while the configuration stores float, so written values
            // are narrowed to float.
            return new SimpleNumericProperty<double>(
                () => _scanDeck.IndexStep,
                value => _scanDeck.IndexStep = (float)value,
                () => _scanDeck.MinimumIndexStep,
                () => _scanDeck.MaximumIndexStep,
                () => false,
                unitParameters.Unit,
                unitParameters.DecimalDigits,
                unitParameters.Increment,
                Increments,
                default(Color),
                unitParameters.Converter);
        }

        private SimpleNumericProperty<double> InitializeStepWindow(UnitParameters<double> unitParameters)
        {
            return new SimpleNumericProperty<double>(
                () => _scanDeck.StepWindow,
                value => _scanDeck.StepWindow = (float)value,
                () => _scanDeck.MinimumStepWindow,
                () => _scanDeck.MaximumStepWindow,
                () => false,
                unitParameters.Unit,
                unitParameters.DecimalDigits,
                unitParameters.Increment,
                Increments,
                default(Color),
                unitParameters.Converter
                );
        }

        /// <summary>
        /// Imperial uses inch units with three decimals, a 0.1 increment and the inch-to-millimeter
        /// converter; any other system uses millimeters without a converter.
        /// </summary>
        private static UnitParameters<double> GetUnitParameters(UnitSystem unitSystem)
        {
            if (unitSystem == UnitSystem.Imperial)
            {
                return DefaultUnitParameters.GetStandardInchParameters(3, 0.1, Model.Tool.Converters.InchToMillimeter);
            }
            return DefaultUnitParameters.GetStandardMillimetersParametersNoConverter();
        }
    }
}
