/*
 * Chooses which readings (thickness, position, amplitude) and which optional gate feed a C-scan,
 * with value equality, a hash and a copy. Equals(object) rejects null and any exact type mismatch
 * before it compares fields. GetHashCode chains the three flags and the gate with the multiplier
 * 397.
 */
using System;
using ModelSetupHistory.V1_0R18.Setup.Enums;

namespace ModelSetupHistory.V1_0R18.Setup
{
  public class CScanSourceSetup : IEquatable<CScanSourceSetup>
  {
    public bool IsThickness;

    public bool IsPosition;

    public bool IsAmplitude;

    public GateID? Gate;

    #region IEquatable
    public bool Equals(CScanSourceSetup other)
    {
      if (other == null)
      {
        return false;
      }

      if (ReferenceEquals(this, other))
      {
        return true;
      }

      return IsThickness == other.IsThickness &&
             IsPosition == other.IsPosition &&
             IsAmplitude == other.IsAmplitude &&
             Gate == other.Gate;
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

      if (obj.GetType() != GetType())
      {
        return false;
      }

      return Equals((CScanSourceSetup)obj);
    }

    public override int GetHashCode()
    {
      return (((IsThickness.GetHashCode() * 397 ^
                IsPosition.GetHashCode()) * 397 ^
               IsAmplitude.GetHashCode()) * 397 ^
              Gate.GetHashCode());
    }
    #endregion

    #region Clone
    public CScanSourceSetup Clone()
    {
      // Every field is a value, so the copy is independent of the source.
      return new CScanSourceSetup
      {
        IsThickness = IsThickness,
        IsPosition = IsPosition,
        IsAmplitude = IsAmplitude,
        Gate = Gate
      };
    }
    #endregion
  }
}
