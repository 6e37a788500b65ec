/*
 * Describes a phased-array transducer: identity strings and ProgrammationDate, inspection and
 * probe frequencies, elevation, primary and secondary axis layouts with the element list, and a
 * shape with side, top and end contours. Only the configuration type is settable.
 */
using System;
using System.Collections.Generic;
using Minoza.Model.Probe;

namespace Minoza.BusinessCore.PhasedArray
{
    public interface IPhasedArrayTransducer : IEquatable<IPhasedArrayTransducer>
    {
        string Model { get; }

        string Serie { get; }

        string Housing { get; }

        string UserDefinedIdentifier { get; }

        DateTime ProgrammationDate { get; }

        double InspectionFrequency { get; }

        double ProbeFrequency { get; }

        double Elevation { get; }

        IPhasedArrayAxisLayout PrimaryAxis { get; }

        IPhasedArrayAxisLayout SecondaryAxis { get; }

        IReadOnlyList<IPhasedArrayElement> Elements { get; }

        ITransformableSolid Shape { get; }

        ITransformableContour SideContour { get; }

        ITransformableContour TopContour { get; }

        ITransformableContour EndContour { get; }

        ProbeConfigurationType ProbeConfigurationType { get; set; } 
    }
}
