/*
 * Bundles a full set of focal laws for one group, together with the probe, formation type,
 * elements per law, material velocity and element offset that all of them share. Only
 * ElementsOffset can change after construction. LawFileValidator checks instances, and
 * LawFileConfigurator applies them to a context group.
 */
using System.Collections.Generic;
using System.Linq;
using Minoza.BusinessCore.PhasedArray;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.FocalLaws
{
    public class LawsConfiguration
    {
        public GroupIdentifier GroupId { get; }
        public IPhasedArrayProbe Probe { get; }
        public uint ElementsOffset { get; set; }
        public FormationType FormationType { get; }
        public uint ElementsPerLaw { get; }
        public double MaterialVelocity { get; }

        public IReadOnlyList<LawConfiguration> Laws { get; }
        public int LawCount => Laws.Count;

        public LawsConfiguration
            (
                GroupIdentifier groupId,
                IPhasedArrayProbe probe,
                FormationType formationType,
                uint elementsPerLaw,
                double materialVelocity,
                IReadOnlyList<LawConfiguration> laws,
                uint elementsOffset
            )
        {
            GroupId = groupId;
            Probe = probe;
            FormationType = formationType;
            ElementsPerLaw = elementsPerLaw;
            MaterialVelocity = materialVelocity;
            Laws = laws;
            ElementsOffset = elementsOffset;
        }

        /// <summary>
        /// Copies the set for another group. The laws are deep-cloned so that edits stay separate,
        /// while both configurations share the same probe object.
        /// </summary>
        public LawsConfiguration CloneForGroup(GroupIdentifier groupId)
        {
            return new LawsConfiguration
            (
                groupId,
                Probe,
                FormationType,
                ElementsPerLaw,
                MaterialVelocity,
                Laws.Select(l => l.Clone()).ToList(),
                ElementsOffset
            );
        }
    }
}
