using BaseUtil.Net.Interval;
using BaseUtil.Net.Unit;
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.Programming.Cache;
using Minoza.DataComponent.ProcessConfiguration;
using Minoza.Model.Filter;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Sizing;

namespace Minoza.BusinessCore.Programming.Offline;

using BaseUtil.Net.Interval;
using BaseUtil.Net.Unit;
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.Programming.Cache;
using Minoza.BusinessCore.Setup.Outputs;
using Minoza.DataComponent.ProcessConfiguration;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Sizing;
using System.Collections.Generic;
using System.Linq;

/// <summary>Implements the IDataLayerAScanConfiguration for the producer application</summary>
internal class AScanConfiguration : IDataLayerAScanConfiguration
{
   /// <summary>Initializes a new instance of the class</summary>
   /// <param name="deviceCaps">The device capabilities</param>
   /// <param name="configuration">The cached configuration</param>
   public AScanConfiguration(DeviceCapabilities deviceCaps, CachedConfiguration configuration)
   {
      _deviceCapabilities = deviceCaps;
      _cachedConfiguration = configuration;
      // Both factors are computed once. Times cross this API in microseconds but are stored in the
      // cache in nanoseconds.
      _microsecToNanosec = UnitUtils.GetConversionFactor(UnitType.Microsecond, UnitType.Nanosecond);
      _nanosecToMicrosec = UnitUtils.GetConversionFactor(UnitType.Nanosecond, UnitType.Microsecond);
      _decibelsToAmplitudeConverter = new UnitConverter<double>(UnitType.AmplitudeRatio, UnitType.Decibel);
      // Must stay ascending: GetDeviceSmoothingFilterFromFrequency stops at the first entry above
      // the frequency.
      _smoothingFilterList = BuildSmoothingFilterListOrdered();
   }

   /// <summary>Gets the A-Scan start (physical, time converter)</summary>
   /// <param name="groupId">Identifier of the group</param>
   /// <returns>The A-Scan start, in microseconds</returns>
   public double GetRequestedAScanStart(GroupIdentifier groupId)
   {
      // The non-indexed getters read context 0 only. The non-indexed setters write every context
      // of the group.
      return GetRequestedAScanStart(groupId, 0);
   }

   /// <summary>Gets the programmed A-Scan start (physical, time converter)</summary>
   /// <param name="groupId">Identifier of the group</param>
   /// <returns>The A-Scan start, in microseconds</returns>
   public double GetProgrammedAScanStart(GroupIdentifier groupId)
    {
       return GetProgrammedAScanStart(groupId, 0);
    }
    
    /// <summary>Sets the A-Scan start (physical, time converter)</summary>
    /// <param name="groupId">Identifier of the group</param>
    /// <param name="ascanStart">The A-Scan start, in microseconds</param>
    public void SetRequestedAScanStart(GroupIdentifier groupId, double ascanStart)
   {
      CachedGroup group = _cachedConfiguration.GetGroup(groupId);
      // Microseconds are converted to nanoseconds once, before the loop, so every context receives
      // the same stored value.
      ascanStart *= _microsecToNanosec;
      foreach (var output in group.ContextOutputSetups)
      {
         output.RequestedAScanStart = ascanStart;
      }
   }
   
   /// <summary>Gets the A-Scan range (physical, time converter)</summary>
   /// <param name="groupId">Identifier of the group</param>
   /// <returns>The A-Scan range, in microseconds</returns>
   public double GetRequestedAScanRange(GroupIdentifier groupId)
   {
      return  GetRequestedAScanRange(groupId, 0);
   }

   /// <summary>Gets the programmed A-Scan range (physical, time converter)</summary>
   /// <param name="groupId">Identifier of the group</param>
   /// <returns>The A-Scan range, in microseconds</returns>
   public double GetProgrammedAScanRange(GroupIdentifier groupId)
    {
       return GetProgrammedAScanRange(groupId, 0);
    }
    
    /// <summary>Sets the A-Scan range (physical, time converter)</summary>
    /// <param name="groupId">Identifier of the group</param>
    /// <param name="ascanRange">The A-Scan range, in microseconds</param>
    public void SetRequestedAScanRange(GroupIdentifier groupId, double ascanRange)
   {
      CachedGroup group = _cachedConfiguration.GetGroup(groupId);
      ascanRange *= _microsecToNanosec;
      foreach (var output in group.ContextOutputSetups)
      {
         output.RequestedAScanRange = ascanRange;
      }
   }

