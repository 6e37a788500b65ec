/*
 * Upgrades a V1_0R46 business setup to the V1_0R47 shape. Most members go to the caller-supplied
 * automaticConvert handler together with their source and target types. Device setups are rebuilt
 * by hand: each device's MechanicalSetup list of probe positioning setups is split up and attached
 * to the probe assemblies whose connector identifier each entry names. Conventional connectors
 * become conventional probe assemblies, and each phased array connector's adapter yields both
 * phased array and conventional probe assemblies, all using the same lookup. The methods call each
 * other top-down from the public Convert, passing the device's mechanical setup and the handler
 * along.
 */
using System.Collections.Generic;
using System.Linq;
using BusinessSetupHistory.V1_0R47.Setup;
using BusinessSetupHistory.V1_0R47.Setup.Conventional;
using BusinessSetupHistory.V1_0R47.Setup.Enums;
using BusinessSetupHistory.V1_0R47.Setup.Outputs;
using BusinessSetupHistory.V1_0R47.Setup.PhasedArray;
using BusinessSetupHistory.V1_0R47.Setup.TotalFocusingMethod;
using static Minoza.SetupHistoryConverter.ReflectionConverter;

namespace BusinessSetupHistory.V1_0R47
{
    internal static class SetupConverter
    {
        /// <summary>
        /// Returns null for a null setup. Otherwise the new root's Version keeps its field
        /// initializer value, CurrentVersion, because the initializer below does not set it.
        /// DataStorageType is boxed, passed through the handler and cast back, so the handler must
        /// return a value castable to the new enum.
        /// </summary>
        public static BusinessSetup Convert(V1_0R46.Setup.BusinessSetup setup,
            AutomaticConvertHandler automaticConvert)
        {
            if (setup == null)
            {
                return null;
            }

            return new BusinessSetup
            {
                DeviceSetups = Convert(setup.DeviceSetups, automaticConvert),
                SpecimenSetup = (SpecimenSetup)automaticConvert(setup.SpecimenSetup, typeof(V1_0R46.Setup.SpecimenSetup),
                    typeof(SpecimenSetup)),
                EncodingSetup = (EncodingSetup)automaticConvert(setup.EncodingSetup, typeof(V1_0R46.Setup.EncodingSetup),
                    typeof(EncodingSetup)),
                DataAreaSetup = (DataAreaSetup)automaticConvert(setup.DataAreaSetup, typeof(V1_0R46.Setup.DataAreaSetup),
                    typeof(DataAreaSetup)),
                AcquisitionSettingsSetup =
                    (AcquisitionSettingsSetup)automaticConvert(setup.AcquisitionSettingsSetup,
                        typeof(V1_0R46.Setup.AcquisitionSettingsSetup), typeof(AcquisitionSettingsSetup)),
                DataStorageType = (DataStorageType)automaticConvert(setup.DataStorageType,
                    typeof(V1_0R46.Setup.Enums.DataStorageType), typeof(DataStorageType)),
            };
        }

        /// <summary>
        /// Keeps the count and order of device setups. previousDeviceSetups must not be null,
        /// because foreach over null throws.
        /// </summary>
        private static List<DeviceSetup> Convert(List<V1_0R46.Setup.DeviceSetup> previousDeviceSetups,
            AutomaticConvertHandler automaticConvert)
        {
            var newDeviceSetups = new List<DeviceSetup>();

            foreach (var previousDeviceSetup in previousDeviceSetups)
            {
                var newDeviceSetup = Convert(previousDeviceSetup, automaticConvert);
                newDeviceSetups.Add(newDeviceSetup);
            }

            return newDeviceSetups;
        }

