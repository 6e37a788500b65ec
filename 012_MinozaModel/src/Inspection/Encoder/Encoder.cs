/*
 * Wraps a business-layer mechanical encoder as a model encoder and exposes its settings as
 * bindable properties. The constructor builds every property from the business encoder's values
 * through the shared property builder pool, and each property is marked externally read-only
 * through the state machine's analysis-state flag. The model identifier is the business identifier
 * plus one. ResolutionPerStep is not stored anywhere: it is computed as the reciprocal of the
 * business resolution and kept in step with it through a change notification. The two Set methods
 * are passed straight to the business encoder.
 */
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Tool;
using System;

namespace Minoza.Model.Inspection.Encoder
{
    internal sealed class Encoder : Model.Inspection.Encoder.IEncoder, IDisposable
    {
        /// <summary>
        /// Every property below reads and writes through this object. It must be assigned before
        /// any Initialize method runs.
        /// </summary>
        private readonly BusinessCore.Mechanical.IEncoder _businessEncoder;

        private readonly NumericProperty<double> _resolution;
        /// <summary>
        /// Holds no value of its own; it is derived from _resolution as 1 / resolution, in
        /// millimetres.
        /// </summary>
        private readonly NumericProperty<double> _resolutionPerStep;
        private readonly NumericProperty<double> _tolerance;
        private readonly ChoiceProperty<EncoderType> _type;
        private readonly ChoiceProperty<Polarity> _polarity;
        private readonly ChoiceProperty<DirectionMode> _direction;
        private readonly ValueProperty<bool> _doesPresetOnOtherEncoder;

        public Model.Inspection.Encoder.EncoderIdentifier Identifier { get; }

        public IChoiceProperty<EncoderType> Type => _type;

        public INumericProperty<double> Resolution => _resolution;

        public INumericProperty<double> ResolutionPerStep => _resolutionPerStep;

        public INumericProperty<double> Tolerance => _tolerance;

        public IChoiceProperty<Polarity> Polarity => _polarity;

        public IChoiceProperty<DirectionMode> Direction => _direction;

        public IValueProperty<bool> DoesPresetOnOtherEncoder => _doesPresetOnOtherEncoder;

        internal Encoder(BusinessCore.Mechanical.IEncoder businessEncoder)
        {
            // Rejecting null here prevents a NullReferenceException later inside
            // CreateEncoderIdentifier or the first Initialize call.
            if (businessEncoder == null)
                throw new ArgumentNullException(nameof(businessEncoder));

            _businessEncoder = businessEncoder;
            // Computed once and never changed, so a later change to the business identifier does
            // not reach this wrapper.
            Identifier = CreateEncoderIdentifier();

            // Passing the readonly fields as out arguments lets the helper methods assign them; C#
            // permits that only during construction. Any Initialize method may run once
            // _businessEncoder is set.
            InitializeType(out _type);
            InitializeResolution(out _resolution, out _resolutionPerStep);
            InitializePolarity(out _polarity);
            InitializeDirection(out _direction);
            InitializeTolerance(out _tolerance);
            InitializeDoesPresetOnOtherEncoder(out _doesPresetOnOtherEncoder);
        }

        private void InitializeDoesPresetOnOtherEncoder(out ValueProperty<bool> doesPresetOnFirstEncoder)
        {
            // The business-side value is named as a reset on count, while the model exposes it as
            // DoesPresetOnOtherEncoder; both sides share the same bool.
            var resetEncoderOnCountProperty = _businessEncoder.ResetOtherEncoderOnCount;

            doesPresetOnFirstEncoder = PropertyBuilderPool.Instance.GetValuePropertyBuilderInstance<bool>()
                .SetSourceValue(resetEncoderOnCountProperty)
                .SetExternalReadOnly(StateMachineAccessor.Instance.IsInAnalysisState)
                .BuildResult($"{nameof(DoesPresetOnOtherEncoder)}_Property");
        }

        private void InitializeDirection(out ChoiceProperty<DirectionMode> direction)
        {
            var directionModeProperty = _businessEncoder.DirectionMode;

            direction = PropertyBuilderPool.Instance.GetChoicePropertyBuilderInstance<DirectionMode>()
                .SetSourceValue(directionModeProperty)
                .SetExternalReadOnly(StateMachineAccessor.Instance.IsInAnalysisState)
                .BuildResult($"Direction_Property");

            // Records this type and the building method on the property, so the property can be
            // traced back to where it was made.
            direction.UpdateDebugInformation(GetType().FullName, nameof(InitializeDirection));
        }

        private void InitializeTolerance(out NumericProperty<double> tolerance)
        {
            var toleranceProperty = _businessEncoder.Tolerance;
            // The display unit follows the system distance unit choice, with separate presentation
            // parameters for millimetre and inch.
            tolerance = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>()
                .SetSourceValue(toleranceProperty)
                .SetUnit(Units.Instance.DistanceUnitType.ChoiceValue)
                .AddUnitParameters(UnitType.Millimeter, new[] { 0.01, 0.1, 1.0 }, 0.1, 2)
                .AddUnitParameters(UnitType.Inch, new[] { 0.1, 1.0, 10.0 }, 0.1, 3)
                .SetExternalReadOnly(StateMachineAccessor.Instance.IsInAnalysisState)
                .BuildResult($"{nameof(Tolerance)}_Property");

            tolerance.UpdateDebugInformation(GetType().FullName, nameof(InitializeTolerance));
        }

