/*
 * Collects the settings of a single-context C-scan data configuration for one pipeline group
 * before it is applied. Amplitude and position outputs are registered once per gate each, and each
 * registration draws a fresh data id from the shared generator. The map from data id back to gate
 * is exposed for readers of the results. Cycle data handlers are merged into one multicast
 * delegate and all share one GroupDataAccessor. Gate and handler registration throw once
 * IsConfigurationApplied is set, while the source and zone setters write through to
 * BusinessConfiguration at any time, some of them reporting through the constructor's callback.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Id;
using Minoza.BusinessCore.Pipeline;
using static Minoza.BusinessCore.Pipeline.DataConfiguration;
using Minoza.Model.Reading;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Gate;

namespace Minoza.Model.Layout.Configuration.Configurators
{
   internal sealed class SingleContextCScanDataConfigurator : ISingleContextCScanDataConfigurator, IDisposable
   {
      private readonly PipelineConfigurationKey _configurationKey;
      private readonly BusinessPipelineConfigurator.ConfigurationChangedDelegate _onConfigurationChanged;
      private readonly IIdGenerator<ushort> _customCScanDataIdGenerator;
      /// <summary>
      /// Reverse lookup from any registered data id, amplitude or position, to its gate.
      /// </summary>
      private readonly Dictionary<CScanDataIdentifier, GateID> _registeredGateDataIds = new Dictionary<CScanDataIdentifier, GateID>();
      /// <summary>
      /// Kept apart from the position map so one gate can be registered once as amplitude and once
      /// as position, yielding two distinct data ids.
      /// </summary>
      private readonly Dictionary<GateID, CScanDataIdentifier> _registeredAmplitudeGates = new Dictionary<GateID, CScanDataIdentifier>();
      private readonly Dictionary<GateID, CScanDataIdentifier> _registeredPositionGates = new Dictionary<GateID, CScanDataIdentifier>();

      public BusinessCycleDataHandler CombinedDataHandler { get; private set; }
      public SingleContextCScanDataConfiguration BusinessConfiguration { get; }
      /// <summary>
      /// Set from outside; once true, the Register methods throw InvalidOperationException.
      /// </summary>
      public bool IsConfigurationApplied { get; set; }
      public GroupDataAccessor GroupDataAccessor { get; } = new GroupDataAccessor();

      public IReadOnlyDictionary<CScanDataIdentifier, GateID> RegisteredGateDataIds => _registeredGateDataIds;

      public SingleContextCScanDataConfigurator(
         PipelineConfigurationKey configurationKey,
         IIdGenerator<ushort> customCScanDataIdGenerator,
         BusinessPipelineConfigurator.ConfigurationChangedDelegate onConfigurationChanged)
      {
         _configurationKey = configurationKey;
         _customCScanDataIdGenerator = customCScanDataIdGenerator ?? throw new ArgumentNullException(nameof(customCScanDataIdGenerator));
         _onConfigurationChanged = onConfigurationChanged ?? throw new ArgumentNullException(nameof(onConfigurationChanged));

         // Built after the fields are assigned because it reads _configurationKey.
         BusinessConfiguration = CreateNewConfiguration();
      }

      public CScanDataIdentifier RegisterAmplitudeGate(GateID gateId, GateSignalPolarity gateSignalPolarity)
      {
         if (IsConfigurationApplied)
         {
            throw new InvalidOperationException("Cannot set an initialization parameter on an already applied configuration.");
         }

         // A repeat call for the same gate returns the first data id, ignores the new polarity and
         // draws no id from the generator.
         if (!_registeredAmplitudeGates.TryGetValue(gateId, out CScanDataIdentifier dataId))
         {
            // The ushort from the generator widens to uint; the gate id is narrowed to ushort for
            // the business call.
            dataId = new CScanDataIdentifier((uint)_customCScanDataIdGenerator.GetNext());
            BusinessConfiguration.AddGateAmplitude(dataId, (ushort)gateId, gateSignalPolarity);
            _registeredGateDataIds.Add(dataId, gateId);
            _registeredAmplitudeGates.Add(gateId, dataId);
         }

         return dataId;
      }

      public CScanDataIdentifier RegisterPositionGate(GateID gateId, GateEventType eventType, UltrasoundCorrectionType ultrasoundCorrection, AngleCorrectionType angleCorrection)
      {
         if (IsConfigurationApplied)
         {
            throw new InvalidOperationException("Cannot set an initialization parameter on an already applied configuration.");
         }

         if (!_registeredPositionGates.TryGetValue(gateId, out CScanDataIdentifier dataId))
         {
            // Mapped before an id is drawn, so an unsupported correction type throws without
            // consuming an id or touching the maps.
            UltrasoundPositionCorrectionType businessCorrectionType = ModelToBusiness(ultrasoundCorrection, angleCorrection);

            dataId = new CScanDataIdentifier((uint)_customCScanDataIdGenerator.GetNext());
            BusinessConfiguration.AddGatePosition(dataId, (ushort)gateId, eventType, businessCorrectionType);
            _registeredGateDataIds.Add(dataId, gateId);
            _registeredPositionGates.Add(gateId, dataId);
         }

         return dataId;
      }

      public void SetReadingDescriptors(IEnumerable<ReadingDescriptor> readingDescriptors, bool clearConfigurations)
      {
         // Checked before any clearing, so a null argument leaves the existing configuration
         // intact.
         if (readingDescriptors == null)
         {
            throw new ArgumentNullException(nameof(readingDescriptors));
         }

         // When false, the descriptors are added on top of those already present.
         if (clearConfigurations)
         {
            BusinessConfiguration.ClearConfigurations();
         }

         ReadingConfigurationFactory.AddRange(readingDescriptors, BusinessConfiguration);

         // Reports the change with false, unlike SetThicknessSource and SetPositionSource, which
         // pass true.
         _onConfigurationChanged(false);
      }

      /// <summary>
      /// Unlike the thickness and position source setters, this method and SetContextSourceNormal
      /// do not raise the change callback.
      /// </summary>
      public void SetAmplitudeContextTracking(GateID gateId, SourceContextConfiguration.SourceCondition condition)
      {
         BusinessConfiguration.Source.Context.SetAmplitudeSource((ushort)gateId, condition);
      }

      public void SetContextSourceNormal(uint contextId)
      {
         BusinessConfiguration.Source.Context.SetNormalSource((ushort)contextId);
      }

      public void SetThicknessSource(GateID secondGateId, GateEventType secondGateEventType, GateID firstGateId, GateEventType firstGateEventType, SourceContextConfiguration.SourceCondition condition)
      {
         BusinessConfiguration.Source.Context.SetThicknessSource((ushort)secondGateId, secondGateEventType, (ushort)firstGateId, firstGateEventType, condition);
         _onConfigurationChanged(true);
      }

      public void SetPositionSource(GateID gateId, GateEventType gateEventType, SourceContextConfiguration.SourceCondition condition)
      {
         BusinessConfiguration.Source.Context.SetPositionSource((ushort)gateId, gateEventType, condition);
         _onConfigurationChanged(true);
      }

      public void SetContextSource(uint contextId)
      {
         SourceContextConfiguration source = BusinessConfiguration.Source.Context;
         // Updates the context only while the source type is Normal; for any other type the call
         // does nothing, whereas SetContextSourceNormal calls SetNormalSource unconditionally.
         if (source.Type == SourceContextConfiguration.SourceType.Normal)
         {
            source.SetNormalSource((ushort)contextId);
         }
      }

      public uint GetContextSource()
      {
         return BusinessConfiguration.Source.Context.ContextId;
      }

      public IGroupDataAccessor RegisterCycleDataHandler(BusinessCycleDataHandler dataHandler)
      {
         if (IsConfigurationApplied)
         {
            throw new InvalidOperationException("Cannot register a data handler on an already applied configuration.");
         }

         // The null check throws before combining. Delegate.Combine with a null first argument
         // returns the new handler itself, so the first registration needs no special case. Every
         // caller gets the same accessor instance.
         CombinedDataHandler = (BusinessCycleDataHandler)Delegate.Combine(CombinedDataHandler, dataHandler ?? throw new ArgumentNullException(nameof(dataHandler)));
         return GroupDataAccessor;
      }

      internal void SetGroupDataId(int groupDataId)
      {
         // The configuration copies the id back from the accessor after initialization, so both
         // hold the same value.
         GroupDataAccessor.InitializeGroupDataId(groupDataId);
         BusinessConfiguration.GroupDataID = GroupDataAccessor.GroupDataId;
      }

      public void Dispose()
      {
         // Dropping the combined delegate releases every registered handler, and invalidating the
         // accessor affects every caller that received it from RegisterCycleDataHandler.
         CombinedDataHandler = null;
         GroupDataAccessor.Invalidate();
      }

      public void SetCursorsZone(IndexDepthZoneParameters cursorsZonePositions)
      {
         BusinessConfiguration.SetCursorsZone(cursorsZonePositions);
      }

      public void ClearMinimumThickness()
      {
         BusinessConfiguration.ClearMinimumThickness();
      }

      public void SetCursorZone(ScanIndexZoneParameters scanIndexZoneParameters)
      {
         BusinessConfiguration.SetScanIndexZone(scanIndexZoneParameters);
      }

      private SingleContextCScanDataConfiguration CreateNewConfiguration()
      {
         // The nested initializer sets ContextGroupIndex on the existing Source object rather than
         // replacing Source. The group data id starts as the group id until SetGroupDataId
         // overrides it.
         return new SingleContextCScanDataConfiguration
         {
            Source = { ContextGroupIndex = _configurationKey.GroupId },
            GroupDataID = GenerateGroupDataId(),
         };
      }

      private int GenerateGroupDataId()
      {
         // The group id, cast to int, serves directly as the initial group data id.
         return (int)_configurationKey.GroupId;
      }

      private static UltrasoundPositionCorrectionType ModelToBusiness(UltrasoundCorrectionType ultrasoundCorrectionType, AngleCorrectionType angleCorrectionType)
      {
         // HalfPath maps to HalfPathDistance and FullPath to SoundPathTime only when there is no
         // angle correction. Any angle correction, and TrueDepth in every case, maps to
         // AngleCorrectedDepth.
         switch (ultrasoundCorrectionType)
         {
            case UltrasoundCorrectionType.HalfPath:
               return angleCorrectionType == AngleCorrectionType.None ? UltrasoundPositionCorrectionType.HalfPathDistance : UltrasoundPositionCorrectionType.AngleCorrectedDepth;
            case UltrasoundCorrectionType.FullPath:
               return angleCorrectionType == AngleCorrectionType.None ? UltrasoundPositionCorrectionType.SoundPathTime : UltrasoundPositionCorrectionType.AngleCorrectedDepth;
            case UltrasoundCorrectionType.TrueDepth:
               return UltrasoundPositionCorrectionType.AngleCorrectedDepth;
            default:
               throw new NotSupportedException($"Invalid or unsupported {nameof(UltrasoundCorrectionType)} '{ultrasoundCorrectionType}'");
         }
      }
   }
}
