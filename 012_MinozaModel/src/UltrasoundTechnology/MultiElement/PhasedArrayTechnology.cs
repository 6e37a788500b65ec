/*
 * Models a phased-array technology on top of a business-core phased-array technology by building
 * two connector models from its first connector. The single-element one covers the conventional
 * probe assemblies and the multi-element one covers the phased-array probe assemblies. Group
 * creation and cloning go to one of the two, chosen by the probe assembly's connector type, after
 * its identifier within that connector is resolved. Both connectors receive a predicate that
 * checks whether any current group references a probe assembly; OnGroupQuantityChanged asks them
 * to drop assemblies no group uses. Attaching, detaching, and applying and extracting setups
 * forward to both connectors, single-element first.
 */
namespace Minoza.Model.UltrasoundTechnology.MultiElement
{
    using System;
    using System.Linq;

    using Minoza.BusinessCore;
    using Minoza.BusinessCore.Conventional;
    using Minoza.BusinessCore.Mechanical;
    using Minoza.BusinessCore.PhasedArray;
    using Minoza.Model.Playback;
    using Minoza.Model.Probe;
    using Minoza.Model.Setup;
    using Minoza.Model.Specimen;
    using Minoza.Model.UltrasoundTechnology.SingleElement;

    internal sealed class PhasedArrayTechnology : IInternalPhasedArrayTechnology
    {
        private readonly SingleElementConnector _singleElementConnector;
        private readonly MultiElementConnector _multiElementConnector;
        private readonly IPhasedArrayConnector _businessMainConnector;
        private readonly IContextGroupList _groups;

        /// <summary>
        /// Both voltages are read from the business technology's pulser voltage on every access.
        /// </summary>
        public double PulserVoltage => BusinessTechnology.PulserVoltage.Value;

        public double PeakToPeakPulserVoltage => BusinessTechnology.PulserVoltage.PeakToPeakPulserVoltage;

        public IConnector MultiElementConnector => _multiElementConnector;

        public IConnector SingleElementConnector => _singleElementConnector;

        public IInternalMultiElementConnector InternalMultiElementConnector => _multiElementConnector;

        public IInternalSingleElementConnector InternalSingleElementConnector => _singleElementConnector;

        public Minoza.BusinessCore.PhasedArray.IPhasedArrayTechnology BusinessTechnology { get; }

        /// <summary>
        /// Validation stops at the first failing argument, and the connector count is checked
        /// before the device, specimen and names generator, so an empty connector set is reported
        /// even if those arguments are also null.
        /// </summary>
        public PhasedArrayTechnology(ProbeDataSources probeDataSources, Minoza.BusinessCore.PhasedArray.IPhasedArrayTechnology businessTechnology, IContextGroupList groups, IMechanical businessMechanical, IInternalDevice device, ISpecimen specimen, IPlaybackCommandManager playbackCommandManager, IProbeAssemblyNamesGenerator probeNamesGenerator)
        {
            if (probeDataSources == null) throw new ArgumentNullException(nameof(probeDataSources));
            if (businessTechnology == null) throw new ArgumentNullException(nameof(businessTechnology));
            if (groups == null) throw new ArgumentNullException(nameof(groups));
            if (businessMechanical == null) throw new ArgumentNullException(nameof(businessMechanical));
            if (businessTechnology.Connectors.Count == 0)
            {
                throw new ArgumentException("Need at least one phased array connector.");
            }
            if (device == null) throw new ArgumentNullException(nameof(device));
            if (specimen == null) throw new ArgumentNullException(nameof(specimen));
            if (probeNamesGenerator == null) throw new ArgumentNullException(nameof(probeNamesGenerator));

            // First, create objects that are relevant for all probes.
            BusinessTechnology = businessTechnology;
            // Only the first business connector is used. The count check above rules out an empty
            // set, so this throws only if that first entry is null.
            _businessMainConnector = BusinessTechnology.Connectors.Values.FirstOrDefault() ?? throw new ArgumentException(nameof(BusinessTechnology));
            // The usage predicates passed to both connectors below read _groups.
            _groups = groups;

            // Second, create objects from connectors. By default, Single element is the main
            // connector.
            _singleElementConnector = new SingleElementConnector(probeDataSources, device, specimen,
                _businessMainConnector.ConventionalProbeAssembliesDictionary, IsConventionalProbeAssemblyUsed, businessMechanical,
                true, _businessMainConnector.PhasedArrayProbeAssemblies.FirstOrDefault()?.PulserPolarity, playbackCommandManager, probeNamesGenerator);

            // The single-element connector gets the conventional dictionary and the pulser
            // polarity of the first phased-array assembly, which is null when there is none. This
            // connector gets the business connector itself as well as its phased-array dictionary.
            _multiElementConnector = new MultiElementConnector(probeDataSources, device, specimen,
                _businessMainConnector, _businessMainConnector.PhasedArrayProbeAssembliesDictionary, IsPhasedArrayProbeAssemblyUsed, businessMechanical, playbackCommandManager, probeNamesGenerator);
        }

