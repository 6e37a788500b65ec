/*
 * Derives an integer A-scan scale factor by dividing the programmed range by one million, then by
 * the point count times the device time resolution, and rounding. For example, 20,000,000 with
 * 1000 points at resolution 0.01 gives 20 / 10 = 2.
 */
using System;
using Minoza.BusinessCore.Capabilities;

namespace Minoza.BusinessCore.Programming
{
    public static class ScaleFactorUtils
    {
        public static int GetScaleFactor(IDataLayerAScanConfiguration ascanConfiguration,
            GroupIdentifier groupIdentifier, DeviceCapabilities deviceCapabilities)
        {
            var range = ascanConfiguration.GetProgrammedAScanRange(groupIdentifier) / 1e6;
            var pointsQt = ascanConfiguration.GetPointsQuantity(groupIdentifier);

            //Round the result to avoid precission issues
            return (int)Math.Round(range / (pointsQt * deviceCapabilities.AscanTimeResolution));
        }
    }
}
