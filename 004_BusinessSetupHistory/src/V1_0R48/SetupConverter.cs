using System.Collections.Generic;
using static Minoza.SetupHistoryConverter.ReflectionConverter;

namespace BusinessSetupHistory.V1_0R48
{
    /// <summary>
    /// Upgrades V1_0R47 setup objects to V1_0R48. The merged B-scan window of a context group names
    /// its first and last contexts by identifier instead of by position in the group.
    /// </summary>
    internal static class SetupConverter
    {
        /// <summary>
        /// Everything goes through automaticConvert; the window bounds of each group are then set
        /// from the identifiers of the contexts found at the old positions.
        /// </summary>
        public static Setup.DeviceSetup Convert(V1_0R47.Setup.DeviceSetup setup, AutomaticConvertHandler automaticConvert)
        {
            if (setup == null)
            {
                return null;
            }

            var deviceSetup = new Setup.DeviceSetup
            {
                ConventionalTechnology = (Setup.Conventional.ConventionalTechnologySetup)automaticConvert(setup.ConventionalTechnology, typeof(V1_0R47.Setup.Conventional.ConventionalTechnologySetup), typeof(Setup.Conventional.ConventionalTechnologySetup)),
                PhasedArrayTechnology = (Setup.PhasedArray.PhasedArrayTechnologySetup)automaticConvert(setup.PhasedArrayTechnology, typeof(V1_0R47.Setup.PhasedArray.PhasedArrayTechnologySetup), typeof(Setup.PhasedArray.PhasedArrayTechnologySetup)),
                FullMatrixCaptureTechnology = (Setup.TotalFocusingMethod.FullMatrixCaptureTechnologySetup)automaticConvert(setup.FullMatrixCaptureTechnology, typeof(V1_0R47.Setup.TotalFocusingMethod.FullMatrixCaptureTechnologySetup), typeof(Setup.TotalFocusingMethod.FullMatrixCaptureTechnologySetup)),
                ContextGroupSetups = (List<Setup.ContextGroupSetup>)automaticConvert(setup.ContextGroupSetups, typeof(List<V1_0R47.Setup.ContextGroupSetup>), typeof(List<Setup.ContextGroupSetup>)),
                OutputSetup = (Setup.Outputs.OutputSetup)automaticConvert(setup.OutputSetup, typeof(V1_0R47.Setup.Outputs.OutputSetup), typeof(Setup.Outputs.OutputSetup)),
            };

            if (deviceSetup.ContextGroupSetups != null)
            {
                // The converted list keeps the order of the old one.
                for (int i = 0; i < deviceSetup.ContextGroupSetups.Count; i++)
                {
                    var previousGroup = setup.ContextGroupSetups[i];
                    var window = deviceSetup.ContextGroupSetups[i].MergedBScanWindow;
                    if (previousGroup.MergedBScanWindow == null || window == null)
                    {
                        continue;
                    }

                    window.FirstContextId = GetContextId(previousGroup.ContextSetups, previousGroup.MergedBScanWindow.FirstContextIndex);
                    window.LastContextId = GetContextId(previousGroup.ContextSetups, previousGroup.MergedBScanWindow.LastContextIndex);
                }
            }

            return deviceSetup;
        }

        /// <summary>
        /// A position outside the context list has no context to name, so it is kept as it is.
        /// </summary>
        private static int GetContextId(List<V1_0R47.Setup.ContextSetup> contextSetups, int contextIndex)
        {
            if (contextSetups == null || contextIndex < 0 || contextIndex >= contextSetups.Count)
            {
                return contextIndex;
            }

            return (int)contextSetups[contextIndex].ID;
        }
    }
}
