/*
 * Links a measure and a reference cursor position through a signed delta, measure minus reference.
 * The delta sits in a private field that a bounded value reads and writes through delegates, with
 * bounds taken from the measure range shifted by the current reference. A numeric property on that
 * value is exposed as Delta. Triggers on Measure, Reference and Delta recompute the delta in
 * Individual mode, or place the measure at reference plus delta in Paired mode. The pair owns both
 * accessors and disposes them along with its property and triggers.
 */
using BaseUtil.Net.Disposable;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Data;
using Minoza.Model.Tool;
using System;
using System.Collections.Generic;

namespace Minoza.Model.Position {
  internal class SimpleDeltaCursorPositionPair : IPositionPairWithDelta, IDisposable {
    private readonly DisposableComposite _disposables = new DisposableComposite();
    private readonly IChoiceProperty<CursorMovingMode> _movingMode;
    /// <summary>
    /// Backing store for the delta bounded value. After the constructor seeds it, it is read and
    /// written only through GetDelta and SetDelta.
    /// </summary>
    private double _delta;
    private readonly IBoundedValue<double> _referenceBoundedValue;
    private readonly IBoundedValue<double> _measureBoundedValue;
    private readonly BoundedValue<double> _deltaBoundedValue;
    private readonly bool _isCursorUse;
    private readonly IPositionAccessor _measureAccessor;
    private readonly IPositionAccessor _referenceAccessor;

    public INumericProperty<double> Reference { get; }

    public INumericProperty<double> Measure { get; }

    public INumericProperty<double> Delta { get; }

    public SimpleDeltaCursorPositionPair(IPositionAccessor measureAccessor, IPositionAccessor referenceAccessor,
      IChoiceProperty<CursorMovingMode> movingMode, IEnumerable<double> increments, double defaultIncrement,
      int decimalDigits, string debugName, bool isCursorUse = true) {
      movingMode.ThrowIfNull(nameof(movingMode));
      measureAccessor.ThrowIfNull(nameof(measureAccessor));
      referenceAccessor.ThrowIfNull(nameof(referenceAccessor));

      _measureAccessor = measureAccessor;
      _referenceAccessor = referenceAccessor;
      _movingMode = movingMode;
      Measure = measureAccessor.Position;
      Reference = referenceAccessor.Position;
      _measureBoundedValue = measureAccessor.PositionValue;
      _referenceBoundedValue = referenceAccessor.PositionValue;
      _isCursorUse = isCursorUse;

      // Starts as the signed difference, matching later updates.
      _delta = _measureBoundedValue.Value - _referenceBoundedValue.Value;
      var unit = _measureBoundedValue.Unit;
      _deltaBoundedValue = CreateDeltaValue(unit, debugName);
      // The measure accessor's converter may be null, which rules out the microsecond branch.
      Delta = CreateDeltaProperty(_deltaBoundedValue, increments, defaultIncrement, decimalDigits, measureAccessor.Converter, debugName);

      Subscribe();
    }

    /// <summary>
    /// Disposes the accessors first, then the Delta property and triggers, then the bounded value.
    /// </summary>
    public void Dispose() {
      _measureAccessor.Dispose();
      _referenceAccessor.Dispose();
      _disposables.Dispose();
      _deltaBoundedValue.Dispose();
    }

    private BoundedValue<double> CreateDeltaValue(UnitType unit, string debugName) {
      return ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<double>(null, "CreateDeltaValue")
        .SetUnitType(unit)
        .SetDelegatedBoundary(GetMinimum, GetMaximum)
        .SetValue(GetDelta, SetDelta)
        .BuildResult($"{debugName}_Value");
    }

    /// <summary>
    /// Both bounds are shifted by the reference so that reference plus delta stays inside the
    /// measure range. A measure range of 0 to 100 with reference 30 gives delta bounds of -30 to
    /// 70.
    /// </summary>
    private double GetMinimum() {
      return _measureBoundedValue.Minimum - _referenceBoundedValue.Value;
    }

    private double GetMaximum() {
      return _measureBoundedValue.Maximum - _referenceBoundedValue.Value;
    }

    private double GetDelta() {
      return _delta;
    }

    private void SetDelta(double value) {
      _delta = value;
    }

