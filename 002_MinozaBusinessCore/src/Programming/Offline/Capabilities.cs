using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.Programming.Cache;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.Programming.Offline;

using Minoza.BusinessCore.Capabilities;
using BaseUtil.Net.Interval;
using BaseUtil.Net.Unit;
using Minoza.BusinessCore.Programming.Cache;
using Minoza.Model.UltrasoundTechnology;
using System.Collections.Generic;

/// <summary>Implements the IDataLayerCapabilities for the producer application</summary>
internal class Capabilities : IDataLayerCapabilities
{
   /// <summary>Initializes a new instance of the class</summary>
   /// <param name="constraints">The constraints</param>
   public Capabilities(DeviceCapabilities deviceCaps, CachedConfiguration configuration, IStateConstraints constraints)
   {
      _deviceCaps = deviceCaps;
      _cachedConfiguration = configuration;
      Constraints = constraints;
   }

   /// <summary>Gets the state constraints</summary>
   public IStateConstraints Constraints { get; }

   /// <summary>Sets the connector capability id</summary>
   /// <param name="groupId">Identifier of the group</param>
   /// <param name="capabilityId">The capability id</param>
   public void SetConnectorCapabilityId(GroupIdentifier groupId, uint capabilityId)
    {
       _cachedConfiguration.GetGroup(groupId).ConnectorCapabilityId = capabilityId;
    }

    /// <summary>Gets the maximum gate quantity</summary>
   /// <returns>The maximum gate quantity</returns>
   public uint GetGateMaxQuantity()
   {
      // Last time checked, was always 3, we don't have that data for the producer just yet.
      return 3;
   }

   /// <summary>Gets the minimal gate start in seconds</summary>
   /// <returns>The minimal gate start, in seconds</returns>
   public double GetMinimalGateStartInSeconds()
   {
      return _deviceCaps.ConventionalCapabilities.CScanStart.LowerBoundary;
   }
   
   /// <summary>Gets the maximal gate start in seconds</summary>
   /// <returns>The maximal gate start, in seconds</returns>
   public double GetMaximalGateStartInSeconds()
   {
      return _deviceCaps.ConventionalCapabilities.CScanStart.UpperBoundary;
   }
   
   /// <summary>Gets the minimal gate range in seconds</summary>
   /// <returns>The minimal gate range, in seconds</returns>
   public double GetMinimalGateRangeInSeconds()
   {
      // Fixed at one nanosecond, unlike the other gate limits, which come from the C-scan
      // capabilities.
      return 1e-09;
   }
   
   /// <summary>Gets the maximal gate range in seconds</summary>
   /// <returns>The maximal gate range, in seconds</returns>
   public double GetMaximalGateRangeInSeconds()
   {
      return _deviceCaps.ConventionalCapabilities.CScanRange.UpperBoundary;
   }

   /// <summary>Gets the maximum encoder step count</summary>
   /// <returns>The maximum encoder step count</returns>
   public uint GetMaximumEncoderStepCount()
   {
      return _deviceCaps.MaximumEncoderStepCount;
   }
   
   /// <summary>Gets the group gain limits</summary>
   /// <param name="groupId">Identifier of the group</param>
   /// <returns>The group gain limits</returns>
   public SimpleInterval<double> GetGroupGainLimits(GroupIdentifier groupId)
   {
      return GetCommonCapabilities(groupId).Gain;
   }
   
   /// <summary>Gets the TFM gain limits</summary>
   /// <returns>The TFM gain limits</returns>
   public SimpleInterval<double> GetTfmGainLimits()
    {
       // The lower bound is fixed at -20; only the upper bound comes from the device.
       return new SimpleInterval<double>(-20, 
          _deviceCaps.FullMatrixCaptureCapabilities.TotalFocusingMethodCapabilities.GainInterval.UpperBoundary);
    }
    
    /// <summary>Gets the wedge delay limits</summary>
    /// <param name="groupId">Identifier of the group</param>
    /// <returns>The wedge delay limits</returns>
    public SimpleInterval<double> GetWedgeDelayLimits(GroupIdentifier groupId)
    {
       return new SimpleInterval<double>(0, _deviceCaps.WedgeDelayMaximum);
    }

