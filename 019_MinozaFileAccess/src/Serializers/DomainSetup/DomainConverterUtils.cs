/*
 * Lookup helpers used by the domain converters. One finds the pulser or receiver positioning setup
 * for a probe assembly identifier by searching the conventional and then the phased-array
 * technology setups. Another finds a probe assembly by connector identifier. Two more return a
 * model single-element connector setup only when it holds at least one probe assembly. All of them
 * report "not found" or "empty" with null.
 */
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Setup.Conventional;
using Minoza.BusinessCore.Setup.Enums;
using Minoza.BusinessCore.Setup.PhasedArray;
using Minoza.Model.Setup;
using System.Collections.Generic;
using System.Linq;
using ConventionalTechnologySetup = Minoza.BusinessCore.Setup.Conventional.ConventionalTechnologySetup;
using PhasedArrayTechnologySetup = Minoza.BusinessCore.Setup.PhasedArray.PhasedArrayTechnologySetup;

namespace Minoza.FileAccess.Serializers.DomainSetup
{
    public static class DomainConverterUtils
    {
        /// <summary>
        /// Splits the device setup into its two technology setups and delegates to the overload
        /// below, so both overloads search the same way.
        /// </summary>
        public static ProbePositioningSetup FindProbePositioningSetup(uint id, Minoza.BusinessCore.Setup.DeviceSetup deviceSetup, bool receiver = false)
        {
            return FindProbePositioningSetup(
                id,
                deviceSetup.PhasedArrayTechnology,
                deviceSetup.ConventionalTechnology,
                receiver);
        }

        /// <summary>
        /// The search order is the conventional probe assemblies first. Then, for each phased-array
        /// connector, its conventional assemblies and then its phased-array assemblies. The first
        /// Identifier match wins, so if an id appears twice the earlier one in this order is used.
        /// receiver picks ReceiverPositioningSetup; otherwise PulserPositioningSetup is returned.
        /// </summary>
        public static ProbePositioningSetup FindProbePositioningSetup(
            uint id,
            PhasedArrayTechnologySetup phasedArrayTechnologySetup,
            ConventionalTechnologySetup conventionalTechnologySetup,
            bool receiver = false)
        {
            // Conventional
            foreach (ConventionalProbeAssemblySetup connector in conventionalTechnologySetup.ProbeAssemblies)
            {
                if (connector.Identifier == id)
                {
                    return receiver ? connector.ReceiverPositioningSetup : connector.PulserPositioningSetup;
                }
            }

            // Phased Array
            foreach (PhasedArrayConnectorSetup connector in phasedArrayTechnologySetup.Connectors)
            {
                foreach (ConventionalProbeAssemblySetup probeAssemblySetup in connector.ConventionalProbeAssemblySetups)
                {
                    if (probeAssemblySetup.Identifier == id)
                    {
                        return receiver ? probeAssemblySetup.ReceiverPositioningSetup : probeAssemblySetup.PulserPositioningSetup;
                    }
                }

                foreach (PhasedArrayProbeAssemblySetup probeAssemblySetup in connector.PhasedArrayProbeAssemblySetups)
                {
                    if (probeAssemblySetup.Identifier == id)
                    {
                        return receiver ? probeAssemblySetup.ReceiverPositioningSetup : probeAssemblySetup.PulserPositioningSetup;
                    }
                }
            }

            // Reached only when no assembly in either technology has the id; callers get null
            // rather than an exception.
            return null;
        }

        /// <summary>
        /// Matches on ConnectorIdentifier, not on the assembly's own Identifier, and returns the
        /// first match or null when none matches or the list is empty.
        /// </summary>
        public static ProbeAssemblySetup FindProbeAssemblySetup(uint id,
            List<ProbeAssemblySetup> probeAssemblies)
        {
            return probeAssemblies.FirstOrDefault(pa => pa.ConnectorIdentifier == id);
        }

        /// <summary>
        /// A connector setup with no probe assemblies is treated as absent: null is returned even
        /// though the setup object itself exists.
        /// </summary>
        public static SingleElementConnectorSetup GetSingleElementConnectorSetupFromConventionalTechnology(Minoza.Model.Setup.DeviceSetup deviceSetup)
        {
            if (deviceSetup.ConventionalTechnologySetup.SingleElementConnectorSetup.ProbeAssembliesSetup.Count == 0)
            {
                return null;
            }

            return deviceSetup.ConventionalTechnologySetup.SingleElementConnectorSetup;
        }

        /// <summary>
        /// Same rule as the conventional variant, applied to the phased-array technology's
        /// single-element connector.
        /// </summary>
        public static SingleElementConnectorSetup GetSingleElementConnectorSetupFromPhasedArrayTechnology(Minoza.Model.Setup.DeviceSetup deviceSetup)
        {
            if (deviceSetup.PhasedArrayTechnologySetup.SingleElementConnectorSetup.ProbeAssembliesSetup.Count == 0)
            {
                return null;
            }

            return deviceSetup.PhasedArrayTechnologySetup.SingleElementConnectorSetup;
        }
    }
}
