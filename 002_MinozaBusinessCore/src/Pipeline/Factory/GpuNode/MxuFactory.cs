/*
 * Fills a GPU buffer configuration's digital-output definition from exactly three alarm
 * configurations, and clears an alarm's enable flag in that definition whenever the alarm is later
 * switched off. It also decides whether a data component gets a GPU buffer allocator. Configure
 * turns business group ids into data-layer programming indices through PaGroupIdConverter and
 * builds one output param per alarm. It then subscribes to each alarm's ActivationChanged event
 * and returns one unsubscribe action per alarm, which the caller runs to detach the handlers.
 * SetDataComponentAllocator installs either a new GpuBufferAllocator or null on the data component
 * and reports the same choice through a callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Minoza.BusinessCore.Extensions;
using Minoza.BusinessCore.Pipeline.Factory.MXU.Acquisition;
using Minoza.DataComponent;
using Minoza.DataComponent.RawData;
using Minoza.DataComponent.ProcessConfiguration;
using Minoza.BusinessCore.DeveloperSettings;
using Minoza.BusinessCore.Pipeline.Factory.MXU.Acquisition.TestProxy;
using Minoza.DataComponent.ProcessConfiguration.GpuBuffer;

namespace Minoza.BusinessCore.Pipeline.Factory.GpuNode
{
  /// <summary>
  /// Static helpers with no state kept between calls; everything they produce is written into the
  /// passed configuration or returned.
  /// </summary>
  internal static class DigitalOutputConfigurator
  {
    public static IEnumerable<Action> Configure(GpuBufferConfiguration gpuBufferConfiguration
      , IReadOnlyList<Group> dataLayerGroups
      , IReadOnlyList<AlarmConfiguration> alarmConfigurations
      , IContextGroupList contextGroups
      , IContextIdConverter contextIdConverter)
    {
      if (gpuBufferConfiguration == null)
        throw new ArgumentNullException();

      // Holds one unsubscribe action per alarm, in the same order as alarmConfigurations.
      var registereActions = new List<Action>();

      var groupIdConverter = new PaGroupIdConverter(contextGroups);

      // The definition is assigned before the handlers are registered, and each handler reads it
      // through gpuBufferConfiguration when the event fires, so a handler acts on whatever
      // definition the configuration holds at that moment.
      gpuBufferConfiguration.DigitalOutputDefinition = CreateDigitalOutputDefinition(alarmConfigurations, groupIdConverter);

      foreach (AlarmConfiguration alarmConfiguration in alarmConfigurations)
      {
        // The param is found by casting the alarm Id to a list index, so Ids are expected to match
        // the positions 0 to 2 that GetAlarmAndOutputParams gives them.
        registereActions.Add(RegisterToAlarmActivationChanges(alarmConfiguration
          , () => DisableAlarmIfRequired(gpuBufferConfiguration.DigitalOutputDefinition.AlarmAndOutputParams[(int)alarmConfiguration.Id], alarmConfiguration.IsEnabled)));
      }

      return registereActions;
    }


    /// <summary>
    /// Only ever clears Enable; when an alarm is switched back on, its param is left unchanged.
    /// </summary>
    private static void DisableAlarmIfRequired(Minoza.DataComponent.ProcessConfiguration.DigitalOutput.AlarmAndOutputParam alarmToDisable, bool isEnabled)
    {

      if (isEnabled) return;
      alarmToDisable.Enable = false;
      

    }

    private static Minoza.DataComponent.ProcessConfiguration.GpuBuffer.DigitalOutputDefinition CreateDigitalOutputDefinition(IReadOnlyList<AlarmConfiguration> alarmConfigurations
      , PaGroupIdConverter groupIdConverter)
    {
      var doutDefinition = new Minoza.DataComponent.ProcessConfiguration.GpuBuffer.DigitalOutputDefinition()
      {
        Enable = true,
        AlarmAndOutputParams = GetAlarmAndOutputParams(alarmConfigurations, groupIdConverter)
      };

      // A definition whose HasAnyParams is false is replaced by null, so the buffer configuration
      // then carries no digital-output definition.
      if (!doutDefinition.HasAnyParams)
        return null;

      return doutDefinition;
    }
    
    private static List<Minoza.DataComponent.ProcessConfiguration.DigitalOutput.AlarmAndOutputParam> GetAlarmAndOutputParams(IReadOnlyList<AlarmConfiguration> alarmConfigurations
      , PaGroupIdConverter groupIdConverter)
    {
      // A null list, or any count other than three, yields null rather than a partial list; for
      // three alarms the result keeps their input order.
      if (alarmConfigurations == null || alarmConfigurations.Count != 3)
        return null;

      return new List<Minoza.DataComponent.ProcessConfiguration.DigitalOutput.AlarmAndOutputParam>()
      {
        GetAlarmAndOutputParam( alarmConfigurations[0], groupIdConverter ),
        GetAlarmAndOutputParam( alarmConfigurations[1], groupIdConverter ),
        GetAlarmAndOutputParam( alarmConfigurations[2], groupIdConverter )
      };
    }

    private static Minoza.DataComponent.ProcessConfiguration.DigitalOutput.AlarmAndOutputParam GetAlarmAndOutputParam(AlarmConfiguration alarmConfiguration
      , PaGroupIdConverter groupIdConverter)
    {
      var alarmAndOutputParam = new Minoza.DataComponent.ProcessConfiguration.DigitalOutput.AlarmAndOutputParam(alarmConfiguration.Id)
      {
        Enable          = alarmConfiguration.IsEnabled,
        GroupsInUse     = ToDataLayerGroupId(alarmConfiguration.GroupIds, groupIdConverter),
        CountToRaise    = alarmConfiguration.CountToRaise,
        Delay           = alarmConfiguration.Delay,
        HoldTime        = alarmConfiguration.HoldTime,
      };

      alarmAndOutputParam.FirstCondition = new Minoza.DataComponent.ProcessConfiguration.DigitalOutput.AlarmAndOutput.Condition()
      {
        Type = alarmConfiguration.Condition1
      };

      alarmAndOutputParam.Operator = alarmConfiguration.Operator;
      // Condition2 is nullable, so the second condition object is created only when it has a
      // value.
      alarmAndOutputParam.SecondCondition = alarmConfiguration.Condition2 == null
        ? null
        : new Minoza.DataComponent.ProcessConfiguration.DigitalOutput.AlarmAndOutput.Condition()
        {
          Type = alarmConfiguration.Condition2.Value
        } ;

      alarmAndOutputParam.Dout = alarmConfiguration.Output;

      return alarmAndOutputParam;
    }

    
    /// <summary>
    /// Converts element by element and keeps the order. For example, business ids [5, 7], where
    /// phased-array group 5 has programming index 0 and group 7 has index 1, become [0, 1]. An
    /// unknown id makes the converter throw ArgumentException, which aborts the whole param build.
    /// </summary>
    private static int[] ToDataLayerGroupId(uint[] businessGroupId
      , PaGroupIdConverter groupIdConverter)
    {
      var convertedGroupIds = new int[businessGroupId.Length];

      for (int i = 0; i < businessGroupId.Length; i++)
      {
        convertedGroupIds[i] = groupIdConverter.ToDataLayerId(businessGroupId[i]);
      }

      return convertedGroupIds;
    }

    /// <summary>
    /// Subscribes immediately and returns a closure that removes the same delegate instance that
    /// was added.
    /// </summary>
    private static Action RegisterToAlarmActivationChanges(AlarmConfiguration alarmConfiguration
      , Action handler)
    {
      alarmConfiguration.ActivationChanged += handler;

      return () => alarmConfiguration.ActivationChanged -= handler;
    }
  }

  /// <summary>
  /// Maps business group identifiers to data-layer programming indices, using only the phased-array
  /// conventional groups captured from the context list at construction.
  /// </summary>
  internal sealed class PaGroupIdConverter
  {
    private readonly IReadOnlyList<GroupIdentifier> _groupIds;

    public PaGroupIdConverter(IContextGroupList contextGroups)
    {
      _groupIds = GetGroupIds(contextGroups);
    }

    public int ToDataLayerId(uint businessGroupId)
    {
      // Linear search; if identifiers repeat, the first matching group wins.
      foreach (var groupId in _groupIds)
      {
        if (groupId.Identifier == businessGroupId)
          return (int)groupId.ProgrammingIndex;
      }

      throw new ArgumentException(String.Format("Unknown business group id {0}", businessGroupId));
    }

    private static IReadOnlyList<GroupIdentifier> GetGroupIds(IContextGroupList contextGroups)
    {
      var groupIds = new List<GroupIdentifier>(contextGroups.Count);

      // Groups of other kinds are skipped, so ToDataLayerId reports their identifiers as unknown.
      var paGroups = contextGroups.OfType<IPhasedArrayConventionalContextGroup>();

      foreach (var paGroup in paGroups)
      {
        groupIds.Add(paGroup.GroupIdentifier);
      }

      return groupIds;
    }
  }

  public static class AllocatorConfiguration
  {
    public static void SetDataComponentAllocator(IReadOnlyDataConfigurationCollection dataConfigurationCollection,
      IDataComponent dataComponent, IReadOnlyList<Group> dataLayerGroups, int cycle_max_count_in_bunch,
      int buffer_count, Action<IGpuBufferAllocator> setBusinessAllocator)
    {

      DataConfiguration dataConfiguration;
      // With no data configuration under this key, the method returns early: the data component's
      // allocator is left as it is and the callback is not invoked.
      if (!dataConfigurationCollection.TryGet(20u, out dataConfiguration))
        return;

      // In both branches the data component is updated before the callback runs, and the callback
      // receives the same allocator instance or null.
      if (NeedAllocator(dataConfiguration))
      {
        var gpuBufferAllocator = SetAllocator(dataComponent, dataLayerGroups, cycle_max_count_in_bunch, buffer_count);
        setBusinessAllocator(gpuBufferAllocator);
      }
      else
      {
        SetNullAllocator(dataComponent);
        setBusinessAllocator(null);
      }
    }

    /// <summary>
    /// TFM is checked before phased array, and in each case only the first scan configuration's Gpu
    /// setting counts, so a Gpu set on a later entry does not request an allocator.
    /// </summary>
    private static bool NeedAllocator(DataConfiguration dataConfiguration)
    {
      if (dataConfiguration.IsTFMPresent() &&
        dataConfiguration.TotalFocusingMethodScanConfigurations().Any() &&
        dataConfiguration.TotalFocusingMethodScanConfigurations().First().Gpu != null)
        return true;

      if (dataConfiguration.IsPaPresent() &&
          dataConfiguration.PhaseArrayConfigurations().Any() &&
          dataConfiguration.PhaseArrayConfigurations().First().Gpu != null)
        return true;

      return false;
    }

    private static Minoza.DataLayerToolbox.GpuBufferAllocator.GpuBufferAllocator SetAllocator(IDataComponent dataComponent, IReadOnlyList<Group> dataLayerGroups, int cycle_max_count_in_bunch, int buffer_count)
    {
      // The constructor takes the buffer count before the cycle count, the reverse of this
      // method's parameter order.
      var gpuBufferAllocator = new Minoza.DataLayerToolbox.GpuBufferAllocator.GpuBufferAllocator(dataLayerGroups,
        buffer_count, cycle_max_count_in_bunch);
      dataComponent.ChangeAllocator(gpuBufferAllocator);

      return gpuBufferAllocator;
    }

    private static void SetNullAllocator(IDataComponent dataComponent)
    {
      dataComponent.ChangeAllocator(null);
    }
  }
}
