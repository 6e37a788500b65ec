namespace Minoza.Model.UltrasoundTechnology.SingleElement
{
    using System.Collections.Generic;
    using Minoza.Model.Probe;

    /// <summary>
    /// A type used for conventional technology.
    /// </summary>
    public interface IConventionalTechnology
    {
        /// <summary>
        /// Returns the actual conventional pulser voltage.
        /// </summary>
        double PulserVoltage
        {
            // The voltage is read-only here, with the peak-to-peak value given separately.
            get;
        }

        /// <summary>
        /// Returns the peak to peak conventional pulser voltage.
        /// </summary>
        double PeakToPeakPulserVoltage
        {
            // This is the peak-to-peak value, not the actual voltage given by PulserVoltage.
            get;
        }

        /// <summary>
        /// Gets the type of conventional connector.
        /// </summary>
        IConnector Connector
        {
            // Only one connector is exposed, unlike the phased-array technology, which has two.
            get;
        }

        /// <summary>
        /// To know if a group can be created from this type of technology.
        /// </summary>
        /// <returns>True if the group can be created, false if not.</returns>
        bool CanCreateGroup();

        /// <summary>
        /// Method to create a default technology from the specific technology.
        /// </summary>
        /// <param name="probeAssembly">The probe connected to the group.</param>
        /// <returns>The default technology created.</returns>
        IGroup CreateGroup(IProbeAssembly probeAssembly);

        /// <summary>
        /// To know if a group can be cloned from this type of technology.
        /// </summary>
        /// <param name="sourceGroup">The clone group a client wants to create.</param>
        /// <returns>True if the group can be cloned, false if not.</returns>
        [System.Obsolete("This method is deprecated, please use CanCloneGroup(IGroup sourceGroup, IProbeAssembly probeAssembly) instead.")]
        bool CanCloneGroup(IGroup sourceGroup);

        /// <summary>
        /// To know if a group can be cloned from this type of technology.
        /// </summary>
        /// <param name="sourceGroup">The clone group a client wants to create.</param>
        /// <param name="probeAssembly">The probe assembly selected from GroupSetup step (used in case of PA <=> Conv switch).</param>
        /// <returns>True if the group can be cloned, false if not.</returns>
        bool CanCloneGroup(IGroup sourceGroup, IProbeAssembly probeAssembly);

        /// <summary>
        /// Method to clone a default technology from the actual technology.
        /// </summary>
        /// <param name="sourceGroup">The object of the cloned group.</param>
        /// <param name="probeAssembly">The probe assembly selected from GroupSetup step (used in case of PA <=> Conv switch).</param>
        IGroup CloneGroup(IGroup sourceGroup, IProbeAssembly probeAssembly);

        /// <summary>
        /// Gets the list of all the available single element connectors.
        /// </summary>
        IReadOnlyList<ProbeAssemblyIdentifier> AvailableSingleElementConnectors
        {
            // The list is read-only; the entries are identifiers, not connector objects.
            get;
        }
    }
}