        public void Dispose()
        {
            // Connectors are disposed in the reverse of their construction order.
            _multiElementConnector.Dispose();
            _singleElementConnector.Dispose();
        }

        internal void AttachToBusiness()
        {
            // Rebinds both connectors to the current dictionaries of the first business connector
            // chosen in the constructor.
            _singleElementConnector.AttachToBusiness(_businessMainConnector.ConventionalProbeAssembliesDictionary);
            _multiElementConnector.AttachToBusiness(_businessMainConnector.PhasedArrayProbeAssembliesDictionary);
        }

        internal void DetachFromBusiness()
        {
            _singleElementConnector.DetachFromBusiness();
            _multiElementConnector.DetachFromBusiness();
        }

        /// <summary>
        /// Is this probe assembly being used by the current groups.
        /// </summary>
        private bool IsPhasedArrayProbeAssemblyUsed(IPhasedArrayProbeAssembly probeAssembly)
        {
            // Linear scan comparing identifiers. Example: with groups referencing X and Y, probe Y
            // returns true at index 1; with no groups the result is false.
            for (var i = 0; i < _groups.Count; i++)
            {
                if (probeAssembly.Identifier == _groups[i].ProbeAssemblyIdentifier)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Is this probe assembly being used by the current groups.
        /// </summary>
        private bool IsConventionalProbeAssemblyUsed(IConventionalProbeAssembly probeAssembly)
        {
            // Same rule for conventional assemblies, checked against the same group list.
            for (var i = 0; i < _groups.Count; i++)
            {
                if (probeAssembly.Identifier == _groups[i].ProbeAssemblyIdentifier)
                {
                    return true;
                }
            }

            return false;
        }

        #region Group Management

        public bool CanCreateGroup(Technology groupTechnology, IProbeAssembly probeAssembly = null)
        {
            // Conventional ultrasound asks the single-element connector and every other technology
            // asks the multi-element one; a null probe assembly is passed through to the
            // connector's check.
            return groupTechnology == Technology.ConventionalUltrasound
                ? ((IInternalConnectorBase) InternalSingleElementConnector).RaiseCanAddGroup(probeAssembly)
                : ((IInternalConnectorBase) InternalMultiElementConnector).RaiseCanAddGroup(probeAssembly);
        }

        public IGroup CreateGroup(Technology technology, IProbeAssembly probeAssembly)
        {
            if (probeAssembly == null) throw new ArgumentNullException(nameof(probeAssembly));

            // Only the concrete ProbeAssembly type is accepted; other IProbeAssembly
            // implementations are rejected with ArgumentException.
            var connectorProbeAssembly = probeAssembly as ProbeAssembly;
            if (connectorProbeAssembly == null)
            {
                throw new ArgumentException("Can't create a group using this probe; this probe does not exists in our list.");
            }

            // Throws ArgumentException when the assembly is not in the connector that matches its
            // connector type.
            var probeAssemblyIdentifierInConnector = GetConnectorIdentifierFromProbeAssembly(connectorProbeAssembly);

            // The target connector follows the probe assembly's connector type; any type other
            // than single element goes to the multi-element connector.
            switch (connectorProbeAssembly.ProbeIdentifier.ConnectorType)
            {
                case ConnectorType.SingleElementConnector:
                    return ((IInternalConnectorBase) InternalSingleElementConnector).RaiseAddNewGroupEvent(probeAssemblyIdentifierInConnector,
                        connectorProbeAssembly);
                default:
                    return ((IInternalConnectorBase) InternalMultiElementConnector).RaiseAddNewGroupEvent(probeAssemblyIdentifierInConnector,
                        connectorProbeAssembly);
            }
        }

        private ProbeAssemblyIdentifier GetConnectorIdentifierFromProbeAssembly(IProbeAssembly probeAssembly)
        {
            ProbeAssemblyIdentifier probeAssemblyIdentifier;
            // Uses the same split as group routing, so the identifier comes from the connector
            // that then receives the request.
            switch (probeAssembly.ProbeIdentifier.ConnectorType)
            {
                case ConnectorType.SingleElementConnector:
                    if (!_singleElementConnector.GetConnectorIdentifierFromProbeAssembly(probeAssembly, out probeAssemblyIdentifier))
                    {
                        throw new ArgumentException("This probe does not exists in our list.");
                    }
                    break;

                default:
                    if (!_multiElementConnector.GetConnectorIdentifierFromProbeAssembly(probeAssembly, out probeAssemblyIdentifier))
                    {
                        throw new ArgumentException("This probe does not exists in our list.");
                    }

                    break;
            }

            return probeAssemblyIdentifier;
        }

        public bool CanCloneGroup(IGroup sourceGroup)
        {
            // A null group yields false; otherwise the multi-element connector's clone rule
            // decides, whatever the group's technology.
            return sourceGroup != null && ((IInternalConnectorBase) InternalMultiElementConnector).RaiseCanCloneGroup(sourceGroup);
        }

        public bool CanCloneGroup(IGroup sourceGroup, IProbeAssembly probeAssembly)
        {
            // Checks stop at the first failure, in this order: nulls, membership in either
            // connector, the general clone rule, technology against connector type, then the
            // multi-element connector's check for this group on this probe.
            if (sourceGroup == null || probeAssembly == null)
            {
                return false;
            }

            if (!_singleElementConnector.ProbeAssemblies.Contains(probeAssembly) &&
                !_multiElementConnector.ProbeAssemblies.Contains(probeAssembly))
            {
                return false;
            }

            if (!CanCloneGroup(sourceGroup))
            {
                return false;
            }

            var connectorType = probeAssembly.ProbeIdentifier.ConnectorType;
            // Reads the group's technology value at call time.
            var groupTechnology = sourceGroup.GroupTechnology.Value;

            if (!IsTechnologyCompatible(groupTechnology, connectorType))
            {
                return false;
            }

            if (!((IInternalConnectorBase) InternalMultiElementConnector).RaiseCanCloneGroupOnProbe(sourceGroup, probeAssembly))
            {
                return false;
            }

            return true;
        }

        private static bool IsTechnologyCompatible(Technology groupTechnology, ConnectorType probeAssemblyConnectorType)
        {
            // Conventional groups fit only single-element probes, and all other technologies fit
            // only multi-element probes. Example: a conventional group on a multi-element probe
            // gives false, while a non-conventional group on the same probe gives true.
            return (probeAssemblyConnectorType == ConnectorType.SingleElementConnector && groupTechnology == Technology.ConventionalUltrasound)
                   || (probeAssemblyConnectorType == ConnectorType.MultiElementConnector && groupTechnology != Technology.ConventionalUltrasound);
        }

        public IGroup CloneGroup(IGroup sourceGroup, IProbeAssembly newProbeAssembly)
        {
            // Runs the full CanCloneGroup check first; failing it throws InvalidOperationException
            // before either connector is used.
            if (!CanCloneGroup(sourceGroup, newProbeAssembly))
            {
                throw new InvalidOperationException("Cannot clone this group on this probe assembly.");
            }

            var probeAssemblyIdentifierInConnector = GetConnectorIdentifierFromProbeAssembly(newProbeAssembly);

            // The model probe assembly comes from the same connector that raises the add event,
            // looked up with the identifier resolved above.
            IInternalProbeAssembly modelProbeAssembly;
            switch (newProbeAssembly.ProbeIdentifier.ConnectorType)
            {
                case ConnectorType.SingleElementConnector:
                    modelProbeAssembly = ((IInternalConnectorBase) InternalSingleElementConnector).GetProbeAssemblyFromConnectorIndex(probeAssemblyIdentifierInConnector);
                    return ((IInternalConnectorBase) InternalSingleElementConnector).RaiseAddGroupEvent(sourceGroup,
                        probeAssemblyIdentifierInConnector, modelProbeAssembly);

                default:
                    modelProbeAssembly = ((IInternalConnectorBase) InternalMultiElementConnector).GetProbeAssemblyFromConnectorIndex(probeAssemblyIdentifierInConnector);
                    return ((IInternalConnectorBase) InternalMultiElementConnector).RaiseAddGroupEvent(sourceGroup,
                        probeAssemblyIdentifierInConnector, modelProbeAssembly);
            }
        }

        public void OnGroupQuantityChanged()
        {
            // Each connector drops probe assemblies for which its usage predicate, and so the
            // current group list, reports no use.
            _singleElementConnector.RemoveUnusedProbeAssemblies();
            _multiElementConnector.RemoveUnusedProbeAssemblies();
        }

        #endregion

        internal void ApplySetup(PhasedArrayTechnologySetup setup)
        {
            // Single-element settings are applied before multi-element ones; ExtractSetup reads
            // them back into the same two parts.
            _singleElementConnector.ApplySetup(setup.SingleElementConnectorSetup);
            _multiElementConnector.ApplySetup(setup.MultiElementConnectorSetup);
        }

        internal PhasedArrayTechnologySetup ExtractSetup()
        {
            return new PhasedArrayTechnologySetup
            {
                SingleElementConnectorSetup = _singleElementConnector.ExtractSetup(),
                MultiElementConnectorSetup = _multiElementConnector.ExtractSetup(),
            };
        }
    }
}
