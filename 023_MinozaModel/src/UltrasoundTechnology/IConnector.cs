using BaseUtil.Net.Collections;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Probe;

namespace Minoza.Model.UltrasoundTechnology
{
    /// <summary>
    /// A connector for the UT machine.
    /// </summary>
    public interface IConnector
    {
        #region Properties

        /// <summary>
        /// Gets an enumeration of probes assemblies.
        /// </summary>
        IObservableReadOnlyList<IProbeAssembly> ProbeAssemblies { get; }

        /// <summary>
        /// Gets or sets the positive or negative impulse polarity of the connected transducer to the currently selected connector.
        /// </summary>
        IChoiceProperty<PulserPolarityType> PulserPolarities { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Add a <see cref="IProbeAssembly"/> on the current <see cref="IConnector"/>.
        /// Only one probe assembly per <see cref="IConnector"/> is allowed.
        /// </summary>
        /// <returns>Created <see cref="IProbeAssembly"/>.</returns>
        IProbeAssembly AddProbeAssembly();

        /// <summary>
        /// Adds a <see cref="IProbeAssembly"/> with the specified <see cref="IProbe"/> and <see cref="IWedgeAssembly"/> on the current <see cref="UltrasoundTechnology.IConnector"/>.
        /// Only one probe assembly per <see cref="IConnector"/> is allowed.
        /// </summary>
        /// <param name="probeAssemblyId">The probe assembly identifier.</param>
        /// <returns>Created <see cref="IProbeAssembly"/>.</returns>
        IProbeAssembly AddProbeAssembly(ProbeAssemblyIdentifier probeAssemblyId);

        /// <summary>
        /// Returns a new <see cref="IProbeAssembly"/> object with the same probe and a new specific wedge id on the same <see cref="IConnectorIdentifier"/>.
        /// </summary>
        /// <param name="probeAssembly">Probe assembly to copy.</param>
        /// <returns>Created <see cref="IProbeAssembly"/>.</returns>
        IProbeAssembly CloneProbeAssembly(IProbeAssembly probeAssembly);

        /// <summary>
        /// Remove a <see cref="IProbeAssembly"/> from the connector.
        /// This will also disable the current <see cref="IProbeAssembly"/> on any <see cref="ITransmitterReceiverPair"/> and remove all the
        /// <see cref="ITransmitterReceiverPair"/> containing the probe assembly (User message should be confirm in this case : Transducer in-use prior to calling this function).
        /// </summary>
        /// <param name="probeAssembly">Probe assembly to remove.</param>
        /// <param name="autoRemoveGroups">Optional parameter to enable removal of transducer groups instead of popup asking user to remove them manually first.</param>
        void RemoveProbeAssembly(IProbeAssembly probeAssembly, bool autoRemoveGroups = false);

        /// <summary>
        /// Gets a value indicating whether the user can add new <see cref="IProbeAssembly"/> on a <see cref="IConnector"/> or not.
        /// </summary>
        IValueProperty<bool> CanAddProbeAssembly { get; }

        /// <summary>
        /// Determines if a probe assembly can be added on a particular connector if the maximum number of probe assemblies per connector has been exceeded.
        /// </summary>
        /// <param name="probeAssemblyIdentifier">The probe assembly information.</param>
        /// <returns>True if the maximum number of probe assemblies per connector is exceeded.</returns>
        bool CanAddProbeAssemblyOnConnector(ProbeAssemblyIdentifier probeAssemblyIdentifier);

        /// <summary>
        /// Determines if a probe assembly can be cloned on a connector if the maximum number of probe assemblies per connector has been exceeded.
        /// </summary>
        /// <param name="probeAssembly">The probe assembly to clone.</param>
        /// <returns>True if the maximum number of probe assemblies per connector is exceeded.</returns>
        bool CanCloneProbeAssembly(IProbeAssembly probeAssembly);

        /// <summary>
        /// Tries to identify the probe plugged into this connector; returns false when no probe is
        /// detected, and then connectedProbeInfos should not be used.
        /// </summary>
        bool TryDetectConnectedProbe(out ConnectedProbeInfos connectedProbeInfos);

        #endregion
    }
}
