/*
 * Exposes the gate settings held in a CachedConfiguration through the data-layer C-scan gate
 * interface. Times are stored in nanoseconds but are taken and returned in microseconds. Reads
 * take a context id, or use context 0 for settings that the setters write to every context. Writes
 * either change one context directly or go through SetGateParams, which applies a setter to the
 * gate in each context of the group. Once AttachSoftProcessConfiguration has supplied both a
 * soft-process configuration and a context-id converter, SetGateParams also builds one soft gate
 * definition per context, with times in seconds, and hands the whole list to ChangeGates. Before
 * that, or after nulls are attached, those writes change only the cache and set SoftProcessed to
 * false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using Minoza.BusinessCore.Programming.Cache;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Setup.Outputs;
using Minoza.DataComponent;
using Minoza.DataComponent.ProcessConfiguration;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Gate;
using GateEventType = Minoza.Model.UltrasoundTechnology.Gate.GateEventType;

namespace Minoza.BusinessCore.Programming.Offline
{
	internal class CScanGateConfiguration : IDataLayerCScanGateConfiguration
	{
		private readonly CachedConfiguration _cachedConfiguration;
		/// <summary>
		/// Both factors are read once in the constructor and convert between the microseconds of
		/// the interface and the nanoseconds kept in the cache.
		/// </summary>
		private readonly double _microsecToNanosec;
		private readonly double _nanosecToMicrosec;
		private readonly double _nanosecondToSecond = UnitUtils.GetConversionFactor(UnitType.Nanosecond, UnitType.Second);
		private readonly double _microsecondToSecond = UnitUtils.GetConversionFactor(UnitType.Microsecond, UnitType.Second);
		/// <summary>
		/// Both fields stay null until AttachSoftProcessConfiguration sets them. Definitions are
		/// built only when both are set, but SoftProcessed and the ChangeGates call depend on
		/// _softProcessConfiguration alone.
		/// </summary>
		private IContextIdConverter _contextIdConverter;
		private CscanSoftProcessConfiguration _softProcessConfiguration;

		public CScanGateConfiguration(CachedConfiguration configuration)
		{
			_cachedConfiguration = configuration;
			_microsecToNanosec = UnitUtils.GetConversionFactor(UnitType.Microsecond, UnitType.Nanosecond);
			_nanosecToMicrosec = UnitUtils.GetConversionFactor(UnitType.Nanosecond, UnitType.Microsecond);
		}

		public bool GetGateEnabled(GroupIdentifier groupId, uint gateId)
		{
			// Enabled state, configuration and event type are read from context 0, because their
			// setters write the same value to every context.
			return _cachedConfiguration.GetGate(groupId, 0, gateId).GateEnabled;
		}

		public GateConfigurationType GetGateConfiguration(GroupIdentifier groupId, uint gateId)
		{
			return SetupEnumsConverter.Convert(_cachedConfiguration.GetGate(groupId, 0, gateId).GateConfiguration);
		}

		public double GetGateStart(GroupIdentifier groupId, uint contextId, uint gateId)
		{
			// The cache holds nanoseconds, so a stored GateStart of 2500 comes back as 2.5.
			return _cachedConfiguration.GetGate(groupId, contextId, gateId).GateStart * _nanosecToMicrosec;
		}

		public double GetGateWidth(GroupIdentifier groupId, uint contextId, uint gateId)
		{
			return _cachedConfiguration.GetGate(groupId, contextId, gateId).GateRange * _nanosecToMicrosec;
		}

		public double GetGateThreshold(GroupIdentifier groupId, uint contextId, uint gateId)
		{
			return _cachedConfiguration.GetGate(groupId, contextId, gateId).Threshold;
		}

		public SynchronizationSource GetGateSynchronization(GroupIdentifier groupId, uint contextId, uint gateId)
		{
			var context = _cachedConfiguration.GetContext(groupId, contextId);
			var gate = _cachedConfiguration.GetGate(context, gateId);
			// Both synchronization fields must be set. If either one is null, the gate follows the
			// main bang.
			if (gate.SynchronizationSourceGateId != null && gate.SynchronizationSourceGateEvent != null)
			{
				return SynchronizationSource.CreateGate((uint) gate.SynchronizationSourceGateId, (GateEventType) gate.SynchronizationSourceGateEvent);
			}
			return SynchronizationSource.CreateMainBang();
		}

		public GateEventType GetGateEventType(GroupIdentifier groupId, uint gateId)
		{
			return _cachedConfiguration.GetGate(groupId, 0, gateId).EventType;
		}

		public GatePeakType GetGatePeakType(GroupIdentifier groupId, uint contextId, uint gateId)
		{
			return _cachedConfiguration.GetGate(groupId, contextId, gateId).PeakType;
		}

		public GateSignalPolarity GetGateSignalPolarity(GroupIdentifier groupId, uint contextId, uint gateId)
		{
			return _cachedConfiguration.GetGate(groupId, contextId, gateId).SignalPolarity;
		}

		public bool GetSoftProcessed(GroupIdentifier groupId, uint contextId, uint gateId)
		{
			return _cachedConfiguration.GetGate(groupId, contextId, gateId).SoftProcessed;
		}

		public void SetGateEnabled(GroupIdentifier groupId, uint gateId, bool enabled)
		{
			_cachedConfiguration.GetGroup(groupId)
						  .ContextOutputSetups
						  .ForEach(context => { _cachedConfiguration.GetGate(context, gateId).GateEnabled = enabled; });
			if (enabled)
			{
				//If we enable a gate we want to apply default gate configuration (MXU does this)
				//We don't want context specific because MXU don't support this feature at the time of creation
				//Even if MXU have a context specific gate parameter, a new Gate is always default with
				//all contexts. It's only after a change that the gate becomes context specific
				var gateByContext = _cachedConfiguration.GateByContext;
				// The flag is saved, cleared for the call and then restored. If SetGateParams
				// throws, the flag is left false.
				_cachedConfiguration.GateByContext = false;
				// The empty setter leaves every gate value as it is, so this call only rebuilds
				// the soft gate definitions for every context and sends them.
				SetGateParams(groupId, gateId, gate => { });
				_cachedConfiguration.GateByContext = gateByContext;
			}
		}

		public void SetGateConfiguration(GroupIdentifier groupId, uint gateId, GateConfigurationType configuration)
		{
			var gateConfiguration = SetupEnumsConverter.Convert(configuration);
			_cachedConfiguration.GetGroup(groupId)
						  .ContextOutputSetups
						  .ForEach(context => { _cachedConfiguration.GetGate(context, gateId).GateConfiguration = gateConfiguration; });
		}

		public void SetGateStart(GroupIdentifier groupId, uint contextId, uint gateId, double gateStartInMicroSeconds)
		{
			// For example, 2.5 µs is stored as 2500 ns in this single context, and no soft
			// definitions are sent.
			var convertedValueInNanoSeconds = _microsecToNanosec * gateStartInMicroSeconds;
			_cachedConfiguration.GetGate(groupId, contextId, gateId).GateStart = convertedValueInNanoSeconds;
		}

		public void SetGateWidth(GroupIdentifier groupId, uint contextId, uint gateId, double gateWidthInMicroSeconds)
		{
			gateWidthInMicroSeconds *= _microsecToNanosec;
			_cachedConfiguration.GetGate(groupId, contextId, gateId).GateRange = gateWidthInMicroSeconds;
		}

		public void SetGateWindow(GroupIdentifier groupId, uint contextId, uint gateId, double gateStart,
			double gateWidth)
		{
			// contextId is not used. Start and width go to every context of the group through
			// SetGateParams, and SoftProcessed becomes true only when a soft-process configuration
			// is attached.
			gateStart *= _microsecToNanosec;
			gateWidth *= _microsecToNanosec;
			Action<GateOutputSetup> setter = gate =>
			{
				gate.GateStart = gateStart;
				gate.GateRange = gateWidth;
				gate.SoftProcessed = _softProcessConfiguration != null;
			};
			SetGateParams(groupId, gateId, setter);
		}

		private void SetGateParams(GroupIdentifier groupId, uint gateId,
			Action<GateOutputSetup> setter)
		{
			var softGateDefinitions = new List<CscanSoftProcessConfiguration.SoftGateDefinition>();
			var group = _cachedConfiguration.GetGroup(groupId);
			foreach (var contextOutputSetup in group.ContextOutputSetups)
			{
				// gateId is used directly as a list index, so an id past the gate count throws
				// ArgumentOutOfRangeException. The cast below requires each gate to be a
				// CachedGate.
				var gate = contextOutputSetup.GateOutputSetups[(int) gateId];
				setter(gate);
				AddSoftProcessGateDefinition(softGateDefinitions, (CachedGate) gate, groupId, contextOutputSetup.ID);
			}

			// Definitions are sent as one batch after every context has been updated. Nothing is
			// sent while no soft-process configuration is attached.
			_softProcessConfiguration?.ChangeGates(softGateDefinitions);
		}

		private void AddSoftProcessGateDefinition(
			ICollection<CscanSoftProcessConfiguration.SoftGateDefinition> softGateDefinitions, CachedGate gate,
			GroupIdentifier groupIdentifier, uint contextId)
		{
			if (_softProcessConfiguration == null || _contextIdConverter == null)
			{
				return;
			}
			// The converter maps the group identifier and the context id to the data-component id
			// that the definition carries as ContextId.
			var dlLawId = _contextIdConverter.ToDataComponent(groupIdentifier.Identifier, contextId);
			var gateDefinition = CreateSoftProcessGateDefinition(gate, dlLawId);
			softGateDefinitions.Add(gateDefinition);
		}

		private CscanSoftProcessConfiguration.SoftGateDefinition CreateSoftProcessGateDefinition(CachedGate gate,
			uint dataLayerContextId)
		{
			// Nanoseconds are scaled to seconds and narrowed to float, so 2500 ns becomes 2.5e-6.
			// PeakType is cast through ushort, which carries the numeric enum value across, so
			// both enums must line up by value.
			var timeMult = _nanosecondToSecond;
			return new CscanSoftProcessConfiguration.SoftGateDefinition
			{
				GateId = gate.ID,
				ContextId = dataLayerContextId,
				Start = (float) (gate.GateStart * timeMult),
				Width = (float) (gate.GateRange * timeMult),
				ThresholdPercent = (float) gate.Threshold,
				EventType = Converters.EnumsConverter.GateEventTypeConverter.ConvertBack(gate.EventType),
				PeakType = (PeakType) (ushort) gate.PeakType,
				SynchronizationSource = CreateSoftGateSynchronizationSource(gate)
			};
		}

		private double GetAngleCorrectionFactor(double angle)
		{
			return Math.Cos(UnitUtils.Convert(angle, UnitType.Degree, UnitType.Radian));
		}

		private static CscanSoftProcessConfiguration.GateSynchronizationDefinition
			CreateSoftGateSynchronizationSource(CachedGate gate)
		{
			// Returning null when either field is missing matches the main-bang case of
			// GetGateSynchronization.
			if (gate.SynchronizationSourceGateId != null && gate.SynchronizationSourceGateEvent != null)
			{
				return new CscanSoftProcessConfiguration.GateSynchronizationDefinition
				{
					GateId = (uint) gate.SynchronizationSourceGateId,
					GateEvent = Converters.EnumsConverter.GateEventTypeConverter.ConvertBack(gate.SynchronizationSourceGateEvent.Value)
				};
			}

			return null;
		}

		public void SetGateThreshold(GroupIdentifier groupId, uint contextId, uint gateId, double threshold)
		{
			// A one-element list gives every context the same threshold, and contextId is not
			// used.
			SetGroupGateThreshold(groupId, gateId, new[] {threshold});
		}

		public void SetGroupGateThreshold(GroupIdentifier groupId, uint gateId, IEnumerable<double> thresholds)
		{
			var thresholdList = thresholds.ToList();
			var i = 0;
			// The lambda captures i and advances it once per context, in the order in which
			// SetGateParams visits them.
			Action<GateOutputSetup> setter = gate =>
			{
				// Each context takes the threshold at its position; the last one is reused for any
				// further context. An empty sequence throws ArgumentOutOfRangeException.
				gate.Threshold = thresholdList[Math.Min(i++, thresholdList.Count - 1)];
				gate.SoftProcessed = _softProcessConfiguration != null;
			};
			SetGateParams(groupId, gateId, setter);
		}

		public void SetGateSynchronization(GroupIdentifier groupId, uint contextId, uint gateId,
			SynchronizationSource gateSynchro)
		{
			Action<GateOutputSetup> setter = gate =>
			{
				var cachedGate = (CachedGate) gate;
				// The source is applied to every context of the group, and contextId is not used.
				cachedGate.SynchronizationSourceGateId = gateSynchro.GateId;
				cachedGate.SynchronizationSourceGateEvent = gateSynchro.GateEvent;
				gate.SoftProcessed = _softProcessConfiguration != null;
			};
			SetGateParams(groupId, gateId, setter);
		}

		public void SetGateEventType(GroupIdentifier groupId, uint gateId, GateEventType eventType)
		{
			// The event type is written to every context directly rather than through
			// SetGateParams, so no soft definitions are sent.
			_cachedConfiguration.GetGroup(groupId)
						  .ContextOutputSetups
						  .ForEach(context => { _cachedConfiguration.GetGate(context, gateId).EventType = eventType; });
		}

		public void SetGatePeakType(GroupIdentifier groupId, uint contextId, uint gateId, GatePeakType peakType)
		{
			Action<GateOutputSetup> setter = gate =>
			{
				((CachedGate) gate).PeakType = peakType;
				gate.SoftProcessed = _softProcessConfiguration != null;
			};
			//forcing general value for peak type - context specific not enabled for MXU41.
			var gateByContext = _cachedConfiguration.GateByContext;
			// Same save, clear and restore of GateByContext as in SetGateEnabled. An exception
			// leaves the flag false.
			_cachedConfiguration.GateByContext = false;
			SetGateParams(groupId, gateId, setter);
			_cachedConfiguration.GateByContext = gateByContext;
		}

		private GateSignalPolarity ChooseGateSignalPolarityAccordingToRectification(GroupIdentifier groupId)
		{
			// Any rectification other than NoRectification selects Negative, and no rectification
			// selects Positive.
			return _cachedConfiguration.GetGroup(groupId).Rectification != RectificationType.NoRectification
				? GateSignalPolarity.Negative
				: GateSignalPolarity.Positive;
		}

		public void SetGateSignalPolarity(GroupIdentifier groupId, uint contextId, uint gateId)
		{
			// The polarity is derived from the group's rectification and written to every context.
			// contextId is not used and no value is passed in.
			_cachedConfiguration.GetGroup(groupId)
						  .ContextOutputSetups
						  .ForEach(context =>
						  {
							  _cachedConfiguration.GetGate(context, gateId).SignalPolarity =
								  ChooseGateSignalPolarityAccordingToRectification(groupId);
						  });
		}

		public uint GetAmplitudeDataSize(GroupIdentifier groupId, uint gateId)
		{
			// The same constant is returned for any group and gate.
			return 16;
		}

		public void SetGroupGateStart(GroupIdentifier groupId, uint gateId, IEnumerable<double> gateStartsInMicroSeconds)
		{
			var i = 0;
			// Values are assigned by context position. Fewer values than contexts leave the later
			// contexts unchanged, and more values throw on the list index. This path bypasses
			// SetGateParams, so SoftProcessed and the soft definitions are left untouched.
			foreach (var gateStartInMicroSeconds in gateStartsInMicroSeconds)
			{
				_cachedConfiguration
					.Groups[groupId]
					.ContextOutputSetups[i++]
					.GateOutputSetups[(int) gateId]
					.GateStart = UnitUtils.Convert(gateStartInMicroSeconds, UnitType.Microsecond, UnitType.Nanosecond);
			}
		}

		public void SetGroupGateWidth(GroupIdentifier groupId, uint gateId,
			IEnumerable<double> gateLengthsInMicroSeconds)
		{
			var i = 0;
			foreach (var gateLengthInMicroSeconds in gateLengthsInMicroSeconds)
			{
				_cachedConfiguration
					.Groups[groupId]
					.ContextOutputSetups[i++]
					.GateOutputSetups[(int) gateId]
					.GateRange = UnitUtils.Convert(gateLengthInMicroSeconds, UnitType.Microsecond, UnitType.Nanosecond);
			}
			// After the positional writes, a pass through SetGateParams sets SoftProcessed and
			// sends definitions for every context, including contexts whose width was not
			// supplied.
			Action<GateOutputSetup> setter = gate => { gate.SoftProcessed = _softProcessConfiguration != null; };
			SetGateParams(groupId, gateId, setter);
		}

		internal void AttachSoftProcessConfiguration(CscanSoftProcessConfiguration softProcessConfig,
			IContextIdConverter converter)
		{
			// Attaching nulls, as DataLayerConfiguration.Clear does, turns off definition building
			// and the ChangeGates call.
			_softProcessConfiguration = softProcessConfig;
			_contextIdConverter = converter;
		}
	}
}