   /// <summary>Fills the cache for programmed A-Scan range</summary>
   /// <param name="groupId">Identifier of the group</param>
   public void FillProgrammedAScanRangeCache(GroupIdentifier groupId)
   {
       //nothing
   }

   /// <summary>Clears the cache for programmed A-Scan range</summary>
   public void ClearProgrammedAScanRangeCache()
   {
       //nothing
   }

   /// <summary>Gets the requested A-Scan start (physical, time converter, indexed)</summary>
   /// <param name="groupId">Identifier of the group</param>
   /// <param name="contextId">Identifier of the context, zero based</param>
   /// <returns>The A-Scan start, in microseconds</returns>
   public double GetRequestedAScanStart(GroupIdentifier groupId, uint contextId)
   {
      CachedContext context = _cachedConfiguration.GetContext(groupId, contextId);
      // Stored in nanoseconds, so 2500 ns in the cache returns 2.5 µs.
      return context.RequestedAScanStart * _nanosecToMicrosec;
   }
   
   /// <summary>Gets the programmed A-Scan start (physical, time converter, indexed)</summary>
   /// <param name="groupId">Identifier of the group</param>
   /// <param name="contextId">Identifier of the context, zero based</param>
   /// <returns>The A-Scan start, in microseconds</returns>
   public double GetProgrammedAScanStart(GroupIdentifier groupId, uint contextId)
    {
       CachedContext context = _cachedConfiguration.GetContext(groupId, contextId);
       return context.ProgrammedAScanStart * _nanosecToMicrosec;
    }

    /// <summary>Sets the requested A-Scan start (physical, time converter, indexed)</summary>
    /// <param name="groupId">Identifier of the group</param>
    /// <param name="contextId">Identifier of the context, zero based</param>
    /// <param name="ascanStart">The A-Scan start, in microseconds</param>
    public void SetRequestedAScanStart(GroupIdentifier groupId, uint contextId, double ascanStart)
   {
      CachedContext context = _cachedConfiguration.GetContext(groupId, contextId);
      context.RequestedAScanStart = ascanStart * _microsecToNanosec;
   }
   
   /// <summary>Sets the programmed A-Scan start (physical, time converter, indexed)</summary>
   /// <param name="groupId">Identifier of the group</param>
   /// <param name="contextId">Identifier of the context, zero based</param>
   /// <param name="ascanStart">The A-Scan start, in microseconds</param>
   public void SetProgrammedAScanStart(GroupIdentifier groupId, uint contextId, double ascanStart)
    {
       CachedContext context = _cachedConfiguration.GetContext(groupId, contextId);
       context.ProgrammedAScanStart = ascanStart * _microsecToNanosec;
    }
    
    /// <summary>Gets the requested A-Scan range (physical, time converter, indexed)</summary>
    /// <param name="groupId">Identifier of the group</param>
    /// <param name="contextId">Identifier of the context, zero based</param>
    /// <returns>The A-Scan range, in microseconds</returns>
    public double GetRequestedAScanRange(GroupIdentifier groupId, uint contextId)
   {
      CachedContext context = _cachedConfiguration.GetContext(groupId, contextId);
      return context.RequestedAScanRange * _nanosecToMicrosec;
   }
   
   /// <summary>Gets the programmed A-Scan range (physical, time converter, indexed)</summary>
   /// <param name="groupId">Identifier of the group</param>
   /// <param name="contextId">Identifier of the context, zero based</param>
   /// <returns>The A-Scan range, in microseconds</returns>
   public double GetProgrammedAScanRange(GroupIdentifier groupId, uint contextId)
    {
       CachedContext context = _cachedConfiguration.GetContext(groupId, contextId);
       return context.ProgrammedAScanRange * _nanosecToMicrosec;
    }