    /// <summary>Gets the pulse width limits</summary>
    /// <param name="groupId">Identifier of the group</param>
    /// <returns>The pulse width limits, in nanosecond</returns>
    public SimpleInterval<double> GetPulseWidthLimits(GroupIdentifier groupId)
    {
       // The device capabilities keep pulse width in seconds; this scales it to nanoseconds, so
       // 2.5e-8 s becomes 25 ns.
       return GetCommonCapabilities(groupId).PulseWidth
          .Scale(UnitUtils.GetConversionFactor(UnitType.Second, UnitType.Nanosecond));
    }
    
   /// <summary>Gets the pulser frequency limits</summary>
   /// <param name="groupId">Identifier of the group</param>
   /// <returns>The pulser frequency limits, in megahertz</returns>
   public SimpleInterval<double> GetPulserFrequencyLimits(GroupIdentifier groupId)
   {
      return GetCommonCapabilities(groupId).PulserFrequency;
   }

   /// <summary>Gets the rejection level (analog threshold) limits</summary>
   /// <param name="groupId">Identifier of the group</param>
   /// <returns>The rejection level limits, in volt</returns>
   public SimpleInterval<double> GetRejectionLevelLimits(GroupIdentifier groupId)
   {
      return GetCommonCapabilities(groupId).RejectionLevel;
   }
   
   /// <summary>Gets the beam delay limits</summary>
   /// <returns>The beam delay limits, in microsecond</returns>
   public SimpleInterval<double> GetBeamDelayLimits()
    {
       return new SimpleInterval<double>(0, _deviceCaps.BeamDelayMaximum);
    }

    /// <summary>Gets the beam gain limits</summary>
    /// <param name="groupId">Identifier of the group</param>
    /// <param name="contextId">Identifier of the context, zero based</param>
    /// <returns>The beam gain limits, in decibel</returns>
    public SimpleInterval<double> GetBeamGainLimits(GroupIdentifier groupId, uint contextId)
    {
       // Fixed limits that do not depend on the group, the context or the device.
       return new SimpleInterval<double>(0, 60);
    }
    
    /// <summary>Gets the sum gain limits</summary>
    /// <param name="groupId">Identifier of the group</param>
    /// <param name="contextId">Identifier of the context, zero based</param>
    /// <returns>he sum gain limits, in decibel</returns>
    public SimpleInterval<double> GetSumGainLimits(GroupIdentifier groupId, uint contextId)
    {
       return new SimpleInterval<double>(0, 45); 
    }

    /// <summary>Gets the maximum averaging factor</summary>
    /// <param name="groupId">Identifier of the group</param>
    /// <returns>the maximum averaging factor</returns>
    public uint GetMaximalAveragingFactor(GroupIdentifier groupId)
    {
       return GetCommonCapabilities(groupId).AveragingFactor.UpperBoundary;
    }

    /// <summary>Gets if the null probe usage is allowed</summary>
    /// <returns>true if the null probe is allowed</returns>
    public bool AllowNullProbe()
    {
       return true;
    }

    /// <summary>Gets the group specifc or common capabilities (for group dependant capabilities)</summary>
    /// <param name="groupId">Identifier of the group</param>
    /// <returns>The capabillities</returns>
    private UTTechnologyCapabilities GetCommonCapabilities(GroupIdentifier groupId)
    {
       // Any technology other than Conventional uses the phased-array capabilities.
       return _cachedConfiguration.GetGroup(groupId).ConnectorTechnology == Technology.ConventionalUltrasound ? 
          _deviceCaps.ConventionalCapabilities : _deviceCaps.PhasedArrayCapabilities.UTTechnologyCapabilities;
    }
    
    /// <summary>
    /// Returns the index of the debounce filter approximately equal to the preferred frequency. It
    /// returns 0 when none matches or the list is empty.
    /// </summary>
    public uint GetDefaultDebounceFilterIndex()
    {
       IReadOnlyList<double> bandsList = _deviceCaps.DebounceFilters;

       for (int i = 0; i < bandsList.Count; i++)
       {
          if (BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(_deviceCaps.PreferredDebounceFilterFrequencyInHertz, bandsList[i]))
          {
             return (uint)i;
          }
       }
       return 0;
    }
    
    private readonly DeviceCapabilities _deviceCaps;
    private readonly CachedConfiguration _cachedConfiguration;
}
