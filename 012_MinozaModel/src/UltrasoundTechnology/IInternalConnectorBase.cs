using System;
using System.Collections.Generic;
using Minoza.Model.Probe;

namespace Minoza.Model.UltrasoundTechnology
{
    /// <summary>
    /// Connector contract; group creation and clone checks are delegated through Func events.
    /// </summary>
    internal interface IInternalConnectorBase
    {
        /// <summary>
        /// Event raised to when a group should be added.
        /// </summary>
        event Func<ProbeAssemblyIdentifier, ProbeAssembly, IGroup> AddNewGroup;
        /// <summary>
        /// Returns the group created from the source group on the given assembly.
        /// </summary>
        event Func<IGroup, ProbeAssemblyIdentifier, IInternalProbeAssembly, IGroup> AddGroup;
        /// <summary>
        /// Func events return values; with several subscribers, a delegate call returns only the
        /// last result.
        /// </summary>
        event Func<IProbeAssembly, bool> CanAddOneDefaultGroup;
        event Func<IGroup, bool> CanCloneGroup;
        event Func<IGroup, IProbeAssembly, bool> CanCloneGroupOnProbe;
        event Func<IProbeAssembly, bool> CanCloneProbeAssemblyEvent;
        /// <summary>
        /// Returns the groups cloned from the source assembly onto the target assembly.
        /// </summary>
        event Func<IProbeAssembly, IInternalProbeAssembly, ProbeAssemblyIdentifier, IReadOnlyList<IGroup>> CloneProbeAssemblyGroups;

        /// <summary>
        /// Get internal probe assembly by its connector identifier.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        IInternalProbeAssembly GetProbeAssemblyFromConnectorIndex(ProbeAssemblyIdentifier probeAssemblyIdentifier);

        /// <summary>
        /// Get the connector identifier from the specified probe assembly.
        /// </summary>
        /// <param name="probeAssembly">Probe assembly containing identifier.</param>
        /// <param name="probeAssemblyIdentifier">Connector identifier found.</param>
        /// <returns>True if an identifier is found.</returns>
        bool GetConnectorIdentifierFromProbeAssembly(IProbeAssembly probeAssembly, out ProbeAssemblyIdentifier probeAssemblyIdentifier);

        /// <summary>
        /// Fills additional informations in a ProbeAssembly model if the technology matches the connector.
        /// </summary>
        /// <param name="probeAssemblyIdentifier">Connector identifier containing ProbeAssemblyTechnology and Index.</param>
        /// <returns>Updated Probe Assembly.</returns>
        Minoza.Model.Probe.ProbeAssembly AddProbeAssemblyFromBusinessConnector(ProbeAssemblyIdentifier probeAssemblyIdentifier);

        /// <summary>
        /// Raise the AddNewGroup if it could have some event subscribe
        /// </summary>
        /// <param name="id"></param>
        /// <param name="probeAssembly"></param>
        /// <returns></returns>
        IGroup RaiseAddNewGroupEvent(ProbeAssemblyIdentifier probeAssemblyIdentifier, ProbeAssembly probeAssembly);
        /// <summary>
        /// Raises AddGroup for a copy of the source group on the given assembly.
        /// </summary>
        IGroup RaiseAddGroupEvent(IGroup sourceGroup, ProbeAssemblyIdentifier probeAssemblyIdentifier, IInternalProbeAssembly probeAssembly);

        /// <summary>
        /// Raise the CanCloneGroup if it could have some event subscribe
        /// </summary>
        /// <param name="group">The group to clone.</param>
        /// <returns>True if the group could be clone.</returns>
        bool RaiseCanCloneGroup(IGroup group);

        /// <summary>
        /// Raise the CanCloneGroupOnProbe if it could have some event subscribed
        /// </summary>
        /// <param name="group">The group to clone.</param>
        /// <param name="pulser">The probe assembly the cloned group will be attached to.</param>
        /// <returns>True if the group could be clone.</returns>
        bool RaiseCanCloneGroupOnProbe(IGroup group, IProbeAssembly probeAssembly);

        /// <summary>
        /// Raise the CanAddGroup if it could have some event subscribe
        /// </summary>
        /// <param name="probeAssembly">ProbeAssembly where group will be added.</param>
        /// <returns>Can add a group.</returns>
        bool RaiseCanAddGroup(IProbeAssembly probeAssembly = null);

        /// <summary>
        /// Tells listeners that the ability to add a probe assembly may have changed.
        /// </summary>
        void NotifyCanAddProbeAssemblyChanged();
    }
}