    /// <summary>Sets the requested A-Scan range (physical, time converter, indexed)</summary>
    /// <param name="groupId">Identifier of the group</param>
    /// <param name="contextId">Identifier of the context, zero based</param>
    /// <param name="ascanRange">The A-Scan range, in microseconds</param>
    public void SetRequestedAScanRange(GroupIdentifier groupId, uint contextId, double ascanRange)
   {
      CachedContext context = _cachedConfiguration.GetContext(groupId, contextId);
      context.RequestedAScanRange = ascanRange * _microsecToNanosec;
   }
   
   /// <summary>Sets the programmed A-Scan range (physical, time converter, indexed)</summary>
   /// <param name="groupId">Identifier of the group</param>
   /// <param name="contextId">Identifier of the context, zero based</param>
   /// <param name="ascanRange">The A-Scan range, in microseconds</param>
   public void SetProgrammedAScanRange(GroupIdentifier groupId, uint contextId, double ascanRange)
    {
       CachedContext context = _cachedConfiguration.GetContext(groupId, contextId);
       context.ProgrammedAScanRange = ascanRange * _microsecToNanosec;
    }
    
    /// <summary>Gets the beam gain, in decibel</summary>
    /// <param name="groupId">Identifier of the group</param>
    /// <param name="contextId">Identifier of the context, zero based</param>
    /// <returns>The beam gain, in decibel</returns>
    public double GetBeamGain(GroupIdentifier groupId, uint contextId)
   {
      CachedContext context = _cachedConfiguration.GetContext(groupId, contextId);
      return context.BeamGain;
   }

    /// <summary>Sets the beam gain, in decibel</summary>
    /// <param name="groupId">Identifier of the group</param>
    /// <param name="contextId">Identifier of the context, zero based</param>
    /// <param name="beamGain">The beam gain, in decibel</param>
    public void SetBeamGain(GroupIdentifier groupId, uint contextId, double beamGain)
   {
      CachedContext context = _cachedConfiguration.GetContext(groupId, contextId);
      context.BeamGain = beamGain;
   }

    /// <summary>Gets the sum gain, in decibel</summary>
    /// <param name="groupId">Identifier of the group</param>
    /// <param name="contextId">Identifier of the context, zero based</param>
    /// <returns>The sum gain, in decibel</returns>
    public double GetSumGain(GroupIdentifier groupId, uint contextId)
   {
      CachedContext context = _cachedConfiguration.GetContext(groupId, contextId);
      return context.SumGain;
   }

    /// <summary>Gets the sum gain automatic flag state</summary>
    /// <param name="groupId">Identifier of the group</param>
    /// <param name="contextId">Identifier of the context, zero based</param>
    /// <returns>true if the sum gain automatic</returns>
    public bool GetSumGainIsAutomatic(GroupIdentifier groupId, uint contextId)
    {
       CachedContext context = _cachedConfiguration.GetContext(groupId, contextId);
       return context.IsSumGainAutomatic;
    }

    /// <summary>Sets the sum gain, in decibel, and the automatic state</summary>
    /// <param name="groupId">Identifier of the group</param>
    /// <param name="contextId">Identifier of the context, zero based</param>
    /// <param name="sumGain">The sum gain, in decibel</param>
    /// <param name="auto">true to calculate it automatically</param>
    public void SetSumGain(GroupIdentifier groupId, uint contextId, double sumGain, bool auto)
   {
      CachedContext context = _cachedConfiguration.GetContext(groupId, contextId);
      context.SumGain = sumGain;
      context.IsSumGainAutomatic = auto;
   }

    /// <summary>Gets the A-Scan synchronization</summary>
    /// <param name="groupId">Identifier of the group</param>
    /// <returns>The A-Scan synchronization</returns>
    public SynchronizationSource GetAScanSynchronization(GroupIdentifier groupId)
   {
      return _cachedConfiguration.GetGroup(groupId).AScanSynchronizedOnICrossing ? 
         AScanSynchronization.GateICrossing : AScanSynchronization.MainBang;
   }

    /// <summary>Sets the A-Scan synchronization</summary>
    /// <param name="groupId">Identifier of the group</param>
    /// <param name="source">The A-Scan synchronization</param>
    public void SetAScanSynchronization(GroupIdentifier groupId, SynchronizationSource source)
   {
      _cachedConfiguration.GetGroup(groupId).AScanSynchronizedOnICrossing = !source.IsMainBang;
   }

