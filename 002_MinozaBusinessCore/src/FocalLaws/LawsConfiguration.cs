/*
 * Describes one group's set of focal laws, together with the probe, formation type, per-law
 * element count and material velocity they share. All members are read-only except the pulser and
 * receiver element offsets. CloneForGroup produces the same configuration under another group
 * identifier.
 */
using System.Collections.Generic;
using System.Linq;
using Minoza.BusinessCore.PhasedArray;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.FocalLaws
{
	public class LawsConfiguration
	{
		public LawsConfiguration(GroupIdentifier groupId, IPhasedArrayProbe probe, FormationType formationType,
								 uint elementsPerLaw, double materialVelocity, IReadOnlyList<LawConfiguration> laws,
								 uint pulserElementOffset, uint receiverElementOffset)
		{
			this.GroupId = groupId;
			this.Probe = probe;
			this.FormationType = formationType;
			this.ElementsPerLaw = elementsPerLaw;
			this.MaterialVelocity = materialVelocity;
			// The law list is stored as passed, not copied.
			this.Laws = laws;
			this.PulserElementOffset = pulserElementOffset;
			this.ReceiverElementOffset = receiverElementOffset;
		}

		public GroupIdentifier GroupId { get; }
		
		public IPhasedArrayProbe Probe { get; }

		public FormationType FormationType { get; }

		public uint ElementsPerLaw { get; }

		public double MaterialVelocity { get; }

		/// <summary>
		/// Derived from the list on each read, so it always matches Laws.
		/// </summary>
		public int LawCount => this.Laws.Count;

		public IReadOnlyList<LawConfiguration> Laws { get; }

		public uint PulserElementOffset { get; set; }
		public uint ReceiverElementOffset { get; set; }

		public LawsConfiguration CloneForGroup(GroupIdentifier groupId)
		{
			// Each law is cloned into a new list, while the probe reference is shared; the current
			// offsets are carried over, including any set after construction.
			return new LawsConfiguration(groupId, this.Probe, this.FormationType, this.ElementsPerLaw,
										 this.MaterialVelocity, this.Laws.Select(l => l.Clone()).ToList(),
										 pulserElementOffset: this.PulserElementOffset,
										 receiverElementOffset: this.ReceiverElementOffset);
		}
	}
}
