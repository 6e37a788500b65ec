namespace ModelSetupHistory.V1_0R17.Setup {
    using System;

    /// <summary>
    /// Screen hardware options of the instrument.
    /// </summary>
    public class DeviceSetup: IEquatable<DeviceSetup> {
        ///<summary>True if the touchscreen is enable</summary>
        public bool EnableTouchscreen;

        ///<summary>Percentage of LCD brightness</summary>
        public int Brightness;

        ///<summary>Compare current device setup to other one</summary>
        public bool Equals(DeviceSetup other) {
            if (other == null) {
                return false;
            }
            if (ReferenceEquals(this, other)) {
                return true;
            }
            // Brightness is compared as an exact int, and no range is enforced here.
            return EnableTouchscreen == other.EnableTouchscreen && Brightness == other.Brightness;
        }

        public override bool Equals(object other) => Equals(other as DeviceSetup);

        public override int GetHashCode() => (EnableTouchscreen.GetHashCode() * 397) ^ Brightness;

        ///<summary>Clone device setup</summary>
        public DeviceSetup Clone()
                            => new DeviceSetup {EnableTouchscreen = EnableTouchscreen, Brightness = Brightness};
    }
}
