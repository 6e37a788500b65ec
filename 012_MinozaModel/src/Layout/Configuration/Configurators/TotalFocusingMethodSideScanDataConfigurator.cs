/*
 * Builds the side-scan total focusing method data configuration for one pipeline group. The group
 * is its only source at creation, and its group data id starts as the group id. It keeps no cycle
 * data handlers, so Dispose only invalidates the accessor.
 */
using Minoza.BusinessCore.Pipeline;
using static Minoza.BusinessCore.Pipeline.DataConfiguration;
using Minoza.DataComponent;

namespace Minoza.Model.Layout.Configuration.Configurators
{
   internal sealed class TotalFocusingMethodSideScanDataConfigurator : ITotalFocusingMethodSideScanDataConfigurator, System.IDisposable
   {
      private readonly PipelineConfigurationKey _configurationKey;

      public TotalFocusingMethodSideScanDataConfiguration BusinessConfiguration { get; }
      public bool IsConfigurationApplied { get; set; }
      public GroupDataAccessor GroupDataAccessor { get; } = new GroupDataAccessor();

      public TotalFocusingMethodSideScanDataConfigurator(PipelineConfigurationKey configurationKey)
      {
         _configurationKey = configurationKey;
         BusinessConfiguration = CreateNewConfiguration();
      }

      public void SetGpuDestination(IGpuDestination gpu)
      {
         BusinessConfiguration.Gpu = gpu;
      }

      public void SetGroupDataId(int groupDataId)
      {
         // The accessor is initialized first and the configuration copies its id back, keeping the
         // two in step.
         GroupDataAccessor.InitializeGroupDataId(groupDataId);
         BusinessConfiguration.GroupDataID = GroupDataAccessor.GroupDataId;
      }

      public void Dispose()
      {
         GroupDataAccessor.Invalidate();
      }

      private TotalFocusingMethodSideScanDataConfiguration CreateNewConfiguration()
      {
         // Adds to the existing SourceContextGroups collection rather than replacing it.
         return new TotalFocusingMethodSideScanDataConfiguration
         {
            SourceContextGroups = { _configurationKey.GroupId },
            GroupDataID = GenerateGroupDataId(),
         };
      }

      private int GenerateGroupDataId()
      {
         return (int)_configurationKey.GroupId;
      }
   }
}