    /// <summary>Gets the gain, in decibel</summary>
    /// <param name="groupId">Identifier of the group</param>
    /// <returns>The gain, in decibel</returns>
    public double GetGain(GroupIdentifier groupId)
   {
		// GetGroup is called twice; a null group yields a gain of 0 instead of throwing. The other
		// accessors have no such check.
		if (_cachedConfiguration.GetGroup(groupId) != null)
		{
			return _cachedConfiguration.GetGroup(groupId).Gain;
		}

		return 0;
	}

    /// <summary>Sets the gain, in decibel</summary>
    /// <param name="groupId">Identifier of the group id</param>
    /// <param name="gain">The gain, in decibel</param>
    public void SetGain(GroupIdentifier groupId, double gain)
    {
       _cachedConfiguration.GetGroup(groupId).Gain = gain;
    }

    /// <summary>Sets the soft gain (cache only) for the group</summary>
    /// <param name="groupId">Group id</param>
    /// <param name="softGainInDecibels">Soft gain in decibels</param>
    public void SetCachedSoftGain(GroupIdentifier groupId, double softGainInDecibels)
    {
       _cachedConfiguration.GetGroup(groupId).SoftGainInDecibels = softGainInDecibels;
    }

    /// <summary>Sets the soft gain, in decibels</summary>
    /// <param name="groupId">Group identifier</param>
    /// <param name="softGainInDecibels">Soft gain, in decibels</param>
    public void SetSoftGain(GroupIdentifier groupId, double softGainInDecibels)
    {
       // The cache is written first; the gain factor below is read back from it.
       SetCachedSoftGain(groupId, softGainInDecibels);
       CachedGroup cachedGroup = _cachedConfiguration.GetGroup(groupId);
       
       // Skipped while no soft process configuration has been attached; only the cache then
       // changes.
       _softProcessConfiguration?.ChangeGain(new CscanSoftProcessConfiguration.SoftGain()
       {
          FirstContextId = _contextIdConverter.ToDataComponent(groupId.Identifier, 0),
          LastContextId = _contextIdConverter.ToDataComponent(groupId.Identifier, (uint)(cachedGroup.ContextOutputSetups.Count - 1)),
          GainFactorPercent = _decibelsToAmplitudeConverter.Convert(cachedGroup.SoftGainInDecibels)
       });
    }

    /// <summary>Gets the rectification</summary>
    /// <param name="groupId">Identifier of the group</param>
    /// <returns>The rectification</returns>
    public RectificationType GetRectification(GroupIdentifier groupId)
   {
      return _cachedConfiguration.GetGroup(groupId).Rectification;
   }

    /// <summary>Sets the rectification</summary>
    /// <param name="groupId">Identifier of the group</param>
    /// <param name="type">The rectification</param>
    public void SetRectification(GroupIdentifier groupId, RectificationType type)
   {
      _cachedConfiguration.GetGroup(groupId).Rectification = type;
   }

    /// <summary>Gets the points quantity</summary>
    /// <param name="groupId">Identifier of the group</param>
    /// <returns>The points quantity</returns>
    public uint GetPointsQuantity(GroupIdentifier groupId)
   {
      CachedGroup group = _cachedConfiguration.GetGroup(groupId);
      // A group that never had points set reports 320.
      return (uint)(group.PointsQuantity ?? 320);
   }

    /// <summary>Sets the points quantity</summary>
    /// <param name="groupId">Identifier of the group</param>
    /// <param name="quantity">The points quantity</param>
    public void SetPointsQuantity(GroupIdentifier groupId, uint quantity)
   {
      CachedGroup group = _cachedConfiguration.GetGroup(groupId);
      // Clamped to the conventional A-scan point bounds, even for phased-array groups.
      group.PointsQuantity = (int)BoundPointQuantityToCapabilities(quantity);
   }

