/*
 * Defines part of a versioned, XML-serializable setup model whose root, ModelSetup, holds display,
 * cursor, A-scan, group, alarm, digital input, specimen and technology sub-setups as public
 * fields. Most classes pair a value-based Equals with a Clone that copies their fields, usually
 * reaching nested parts through those parts' own Clone methods. Doubles are compared through
 * Comparison.AreApproximatelyEqual, with either the two-argument overload, a fixed tolerance or
 * ModelSetup.DoublePrecision. Lists and arrays are compared element by element in order, so
 * reordering them makes two setups unequal. ModelSetup.Clone ends by testing the copy with
 * ModelSetup.Equals, so each sub-setup's Clone has to copy every member its Equals reads, or
 * cloning the whole model throws.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using BaseUtil.Net.Math;
using ModelSetupHistory.V1_0R26.Setup.Enums;

namespace ModelSetupHistory.V1_0R26.Setup
{
    /// <summary>
    /// Holds the single-element connector part of the model; equality and hashing both go through
    /// that one connector.
    /// </summary>
    public class ConventionalTechnologySetup
    {
        public bool Equals(ConventionalTechnologySetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // object.Equals(a, b) returns true when both connectors are null, false when only one
            // is, and otherwise calls the connector's Equals(object), so the connector's own
            // override decides.
            return Equals(SingleElementConnectorSetup, other.SingleElementConnectorSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as ConventionalTechnologySetup);
        }

        public override int GetHashCode()
        {
            // A null connector or a null assembly list hashes to 0; otherwise the hash is the
            // assembly count, so three assemblies give 3.
            return SingleElementConnectorSetup?.ProbeAssembliesSetup?.Count ?? 0;
        }

        /// <summary>
        /// Requires a non-null SingleElementConnectorSetup; a null one makes this Clone throw
        /// NullReferenceException, and ModelSetup.Clone with it.
        /// </summary>
        public ConventionalTechnologySetup Clone()
        {
            var setup = new ConventionalTechnologySetup
            {
                SingleElementConnectorSetup = SingleElementConnectorSetup.Clone()
            };

            return setup;
        }

        /// <summary>
        /// Starts as a new connector, so a freshly built setup can be compared and cloned without a
        /// null check.
        /// </summary>
        public SingleElementConnectorSetup SingleElementConnectorSetup = new SingleElementConnectorSetup();
    }

    /// <summary>
    /// Three flags and an optional gate for one C-scan source; all four fields take part in both
    /// equality and the hash, so the hash stays consistent with Equals.
    /// </summary>
    public class CScanSourceSetup : IEquatable<CScanSourceSetup>
    {
        public bool IsThickness;
        public bool IsPosition;
        public bool IsAmplitude;
        /// <summary>
        /// Null means no gate; two null gates compare equal, and a null gate against a set one
        /// compares unequal.
        /// </summary>
        public GateID? Gate;

        public bool Equals(CScanSourceSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return IsThickness == other.IsThickness &&
                   IsPosition == other.IsPosition &&
                   IsAmplitude == other.IsAmplitude &&
                   Gate == other.Gate;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            // The exact type check makes an instance of a derived class unequal to a base instance
            // even when all fields match.
            if (obj.GetType() != GetType())
                return false;

            return Equals((CScanSourceSetup)obj);
        }

        public override int GetHashCode()
        {
            // Each bool hashes to 1 for true and 0 for false, and a null Gate hashes to 0, so with
            // only IsThickness true and Gate null the result is 397 × 397 × 397 = 62,570,773.
            return (((IsThickness.GetHashCode() * 397) ^ IsPosition.GetHashCode()) * 397 ^ IsAmplitude.GetHashCode()) * 397 ^ Gate.GetHashCode();
        }

        /// <summary>
        /// Every field is a value type or a nullable value type, so copying them gives a fully
        /// independent copy.
        /// </summary>
        public CScanSourceSetup Clone()
        {
            var setup = new CScanSourceSetup
            {
                IsThickness = IsThickness,
                IsPosition = IsPosition,
                IsAmplitude = IsAmplitude,
                Gate = Gate
            };

            return setup;
        }
    }

    /// <summary>
    /// Cursor display options; equality, hash and Clone all read the same three fields.
    /// </summary>
    public class CursorsSetup : IEquatable<CursorsSetup>
    {
        public CursorMovingMode MovingMode;
        public bool ShowCursor;
        public bool ShowCursorValues;

        public bool Equals(CursorsSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return MovingMode == other.MovingMode &&
                   ShowCursor == other.ShowCursor &&
                   ShowCursorValues == other.ShowCursorValues;
        }

        public override bool Equals(object other)
        {
            return Equals(other as CursorsSetup);
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiply-and-add wrap on overflow instead of throwing when
            // overflow checking is on. Example: with MovingMode hashing to 0, ShowCursor true and
            // ShowCursorValues false, the hash runs 17, 391, 8,994, 206,862.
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
            var setup = new CursorsSetup
            {
                MovingMode = MovingMode,
                ShowCursor = ShowCursor,
                ShowCursorValues = ShowCursorValues
            };

            return setup;
        }
    }

    /// <summary>
    /// A 2D point compared with a tolerance; it has only a typed Equals overload, so Equals(object)
    /// and GetHashCode stay those of object and the overload is reached only where the static type
    /// is SetupPoint, as in SetupSegment.Equals.
    /// </summary>
    public class SetupPoint
    {
        public double X;
        public double Y;

        public bool Equals(SetupPoint other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // The exact type check makes a derived-class point unequal to a base-class point with
            // the same coordinates.
            if (other.GetType() != GetType())
                return false;

            // The two-argument overload sets the tolerance here, unlike the explicit tolerances
            // passed in FormationSetup and GeoCoordinateSetup.
            return Comparison.AreApproximatelyEqual(X, other.X) &&
                   Comparison.AreApproximatelyEqual(Y, other.Y);
        }
    }

    /// <summary>
    /// Three-component vector; implementing IEquatable&lt;SetupVector&gt; lets generic comparers
    /// use the tolerant Equals, while Equals(object) and GetHashCode stay those of object.
    /// </summary>
    public class SetupVector : IEquatable<SetupVector>
    {
        public double X;
        public double Y;
        public double Z;

        public bool Equals(SetupVector other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            if (other.GetType() != GetType())
                return false;

            // All three components must match within the overload's tolerance; one mismatching
            // axis is enough for false.
            return Comparison.AreApproximatelyEqual(X, other.X) &&
                   Comparison.AreApproximatelyEqual(Y, other.Y) &&
                   Comparison.AreApproximatelyEqual(Z, other.Z);
        }
    }

    /// <summary>
    /// A segment is two points plus an optional center, radius and circle flag, compared with a
    /// tolerance and with matching null patterns required.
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
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            if (other.GetType() != GetType())
                return false;

            // These paired checks make each of the five members either null on both sides or set
            // on both sides, so a segment with a Radius never equals one without, even when
            // everything else matches.
            if (FirstPoint == null && other.FirstPoint != null)
                return false;

            if (other.FirstPoint == null && FirstPoint != null)
                return false;

            if (SecondPoint == null && other.SecondPoint != null)
                return false;

            if (other.SecondPoint == null && SecondPoint != null)
                return false;

            if (Center == null && other.Center != null)
                return false;

            if (other.Center == null && Center != null)
                return false;

            if (!Radius.HasValue && other.Radius != null)
                return false;

            if (!other.Radius.HasValue && Radius != null)
                return false;

            if (!IsCircle.HasValue && other.IsCircle != null)
                return false;

            if (!other.IsCircle.HasValue && IsCircle != null)
                return false;

            // After the guards, a null member on this side implies null on the other, so the null
            // shortcuts count as a match; each set member is compared through its own Equals or
            // the tolerance, and IsCircle must match exactly.
            return (FirstPoint == null || FirstPoint.Equals(other.FirstPoint)) &&
                   (SecondPoint == null || SecondPoint.Equals(other.SecondPoint)) &&
                   (Center == null || Center.Equals(other.Center)) &&
                   (!Radius.HasValue || Comparison.AreApproximatelyEqual(Radius, other.Radius)) &&
                   (!IsCircle.HasValue || IsCircle == other.IsCircle);
        }
    }

    /// <summary>
    /// Overlay geometry built from segments plus width, thickness, scale, rotation and three
    /// vectors; Equals compares all of them, doubles with a tolerance, while Clone copies segments,
    /// points and vectors into new objects through the private helpers.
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
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Segments are compared pairwise and in order through SetupSegment's IEquatable
            // implementation. A length difference makes the setups unequal. A null array or
            // vector matches only null.
            return
                Comparison.AreApproximatelyEqual(Width, other.Width) &&
                Comparison.AreApproximatelyEqual(Thickness, other.Thickness) &&
                (Segments == null ? other.Segments == null : other.Segments != null && Segments.SequenceEqual(other.Segments)) &&
                (LocalScale == null ? other.LocalScale == null : LocalScale.Equals(other.LocalScale)) &&
                (LocalTranslation == null ? other.LocalTranslation == null : LocalTranslation.Equals(other.LocalTranslation)) &&
                (Translation == null ? other.Translation == null : Translation.Equals(other.Translation)) &&
                Comparison.AreApproximatelyEqual(Scale, other.Scale) &&
                Comparison.AreApproximatelyEqual(Rotation, other.Rotation);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            // The exact type check keeps a derived overlay unequal to a base overlay with matching
            // fields.
            if (obj.GetType() != GetType())
                return false;

            return Equals((CustomWeldOverlaySetup)obj);
        }

        public override int GetHashCode()
        {
            // The other members are compared with a tolerance, so only the segment count is hashed.
            return Segments != null ? Segments.Length : 0;
        }

        /// <summary>
        /// Segments get a new array holding new segment and point objects, with null elements and
        /// null members kept null, so edits to the clone's geometry never reach this instance.
        /// </summary>
        public CustomWeldOverlaySetup Clone()
        {
            var setup = new CustomWeldOverlaySetup
            {
                Width = Width,
                Thickness = Thickness,
                Segments = Segments == null ? null : Segments.Select(CopySegment).ToArray(),
                LocalScale = CopyVector(LocalScale),
                LocalTranslation = CopyVector(LocalTranslation),
                Translation = CopyVector(Translation),
                Rotation = Rotation,
                Scale = Scale
            };

            return setup;
        }

        /// <summary>
        /// Field-by-field copies; SetupPoint and SetupVector have no Clone of their own, so new
        /// instances are built here.
        /// </summary>
        private static SetupPoint CopyPoint(SetupPoint p)
        {
            return p == null ? null : new SetupPoint { X = p.X, Y = p.Y };
        }

        private static SetupVector CopyVector(SetupVector v)
        {
            return v == null ? null : new SetupVector { X = v.X, Y = v.Y, Z = v.Z };
        }

        /// <summary>
        /// Radius and IsCircle are nullable value types and copy by value; only the three points
        /// need new objects.
        /// </summary>
        private static SetupSegment CopySegment(SetupSegment s)
        {
            return s == null ? null : new SetupSegment
            {
                FirstPoint = CopyPoint(s.FirstPoint),
                SecondPoint = CopyPoint(s.SecondPoint),
                Center = CopyPoint(s.Center),
                Radius = s.Radius,
                IsCircle = s.IsCircle
            };
        }
    }

    /// <summary>
    /// One digital input's ID, assigned command and enabled flag; all three take part in equality
    /// and in the hash.
    /// </summary>
    public class DigitalInputSetup : IEquatable<DigitalInputSetup>
    {
        public uint ID;
        public DigitalInputCommand InputCommand;
        public bool IsEnabled;

        public bool Equals(DigitalInputSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return ID == other.ID &&
                   InputCommand == other.InputCommand &&
                   IsEnabled == other.IsEnabled;
        }
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            if (obj.GetType() != GetType())
                return false;

            return Equals((DigitalInputSetup)obj);
        }

        public override int GetHashCode()
        {
            // Example: ID 2, an InputCommand with underlying value 3 and IsEnabled true give 2 ×
            // 397 = 794, then 794 ^ 3 = 793, then 793 × 397 = 314,821, then ^ 1 = 314,820.
            return ((int)ID * 397 ^ (int)InputCommand) * 397 ^ IsEnabled.GetHashCode();
        }

        public DigitalInputSetup Clone()
        {
            var setup = new DigitalInputSetup
            {
                ID = ID,
                InputCommand = InputCommand,
                IsEnabled = IsEnabled
            };

            return setup;
        }
    }

    /// <summary>
    /// Wraps the encoder preset choice; the typed Equals compares only PresetId, and Equals(object)
    /// and GetHashCode stay those of object.
    /// </summary>
    public class EncoderPresetSetup : IEquatable<EncoderPresetSetup>
    {
        public EncoderPresetId PresetId;

        public bool Equals(EncoderPresetSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            if (PresetId != other.PresetId)
                return false;

            return true;
        }

        /// <summary>
        /// Internal, so only code in this assembly can call it; ModelSetup.Clone uses it to copy
        /// the preset.
        /// </summary>
        internal EncoderPresetSetup Clone()
        {
            EncoderPresetSetup ret = new EncoderPresetSetup
            {
                PresetId = PresetId

            };

            return ret;
        }
    }

    /// <summary>
    /// A checksum plus ordered key/value trace items; it has no Clone, so ModelSetup.Clone gives
    /// the copy this same instance, and ModelSetup.Equals never compares it.
    /// </summary>
    public class FileTraceabilitySetup : IEquatable<FileTraceabilitySetup>
    {
        public string Checksum;

        /// <summary>
        /// XmlSerializer writes each list entry as a TraceItem element inside the
        /// TraceabilityParams element.
        /// </summary>
        [XmlArrayItem("TraceItem")]
        public List<KeyValuePairWrapper> TraceabilityParams;

        public bool Equals(FileTraceabilitySetup other)
        {
            if (other == null)
                return false;

            // Checksum uses ordinal string equality. The lists match when they are the same
            // instance, both null included, or when both are non-null with the same pairs in the
            // same order; each wrapper is projected to an anonymous type because the wrapper has
            // no Equals of its own, while anonymous types compare their members by value.
            return Checksum == other.Checksum &&
                   (ReferenceEquals(TraceabilityParams, other.TraceabilityParams) ||
                    (TraceabilityParams != null && other.TraceabilityParams != null &&
                     TraceabilityParams.Select(item => new { item.Key, item.Value })
                         .SequenceEqual(other.TraceabilityParams.Select(item => new { item.Key, item.Value }))));
        }
    }

    /// <summary>
    /// Sealed, so the as-cast in Equals(object) and the typed Equals never meet a subclass.
    /// </summary>
    public sealed class FormationSetup : IEquatable<FormationSetup>
    {
        public double TofdTargetEntryPointDistance;
        public double TofdTargetBackwallDistance;
        public string CustomFormationLawFileName = "";

        public bool Equals(FormationSetup other)
        {
            if (other == null)
                return false;

            // Both distances must agree within ModelSetup.DoublePrecision, and the file name must
            // match exactly, with a null name equal only to null.
            return
                Comparison.AreApproximatelyEqual(
                    TofdTargetEntryPointDistance,
                    other.TofdTargetEntryPointDistance,
                    ModelSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(
                    TofdTargetBackwallDistance,
                    other.TofdTargetBackwallDistance,
                    ModelSetup.DoublePrecision) &&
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

        /// <summary>
        /// All three fields are doubles or an immutable string, so copying the fields gives a
        /// complete clone.
        /// </summary>
        public FormationSetup Clone()
        {
            var setup = new FormationSetup
            {
                TofdTargetEntryPointDistance = TofdTargetEntryPointDistance,
                TofdTargetBackwallDistance = TofdTargetBackwallDistance,
                CustomFormationLawFileName = CustomFormationLawFileName
            };

            return setup;
        }
    }

    /// <summary>
    /// Display-wide options, palettes and save metadata. Equals also compares SaveDateTime, while
    /// EqualsWithExclusions compares everything else, so two saves of the same settings at
    /// different times match only under EqualsWithExclusions.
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
        public bool ShowWeld;

        public bool ShowLegs;
        public bool ShowMultipleLegs;

        public PalettesSetup PalettesSetup = new PalettesSetup();

        /// <summary>
        /// Compared exactly by Equals and skipped by EqualsWithExclusions; Clone copies it, so a
        /// clone is equal under both methods.
        /// </summary>
        public DateTime SaveDateTime;
        public string Notes;
        public string Header;

        public bool Equals(GeneralDisplaySetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return SaveDateTime == other.SaveDateTime && EqualsWithExclusions(other);
        }

        public bool EqualsWithExclusions(GeneralDisplaySetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // PercentageMode is compared within ModelSetup.DoublePrecision, strings with ordinal
            // equality, and the palettes through PalettesSetup.Equals, which needs this side's
            // PalettesSetup to be non-null or the call throws NullReferenceException.
            return CurrentLayout == other.CurrentLayout
                   && LayoutGroupMode == other.LayoutGroupMode
                   && LayoutScreenMode == other.LayoutScreenMode
                   && ShowIndicationTable == other.ShowIndicationTable
                   && Theme == other.Theme
                   && ShowHelpInWizard == other.ShowHelpInWizard
                   && Comparison.AreApproximatelyEqual(PercentageMode, other.PercentageMode, ModelSetup.DoublePrecision)
                   && ShowWeld == other.ShowWeld
                   && ShowLegs == other.ShowLegs
                   && ShowMultipleLegs == other.ShowMultipleLegs
                   && Notes == other.Notes
                   && Header == other.Header
                   && PalettesSetup.Equals(other.PalettesSetup);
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
        /// Every display field is copied and PalettesSetup is cloned, so PalettesSetup must be
        /// non-null here as well.
        /// </summary>
        public GeneralDisplaySetup Clone()
        {
            var setup = new GeneralDisplaySetup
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

            return setup;
        }

    }

    /// <summary>
    /// Latitude and longitude, each compared within 0.000001; it has no Clone, so ModelSetup.Clone
    /// shares the instance, and ModelSetup.Equals never compares it.
    /// </summary>
    public class GeoCoordinateSetup : IEquatable<GeoCoordinateSetup>
    {
        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public bool Equals(GeoCoordinateSetup other)
        {
            if (other == null)
                return false;

            return Comparison.AreApproximatelyEqual(Latitude, other.Latitude, 0.000001) &&
                   Comparison.AreApproximatelyEqual(Longitude, other.Longitude, 0.000001);
        }

        public override bool Equals(object other)
        {
            return Equals(other as GeoCoordinateSetup);
        }

        public override int GetHashCode()
        {
            return Latitude.GetHashCode() * 397 ^ Longitude.GetHashCode();
        }
    }

    /// <summary>
    /// An ordered list of positions; Equals, the hash and Clone all assume Positions is non-null,
    /// since SequenceEqual and the loop throw on a null list.
    /// </summary>
    public class GroupPositionSetup : IEquatable<GroupPositionSetup>
    {
        public bool Equals(GroupPositionSetup other)
        {
            // Order matters: the same positions in a different order compare unequal, with
            // elements compared by the default comparer for PositionSetup.
            return other != null && Positions.SequenceEqual(other.Positions);
        }

        /// <summary>
        /// Starts empty rather than null, which the unguarded Equals, hash and Clone depend on.
        /// </summary>
        public List<PositionSetup> Positions = new List<PositionSetup>();

        public override bool Equals(object other)
        {
            return Equals(other as GroupPositionSetup);
        }

        public override int GetHashCode()
        {
            // Lists that are equal element by element have the same count, so hashing by count
            // stays consistent with Equals.
            return Positions.Count;
        }

        /// <summary>
        /// Each position is cloned into a new list, so the copy shares neither the list nor its
        /// elements with this instance; a null element makes the loop throw.
        /// </summary>
        public GroupPositionSetup Clone()
        {
            var groupPositionSetup = new GroupPositionSetup();

            var positions = new List<PositionSetup>();

            foreach (var p in Positions)
                positions.Add(p.Clone());

            groupPositionSetup.Positions = positions;

            return groupPositionSetup;
        }
    }

    /// <summary>
    /// Per-group settings. The optional parts are compared through object.Equals, which treats two
    /// nulls as equal and one null as unequal before calling the part's own Equals(object).
    /// </summary>
    public class GroupSetup : IEquatable<GroupSetup>
    {
        public uint ID;
        public UltrasoundCorrectionType UltrasoundCorrectionType;
        public UltrasoundUnitType UltrasoundUnitType;
        public string UserName;
        public string AutoName;
        public bool TimeCorrectedGainIsModificationByContext;
        public DataSourceType DataSource;
        public bool GatesByContext;
        public uint CurrentGateID;
        public ReadingSetup ReadingSetup;
        public ThicknessSettingsSetup ThicknessSettings;
        public List<CScanSourceSetup> CScanSources;
        /// <summary>
        /// Starts empty, which Equals and Clone need because neither guards PaletteZoomSetups
        /// against null.
        /// </summary>
        public List<PaletteZoomSetup> PaletteZoomSetups = new List<PaletteZoomSetup>();
        public GroupPositionSetup GroupPositions;
        public int CurrentContextID = 0;
        public FormationSetup FormationSetup;

        /// <summary>
        /// CScanSources is first compared by list reference, so two null lists match, one null list
        /// does not, and two distinct lists are compared element by element; PaletteZoomSetups has
        /// no null guard, so both sides must be non-null.
        /// </summary>
        public bool Equals(GroupSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // CScanSources and PaletteZoomSetups are compared in order.
            return ID == other.ID &&
                   UltrasoundCorrectionType == other.UltrasoundCorrectionType &&
                   UltrasoundUnitType == other.UltrasoundUnitType &&
                   UserName == other.UserName &&
                   AutoName == other.AutoName &&
                   TimeCorrectedGainIsModificationByContext == other.TimeCorrectedGainIsModificationByContext &&
                   DataSource == other.DataSource &&
                   GatesByContext == other.GatesByContext &&
                   CurrentGateID == other.CurrentGateID &&
                   Equals(ReadingSetup, other.ReadingSetup) &&
                   Equals(ThicknessSettings, other.ThicknessSettings) &&
                   (CScanSources == other.CScanSources || (CScanSources != null && other.CScanSources != null && CScanSources.SequenceEqual(other.CScanSources))) &&
                   Equals(GroupPositions, other.GroupPositions) &&
                   CurrentContextID == other.CurrentContextID &&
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
        /// The optional parts (ReadingSetup, ThicknessSettings, GroupPositions, FormationSetup) and
        /// CScanSources stay null when they are null here. PaletteZoomSetups must be non-null, or
        /// its loop throws NullReferenceException.
        /// </summary>
        public GroupSetup Clone()
        {
            GroupSetup groupSetup;

            // A null source list stays null in the copy instead of becoming empty, which keeps the
            // clone equal to the original under Equals.
            var cScanSources = CScanSources == null ? null : new List<CScanSourceSetup>();
            var paletteZoomSetups = new List<PaletteZoomSetup>();

            // The empty fallback keeps this loop from touching a null list, so Add runs only when
            // cScanSources was created above.
            foreach (var cs in CScanSources ?? Enumerable.Empty<CScanSourceSetup>())
                cScanSources.Add(cs.Clone());

            foreach (var zs in PaletteZoomSetups)
                paletteZoomSetups.Add(zs.Clone());

            groupSetup = new GroupSetup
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

            return groupSetup;
        }
    }

    /// <summary>
    /// All groups plus the ID of the current group; Equals compares the group list in order and
    /// then CurrentGroupID.
    /// </summary>
    public class GroupsSetup : IEquatable<GroupsSetup>
    {
        /// <summary>
        /// Starts empty, which the unguarded SequenceEqual in Equals and the Select in Clone depend
        /// on.
        /// </summary>
        public List<GroupSetup> GroupSetupList = new List<GroupSetup>();
        public uint CurrentGroupID;

        public bool Equals(GroupsSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return GroupSetupList.SequenceEqual(other.GroupSetupList) && CurrentGroupID == other.CurrentGroupID;
        }

        public override bool Equals(object other)
        {
            return Equals(other as GroupsSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Each GroupSetup is cloned into a new list, so GroupSetupList and its elements must be
        /// non-null.
        /// </summary>
        public GroupsSetup Clone()
        {
            GroupsSetup setup = new GroupsSetup
            {
                GroupSetupList = GroupSetupList.Select(item => item.Clone()).ToList(),
                CurrentGroupID = CurrentGroupID
            };

            return setup;
        }
    }

    /// <summary>
    /// Module and platform identity plus the serial number of the platform that created the setup.
    /// </summary>
    public class HardwareInformationSetup : IEquatable<HardwareInformationSetup>
    {
        public ModuleType ModuleId;
        public PlatformType PlatformId;
        public string CreationPlatformSerialNumber;

        /// <summary>
        /// CreationPlatformSerialNumber is left out of equality, so setups that differ only in
        /// serial number compare equal; Clone still copies it.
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
            // Hashes the same two fields that Equals reads, so equal setups always hash alike.
            return unchecked((ModuleId.GetHashCode() * 397) ^ PlatformId.GetHashCode());
        }

        public HardwareInformationSetup Clone()
        {
            var setup = new HardwareInformationSetup
            {
                ModuleId = ModuleId,
                PlatformId = PlatformId,
                CreationPlatformSerialNumber = CreationPlatformSerialNumber
            };

            return setup;
        }
    }

    /// <summary>
    /// String key/value pair used for trace items; it overrides no Equals, which is why
    /// FileTraceabilitySetup compares its contents through a projection.
    /// </summary>
    public class KeyValuePairWrapper
    {
        public string Key;
        public string Value;

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to rebuild instances when reading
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
    /// Layout dispositions and per-group scan configurations, both compared in order through
    /// ListEquals.
    /// </summary>
    public class LayoutSetup : IEquatable<LayoutSetup>
    {
        public List<Layout.LayoutDisposition> Layout;
        public List<Layout.GroupScansConfiguration> GroupScanConfigurations;

        public bool Equals(LayoutSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return ListEquals(Layout, other.Layout) &&
                   ListEquals(GroupScanConfigurations, other.GroupScanConfigurations);
        }

        /// <summary>
        /// Same instance, both null included, means equal; one null means unequal; otherwise the
        /// elements are compared in order with the default comparer for T.
        /// </summary>
        private static bool ListEquals<T>(List<T> first, List<T> second)
        {
            if (ReferenceEquals(first, second))
                return true;

            if (first == null || second == null)
                return false;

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
    /// XmlRoot marks ModelSetup as the document root for XmlSerializer, which ToString uses to turn
    /// the whole model into XML text.
    /// </summary>
    [XmlRoot]
    public class ModelSetup : IEquatable<ModelSetup>
    {
        /// <summary>
        /// Neither Version nor CreationVersion is read by Equals; Clone copies each through its own
        /// Clone and keeps a null as null.
        /// </summary>
        public Version Version = CurrentVersion;
        public string SaveFileName;
        public Version CreationVersion;

        public FileTraceabilitySetup FileTraceability;
        public GeoCoordinateSetup GeoCoordinate;

        public static readonly Version CurrentVersion = new Version
        {
            Major = 1,
            Minor = 0,
            Type = Version.BuildType.R,
            Build = 26
        };

        /// <summary>
        /// Tolerance of 1e-14 passed to the comparisons in FormationSetup and GeneralDisplaySetup.
        /// </summary>
        public static readonly double DoublePrecision = 0.00000000000001;

        /// <summary>
        /// Each sub-setup starts as a new instance, so a fresh ModelSetup can be compared and
        /// cloned without null checks.
        /// </summary>
        public CursorsSetup Cursors = new CursorsSetup();
        public GeneralDisplaySetup GeneralDisplay = new GeneralDisplaySetup();
        public AscanSetup Ascan = new AscanSetup();
        public SoftwareInformationSetup SoftwareInformation = new SoftwareInformationSetup();
        public HardwareInformationSetup HardwareInformation = new HardwareInformationSetup();
        public GroupsSetup GroupSetups = new GroupsSetup();
        public List<AlarmSetup> Alarms = new List<AlarmSetup>();
        public List<DigitalInputSetup> DigitalInputs = new List<DigitalInputSetup>();
        public SpecimenSetup Specimen = new SpecimenSetup();
        public ConventionalTechnologySetup ConventionalTechnologySetup = new ConventionalTechnologySetup();
        public PhasedArrayTechnologySetup PhasedArrayTechnologySetup = new PhasedArrayTechnologySetup();
        public EncoderPresetSetup EncoderPresetSetup = new EncoderPresetSetup();

        /// <summary>
        /// Strict equality: GeneralDisplay including SaveDateTime, then software and hardware
        /// information, then the members shared with EqualsWithExclusions.
        /// </summary>
        public bool Equals(ModelSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return GeneralDisplay.Equals(other.GeneralDisplay) &&
                   SoftwareInformation.Equals(other.SoftwareInformation) &&
                   HardwareInformation.Equals(other.HardwareInformation) &&
                   EqualsWithoutExclusions(other);
        }

        /// <summary>
        /// Looser equality: GeneralDisplay without SaveDateTime, no software or hardware
        /// information, then the shared members.
        /// </summary>
        public bool EqualsWithExclusions(ModelSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
                return true;

            return GeneralDisplay.EqualsWithExclusions(other.GeneralDisplay) && EqualsWithoutExclusions(other);
        }

        /// <summary>
        /// The shared comparison body; Alarms and DigitalInputs are compared in order, and each
        /// member here must be non-null on this side, the two lists on both sides, or the call
        /// throws. Version, CreationVersion, FileTraceability and GeoCoordinate are read by none of
        /// the three equality methods.
        /// </summary>
        private bool EqualsWithoutExclusions(ModelSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return
                SaveFileName == other.SaveFileName &&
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

        /// <summary>
        /// Serializes the whole model with XmlSerializer into a StringWriter and returns the text;
        /// a StringWriter reports UTF-16, so the XML declaration names that encoding.
        /// </summary>
        public override string ToString()
        {
            StringWriter textWriter = new StringWriter();
            XmlSerializer serializer = new XmlSerializer(typeof(ModelSetup));

            serializer.Serialize(textWriter, this);

            return textWriter.ToString();
        }

        /// <summary>
        /// Copies each sub-setup and both versions through their Clone methods, but
        /// FileTraceability and GeoCoordinate are shared with this instance. The copy is then
        /// checked with Equals, so a member that a sub-setup's Equals compares but its Clone leaves
        /// out makes this method throw InvalidOperationException.
        /// </summary>
        public ModelSetup Clone()
        {
            var setup = new ModelSetup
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

            // Equals also covers SaveDateTime and the software and hardware information, so this
            // is the strictest available check; the uncompared members copied above are not
            // verified by it.
            if (!Equals(setup))
                throw new InvalidOperationException("Cloned setup is not equal to original.");

            return setup;
        }
    }

    /// <summary>
    /// Ordered list of probe assemblies, where a null list and an empty list are distinct states.
    /// </summary>
    public class MultiElementConnectorSetup
    {
        public List<ProbeAssemblySetup> ProbeAssembliesSetup;

        public bool Equals(MultiElementConnectorSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // When either list is null the result is true only if both are null.
            if (ProbeAssembliesSetup == null || other.ProbeAssembliesSetup == null)
                return ProbeAssembliesSetup == other.ProbeAssembliesSetup;

            return ProbeAssembliesSetup.SequenceEqual(other.ProbeAssembliesSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as MultiElementConnectorSetup);
        }

        public override int GetHashCode()
        {
            // Equal lists have equal counts, so the count is a consistent hash; a null list and an
            // empty list both hash to 0.
            return ProbeAssembliesSetup == null ? 0 : ProbeAssembliesSetup.Count;
        }

        /// <summary>
        /// The null-conditional keeps a null list null; otherwise each assembly is cloned into a
        /// new list.
        /// </summary>
        public MultiElementConnectorSetup Clone()
        {
            var setup = new MultiElementConnectorSetup
            {
                ProbeAssembliesSetup = ProbeAssembliesSetup?.Select(item => item.Clone()).ToList()
            };
            return setup;
        }
    }

    /// <summary>
    /// Ordered main and special color strings; both lists must be non-null for Equals, the hash and
    /// Clone.
    /// </summary>
    public class PaletteSetup : IEquatable<PaletteSetup>
    {
        /// <summary>
        /// Starts empty, so a new palette can be compared, hashed and cloned without null checks.
        /// </summary>
        public List<string> MainColors = new List<string>();

        public List<string> SpecialColors = new List<string>();

        public bool Equals(PaletteSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return MainColors.SequenceEqual(other.MainColors) &&
                   SpecialColors.SequenceEqual(other.SpecialColors);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PaletteSetup);
        }

        public override int GetHashCode()
        {
            // Example: 5 main colors and 2 special colors give 5 × 397 = 1,985, then 1,985 ^ 2 =
            // 1,987.
            return MainColors.Count * 397 ^ SpecialColors.Count;
        }

        /// <summary>
        /// Strings are immutable, so copying the two lists gives a clone that no later edit of this
        /// palette can reach.
        /// </summary>
        public PaletteSetup Clone()
        {
            var setup = new PaletteSetup
            {
                MainColors = new List<string>(MainColors),
                SpecialColors = new List<string>(SpecialColors)
            };

            return setup;
        }
    }

}
