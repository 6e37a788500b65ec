/*
 * Gathers the encoder settings and the encoder-to-axis links, together with the clicker-reset and
 * acquisition-start positions. Equals ignores the order of both lists by sorting them by key
 * before comparing, and stops at the first field that differs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R37.Setup.Enums;


namespace BusinessSetupHistory.V1_0R37.Setup
{
  /// <summary>
  /// Represents the set of settings related to the encoders of a VSet.
  /// </summary>
  public class EncodingSetup : IEquatable<EncodingSetup>
  {
    /// <summary>
    /// Equals sorts this list by Identifier, so its stored order does not affect equality.
    /// </summary>
    public List<EncoderSetup> EncoderSetups = new();

    public InspectionType InspectionType;


    public double ClickerResetScanPosition;
    public double ClickerResetIndexPosition;
    public double AcquisitionStartScanPosition;
    public double AcquisitionStartIndexPosition;

    /// <summary>
    /// Sorted by Axis in Equals, so links stored in any order compare the same.
    /// </summary>
    public List<InspectionEncoderSetup> InspectionEncoderSetups = new();

    #region IEquatable Members

    public bool Equals(EncodingSetup other)
    {
      if (other == null)
      {
        return false;
      }

      if (ReferenceEquals(this, other))
      {
        return true;
      }

      // OrderBy is stable, so encoders that share an Identifier keep their relative order. Those
      // duplicates must appear in the same order in both setups to match.
      var thisEncoders = EncoderSetups.OrderBy(e => e.Identifier);
      var otherEncoders = other.EncoderSetups.OrderBy(e => e.Identifier);
      if (!thisEncoders.SequenceEqual(otherEncoders))
      {
        return false;
      }

      if (!InspectionType.Equals(other.InspectionType))
      {
        return false;
      }

      // The four positions use the Comparison overload without an explicit tolerance.
      if (!Comparison.AreApproximatelyEqual(ClickerResetScanPosition, other.ClickerResetScanPosition))
      {
        return false;
      }

      if (!Comparison.AreApproximatelyEqual(ClickerResetIndexPosition, other.ClickerResetIndexPosition))
      {
        return false;
      }

      if (!Comparison.AreApproximatelyEqual(AcquisitionStartScanPosition, other.AcquisitionStartScanPosition))
      {
        return false;
      }

      if (!Comparison.AreApproximatelyEqual(AcquisitionStartIndexPosition, other.AcquisitionStartIndexPosition))
      {
        return false;
      }

      // Sorting by Axis makes [scan, index] and [index, scan] compare equal. SequenceEqual still
      // requires the same count.
      var thisInspections = InspectionEncoderSetups.OrderBy(i => i.Axis);
      var otherInspections = other.InspectionEncoderSetups.OrderBy(i => i.Axis);
      return thisInspections.SequenceEqual(otherInspections);
    }

    public override bool Equals(object other)
    {
      return Equals(other as EncodingSetup);
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    #endregion
  }
}
