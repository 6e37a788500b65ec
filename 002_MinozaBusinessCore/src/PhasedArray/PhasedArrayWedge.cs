/*
 * Models a single phased-array wedge with an optional calibration profile. Each Nominal value
 * comes from the profile when it exists and is marked profiled. Otherwise it comes from the
 * wedge's own angle, height, length or tertiary offset, or is 0 for the diameter. Equality
 * compares names, geometry, pocket depth, velocity, offset and profile approximately, and the hash
 * is a constant.
 */
namespace Minoza.BusinessCore.PhasedArray
{
    using System;
    using BaseUtil.Net.Math;
    using Minoza.BusinessCore.Mechanical;
    using Minoza.BusinessCore.Specimen;
    using Minoza.Model.Probe;

    [Serializable]
    public class PhasedArrayWedge : PhasedArrayWedgeBase, IPhasedArraySingleWedge, IEquatable<IPhasedArraySingleWedge>, IEquatable<PhasedArrayWedge>
    {
        public double PocketDepth
        {
            get; set;
        }

        IPhasedArrayWedgeCalibrationProfile IPhasedArraySingleWedge.CalibrationProfile
        {
            get
            {
                return this.CalibrationProfile;
            }
        }

        public PhasedArrayWedgeCalibrationProfile CalibrationProfile
        {
            get; set;
        }

        /// <summary>
        /// Both a null profile and a profile with IsProfiled set to false give false, which makes
        /// every Nominal property fall back to the wedge's own values.
        /// </summary>
        public bool IsProfiled
        {
            get
            {
                return this.CalibrationProfile?.IsProfiled ?? false;
            }
        }

        /// <summary>
        /// With an Angle of 36 and a profiled NominalWedgeAngle of 38, this returns 38; clear
        /// IsProfiled and it returns 36.
        /// </summary>
        public double NominalAngle
        {
            get
            {
                return this.IsProfiled ? this.CalibrationProfile.NominalWedgeAngle : this.Angle;
            }
        }

        public double NominalTertiaryOffset
        {
            get
            {
                // Without a profile this reads Offset.Tertiary, or 0 when Offset is null.
                return this.IsProfiled ? this.CalibrationProfile.NominalTertiaryOffset : this.Offset?.Tertiary ?? 0.0;
            }
        }

        public double NominalHeight
        {
            get
            {
                return this.IsProfiled ? this.CalibrationProfile.NominalHeight : this.Height;
            }
        }

        public double NominalLength
        {
            get
            {
                return this.IsProfiled ? this.CalibrationProfile.NominalLength : this.Length;
            }
        }

        public double WedgeDiameter
        {
            get
            {
                return this.IsProfiled ? this.CalibrationProfile.WedgeDiameter : 0;
            }
        }

        /// <summary>
        /// Exact, case-sensitive match; a null Model throws NullReferenceException.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool IsUnknown
        {
            get
            {
                return this.Model.Equals("Unknown");
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public override bool IsDual
        {
            get
            {
                return false;
            }
        }

        public PhasedArrayWedge()
        {            
        }

        /// <summary>
        /// The profile is copied into a new PhasedArrayWedgeCalibrationProfile, so later edits to
        /// the source profile do not reach this wedge.
        /// </summary>
        public PhasedArrayWedge(IPhasedArraySingleWedge wedge) : base(wedge)
        {
            this.PocketDepth = wedge.PocketDepth;
            this.CalibrationProfile = wedge.CalibrationProfile == null ? null : 
                new PhasedArrayWedgeCalibrationProfile(wedge.CalibrationProfile);
        }

        public bool Equals(IPhasedArraySingleWedge other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Height, Length and Width use Comparison's default tolerance here, unlike the fixed
            // 0.0001 in PhasedArrayDualWedge. Offset and CalibrationProfile are compared by their
            // own Equals through static Equals.
            return (Equals(this.Model, other.Model))
                && (Equals(this.Serie, other.Serie))
                && (Equals(this.UserDefinedIdentifier, other.UserDefinedIdentifier))
                && (Comparison.AreApproximatelyEqual(this.Angle, other.Angle))
                && (Comparison.AreApproximatelyEqual(this.Height, other.Height))
                && (Comparison.AreApproximatelyEqual(this.Length, other.Length))
                && (Comparison.AreApproximatelyEqual(this.Width, other.Width))
                && (Comparison.AreApproximatelyEqual(this.PocketDepth, other.PocketDepth))
                && (Comparison.AreApproximatelyEqual(this.Velocity, other.Velocity))
                && (Equals(this.Offset, other.Offset))
                && (Equals(this.CalibrationProfile, other.CalibrationProfile));
        }

        public bool Equals(PhasedArrayWedge other)
        {
            return this.Equals(other as IPhasedArraySingleWedge);
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as IPhasedArraySingleWedge);
        }

        /// <summary>
        /// Returns the same value for every wedge, so hashed collections put all wedges in one
        /// bucket and decide matches with the tolerant Equals alone.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }       
    }
}
