using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using SetupHistoryConverter;

namespace BusinessSetupHistory.V1_0R8.Setup.PhasedArray;

[XmlImplementsMultiInheritance]
public class PhasedArrayTransducerSetup : IEquatable<PhasedArrayTransducerSetup>
{
    public string Model;

    public string Serie;

    public string SerialNumber;

    public DateTime ProgrammationDate;

    public double Frequency;

    public PhasedArrayAxisLayoutSetup PrimaryAxis;

    public PhasedArrayAxisLayoutSetup SecondaryAxis;

    /// <summary>
    /// There is no initializer here. Equals treats two null lists as equal.
    /// </summary>
    public List<PhasedArrayElementSetup> Elements;

    public double Elevation;

    public string Housing;

    public bool Equals(PhasedArrayTransducerSetup other)
    {
        if (other == null)
        {
            return false;
        }

        if (ReferenceEquals(this, other))
        {
            return true;
        }

        // Model, Serie and Elements may be null on either side; two nulls count as equal.
        // SerialNumber and Housing may be null on either side. The date comparison uses ticks only,
        // so Kind is ignored.
        return string.Equals(Model, other.Model)
               && string.Equals(Serie, other.Serie)
               && Equals(SerialNumber, other.SerialNumber)
               && ProgrammationDate.Equals(other.ProgrammationDate)
               && Comparison.AreApproximatelyEqual(Frequency, other.Frequency, 1e-14)
               && Equals(PrimaryAxis, other.PrimaryAxis)
               && Equals(SecondaryAxis, other.SecondaryAxis)
               && (ReferenceEquals(Elements, other.Elements) || (Elements != null && other.Elements != null && Elements.SequenceEqual(other.Elements)))
               && Comparison.AreApproximatelyEqual(Elevation, other.Elevation, 1e-14)
               && string.Equals(Housing, other.Housing);
    }

    public override bool Equals(object obj)
    {
        return Equals(obj as PhasedArrayTransducerSetup);
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
}
