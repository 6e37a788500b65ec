/*
 * Holds the sections of a model setup as classes with public fields, which XmlSerializer writes
 * out through ModelSetup.ToString. Each section defines value equality and its own Clone.
 * ModelSetup is the root. Its comparisons go down into each section's Equals, compare lists
 * element by element in order, and compare doubles with an approximate comparison instead of exact
 * equality. There are two comparison modes: the strict Equals, and EqualsWithExclusions, which
 * leaves out the save timestamp and the software and hardware sections. ModelSetup.Clone copies
 * section by section and then checks the copy with the strict Equals, so each compared section's
 * Clone has to carry every field its Equals looks at.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using ModelSetupHistory.V1_0R28.Setup.Enums;
using ModelSetupHistory.V1_0R28.Setup.Layout;

namespace ModelSetupHistory.V1_0R28.Setup
{
    /// <summary>
    /// A-scan display options: every field is compared exactly, hashed, and copied by plain
    /// assignment.
    /// </summary>
    public class AscanSetup : IEquatable<AscanSetup>
    {
        public AscanAppearanceType Appearance;
        public bool ShowReadings;
        public bool ShowEnvelope;
        public bool ShowReferenceAmplitude;
        public bool ShowGrid;
        public int UltrasoundCellQuantity;
        public int AmplitudeCellQuantity;
        public AscanGridColorType GridColor;

        /// <summary>
        /// A null argument gives false and the same instance gives true, before the eight fields
        /// are compared in declaration order with short-circuiting.
        /// </summary>
        public bool Equals(AscanSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            return Appearance == other.Appearance &&
                   ShowReadings == other.ShowReadings &&
                   ShowEnvelope == other.ShowEnvelope &&
                   ShowReferenceAmplitude == other.ShowReferenceAmplitude &&
                   ShowGrid == other.ShowGrid &&
                   UltrasoundCellQuantity == other.UltrasoundCellQuantity &&
                   AmplitudeCellQuantity == other.AmplitudeCellQuantity &&
                   GridColor == other.GridColor;
        }

        public override bool Equals(object other)
        {
            return Equals(other as AscanSetup);
        }

        /// <summary>
        /// Starts from 17 and, for each field, multiplies the running value by 23 and adds the
        /// field's hash. Unchecked lets large products wrap around instead of throwing. Objects
        /// that Equals accepts have identical fields, so they get identical hashes.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                hash = hash * 23 + Appearance.GetHashCode();
                hash = hash * 23 + ShowReadings.GetHashCode();
                hash = hash * 23 + ShowEnvelope.GetHashCode();
                hash = hash * 23 + ShowReferenceAmplitude.GetHashCode();
                hash = hash * 23 + ShowGrid.GetHashCode();
                hash = hash * 23 + UltrasoundCellQuantity.GetHashCode();
                hash = hash * 23 + AmplitudeCellQuantity.GetHashCode();
                hash = hash * 23 + GridColor.GetHashCode();
                return hash;
            }
        }

        /// <summary>
        /// Each field is assigned into a new instance, so later assignments to the copy's fields
        /// leave this one unchanged.
        /// </summary>
        public AscanSetup Clone()
        {
            return new AscanSetup
            {
                Appearance = Appearance, ShowReadings = ShowReadings, ShowEnvelope = ShowEnvelope,
                ShowReferenceAmplitude = ShowReferenceAmplitude, ShowGrid = ShowGrid,
                UltrasoundCellQuantity = UltrasoundCellQuantity, AmplitudeCellQuantity = AmplitudeCellQuantity,
                GridColor = GridColor
            };
        }
    }

    /// <summary>
    /// Wraps the single-element connector setup and hands equality, hashing and copying to that
    /// nested object.
    /// </summary>
    public class ConventionalTechnologySetup
    {
        /// <summary>
        /// Set by the initializer because Clone calls SingleElementConnectorSetup.Clone without a
        /// null check.
        /// </summary>
        public SingleElementConnectorSetup SingleElementConnectorSetup = new SingleElementConnectorSetup();

        public bool Equals(ConventionalTechnologySetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            // With two arguments this call resolves to the static object.Equals. Two null
            // connectors match, one null connector fails, and otherwise the connector's own Equals
            // decides.
            return Equals(SingleElementConnectorSetup, other.SingleElementConnectorSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as ConventionalTechnologySetup);
        }

        public override int GetHashCode()
        {
            // Hashes only the number of probe assemblies. The null-conditional chain yields 0 when
            // the connector or its list is missing.
            return SingleElementConnectorSetup?.ProbeAssembliesSetup?.Count ?? 0;
        }

        public ConventionalTechnologySetup Clone()
        {
            return new ConventionalTechnologySetup
            {
                SingleElementConnectorSetup = SingleElementConnectorSetup.Clone()
            };
        }
    }

    /// <summary>
    /// Three flags plus an optional gate, stored as one entry of a group's CScanSources list and
    /// compared field by field.
    /// </summary>
    public class CScanSourceSetup : IEquatable<CScanSourceSetup>
    {
        public bool IsThickness;
        public bool IsPosition;
        public bool IsAmplitude;
        /// <summary>
        /// Nullable, so "no gate" is a value of its own. The lifted == in Equals treats two nulls
        /// as equal and null against a set gate as different.
        /// </summary>
        public GateID? Gate;

        public bool Equals(CScanSourceSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            return IsThickness == other.IsThickness &&
                   IsPosition == other.IsPosition &&
                   IsAmplitude == other.IsAmplitude &&
                   Gate == other.Gate;
        }

        /// <summary>
        /// Requires the exact runtime type, so through this overload a derived-class instance never
        /// equals a base instance.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            if (ReferenceEquals(this, obj)) return true;
            return obj.GetType() == GetType() && Equals((CScanSourceSetup)obj);
        }

        /// <summary>
        /// Each step multiplies by 397 and XORs in the next field. A null Nullable hashes to 0 and
        /// false hashes to 0, so all flags false with no gate gives 0. With only IsThickness true,
        /// the value goes 1 → 397 → 157609 → 62570773.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = IsThickness.GetHashCode();
                hashCode = (hashCode * 397) ^ IsPosition.GetHashCode();
                hashCode = (hashCode * 397) ^ IsAmplitude.GetHashCode();
                hashCode = (hashCode * 397) ^ Gate.GetHashCode();
                return hashCode;
            }
        }

        public CScanSourceSetup Clone()
        {
            return new CScanSourceSetup
            {
                IsThickness = IsThickness,
                IsPosition = IsPosition,
                IsAmplitude = IsAmplitude,
                Gate = Gate
            };
        }
    }

    /// <summary>
    /// Cursor display settings: a moving mode and two visibility flags, compared exactly.
    /// </summary>
    public class CursorsSetup : IEquatable<CursorsSetup>
    {
        public CursorMovingMode MovingMode;
        public bool ShowCursor;
        public bool ShowCursorValues;

        public bool Equals(CursorsSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            return MovingMode == other.MovingMode &&
                   ShowCursor == other.ShowCursor &&
                   ShowCursorValues == other.ShowCursorValues;
        }

        public override bool Equals(object other)
        {
            return Equals(other as CursorsSetup);
        }

        /// <summary>
        /// Uses the same 17/23 scheme as AscanSetup. Take MovingMode hashing to 0, ShowCursor true
        /// and ShowCursorValues false: 17 → 391 → 8994 → 206862.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                hash = hash * 23 + MovingMode.GetHashCode();
                hash = hash * 23 + ShowCursor.GetHashCode();
                hash = hash * 23 + ShowCursorValues.GetHashCode();
                return hash;
            }
        }

        public CursorsSetup Clone()
        {
            return new CursorsSetup { MovingMode = MovingMode, ShowCursor = ShowCursor, ShowCursorValues = ShowCursorValues };
        }
    }

    /// <summary>
    /// Two-dimensional point with approximately compared coordinates. It neither implements
    /// IEquatable nor overrides Equals(object), so only callers that reach this typed overload, as
    /// SetupSegment does, get value comparison.
    /// </summary>
    public class SetupPoint
    {
        public double X;
        public double Y;

        public bool Equals(SetupPoint other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            // The exact-type check means a point of a derived type never matches a base point.
            if (other.GetType() != GetType()) return false;
            // No precision argument is passed, so the library's default tolerance applies.
            // FormationSetup and GeneralDisplaySetup instead pass ModelSetup.DoublePrecision.
            return BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(X, other.X) &&
                   BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Y, other.Y);
        }
    }

    /// <summary>
    /// Three-dimensional point used for the weld overlay's scale and translations. Each coordinate
    /// is compared approximately, with the same exact-type rule as SetupPoint.
    /// </summary>
    public class SetupVector : IEquatable<SetupVector>
    {
        public double X;
        public double Y;
        public double Z;

        public bool Equals(SetupVector other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            if (other.GetType() != GetType()) return false;
            return BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(X, other.X) &&
                   BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Y, other.Y) &&
                   BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Z, other.Z);
        }
    }

    /// <summary>
    /// One piece of a weld overlay outline: two points plus an optional centre, radius and circle
    /// flag. Which members are set can vary, and Equals requires the same members to be set on both
    /// sides.
    /// </summary>
    public class SetupSegment : IEquatable<SetupSegment>
    {
        public SetupPoint FirstPoint;
        public SetupPoint SecondPoint;

        public SetupPoint Center;
        public double? Radius;
        public bool? IsCircle;

        public bool Equals(SetupSegment other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            if (other.GetType() != GetType()) return false;
            // These pairs reject segments where a member is null on one side only, for example
            // Radius null here and 2.5 on the other side. After them, each member is either null
            // on both sides or set on both.
            if (FirstPoint == null && other.FirstPoint != null) return false;
            if (other.FirstPoint == null && FirstPoint != null) return false;
            if (SecondPoint == null && other.SecondPoint != null) return false;
            if (other.SecondPoint == null && SecondPoint != null) return false;
            if (Center == null && other.Center != null) return false;
            if (other.Center == null && Center != null) return false;
            if (Radius == null && other.Radius != null) return false;
            if (other.Radius == null && Radius != null) return false;
            if (IsCircle == null && other.IsCircle != null) return false;
            if (other.IsCircle == null && IsCircle != null) return false;

            // Since the null patterns already agree, checking only this side for null is enough
            // before each member comparison. IsCircle uses lifted ==, so null matches null and
            // true differs from false.
            return (FirstPoint == null || FirstPoint.Equals(other.FirstPoint)) &&
                   (SecondPoint == null || SecondPoint.Equals(other.SecondPoint)) &&
                   (Center == null || Center.Equals(other.Center)) &&
                   (Radius == null || BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Radius, other.Radius)) &&
                   IsCircle == other.IsCircle;
        }
    }

    /// <summary>
    /// Outline and placement of a custom weld overlay: an ordered segment array, width, thickness,
    /// scale, rotation and three optional vectors. Doubles are compared approximately with the
    /// default tolerance.
    /// </summary>
    public class CustomWeldOverlaySetup : IEquatable<CustomWeldOverlaySetup>
    {
        public SetupSegment[] Segments;
        public double Width;
        public double Thickness;

        public SetupVector LocalScale;
        public SetupVector LocalTranslation;
        public SetupVector Translation;
        public double Scale;
        public double Rotation;

        public bool Equals(CustomWeldOverlaySetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // SequenceEqual compares Segments in order using SetupSegment.Equals. A null array or
            // vector matches only null.
            return BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Width, other.Width) &&
                   BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Thickness, other.Thickness) &&
                   (Segments == null ? other.Segments == null : other.Segments != null && Segments.SequenceEqual(other.Segments)) &&
                   (LocalScale == null ? other.LocalScale == null : LocalScale.Equals(other.LocalScale)) && (LocalTranslation == null ? other.LocalTranslation == null : LocalTranslation.Equals(other.LocalTranslation)) &&
                   (Translation == null ? other.Translation == null : Translation.Equals(other.Translation)) &&
                   BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Scale, other.Scale) &&
                   BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Rotation, other.Rotation);
        }

        /// <summary>
        /// Same exact-type rule as CScanSourceSetup, so instances of derived types compare unequal
        /// here.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            if (ReferenceEquals(this, obj)) return true;
            return obj.GetType() == GetType() && Equals((CustomWeldOverlaySetup)obj);
        }

        public override int GetHashCode()
        {
            // The other members are compared with a tolerance, so only the segment count is hashed.
            return Segments != null ? Segments.Length : 0;
        }

        /// <summary>
        /// Deep copy: a new segment array, new segments, points and vectors, each built by the
        /// helpers below. A null array, null entries inside it and null vectors stay null. The
        /// scalar doubles are assigned directly.
        /// </summary>
        public CustomWeldOverlaySetup Clone()
        {
            return new CustomWeldOverlaySetup
            {
                Width = Width, Thickness = Thickness,
                Segments = Segments == null ? null : Segments.Select(CloneSegment).ToArray(),
                LocalScale = CloneVector(LocalScale),
                LocalTranslation = CloneVector(LocalTranslation),
                Translation = CloneVector(Translation), Rotation = Rotation, Scale = Scale
            };
        }

        /// <summary>
        /// Like ClonePoint and CloneSegment, maps null to null and otherwise builds a new object
        /// from the fields, so Clone never dereferences a missing part.
        /// </summary>
        private static SetupVector CloneVector(SetupVector vector)
        {
            return vector == null ? null : new SetupVector { X = vector.X, Y = vector.Y, Z = vector.Z };
        }

        private static SetupPoint ClonePoint(SetupPoint point)
        {
            return point == null ? null : new SetupPoint { X = point.X, Y = point.Y };
        }

        /// <summary>
        /// The three points go through ClonePoint. Radius and IsCircle are nullable value types, so
        /// assignment copies them together with their null state.
        /// </summary>
        private static SetupSegment CloneSegment(SetupSegment segment)
        {
            return segment == null ? null : new SetupSegment
            {
                FirstPoint = ClonePoint(segment.FirstPoint),
                SecondPoint = ClonePoint(segment.SecondPoint),
                Center = ClonePoint(segment.Center),
                Radius = segment.Radius,
                IsCircle = segment.IsCircle
            };
        }
    }

    /// <summary>
    /// A digital input entry: ID, command and enabled flag. ModelSetup compares its list of these
    /// in order, so reordered inputs make two setups unequal.
    /// </summary>
    public class DigitalInputSetup : IEquatable<DigitalInputSetup>
    {
        public uint ID;
        public DigitalInputCommand InputCommand;
        public bool IsEnabled;

        public bool Equals(DigitalInputSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            return ID == other.ID &&
                   InputCommand == other.InputCommand &&
                   IsEnabled == other.IsEnabled;
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            if (ReferenceEquals(this, obj)) return true;
            return obj.GetType() == GetType() && Equals((DigitalInputSetup)obj);
        }

        /// <summary>
        /// Same 397/XOR scheme, with the enum cast straight to int. For ID 3, a command value of 2
        /// and IsEnabled true: 3*397 = 1191, 1191^2 = 1189, 1189*397 = 472033, and 472033^1 =
        /// 472032. The (int) cast of ID reads values above int.MaxValue as negative numbers.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = (int)ID;
                hashCode = (hashCode * 397) ^ (int)InputCommand;
                hashCode = (hashCode * 397) ^ IsEnabled.GetHashCode();
                return hashCode;
            }
        }

        public DigitalInputSetup Clone()
        {
            return new DigitalInputSetup
            {
                ID = ID,
                InputCommand = InputCommand,
                IsEnabled = IsEnabled
            };
        }
    }

    /// <summary>
    /// Holds a single preset identifier, so two instances are equal exactly when the identifiers
    /// match. Clone is internal and can only be called from inside the assembly, for example by
    /// ModelSetup.Clone.
    /// </summary>
    public class EncoderPresetSetup : IEquatable<EncoderPresetSetup>
    {
        public EncoderPresetId PresetId;

        public bool Equals(EncoderPresetSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            if (PresetId != other.PresetId) return false;

            return true;
        }

        internal EncoderPresetSetup Clone()
        {
            return new EncoderPresetSetup { PresetId = PresetId };
        }
    }

    /// <summary>
    /// A checksum plus an ordered list of key/value trace entries. XmlArrayItem names each list
    /// element TraceItem in the serialized XML.
    /// </summary>
    public class FileTraceabilitySetup : IEquatable<FileTraceabilitySetup>
    {
        public string Checksum;

        [XmlArrayItem("TraceItem")]
        public System.Collections.Generic.List<KeyValuePairWrapper> TraceabilityParams;

        /// <summary>
        /// Checksum is compared ordinally with ==. The lists match when they are the same
        /// reference, which includes both null, or when both are set and agree entry by entry in
        /// order. Each wrapper is projected to an anonymous type whose Equals compares Key and
        /// Value by value. Comparing KeyValuePairWrapper objects directly would use reference
        /// equality, because that class does not override Equals.
        /// </summary>
        public bool Equals(FileTraceabilitySetup other)
        {
            if (other == null) return false;
            return Checksum == other.Checksum &&
                   (ReferenceEquals(TraceabilityParams, other.TraceabilityParams) ||
                    (TraceabilityParams != null && other.TraceabilityParams != null &&
                     TraceabilityParams.Select(item => new { item.Key, item.Value })
                         .SequenceEqual(other.TraceabilityParams.Select(item => new { item.Key, item.Value }))));
        }
    }

    /// <summary>
    /// Sealed formation settings: two TOFD distances and a formation law file name.
    /// </summary>
    public sealed class FormationSetup : IEquatable<FormationSetup>
    {
        /// <summary>
        ///     This property is used only to transfer information of custom formation law file (embedded as a property in legacy a-scan).
        /// </summary>
        public string CustomFormationLawFileName = "";

        public double TofdTargetEntryPointDistance;
        public double TofdTargetBackwallDistance;

        /// <summary>
        /// Null gives false. The two distances are compared with ModelSetup.DoublePrecision
        /// (1e-14), and the file name with ordinal ==, so a null name differs from the default
        /// empty string.
        /// </summary>
        public bool Equals(FormationSetup other)
        {
            if (other == null) return false;
            return BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(TofdTargetEntryPointDistance,
                       other.TofdTargetEntryPointDistance, ModelSetup.DoublePrecision) &&
                   BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(TofdTargetBackwallDistance,
                       other.TofdTargetBackwallDistance, ModelSetup.DoublePrecision) &&
                   CustomFormationLawFileName == other.CustomFormationLawFileName;
        }

        public override bool Equals(object other)
        {
            return Equals(other as FormationSetup);
        }

        public override int GetHashCode()
        {
            // The distances are compared approximately, so only the file name feeds the hash.
            return CustomFormationLawFileName == null ? 0 : CustomFormationLawFileName.GetHashCode();
        }

        public FormationSetup Clone()
        {
            return new FormationSetup
            {
                TofdTargetEntryPointDistance = TofdTargetEntryPointDistance,
                TofdTargetBackwallDistance = TofdTargetBackwallDistance,
                CustomFormationLawFileName = CustomFormationLawFileName
            };
        }
    }

    /// <summary>
    /// Display-wide settings plus the save timestamp, notes, header and a nested palette section.
    /// </summary>
    public class GeneralDisplaySetup : IEquatable<GeneralDisplaySetup>
    {
        public LayoutType CurrentLayout;
        public LayoutGroupMode LayoutGroupMode;
        public LayoutScreenMode LayoutScreenMode;
        public bool ShowIndicationTable;
        public ThemeType Theme;
        public bool ShowHelpInWizard;
        public double PercentageMode;
        public PalettesSetup PalettesSetup = new PalettesSetup();
        public bool ShowWeld;
        public bool ShowLegs;
        public bool ShowMultipleLegs;
        /// <summary>
        /// The only field EqualsWithExclusions leaves out. The strict Equals adds it back.
        /// </summary>
        public DateTime SaveDateTime;
        public string Notes;
        public string Header;

        /// <summary>
        /// Compares SaveDateTime exactly, then everything EqualsWithExclusions checks. Two setups
        /// that differ only in save time fail here but pass EqualsWithExclusions.
        /// </summary>
        public bool Equals(GeneralDisplaySetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            return SaveDateTime == other.SaveDateTime &&
                   EqualsWithExclusions(other);
        }

        /// <summary>
        /// PercentageMode is compared with DoublePrecision, and Notes and Header ordinally.
        /// PalettesSetup.Equals is called on this instance's palettes, so they must be non-null;
        /// the field initializer supplies one.
        /// </summary>
        public bool EqualsWithExclusions(GeneralDisplaySetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            return CurrentLayout == other.CurrentLayout &&
                   LayoutGroupMode == other.LayoutGroupMode &&
                   LayoutScreenMode == other.LayoutScreenMode &&
                   ShowIndicationTable == other.ShowIndicationTable &&
                   Theme == other.Theme &&
                   ShowHelpInWizard == other.ShowHelpInWizard &&
                   BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(PercentageMode, other.PercentageMode,
                       ModelSetup.DoublePrecision) &&
                   ShowWeld == other.ShowWeld &&
                   ShowLegs == other.ShowLegs &&
                   ShowMultipleLegs == other.ShowMultipleLegs &&
                   Notes == other.Notes &&
                   Header == other.Header &&
                   PalettesSetup.Equals(other.PalettesSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as GeneralDisplaySetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Every field is copied by assignment, SaveDateTime included so the strict Equals still
        /// holds, and the palettes go through PalettesSetup.Clone.
        /// </summary>
        public GeneralDisplaySetup Clone()
        {
            return new GeneralDisplaySetup
            {
                CurrentLayout = CurrentLayout,
                LayoutGroupMode = LayoutGroupMode,
                LayoutScreenMode = LayoutScreenMode,
                ShowIndicationTable = ShowIndicationTable,
                Theme = Theme,
                ShowHelpInWizard = ShowHelpInWizard,
                PercentageMode = PercentageMode,
                ShowWeld = ShowWeld,
                ShowLegs = ShowLegs,
                ShowMultipleLegs = ShowMultipleLegs,
                SaveDateTime = SaveDateTime,
                Notes = Notes,
                Header = Header,
                PalettesSetup = PalettesSetup.Clone()
            };
        }
    }

    /// <summary>
    /// Latitude and longitude stored as auto-properties, which XmlSerializer writes just like
    /// public fields.
    /// </summary>
    public class GeoCoordinateSetup : IEquatable<GeoCoordinateSetup>
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }

        /// <summary>
        /// Null gives false, with no reference shortcut. Each coordinate is compared with a
        /// tolerance argument of 0.000001, much looser than the DoublePrecision passed elsewhere.
        /// </summary>
        public bool Equals(GeoCoordinateSetup other)
        {
            if (other == null) return false;
            return BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Latitude, other.Latitude, 0.000001) &&
                   BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Longitude, other.Longitude, 0.000001);
        }

        public override bool Equals(object other)
        {
            return Equals(other as GeoCoordinateSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return (Latitude.GetHashCode() * 397) ^ Longitude.GetHashCode();
            }
        }
    }

    /// <summary>
    /// An ordered list of position entries for a group. The list starts empty rather than null.
    /// </summary>
    public class GroupPositionSetup : IEquatable<GroupPositionSetup>
    {
        public System.Collections.Generic.List<PositionSetup> Positions = new System.Collections.Generic.List<PositionSetup>();

        /// <summary>
        /// Positions are compared in order.
        /// </summary>
        public bool Equals(GroupPositionSetup other)
        {
            return other != null && Positions.SequenceEqual(other.Positions);
        }

        public override bool Equals(object other)
        {
            return Equals(other as GroupPositionSetup);
        }

        public override int GetHashCode()
        {
            // Equal sequences have equal lengths, so the count alone gives equal objects the same
            // hash.
            return Positions.Count;
        }

        /// <summary>
        /// Builds a new list of PositionSetup.Clone results in the original order, so adding or
        /// removing positions on the copy leaves this list unchanged.
        /// </summary>
        public GroupPositionSetup Clone()
        {
            var positions = new System.Collections.Generic.List<PositionSetup>();
            foreach (var position in Positions)
            {
                positions.Add(position.Clone());
            }

            return new GroupPositionSetup { Positions = positions };
        }
    }

    /// <summary>
    /// Settings for one group: ID, unit and correction choices, user and automatic names, gate and
    /// context selection, data source, nested reading, thickness, position and formation sections,
    /// C-scan sources and palette zoom entries. GroupsSetup keeps these in a list.
    /// </summary>
    public class GroupSetup : IEquatable<GroupSetup>
    {
        public uint ID;
        public UltrasoundCorrectionType UltrasoundCorrectionType;
        public UltrasoundUnitType UltrasoundUnitType;
        /// <summary>
        /// Starts as an empty list because both Equals and Clone use it without a null check.
        /// </summary>
        public System.Collections.Generic.List<PaletteZoomSetup> PaletteZoomSetups = new System.Collections.Generic.List<PaletteZoomSetup>();

        public string UserName;
        public string AutoName;

        public bool TimeCorrectedGainIsModificationByContext;
        public DataSourceType DataSource;

        /// <summary>
        /// Determines whether gate settings are to be stored and accessed by ContextID.
        /// Set to false to share gate settings between contexts of the group (that is, to have a single set of gate settings for each group).
        /// </summary>
        public bool GatesByContext;
        public uint CurrentGateID;
        public ReadingSetup ReadingSetup;
        public ThicknessSettingsSetup ThicknessSettings;
        public System.Collections.Generic.List<CScanSourceSetup> CScanSources;
        /// <summary>
        /// GroupPositions and FormationSetup start null. Clone keeps them null through ?.Clone, and
        /// Equals accepts two nulls, so "not set" survives a copy.
        /// </summary>
        public GroupPositionSetup GroupPositions = null;
        public int CurrentContextID;
        public FormationSetup FormationSetup = null;

        public bool Equals(GroupSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // The nested setups go through static Equals, so two nulls match, as do two null
            // CScanSources. CScanSources and PaletteZoomSetups are compared in list order.
            return ID == other.ID &&
                   UltrasoundCorrectionType == other.UltrasoundCorrectionType &&
                   UltrasoundUnitType == other.UltrasoundUnitType &&
                   UserName == other.UserName &&
                   AutoName == other.AutoName &&
                   TimeCorrectedGainIsModificationByContext ==
                   other.TimeCorrectedGainIsModificationByContext &&
                   DataSource == other.DataSource && GatesByContext == other.GatesByContext &&
                   CurrentGateID == other.CurrentGateID &&
                   Equals(ReadingSetup, other.ReadingSetup) &&
                   Equals(ThicknessSettings, other.ThicknessSettings) &&
                   (CScanSources == other.CScanSources || (CScanSources != null && other.CScanSources != null && CScanSources.SequenceEqual(other.CScanSources))) &&
                   Equals(GroupPositions, other.GroupPositions) && CurrentContextID == other.CurrentContextID &&
                   Equals(FormationSetup, other.FormationSetup) &&
                   PaletteZoomSetups.SequenceEqual(other.PaletteZoomSetups);
        }

        public override bool Equals(object other)
        {
            return Equals(other as GroupSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Both lists are rebuilt from element-wise clones. Nested sections and CScanSources stay
        /// null when null, but a null PaletteZoomSetups throws in its foreach.
        /// </summary>
        public GroupSetup Clone()
        {
            // The copy is null exactly when the source is null, which preserves the
            // null-versus-empty distinction that Equals checks.
            var cScanSources = CScanSources == null ? null : new System.Collections.Generic.List<CScanSourceSetup>();

            // The ?? gives the loop an empty sequence when CScanSources is null, so Add is never
            // called on the null copy.
            foreach (var cScan in CScanSources ?? Enumerable.Empty<CScanSourceSetup>())
            {
                cScanSources.Add(cScan.Clone());
            }
            
            var paletteZoomSetups = new System.Collections.Generic.List<PaletteZoomSetup>();
            
            foreach (var paletteZoomSetup in PaletteZoomSetups)
            {
                paletteZoomSetups.Add(paletteZoomSetup.Clone());
            }

            return new GroupSetup
            {
                ID = ID,
                UltrasoundCorrectionType = UltrasoundCorrectionType,
                UltrasoundUnitType = UltrasoundUnitType,
                UserName = UserName,
                AutoName = AutoName,
                TimeCorrectedGainIsModificationByContext = TimeCorrectedGainIsModificationByContext,
                DataSource = DataSource,
                GatesByContext = GatesByContext,
                CurrentGateID = CurrentGateID,
                ReadingSetup = ReadingSetup?.Clone(),
                ThicknessSettings = ThicknessSettings?.Clone(),
                CScanSources = cScanSources,
                GroupPositions = GroupPositions?.Clone(),
                CurrentContextID = CurrentContextID,
                FormationSetup = FormationSetup?.Clone(),
                PaletteZoomSetups = paletteZoomSetups
            };
        }
    }

    /// <summary>
    /// The ordered list of group setups plus the ID of the current group.
    /// </summary>
    public class GroupsSetup : IEquatable<GroupsSetup>
    {
        public System.Collections.Generic.List<GroupSetup> GroupSetupList = new System.Collections.Generic.List<GroupSetup>();
        public uint CurrentGroupID;

        public bool Equals(GroupsSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // Groups are compared pairwise in list order, so the same groups in a different order
            // are unequal.
            return GroupSetupList.SequenceEqual(other.GroupSetupList) &&
                   CurrentGroupID == other.CurrentGroupID;
        }

        public override bool Equals(object other)
        {
            return Equals(other as GroupsSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public GroupsSetup Clone()
        {
            // Select and ToList create a new list of GroupSetup clones in the same order, and
            // CurrentGroupID is copied by value.
            return new GroupsSetup { GroupSetupList = GroupSetupList.Select(item => item.Clone()).ToList(), CurrentGroupID = CurrentGroupID };
        }
    }

    /// <summary>
    /// Module and platform types plus the creation platform's serial number.
    /// </summary>
    public class HardwareInformationSetup : IEquatable<HardwareInformationSetup>
    {
        public ModuleType ModuleId;
        public PlatformType PlatformId;

        /// <summary>
        /// Only ModuleId and PlatformId are compared and hashed. CreationPlatformSerialNumber is
        /// carried by Clone, but two sections that differ only in serial number still compare
        /// equal.
        /// </summary>
        public bool Equals(HardwareInformationSetup other)
        {
            return other != null && ModuleId == other.ModuleId &&
                   PlatformId == other.PlatformId;
        }

        public override bool Equals(object other)
        {
            return Equals(other as HardwareInformationSetup);
        }

        public override int GetHashCode()
        {
            return unchecked((ModuleId.GetHashCode() * 397) ^ PlatformId.GetHashCode());
        }

        public HardwareInformationSetup Clone()
        {
            return new HardwareInformationSetup { ModuleId = ModuleId, PlatformId = PlatformId, CreationPlatformSerialNumber = CreationPlatformSerialNumber };
        }

        public string CreationPlatformSerialNumber;
    }

    /// <summary>
    /// A plain key/value pair that XmlSerializer can write, used for the trace entries in
    /// FileTraceabilitySetup.
    /// </summary>
    public class KeyValuePairWrapper
    {
        public string Key;
        public string Value;

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create instances while reading
        /// XML.
        /// </summary>
        public KeyValuePairWrapper()
        {
        }

        public KeyValuePairWrapper(string key, string value)
        {
            Key = key;
            Value = value;
        }
    }

    /// <summary>
    /// Two optional lists: layout dispositions and group scan configurations, each compared through
    /// ListEquals.
    /// </summary>
    public class LayoutSetup : IEquatable<LayoutSetup>
    {
        public System.Collections.Generic.List<LayoutDisposition> Layout;
        public System.Collections.Generic.List<GroupScansConfiguration> GroupScanConfigurations;

        public bool Equals(LayoutSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            return ListEquals(Layout, other.Layout) &&
                   ListEquals(GroupScanConfigurations, other.GroupScanConfigurations);
        }

        /// <summary>
        /// The same reference, which includes both null, gives true, and exactly one null gives
        /// false. Otherwise SequenceEqual compares elements in order with the default equality
        /// comparer of T.
        /// </summary>
        private static bool ListEquals<T>(System.Collections.Generic.List<T> first, System.Collections.Generic.List<T> second)
        {
            if (ReferenceEquals(first, second)) return true;
            if (first == null || second == null) return false;
            return first.SequenceEqual(second);
        }

        public override bool Equals(object other)
        {
            return Equals(other as LayoutSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// XmlRoot without arguments keeps the class name as the root element of the serialized
    /// document.
    /// </summary>
    [XmlRoot]
    public class ModelSetup : IEquatable<ModelSetup>
    {
        /// <summary>
        /// The version this class layout stands for. New instances start with their Version field
        /// pointing at this same static object.
        /// </summary>
        public static readonly Version CurrentVersion = new Version { Major = 1, Minor = 0, Type = Version.BuildType.R, Build = 28 };
        /// <summary>
        /// The tolerance FormationSetup and GeneralDisplaySetup pass to their approximate double
        /// comparisons.
        /// </summary>
        public static readonly double DoublePrecision = 0.00000000000001;

        public string SaveFileName;
        /// <summary>
        /// CreationVersion starts null and Version starts as CurrentVersion. Neither takes part in
        /// any ModelSetup comparison.
        /// </summary>
        public Version CreationVersion;
        public Version Version = CurrentVersion;

        public CursorsSetup Cursors = new CursorsSetup();
        public GeneralDisplaySetup GeneralDisplay = new GeneralDisplaySetup();
        public AscanSetup Ascan = new AscanSetup();
        public SoftwareInformationSetup SoftwareInformation = new SoftwareInformationSetup();
        public HardwareInformationSetup HardwareInformation = new HardwareInformationSetup();
        /// <summary>
        /// FileTraceability and GeoCoordinate start null. No ModelSetup comparison looks at them,
        /// and Clone hands the copy the same objects instead of copies.
        /// </summary>
        public FileTraceabilitySetup FileTraceability;
        public GeoCoordinateSetup GeoCoordinate;
        public GroupsSetup GroupSetups = new GroupsSetup();
        public System.Collections.Generic.List<AlarmSetup> Alarms = new System.Collections.Generic.List<AlarmSetup>();
        public System.Collections.Generic.List<DigitalInputSetup> DigitalInputs = new System.Collections.Generic.List<DigitalInputSetup>();
        public SpecimenSetup Specimen = new SpecimenSetup();
        public ConventionalTechnologySetup ConventionalTechnologySetup = new ConventionalTechnologySetup();
        public PhasedArrayTechnologySetup PhasedArrayTechnologySetup = new PhasedArrayTechnologySetup();
        public EncoderPresetSetup EncoderPresetSetup = new EncoderPresetSetup();

        /// <summary>
        /// Strict equality: GeneralDisplay including its save time, SoftwareInformation and
        /// HardwareInformation, then the sections shared with EqualsWithExclusions. A setup saved
        /// from another module type fails here because HardwareInformation differs.
        /// </summary>
        public bool Equals(ModelSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            return GeneralDisplay.Equals(other.GeneralDisplay) &&
                   SoftwareInformation.Equals(other.SoftwareInformation) &&
                   HardwareInformation.Equals(other.HardwareInformation) &&
                   EqualsWithoutExclusions(other);
        }

        /// <summary>
        /// Looser comparison: ignores GeneralDisplay.SaveDateTime and skips the software and
        /// hardware sections entirely. The same content saved at another time or on another
        /// platform still matches here.
        /// </summary>
        public bool EqualsWithExclusions(ModelSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            return GeneralDisplay.EqualsWithExclusions(other.GeneralDisplay) &&
                   EqualsWithoutExclusions(other);
        }

        /// <summary>
        /// Compares the sections both modes share, starting with the cheap SaveFileName check and
        /// short-circuiting on the first mismatch. Each section's Equals is called on this
        /// instance's member, so every member must be non-null; the field initializers ensure that.
        /// Alarms and DigitalInputs are compared in list order.
        /// </summary>
        private bool EqualsWithoutExclusions(ModelSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            return SaveFileName == other.SaveFileName &&
                   Cursors.Equals(other.Cursors) &&
                   Ascan.Equals(other.Ascan) &&
                   GroupSetups.Equals(other.GroupSetups) &&
                   Alarms.SequenceEqual(other.Alarms) &&
                   DigitalInputs.SequenceEqual(other.DigitalInputs) &&
                   Specimen.Equals(other.Specimen) &&
                   ConventionalTechnologySetup.Equals(other.ConventionalTechnologySetup) &&
                   EncoderPresetSetup.Equals(other.EncoderPresetSetup) &&
                   PhasedArrayTechnologySetup.Equals(other.PhasedArrayTechnologySetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as ModelSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #region IO

        /// <summary>
        /// Serializes the whole object graph, all public fields and properties, into XML text
        /// through a StringWriter. A new XmlSerializer is built on every call.
        /// </summary>
        public override string ToString()
        {
            using (var dataStream = new StringWriter())
            {
                var dataSerializer = new XmlSerializer(typeof(ModelSetup));
                dataSerializer.Serialize(dataStream, this);
                return dataStream.ToString();
            }
        }

        #endregion IO

        /// <summary>
        /// Copies each section, then checks the copy with the strict Equals. A section that is
        /// compared in Equals but not copied here makes every Clone throw.
        /// </summary>
        public ModelSetup Clone()
        {
            // The new ModelSetup's field initializers first create default sections, which these
            // assignments then replace. FileTraceability and GeoCoordinate are assigned by
            // reference, so the copy shares them with this instance.
            var clonedSetup = new ModelSetup
            {
                Cursors = Cursors.Clone(),
                GeneralDisplay = GeneralDisplay.Clone(),
                Ascan = Ascan.Clone(),
                SoftwareInformation = SoftwareInformation.Clone(),
                HardwareInformation = HardwareInformation.Clone(),
                GroupSetups = GroupSetups.Clone(),
                Alarms = Alarms.Select(item => item.Clone()).ToList(),
                DigitalInputs = DigitalInputs.Select(item => item.Clone()).ToList(),
                Specimen = Specimen.Clone(),
                ConventionalTechnologySetup = ConventionalTechnologySetup.Clone(),
                PhasedArrayTechnologySetup = PhasedArrayTechnologySetup.Clone(),
                SaveFileName = SaveFileName,
                CreationVersion = CreationVersion == null ? null : CreationVersion.Clone(),
                Version = Version == null ? null : Version.Clone(),
                FileTraceability = FileTraceability,
                GeoCoordinate = GeoCoordinate,
                EncoderPresetSetup = EncoderPresetSetup.Clone()
            };

            // Resolves to the strict Equals(ModelSetup). Every compared double was copied exactly,
            // so tolerances play no part here, and a mismatch means some section's Clone and
            // Equals disagree on a field.
            if (!Equals(clonedSetup))
            {
                throw new InvalidOperationException("Cloned setup is not equal to original.");
            }

            return clonedSetup;
        }
    }
}
