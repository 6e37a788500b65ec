/*
 * Describes a phased array transducer: identity strings, programming date, nominal frequency, two
 * axis layouts, a list of element setups, elevation, housing material and probe configuration
 * type. Equality compares all eleven fields. String and enum fields must match exactly, the
 * doubles are checked within a tolerance, and the axis and element types supply their own
 * equality.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BusinessSetupHistory.V1_0R27.Setup.Enums;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R27.Setup.PhasedArray
{
    //---------------------------------------------------------------------------------------
    // PhasedArrayTransducerSetup
    /// <summary>
    /// Description of the transducer setup for a phased array probe.
    /// </summary>
    public class PhasedArrayTransducerSetup : IEquatable<PhasedArrayTransducerSetup>
    {
        [Description("Model of the phased array transducer.")]
        public string Model;

        [Description("Serie of the phased array transducer.")]
        public string Serie;

        [Description("Serial number of the phased array transducer.")]
        public string SerialNumber;

        /// <summary>
        /// DateTime is a struct, so this field never holds null, and a new instance holds
        /// DateTime.MinValue.
        /// </summary>
        [Description("Date of the transducer programmation in the connector memory.")]
        public DateTime ProgrammationDate;

        [Description("Nominal frequency of the phased array transducer.")]
        public double Frequency;

        /// <summary>
        /// Both axes have no initializer and start as null.
        /// </summary>
        [Description("Primary axis layout setup of the phased array transducer.")]
        public PhasedArrayAxisLayoutSetup PrimaryAxis;

        [Description("Secondary axis layout setup of the phased array transducer.")]
        public PhasedArrayAxisLayoutSetup SecondaryAxis;

        /// <summary>
        /// Elements has no initializer, so a new instance starts with null here rather than an
        /// empty list; null and an empty list compare unequal.
        /// </summary>
        [Description("List of the element setup of the phased array transducer.")]
        public List<PhasedArrayElementSetup> Elements;

        [Description("Elevation of the phased array transducer in the dimension perpendicular to the imaging plane. Elevation is the length of the probe in the direction perpendicular to the imaging plane, measured at the center of the element surface.")]
        public double Elevation;

        /// <summary>
        /// Housing is compared with string.Equals, which is ordinal and case-sensitive, so the same
        /// material written in another case counts as different.
        /// </summary>
        [Description("The material of the bond between wedge and workpiece for a transducer with integrated wedge.")]
        public string Housing;

        [Description("The type of the probe, when connected occasionally.")]
        public ProbeConfigurationType ProbeConfigurationType;

        //-----------------------------------------------------------------------------------
        public bool Equals(PhasedArrayTransducerSetup other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Model, Serie and Elements may be null on either side; two nulls count as equal.
            // SerialNumber, Housing and both axes use static equality, where two nulls count as
            // equal. ProgrammationDate compares ticks only and ignores DateTimeKind. Elements
            // compare in order. Frequency and Elevation may differ by the 1e-14 tolerance.
            return string.Equals(Model, other.Model)
                   && string.Equals(Serie, other.Serie)
                   && Equals(SerialNumber, other.SerialNumber)
                   && ProgrammationDate.Equals(other.ProgrammationDate)
                   && Comparison.AreApproximatelyEqual(Frequency, other.Frequency, 1e-14)
                   && Equals(PrimaryAxis, other.PrimaryAxis)
                   && Equals(SecondaryAxis, other.SecondaryAxis)
                   && (ReferenceEquals(Elements, other.Elements) || (Elements != null && other.Elements != null && Elements.SequenceEqual(other.Elements)))
                   && Comparison.AreApproximatelyEqual(Elevation, other.Elevation, 1e-14)
                   && ProbeConfigurationType == other.ProbeConfigurationType
                   && string.Equals(Housing, other.Housing);
        }

        //-----------------------------------------------------------------------------------
        public override bool Equals(object obj)
        {
            // The as cast also passes derived types, so comparing against a subclass instance
            // checks only the fields declared here.
            return Equals(obj as PhasedArrayTransducerSetup);
        }

        //-----------------------------------------------------------------------------------
        public override int GetHashCode()
        {
            // The hash is the identity hash from object, not one built from the eleven compared
            // fields.
            return base.GetHashCode();
        }
    }
}
