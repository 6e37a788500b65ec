/*
 * Stores one position value for a group, axis and position type, and reports changes two ways. The
 * shared setup callback fires when Value really changes, and PositionChanged fires only through
 * the trigger methods.
 */
using System;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Unit;
using Minoza.Model.Data;
using PositionSetup = Minoza.Model.Setup.PositionSetup;
using SetupEnumsConverter = Minoza.Model.File.SetupEnumsConverter;

namespace Minoza.Model.Position {
  internal class Position : IEditablePosition, IReadonlyPosition {
    private double _value;
    private readonly Action _notifyModelSetupChanged;

    public event EventHandler<double> PositionChanged;
    public AxisType ReferenceAxisType { get; }
    public PositionType Type { get; }
    public uint GroupId { get; }

    public double Value {
      get => _value;
      // The callback runs before the new value is stored, so a handler reading Value still sees
      // the old one. An equal value skips the callback.
      set {
        if (!_value.Equals(value)) {
          _notifyModelSetupChanged.Invoke();
        }

        _value = value;
      }
    }

    public UnitType Unit => PositionUnitHelper.GetPositionUnit(ReferenceAxisType);

    public Position(AxisType referenceAxisType, PositionType type, uint groupId, double value, Action notifyModelSetupChanged) {
      notifyModelSetupChanged.ThrowIfNull(nameof(notifyModelSetupChanged));

      ReferenceAxisType = referenceAxisType;
      Type = type;
      GroupId = groupId;
      _value = value;
      _notifyModelSetupChanged = notifyModelSetupChanged;
    }

    public void TriggerPositionChanged() {
      PositionChanged?.Invoke(this, _value);
    }

    public PositionSetup ExtractSetup() {
      return new PositionSetup { Value = _value, Type = SetupEnumsConverter.Convert(Type), ReferenceAxisType = SetupEnumsConverter.Convert(ReferenceAxisType) };
    }

    public void ApplySetup(PositionSetup newSetup) {
      // Writes the field directly, bypassing the setter, so loading a setup raises PositionChanged
      // but no setup callback.
      _value = newSetup.Value;
      TriggerPositionChanged();
    }

    public bool CompareSetup(PositionSetup setupToCompare) {
      return setupToCompare.Equals(ExtractSetup());
    }

    /// <summary>
    /// Raises PositionChanged even when the value was unchanged.
    /// </summary>
    public void SetValueAndRaiseChangedEvent(double value) {
      Value = value;
      TriggerPositionChanged();
    }
  }
}
