using System;
using System.Collections.Generic;
using System.Linq;
using Math = BaseUtil.Net.Math.Comparison;

namespace BusinessSetupHistory.V1_0R14.Setup.PhasedArray
{
  /// <summary>
  /// Class that defines the phasedArray transducer setup
  /// </summary>
  public class PhasedArrayTransducerSetup : IEquatable<PhasedArrayTransducerSetup>
  {
    #region Public Members

    /// <summary>
    /// Phased array probe model
    /// </summary>
    public string Model;
    /// <summary>
    /// The name of the serie of the phased array probe in use
    /// </summary>
    public string Serie;
    /// <summary>
    /// Phased array probe serial number
    /// </summary>
    public string SerialNumber;
    /// <summary>
    /// Phased array probe programming date
    /// </summary>
    public DateTime ProgrammationDate;
    /// <summary>
    /// Transducer frequency
    /// </summary>
    public double Frequency;
    /// <summary>
    /// Primary axis layout
    /// </summary>
    public PhasedArrayAxisLayoutSetup PrimaryAxis;
    /// <summary>
    /// Secondary axis layout
    /// </summary>
    public PhasedArrayAxisLayoutSetup SecondaryAxis;
    /// <summary>
    /// Element list
    /// </summary>
    public List<PhasedArrayElementSetup> Elements;

    /// <summary>
    /// Elevation
    /// </summary>
    public double Elevation;

    /// <summary>
    /// Housing
    /// </summary>
    public string Housing;
    
    #endregion

    #region IEquatable Implementation

    /// <summary>
    /// Compares 2 PhasedArray Transducer setup
    /// </summary>
    public bool Equals(PhasedArrayTransducerSetup other)
    {
      if (other == null)
        return false;

      if (ReferenceEquals(this, other))
        return true;

      // Model, Serie and Elements may be null on either side; two nulls count as equal.
      // SerialNumber below uses the static form and accepts null on either side.
      if (!string.Equals(Model, other.Model))
        return false;

      if (!string.Equals(Serie, other.Serie))
        return false;

      if (!Equals(SerialNumber, other.SerialNumber))
        return false;

      // DateTime equality compares ticks only, so two dates with the same ticks but a different
      // Kind still match.
      if (!ProgrammationDate.Equals(other.ProgrammationDate))
        return false;

      // Frequency and Elevation are compared within the tolerance of the comparison helper, not
      // exactly.
      if (!Math.AreApproximatelyEqual(Frequency, other.Frequency))
        return false;

      if (!Equals(PrimaryAxis, other.PrimaryAxis))
        return false;

      if (!Equals(SecondaryAxis, other.SecondaryAxis))
        return false;

      // Element order matters, and two null lists count as equal.
      if (!(ReferenceEquals(Elements, other.Elements) || (Elements != null && other.Elements != null && Elements.SequenceEqual(other.Elements))))
        return false;

      if (!Math.AreApproximatelyEqual(Elevation, other.Elevation))
        return false;

      // This form is null-safe, and two null housings count as equal.
      if (!string.Equals(Housing, other.Housing))
        return false;

      return true;
    }

    /// <summary>
    /// Implementation of object comparison from IEquatable
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public override bool Equals(object obj)
    {
      var otherAsThisType = obj as PhasedArrayTransducerSetup;
      return otherAsThisType != null && Equals(otherAsThisType);
    }

    /// <summary>
    /// Gets the has code
    /// </summary>
    /// <returns></returns>
    public override int GetHashCode()
    {
      return base.GetHashCode();
    }
    #endregion
  }
}
