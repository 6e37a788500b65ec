using System;
using Math = BaseUtil.Net.Math.Comparison;

namespace BusinessSetupHistory.V1_0R15.Setup.Conventional
{
  /// <summary>
  /// Class defining the conventional transducer setup
  /// </summary>
  public class ConventionalTransducerSetup : IEquatable<ConventionalTransducerSetup>
  {
    #region Public Members

    /// <summary>
    /// Conventional transducer's model name
    /// </summary>
    public string ModelName;

    /// <summary>
    /// The name of the serie of the probe in use
    /// </summary>
    public string Serie;

    /// <summary>
    /// Conventional transducer's serial number
    /// </summary>
    public string SerialNumber;

    /// <summary>
    /// Conventional transducer's frequency
    /// </summary>
    public double Frequency;

    /// <summary>
    /// Rectangular element
    /// </summary>
    public ConventionalRectangularElementSetup RectangularElement;

    /// <summary>
    /// Round element
    /// </summary>
    public ConventionalRoundElementSetup RoundElement;

    #endregion

    #region IEquatable implementation

    /// <summary>
    /// IEquatable implementation
    /// </summary>
    public bool Equals(ConventionalTransducerSetup other)
    {
      if (other == null)
        return false;

      if (ReferenceEquals(this, other))
        return true;

      // ModelName and Serie may be null on either side; two nulls count as equal. SerialNumber uses
      // the static form and accepts null on either side.
      if (!string.Equals(ModelName, other.ModelName))
        return false;

      if (!string.Equals(Serie, other.Serie))
        return false;

      if (!Equals(SerialNumber, other.SerialNumber))
        return false;

      // Frequency is compared within the helper's tolerance.
      if (!Math.AreApproximatelyEqual(Frequency, other.Frequency))
        return false;

      // Either element may be null, and two nulls count as equal. Otherwise the element's own
      // tolerant comparison decides.
      if (!Equals(RectangularElement, other.RectangularElement))
        return false;

      return Equals(RoundElement, other.RoundElement);
    }

    /// <summary>
    /// IEquatable implementation
    /// </summary>
    public override bool Equals(object other)
    {
      // A null or an object of another type fails the cast and gives false.
      var otherAsType = other as ConventionalTransducerSetup;
      return otherAsType != null && Equals(otherAsType);
    }

    /// <summary>
    /// IEquatable implementation
    /// </summary>
    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    #endregion
  }
}
