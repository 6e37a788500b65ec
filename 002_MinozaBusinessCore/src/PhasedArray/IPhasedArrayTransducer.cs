/*
 * Phased-array transducer: housing, ProgrammationDate, elevation, primary and secondary axis
 * layouts, the element list and a settable probe configuration type.
 */
using Minoza.Model.Probe;
using System;
using System.Collections.Generic;

namespace Minoza.BusinessCore.PhasedArray
{
    public interface IPhasedArrayTransducer : ITransducer, IEquatable<IPhasedArrayTransducer>
    {
        String Housing { get; }
        DateTime ProgrammationDate { get; set; }
        double Elevation { get; }

        IPhasedArrayAxisLayout PrimaryAxis { get; }
        IPhasedArrayAxisLayout SecondaryAxis { get; }

        IReadOnlyList<IPhasedArrayElement> Elements { get; }
        ProbeConfigurationType ProbeConfigurationType { get; set; }
    }
}
