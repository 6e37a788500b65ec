using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R31.Setup.Enums;

namespace BusinessSetupHistory.V1_0R31.Setup
{
  [Serializable]
  public class EncodingSetup : IEquatable<EncodingSetup>
  {
    #region Fields

    public List<EncoderSetup> EncoderSetups = new List<EncoderSetup>();
    public List<InspectionEncoderSetup> InspectionEncoderSetups = new List<InspectionEncoderSetup>();
    public InspectionType InspectionType;
    public double ClickerResetScanPosition;
    public double ClickerResetIndexPosition;

    /// <summary>
    /// Position of the axes which will trigger the acquisition.
    /// If this position is set to zero the acquisition will start immediately when the
    /// inspection will be launched. If this position is different from zero, the inspection
    /// will start on both axes and the acquisition will be triggered when the position set
    /// is reached.
    /// </summary>
    public double AcquisitionStartScanPosition;

    /// <summary>
    /// Position of the axes which will trigger the acquisition.
    /// If this position is set to zero the acquisition will start immediately when the
    /// inspection will be launched. If this position is different from zero, the inspection
    /// will start on both axes and the acquisition will be triggered when the position set
    /// is reached.
    /// </summary>
    public double AcquisitionStartIndexPosition;

    #endregion Fields

    #region IEquatable<EncodingSetup>

    /// <summary>
    /// Compares all members
    /// Not optimized for performance
    /// </summary>
    /// <param name="other"></param>
    /// <returns>
    /// true if all members  are approximately equal, 
    /// false if at least one give result differ
    /// </returns>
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

      // Encoders are sorted by Identifier, so their list order does not matter. OrderBy is stable,
      // so encoders that share an identifier must still appear in the same relative order. Both
      // lists must be non-null.
      var encoderSetups = EncoderSetups.OrderBy(e => e.Identifier);
      var otherEncoderSetups = other.EncoderSetups.OrderBy(e => e.Identifier);

      if (!encoderSetups.SequenceEqual(otherEncoderSetups))
      {
        return false;
      }

      if (InspectionType != other.InspectionType)
      {
        return false;
      }

      // The clicker reset and acquisition start positions use the default tolerance of
      // AreApproximatelyEqual, not DoublePrecision.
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

      // Inspection encoders are matched by Axis whatever their list order, and both lists must be
      // non-null.
      var inspectionEncoderSetups = InspectionEncoderSetups.OrderBy(i => i.Axis);
      var otherInspectionEncoderSetups = other.InspectionEncoderSetups.OrderBy(i => i.Axis);

      if (!inspectionEncoderSetups.SequenceEqual(otherInspectionEncoderSetups))
      {
        return false;
      }

      return true;
    }

    public override bool Equals(object other)
    {
      return Equals(other as EncodingSetup);
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    #endregion IEquatable<EncodingSetup>
  }
}