    /// <summary>Sets the A-Scan signal length, scale factor and base points quantity</summary>
    /// <param name="groupId">Identifier of the group</param>
    /// <param name="range">The range, in nanosecond</param>
    /// <param name="pointQuantity">The base points quantity</param>
    /// <param name="scaleFactor">The scale factor index</param>
    public void SetAScanSignalLength(GroupIdentifier groupId, double range, int pointQuantity, int scaleFactor)
    {
       // The range arrives in nanoseconds and is turned into microseconds. SetProgrammedAScanRange
       // converts it back to nanoseconds for the cache. The point quantity and scale factor are
       // not stored.
       double rangeInMicroSec = range * _nanosecToMicrosec;
       foreach (ContextOutputSetup contextOutputSetup in _cachedConfiguration.Groups[groupId].ContextOutputSetups)
       {
          SetProgrammedAScanRange(groupId, contextOutputSetup.ID, rangeInMicroSec);
       }
    }

    /// <summary>Sets the A-Scan start</summary>
    /// <param name="groupId">Identifier of the group</param>
    /// <param name="ascanStart">The A-scan start</param>
    public void SetAscanSignalStart(GroupIdentifier groupId, IReadOnlyList<double> ascanStart)
    {
       foreach (ContextOutputSetup contextOutputSetup in _cachedConfiguration.Groups[groupId].ContextOutputSetups)
       {
           // Each context uses the entry at its own ID, so the list must hold at least highest ID
           // + 1 entries. The value is multiplied by the nanosecond-to-microsecond factor, so
           // input is read as nanoseconds despite the variable name. The starts come with the
           // wedge and beam delays (microseconds) added; the programmed start is kept without
           // them, as the hardware path reads it back.
           double resultInMicrosecond = ascanStart[(int)contextOutputSetup.ID] * _nanosecToMicrosec
                               - _cachedConfiguration.Groups[groupId].WedgeDelay - contextOutputSetup.BeamDelay;
           SetProgrammedAScanStart(groupId, contextOutputSetup.ID, resultInMicrosecond);
       }
    }

    /// <summary>Bound the points quantity to the capabilities</summary>
    /// <param name="quantity">The points quantity</param>
    /// <returns>The points quantity (truncated if needed)</returns>
    private uint BoundPointQuantityToCapabilities(uint quantity)
   {
      // The upper bound is checked first, so if the bounds ever crossed, the upper one would win.
      if (quantity > _deviceCapabilities.ConventionalCapabilities.AScanPointQuantity.UpperBoundary)
      {
         return _deviceCapabilities.ConventionalCapabilities.AScanPointQuantity.UpperBoundary;
      }
      
      return quantity < _deviceCapabilities.ConventionalCapabilities.AScanPointQuantity.LowerBoundary ? 
         _deviceCapabilities.ConventionalCapabilities.AScanPointQuantity.LowerBoundary : quantity;
   }

   /// <summary>Gets the A-Scan base points quantity and scale factor index</summary>
   /// <param name="groupId">Identifier of the group</param>
   /// <returns>The scale factor index</returns>
   public int GetScaleFactor(GroupIdentifier groupId)
   {
      return _cachedConfiguration.Groups[groupId].ScaleFactor;
   }
   
   /// <summary>Sets the A-Scan base points quantity and scale factor index</summary>
   /// <param name="groupId">Identifier of the group</param>
   /// <param name="scaleFactor">The scale factor index</param>
   public void SetScaleFactor(GroupIdentifier groupId, int scaleFactor)
   {
      _cachedConfiguration.Groups[groupId].ScaleFactor = scaleFactor;
   }
    
    /// <summary>Gets the rejection level (analog threshold)</summary>
    /// <param name="groupId">Identifier of the group</param>
    /// <returns>The rejection level, in volt</returns>
    public double GetRejectionLevel(GroupIdentifier groupId)
   {
      return _cachedConfiguration.GetGroup(groupId).RejectionLevel;
   }

    /// <summary>Sets the rejection level (analog threshold)</summary>
    /// <param name="groupId">Identifier of the group</param>
    /// <param name="level">The rejection level, in volt</param>
    public void SetRejectionLevel(GroupIdentifier groupId, double level)
   {
      _cachedConfiguration.GetGroup(groupId).RejectionLevel = level;
   }
    /// <summary>Gets the averaging factor</summary>
    /// <param name="groupId">Identifier of the group</param>
    /// <returns>The averaging facto</returns>
    public uint GetAveragingFactor(GroupIdentifier groupId)
   {
      return _cachedConfiguration.GetGroup(groupId).AveragingFactor;
   }

