/*
 * Holds the end-scan total focusing method data configuration for one pipeline group, together
 * with the handlers and accessor its readers use. The business configuration starts with the group
 * as its source and as its initial group data id. It later receives the GPU destination, the
 * column index and the final group data id. Handlers are merged into one multicast delegate until
 * IsConfigurationApplied is set.
 */
using System;
using Minoza.BusinessCore.Pipeline;
using static Minoza.BusinessCore.Pipeline.DataConfiguration;
using Minoza.DataComponent;
using GateEventType = Minoza.Model.UltrasoundTechnology.Gate.GateEventType;

namespace Minoza.Model.Layout.Configuration.Configurators
{
   internal sealed class TotalFocusingMethodEndScanDataConfigurator : ITotalFocusingMethodEndScanDataConfigurator, IDisposable
   {
      private readonly PipelineConfigurationKey _configurationKey;

      public BusinessCycleDataHandler CombinedDataHandler { get; private set; }
      public TotalFocusingMethodEndScanDataConfiguration BusinessConfiguration { get; }
      public bool IsConfigurationApplied { get; set; }
      public GroupDataAccessor GroupDataAccessor { get; } = new GroupDataAccessor();

      /// <summary>
      /// The business TFM configuration takes its gates from the group; these settings are kept here.
      /// </summary>
      public uint ContextId { get; private set; }
      public GateEventType GateEventType { get; private set; }
      public IndexDepthZoneParameters IndexZone { get; private set; }

      public TotalFocusingMethodEndScanDataConfigurator(PipelineConfigurationKey configurationKey)
      {
         _configurationKey = configurationKey;
         BusinessConfiguration = CreateNewConfiguration();
      }

      public IGroupDataAccessor RegisterCycleDataHandler(BusinessCycleDataHandler dataHandler)
      {
         if (dataHandler == null)
         {
            // Null is rejected before the applied check, so a null handler throws
            // ArgumentNullException even after the configuration is applied.
            throw new ArgumentNullException(nameof(dataHandler));
         }

         if (IsConfigurationApplied)
         {
            throw new InvalidOperationException("Cannot register a data handler on an already applied configuration.");
         }

         // Delegate.Combine with a null first argument returns the handler itself, so the first
         // registration needs no special case.
         CombinedDataHandler = (BusinessCycleDataHandler)Delegate.Combine(CombinedDataHandler, dataHandler);
         return GroupDataAccessor;
      }

      public void SetGroupDataId(int groupDataId)
      {
         GroupDataAccessor.InitializeGroupDataId(groupDataId);
         BusinessConfiguration.GroupDataID = GroupDataAccessor.GroupDataId;
      }

      public void SetColumnSource(uint columnIndex)
      {
         // The column index is narrowed from uint to ushort.
         BusinessConfiguration.ColumnIndex.ColumnIndex = (ushort)columnIndex;
      }

      public void Dispose()
      {
         // Releases every combined handler and invalidates the accessor that all of them share.
         CombinedDataHandler = null;
         GroupDataAccessor.Invalidate();
      }

      private TotalFocusingMethodEndScanDataConfiguration CreateNewConfiguration()
      {
         // The collection initializer adds the group id to the existing SourceContextGroups
         // collection instead of replacing it.
         return new TotalFocusingMethodEndScanDataConfiguration
         {
            SourceContextGroups = { _configurationKey.GroupId },
            GroupDataID = GenerateGroupDataId(),
         };
      }

      public void SetGpuDestination(IGpuDestination gpu)
      {
         BusinessConfiguration.Gpu = gpu;
      }

      /// <summary>
      /// Like SetGateEventType and SetIndexZone, this only updates the property on this object and
      /// leaves BusinessConfiguration unchanged.
      /// </summary>
      public void SetContextId(uint contextId)
      {
         ContextId = contextId;
      }

      public void SetGateEventType(GateEventType gateEventType)
      {
         GateEventType = gateEventType;
      }

      public void SetIndexZone(IndexDepthZoneParameters indexZoneParameters)
      {
         IndexZone = indexZoneParameters;
      }

      private int GenerateGroupDataId()
      {
         return (int)_configurationKey.GroupId;
      }
   }
}
