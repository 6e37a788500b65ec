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
    /// There is no initializer here. Equals needs this list set on both sides, because
    /// SequenceEqual throws on a null list.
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

        // Model and Serie are dereferenced, so they must be non-null on this instance.
        // SerialNumber and Housing may be null on either side. The date comparison uses ticks
        // only, so Kind is ignored.
        return Model.Equals(other.Model)
               && Serie.Equals(other.Serie)
               && Equals(SerialNumber, other.SerialNumber)
               && ProgrammationDate.Equals(other.ProgrammationDate)
               && Comparison.AreApproximatelyEqual(Frequency, other.Frequency, 1e-14)
               && Equals(PrimaryAxis, other.PrimaryAxis)
               && Equals(SecondaryAxis, other.SecondaryAxis)
               && Elements.SequenceEqual(other.Elements)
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
