using System;
using System.Collections.Generic;
using static Minoza.SetupHistoryConverter.ReflectionConverter;

namespace BusinessSetupHistory.V1_0R50
{
    /// <summary>
    /// Upgrades V1_0R49 setup objects to V1_0R50. A context group no longer stores an extra range
    /// type or an automatic point quantity flag; it stores the A-scan scale factor, the number of
    /// digitizer samples that make one A-scan point.
    /// </summary>
    internal static class SetupConverter
    {
        private const double TenthsOfNanosecondToSeconds = 1e-10;

        /// <summary>
        /// Everything goes through automaticConvert; the scale factor of each group is then worked
        /// out from the old group's range and point quantity.
        /// </summary>
        public static Setup.DeviceSetup Convert(V1_0R49.Setup.DeviceSetup setup, AutomaticConvertHandler automaticConvert)
        {
            if (setup == null)
            {
                return null;
            }

            var deviceSetup = new Setup.DeviceSetup
            {
                ConventionalTechnology = (Setup.Conventional.ConventionalTechnologySetup)automaticConvert(setup.ConventionalTechnology, typeof(V1_0R49.Setup.Conventional.ConventionalTechnologySetup), typeof(Setup.Conventional.ConventionalTechnologySetup)),
                PhasedArrayTechnology = (Setup.PhasedArray.PhasedArrayTechnologySetup)automaticConvert(setup.PhasedArrayTechnology, typeof(V1_0R49.Setup.PhasedArray.PhasedArrayTechnologySetup), typeof(Setup.PhasedArray.PhasedArrayTechnologySetup)),
                FullMatrixCaptureTechnology = (Setup.TotalFocusingMethod.FullMatrixCaptureTechnologySetup)automaticConvert(setup.FullMatrixCaptureTechnology, typeof(V1_0R49.Setup.TotalFocusingMethod.FullMatrixCaptureTechnologySetup), typeof(Setup.TotalFocusingMethod.FullMatrixCaptureTechnologySetup)),
                ContextGroupSetups = (List<Setup.ContextGroupSetup>)automaticConvert(setup.ContextGroupSetups, typeof(List<V1_0R49.Setup.ContextGroupSetup>), typeof(List<Setup.ContextGroupSetup>)),
                OutputSetup = (Setup.Outputs.OutputSetup)automaticConvert(setup.OutputSetup, typeof(V1_0R49.Setup.Outputs.OutputSetup), typeof(Setup.Outputs.OutputSetup)),
            };

            if (deviceSetup.ContextGroupSetups != null)
            {
                // The converted list keeps the order of the old one.
                for (int i = 0; i < deviceSetup.ContextGroupSetups.Count; i++)
                {
                    deviceSetup.ContextGroupSetups[i].AScanScaleFactor = GetScaleFactor(setup.ContextGroupSetups[i]);
                }
            }

            return deviceSetup;
        }

        /// <summary>
        /// The range (in tenths of a nanosecond) spread over the point quantity gives the time between two
        /// points; divided by the digitizer resolution and rounded to the nearest whole number, it
        /// gives the samples per point. Never less than 1, which is also the answer without points or range.
        /// </summary>
        private static uint GetScaleFactor(V1_0R49.Setup.ContextGroupSetup contextGroupSetup)
        {
            // A group without sample information has the resolution a new one has.
            double resolution = (contextGroupSetup.AscanSampleInformation ?? new V1_0R49.Setup.AscanSampleInformation()).AscanTimeResolution;
            if (contextGroupSetup.AScanPointQuantity == 0 || contextGroupSetup.AScanRange <= 0 || resolution <= 0)
            {
                return 1;
            }

            double samplesPerPoint = contextGroupSetup.AScanRange * TenthsOfNanosecondToSeconds / contextGroupSetup.AScanPointQuantity / resolution;
            return (uint)Math.Max(1.0, Math.Round(samplesPerPoint));
        }
    }
}
