using System;

namespace Minoza.DataComponent
{
    /// <summary>
    /// Abstraction singleton to be used to emulate the hydra scan deck lights and button
    /// </summary>
    public interface IHydraScanDeckEmulator
    {
        /// <summary>
        /// Length in milliseconds during which a triggered press still reads as true.
        /// </summary>
        int ButtonClickPulseDurationInMs { get; set; }

        /// <summary>
        /// Raised after any light changes; the handler reads the light properties to learn which
        /// one.
        /// </summary>
        event EventHandler LightChanged;

        bool BlueLightOn { get; }
        bool GreenLightOn { get; }
        bool YellowScanLightOn { get; }
        bool YellowIndexLightOn { get; }
        bool RedLightOn { get; }

        void TriggerButtonShortPressPulse();

        void TriggerButtonLongPressPulse();

        void SetBlueLight(bool on);
        void SetGreenLight(bool on);
        void SetYellowScanLight(bool on);
        void SetYellowIndexLight(bool on);
        void SetRedLight(bool on);

        /// <summary>
        /// True only while a short press is within its pulse window and no newer long press
        /// replaced it.
        /// </summary>
        bool ReadButtonShortPressPulse();

        bool ReadButtonLongPressPulse();
    }
}
