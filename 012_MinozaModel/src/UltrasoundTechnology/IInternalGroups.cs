/*
 * Internal observable group collection. It looks up groups by uint identifier, either with a
 * try-pattern or directly, and returns the current group or all groups as internal groups. It adds
 * a group with separate group and connector technologies, removes all groups, extracts and applies
 * setup, and receives percentage-mode changes.
 */
namespace Minoza.Model.UltrasoundTechnology
{
    using BaseUtil.Net.Collections;
    using Minoza.Model.Probe;
    using System.Collections.Generic;

    internal interface IInternalGroups : IGroups, IObservableReadOnlyList<IGroup>
    {
        IInternalFormationNotifier InternalFormationNotifier { get; }

        bool TryGetById(uint groupIdentifier, out IInternalGroup group);

        IInternalGroup GetCurrentGroup();

        IInternalGroup GetGroup(uint groupIdentifier);

        void OnPercentageModeChanged(double value, bool needToUpdate);

        IReadOnlyList<IInternalGroup> GetAsInternalGroupCollection();

        IGroup Add(ProbeAssemblyIdentifier probeAssemblyIdentifier, IInternalProbeAssembly internalProbeAssembly, Technology groupTechnology, Technology connectorTechnology);

        void RemoveAllGroups();

        Minoza.Model.Setup.GroupsSetup ExtractSetup();

        void ApplySetup(Minoza.Model.Setup.GroupsSetup groupsSetup);
    }
}