        /// <summary>
        /// Both the conventional and the phased array conversions receive the device's
        /// MechanicalSetup. That setup is not itself copied here; its positioning data reaches the
        /// result only through the probe assemblies built from it. Full matrix capture, context
        /// groups and outputs are left entirely to the handler.
        /// </summary>
        private static DeviceSetup Convert(V1_0R46.Setup.DeviceSetup previousDeviceSetup,
            AutomaticConvertHandler automaticConvert)
        {
            return new DeviceSetup
            {
                ConventionalTechnology = Convert(previousDeviceSetup.ConventionalTechnology,
                    previousDeviceSetup.MechanicalSetup, automaticConvert),
                PhasedArrayTechnology = Convert(previousDeviceSetup.PhasedArrayTechnology,
                    previousDeviceSetup.MechanicalSetup, automaticConvert),
                FullMatrixCaptureTechnology = (FullMatrixCaptureTechnologySetup)automaticConvert(
                    previousDeviceSetup.FullMatrixCaptureTechnology,
                    typeof(V1_0R46.Setup.TotalFocusingMethod.FullMatrixCaptureTechnologySetup),
                    typeof(FullMatrixCaptureTechnologySetup)),
                ContextGroupSetups = (List<ContextGroupSetup>)automaticConvert(previousDeviceSetup.ContextGroupSetups,
                    typeof(List<V1_0R46.Setup.ContextGroupSetup>), typeof(List<ContextGroupSetup>)),
                OutputSetup =
                    (OutputSetup)automaticConvert(previousDeviceSetup.OutputSetup, typeof(V1_0R46.Setup.Outputs.OutputSetup),
                        typeof(OutputSetup)),
            };
        }

        /// <summary>
        /// Turns the old conventional connectors into probe assemblies and copies the pulser
        /// voltage unchanged.
        /// </summary>
        private static ConventionalTechnologySetup Convert(
            V1_0R46.Setup.Conventional.ConventionalTechnologySetup previousConventionalTechnologySetup,
            V1_0R46.Setup.MechanicalSetup previousMechanicalSetup, AutomaticConvertHandler automaticConvert)
        {
            return new ConventionalTechnologySetup
            {
                ProbeAssemblies = CreateConventionalProbeAssemblySetups(previousConventionalTechnologySetup.Connectors,
                    previousMechanicalSetup, automaticConvert),
                PulserVoltage = previousConventionalTechnologySetup.PulserVoltage,
            };
        }

        /// <summary>
        /// Produces one probe assembly per old connector in the same order, and an empty connector
        /// list gives an empty list. Both this path and the phased array adapter path use it.
        /// </summary>
        private static List<ConventionalProbeAssemblySetup> CreateConventionalProbeAssemblySetups(
            List<V1_0R46.Setup.Conventional.ConventionalConnectorSetup> previousConventionalConnectorSetups,
            V1_0R46.Setup.MechanicalSetup previousMechanicalSetup, AutomaticConvertHandler automaticConvert)
        {
            var newConventionalConnectorSetups = new List<ConventionalProbeAssemblySetup>();

            foreach (var previousConventionalConnectorSetup in previousConventionalConnectorSetups)
            {
                var newConventionalConnectorSetup = CreateConventionalProbeAssemblySetup(previousConventionalConnectorSetup,
                    previousMechanicalSetup, automaticConvert);
                newConventionalConnectorSetups.Add(newConventionalConnectorSetup);
            }

            return newConventionalConnectorSetups;
        }

