/*
 * Defines setup records for materials, plate and pipe geometry, welds, probe placement, sizing
 * curves, sound velocities, a version stamp and total focusing method capture settings, all as
 * public-field classes built around value equality. Composite types compare their parts by calling
 * static object.Equals, which handles nulls and then reaches the part's own Equals, or
 * SequenceEqual, which uses each element's IEquatable Equals. Doubles are compared with
 * AreApproximatelyEqual, either at 1e-14 or at the library's default tolerance, except
 * SoundVelocitySetup, which compares its double exactly. Enums, integers and booleans are compared
 * exactly. The Clone methods on the total focusing method types return copies whose lists can be
 * edited without changing the source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R38.Setup.Enums;
using BusinessSetupHistory.V1_0R38.Setup.TotalFocusingMethod;
// ReSharper disable InconsistentNaming

namespace BusinessSetupHistory.V1_0R38.Setup
{
    /// <summary>
    /// Material properties compared field by field. Key takes no part in the comparison, so two
    /// materials with different keys but the same numbers are equal.
    /// </summary>
    public class MaterialSetup : IEquatable<MaterialSetup>
    {
        public string Key;
        public double LongitudinalWaveVelocity;
        /// <summary>
        /// Null means no shear velocity is given. Equals treats two unset values as a match, and a
        /// set value against an unset one as a mismatch.
        /// </summary>
        public double? ShearWaveVelocity;
        public double Density;
        public double LongitudinalWaveAttenuationCoefficient;
        public double ShearWaveAttenuationCoefficient;

        public bool Equals(MaterialSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // A difference in whether a shear velocity is present is rejected before any number is
            // compared. Each remaining double must agree within 1e-14.
            if (ShearWaveVelocity.HasValue != other.ShearWaveVelocity.HasValue
                || !LongitudinalWaveVelocity.AreApproximatelyEqual(other.LongitudinalWaveVelocity, 1e-14)
                || !Density.AreApproximatelyEqual(other.Density, 1e-14)
                || !LongitudinalWaveAttenuationCoefficient.AreApproximatelyEqual(other.LongitudinalWaveAttenuationCoefficient, 1e-14)
                || !ShearWaveAttenuationCoefficient.AreApproximatelyEqual(other.ShearWaveAttenuationCoefficient, 1e-14))
            {
                return false;
            }

            // This is reached only when both sides have a shear velocity or both lack one, so the
            // two HasValue tests succeed exactly when both are null. Otherwise the two values must
            // agree within 1e-14.
            return !ShearWaveVelocity.HasValue || !other.ShearWaveVelocity.HasValue || ShearWaveVelocity.Value.AreApproximatelyEqual(other.ShearWaveVelocity.Value, 1e-14);
        }

        /// <summary>
        /// The as cast gives null for any other type, and the typed Equals turns that null into
        /// false.
        /// </summary>
        public override bool Equals(object other)
        {
            return Equals(other as MaterialSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// Holds the probe placements. Equality ignores the order in which the placements were added.
    /// </summary>
    public class MechanicalSetup : IEquatable<MechanicalSetup>
    {
        public List<ProbePositioningSetup> ProbePositioningSetups = new List<ProbePositioningSetup>();

        public bool Equals(MechanicalSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Both lists are sorted by connector, and within a connector transmitters (IsReceiver
            // false) come before receivers, so SequenceEqual lines up matching entries. For
            // example, [(2, receiver), (1, transmitter)] and [(1, transmitter), (2, receiver)]
            // compare as equal. OrderBy is stable, so entries with the same connector and role
            // keep their list order. Neither list may be null.
            var thisProbePositioningSetups = ProbePositioningSetups
                .OrderBy(p => p.ConnectorIdentifier)
                .ThenBy(p => p.IsReceiver);

            var otherProbePositioningSetups = other.ProbePositioningSetups
                .OrderBy(p => p.ConnectorIdentifier)
                .ThenBy(p => p.IsReceiver);

            // SequenceEqual also requires equal counts, and it compares each pair with
            // ProbePositioningSetup.Equals.
            if (!thisProbePositioningSetups.SequenceEqual(otherProbePositioningSetups))
            {
                return false;
            }

            return true;
        }

        public override bool Equals(object other)
        {
            return Equals(other as MechanicalSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// Pipe geometry with its material, weld and counterbores. A null Weld matches only another
    /// null Weld.
    /// </summary>
    public class PipeSetup : IEquatable<PipeSetup>
    {
        public MaterialSetup Material = new MaterialSetup();
        public List<CounterboreSetup> Counterbores = new List<CounterboreSetup>();
        public double InnerRadius;
        public double OuterRadius;
        public double Length;
        public double AngularOpening;
        public ScanOrientation ScanOrientation;
        public WeldSetup Weld;

        public bool Equals(PipeSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Static object.Equals handles a null Material or Weld before calling their Equals.
            // Counterbores must be non-null on both sides and must match in order, each element
            // compared by CounterboreSetup's own equality.
            return Equals(Material, other.Material)
                && InnerRadius.AreApproximatelyEqual(other.InnerRadius, 1e-14)
                && OuterRadius.AreApproximatelyEqual(other.OuterRadius, 1e-14)
                && Length.AreApproximatelyEqual(other.Length, 1e-14)
                && AngularOpening.AreApproximatelyEqual(other.AngularOpening, 1e-14)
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
            // Only the counterbore count and the exactly compared scan orientation go into the
            // hash, because values compared within a tolerance cannot be hashed consistently. For
            // example, two counterbores give 2 * 397 = 794, which is then XORed with the
            // orientation's hash. unchecked lets the multiplication wrap instead of throwing.
            unchecked { return ((Counterbores == null ? 0 : Counterbores.Count) * 397) ^ ScanOrientation.GetHashCode(); }
        }
    }

    /// <summary>
    /// Flat-plate counterpart of PipeSetup, with thickness, length and width in place of radii,
    /// opening and scan orientation.
    /// </summary>
    public class PlateSetup : IEquatable<PlateSetup>
    {
        public MaterialSetup Material = new MaterialSetup();
        public List<CounterboreSetup> Counterbores = new List<CounterboreSetup>();
        public double Thickness;
        public double Length;
        public double Width;
        public WeldSetup Weld;

        public bool Equals(PlateSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Equals(Material, other.Material)
                && Thickness.AreApproximatelyEqual(other.Thickness, 1e-14)
                && Length.AreApproximatelyEqual(other.Length, 1e-14)
                && Width.AreApproximatelyEqual(other.Width, 1e-14)
                && Equals(Weld, other.Weld)
                && Counterbores.SequenceEqual(other.Counterbores);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PlateSetup);
        }

        public override int GetHashCode()
        {
            // The counterbore count is the only value that equal plates are sure to share exactly,
            // so it alone forms the hash. A plate with no counterbores hashes to 0.
            return Counterbores == null ? 0 : Counterbores.Count;
        }
    }

    /// <summary>
    /// One probe placement. MechanicalSetup sorts placements by ConnectorIdentifier and IsReceiver
    /// before comparing them.
    /// </summary>
    public class ProbePositioningSetup : IEquatable<ProbePositioningSetup>
    {
        public uint ConnectorIdentifier;
        public double ScanOffset;
        public double IndexOffset;
        public double SkewAngle;
        public bool IsReceiver;

        public bool Equals(ProbePositioningSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Connector and role are compared exactly, offsets and skew within 1e-14.
            return ConnectorIdentifier == other.ConnectorIdentifier
                   && ScanOffset.AreApproximatelyEqual(other.ScanOffset, 1e-14)
                   && IndexOffset.AreApproximatelyEqual(other.IndexOffset, 1e-14)
                   && SkewAngle.AreApproximatelyEqual(other.SkewAngle, 1e-14)
                   && IsReceiver == other.IsReceiver;
        }

        public override bool Equals(object other)
        {
            return Equals(other as ProbePositioningSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// A curve of time/value points tied to a section index.
    /// </summary>
    public class SizingCurveSetup : IEquatable<SizingCurveSetup>
    {
        public List<SizingPointSetup> Points = new List<SizingPointSetup>();
        public int SectionIndex;

        public bool Equals(SizingCurveSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Points are compared in order with SizingPointSetup.Equals, so the same points listed
            // in a different order make the curves unequal.
            return SectionIndex == other.SectionIndex && Points.SequenceEqual(other.Points);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as SizingCurveSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public class SizingPointSetup : IEquatable<SizingPointSetup>
    {
        public double Time;
        public double Value;

        public bool Equals(SizingPointSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Unlike most types here, this uses the library's default tolerance instead of 1e-14.
            return Time.AreApproximatelyEqual(other.Time) && Value.AreApproximatelyEqual(other.Value);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as SizingPointSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public class SoundVelocitySetup : IEquatable<SoundVelocitySetup>
    {
        public WaveType WaveType;
        public double TotalVelocity;

        public bool Equals(SoundVelocitySetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // TotalVelocity is compared exactly with double.Equals, not within a tolerance, so
            // 5900.0 and 5900.0000001 differ. AreSameVelocities relies on this comparison for
            // velocities of the same wave type.
            return WaveType == other.WaveType && TotalVelocity.Equals(other.TotalVelocity);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as SoundVelocitySetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public class SpecimenSetup : IEquatable<SpecimenSetup>
    {
        public PartType PartType;
        public PlateSetup Plate;
        public PipeSetup Pipe;
        public BarSetup Bar;

        public bool Equals(SpecimenSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // All three shapes are compared whatever PartType says. A Pipe left set on one side
            // and null on the other therefore makes two plate specimens unequal. Static
            // object.Equals treats two nulls as equal.
            return PartType == other.PartType && Equals(Plate, other.Plate) && Equals(Pipe, other.Pipe) && Equals(Bar, other.Bar);
        }

        public override bool Equals(object other)
        {
            return Equals(other as SpecimenSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// Four-part version stamp that is compared and hashed exactly on all of its fields.
    /// </summary>
    public class Version : IEquatable<Version>
    {
        public enum BuildType
        {
            D = 0,
            A = 1,
            B = 2,
            R = 3,
        }

        public byte Major;
        public byte Minor;
        public BuildType Type;
        public byte Build;

        public Version()
        {
        }

        /// <summary>
        /// Copies all four fields. other must not be null.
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
            // XOR of the four fields. For example, 1, 0, R (3) and 38 give 1 ^ 0 ^ 3 ^ 38 = 36,
            // and versions whose fields XOR to the same value share a hash.
            return Major ^ Minor ^ (int)Type ^ Build;
        }

        public override bool Equals(object other)
        {
            return Equals(other as Version);
        }

        public bool Equals(Version version)
        {
            if (version == null)
            {
                return false;
            }

            if (ReferenceEquals(this, version))
            {
                return true;
            }

            return Major == version.Major && Minor == version.Minor && Type == version.Type && Build == version.Build;
        }

        public override string ToString()
        {
            // Writes the enum member name, so Major 1, Minor 0, Type R and Build 38 give
            // "V1_0R38".
            return $"V{Major}_{Minor}{Type}{Build}";
        }
    }

    /// <summary>
    /// A weld section described only by its height.
    /// </summary>
    public class WeldSectionSetup : IEquatable<WeldSectionSetup>
    {
        public double Height;

        public bool Equals(WeldSectionSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Height.AreApproximatelyEqual(other.Height, 1e-14);
        }

        public override bool Equals(object other)
        {
            return Equals(other as WeldSectionSetup);
        }

        public override int GetHashCode()
        {
            // Equality uses a tolerance on Height, so every instance shares one hash code.
            return 0;
        }
    }

    /// <summary>
    /// Weld geometry and material made of exactly compared enums, tolerant dimensions and four
    /// nested sections.
    /// </summary>
    public class WeldSetup : IEquatable<WeldSetup>
    {
        public MaterialSetup Material = new MaterialSetup();
        public WeldType WeldType;
        public WeldSymmetry WeldSymmetry;
        public double Offset;
        public double HazWidth;
        public double CapWidth;
        public double CapHeight;
        public AngularWeldSectionSetup Fill = new AngularWeldSectionSetup();
        public AngularWeldSectionSetup HotPass = new AngularWeldSectionSetup();
        public WeldSectionSetup LandForCrossPenetration = new WeldSectionSetup();
        public AngularWeldSectionSetup Root = new AngularWeldSectionSetup();

        public bool Equals(WeldSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Nested sections are compared through static object.Equals, so a null section matches
            // only another null. Fill, HotPass and Root rely on AngularWeldSectionSetup's own
            // equality.
            return Equals(Material, other.Material)
                && WeldType == other.WeldType
                && WeldSymmetry == other.WeldSymmetry
                && Offset.AreApproximatelyEqual(other.Offset, 1e-14)
                && HazWidth.AreApproximatelyEqual(other.HazWidth, 1e-14)
                && CapWidth.AreApproximatelyEqual(other.CapWidth, 1e-14)
                && CapHeight.AreApproximatelyEqual(other.CapHeight, 1e-14)
                && Equals(Fill, other.Fill)
                && Equals(HotPass, other.HotPass)
                && Equals(LandForCrossPenetration, other.LandForCrossPenetration)
                && Equals(Root, other.Root);
        }

        public override bool Equals(object other)
        {
            return Equals(other as WeldSetup);
        }

        public override int GetHashCode()
        {
            // Only the exactly compared enums are hashed; the dimensions match within a tolerance.
            return unchecked((WeldType.GetHashCode() * 397) ^ WeldSymmetry.GetHashCode());
        }
    }
}

namespace BusinessSetupHistory.V1_0R38.Setup.TotalFocusingMethod
{
    /// <summary>
    /// Capture settings for one connector. Context groups can refer to these settings by Identifier
    /// through their FullMatrixCaptureSettingsIdentifier field.
    /// </summary>
    public class FullMatrixCaptureSettingsSetup : IEquatable<FullMatrixCaptureSettingsSetup>
    {
        public int Identifier;
        public double AnalogGain;
        public uint ConnectorIdentifier;
        public FilterSetup Filter = new FilterSetup();
        public double PulseWidth;
        public double PulserFrequency;
        public List<int> Pulsers;
        public List<int> Receivers;
        public bool TFMEnvelopeEnabled;
        public TxMatrixSparsityType TxMatrixSparsity;
        public bool Equals(FullMatrixCaptureSettingsSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Gain, pulse width and frequency are compared with the default tolerance. Pulsers and
            // Receivers are equal when both are null, or when both are non-null with the same
            // elements in the same order. Filter is dereferenced last and must not be null on this
            // side.
            return Identifier == other.Identifier
                   && AnalogGain.AreApproximatelyEqual(other.AnalogGain)
                   && ConnectorIdentifier == other.ConnectorIdentifier
                   && PulseWidth.AreApproximatelyEqual(other.PulseWidth)
                   && PulserFrequency.AreApproximatelyEqual(other.PulserFrequency)
                   && (Pulsers == null ? other.Pulsers == null : other.Pulsers != null && Pulsers.SequenceEqual(other.Pulsers))
                   && (Receivers == null ? other.Receivers == null : other.Receivers != null && Receivers.SequenceEqual(other.Receivers))
                   && TFMEnvelopeEnabled == other.TFMEnvelopeEnabled
                   && TxMatrixSparsity == other.TxMatrixSparsity
                   && Filter.Equals(other.Filter)
                ;
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Requires the exact runtime type, so through this overload a derived-class instance
            // never equals a base-class instance, even though the typed Equals would accept it.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((FullMatrixCaptureSettingsSetup)obj);
        }

        public override int GetHashCode()
        {
            // Identifier alone forms the hash. Equal settings share it because Identifier is
            // compared exactly.
            return Identifier;
        }
    }

    /// <summary>
    /// Holds the capture settings list and the context group list. The constructor starts both as
    /// empty lists.
    /// </summary>
    public class FullMatrixCaptureTechnologySetup : IEquatable<FullMatrixCaptureTechnologySetup>
    {
        public List<FullMatrixCaptureSettingsSetup> SettingsSetups;
        public List<TotalFocusingMethodContextGroupSetups> ContextGroupSetups;

        public FullMatrixCaptureTechnologySetup()
        {
            SettingsSetups = new List<FullMatrixCaptureSettingsSetup>();
            ContextGroupSetups = new List<TotalFocusingMethodContextGroupSetups>();
        }

        public bool Equals(FullMatrixCaptureTechnologySetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Both lists are compared in order, element by element, so reordering either list
            // breaks equality. The lists on the other side must not be null.
            return SettingsSetups.SequenceEqual(other.SettingsSetups) && ContextGroupSetups.SequenceEqual(other.ContextGroupSetups);
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((FullMatrixCaptureTechnologySetup)obj);
        }

        public override int GetHashCode()
        {
            // Hash built from the two list counts. For example, 3 settings and 2 groups give (3 *
            // 397) ^ 2 = 1191 ^ 2 = 1189.
            unchecked { return ((SettingsSetups == null ? 0 : SettingsSetups.Count) * 397) ^ (ContextGroupSetups == null ? 0 : ContextGroupSetups.Count); }
        }
    }

    /// <summary>
    /// Computation zone over the scan, index and depth axes, each given as a minimum, a step and a
    /// maximum.
    /// </summary>
    public class TotalFocusingMethodComputationZoneSetup : IEquatable<TotalFocusingMethodComputationZoneSetup>
    {
        public double ScanOffsetIntervalMin;
        public double ScanOffsetIntervalStep;
        public double ScanoffsetIntervalMax;
        public double IndexOffsetIntervalMin;
        public double IndexOffsetIntervalStep;
        public double IndexOffsetIntervalMax;
        public double DepthOffsetIntervalMin;
        public double DepthOffsetIntervalStep;
        public double DepthOffsetIntervalMax;

        public bool Equals(TotalFocusingMethodComputationZoneSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // All nine values are compared with the library's default tolerance.
            return ScanOffsetIntervalMin.AreApproximatelyEqual(other.ScanOffsetIntervalMin)
                   && ScanOffsetIntervalStep.AreApproximatelyEqual(other.ScanOffsetIntervalStep)
                   && ScanoffsetIntervalMax.AreApproximatelyEqual(other.ScanoffsetIntervalMax)
                   && IndexOffsetIntervalMin.AreApproximatelyEqual(other.IndexOffsetIntervalMin)
                   && IndexOffsetIntervalStep.AreApproximatelyEqual(other.IndexOffsetIntervalStep)
                   && IndexOffsetIntervalMax.AreApproximatelyEqual(other.IndexOffsetIntervalMax)
                   && DepthOffsetIntervalMin.AreApproximatelyEqual(other.DepthOffsetIntervalMin)
                   && DepthOffsetIntervalStep.AreApproximatelyEqual(other.DepthOffsetIntervalStep)
                   && DepthOffsetIntervalMax.AreApproximatelyEqual(other.DepthOffsetIntervalMax);
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((TotalFocusingMethodComputationZoneSetup)obj);
        }

        public override int GetHashCode()
        {
            // Folds the nine exact double hashes together by multiplying by 397 and XORing.
            // unchecked lets overflow wrap.
            unchecked
            {
                int hashCode = ScanOffsetIntervalMin.GetHashCode();
                hashCode = (hashCode * 397) ^ ScanOffsetIntervalStep.GetHashCode();
                hashCode = (hashCode * 397) ^ ScanoffsetIntervalMax.GetHashCode();
                hashCode = (hashCode * 397) ^ IndexOffsetIntervalMin.GetHashCode();
                hashCode = (hashCode * 397) ^ IndexOffsetIntervalStep.GetHashCode();
                hashCode = (hashCode * 397) ^ IndexOffsetIntervalMax.GetHashCode();
                hashCode = (hashCode * 397) ^ DepthOffsetIntervalMin.GetHashCode();
                hashCode = (hashCode * 397) ^ DepthOffsetIntervalStep.GetHashCode();
                hashCode = (hashCode * 397) ^ DepthOffsetIntervalMax.GetHashCode();
                return hashCode;
            }
        }

        public TotalFocusingMethodComputationZoneSetup Clone()
        {
            // Every field is a double, so the memberwise copy shares nothing with the source.
            return MemberwiseClone() as TotalFocusingMethodComputationZoneSetup;
        }
    }

    /// <summary>
    /// One total focusing method group: its contexts, computation zone, element lists, wave types,
    /// gains, velocities and gain map, plus a compliance setup.
    /// </summary>
    public class TotalFocusingMethodContextGroupSetups : IEquatable<TotalFocusingMethodContextGroupSetups>
    {
        public int Identifier;
        public double IndexOffset;
        public List<TotalFocusingMethodContextSetup> ContextSetups;
        public TotalFocusingMethodComputationZoneSetup ComputationZoneSetup;
        public int FullMatrixCaptureSettingsIdentifier;
        public List<int> Pulsers;
        public List<int> Receivers;
        public RectificationType RectificationType;
        public List<WaveType> WaveTypesInTransmission;
        public List<WaveType> WaveTypesInReception;
        public TotalFocusingMethodInspectionTechnique InspectionTechnique;
        public double Gain;
        public bool HasAReferenceGain;
        public double ReferenceGain;
        public double SoftGain;
        public List<SoundVelocitySetup> SoundVelocities;
        public double ScattererAngle;
        public bool IsScattererDirectional;
        public bool TCGAIMEnabled;
        public List<double[]> TCGAIMGainMap;

        public ComplianceSetup ComplianceSetup;

        public bool Equals(TotalFocusingMethodContextGroupSetups other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Lists are compared in order, so the same pulsers in a different order make the groups unequal.
            var hasSameContexts = Identifier == other.Identifier
                                  && IndexOffset.AreApproximatelyEqual(other.IndexOffset)
                                  && AreSameSequences(ContextSetups, other.ContextSetups)
                                  && Equals(ComputationZoneSetup, other.ComputationZoneSetup)
                                  && Equals(FullMatrixCaptureSettingsIdentifier, other.FullMatrixCaptureSettingsIdentifier)
                                  && AreSameSequences(Pulsers, other.Pulsers)
                                  && AreSameSequences(Receivers, other.Receivers)
                                  && RectificationType == other.RectificationType
                                  && AreSameSequences(WaveTypesInTransmission, other.WaveTypesInTransmission)
                                  && AreSameSequences(WaveTypesInReception, other.WaveTypesInReception)
                                  && InspectionTechnique == other.InspectionTechnique
                                  && Gain.AreApproximatelyEqual(other.Gain)
                                  && SoftGain.AreApproximatelyEqual(other.SoftGain)
                                  && HasAReferenceGain == other.HasAReferenceGain
                                  && AreSameVelocities(SoundVelocities, other.SoundVelocities)
                                  && ScattererAngle.AreApproximatelyEqual(other.ScattererAngle)
                                  && IsScattererDirectional == other.IsScattererDirectional
                                  && this.TCGAIMEnabled == other.TCGAIMEnabled
                                  && this.AreSameGainMaps(this.TCGAIMGainMap, other.TCGAIMGainMap)
                                  && Equals(ComplianceSetup, other.ComplianceSetup);

            // HasAReferenceGain already had to match above, so ReferenceGain is checked only when
            // both groups have one, within 1e-14. For example, two groups with the flag false and
            // ReferenceGain 3 and 5 are still equal.
            if (HasAReferenceGain && other.HasAReferenceGain)
            {
                hasSameContexts = hasSameContexts
                                  && this.ReferenceGain.AreApproximatelyEqual(other.ReferenceGain, 1e-14);
            }

            return hasSameContexts;
        }

        /// <summary>
        /// Null-aware ordered comparison. Two nulls are equal and a single null is not. Otherwise
        /// the elements must match position by position under their default equality.
        /// </summary>
        private static bool AreSameSequences<T>(IEnumerable<T> first, IEnumerable<T> second)
        {
            if (first == null || second == null)
            {
                return first == null && second == null;
            }

            return first.SequenceEqual(second);
        }

        /// <summary>
        /// Lenient velocity match, unlike the ordered comparisons used for the other lists.
        /// </summary>
        private static bool AreSameVelocities(IReadOnlyList<SoundVelocitySetup> list1, IReadOnlyList<SoundVelocitySetup> list2)
        {
            // A missing or empty list on either side counts as a match, so an empty list equals
            // any velocity list.
            if (list1 == null || list1.Count == 0 || list2 == null || list2.Count == 0)
            {
                return true;
            }

            foreach (var velocity1 in list1)
            {
                // Each velocity in list1 is checked against the first entry in list2 with the same
                // wave type. A wave type found in only one list is ignored: if list1 and list2
                // hold different wave types, the result is true. Later duplicates of a wave type
                // in list2 are never looked at.
                var velocity2 = list2.FirstOrDefault(v => v.WaveType == velocity1.WaveType);
                if (velocity2 != null && !velocity1.Equals(velocity2))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Compares the gain maps row by row. Both null is a match and one null is not. After that,
        /// the row count, each row's length and each value within the default tolerance must all
        /// agree.
        /// </summary>
        private bool AreSameGainMaps(List<double[]> gainMap1, List<double[]> gainMap2)
        {
            if (gainMap1 == null && gainMap2 == null)
            {
                return true;
            }

            if (gainMap1 == null || gainMap2 == null)
            {
                return false;
            }

            if (gainMap1.Count != gainMap2.Count)
            {
                return false;
            }

            for (var i = 0; i < gainMap1.Count; i++)
            {
                var d1 = gainMap1[i];
                var d2 = gainMap2[i];

                if (d1.Length != d2.Length)
                {
                    return false;
                }

                for (var j = 0; j < d1.Length; j++)
                {
                    if (!d1[j].AreApproximatelyEqual(d2[j]))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((TotalFocusingMethodContextGroupSetups)obj);
        }

        public override int GetHashCode()
        {
            return this.Identifier;
        }

        /// <summary>
        /// Copies the group so that the copy's lists and nested contexts can be changed without
        /// affecting this instance. Passing an identifier renumbers the copy: Clone(7) sets
        /// Identifier to 7, while Clone() keeps the current one.
        /// </summary>
        public TotalFocusingMethodContextGroupSetups Clone(int? identifier = null)
        {
            // MemberwiseClone copies the value fields and at first shares every reference. The
            // steps below replace the shared lists with new ones.
            var clone = this.MemberwiseClone() as TotalFocusingMethodContextGroupSetups;

            if (identifier != null)
            {
                clone.Identifier = identifier.Value;
            }

            if (ContextSetups != null)
            {
                clone.ContextSetups = new List<TotalFocusingMethodContextSetup>();
                foreach (var contextSetup in ContextSetups)
                {
                    // Each context is cloned, so editing the copy's contexts leaves the source's
                    // contexts unchanged.
                    var cloneContext = contextSetup.Clone();
                    clone.ContextSetups.Add(cloneContext);
                }
            }

            // A null zone stays null, and a present zone becomes an independent copy.
            clone.ComputationZoneSetup = ComputationZoneSetup?.Clone();

            if (Pulsers != null)
            {
                clone.Pulsers = new List<int>(Pulsers);
            }

            if (this.Receivers != null)
            {
                clone.Receivers = new List<int>(this.Receivers);
            }

            if (this.WaveTypesInTransmission != null)
            {
                clone.WaveTypesInTransmission = new List<WaveType>(this.WaveTypesInTransmission);
            }

            if (this.WaveTypesInReception != null)
            {
                clone.WaveTypesInReception = new List<WaveType>(this.WaveTypesInReception);
            }

            if (this.SoundVelocities != null)
            {
                // The new list still holds the same SoundVelocitySetup objects, so a change to a
                // velocity object is seen by both groups. Only adding or removing entries is
                // independent.
                clone.SoundVelocities = new List<SoundVelocitySetup>(this.SoundVelocities);
            }

            if (this.TCGAIMGainMap != null)
            {
                // Each row array is cloned so the two maps share no storage. A null row stays
                // null.
                clone.TCGAIMGainMap = this.TCGAIMGainMap.Select(row => (double[])row?.Clone()).ToList();
            }

            // ComplianceSetup is not copied here, so the clone keeps the same reference as this
            // instance.
            return clone;
        }
    }

    /// <summary>
    /// One context: its position, depth window and gain offset.
    /// </summary>
    public class TotalFocusingMethodContextSetup : IEquatable<TotalFocusingMethodContextSetup>
    {
        public int Identifier;
        public double ScanOffset;
        public double IndexOffset;
        public double DepthOffsetIntervalMin;
        public double DepthOffsetIntervalMax;
        public double GainOffset;

        public bool Equals(TotalFocusingMethodContextSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Identifier is compared exactly, the rest with the default tolerance.
            return Identifier == other.Identifier
                   && ScanOffset.AreApproximatelyEqual(other.ScanOffset)
                   && IndexOffset.AreApproximatelyEqual(other.IndexOffset)
                   && DepthOffsetIntervalMin.AreApproximatelyEqual(other.DepthOffsetIntervalMin)
                   && DepthOffsetIntervalMax.AreApproximatelyEqual(other.DepthOffsetIntervalMax)
                   && GainOffset.AreApproximatelyEqual(other.GainOffset);
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((TotalFocusingMethodContextSetup)obj);
        }

        public override int GetHashCode()
        {
            // Only Identifier is hashed, since Equals compares the doubles within a tolerance.
            return Identifier.GetHashCode();
        }

        public TotalFocusingMethodContextSetup Clone()
        {
            // Every field is a value type, so the shallow copy shares nothing with the source.
            return MemberwiseClone() as TotalFocusingMethodContextSetup;
        }
    }
}
