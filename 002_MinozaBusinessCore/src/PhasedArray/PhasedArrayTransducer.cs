/*
 * Describes a phased-array transducer: housing, programming date, elevation, primary and secondary
 * axis layouts, an element list and a configuration type, on top of the base Transducer. The copy
 * constructor rebuilds the axes and each element as new objects and keeps a null list null.
 * Equality walks a fixed sequence of fields and returns at the first mismatch. It compares doubles
 * approximately, the date exactly and the elements pair by pair in order.
 */
namespace Minoza.BusinessCore.PhasedArray
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.Contracts;
    using System.Linq;
    using BaseUtil.Net.Math;
    using Minoza.BusinessCore.Mechanical;
    using Minoza.BusinessCore.Specimen;
    using Minoza.Model.Probe;    
    
    [Serializable]
    public class PhasedArrayTransducer : Transducer, IPhasedArrayTransducer, IEquatable<IPhasedArrayTransducer>, IEquatable<PhasedArrayTransducer>
    {
        #region constants
        internal const double DistanceResolution = 1e-6;
        public const double DefaultElevationValue = 0.2e-5;

        #endregion // constants

        public string Housing
        {
            get; set;
        }

        public DateTime ProgrammationDate
        {
            get; set;
        }

        public double Elevation
        {
            get; set;
        }

        /// <summary>
        /// List&lt;PhasedArrayElement&gt; reaches IReadOnlyList&lt;IPhasedArrayElement&gt; through
        /// covariance, so interface callers see the same list, not a copy.
        /// </summary>
        IPhasedArrayAxisLayout IPhasedArrayTransducer.PrimaryAxis
        {
            get
            {
                return this.PrimaryAxis;
            }
        }

        IPhasedArrayAxisLayout IPhasedArrayTransducer.SecondaryAxis
        {
            get
            {
                return this.SecondaryAxis;
            }
        }

        IReadOnlyList<IPhasedArrayElement> IPhasedArrayTransducer.Elements
        {
            get
            {
                return this.Elements;
            }
        }

        public PhasedArrayAxisLayout PrimaryAxis
        {
            get; set;
        }

        public PhasedArrayAxisLayout SecondaryAxis
        {
            get; set;
        }

        public List<PhasedArrayElement> Elements
        {
            get; set;
        }

        /// <summary>
        /// Left out of XML, so a transducer read back from XML holds the enum's default value until
        /// it is set. The copy constructor and Equals still include it.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public ProbeConfigurationType ProbeConfigurationType
        {
            get; set;
        }

        public PhasedArrayTransducer()
        {
        }
        
        /// <summary>
        /// Each element is rebuilt through PhasedArrayElement's copy constructor. The new list
        /// holds new element objects, but those elements share Shape objects with the source
        /// elements.
        /// </summary>
        public PhasedArrayTransducer(IPhasedArrayTransducer transducer)
            : base(transducer)
        {
            this.Housing = transducer.Housing;
            this.Elevation = transducer.Elevation;
            this.ProgrammationDate = transducer.ProgrammationDate;
            this.PrimaryAxis = transducer.PrimaryAxis == null ? null : new PhasedArrayAxisLayout(transducer.PrimaryAxis);
            this.SecondaryAxis = transducer.SecondaryAxis == null ? null : new PhasedArrayAxisLayout(transducer.SecondaryAxis);

            if (transducer.Elements != null)
            {
                List<PhasedArrayElement> elements = new List<PhasedArrayElement>();
                foreach (IPhasedArrayElement element in transducer.Elements)
                {
                    elements.Add(new PhasedArrayElement(element));
                }
                this.Elements = elements;
            }
            else
            {
                this.Elements = null;
            }

            this.ProbeConfigurationType = transducer.ProbeConfigurationType;
        }
               
        /// <summary>
        /// Elevation and InspectionFrequency use Comparison's default tolerance. ProgrammationDate
        /// uses DateTime.Equals, which compares ticks only, and axes go through static Equals, so
        /// two null axes match.
        /// </summary>
        public bool Equals(IPhasedArrayTransducer other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            if (!Equals(this.Model, other.Model))
            {
                return false;
            }

            if (!Equals(this.Serie, other.Serie))
            {
                return false;
            }

            if (!Equals(this.Housing, other.Housing))
            {
                return false;
            }

            if (!Comparison.AreApproximatelyEqual(this.Elevation, other.Elevation))
            {
                return false;
            }

            if (!Comparison.AreApproximatelyEqual(this.InspectionFrequency, other.InspectionFrequency))
            {
                return false;
            }

            if (!Equals(this.UserDefinedIdentifier, other.UserDefinedIdentifier))
            {
                return false;
            }

            if (!this.ProgrammationDate.Equals(other.ProgrammationDate))
            {
                return false;
            }

            if (!Equals(this.PrimaryAxis, other.PrimaryAxis))
            {
                return false;
            }

            if (!Equals(this.SecondaryAxis, other.SecondaryAxis))
            {
                return false;
            }

            if (!this.ElementEquals(this.Elements, other.Elements))
            {
                return false;
            }

            if (!Equals(this.ProbeConfigurationType, other.ProbeConfigurationType))
            {
                return false;
            }

            return true;
        }

        public bool Equals(PhasedArrayTransducer other)
        {
            return this.Equals(other as IPhasedArrayTransducer);
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as IPhasedArrayTransducer);
        }

        /// <summary>
        /// Hashes the Elements list by its count, so equal transducers with separate lists hash
        /// alike.
        /// </summary>
        public override int GetHashCode()
        {
            // Null strings and axes contribute 0, and unchecked lets the multiplications by 397
            // wrap on overflow.
            unchecked
            {
                int hashCode = this.InspectionFrequency.GetHashCode();
                hashCode = (hashCode * 397) ^ (this.Model != null ? this.Model.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (this.Serie != null ? this.Serie.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (this.Housing != null ? this.Housing.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (this.UserDefinedIdentifier != null ? this.UserDefinedIdentifier.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ this.ProgrammationDate.GetHashCode();
                hashCode = (hashCode * 397) ^ this.Elevation.GetHashCode();                
                hashCode = (hashCode * 397) ^ (this.PrimaryAxis != null ? this.PrimaryAxis.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (this.SecondaryAxis != null ? this.SecondaryAxis.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (this.Elements != null ? this.Elements.Count.GetHashCode() : 0);

                return hashCode;
            }
        }

        /// <summary>
        /// Two null lists match, and exactly one null list fails. Otherwise SequenceEqual needs
        /// equal counts and each pair equal by the element's Equals, in order, so lists numbered
        /// [1, 2] and [2, 1] differ.
        /// </summary>
        private bool ElementEquals(IReadOnlyList<IPhasedArrayElement> first, IReadOnlyList<IPhasedArrayElement> second)
        {
            if (first == null && second == null)
            {
                return true;
            }

            if (first != null && second == null ||
                first == null)
            {
                return false;
            }

            return first.SequenceEqual(second);
        }
    }
}
