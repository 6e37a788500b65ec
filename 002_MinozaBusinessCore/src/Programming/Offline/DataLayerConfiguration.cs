/*
 * Keeps the offline data-layer configuration: groups, their contexts and their gates live in a
 * CachedConfiguration. Sub-configurations for A-scan, C-scan gates, TFM, pulser and receiver are
 * obtained from the builder. Groups can be added, removed or swapped. Context and gate counts are
 * resized by copying existing entries, or defaults when there are none, and by trimming from the
 * end. ApplyConfiguration and ApplyLawsConfiguration write programmed A-scan windows and focal-law
 * delays. Attaching a soft-process configuration is forwarded to the A-scan and C-scan gate parts.
 * Encoder and digital-input actions are empty here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using Minoza.BusinessCore.FocalLaws;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Programming.Cache;
using Minoza.BusinessCore.Setup.Outputs;
using Minoza.DataComponent.ProcessConfiguration;

namespace Minoza.BusinessCore.Programming.Offline
{
	internal class DataLayerConfiguration : IDataLayerConfiguration
	{
		internal readonly CachedConfiguration CachedConfiguration;
		private readonly List<IDataLayerEncoder> _encoders;
		private PaceSourceType _paceSourceType;

		public IDataLayerAScanConfiguration AScan { get; }
		public IDataLayerCScanGateConfiguration CScanGate { get; }

		public IDataLayerTotalFocusingMethodConfiguration TotalFocusingMethod { get; }

		public IDataLayerPulserConfiguration Pulser { get; }
		public IDataLayerReceiverConfiguration Receiver { get; }

		public IReadOnlyList<IDataLayerEncoder> Encoders
		{
			get { return _encoders; }
			set
			{
				// The list is refilled in place, so the object returned by the getter never
				// changes, and any holder of an earlier reference sees the new contents.
				var encoders = value.ToList();
				_encoders.Clear();
				_encoders.AddRange(encoders);
			}
		}

		public PaceSourceType PaceSourceType
		{
			get { return _paceSourceType; }
			// The value is only stored and has no effect inside this class.
			set { _paceSourceType = value; }
		}

		public DataLayerConfiguration(IDataProgrammingBuilder builder, Minoza.BusinessCore.Capabilities.DeviceCapabilities deviceCaps,
			CachedConfiguration configuration, GetGroupTypeHandler getGroupType,
			GetConnectorTypeHandler getConnectorType)
		{
			CachedConfiguration = configuration;
			// Identifiers start at 1. With MaximumEncoderIdentifier equal to 3, the encoders get
			// 1, 2 and 3, and a maximum of 0 gives an empty list.
			_encoders = Enumerable.Range(0, (int) deviceCaps.MaximumEncoderIdentifier)
								  .Select(CreateDefaultEncoder)
								  .ToList();
			AScan = builder.CreateAScanGateConfiguration();
			CScanGate = builder.CreateCScanGateConfiguration(getGroupType, getConnectorType);
			TotalFocusingMethod = builder.CreateTotalFocusingMethodConfiguration();
			Pulser = builder.CreatePulserConfiguration();
			Receiver = builder.CreateReceiverConfiguration();
		}

		public void ResetAllEncoders()
		{
			//In offline programming, not treat for the moment.
		}

		public void PresetEncoder(EncoderIdentifier identifier, bool isReset = false)
		{
			//In offline programming, not treat for the moment.
		}

		public void ActivateDigitalInputData()
		{
			//In offline programming, not treat for the moment.
		}

		public void DeactivateDigitalInputData()
		{
			//In offline programming, not treat for the moment.
		}

		private static IDataLayerEncoder CreateDefaultEncoder(int index)
		{
			return new DataLayerEncoder() {Identifier = EncoderIdentifier.Create((uint) index + 1)};
		}

		public void ApplyConfiguration(OutputSetup configuration, Dictionary<uint, uint> legacyGroupIndexMap)
		{
			foreach (var group in configuration.ContextGroupOutputSetups)
			{
				foreach (var context in group.ContextOutputSetups)
				{
					// A group ID missing from the map throws KeyNotFoundException. The
					// GroupIdentifier passed below pairs the current id with the legacy one.
					var legacyGroupId = legacyGroupIndexMap[group.ID];

					// The A-scan start and range are converted to microseconds from the tenths of a
					// nanosecond that the contexts' ExtractOutputSetup writes.
					var programmedAScanStart =
						UnitUtils.Convert(context.ProgrammedAScanStart, UnitType.TenthOfNanosecond, UnitType.Microsecond);
					// For example, 5000 tenths of a nanosecond is 500 ns, which is 0.5 µs.
					var programmedAScanRange =
						UnitUtils.Convert(context.ProgrammedAScanRange, UnitType.TenthOfNanosecond, UnitType.Microsecond);

					AScan.SetProgrammedAScanStart(new GroupIdentifier(group.ID, legacyGroupId), context.ID,
						programmedAScanStart);
					AScan.SetProgrammedAScanRange(new GroupIdentifier(group.ID, legacyGroupId), context.ID,
						programmedAScanRange);
				}
			}
		}

		public void ApplyLawsConfiguration(LawsConfiguration lawsConfiguration)
		{
			var groupId = lawsConfiguration.GroupId;
			// Resizing first gives one context per law. A law count of 0 throws from
			// SetContextQuantity.
			SetContextQuantity(groupId, (uint) lawsConfiguration.LawCount);
			var group = CachedConfiguration.GetGroup(groupId);
			var contextNb = group.ContextOutputSetups.Count;
			group.AppliedLawsConfiguration = lawsConfiguration;
			for (int i = 0; i < contextNb; i++)
			{
				// Laws is indexed by context position, so it must hold at least LawCount entries.
				var focalLength = lawsConfiguration.Laws[i].Delay;
				var delayInUs = UnitUtils.Convert(focalLength, UnitType.Second, UnitType.Microsecond);
				var newResolutionValue = 0.01;
				// The delay is converted from seconds to microseconds and then rounded to a 0.01
				// µs step by the rounding helper, so 1.2345e-6 s becomes 1.2345 µs before
				// rounding.
				var newResolutionDelayInUs = Rounding.RoundToResolutionLikeMXU42(delayInUs, newResolutionValue);
				@group.GetContext(i).BeamDelay = newResolutionDelayInUs;
			}
		}

		public LawsConfiguration GetAppliedLawsConfiguration(GroupIdentifier groupId)
		{
			return CachedConfiguration.GetGroup(groupId).AppliedLawsConfiguration;
		}

		public uint GetGroupQuantity()
		{
			return (uint) CachedConfiguration.GroupCount;
		}

		public void AddNewGroup(GroupIdentifier identifier)
		{
			// A new group starts with no contexts, and its ID is taken from identifier.Identifier.
			CachedConfiguration.AddGroup(new CachedGroup() {GroupIdentifier = identifier, ID = identifier.Identifier});
		}

		public void Remove(GroupIdentifier identifier)
		{
			CachedConfiguration.RemoveGroup(identifier);
		}

		public void Clear()
		{
			CachedConfiguration.ClearGroups();
			// Detaching means later gate writes no longer send definitions to a soft-process
			// configuration from before the clear.
			AttachSoftProcessConfiguration(softProcessConfiguration: null, converter: null);
		}

		public void SwapGroups(IReadOnlyList<GroupIdentifier> groupIdentifiers)
		{
			// ToList takes a snapshot before Remove changes the cache. Groups that appear in both
			// lists keep their contexts and gates.
			foreach (var identifier in CachedConfiguration.GetGroupIdentifiers()
															.Where(identifier => !groupIdentifiers.Contains(identifier))
															.ToList())
			{
				Remove(identifier);
			}
			foreach (var identifier in groupIdentifiers
											.Where(identifier => !CachedConfiguration.GetGroupIdentifiers()
																					  .Contains(identifier))
											.ToList())
			{
				AddNewGroup(identifier);
			}
		}

		public IReadOnlyList<GroupIdentifier> GetGroupIdentifiers()
		{
			return CachedConfiguration.GetGroupIdentifiers();
		}

		public uint GetContextQuantity(GroupIdentifier groupId)
		{
			return (uint) CachedConfiguration.GetGroup(groupId).ContextOutputSetups.Count;
		}

		public void SetContextQuantity(GroupIdentifier groupId, uint contextQuantity)
		{
			// contextQuantity is unsigned, so only 0 is rejected.
			if (contextQuantity <= 0)
			{
				throw new ArgumentOutOfRangeException("contextQuantity", "ContextQuantity must be greater than 0");
			}
			var group = CachedConfiguration.GetGroup(groupId);
			var contexts = group.ContextOutputSetups;
			if (contextQuantity == contexts.Count)
			{
				return;
			}
			if (contextQuantity > contexts.Count) //adding a context
			{
				// New contexts copy the first existing context. Defaults are added only when the
				// group has no context yet.
				var firstContext = contexts.FirstOrDefault();
				var count = contextQuantity - contexts.Count;
				for (var i = 0; i < count; i++)
				{
					if (firstContext != null)
					{
						group.AddCopyOf(firstContext);
					}
					else
					{
						group.AddDefaultContext();
					}
				}
			}
			else
			{
				// Contexts are trimmed from the end. Going from 5 to 3 removes the entries at
				// indexes 3 and 4.
				var removeCount = contexts.Count - contextQuantity;
				var from = contexts.Count - removeCount;
				contexts.RemoveRange((int) from, (int) removeCount);
			}
		}

		public uint GetGateQuantity(GroupIdentifier groupId)
		{
			// The count is read from context 0, which is enough because SetGateQuantity brings
			// every context to the same count.
			return (uint) CachedConfiguration.GetContext(groupId, 0).GateOutputSetups.Count;
		}

		public void SetGateQuantity(GroupIdentifier groupId, uint gateQuantity)
		{
			if (gateQuantity <= 0)
			{
				throw new ArgumentOutOfRangeException("gateQuantity", "ContextQuantity must be greater than 0");
			}
			var group = CachedConfiguration.GetGroup(groupId);
			//first context with gates
			var gatesFromContext =
				group.ContextOutputSetups.Select(context => context.GateOutputSetups)
					 .FirstOrDefault(gates => gates.Count > 0);
			foreach (var context in group.ContextOutputSetups)
			{
				var gates = context.GateOutputSetups;
				if (gateQuantity == gates.Count)
				{
					continue;
				}
				if (gateQuantity > gates.Count) //adding a gate
				{
					// For example, with a template of 2 gates, a context with 0 gates and a
					// quantity of 4, the context gets copies of template gates 0 and 1 plus 2
					// default gates.
					for (var i = gates.Count; i < gateQuantity; i++)
					{
						if (gatesFromContext != null && i < gatesFromContext.Count)
						{
							context.AddCopyOf(gatesFromContext[i]);
						}
						else
						{
							context.AddDefaultGate();
						}
					}
				}
				else
				{
					var removeCount = gates.Count - gateQuantity;
					var from = gates.Count - removeCount;
					context.GateOutputSetups.RemoveRange((int) from, (int) removeCount);
				}
			}
		}

		public void AttachSoftProcessConfiguration(CscanSoftProcessConfiguration softProcessConfiguration,
			IContextIdConverter converter)
		{
			((AScanConfiguration) AScan).AttachSoftProcessConfiguration(softProcessConfiguration, converter);
			((CScanGateConfiguration) CScanGate).AttachSoftProcessConfiguration(softProcessConfiguration, converter);
		}

		/// <summary>
		/// Entering acquisition copies the encoders into the acquisition configuration; with no
		/// instrument, that configuration is an Offline one too. The source may be this very
		/// configuration, whose list the setter clears first, so a copy is handed over.
		/// </summary>
		public void FastCopyEncoders(IDataLayerConfiguration source)
		{
			Encoders = source.Encoders.ToList();
		}
	}
}
