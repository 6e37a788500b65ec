/*
 * Holds the settings of one total focusing method context group: its contexts, zone, pulser and
 * receiver lists, wave types, gains, velocities and TCG AIM gain map. Equals combines exact
 * checks, helper comparisons for lists and a conditional reference-gain check. GetHashCode uses
 * only Identifier. Clone copies the object with MemberwiseClone and then gives the copy its own
 * lists, so changes to the copy's lists leave the source's lists alone.
 */
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R33.Setup.Enums;

namespace BusinessSetupHistory.V1_0R33.Setup.TotalFocusingMethod {
  public class TotalFocusingMethodContextGroupSetups : System.IEquatable<TotalFocusingMethodContextGroupSetups> {
    #region Properties
    /// <summary>
    /// The only field used by GetHashCode. Clone can replace it on the copy.
    /// </summary>
    public int Identifier;
    public double IndexOffset;
    /// <summary>
    /// Compared in order. Clone clones each entry.
    /// </summary>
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
    /// <summary>
    /// Only takes part in Equals when both sides have HasAReferenceGain set.
    /// </summary>
    public double ReferenceGain;
    public double SoftGain;
    /// <summary>
    /// Compared by matching wave types, not by position.
    /// </summary>
    public List<SoundVelocitySetup> SoundVelocities;
    #endregion

    #region TCG AIM properties
    public double ScattererAngle;
    public bool IsScattererDirectional;
    public bool TCGAIMEnabled;
    /// <summary>
    /// A list of rows. Rows are compared one by one, and each row is compared value by value.
    /// </summary>
    public List<double[]> TCGAIMGainMap;
    #endregion

    #region IEquatable
    public bool Equals(TotalFocusingMethodContextGroupSetups other) {
      if (other == null) {
        return false;
      }

      if (ReferenceEquals(this,other)) {
        return true;
      }

      // Doubles with no third argument use the default overload of AreApproximatelyEqual. Nested
      // setups go through object.Equals.
      bool result = this.Identifier == other.Identifier && 
        Identifier == other.Identifier && 
        Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset) && 
        AreSameSequences(ContextSetups, other.ContextSetups) &&
        Equals(ComputationZoneSetup, other.ComputationZoneSetup) && 
        Equals(FullMatrixCaptureSettingsIdentifier, other.FullMatrixCaptureSettingsIdentifier) && 
        AreSameSequences(Pulsers, other.Pulsers) &&
        AreSameSequences(Receivers, other.Receivers) &&
        RectificationType == other.RectificationType &&
        AreSameSequences(WaveTypesInTransmission, other.WaveTypesInTransmission) &&
        AreSameSequences(WaveTypesInReception, other.WaveTypesInReception) &&
        InspectionTechnique == other.InspectionTechnique &&
        Comparison.AreApproximatelyEqual(Gain, other.Gain) &&
        Comparison.AreApproximatelyEqual(SoftGain, other.SoftGain) &&
        HasAReferenceGain == other.HasAReferenceGain &&
        AreSameVelocities(SoundVelocities, other.SoundVelocities) && TCGAIMEnabled == other.TCGAIMEnabled && AreSameGainMaps(TCGAIMGainMap, other.TCGAIMGainMap) &&
        Comparison.AreApproximatelyEqual(ScattererAngle, other.ScattererAngle) &&
        IsScattererDirectional == other.IsScattererDirectional;

      // If either flag is false, ReferenceGain is ignored: two groups with both flags false and
      // reference gains 3 and 5 still compare equal.
      if (HasAReferenceGain && other.HasAReferenceGain) {
        result &= Comparison.AreApproximatelyEqual(ReferenceGain, other.ReferenceGain, 1e-14);
      }

      return result;
    }

    /// <summary>
    /// Two nulls are equal and a single null is not, so null versus an empty list gives false.
    /// Otherwise the items are compared in order.
    /// </summary>
    private static bool AreSameSequences<T>(IEnumerable<T> first, IEnumerable<T> second) {
      if (first == null || second == null) {
        return first == null && second == null;
      }

      return first.SequenceEqual(second);
    }

