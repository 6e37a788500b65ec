/*
 * Holds the touchscreen flag and the brightness, with value equality, a hash and a copy.
 */
using System;

namespace ModelSetupHistory.V1_0R18.Setup
{
  public class DeviceSetup : IEquatable<DeviceSetup>
  {
    public bool EnableTouchscreen;

    public int Brightness;

    public bool Equals(DeviceSetup other)
    {
      if (other == null)
      {
        return false;
      }

      if (ReferenceEquals(this, other))
      {
        return true;
      }

      return EnableTouchscreen == other.EnableTouchscreen && Brightness == other.Brightness;
    }

    public override bool Equals(object other)
    {
      return Equals(other as DeviceSetup);
    }

    public override int GetHashCode()
    {
      // The bool hashes to 1 for true and 0 for false. True with brightness 5 gives 397 ^ 5 = 392;
      // false with brightness 5 gives 5.
      return (EnableTouchscreen.GetHashCode() * 397) ^ Brightness;
    }

    #region Clone
    public DeviceSetup Clone()
    {
      return new DeviceSetup
      {
        EnableTouchscreen = EnableTouchscreen,
        Brightness = Brightness
      };
    }
    #endregion
  }
}
