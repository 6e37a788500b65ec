/*
 * Holds the scan and index extents and resolutions of an acquisition area. Equals compares all six
 * doubles with a 1e-14 tolerance, and Clone returns a field-by-field copy.
 */
using BaseUtil.Net.Math;


namespace BusinessSetupHistory.V1_0R37.Setup
{
  public class DataAreaSetup : System.IEquatable<DataAreaSetup>
  {
    public double ScanStart;
    public double ScanEnd;
    public double ScanResolution;
    public double IndexStart;
    public double IndexEnd;
    public double IndexResolution;
    #region IEquatable Members
    /// <summary>
    /// There is no reference shortcut here, so comparing an instance with itself still runs all six
    /// comparisons.
    /// </summary>
    public bool Equals(DataAreaSetup other)
    {
      if (other == null)
      {
        return false;
      }

      return Comparison.AreApproximatelyEqual(ScanStart, other.ScanStart, 1e-14)  &&
      Comparison.AreApproximatelyEqual(ScanEnd, other.ScanEnd, 1e-14) &&
      Comparison.AreApproximatelyEqual(ScanResolution, other.ScanResolution, 1e-14) &&
      Comparison.AreApproximatelyEqual(IndexStart, other.IndexStart, 1e-14) &&
      Comparison.AreApproximatelyEqual(IndexEnd, other.IndexEnd, 1e-14) &&
      Comparison.AreApproximatelyEqual(IndexResolution, other.IndexResolution, 1e-14);
    }
    public override bool Equals(object other)
    {
      return Equals(other as DataAreaSetup);
    }

    public override int GetHashCode()
    {
      // Every instance hashes to 0, which agrees with the approximate Equals but puts all
      // instances in a single hash bucket.
      return 0;
    }
    #endregion

    public DataAreaSetup Clone()
    {
      // MemberwiseClone copies each field. Since all fields are doubles, the copy is fully
      // independent of the source.
      return MemberwiseClone() as DataAreaSetup;
    }
  }
}