    /// <summary>
    /// Returns true whenever either list is null or empty. Otherwise, each entry of list1 is
    /// checked only against the first entry of list2 with the same WaveType. Entries with no
    /// counterpart are skipped, so list1 with one velocity and list2 with that same velocity plus
    /// one more for another wave type compare equal.
    /// </summary>
    private static bool AreSameVelocities(IReadOnlyList<SoundVelocitySetup> list1, IReadOnlyList<SoundVelocitySetup> list2) {
        if (list1 == null || list1.Count == 0 || list2 == null || list2.Count == 0) {
          return true;
        }

        foreach (SoundVelocitySetup velocity1 in list1) {
          var velocity2 = list2.FirstOrDefault(v => v.WaveType == velocity1.WaveType);
          if (velocity2 != null && !velocity1.Equals(velocity2)) {
            return false;
          }
        }

        return true;
     }

    /// <summary>
    /// Null on both sides is equal and null on one side is not. Row counts must match, then each
    /// row's length, then every value: [[1, 2]] against [[1, 2, 3]] fails at the length check.
    /// </summary>
    private static bool AreSameGainMaps(IReadOnlyList<double[]> gainMap1, IReadOnlyList<double[]> gainMap2) {
      if (gainMap1 == null && gainMap2 == null) {
        return true;
      }

      if (gainMap1 == null || gainMap2 == null) {
        return false;
      }

      if (gainMap1.Count != gainMap2.Count) {
        return false;
      }

      for (int i = 0; i < gainMap1.Count; i++) {
        double[] element1 = gainMap1[i];
        double[] element2 = gainMap2[i];
        
        if (element1.Length != element2.Length) {
          return false;
        }

        for (int j = 0; j < element1.Length; j++) {
          if (!Comparison.AreApproximatelyEqual(element1[j], element2[j])) {
            return false;
          }
        }
      }

      return true;
    }

    /// <summary>
    /// The exact type check makes an instance of a derived type unequal to a base instance, even
    /// when all the fields match.
    /// </summary>
    public override bool Equals(object obj) {
      if (obj == null) {
        return false;
      }

      if (ReferenceEquals(this, obj)) {
        return true;
      }

      if (obj.GetType() != this.GetType()) {
        return false;
      }

      return Equals((TotalFocusingMethodContextGroupSetups)obj);
    }


    /// <summary>
    /// Equals requires identical Identifiers, so equal groups always hash alike.
    /// </summary>
    public override int GetHashCode() {
      return Identifier;
    }
    #endregion

    /// <summary>
    /// MemberwiseClone copies every field, then the reference fields are replaced below. When
    /// identifier is null, the copy keeps the source's Identifier. For example, Clone(5) gives a
    /// copy with Identifier 5 and leaves the source unchanged.
    /// </summary>
    public TotalFocusingMethodContextGroupSetups Clone(int? identifier = null) {
      var contextGroupSetup = this.MemberwiseClone() as TotalFocusingMethodContextGroupSetups;

      if (identifier != null) {
        contextGroupSetup.Identifier = (int)identifier;
      }

      if (ContextSetups != null) {

        contextGroupSetup.ContextSetups = new List<TotalFocusingMethodContextSetup>();

        foreach (var contextSetup in ContextSetups) {
          var newContextSetup = contextSetup.Clone();
          contextGroupSetup.ContextSetups.Add(newContextSetup);
        }
      }

      // A null zone stays null; otherwise the zone's own Clone makes the copy.
      contextGroupSetup.ComputationZoneSetup = ComputationZoneSetup?.Clone();

      if (Pulsers != null) {
        contextGroupSetup.Pulsers = new List<int>(Pulsers);
      }

      if (Receivers != null) {
        contextGroupSetup.Receivers = new List<int>(Receivers);
      }

      if (WaveTypesInTransmission != null) {
        contextGroupSetup.WaveTypesInTransmission =
          new List<BusinessSetupHistory.V1_0R33.Setup.Enums.WaveType>(WaveTypesInTransmission);
      }

      if (WaveTypesInReception != null) {
        contextGroupSetup.WaveTypesInReception =
          new List<BusinessSetupHistory.V1_0R33.Setup.Enums.WaveType>(WaveTypesInReception);
      }

      if (SoundVelocities != null) {
        // A new list, so adding or removing entries on the copy does not touch the source's list.
        contextGroupSetup.SoundVelocities = new List<SoundVelocitySetup>(SoundVelocities);
      }

      if (TCGAIMGainMap != null) {
        // Each row array is copied, so editing a value in the copy's map leaves the source's map
        // alone. Null rows stay null.
        contextGroupSetup.TCGAIMGainMap = TCGAIMGainMap.Select(row => (double[])row?.Clone()).ToList();
      }

      return contextGroupSetup;
    }
  }
}
