/*
 * Defines the phased array setup types: a technology as an ordered list of connectors, a probe
 * built from pulser and receiver transducers and a wedge or dual wedge, a transducer with its
 * element list, and a wedge with its offsets. Each type compares by value and nests into the next
 * through the static object.Equals, so a null part matches only null; most doubles are compared
 * within 1e-14. The wedge compares its strings null-safely, while the transducer calls Model and
 * Serie directly.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R5.Setup.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace BusinessSetupHistory.V1_0R5.Setup.PhasedArray
{
    public class PhasedArrayProbeSetup : IEquatable<PhasedArrayProbeSetup>
    {
        [XmlElement(IsNullable = false)]
        public PhasedArrayProbeType ProbeType;

        public bool IsIntegratedWedge;

        public PhasedArrayTransducerSetup Pulser;

        public PhasedArrayTransducerSetup Receiver;

        public PhasedArrayWedgeSetup Wedge;

        /// <summary>
        /// XmlSerializer skips this field, so a deserialized probe has DualWedge null, while Equals
        /// still compares it like the other parts.
        /// </summary>
        [XmlIgnore]
        public PhasedArrayDualWedgeSetup DualWedge;

        [XmlElement(IsNullable = false)]
        public ProbeOrientation Orientation;

        #region Implementation of IEquatable<PhasedArrayProbeSetup>

        public bool Equals(PhasedArrayProbeSetup other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The enum, flag and orientation are compared exactly. The transducers and wedges go
            // through the static object.Equals, so a missing receiver on both sides matches, but a
            // missing one on only one side does not.
            return ProbeType == other.ProbeType &&
                   IsIntegratedWedge == other.IsIntegratedWedge &&
                   Equals(Pulser, other.Pulser) &&
                   Equals(Receiver, other.Receiver) &&
                   Equals(Wedge, other.Wedge) &&
                   Equals(DualWedge, other.DualWedge) &&
                   Orientation == other.Orientation;
        }

        #endregion

        #region Overrides of Object

        public override bool Equals(object obj)
        {
            return Equals(obj as PhasedArrayProbeSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }

    /// <summary>
    /// Setup description for a phased array technology
    /// </summary>
    public class PhasedArrayTechnologySetup : IEquatable<PhasedArrayTechnologySetup>
    {
        /// <summary>
        /// The constructor creates this empty. Equals needs it non-null on both sides, since
        /// SequenceEqual throws ArgumentNullException on a null source.
        /// </summary>
        public List<PhasedArrayConnectorSetup> Connectors;

        public PhasedArrayTechnologySetup()
        {
            Connectors = new List<PhasedArrayConnectorSetup>();
        }

        #region Implementation of IEquatable<PhasedArrayTechnologySetup>

        public bool Equals(PhasedArrayTechnologySetup other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Count and order must match, and connectors are compared pairwise with the default
            // equality comparer.
            return Connectors.SequenceEqual(other.Connectors);
        }

        #endregion

        #region Overrides of Object

        public override bool Equals(object other)
        {
            return Equals(other as PhasedArrayTechnologySetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }

    /// <summary>
    /// Setup description for a Phased Array transducer
    /// </summary>
    public class PhasedArrayTransducerSetup : IEquatable<PhasedArrayTransducerSetup>
    {
        public string Model;

        public string Serie;

        public string SerialNumber;

        public DateTime ProgrammationDate;

        public double Frequency;

        public PhasedArrayAxisLayoutSetup PrimaryAxis;

        public PhasedArrayAxisLayoutSetup SecondaryAxis;

        public List<PhasedArrayElementSetup> Elements;

        public double Elevation;

        public string Housing;

        #region Implementation of IEquatable<PhasedArrayTransducerSetup>

        public bool Equals(PhasedArrayTransducerSetup other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Model and Serie are called as instance methods and must be non-null on this side,
            // while SerialNumber and Housing use static comparisons where null matches null.
            // ProgrammationDate is compared by ticks through DateTime.Equals. Elements are handed
            // to the collections helper IsContentEqual rather than SequenceEqual.
            return
                Model.Equals(other.Model) &&
                Serie.Equals(other.Serie) &&
                Equals(SerialNumber, other.SerialNumber) &&
                ProgrammationDate.Equals(other.ProgrammationDate) &&
                Comparison.AreApproximatelyEqual(Frequency, other.Frequency, 1e-14) &&
                Equals(PrimaryAxis, other.PrimaryAxis) &&
                Equals(SecondaryAxis, other.SecondaryAxis) &&
                BaseUtil.Net.Collections.Comparison.IsContentEqual(Elements, other.Elements) &&
                Comparison.AreApproximatelyEqual(Elevation, other.Elevation, 1e-14) &&
                string.Equals(Housing, other.Housing);
        }

        #endregion

        #region Overrides of Object

        public override bool Equals(object obj)
        {
            return Equals(obj as PhasedArrayTransducerSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }

    public class PhasedArrayWedgeOffsetSetup : IEquatable<PhasedArrayWedgeOffsetSetup>
    {
        #region Implementation of IEquatable<PhasedArrayWedgeOffsetSetup>

        public bool Equals(PhasedArrayWedgeOffsetSetup other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The three offsets use the helper's default tolerance, not the explicit 1e-14 used by
            // the conventional offset setup and by PhasedArrayWedgeSetup's other doubles.
            return Comparison.AreApproximatelyEqual(Primary, other.Primary) &&
                   Comparison.AreApproximatelyEqual(Secondary, other.Secondary) &&
                   Comparison.AreApproximatelyEqual(Tertiary, other.Tertiary);
        }

        #endregion

        #region Overrides of Object

        public override bool Equals(object obj)
        {
            return Equals(obj as PhasedArrayWedgeOffsetSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion

        public double Primary;

        public double Secondary;

        public double Tertiary;
    }

    public class PhasedArrayWedgeSetup : IEquatable<PhasedArrayWedgeSetup>
    {
        public string Model;

        public string Serie;

        public string SerialNumber;

        public double Angle;

        public double Height;

        public double Length;

        public double Width;

        public double PocketDepth;

        public double Velocity;

        public PhasedArrayWedgeOffsetSetup Offset;

        #region Implementation of IEquatable<PhasedArrayWedgeSetup>

        public bool Equals(PhasedArrayWedgeSetup other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // All three strings and the offset go through the static object.Equals, so each may be
            // null on either side and two nulls count as equal. The six doubles must agree within
            // 1e-14, while Offset is compared with PhasedArrayWedgeOffsetSetup's default-tolerance
            // check.
            return
                Equals(Model, other.Model) &&
                Equals(Serie, other.Serie) &&
                Equals(SerialNumber, other.SerialNumber) &&
                Comparison.AreApproximatelyEqual(Angle, other.Angle, 1e-14) &&
                Comparison.AreApproximatelyEqual(Height, other.Height, 1e-14) &&
                Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14) &&
                Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14) &&
                Comparison.AreApproximatelyEqual(PocketDepth, other.PocketDepth, 1e-14) &&
                Comparison.AreApproximatelyEqual(Velocity, other.Velocity, 1e-14) &&
                Equals(Offset, other.Offset);
        }

        #endregion

        #region Overrides of Object

        public override bool Equals(object obj)
        {
            return Equals(obj as PhasedArrayWedgeSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }
}