    /// <summary>Sets the averaging factor</summary>
    /// <param name="groupId">Identifier of the group</param>
    /// <param name="factor">The averaging factor</param>
    public void SetAveragingFactor(GroupIdentifier groupId, uint factor)
   {
      _cachedConfiguration.GetGroup(groupId).AveragingFactor = factor;
   }
    
    /// <summary>Gets the video filter activation</summary>
    /// <param name="groupId">Identifier of the group</param>
    /// <returns>true if the video filter is enabled</returns>
    public bool GetVideoFilterEnabled(GroupIdentifier groupId)
   {
      bool? isVideoFilterEnabled = _cachedConfiguration.GetGroup(groupId).IsVideoFilterEnabled;
      // An unset flag counts as disabled.
      return  isVideoFilterEnabled.HasValue && isVideoFilterEnabled.Value;
   }

   /// <summary>Sets the video filter activation</summary>
   /// <param name="groupId">Identifier of the group</param>
   /// <param name="enabled">true if the video filter is enabled</param>
   public void SetVideoFilterEnabled(GroupIdentifier groupId, bool enabled)
   {
       _cachedConfiguration.GetGroup(groupId).IsVideoFilterEnabled = enabled;
   }

   /// <summary>Gets the video filter</summary>
   /// <param name="groupId">Identifier of the group</param>
   /// <returns>The video filter</returns>
   public FilterInfo GetVideoFilter(GroupIdentifier groupId)
   {
      // An unset filter yields a fresh default FilterInfo. That instance is not stored in the
      // cache.
      return _cachedConfiguration.GetGroup(groupId).VideoFilter ?? new FilterInfo();
   }

   /// <summary>Sets the video filter</summary>
   /// <param name="groupId">Identifier of the group</param>
   /// <param name="filter">The video filter</param>
   public void SetVideoFilter(GroupIdentifier groupId, FilterInfo filter)
   {
      _cachedConfiguration.GetGroup(groupId).VideoFilter = filter;
   }

   /// <summary>Gets the interpolation enabled</summary>
   /// <param name="groupId">Identifier of the group</param>
   /// <returns>true if the interpolation is enabled</returns>
   public bool GetInterpolationEnabled(GroupIdentifier groupId)
   {
      return _cachedConfiguration.GetGroup(groupId).InterpolationEnabled;
   }

   /// <summary>Sets the interpolation enabled state</summary>
   /// <param name="groupId">Identifier of the group</param>
   /// <param name="interpolationEnabled">true to enabled</param>
   public void SetInterpolationEnabled(GroupIdentifier groupId, bool interpolationEnabled)
   {
      _cachedConfiguration.GetGroup(groupId).InterpolationEnabled = interpolationEnabled;
   }

    public uint GetInterpolationFactor(GroupIdentifier groupId)
    {
       // Interpolation means four times the points; otherwise the factor is 1.
       return GetInterpolationEnabled(groupId) ? 4u : 1u;
    }

    /// <summary>Gets the time corrected gain curve</summary>
    /// <param name="groupId">Identifier of the group</param>
    /// <param name="contextId">Identifier of the context, zero based</param>
    /// <returns>The time corrected gain curve</returns>
    public IReadOnlySizingCurve GetTimeCorrectedGainCurve(GroupIdentifier groupId, uint contextId)
   {
      return _cachedConfiguration.GetContext(groupId, contextId).TimeCorrectedGainCurve;
   }
   
   /// <summary>Sets the time corrected gain curve</summary>
   /// <param name="groupId">Identifier of the group</param>
   /// <param name="contextId">Identifier of the context, zero based</param>
   /// <param name="curve">The time corrected gain curve</param>
   /// <param name="isSynchro">true if the gain is synchronous, else, false</param>
   public void SetTimeCorrectedGainCurve(GroupIdentifier groupId, uint contextId, IReadOnlySizingCurve curve, bool isSynchro)
    {
       // Only the curve is cached; isSynchro is not kept. The points are copied, as the instrument
       // keeps its own curve: an editor's curve set here and edited further is not the programmed
       // one, so setting it again is a change.
       _cachedConfiguration.GetContext(groupId, contextId).TimeCorrectedGainCurve = curve == null ? null :
          new Calibration.TimeCorrectedGainCurve(curve.CapabilityIndex, curve.Points.Select(p => new Calibration.SizingPoint(p.Position, p.Value)), curve.DelayInNanoseconds);
    }