        private static ConventionalProbeAssemblySetup CreateConventionalProbeAssemblySetup(
            V1_0R46.Setup.Conventional.ConventionalConnectorSetup previousConventionalConnectorSetup,
            V1_0R46.Setup.MechanicalSetup previousMechanicalSetup, AutomaticConvertHandler automaticConvert)
        {
            // The identifier links a connector to its entries in the mechanical setup, and it is
            // also kept as the new assembly's identifier.
            var connectorIdentifier = previousConventionalConnectorSetup.Identifier;

            // Searches every positioning setup of the device, not only conventional ones, and
            // takes the first non-receiver entry with this identifier. Later duplicates are
            // ignored, and with no match the handler receives null. For example, entries (A,
            // pulser), (A, receiver), (B, pulser) give connector A the first two.
            var probePositioningSetup =
                previousMechanicalSetup.ProbePositioningSetups.FirstOrDefault(p =>
                    !p.IsReceiver && p.ConnectorIdentifier == connectorIdentifier);

            // Runs the same search for the receiver side, so one connector can end up with
            // separate pulser and receiver positions.
            var receiverPositioningSetup =
                previousMechanicalSetup.ProbePositioningSetups.FirstOrDefault(p =>
                    p.IsReceiver && p.ConnectorIdentifier == connectorIdentifier);

            // Pulser and receiver indices are copied as plain values, while the probes and both
            // positions go through the handler.
            return new ConventionalProbeAssemblySetup
            {
                Identifier = connectorIdentifier,
                ProbePulser = (ConventionalProbeSetup)automaticConvert(previousConventionalConnectorSetup.ProbePulser,
                    typeof(V1_0R46.Setup.Conventional.ConventionalProbeSetup), typeof(ConventionalProbeSetup)),
                ProbeReceiver = (ConventionalProbeSetup)automaticConvert(previousConventionalConnectorSetup.ProbeReceiver,
                    typeof(V1_0R46.Setup.Conventional.ConventionalProbeSetup), typeof(ConventionalProbeSetup)),
                PulserIndex = previousConventionalConnectorSetup.PulserIndex,
                ReceiverIndex = previousConventionalConnectorSetup.ReceiverIndex,
                PulserPositioningSetup = (ProbePositioningSetup)automaticConvert(probePositioningSetup,
                    typeof(V1_0R46.Setup.ProbePositioningSetup), typeof(ProbePositioningSetup)),
                ReceiverPositioningSetup = (ProbePositioningSetup)automaticConvert(receiverPositioningSetup,
                    typeof(V1_0R46.Setup.ProbePositioningSetup), typeof(ProbePositioningSetup)),
            };
        }

        /// <summary>
        /// Follows the same pattern as the conventional path: connectors are rebuilt with the
        /// mechanical setup, and the pulser voltage is copied.
        /// </summary>
        private static PhasedArrayTechnologySetup Convert(
            V1_0R46.Setup.PhasedArray.PhasedArrayTechnologySetup previousPhasedArrayTechnologySetup,
            V1_0R46.Setup.MechanicalSetup previousMechanicalSetup, AutomaticConvertHandler automaticConvert)
        {
            return new PhasedArrayTechnologySetup
            {
                Connectors = CreatePhasedArrayConnectorSetups(previousPhasedArrayTechnologySetup.Connectors,
                    previousMechanicalSetup, automaticConvert),
                PulserVoltage = previousPhasedArrayTechnologySetup.PulserVoltage,
            };
        }

        /// <summary>
        /// Produces one new connector per old connector, in the same order.
        /// </summary>
        private static List<PhasedArrayConnectorSetup> CreatePhasedArrayConnectorSetups(
            List<V1_0R46.Setup.PhasedArray.PhasedArrayConnectorSetup> previousPhasedArrayConnectorSetups,
            V1_0R46.Setup.MechanicalSetup previousMechanicalSetup, AutomaticConvertHandler automaticConvert)
        {
            var newPhasedArrayConnectorSetups = new List<PhasedArrayConnectorSetup>();

            foreach (var previousPhasedArrayConnectorSetup in previousPhasedArrayConnectorSetups)
            {
                var newPhasedArrayConnectorSetup = CreatePhasedArrayConnectorSetup(previousPhasedArrayConnectorSetup,
                    previousMechanicalSetup, automaticConvert);
                newPhasedArrayConnectorSetups.Add(newPhasedArrayConnectorSetup);
            }

            return newPhasedArrayConnectorSetups;
        }


        /// <summary>
        /// The old connector's Adapter is dereferenced for both of its lists, so it must be
        /// non-null. Its phased array sub-connectors become phased array probe assemblies and its
        /// conventional sub-connectors become conventional probe assemblies, each looked up in the
        /// same mechanical setup. Identifier, pulse safety and polarity stay on the connector
        /// itself.
        /// </summary>
        private static PhasedArrayConnectorSetup CreatePhasedArrayConnectorSetup(
            V1_0R46.Setup.PhasedArray.PhasedArrayConnectorSetup previousPhasedArrayConnectorSetup,
            V1_0R46.Setup.MechanicalSetup previousMechanicalSetup, AutomaticConvertHandler automaticConvert)
        {
            return new PhasedArrayConnectorSetup
            {
                Identifier = previousPhasedArrayConnectorSetup.Identifier,
                PulseSafety = previousPhasedArrayConnectorSetup.PulseSafety,
                PulserPolarity =
                    (PulserPolarity)automaticConvert(previousPhasedArrayConnectorSetup.PulserPolarity,
                        typeof(V1_0R46.Setup.Enums.PulserPolarity), typeof(PulserPolarity)),
                PhasedArrayProbeAssemblySetups = CreatePhasedArrayProbeAssemblySetups(
                    previousPhasedArrayConnectorSetup.Adapter.PhasedArrayConnectorSetups, previousMechanicalSetup,
                    automaticConvert),
                ConventionalProbeAssemblySetups = CreateConventionalProbeAssemblySetups(
                    previousPhasedArrayConnectorSetup.Adapter.ConventionalConnectorSetups, previousMechanicalSetup,
                    automaticConvert),
            };
        }

