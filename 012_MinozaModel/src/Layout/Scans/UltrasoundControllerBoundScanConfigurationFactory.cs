/*
 * Builds scan configurations tied to one ultrasound controller and one patch axis container, and
 * passes both to every configuration it creates. Each typed request first checks that the
 * requested type can hold an UltrasoundControllerBoundScanConfiguration. It then builds one for an
 * explicit group ID, or passes a null ID and reads the current group's ID back from the new
 * configuration. Requests without a group always throw.
 */
namespace Minoza.Model.Layout.Scans
{
  using BaseUtil.Net.Extensions;
  using Minoza.Model.Inspection;
  using System;
  
  internal sealed class UltrasoundControllerBoundScanConfigurationFactory : IScanConfigurationFactory
  {
    private readonly IInternalUltrasoundController _ultrasoundController;
    private readonly IPatchAxisContainer _patchAxisContainer;

    public UltrasoundControllerBoundScanConfigurationFactory(IInternalUltrasoundController ultrasoundController, IPatchAxisContainer patchAxisContainer)
    {
      ultrasoundController.ThrowIfNull(nameof(ultrasoundController));
      patchAxisContainer.ThrowIfNull(nameof(patchAxisContainer));

      _ultrasoundController = ultrasoundController;
      _patchAxisContainer = patchAxisContainer;
    }

    public T CreateNoGroup<T>() where T : IScanConfiguration
    {
      throw new InvalidOperationException("This factory can only create configurations that target specific group or the current group.");
    }

    public T Create<T>(uint targetGroupId) where T : IScanConfiguration
    {
      ValidateRequestedScanConfigurationType(typeof(T));

      // The cast goes through Object because C# does not allow a direct cast from a concrete class
      // to this type parameter; the earlier check makes it succeed.
      return (T)(Object)CreateConfiguration(targetGroupId);
    }

    public T CreateForCurrentGroup<T>(out uint currentGroupId) where T : IScanConfiguration
    {
      ValidateRequestedScanConfigurationType(typeof(T));

      UltrasoundControllerBoundScanConfiguration configuration = CreateConfiguration();
      currentGroupId = configuration.GroupSelector.Value.ID;

      return (T)(Object)configuration;
    }

    private UltrasoundControllerBoundScanConfiguration CreateConfiguration(uint? groupId = null)
    {
      return new UltrasoundControllerBoundScanConfiguration(_ultrasoundController,_patchAxisContainer, groupId);
    }

    private static void ValidateRequestedScanConfigurationType(Type configurationType)
    {
      // Passes for IScanConfiguration or the concrete type itself; any other requested type throws
      // here, before anything is built.
      if (!configurationType.IsAssignableFrom(typeof(UltrasoundControllerBoundScanConfiguration)))
      {
        throw new InvalidOperationException($"This factory cannot create configurations of type {configurationType}");
      }
    }
  }
}
