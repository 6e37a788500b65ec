/*
 * Holds one alarm condition as three nullable fields and gives it value equality, a hash and a
 * copy. Equals compares all three fields, GetHashCode folds their hashes together with the
 * multiplier 397, and Clone copies each value into a new instance.
 */
using ModelSetupHistory.V1_0R18.Setup.Enums;
using System;

namespace ModelSetupHistory.V1_0R18.Setup
{
  public class AlarmConditionSetup : IEquatable<AlarmConditionSetup>
  {
    #region Constructors
    #endregion

    #region Members
    public uint? GateID;

    public bool? IsSignaled;

    public ThicknessLimitType? ThicknessLimitType;
    #endregion

    #region IEquatable
    public bool Equals(AlarmConditionSetup other)
    {
      if (other == null)
      {
        return false;
      }

      if (ReferenceEquals(this, other))
      {
        return true;
      }

      // Lifted nullable comparison: an unset field equals only another unset field and never a
      // field with a value.
      return GateID == other.GateID &&
             IsSignaled == other.IsSignaled &&
             ThicknessLimitType == other.ThicknessLimitType;
    }

    public override bool Equals(object obj)
    {
      if (obj == null)
      {
        return false;
      }

      if (ReferenceEquals(this, obj))
      {
        return true;
      }

      // Exact type check, so an instance of a derived class never equals a base instance even when
      // every field matches.
      if (obj.GetType() != GetType())
      {
        return false;
      }

      return Equals((AlarmConditionSetup)obj);
    }

    public override int GetHashCode()
    {
      // An unset nullable hashes to 0, so a condition with nothing set hashes to 0.
      return (GateID.GetHashCode() * 397 ^
              IsSignaled.GetHashCode()) * 397 ^
             ThicknessLimitType.GetHashCode();
    }
    #endregion

    #region Clone
    public AlarmConditionSetup Clone()
    {
      return new AlarmConditionSetup
      {
        GateID = GateID,
        IsSignaled = IsSignaled,
        ThicknessLimitType = ThicknessLimitType
      };
    }
    #endregion
  }
}
