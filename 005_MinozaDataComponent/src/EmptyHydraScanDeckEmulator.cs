/*
 * Stands in for the scan deck emulator when emulation is turned off. Every Set call and button
 * trigger is ignored, so all light properties stay false and LightChanged is never raised. Both
 * read methods always return false.
 */
using System;

namespace Minoza.DataComponent
{
    /// <summary>
    /// Emulator singleton to be used to emulate the hydra's scan deck lights and button when the emulator is disabled
    /// </summary>
    public class EmptyHydraScanDeckEmulator : IHydraScanDeckEmulator
    {
        public bool BlueLightOn { get; private set; }
        public bool GreenLightOn { get; private set; }
        public bool YellowScanLightOn { get; private set; }
        public bool YellowIndexLightOn { get; private set; }
        public bool RedLightOn { get; private set; }
        /// <summary>
        /// This value is stored but never read here, so it has no effect on the read methods.
        /// </summary>
        public int ButtonClickPulseDurationInMs { get; set; }

        public event EventHandler LightChanged;

        public void SetBlueLight(bool on)
        {
        }
        public void SetGreenLight(bool on)
        {
        }
        public void SetRedLight(bool on)
        {
        }
        public void SetYellowScanLight(bool on)
        {
        }
        public void SetYellowIndexLight(bool on)
        {
        }

        public void TriggerButtonShortPressPulse()
        {

        }

        public void TriggerButtonLongPressPulse()
        {

        }

        public bool ReadButtonShortPressPulse()
        {
            return false;
        }

        public bool ReadButtonLongPressPulse()
        {
            return false;
        }
    }
}