    /// <summary>
    /// Without cursor use, a length unit is fixed to millimetres. A non-length unit keeps its own
    /// unit with the given increments and digits, unless cursor use comes with a converter.
    /// </summary>
    private NumericProperty<double> CreateDeltaProperty(IBoundedValue<double> value,
      IEnumerable<double> increments, double defaultIncrement, int decimalDigits, IUnitConverter<double> converter, string debugName) {

      NumericProperty<double> numericProperty;
      // A supplied converter takes priority and adds the microsecond unit (a time display);
      // without one, distance units fall back to mm/in only.
      if (_isCursorUse && converter != null) {
        numericProperty = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(null, "CreateDeltaProperty")
          .SetSourceValue(value)
          .SetUnit(Units.Instance.DistanceUnitType.ChoiceValue)
          .AddUnitParameters(UnitType.Millimeter, increments, defaultIncrement, decimalDigits)
          .AddUnitParameters(UnitType.Inch, increments, defaultIncrement, decimalDigits)
          .AddUnitParameters(UnitType.Microsecond, increments, defaultIncrement, decimalDigits)
          .SetUnitConverter(converter)
          .BuildResult($"{debugName}_Property");
      }
      else if (_isCursorUse && CanConvertBoundedValueUnitType()) {
        numericProperty = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(null, "CreateDeltaProperty")
          .SetSourceValue(value)
          .SetUnit(Units.Instance.DistanceUnitType.ChoiceValue)
          .AddUnitParameters(UnitType.Millimeter, increments, defaultIncrement, decimalDigits)
          .AddUnitParameters(UnitType.Inch, increments, defaultIncrement, decimalDigits)
          .BuildResult($"{debugName}_Property");
      }
      else if (!_isCursorUse && CanConvertBoundedValueUnitType()) {
        numericProperty = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(null, "CreateDeltaProperty").SetSourceValue(value)
          .SetUnit(UnitType.Millimeter)
          .BuildResult($"{debugName}_Property");
      }
      else {
        numericProperty = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>
            (null, "CreateDeltaProperty").SetSourceValue(value)
          .SetUnit(value.Unit)
          .SetIncrementPreDefined(increments)
          .SetDecimalDigits(decimalDigits)
          .BuildResult($"{debugName}_Property");
      }

      numericProperty.UpdateDebugInformation(GetType().FullName, "CreateDeltaProperty");
      // Runs after the build in every branch, including the millimetre-only one that sets no
      // increments.
      numericProperty.IncrementsChoice.Value = defaultIncrement;
      _disposables.Add(numericProperty);
      return numericProperty;
    }

    private bool CanConvertBoundedValueUnitType() {
      return UnitUtils.GetUnitTypeCategory(_measureBoundedValue.Unit) == UnitCategory.Length;
    }
    private void Subscribe() {

      var measureTrigger = PropertyChangeActionTriggerFactory.CreateValueActionTrigger(Measure, OnMeausreChanged);
      _disposables.Add(measureTrigger);

      var referenceTrigger = PropertyChangeActionTriggerFactory.CreateValueActionTrigger(Reference, OnReferenceChanged);
      _disposables.Add(referenceTrigger);

      var deltaTrigger = PropertyChangeActionTriggerFactory.CreateValueActionTrigger(Delta, OnDeltaChanged);
      _disposables.Add(deltaTrigger);
    }

    private void OnMeausreChanged(double newMeasurePosition) {
      UpdateDelta();
    }

    /// <summary>
    /// Individual keeps the measure and lets the delta follow: with measure 50, a reference move
    /// from 30 to 40 turns delta 20 into 10. Paired keeps the delta and moves the measure.
    /// </summary>
    private void OnReferenceChanged(double newReferencePosition) {
      switch (_movingMode.Value) {
        case CursorMovingMode.Individual:
          UpdateDelta();
          break;
        case CursorMovingMode.Paired:
          MoveMeasureCursor();
          break;
        default:
          throw new InvalidOperationException("Unknown moving mode");
      }
    }

    /// <summary>
    /// In Individual mode an edited delta moves nothing, and the next measure or reference change
    /// overwrites it.
    /// </summary>
    private void OnDeltaChanged(double newDelta) {
      if (_movingMode.Value != CursorMovingMode.Paired) {
        return;
      }

      MoveMeasureCursor();
    }

    private void UpdateDelta() {
      // Signed, so a measure below the reference gives a negative delta: measure 10 and reference
      // 30 give -20.
      var delta = _measureBoundedValue.Value - _referenceBoundedValue.Value;
      _deltaBoundedValue.Value = delta;
    }

    private void MoveMeasureCursor() {
      // Keeps a fixed offset. Reference 10 with delta 20 puts the measure at 30. After the
      // reference moves to 15 the measure goes to 35, and recomputing gives 35 - 15 = 20 again.
      var newPosition = _referenceBoundedValue.Value + _deltaBoundedValue.Value;

      // No write happens when the measure is already at the target.
      if (_measureBoundedValue.Value.Equals(newPosition)) {
        return;
      }
      _measureBoundedValue.Value = newPosition;
    }
  }
}
