/*
 * Owns the single-element connector of a conventional ultrasound technology and answers the group
 * questions that depend on it. The constructor validates its dependencies and builds the connector
 * from the business technology's probe assemblies. It also gives the connector IsConnectorUsed,
 * which checks the shared group list. Group creation and cloning are checked here and then handed
 * to the connector's Raise methods, whose result is returned. Setup extraction and application,
 * attaching to and detaching from business, and disposal are forwarded to the connector.
 */
namespace Minoza.Model.UltrasoundTechnology.SingleElement
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Minoza.BusinessCore;
    using Minoza.BusinessCore.Conventional;
    using Minoza.BusinessCore.Mechanical;
    using Minoza.Model;
    using Minoza.Model.Playback;
    using Minoza.Model.Probe;
    using Minoza.Model.Setup;
    using Minoza.Model.Specimen;

    internal sealed class ConventionalTechnology : IInternalConventionalTechnology
    {
        private readonly SingleElementConnector _singleElementConnector;
        private readonly IContextGroupList _groupList;

        public double PulserVoltage
        {
            get { return BusinessTechnology.PulserVoltage.Value; }
        }

        public double PeakToPeakPulserVoltage
        {
            get { return BusinessTechnology.PulserVoltage.PeakToPeakPulserVoltage; }
        }

        public IConnector Connector
        {
            get { return _singleElementConnector; }
        }

        public IInternalSingleElementConnector InternalConnector
        {
            get { return _singleElementConnector; }
        }

        public Minoza.BusinessCore.Conventional.IConventionalTechnology BusinessTechnology
        {
            get;
        }

        public ConventionalTechnology(ProbeDataSources probeDataSources,
                                      Minoza.BusinessCore.Conventional.IConventionalTechnology businessTechnology,
                                      IContextGroupList groupList,
                                      IMechanical businessMechanical,
                                      IInternalDevice device,
                                      ISpecimen specimen,
                                      IPlaybackCommandManager playbackCommandManager,
                                      IProbeAssemblyNamesGenerator probeNamesGenerator)
        {
            // Only these six arguments are checked for null; playbackCommandManager and
            // probeNamesGenerator are passed on as given.
            if (probeDataSources == null)
            {
                throw new ArgumentNullException("probeDataSources");
            }
            
            if (businessTechnology == null)
            {
                throw new ArgumentNullException("businessTechnology");
            }

            if (groupList == null)
            {
                throw new ArgumentNullException("groupList");
            }

            if (businessMechanical == null)
            {
                throw new ArgumentNullException("businessMechanical");
            }

            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            if (specimen == null)
            {
                throw new ArgumentNullException("specimen");
            }

            BusinessTechnology = businessTechnology;
            _groupList = groupList;

            // The collection must hold at least one entry, because the first entry's pulser
            // polarity is what the connector starts with.
            var firstConnector = businessTechnology.ProbeAssemblies.FirstOrDefault().Value;
            // IsConnectorUsed is passed as a delegate, so each call the connector makes reads
            // _groupList as it is at that moment.
            _singleElementConnector = new SingleElementConnector(probeDataSources,
                                                                 device,
                                                                 specimen,
                                                                 businessTechnology.ProbeAssemblies,
                                                                 IsConnectorUsed,
                                                                 businessMechanical,
                                                                 false,
                                                                 firstConnector.PulserPolarity,
                                                                 playbackCommandManager,
                                                                 probeNamesGenerator);
        }

        public void Dispose()
        {
            _singleElementConnector.Dispose();
        }

        internal void AttachToBusiness()
        {
            // Passes the current probe assembly collection, so the connector attaches to whatever
            // the business technology holds at call time.
            _singleElementConnector.AttachToBusiness(BusinessTechnology.ProbeAssemblies);
        }

        internal void DetachFromBusiness()
        {
            _singleElementConnector.DetachFromBusiness();
        }

        /// <summary>
        /// Linear scan of the groups by probe assembly identifier. Example: with groups on
        /// identifiers A and B, probe assembly C returns false, and as soon as any group uses C it
        /// returns true.
        /// </summary>
        private bool IsConnectorUsed(IConventionalProbeAssembly probeAssembly)
        {
            for (int i = 0; i < _groupList.Count; i++)
            {
                if (probeAssembly.Identifier == _groupList[i].ProbeAssemblyIdentifier)
                {
                    return true;
                }
            }

            return false;
        }

        public IGroup CreateGroup(IProbeAssembly probeAssembly)
        {
            if (probeAssembly == null)
            {
                throw new ArgumentNullException("probeAssembly");
            }

            // Only the internal ProbeAssembly type is accepted. Any other IProbeAssembly
            // implementation is rejected with ArgumentException before the identifier lookup.
            var probeAssemblyInternal = probeAssembly as ProbeAssembly;
            if (probeAssemblyInternal == null)
            {
                throw new ArgumentException("Can't create a group using this probeAssembly; this probeAssembly does not exists in our list.");
            }

            // Throws ArgumentException when the connector cannot map this probe assembly to an
            // identifier.
            ProbeAssemblyIdentifier probeAssemblyIdentifier = GetConnectorIdentifier(probeAssemblyInternal);

            return InternalConnector.RaiseAddNewGroupEvent(probeAssemblyIdentifier, probeAssemblyInternal);
        }

        public bool CanCreateGroup()
        {
            return InternalConnector.RaiseCanAddGroup();
        }

        public bool CanCloneGroup(IGroup sourceGroup)
        {
            // A null source, or one whose technology is not conventional ultrasound, is refused
            // before the connector is asked.
            if (sourceGroup == null ||
                sourceGroup.GroupTechnology.Value != Technology.ConventionalUltrasound)
            {
                return false;
            }

            return InternalConnector.RaiseCanCloneGroup(sourceGroup);
        }

        /// <summary>
        /// The checks run in order: nulls, membership of the probe assembly in this connector, the
        /// one-argument overload, then the receiver rule.
        /// </summary>
        public bool CanCloneGroup(IGroup sourceGroup, IProbeAssembly probeAssembly)
        {
            if (sourceGroup == null)
            {
                return false;
            }

            if (probeAssembly == null)
            {
                return false;
            }

            if (!_singleElementConnector.ProbeAssemblies.Contains(probeAssembly))
            {
                return false;
            }

            if (!CanCloneGroup(sourceGroup))
            {
                return false;
            }

            // Any transceiver mode other than PulseEcho requires the target probe assembly to have
            // a receiver. Pulse-echo sources accept any probe assembly that passed the earlier
            // checks.
            if (sourceGroup.TransceiverMode.Value != TransceiverMode.PulseEcho &&
                !probeAssembly.HasReceiver)
            {
                return false;
            }

            return true;
        }

        public IGroup CloneGroup(IGroup sourceGroup,
                                 IProbeAssembly newProbeAssembly)
        {
            // Reuses the full check, so CloneGroup throws InvalidOperationException in exactly the
            // cases where CanCloneGroup returns false.
            if (!CanCloneGroup(sourceGroup, newProbeAssembly))
            {
                throw new InvalidOperationException("Cannot clone this group on this probe assembly.");
            }

            // The identifier is resolved back to the connector's own internal probe assembly, and
            // that object is what the add-group call receives.
            ProbeAssemblyIdentifier connectorIndex = GetConnectorIdentifier(newProbeAssembly);
            IInternalProbeAssembly probeAssembly =
                InternalConnector.GetProbeAssemblyFromConnectorIndex(connectorIndex);

            return InternalConnector.RaiseAddGroupEvent(sourceGroup, connectorIndex, probeAssembly);
        }

        public IReadOnlyList<ProbeAssemblyIdentifier> AvailableSingleElementConnectors
        {
            get
            {
                // Builds a new list on every call, so callers get a snapshot of the identifiers
                // rather than a live view.
                return BusinessTechnology.ProbeAssemblies.Keys.ToList();
            }
        }

        public void OnGroupQuantityChanged()
        {
            // Forwarded to the connector so it can remove probe assemblies it finds unused after
            // the number of groups changes.
            _singleElementConnector.RemoveUnusedProbeAssemblies();
        }

        internal void ApplySetup(ConventionalTechnologySetup setup)
        {
            // Only the connector part of the setup is applied. ExtractSetup fills the same
            // SingleElementConnectorSetup slot, so the two round-trip through it.
            _singleElementConnector.ApplySetup(setup.SingleElementConnectorSetup);
        }

        internal ConventionalTechnologySetup ExtractSetup()
        {
            var setup = new ConventionalTechnologySetup();
            setup.SingleElementConnectorSetup = _singleElementConnector.ExtractSetup();
            return setup;
        }

        private ProbeAssemblyIdentifier GetConnectorIdentifier(IProbeAssembly probeAssembly)
        {
            ProbeAssemblyIdentifier probeAssemblyIdentifier;
            // Shared by CreateGroup and CloneGroup to turn a probe assembly into its connector
            // identifier, or to fail with ArgumentException.
            if (!_singleElementConnector.GetConnectorIdentifierFromProbeAssembly(probeAssembly,
                                                                  out probeAssemblyIdentifier))
            {
                throw new ArgumentException("Can't create a group using this probe. This probe does not exists in our list.", "probeAssembly");
            }

            return probeAssemblyIdentifier;
        }
    }
}
