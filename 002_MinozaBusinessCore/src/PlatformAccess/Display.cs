/*
 * Exposes display brightness as a writable bounded percentage whose value is read from and written
 * to the bridge's permanent brightness. Before the bounded value is built, a stored brightness
 * below 10 percent is raised to 10, so the starting value lies inside the 10 to 100 boundary.
 */
namespace Minoza.BusinessCore.PlatformAccess
{
    using BaseUtil.Net.Unit;
    using BaseUtil.Net.Utilities;
    using BaseUtil.Net.Value;
    using Minoza.BusinessCore.Diagnostic;
    using Minoza.BusinessCore.PlatformAccess.Interface;

    internal class Display : IDisplay
    {
        private const int MinimumBrightnessPercentage = 10;
        private const int MaximumBrightnessPercentage = 100;

        private readonly global::HALServiceGatewayBridge.IDisplay _hsgDisplay;
        private readonly BoundedValue<double> _brightness;

        /// <summary>
        /// Gets an object representing the state of display brightness.
        /// </summary>
        public IBoundedValue<double> Brightness => _brightness;

        /// <summary>
        /// Initializes a new instance of the <see cref="Display"/> class.
        /// </summary>
        public Display(global::HALServiceGatewayBridge.IDisplay hsgDisplay)
        {
            _hsgDisplay = hsgDisplay;

            // Example: a stored 4 is written back as 10, while a stored 55 is left unchanged.
            if (_hsgDisplay.GetPermanentBrightness() < MinimumBrightnessPercentage)
            {
                _hsgDisplay.SetPermanentBrightness(MinimumBrightnessPercentage);
            }

            // The value is given a getter and a setter delegate instead of a copied number, so
            // reads query the bridge and writes go through SetBrightness.
            _brightness = ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<double>()
                    .SetValue(_hsgDisplay.GetPermanentBrightness, SetBrightness)
                    .SetBoundaryStrategy(new FullBoundary<double>(MinimumBrightnessPercentage, MaximumBrightnessPercentage))
                    .SetReadOnly(false)
                    .SetUnitType(UnitType.Percent)
                    .BuildResult();
        }

        private void SetBrightness(double brightnessInPercentage)
        {
            _hsgDisplay.SetPermanentBrightness(brightnessInPercentage);
        }
    }
}