        /// <summary>
        /// Builds one assembly per adapter sub-connector, in order. The input type is the old
        /// connector type because the old adapter holds its phased array probes as connector
        /// setups.
        /// </summary>
        private static List<PhasedArrayProbeAssemblySetup> CreatePhasedArrayProbeAssemblySetups(
            List<V1_0R46.Setup.PhasedArray.PhasedArrayConnectorSetup> previousPhasedArrayConnectorSetups,
            V1_0R46.Setup.MechanicalSetup previousMechanicalSetup, AutomaticConvertHandler automaticConvert)
        {
            var newPhasedArrayConnectorSetups = new List<PhasedArrayProbeAssemblySetup>();

            foreach (var previousPhasedArrayConnectorSetup in previousPhasedArrayConnectorSetups)
            {
                var newPhasedArrayConnectorSetup = CreatePhasedArrayProbeAssemblySetup(previousPhasedArrayConnectorSetup,
                    previousMechanicalSetup, automaticConvert);
                newPhasedArrayConnectorSetups.Add(newPhasedArrayConnectorSetup);
            }

            return newPhasedArrayConnectorSetups;
        }

        private static PhasedArrayProbeAssemblySetup CreatePhasedArrayProbeAssemblySetup(
            V1_0R46.Setup.PhasedArray.PhasedArrayConnectorSetup previousPhasedArrayConnectorSetup,
            V1_0R46.Setup.MechanicalSetup previousMechanicalSetup, AutomaticConvertHandler automaticConvert)
        {
            // The sub-connector's identifier serves both as the new assembly identifier and as the
            // key into the positioning list.
            var connectorIdentifier = previousPhasedArrayConnectorSetup.Identifier;

            // Takes the first non-receiver entry with this identifier, searched across the whole
            // device as in the conventional case. When nothing matches, null reaches the handler.
            var probePositioningSetup =
                previousMechanicalSetup.ProbePositioningSetups.FirstOrDefault(p =>
                    !p.IsReceiver && p.ConnectorIdentifier == connectorIdentifier);

            // The receiver entry is looked up on its own and converted even when HasReceiver is
            // false, since that flag is only copied, not checked.
            var receiverPositioningSetup =
                previousMechanicalSetup.ProbePositioningSetups.FirstOrDefault(p =>
                    p.IsReceiver && p.ConnectorIdentifier == connectorIdentifier);

            return new PhasedArrayProbeAssemblySetup
            {
                Identifier = connectorIdentifier,
                Probe = (PhasedArrayProbeSetup)automaticConvert(previousPhasedArrayConnectorSetup.Probe,
                    typeof(V1_0R46.Setup.PhasedArray.PhasedArrayProbeSetup), typeof(PhasedArrayProbeSetup)),
                PulserElementOffset = previousPhasedArrayConnectorSetup.PulserElementOffset,
                ReceiverElementOffset = previousPhasedArrayConnectorSetup.ReceiverElementOffset,
                HasReceiver = previousPhasedArrayConnectorSetup.HasReceiver,
                PulserPositioningSetup = (ProbePositioningSetup)automaticConvert(probePositioningSetup,
                    typeof(V1_0R46.Setup.ProbePositioningSetup), typeof(ProbePositioningSetup)),
                ReceiverPositioningSetup = (ProbePositioningSetup)automaticConvert(receiverPositioningSetup,
                    typeof(V1_0R46.Setup.ProbePositioningSetup), typeof(ProbePositioningSetup)),
            };
        }
    }
}
