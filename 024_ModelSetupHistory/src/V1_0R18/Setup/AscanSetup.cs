/*
 * Holds A-scan display options: appearance, visibility flags, grid cell counts and grid color,
 * with value equality, a hash and a copy. Equals(object) casts with as, so null or an unrelated
 * type reaches the typed Equals as null and returns false, while a derived instance is accepted.
 * GetHashCode folds every field into a running value seeded with 17, inside unchecked so that
 * overflow wraps instead of throwing.
 */
using System;
using ModelSetupHistory.V1_0R18.Setup.Enums;

namespace ModelSetupHistory.V1_0R18.Setup
{
  public class AscanSetup : IEquatable<AscanSetup>
  {
    public AscanAppearanceType Appearance;

    public bool ShowReadings;

    public bool ShowEnvelope;

    public bool ShowSizingCurves;

    public bool ShowTcgGainCurve;

    public bool ShowReferenceAmplitude;

    public bool ShowGrid;

    public int UltrasoundCellQuantity;

    public int AmplitudeCellQuantity;

    public AscanGridColorType GridColor;

    #region IEquatable
    public bool Equals(AscanSetup other)
    {
      if (other == null)
      {
        return false;
      }

      if (ReferenceEquals(this, other))
      {
        return true;
      }

      // All ten fields take part. A new field has to be added here, in GetHashCode and in Clone so
      // that the three stay consistent.
      return Appearance == other.Appearance &&
             ShowReadings == other.ShowReadings &&
             ShowEnvelope == other.ShowEnvelope &&
             ShowSizingCurves == other.ShowSizingCurves &&
             ShowTcgGainCurve == other.ShowTcgGainCurve &&
             ShowReferenceAmplitude == other.ShowReferenceAmplitude && 
             ShowGrid == other.ShowGrid &&
             UltrasoundCellQuantity == other.UltrasoundCellQuantity &&
             AmplitudeCellQuantity == other.AmplitudeCellQuantity &&
             GridColor == other.GridColor;
    }

    public override bool Equals(object other)
    {
      return Equals(other as AscanSetup);
    }
    #endregion

    public override int GetHashCode()
    {
        unchecked
        {
            int hash = 17;
            // The first step gives 17 * 23 = 391 plus Appearance's hash. Each later line
            // multiplies the running total by 23 again, so swapping two fields changes the result.
            hash = hash * 23 + Appearance.GetHashCode();
            hash = hash * 23 + ShowReadings.GetHashCode();
            hash = hash * 23 + ShowEnvelope.GetHashCode();
            hash = hash * 23 + ShowSizingCurves.GetHashCode();
            hash = hash * 23 + ShowTcgGainCurve.GetHashCode();
            hash = hash * 23 + ShowReferenceAmplitude.GetHashCode();
            hash = hash * 23 + ShowGrid.GetHashCode();
            hash = hash * 23 + UltrasoundCellQuantity.GetHashCode();
            hash = hash * 23 + AmplitudeCellQuantity.GetHashCode();
            hash = hash * 23 + GridColor.GetHashCode();
            return hash;
        }
    }

    #region Clone
    public AscanSetup Clone()
    {
      // Every field is a value type or an enum, so this memberwise copy shares no state with the
      // source.
      return new AscanSetup
      {
        Appearance = Appearance,
        ShowReadings = ShowReadings,
        ShowEnvelope = ShowEnvelope,
        ShowSizingCurves = ShowSizingCurves,
        ShowTcgGainCurve = ShowTcgGainCurve,
        ShowReferenceAmplitude = ShowReferenceAmplitude,
        ShowGrid = ShowGrid,
        UltrasoundCellQuantity = UltrasoundCellQuantity,
        AmplitudeCellQuantity = AmplitudeCellQuantity,
        GridColor = GridColor
      };
    }
    #endregion
  }
}