    /// <summary>Gets the device smoothing filter from the probe frequency</summary>
    /// <param name="probeFrequency">The probe frequency, in megahertz</param>
    /// <returns>The device smoothing filter, in megahertz</returns>
    public double GetDeviceSmoothingFilterFromFrequency(double probeFrequency)
   {
      // Returned when no entry matches or exceeds the frequency, that is above the last entry of
      // 20 MHz.
      double valueToReturn = double.MaxValue;
      double previousItem = 0;
      
      foreach (double item in _smoothingFilterList)
      {
         //In this case, return the item
         if (BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(item, probeFrequency)) 
         {
            valueToReturn = item;
            break;
         }
         //In this case, return the previous item
         if (item > probeFrequency)
         { 
            valueToReturn = previousItem;
            break;
         }
         previousItem = item;
      }
      return valueToReturn;
   }
   
   /// <summary>Gets or sets a value indicating if an update is deferred.</summary>
   public bool DeferUpdate { get; set; }

   /// <summary>Gets the soft gains definitions to reprogram them at session start</summary>
   /// <param name="contextIdConverter">Context Id converter</param>
   /// <returns>The soft gain list</returns>
   public List<CscanSoftProcessConfiguration.SoftGain> GetInitialSoftGainsDefinitions(IContextIdConverter contextIdConverter)
    {
       List<CscanSoftProcessConfiguration.SoftGain> softGains = new();
       // One soft gain per group, covering all of its contexts, built from the cached decibel
       // value.
       foreach (GroupIdentifier group in _cachedConfiguration.GetGroupIdentifiers())
       {
          CachedGroup cachedGroup = _cachedConfiguration.GetGroup(group);
          CscanSoftProcessConfiguration.SoftGain gain = new()
          {
             FirstContextId = contextIdConverter.ToDataComponent(group.Identifier, 0),
             LastContextId = contextIdConverter.ToDataComponent(group.Identifier, (uint)(cachedGroup.ContextOutputSetups.Count - 1)),
             GainFactorPercent = _decibelsToAmplitudeConverter.Convert(cachedGroup.SoftGainInDecibels)
          };
          softGains.Add(gain);
       }

       return softGains;
    }

    /// <summary>Reprogram the device with the current cache context time corrected gain curve.</summary>
    /// <param name="isSynchro">true if the gain is synchro</param>
    /// <param name="groupId">Identifier of the group</param>
    /// <param name="contextId">Identifier of the context, zero based</param>
    public void ReprogramTimeCorrectedGainCurve(bool isSynchro, GroupIdentifier groupId, uint contextId)
    {
       IReadOnlySizingCurve curveToProgram = GetTimeCorrectedGainCurve(groupId, contextId);
       // Writes the cached curve back through the setter, so the context keeps the same curve.
       SetTimeCorrectedGainCurve(groupId, contextId, curveToProgram, isSynchro);
    }
    
    private static List<double> BuildSmoothingFilterListOrdered()
    {
       return new List<double>()
       {
          0, 
          1,
          1.5, 
          2, 
          2.25,
          4, 
          5, 
          7.5, 
          10, 
          12, 
          15, 
          20 
       };
    }
    
    internal void AttachSoftProcessConfiguration(CscanSoftProcessConfiguration softProcessConfig, IContextIdConverter converter)
    {
       _contextIdConverter = converter;
       _softProcessConfiguration = softProcessConfig;
    }
    
    private IContextIdConverter? _contextIdConverter;
   private CscanSoftProcessConfiguration? _softProcessConfiguration;
   private readonly CachedConfiguration _cachedConfiguration;
    private readonly double _microsecToNanosec;
   private readonly double _nanosecToMicrosec;
   private readonly UnitConverter<double> _decibelsToAmplitudeConverter;
   private readonly DeviceCapabilities _deviceCapabilities;
   private readonly List<double> _smoothingFilterList;
}
