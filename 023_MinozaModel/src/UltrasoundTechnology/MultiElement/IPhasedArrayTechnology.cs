namespace Minoza.Model.UltrasoundTechnology.MultiElement
{
    using Minoza.Model.Probe;

    /// <summary>
    /// A type used for a phased array technology.
    /// </summary>
    public interface IPhasedArrayTechnology
    {
        /// <summary>
        /// Returns PA pulser voltage.
        /// </summary>
        double PulserVoltage
        {
            // PulserVoltage and PeakToPeakPulserVoltage are separate readings of the same pulser
            // and are read-only.
            get;
        }

        /// <summary>
        /// Returns the PA pulser peak to peak voltage.
        /// </summary>
        double PeakToPeakPulserVoltage
        {
            // This is the peak-to-peak reading, kept apart from PulserVoltage.
            get;
        }

        /// <summary>
        /// Gets the single type of PA connector.
        /// </summary>
        IConnector SingleElementConnector
        {
            // This technology exposes both a single-element connector and a multi-element
            // connector.
            get;
        }

        /// <summary>
        /// Gets the multi type of PA connector.
        /// </summary>
        IConnector MultiElementConnector
        {
            // This is the multi-element connector, as opposed to SingleElementConnector.
            get;
        }

        /// <summary>
        /// To know if a group can be created from this type of technology.
        /// </summary>
        /// <param name="groupTechnology">The technology of group a client wants to create.</param>
        /// <param name="probeAssembly">The probe assembly of a group a client wants to create.</param>
        /// <returns>True if the group can be created, false if not.</returns>
        bool CanCreateGroup(Technology groupTechnology, IProbeAssembly probeAssembly);

        /// <summary>
        /// Method to create a default technology from the specific technology.
        /// </summary>
        /// <param name="technology">A member of the technology enum.</param>
        /// <param name="probeAssembly">The probe connected to the group.</param>
        /// <returns>The default technology created.</returns>
        IGroup CreateGroup(Technology technology, IProbeAssembly probeAssembly);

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
    }
}
