/*
 * Keeps a measure and a reference cursor position linked through a non-negative delta, the
 * absolute distance between them. The delta lives in a private field that a bounded value reads
 * and writes through delegates, and a numeric property built on that value is exposed as Delta.
 * Change triggers on Measure, Reference and Delta drive the behaviour. In Individual mode, cursor
 * moves recompute the delta. In Paired mode, a reference move or a delta edit places the measure
 * cursor at reference plus delta.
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
  internal class AbsoluteDeltaCursorPositionPair : IPositionPairWithDelta, IDisposable {
    private readonly BoundedValue<double> _deltaBoundedValue;
    private readonly DisposableComposite _disposables = new DisposableComposite();
    private readonly IBoundedValue<double> _measureBoundedValue;
    private readonly IBoundedValue<double> _referenceBoundedValue;
    private readonly IChoiceProperty<CursorMovingMode> _movingMode;
    /// <summary>
    /// Backing store for the delta bounded value. After the constructor seeds it with the starting
    /// distance, only GetDelta and SetDelta touch it.
    /// </summary>
    private double _delta;
    private readonly bool _isCursorUse;

    public INumericProperty<double> Reference { get; }

    public INumericProperty<double> Measure { get; }

    public INumericProperty<double> Delta { get; }

    public AbsoluteDeltaCursorPositionPair(IPositionAccessor measureAccessor, IPositionAccessor referenceAccessor,
      IChoiceProperty<CursorMovingMode> movingMode, IEnumerable<double> increments, double defaultIncrement,
      int decimalDigits, string debugName, bool isCursorUse = true) {
      measureAccessor.ThrowIfNull(nameof(measureAccessor));
      referenceAccessor.ThrowIfNull(nameof(referenceAccessor));

      _movingMode = movingMode;
      Measure = measureAccessor.Position;
      Reference = referenceAccessor.Position;
      _measureBoundedValue = measureAccessor.PositionValue;
      _referenceBoundedValue = referenceAccessor.PositionValue;
      _isCursorUse = isCursorUse;

      _delta = Math.Abs(_measureBoundedValue.Value - _referenceBoundedValue.Value);
      var unit = _measureBoundedValue.Unit;
      _deltaBoundedValue = CreateDeltaValue(unit, debugName);
      Delta = CreateDeltaProperty(_deltaBoundedValue, increments, defaultIncrement, decimalDigits, debugName);

      Subscribe();
    }

    /// <summary>
    /// The composite holds the Delta property and all three triggers and is disposed before the
    /// bounded value they sit on. The accessors passed in are not disposed here.
    /// </summary>
    public void Dispose() {
      _disposables.Dispose();
      _deltaBoundedValue.Dispose();
    }

    /// <summary>
    /// Hands the bounds and the value to methods of this instance. The upper bound comes from
    /// Measure's maximum, and the value is read from and written to the _delta field.
    /// </summary>
    private BoundedValue<double> CreateDeltaValue(UnitType unit, string debugName) {
      return ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<double>(null, "CreateDeltaValue")
        .SetUnitType(unit)
        .SetDelegatedBoundary(GetMinimum, GetMaximum)
        .SetValue(GetDelta, SetDelta)
        .BuildResult($"{debugName}_Value");
    }

    /// <summary>
    /// The lower bound is always zero here, so UpdateDelta writes the absolute distance to stay inside
    /// this boundary.
    /// </summary>
    private static double GetMinimum() {
      return 0;
    }

    private double GetMaximum() {
      return ((IReadOnlyNumericProperty<double>)Measure).Maximum;
    }

    private double GetDelta() {
      return _delta;
    }

    private void SetDelta(double value) {
      _delta = value;
    }

    /// <summary>
    /// Picks one of three builds. A length unit with cursor use follows the global distance unit
    /// choice, with the same increments and digits for millimetre and inch. A length unit without
    /// cursor use is fixed to millimetres. Any other unit keeps the value's own unit with the given
    /// increments and digits.
    /// </summary>
    private NumericProperty<double> CreateDeltaProperty(IBoundedValue<double> value, IEnumerable<double> increments, double defaultIncrement, int decimalDigits, string debugName) {
      NumericProperty<double> numericProperty;
      if (_isCursorUse && CanConvertBoundedValueUnitType()) {
        numericProperty = PropertyBuilderPool.Instance
          .GetNumericPropertyBuilderInstance<double>(null, "CreateDeltaProperty").SetSourceValue(value)
          .SetUnit(Units.Instance.DistanceUnitType.ChoiceValue)
          .AddUnitParameters(UnitType.Millimeter, increments, defaultIncrement, decimalDigits)
          .AddUnitParameters(UnitType.Inch, increments, defaultIncrement, decimalDigits)
          .BuildResult($"{debugName}_Property");
      }
      else if (!_isCursorUse && CanConvertBoundedValueUnitType()) {
        numericProperty = PropertyBuilderPool.Instance
          .GetNumericPropertyBuilderInstance<double>(null, "CreateDeltaProperty").SetSourceValue(value)
          .SetUnit(UnitType.Millimeter)
          .BuildResult($"{debugName}_Property");
      }
      else {
        numericProperty = PropertyBuilderPool.Instance
          .GetNumericPropertyBuilderInstance<double>(null, "CreateDeltaProperty").SetSourceValue(value)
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

    private void OnReferenceChanged(double newReferencePosition) {
      // Individual leaves the measure where it is and lets the distance change. Paired keeps the
      // distance and drags the measure along. Any other mode value throws.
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
    /// overwrites it with the recomputed distance.
    /// </summary>
    private void OnDeltaChanged(double newDelta) {
      if (_movingMode.Value != CursorMovingMode.Paired) {
        return;
      }

      MoveMeasureCursor();
    }

    private void UpdateDelta() {
      // Absolute difference, e.g. measure 30, reference 10 gives 20; measure 10, reference 30 also
      // gives 20.
      var delta = Math.Abs(_measureBoundedValue.Value - _referenceBoundedValue.Value);
      _deltaBoundedValue.Value = delta;
    }

    private void MoveMeasureCursor() {
      // The delta is never negative, so this puts the measure at or above the reference. Reference
      // 30 with delta 20 gives 50, even if the measure was at 10 before.
      var newPosition = _referenceBoundedValue.Value + _deltaBoundedValue.Value;

      // No write happens when the measure already sits at the target.
      if (_measureBoundedValue.Value.Equals(newPosition)) {
        return;
      }
      _measureBoundedValue.Value = newPosition;
    }
  }
}
