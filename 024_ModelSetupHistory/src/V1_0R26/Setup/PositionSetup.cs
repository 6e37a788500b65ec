/*
 * Stores a position value with its type and reference axis, and compares and copies the three
 * fields.
 */
using BaseUtil.Net.Math;
using System;
using ModelSetupHistory.V1_0R26.Setup.Enums;

namespace ModelSetupHistory.V1_0R26.Setup
{
  public class PositionSetup : IEquatable<PositionSetup>
  {
    public double Value;
    public PositionType Type;
    public AxisType ReferenceAxisType;

    public bool Equals(PositionSetup other)
    {
      if (other == null)
      {
        return false;
      }

      // Value goes through Comparison.AreApproximatelyEqual instead of ==, while Type and
      // ReferenceAxisType must match exactly. There is no reference shortcut, so comparing an
      // instance with itself still runs every check.
      return Comparison.AreApproximatelyEqual(Value, other.Value) && Type == other.Type &&
             ReferenceAxisType == other.ReferenceAxisType;
    }

    public override bool Equals(object other) { return Equals(other as PositionSetup); }
    public override int GetHashCode() { return base.GetHashCode(); }

    public PositionSetup Clone() =>
      new PositionSetup { Value = Value, Type = Type, ReferenceAxisType = ReferenceAxisType };
  }
}
