/*
 * Describes a transducer: identity strings, programming date, frequency, two axis layouts, the
 * element list, elevation, housing and configuration type. Two transducers are compared field by
 * field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R33.Setup.Enums;

namespace BusinessSetupHistory.V1_0R33.Setup.PhasedArray {
  public class PhasedArrayTransducerSetup : IEquatable<PhasedArrayTransducerSetup> {
    public string Model;
    public string Serie;
    public string SerialNumber;
    public DateTime ProgrammationDate;
    public double Frequency;
    public PhasedArrayAxisLayoutSetup PrimaryAxis;
    public PhasedArrayAxisLayoutSetup SecondaryAxis;
    /// <summary>
    /// May be null. Equals treats two nulls as equal and one null as unequal.
    /// </summary>
    public List<PhasedArrayElementSetup> Elements;
    public double Elevation;
    public string Housing;
    public ProbeConfigurationType ProbeConfigurationType;

    /// <summary>
    /// PrimaryAxis and SecondaryAxis go through object.Equals, so a null axis matches only null.
    /// Elements [a, b] and [b, a] are unequal.
    /// </summary>
    public bool Equals(PhasedArrayTransducerSetup other) {
      if (other == null) {
        return false;
      }

      if (ReferenceEquals(this, other)) {
        return true;
      }

      // Model, Serie and Elements may be null on either side; two nulls count as equal.
      // SerialNumber and Housing accept null on either side. ProgrammationDate must match to the
      // tick. Elements are compared in order.
      return string.Equals(Model, other.Model) &&
             string.Equals(Serie, other.Serie) &&
             Equals(SerialNumber, other.SerialNumber) &&
             ProgrammationDate.Equals(other.ProgrammationDate) &&
             Comparison.AreApproximatelyEqual(Frequency, other.Frequency, 1e-14) &&
             Equals(PrimaryAxis, other.PrimaryAxis) &&
             Equals(SecondaryAxis, other.SecondaryAxis) &&
             (ReferenceEquals(Elements, other.Elements) || (Elements != null && other.Elements != null && Elements.SequenceEqual(other.Elements))) &&
             Comparison.AreApproximatelyEqual(Elevation, other.Elevation, 1e-14) &&
             ProbeConfigurationType == other.ProbeConfigurationType &&
             String.Equals(Housing, other.Housing);
    }

    public override bool Equals(object obj) {
      var otherTransducer = obj as PhasedArrayTransducerSetup;
      return otherTransducer != null && Equals(otherTransducer);
    }

    public override int GetHashCode() {
      return base.GetHashCode();
    }
  }
}
