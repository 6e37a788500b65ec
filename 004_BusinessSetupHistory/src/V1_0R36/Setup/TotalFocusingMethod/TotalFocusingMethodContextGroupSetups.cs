/*
 * Holds one group of total focusing method contexts together with its computation zone, channel
 * lists, wave types, gains, sound velocities, scatterer settings, the TCGAIMGainMap and a
 * compliance setup. Equals walks every field, using three private helpers for lists, velocities
 * and gain maps, and compares ReferenceGain only when both groups declare one. Clone produces a
 * copy whose lists and nested contexts can be edited without touching the original, apart from the
 * shared objects named in its summary. Hashing uses Identifier alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R36.Setup.Enums;

namespace BusinessSetupHistory.V1_0R36.Setup.TotalFocusingMethod
{
  public class TotalFocusingMethodContextGroupSetups : IEquatable<TotalFocusingMethodContextGroupSetups>
  {
    public int Identifier;
    public double IndexOffset;
    public List<TotalFocusingMethodContextSetup> ContextSetups;

    public TotalFocusingMethodComputationZoneSetup ComputationZoneSetup;

    public int FullMatrixCaptureSettingsIdentifier;
    public List<int> Pulsers;
    public List<int> Receivers;
    public RectificationType RectificationType;
    public List<WaveType> WaveTypesInTransmission;
    public List<WaveType> WaveTypesInReception;
    public TotalFocusingMethodInspectionTechnique InspectionTechnique;

    public double Gain;

    public bool HasAReferenceGain;
    public double ReferenceGain;

    public double SoftGain;

    public List<SoundVelocitySetup> SoundVelocities;

    public double ScattererAngle;

    public bool IsScattererDirectional;

    public bool TCGAIMEnabled;

    public List<double[]> TCGAIMGainMap;

    public ComplianceSetup ComplianceSetup;

    public bool Equals(TotalFocusingMethodContextGroupSetups other)
    {
      if (other == null)
      {
        return false;
      }

      if (ReferenceEquals(this, other))
      {
        return true;
      }

      // ContextSetups, Pulsers, Receivers, both wave type lists and ComplianceSetup match when
      // null on both sides. Order within each list counts.
      bool c = Identifier == other.Identifier
               && Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset)
               && AreSameSequences(ContextSetups, other.ContextSetups)
               && Equals(ComputationZoneSetup, other.ComputationZoneSetup)
               && Equals(FullMatrixCaptureSettingsIdentifier, other.FullMatrixCaptureSettingsIdentifier)
               && AreSameSequences(Pulsers, other.Pulsers)
               && AreSameSequences(Receivers, other.Receivers)
               && RectificationType == other.RectificationType
               && AreSameSequences(WaveTypesInTransmission, other.WaveTypesInTransmission)
               && AreSameSequences(WaveTypesInReception, other.WaveTypesInReception)
               && InspectionTechnique == other.InspectionTechnique
               && Comparison.AreApproximatelyEqual(Gain, other.Gain)
               && Comparison.AreApproximatelyEqual(SoftGain, other.SoftGain)
               && HasAReferenceGain == other.HasAReferenceGain
               && AreSameVelocities(SoundVelocities, other.SoundVelocities)
               && Comparison.AreApproximatelyEqual(ScattererAngle, other.ScattererAngle)
               && IsScattererDirectional == other.IsScattererDirectional
               && TCGAIMEnabled == other.TCGAIMEnabled
               && AreSameGainMaps(TCGAIMGainMap, other.TCGAIMGainMap)
               && Equals(ComplianceSetup, other.ComplianceSetup);

      // HasAReferenceGain was already required to be equal above, so this runs only when both are
      // true. When neither group has a reference gain, differing ReferenceGain values are ignored.
      if (HasAReferenceGain && other.HasAReferenceGain)
        c = c && Comparison.AreApproximatelyEqual(ReferenceGain, other.ReferenceGain, 1E-14);

      return c;
    }

    /// <summary>
    /// Null on either side is equal only to null on the other. Otherwise elements are compared in
    /// order with the default equality comparer.
    /// </summary>
    private static bool AreSameSequences<T>(IEnumerable<T> first, IEnumerable<T> second)
    {
      if (first == null || second == null)
      {
        return first == null && second == null;
      }

      return first.SequenceEqual(second);
    }

    /// <summary>
    /// Compares velocities by wave type, not by position. A null or empty list on either side
    /// matches anything. For each entry of list1, only the first list2 entry with the same wave
    /// type is checked, and a wave type missing from list2 is skipped, so entries found only in
    /// list2 are never examined. Example: list1 holding wave type A and list2 holding only wave
    /// type B match, because no pair shares a wave type.
    /// </summary>
    private static bool AreSameVelocities(IReadOnlyList<SoundVelocitySetup> list1, IReadOnlyList<SoundVelocitySetup> list2)
    {
      if(list1 == null || list1.Count == 0 || list2 == null || list2.Count == 0)
        return true;

      foreach (var velocity1 in list1)
      {
        var velocity2 = list2.FirstOrDefault(v => v.WaveType == velocity1.WaveType);
        // velocity1.Equals also compares TotalVelocity exactly, so the same wave type with any
        // velocity difference fails.
        if(velocity2 != null && !velocity1.Equals(velocity2))
          return false;
      }

      return true;
    }

    /// <summary>
    /// Two null maps match and a single null map does not. Otherwise the row counts must agree,
    /// then each row's length, then each value through Comparison.AreApproximatelyEqual, in order;
    /// the first mismatch returns false.
    /// </summary>
    private static bool AreSameGainMaps(IReadOnlyList<double[]> gainMap1, IReadOnlyList<double[]> gainMap2)
    {
      if (gainMap1 == null && gainMap2 == null)
        return true;
      
      if (gainMap1 == null || gainMap2 == null)
        return false;
      
      if (gainMap1.Count != gainMap2.Count)
        return false;
      
      for (var i = 0; i < gainMap1.Count; i++)
      {
        var array1 = gainMap1[i];
        var array2 = gainMap2[i];
        
        if (array1.Length != array2.Length)
          return false;
        
        for (var j = 0; j < array1.Length; j++)
        {
          if (!Comparison.AreApproximatelyEqual(array1[j], array2[j]))
            return false;
        }
      }
      
      return true;
    }

    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj))
      {
        return false;
      }

      if (ReferenceEquals(this, obj))
      {
        return true;
      }

      return obj.GetType() == GetType() && Equals((TotalFocusingMethodContextGroupSetups)obj);
    }

    public override int GetHashCode()
    {
      // Identifier is compared exactly in Equals, so equal groups share this hash.
      return Identifier;
    }

    /// <summary>
    /// A given identifier replaces the copied Identifier. Contexts and the zone are deep-copied,
    /// and the channel and wave type lists are copied. SoundVelocities gets a new list holding the
    /// same objects, the gain map rows are copied, and ComplianceSetup stays shared with the
    /// original.
    /// </summary>
    public TotalFocusingMethodContextGroupSetups Clone(int? identifier = null)
    {
      var clone = MemberwiseClone() as TotalFocusingMethodContextGroupSetups;
 
      // Without an identifier, the clone keeps the Identifier copied by MemberwiseClone.
      if(identifier != null)
      {
        clone.Identifier = identifier.Value;
      }

      // Clone the setups context
      if (ContextSetups != null)
      {
        clone.ContextSetups = new List<TotalFocusingMethodContextSetup>();
        // Each context is cloned member-wise, and because contexts hold only value fields the
        // copies are independent.
        foreach (var contextSetup in ContextSetups)
        {
          // Context setup is a reference type
          var cloneContextSetup = contextSetup.Clone();
          clone.ContextSetups.Add(cloneContextSetup);
        }
      }

      // Clone computation zone setup
      clone.ComputationZoneSetup = ComputationZoneSetup?.Clone();

      // Clone the PA/US channels in use
      if (Pulsers != null)
      {
        clone.Pulsers = new List<int>(Pulsers);
      }

      if (Receivers != null)
      {
        clone.Receivers = new List<int>(Receivers);
      }

      if (WaveTypesInTransmission != null)
      {
        clone.WaveTypesInTransmission = new List<WaveType>(WaveTypesInTransmission);
      }

      if (WaveTypesInReception != null)
      {
        clone.WaveTypesInReception = new List<WaveType>(WaveTypesInReception);
      }

      if (SoundVelocities != null)
      {
        clone.SoundVelocities = new List<SoundVelocitySetup>(SoundVelocities);
      }

      if (TCGAIMGainMap != null)
      {
        // Each row array is copied, so editing values in the clone leaves the original map intact;
        // null rows stay null.
        clone.TCGAIMGainMap = TCGAIMGainMap.Select(row => (double[])row?.Clone()).ToList();
      }
      
      return clone;
    }
  }
}
