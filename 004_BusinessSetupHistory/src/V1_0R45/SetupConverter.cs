using System.Collections.Generic;
using System.Linq;
using static Minoza.SetupHistoryConverter.ReflectionConverter;

namespace BusinessSetupHistory.V1_0R45
{
    /// <summary>
    /// Upgrades V1_0R44 setup objects to V1_0R45. The pulser voltage leaves each connector for the
    /// technology that owns the connectors, since one supply feeds all of them, and every
    /// focusing-method group gets the phase coherence backup that later revisions read.
    /// </summary>
    internal static class SetupConverter
    {
        /// <summary>
        /// The voltage of the first connector becomes the technology's; without connectors it stays
        /// at its default.
        /// </summary>
        public static Setup.Conventional.ConventionalTechnologySetup Convert(V1_0R44.Setup.Conventional.ConventionalTechnologySetup setup, AutomaticConvertHandler automaticConvert)
        {
            if (setup == null)
            {
                return null;
            }

            var firstConnector = setup.Connectors?.FirstOrDefault();
            return new Setup.Conventional.ConventionalTechnologySetup
            {
                Connectors = (List<Setup.Conventional.ConventionalConnectorSetup>)automaticConvert(setup.Connectors, typeof(List<V1_0R44.Setup.Conventional.ConventionalConnectorSetup>), typeof(List<Setup.Conventional.ConventionalConnectorSetup>)),
                PulserVoltage = firstConnector?.PulserVoltage ?? default(double),
            };
        }

        /// <summary>
        /// Same rule as the conventional technology: the first phased array connector gives the
        /// voltage.
        /// </summary>
        public static Setup.PhasedArray.PhasedArrayTechnologySetup Convert(V1_0R44.Setup.PhasedArray.PhasedArrayTechnologySetup setup, AutomaticConvertHandler automaticConvert)
        {
            if (setup == null)
            {
                return null;
            }

            var firstConnector = setup.Connectors?.FirstOrDefault();
            return new Setup.PhasedArray.PhasedArrayTechnologySetup
            {
                Connectors = (List<Setup.PhasedArray.PhasedArrayConnectorSetup>)automaticConvert(setup.Connectors, typeof(List<V1_0R44.Setup.PhasedArray.PhasedArrayConnectorSetup>), typeof(List<Setup.PhasedArray.PhasedArrayConnectorSetup>)),
                PulserVoltage = firstConnector?.PulserVoltage ?? default(double),
            };
        }

        /// <summary>
        /// A group saved before this revision had no phase coherence backup; it gets an empty,
        /// uncalibrated one, as a new group has.
        /// </summary>
        public static Setup.TotalFocusingMethod.FullMatrixCaptureTechnologySetup Convert(V1_0R44.Setup.TotalFocusingMethod.FullMatrixCaptureTechnologySetup setup, AutomaticConvertHandler automaticConvert)
        {
            if (setup == null)
            {
                return null;
            }

            var technology = new Setup.TotalFocusingMethod.FullMatrixCaptureTechnologySetup
            {
                SettingsSetups = (List<Setup.TotalFocusingMethod.FullMatrixCaptureSettingsSetup>)automaticConvert(setup.SettingsSetups, typeof(List<V1_0R44.Setup.TotalFocusingMethod.FullMatrixCaptureSettingsSetup>), typeof(List<Setup.TotalFocusingMethod.FullMatrixCaptureSettingsSetup>)),
                ContextGroupSetups = (List<Setup.TotalFocusingMethod.TotalFocusingMethodContextGroupSetups>)automaticConvert(setup.ContextGroupSetups, typeof(List<V1_0R44.Setup.TotalFocusingMethod.TotalFocusingMethodContextGroupSetups>), typeof(List<Setup.TotalFocusingMethod.TotalFocusingMethodContextGroupSetups>)),
            };

            if (technology.ContextGroupSetups != null)
            {
                foreach (var group in technology.ContextGroupSetups)
                {
                    group.PhaseCoherenceBackup = new Setup.TotalFocusingMethod.PhaseCoherenceConfigurationBackupSetup();
                }
            }

            return technology;
        }
    }
}