        private void InitializePolarity(out ChoiceProperty<Polarity> polarity)
        {
            var polarityChoiceValue = _businessEncoder.Polarity;
            polarity = PropertyBuilderPool.Instance.GetChoicePropertyBuilderInstance<Polarity>()
                .SetSourceValue(polarityChoiceValue)
                .SetExternalReadOnly(StateMachineAccessor.Instance.IsInAnalysisState)
                .BuildResult($"{nameof(Polarity)}_Property");

            polarity.UpdateDebugInformation(GetType().FullName, nameof(InitializePolarity));
        }

        private void InitializeResolution(out NumericProperty<double> resolution, out NumericProperty<double> resolutionPerStep)
        {
            var resolutionValue = _businessEncoder.Resolution;
            // Resolution is shown in the system's step-per-distance unit, for example steps per
            // millimetre or steps per inch.
            resolution = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>()
                .SetSourceValue(resolutionValue)
                .SetUnit(Units.Instance.StepPerDistanceUnitType.ChoiceValue)
                .AddUnitParameters(UnitType.StepPerMillimeter, new[] { 0.0001, 0.001, 0.01, 0.1, 1.0 }, 0.1, 4)
                .AddUnitParameters(UnitType.StepPerInch, new[] { 0.0001, 0.001, 0.01, 0.1, 1.0, 10.0 }, 0.1, 4)
                .SetExternalReadOnly(StateMachineAccessor.Instance.IsInAnalysisState)
                .BuildResult($"{nameof(Resolution)}_Property");

            resolution.UpdateDebugInformation(GetType().FullName, nameof(InitializeResolution));

            // A two-way computed value. Reading 200 steps/mm gives 1/200 = 0.005 mm per step, and
            // writing 0.01 mm sets the business resolution to 100. A resolution of 0 reads as
            // positive infinity, because Math.Pow(0, -1) returns it.
            var resolutionPerStepValue = ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<double>()
                .Reset()
                .SetValue(() => Math.Pow(_businessEncoder.Resolution.Value, -1), value => _businessEncoder.Resolution.Value = Math.Pow(value, -1))
                .SetUnitType(UnitType.Millimeter)
                .BuildResult();

            // The computed value cannot detect changes on its own, so each change to Resolution
            // raises a change notification on the per-step value to refresh its bindings.
            resolution.PropertyChanged += (s, e) =>
            {
                resolutionPerStepValue.NotifyValuePropertyChanged();
            };

            // Shown in distance units, using the same unit parameters as Tolerance, because the
            // per-step value is a length.
            resolutionPerStep = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>()
                .SetSourceValue(resolutionPerStepValue)
                .SetUnit(Units.Instance.DistanceUnitType.ChoiceValue)
                .AddUnitParameters(UnitType.Millimeter, new[] { 0.01, 0.1, 1.0 }, 0.1, 2)
                .AddUnitParameters(UnitType.Inch, new[] { 0.1, 1.0, 10.0 }, 0.1, 3)
                .SetExternalReadOnly(StateMachineAccessor.Instance.IsInAnalysisState)
                .BuildResult($"{nameof(ResolutionPerStep)}_Property");

            resolutionPerStep.UpdateDebugInformation(GetType().FullName, nameof(InitializeResolution));
        }

        private void InitializeType(out ChoiceProperty<Minoza.Model.Inspection.Encoder.EncoderType> type)
        {
            var typeChoiceValue = _businessEncoder.EncoderType;
            type = PropertyBuilderPool.Instance.GetChoicePropertyBuilderInstance<Minoza.Model.Inspection.Encoder.EncoderType>()
                .SetSourceValue(typeChoiceValue)
                .SetExternalReadOnly(StateMachineAccessor.Instance.IsInAnalysisState)
                .BuildResult($"{nameof(Type)}_Property");

            type.UpdateDebugInformation(GetType().FullName, nameof(InitializeType));
        }

        public void Dispose()
        {
            // Disposes the type, resolution, polarity, direction and preset properties. The
            // business encoder is not disposed here.
            _resolution.Dispose();
            _type.Dispose();
            _polarity.Dispose();
            _direction.Dispose();
            _doesPresetOnOtherEncoder.Dispose();
        }

        public void SetMaximumTolerance(double maximumTolerance)
        {
            // Passed straight to the business encoder. How the limit is stored or applied is
            // decided there.
            _businessEncoder.SetMaximumTolerance(maximumTolerance);
        }

        public void SetDefaultResolution(double resolution)
        {
            _businessEncoder.SetDefaultResolution(resolution);
        }

        private Model.Inspection.Encoder.EncoderIdentifier CreateEncoderIdentifier()
        {
            // The model numbering is one higher than the business numbering: business identifier 0
            // becomes model identifier 1. EncoderIdentifierConverter applies the same offset.
            return new Model.Inspection.Encoder.EncoderIdentifier(_businessEncoder.Identifier.ToUint() + 1);
        }
    }
}
