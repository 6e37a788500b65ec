/*
 * Builds the top-scan total focusing method data configuration for one pipeline group, starting
 * with the group as its source and as its initial group data id. The GPU destination and the group
 * data id go into BusinessConfiguration. The context id, gate event type and index zone are only
 * stored on this object for other code to read. No cycle data handlers are kept, so Dispose only
 * invalidates the accessor.
 */
using Minoza.BusinessCore.Pipeline;
using static Minoza.BusinessCore.Pipeline.DataConfiguration;
using Minoza.DataComponent;
using GateEventType = Minoza.Model.UltrasoundTechnology.Gate.GateEventType;

namespace Minoza.Model.Layout.Configuration.Configurators
{
   internal sealed class TotalFocusingMethodTopScanDataConfigurator : ITotalFocusingMethodTopScanDataConfigurator, System.IDisposable
   {
      private readonly PipelineConfigurationKey _configurationKey;

      public TotalFocusingMethodTopScanDataConfiguration BusinessConfiguration { get; }
      public bool IsConfigurationApplied { get; set; }
      public GroupDataAccessor GroupDataAccessor { get; } = new GroupDataAccessor();

      /// <summary>
      /// The business TFM configuration takes its gates from the group; these settings are kept here.
      /// </summary>
      public uint ContextId { get; private set; }
      public GateEventType GateEventType { get; private set; }
      public IndexDepthZoneParameters IndexZone { get; private set; }

      public TotalFocusingMethodTopScanDataConfigurator(PipelineConfigurationKey configurationKey)
      {
         _configurationKey = configurationKey;
         BusinessConfiguration = CreateNewConfiguration();
      }

      public void SetGpuDestination(IGpuDestination gpu)
      {
         BusinessConfiguration.Gpu = gpu;
      }

      /// <summary>
      /// Stores the value only; BusinessConfiguration is not changed.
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

      public void SetGroupDataId(int groupDataId)
      {
         GroupDataAccessor.InitializeGroupDataId(groupDataId);
         // Copies the id back from the accessor after initializing it, so configuration and
         // accessor agree.
         BusinessConfiguration.GroupDataID = GroupDataAccessor.GroupDataId;
      }

      public void Dispose()
      {
         GroupDataAccessor.Invalidate();
      }

      private TotalFocusingMethodTopScanDataConfiguration CreateNewConfiguration()
      {
         // The collection initializer adds the group id to the existing SourceContextGroups
         // collection.
         return new TotalFocusingMethodTopScanDataConfiguration
         {
            SourceContextGroups = { _configurationKey.GroupId },
            GroupDataID = GenerateGroupDataId(),
         };
      }

      private int GenerateGroupDataId()
      {
         // The initial group data id is the group id cast to int; SetGroupDataId replaces it.
         return (int)_configurationKey.GroupId;
      }
   }
}
