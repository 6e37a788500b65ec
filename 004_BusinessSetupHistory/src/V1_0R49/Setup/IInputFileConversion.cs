using System;
using System.Collections.Generic;
using System.Linq;
using Math = BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R49.Setup
{
    /// <summary>
    /// Value equality over velocities, density and attenuation, each within 1e-14. Key is not
    /// compared, so two materials with different keys but the same numbers are equal.
    /// </summary>
    public class MaterialSetup : IEquatable<MaterialSetup>
    {
        public string Key;
        public double LongitudinalWaveVelocity;
        public double? ShearWaveVelocity = null;
        public double Density;
        public double LongitudinalWaveAttenuationCoefficient;
        public double ShearWaveAttenuationCoefficient;

        public bool Equals(MaterialSetup other)
        {
            if (other == null)
            { return false; }

            if (ReferenceEquals(this, other))
            { return true; }

            // A null shear velocity only equals another null; one set and one unset makes the
            // records unequal whatever the other fields hold. The tolerance 10e-15 is 1e-14, not
            // 1e-15.
            if (ShearWaveVelocity.HasValue != other.ShearWaveVelocity.HasValue
                || !Math.Comparison.AreApproximatelyEqual(LongitudinalWaveVelocity, other.LongitudinalWaveVelocity, 10e-15)
                || !Math.Comparison.AreApproximatelyEqual(Density, other.Density, 10e-15)
                || !Math.Comparison.AreApproximatelyEqual(LongitudinalWaveAttenuationCoefficient, other.LongitudinalWaveAttenuationCoefficient, 10e-15)
                || !Math.Comparison.AreApproximatelyEqual(ShearWaveAttenuationCoefficient, other.ShearWaveAttenuationCoefficient, 10e-15))
            { return false; }

            return !ShearWaveVelocity.HasValue || !other.ShearWaveVelocity.HasValue || Math.Comparison.AreApproximatelyEqual(ShearWaveVelocity.Value, other.ShearWaveVelocity.Value, 10e-15);
        }

        public override bool Equals(object other)
        {
            // The as cast yields null for any other type, so Equals returns false for it as well
            // as for null.
            return Equals(other as MaterialSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public sealed class MergedBScanWindowSetup : IEquatable<MergedBScanWindowSetup>
    {
        /// <summary>Sets whether user wants to view only windowed signals.</summary>
        public bool IsEnabled;
        /// <summary>Sets the first contextId to be included in the view.</summary>
        public int FirstContextId;
        /// <summary>Sets the last contextId to be included in the view.</summary>
        public int LastContextId;

        #region Boilerplate Equals and GetHashCode function.
        /// <inheritdoc/>
        public bool Equals(MergedBScanWindowSetup other)
        {
            if (other is null)
            { return false; }

            if (ReferenceEquals(other, this)) { return true; }

            // Equality is exact on all three fields.
            return other.IsEnabled == IsEnabled
                && other.FirstContextId == FirstContextId
                && other.LastContextId == LastContextId;
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            return Equals(obj as MergedBScanWindowSetup);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // Every instance hashes to 0, which keeps the hash consistent with Equals; hashed
            // lookups then rest entirely on Equals.
            return 0;
        }
        #endregion
    }

    public class PipeSetup : IEquatable<PipeSetup>
    {
        public MaterialSetup Material = new MaterialSetup();
        public double InnerRadius;
        public double OuterRadius;
        public double Length;
        public double AngularOpening;
        public List<CounterboreSetup> Counterbores = new List<CounterboreSetup>();
        public Enums.ScanOrientation ScanOrientation;
        public WeldSetup Weld = null;

        public bool Equals(PipeSetup other)
        {
            if (other == null)
            { return false; }

            if (ReferenceEquals(this, other))
            { return true; }

            // Static object.Equals treats two null Materials or Welds as equal and one null as
            // unequal before calling the instance Equals. SequenceEqual is order-sensitive,
            // compares counterbores pairwise with their Equals, and throws if either list is null.
            return Equals(Material, other.Material)
                && Math.Comparison.AreApproximatelyEqual(InnerRadius, other.InnerRadius, 10e-15)
                && Math.Comparison.AreApproximatelyEqual(OuterRadius, other.OuterRadius, 10e-15)
                && Math.Comparison.AreApproximatelyEqual(Length, other.Length, 10e-15)
                && Math.Comparison.AreApproximatelyEqual(AngularOpening, other.AngularOpening, 10e-15)
                && ScanOrientation == other.ScanOrientation
                && Equals(Weld, other.Weld)
                && Counterbores.SequenceEqual(other.Counterbores);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PipeSetup);
        }

        public override int GetHashCode()
        {
            unchecked { return ((Counterbores == null ? 0 : Counterbores.Count) * 397) ^ ScanOrientation.GetHashCode(); }
        }
    }

    /// <summary> Parameters setup for a type of parts that has a rectangular parallelepiped shape, like a plate or a flange.
    /// </summary>
    public class PlateSetup : IEquatable<PlateSetup>
    {
        public MaterialSetup Material = new MaterialSetup();
        public double Thickness;
        public double Length;
        public double Width;
        public List<CounterboreSetup> Counterbores = new List<CounterboreSetup>();
        public WeldSetup Weld = null;

        public bool Equals(PlateSetup other)
        {
            if (other == null)
            { return false; }

            if (ReferenceEquals(this, other))
            { return true; }

            // Same rules as the pipe: null Material or Weld on both sides counts as equal, and
            // counterbores must match in the same order; a null list throws.
            return Equals(Material, other.Material)
                && Math.Comparison.AreApproximatelyEqual(Thickness, other.Thickness, 10e-15)
                && Math.Comparison.AreApproximatelyEqual(Length, other.Length, 10e-15)
                && Math.Comparison.AreApproximatelyEqual(Width, other.Width, 10e-15)
                && Equals(Weld, other.Weld)
                && Counterbores.SequenceEqual(other.Counterbores);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PlateSetup);
        }

        public override int GetHashCode()
        {
            return Counterbores == null ? 0 : Counterbores.Count;
        }
    }

    public class ProbePositioningSetup : IEquatable<ProbePositioningSetup>
    {
        public double ScanOffset;
        public double IndexOffset;
        public double SkewAngle;

        #region Boilerplate Equals and GetHashCode function.
        /// <inheritdoc/>
        public bool Equals(ProbePositioningSetup other)
        {
            if (other is null)
            { return false; }

            if (ReferenceEquals(this, other)) { return true; }

            // Offsets and skew angle are compared within 1e-14 each.
            return Math.Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset, 10e-15)
                && Math.Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset, 10e-15)
                && Math.Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle, 10e-15);
        }

        /// <inheritdoc/>
        public override bool Equals(object other)
        {
            return Equals(other as ProbePositioningSetup);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // Every instance hashes to 0, so records equal within tolerance always share a bucket;
            // hashed lookups then rest entirely on Equals.
            return 0;
        }
        #endregion
    }

    /// <summary>
    /// Setup representing a clean-bounds rectangle in the scan/index plane.
    /// </summary>
    public class RectangleSetup : IEquatable<RectangleSetup>
    {
        public double Left;
        public double Right;
        public double Top;
        public double Bottom;

        public RectangleSetup Clone()
        {
            // The rectangle holds only doubles, so this field copy is fully independent of the
            // source.
            return new RectangleSetup { Left = Left, Right = Right, Top = Top, Bottom = Bottom };
        }

        public bool Equals(RectangleSetup other)
        {
            if (other == null)
            { return false; }

            if (ReferenceEquals(this, other))
            { return true; }

            return Math.Comparison.AreApproximatelyEqual(Left, other.Left, 10e-15)
                && Math.Comparison.AreApproximatelyEqual(Right, other.Right, 10e-15)
                && Math.Comparison.AreApproximatelyEqual(Top, other.Top, 10e-15)
                && Math.Comparison.AreApproximatelyEqual(Bottom, other.Bottom, 10e-15);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as RectangleSetup);
        }

        /// <summary>
        /// A constant hash stays consistent with the tolerant Equals above.
        /// </summary>
        public override int GetHashCode() { return 0; }
    }

    /// <summary>
    /// Setup for a scan deck of several specimens types.
    /// </summary>
    public class ScanDeckSetup : IEquatable<ScanDeckSetup>
    {
        /// <summary>
        /// Define the litteral value of scan deck step. (how much <see cref="Parameters.IndexLinearAxis"/> will move during single index loop)
        /// </summary>
        public double IndexStep;
        /// <summary>
        /// Define the overall allowed error for linear displacement of an axis. (<see cref="Parameters.ScanLinearAxis"/>, <see cref="Parameters.IndexLinearAxis"/>)
        /// </summary>
        public double StepWindow;

        #region Boilerplate Equals and GetHashCode function.
        /// <inheritdoc/>
        public bool Equals(ScanDeckSetup other)
        {
            if (other is null)
            { return false; }

            if (ReferenceEquals(other, this))
            { return true; }

            // No tolerance is passed here, so the library default applies rather than the 10e-15
            // used by the other setups.
            if (!Math.Comparison.AreApproximatelyEqual(IndexStep, other.IndexStep))
            { return false; }

            if (!Math.Comparison.AreApproximatelyEqual(StepWindow, other.StepWindow))
            { return false; }

            return true;
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            return Equals(obj as ScanDeckSetup);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // A constant hash stays consistent with the tolerant Equals above.
            return 0;
        }
        #endregion
    }

    /// <summary>
    /// Sizing preview curves and the specimen section they are computed for.
    /// </summary>
    public class SizingCurveSetup : IEquatable<SizingCurveSetup>
    {
        /// <summary>
        /// Specimen section index (0-based) these curves are computed for.
        /// </summary>
        public int SectionIndex;

        public List<SizingPointSetup> Points = new List<SizingPointSetup>();

        public SizingCurveSetup Clone()
        {
            // Each point is cloned, so the copy shares no point objects with the source; a null
            // Points list throws here.
            return new SizingCurveSetup
            {
                SectionIndex = SectionIndex,
                Points = Points.Select(p => p.Clone()).ToList()
            };
        }

        public bool Equals(SizingCurveSetup other)
        {
            if (other == null)
            { return false; }

            if (ReferenceEquals(this, other))
            { return true; }

            // Points compare in order, pairwise, with SizingPointSetup.Equals; a curve with the
            // same points in another order is unequal, and a null list throws.
            return SectionIndex == other.SectionIndex
                && Points.SequenceEqual(other.Points);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as SizingCurveSetup);
        }

        public override int GetHashCode()
        {
            // A constant hash stays consistent with Equals, whose points compare within tolerance.
            return 0;
        }
    }

    /// <summary>
    /// A single sizing point (time and value) of a curve.
    /// </summary>
    public class SizingPointSetup : IEquatable<SizingPointSetup>
    {
        public double Time;
        public double Value;

        public SizingPointSetup Clone()
        {
            return new SizingPointSetup { Time = Time, Value = Value };
        }

        public bool Equals(SizingPointSetup other)
        {
            if (other == null)
            { return false; }

            if (ReferenceEquals(this, other))
            { return true; }

            // Like ScanDeckSetup, this relies on the library's default tolerance, not 10e-15.
            return Math.Comparison.AreApproximatelyEqual(Time, other.Time)
                && Math.Comparison.AreApproximatelyEqual(Value, other.Value);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as SizingPointSetup);
        }

        public override int GetHashCode()
        {
            // A constant hash stays consistent with the tolerant Equals above.
            return 0;
        }
    }

    public class SoundVelocitySetup : IEquatable<SoundVelocitySetup>
    {
        /// <summary>Defines wave type, either <see cref="Enums.WaveType.Longitudinal"/> or <see cref="Enums.WaveType.Transverse"/></summary>
        public Enums.WaveType WaveType;
        /// <summary>Defines the total velocity of wave in material.</summary>
        public double TotalVelocity;

        /// <summary>
        /// Compares to another object and determines if they have the same value.
        /// </summary>
        /// <param name="other">Object to compare.</param>
        /// <returns>Boolean value representing whenever this and other are equal or not.</returns>
        public bool Equals(SoundVelocitySetup other)
        {
            if (other == null)
            { return false; }

            if (ReferenceEquals(this, other))
            { return true; }

            // Exact double equality with no tolerance, unlike the other setups; double.Equals also
            // treats two NaN values as equal, which == would not.
            return WaveType == other.WaveType
                && TotalVelocity.Equals(other.TotalVelocity);
        }

        /// <summary>
        /// Compares to another object and determines if they have the same value.
        /// </summary>
        /// <param name="obj">Object to compare.</param>
        /// <returns>Boolean value representing whenever this and obj are equal or not.</returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as SoundVelocitySetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// Container class acting as an encapsulation for <see cref="PlateSetup"/>, <see cref="PipeSetup"/> and <see cref="BarSetup"/>.
    /// </summary>
    public class SpecimenSetup : IEquatable<SpecimenSetup>
    {
        public Enums.PartType PartType;                         //!< The type of the part, be it plate, pipe or bar.
        public PlateSetup Plate;
        public PipeSetup Pipe;
        public BarSetup Bar;

        /// <summary>
        /// Compares to another object and determines if they have the same value.
        /// </summary>
        /// <param name="other">Object to compare</param>
        /// <returns>Boolean value whenever this and other are equal or not.</returns>
        public bool Equals(SpecimenSetup other)
        {
            if (other == null)
            { return false; }

            if (ReferenceEquals(this, other))
            { return true; }

            // All three part slots are compared, not only the one PartType selects, so a leftover
            // Plate, Pipe or Bar makes otherwise matching specimens unequal. Static Equals treats
            // two null slots as equal.
            return PartType == other.PartType
                && Equals(Plate, other.Plate)
                && Equals(Pipe, other.Pipe)
                && Equals(Bar, other.Bar);
        }

        /// <summary>
        /// Compares to another object and determines if they have the same value.
        /// </summary>
        /// <param name="other">Object to compare.</param>
        /// <returns>Boolean value representing whenever this and other are equal or not.</returns>
        public override bool Equals(object other)
        {
            return Equals(other as SpecimenSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public class Version : IEquatable<Version>
    {
        /// <summary>
        /// Declaration order fixes D = 0, A = 1, B = 2, R = 3; reordering changes their numeric
        /// values and the hashes from GetHashCode.
        /// </summary>
        public enum BuildType { D, A, B, R }
        /// <summary>
        /// Major, Minor and Build are bytes, so each ranges from 0 to 255.
        /// </summary>
        public byte Major;                                  //!< Major file version.
        public byte Minor;                                  //!< Minor file version.
        public BuildType Type;                              //!< Stage of development of the series.
        public byte Build;                                  //!< build of that type.

        public Version() { }

        /// <summary>
        /// Copies all four fields into a separate instance; a null other throws
        /// NullReferenceException.
        /// </summary>
        public Version(Version other)
        {
            Major = other.Major;
            Minor = other.Minor;
            Type = other.Type;
            Build = other.Build;
        }

        public override int GetHashCode()
        {
            // XOR of the fields; with R = 3, version 1.0 R 49 hashes to 1 ^ 0 ^ 3 ^ 49 = 51.
            // Swapping Major and Minor gives the same hash, which is allowed since Equals still
            // tells them apart.
            return Major ^ Minor ^ (int)Type ^ Build;
        }

        public override bool Equals(object other)
        {
            return Equals(other as Version);
        }

        public bool Equals(Version version)
        {
            if (version == null)
            { return false; }

            if (ReferenceEquals(this, version))
            { return true; }

            return Major == version.Major
                && Minor == version.Minor
                && Type == version.Type
                && Build == version.Build;
        }

        public override string ToString()
        {
            // Example: Major 1, Minor 0, Type R, Build 49 gives "V1_0R49"; the enum's name, not
            // its number, is written.
            return string.Format("V{0}_{1}{2}{3}", Major, Minor, Type, Build);
        }
    }

    /// <summary>Defines requested weld parameters for specific weld segment (section with same height).
    /// <para>For specimen like those ones:  </para>
    ///                <para> 1.  _ \                  </para>
    ///                <para> |  |_                     </para>
    ///                <para> 2.  _     _             </para>
    ///                <para> ( )   \   |             </para>
    ///                <para> ( )   |   |             </para>
    ///                <para> ( )___|___|             </para>
    ///                <para> 3.  _   _       _       </para>
    ///                <para> ( ) (_) \     (_) \     </para>
    ///                <para> ( ) (_)  \    (_)  \    </para>
    ///                <para> ( ) (_) (_)>--(_) (_)>  </para>
    ///                <para> 4.  _   _         _     </para>
    ///                <para> ( ) (_) \       ( )\    </para>
    ///                <para> ( ) (_)  \     ( ) \    </para>
    ///                <para> ( )  _____>--->( )  >-  </para>
    /// Where (_) and ( ) are represented as cylinders with specific extremity radius. (Radius increasing left to right for cases 3. and 4.)
    /// <para>Segment of weld defines parameters of right side of weld that is interfaced with leftmost weld section.</para>
    /// <para>Therefore right side of weld need not define the parameters for these sections.</para>
    /// </summary>
    /// <see cref="PipeWeldSectionSetup"/>
    /// <see cref="PipeWeldSetup"/>
    public class WeldSectionSetup : IEquatable<WeldSectionSetup>
    {
        public double Height;                               //!< Represents height of segment - straight segment between left weld edge and right weld edge.
        #region Boilerplate Equals and GetHashCode function.
        /// <summary>
        /// Compares to another object and determines if they have the same value.
        /// </summary>
        /// <param name="other">Object to compare.</param>
        /// <returns>Boolean value representing whenever this and other are equal or not.</returns>
        public bool Equals(WeldSectionSetup other)
        {
            if (other == null)
            { return false; }

            if (ReferenceEquals(this, other))
            { return true; }

            // Only the height is compared, within 1e-14.
            return Math.Comparison.AreApproximatelyEqual(Height, other.Height, 10e-15);
        }

        /// <summary>
        /// Compares to another object and determines if they have the same value.
        /// </summary>
        /// <param name="other">Object to compare.</param>
        /// <returns>Boolean value representing whenever this and other are equal or not.</returns>
        public override bool Equals(object other)
        {
            return Equals(other as WeldSectionSetup);
        }

        public override int GetHashCode()
        {
            // Equality uses a tolerance on Height, so every instance shares one hash code.
            return 0;
        }
        #endregion
    }
}
