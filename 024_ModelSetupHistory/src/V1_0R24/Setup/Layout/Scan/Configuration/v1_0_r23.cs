/*
 * Declares plain data classes for a setup model in two schema versions: layout axis, scan-graphic,
 * scan-descriptor and layout-node types under V1_0R24, and alarm, display, group, weld-overlay and
 * related setup types under V1_0R23. All the V1_0R23 types define a typed Equals, and many also
 * override Equals(object) and GetHashCode. Most have a Clone method that copies nested setups and
 * rebuilds lists rather than sharing them. Comparisons chain downward: GroupSetup compares its
 * C-scan sources through CScanSourceSetup.Equals, and CustomWeldOverlaySetup compares segments,
 * which in turn compare points. Layout types hold only fields, apart from a scan node's
 * constructor; split nodes hold split and scan nodes, so layouts form a tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Math;

namespace ModelSetupHistory.V1_0R24.Setup.Layout.Scan.Configuration
{
    using ModelSetupHistory.V1_0R24.Setup.Enums;

    /// <summary>
    /// Describes one display axis: its type, orientation, inversion and overlay flags, plus a grid
    /// definition, zoom state and cursor list. None of these has an initializer, so a new instance
    /// holds null references.
    /// </summary>
    public class LayoutAxisConfiguration
    {
        public AxisType Type;
        public OrientationType AxisOrientation;
        public bool Invert;
        public bool ShowRuler;
        public bool ShowGateIndicators;

        public AxisGridDefinition GridDefinition;
        public LayoutItemZoom Zoom;
        public List<LayoutItemCursor> Cursors;
    }

    /// <summary>
    /// This class and the next two declare no members, so their instances carry no configuration
    /// data.
    /// </summary>
    public class LayoutProbeWedgeConfiguration
    {
    }

    public class LayoutSpecimenConfiguration
    {
    }

    public class LayoutFormationConfiguration
    {
    }

    public class LayoutScanGraphicConfiguration
    {
        /// <summary> Non-rotated axes configuration. </summary>
        public List<LayoutAxisConfiguration> AxesConfiguration;

        /// <summary> Value of the rotation angle. </summary>
        public double RotationAngle;
    }
}

namespace ModelSetupHistory.V1_0R24.Setup.Layout.Scan.Descriptors
{
    using ModelSetupHistory.V1_0R24.Setup.Layout.Scan.Configuration;

    /// <summary>
    /// Holds the same fields as the scrolling descriptor below, except that it has no
    /// ProjectionType.
    /// </summary>
    public class LayoutTotalFocusingMethodEndScanDescriptor
    {
        public LayoutScanGraphicConfiguration GraphicConfig;
        public LayoutScanDataDescriptor DataDescriptor;
        public int ScanID;
        public string Name;
        public bool ShowPalette;
        public PaletteType PaletteType;
    }

    /// <summary>
    /// Holds the end-scan descriptor's fields plus a ProjectionType.
    /// </summary>
    public class LayoutTotalFocusingMethodScrollingScanDescriptor
    {
        public LayoutScanGraphicConfiguration GraphicConfig;
        public LayoutScanDataDescriptor DataDescriptor;
        public int ScanID;
        public string Name;
        public TotalFocusingMethodProjectionType ProjectionType;
        public bool ShowPalette;
        public PaletteType PaletteType;
    }
}

namespace ModelSetupHistory.V1_0R23.Setup
{
    using ModelSetupHistory.V1_0R23.Setup.Enums;

    /// <summary>
    /// A single alarm condition. Every field is nullable, and in Equals a null field matches only
    /// null.
    /// </summary>
    public class AlarmConditionSetup : IEquatable<AlarmConditionSetup>
    {
        public uint? GateID;
        public bool? IsSignaled;
        public ThicknessLimitType? ThicknessLimitType;

        public bool Equals(AlarmConditionSetup other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Lifted == on nullables: null equals null, and null never equals a value. For
            // example, GateID null and GateID 3 differ.
            return GateID == other.GateID && IsSignaled == other.IsSignaled && ThicknessLimitType == other.ThicknessLimitType;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // The exact type check means a derived instance never equals a base instance here,
            // even when their fields match.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((AlarmConditionSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // A null nullable hashes as 0. The multiply-by-397-then-XOR chain mixes the fields
                // in order.
                int hashCode = GateID.GetHashCode();
                hashCode = (hashCode * 397) ^ IsSignaled.GetHashCode();
                hashCode = (hashCode * 397) ^ ThicknessLimitType.GetHashCode();
                return hashCode;
            }
        }

        public AlarmConditionSetup Clone()
        {
            // All three fields are value types or nullables, so this memberwise copy shares
            // nothing with the original.
            return new AlarmConditionSetup { GateID = GateID, IsSignaled = IsSignaled, ThicknessLimitType = ThicknessLimitType };
        }
    }

    /// <summary>
    /// An alarm: enable flags, the selected group ids, the conditions combined by Operator, and
    /// count, delay and hold-time settings.
    /// </summary>
    public class AlarmSetup : IEquatable<AlarmSetup>
    {
        public uint ID;
        public bool IsEnabled;
        public bool IsBuzzerEnabled;
        public bool IsDigitalOutputEnabled;
        public List<uint> SelectedGroupIDs;
        public List<AlarmConditionSetup> AlarmConditions;
        public BooleanOperator Operator;
        public int CountToRaise;
        public double Delay;
        public double HoldTime;

        public bool Equals(AlarmSetup other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Both AlarmConditions lists must be non-null, because SequenceEqual is called on
            // them; conditions match in order through AlarmConditionSetup.Equals. Delay and
            // HoldTime use double.Equals, which, unlike ==, treats NaN as equal to NaN.
            return ID == other.ID && IsEnabled == other.IsEnabled && IsBuzzerEnabled == other.IsBuzzerEnabled && IsDigitalOutputEnabled == other.IsDigitalOutputEnabled && SelectedGroupIDs.IsContentEqual(other.SelectedGroupIDs) && AlarmConditions.SequenceEqual(other.AlarmConditions) && Operator == other.Operator && CountToRaise == other.CountToRaise && Delay.Equals(other.Delay) && HoldTime.Equals(other.HoldTime);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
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
            return Equals((AlarmSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The unchecked cast makes ids above int.MaxValue wrap to negative numbers, which
                // only changes the hash value.
                int hashCode = (int)ID;
                hashCode = (hashCode * 397) ^ IsEnabled.GetHashCode();
                hashCode = (hashCode * 397) ^ IsBuzzerEnabled.GetHashCode();
                hashCode = (hashCode * 397) ^ IsDigitalOutputEnabled.GetHashCode();
                // XOR over distinct ids makes this term ignore order and repeats. For example, [1,
                // 2, 2] and [2, 1] both give 1 ^ 2 = 3, and a null list gives 0.
                hashCode = (hashCode * 397) ^ (SelectedGroupIDs != null ? SelectedGroupIDs.Distinct().Aggregate(0, (h, id) => h ^ id.GetHashCode()) : 0);
                // Conditions contribute only their count, so condition lists of the same length
                // hash alike whatever they contain.
                hashCode = (hashCode * 397) ^ (AlarmConditions != null ? AlarmConditions.Count : 0);
                hashCode = (hashCode * 397) ^ (int)Operator;
                hashCode = (hashCode * 397) ^ CountToRaise;
                hashCode = (hashCode * 397) ^ Delay.GetHashCode();
                hashCode = (hashCode * 397) ^ HoldTime.GetHashCode();
                return hashCode;
            }
        }

        public AlarmSetup Clone()
        {
            // Each condition is cloned and the ids are copied into a new list, so the copy shares
            // neither list. Both lists must be non-null, because Select is called on them.
            return new AlarmSetup { ID = ID, AlarmConditions = AlarmConditions.Select(item => item.Clone()).ToList(), CountToRaise = CountToRaise, Delay = Delay, HoldTime = HoldTime, IsBuzzerEnabled = IsBuzzerEnabled, IsDigitalOutputEnabled = IsDigitalOutputEnabled, IsEnabled = IsEnabled, Operator = Operator, SelectedGroupIDs = SelectedGroupIDs.Select(item => item).ToList() };
        }
    }

    /// <summary>
    /// A-scan display options, compared field by field with exact equality and no tolerance.
    /// </summary>
    public class AscanSetup : IEquatable<AscanSetup>
    {
        #region Public Fields

        public AscanAppearanceType Appearance;
        public bool ShowReadings;
        public bool ShowEnvelope;
        public bool ShowReferenceAmplitude;
        public bool ShowGrid;
        public int UltrasoundCellQuantity;
        public int AmplitudeCellQuantity;
        public AscanGridColorType GridColor;

        #endregion Public Fields

        #region Public Methods

        public bool Equals(AscanSetup other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return Appearance == other.Appearance && ShowReadings == other.ShowReadings && ShowEnvelope == other.ShowEnvelope && ShowReferenceAmplitude == other.ShowReferenceAmplitude && ShowGrid == other.ShowGrid && UltrasoundCellQuantity == other.UltrasoundCellQuantity && AmplitudeCellQuantity == other.AmplitudeCellQuantity && GridColor == other.GridColor;
        }

        /// <summary>
        /// The as-cast accepts derived types. Null or any other type becomes null, which the typed
        /// Equals rejects.
        /// </summary>
        public override bool Equals(object other)
        {
            return Equals(other as AscanSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // A 17/23 multiply-add hash over the same eight fields that Equals compares, so
                // equal setups hash alike.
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
        public AscanSetup Clone()
        {
            return new AscanSetup
            {
                Appearance = Appearance,
                ShowReadings = ShowReadings,
                ShowEnvelope = ShowEnvelope,
                ShowReferenceAmplitude = ShowReferenceAmplitude,
                ShowGrid = ShowGrid,
                UltrasoundCellQuantity = UltrasoundCellQuantity,
                AmplitudeCellQuantity = AmplitudeCellQuantity,
                GridColor = GridColor,
            };
        }

        #endregion Public Methods
    }

    /// <summary>
    /// Wraps a single-element connector setup, which is created with each instance, so a new object
    /// never starts with null there.
    /// </summary>
    public class ConventionalTechnologySetup
    {
        public SingleElementConnectorSetup SingleElementConnectorSetup = new SingleElementConnectorSetup();

        public bool Equals(ConventionalTechnologySetup other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // The static object.Equals treats two nulls as equal and one null as unequal;
            // otherwise the connector's own Equals(object) decides.
            return Equals(SingleElementConnectorSetup, other.SingleElementConnectorSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as ConventionalTechnologySetup);
        }

        public override int GetHashCode()
        {
            // The hash is the connector's probe-assembly count, or 0 when the connector or its
            // list is null.
            return SingleElementConnectorSetup?.ProbeAssembliesSetup?.Count ?? 0;
        }

        public ConventionalTechnologySetup Clone()
        {
            // SingleElementConnectorSetup must be non-null here, since Clone is called on it
            // directly.
            return new ConventionalTechnologySetup
            {
                SingleElementConnectorSetup = SingleElementConnectorSetup.Clone(),
            };
        }

    }

    /// <summary>
    /// Flags for which values a C-scan source uses, plus a gate that may be null.
    /// </summary>
    public class CScanSourceSetup : IEquatable<CScanSourceSetup>
    {
        public bool IsThickness;
        public bool IsPosition;
        public bool IsAmplitude;
        public GateID? Gate;

        public bool Equals(CScanSourceSetup other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Gate uses lifted ==, so two null gates match and a null gate never matches a set
            // one.
            return IsThickness == other.IsThickness && IsPosition == other.IsPosition && IsAmplitude == other.IsAmplitude && Gate == other.Gate;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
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
            return Equals((CScanSourceSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = IsThickness.GetHashCode();
                hashCode = (hashCode * 397) ^ IsPosition.GetHashCode();
                hashCode = (hashCode * 397) ^ IsAmplitude.GetHashCode();
                // A null Gate adds a hash of 0.
                hashCode = (hashCode * 397) ^ Gate.GetHashCode();
                return hashCode;
            }
        }

        public CScanSourceSetup Clone()
        {
            return new CScanSourceSetup { IsThickness = IsThickness, IsPosition = IsPosition, IsAmplitude = IsAmplitude, Gate = Gate };
        }
    }

    /// <summary>
    /// Cursor behaviour and visibility flags for a view, compared exactly and copied field by
    /// field.
    /// </summary>
    public class CursorsSetup : IEquatable<CursorsSetup>
    {
        public CursorMovingMode MovingMode;
        public bool ShowCursor;
        public bool ShowCursorValues;

        public bool Equals(CursorsSetup other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return MovingMode == other.MovingMode && ShowCursor == other.ShowCursor && ShowCursorValues == other.ShowCursorValues;
        }

        public override bool Equals(object other)
        {
            return Equals(other as CursorsSetup);
        }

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
            return new CursorsSetup
            {
                MovingMode = MovingMode,
                ShowCursor = ShowCursor,
                ShowCursorValues = ShowCursorValues
            };
        }
    }

    /// <summary>
    /// A 2D point with only a typed Equals. Without an Equals(object) or GetHashCode override,
    /// object-based comparers and hash collections compare points by reference.
    /// </summary>
    public class SetupPoint
    {
        public double X;
        public double Y;

        public bool Equals(SetupPoint other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // The exact type check rejects derived instances even when their coordinates are the
            // same.
            if (other.GetType() != GetType())
            {
                return false;
            }

            // Exact == on doubles, with no tolerance. Two distinct points holding NaN coordinates
            // never match, because only the reference check above returns true for NaN.
            return X == other.X && Y == other.Y;
        }


    }

    /// <summary>
    /// A 3D vector with the same comparison rules as SetupPoint. Its typed Equals is the one
    /// CustomWeldOverlaySetup calls.
    /// </summary>
    public class SetupVector : IEquatable<SetupVector>
    {
        public double X;
        public double Y;
        public double Z;

        public bool Equals(SetupVector other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            if (other.GetType() != GetType())
            {
                return false;
            }

            return X == other.X && Y == other.Y && Z == other.Z;
        }
    }

    /// <summary>
    /// A segment between two points, with an optional center, radius and circle flag.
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
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            if (other.GetType() != GetType())
            {
                return false;
            }

            // These paired checks first require each field to be null on both sides or set on
            // both. For example, a Center set on only one side returns false here.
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

            if (other.Radius == null && Radius.HasValue)
                return false;

            if (!IsCircle.HasValue && other.IsCircle != null)
                return false;

            if (other.IsCircle == null && IsCircle.HasValue)
                return false;

            // Once the null patterns match, a null field on this side means both are null, so it
            // passes. Set fields are compared by value through SetupPoint.Equals or lifted ==.
            return (FirstPoint == null || FirstPoint.Equals(other.FirstPoint)) &&
                   (SecondPoint == null || SecondPoint.Equals(other.SecondPoint)) &&
                   (Center == null || Center.Equals(other.Center)) &&
                   (Radius == null || Radius == other.Radius) &&
                   (IsCircle == null || IsCircle == other.IsCircle);
        }
    }

    /// <summary>
    /// A custom weld outline: ordered segments, width, thickness, a duplicate-scan-skip flag, and
    /// placement given by vectors plus scale and rotation values.
    /// </summary>
    public class CustomWeldOverlaySetup : IEquatable<CustomWeldOverlaySetup>
    {
        public SetupSegment[] Segments;
        public double Width;
        public double Thickness;
        public bool DuplicateScanSkip;
        public SetupVector LocalScale;
        public SetupVector LocalTranslation;
        public SetupVector Translation;
        public double Scale;
        public double Rotation;

        public bool Equals(CustomWeldOverlaySetup other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Width, Thickness, Scale and Rotation use exact ==. Segments are compared in order. A
            // null array or vector matches only null.
            return Width == other.Width && Thickness == other.Thickness && DuplicateScanSkip == other.DuplicateScanSkip && (Segments == null ? other.Segments == null : other.Segments != null && Segments.SequenceEqual(other.Segments)) &&
                (LocalScale == null ? other.LocalScale == null : LocalScale.Equals(other.LocalScale)) &&
                (LocalTranslation == null ? other.LocalTranslation == null : LocalTranslation.Equals(other.LocalTranslation)) &&
                (Translation == null ? other.Translation == null : Translation.Equals(other.Translation)) && Scale == other.Scale && Rotation == other.Rotation;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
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
            return Equals((CustomWeldOverlaySetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Only the first step multiplies by 397; the later fields are XORed in directly.
                // Segments add only their count, which matches equality, since equal arrays have
                // equal length.
                int hashCode = Width.GetHashCode();
                hashCode = (hashCode * 397) ^ Thickness.GetHashCode();
                hashCode = hashCode ^ DuplicateScanSkip.GetHashCode();
                hashCode = hashCode ^ (Segments != null ? Segments.Length : 0);
                // The vectors have no value hash of their own, so they are left out.
                hashCode = hashCode ^ Scale.GetHashCode();
                hashCode = hashCode ^ Rotation.GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// Makes a deep copy through the helpers below, so segments, points and vectors are new
        /// objects. A null array, element, point or vector stays null.
        /// </summary>
        public CustomWeldOverlaySetup Clone()
        {
            return new CustomWeldOverlaySetup
            {
                Width = Width,
                Thickness = Thickness,
                DuplicateScanSkip = DuplicateScanSkip,
                Segments = Segments == null ? null : Segments.Select(CopySegment).ToArray(),
                LocalScale = CopyVector(LocalScale),
                LocalTranslation = CopyVector(LocalTranslation),
                Translation = CopyVector(Translation),
                Rotation = Rotation,
                Scale = Scale
            };
        }

        private static SetupPoint CopyPoint(SetupPoint p)
        {
            return p == null ? null : new SetupPoint { X = p.X, Y = p.Y };
        }

        private static SetupVector CopyVector(SetupVector v)
        {
            return v == null ? null : new SetupVector { X = v.X, Y = v.Y, Z = v.Z };
        }

        /// <summary>
        /// Copies each point through CopyPoint, and copies the nullable Radius and IsCircle as
        /// values.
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
    /// Links a digital input id to a command and an enabled flag. The hash mixes the same three
    /// fields with the 397 chain.
    /// </summary>
    public class DigitalInputSetup : IEquatable<DigitalInputSetup>
    {
        public uint ID;
        public DigitalInputCommand InputCommand;
        public bool IsEnabled;

        public bool Equals(DigitalInputSetup other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return ID == other.ID && InputCommand == other.InputCommand && IsEnabled == other.IsEnabled;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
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
            return Equals((DigitalInputSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = (int)ID;
                hashCode = (hashCode * 397) ^ (int)InputCommand;
                hashCode = (hashCode * 397) ^ IsEnabled.GetHashCode();
                return hashCode;
            }
        }

        public DigitalInputSetup Clone()
        {
            return new DigitalInputSetup { ID = ID, InputCommand = InputCommand, IsEnabled = IsEnabled };
        }
    }

    /// <summary>
    /// Holds one preset id. Only the typed Equals compares it by value; object-level Equals and
    /// hashing use reference identity.
    /// </summary>
    public class EncoderPresetSetup : IEquatable<EncoderPresetSetup>
    {
        public EncoderPresetId PresetId;

        public bool Equals(EncoderPresetSetup other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            if (PresetId != other.PresetId)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Clone is internal, so only this assembly can copy a preset.
        /// </summary>
        internal EncoderPresetSetup Clone()
        {
            return new EncoderPresetSetup { PresetId = PresetId };
        }
    }

    /// <summary>
    /// Formation settings: a law file name and two distances.
    /// </summary>
    public class FormationSetup : IEquatable<FormationSetup>
    {
        public string CustomFormationLawFileName = "";

        public double TofdTargetEntryPointDistance;
        public double TofdTargetBackwallDistance;

        public bool Equals(FormationSetup other)
        {
            // Equals has no reference shortcut. The distances go through AreApproximatelyEqual
            // with ModelSetup.DoublePrecision, while the file name must match exactly.
            if (other == null)
                return false;

            return
                TofdTargetEntryPointDistance.AreApproximatelyEqual(other.TofdTargetEntryPointDistance, ModelSetup.DoublePrecision) &&
                TofdTargetBackwallDistance.AreApproximatelyEqual(other.TofdTargetBackwallDistance, ModelSetup.DoublePrecision) &&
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
                CustomFormationLawFileName = CustomFormationLawFileName,
                TofdTargetEntryPointDistance = TofdTargetEntryPointDistance,
                TofdTargetBackwallDistance = TofdTargetBackwallDistance,
            };
        }
    }

    /// <summary>
    /// Screen-wide display settings, notes, a header and the palettes, which are created with each
    /// instance.
    /// </summary>
    public class GeneralDisplaySetup : IEquatable<GeneralDisplaySetup>
    {
        public LayoutType CurrentLayout;
        public LayoutGroupMode LayoutGroupMode;
        public LayoutScreenMode LayoutScreenMode;
        public bool ShowIndicationTable = false;
        public ThemeType Theme;
        public bool ShowHelpInWizard;
        public double PercentageMode;
        public bool ShowWeld;
        public bool ShowLegs;
        public DateTime SaveDateTime;
        public string Notes;
        public string Header;

        public PalettesSetup PalettesSetup = new PalettesSetup();

        public bool Equals(GeneralDisplaySetup other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Only PercentageMode is compared approximately. SaveDateTime uses DateTime ==, which
            // compares ticks and ignores Kind. PalettesSetup must be non-null here.
            return
                CurrentLayout == other.CurrentLayout &&
                LayoutGroupMode == other.LayoutGroupMode &&
                LayoutScreenMode == other.LayoutScreenMode &&
                ShowIndicationTable == other.ShowIndicationTable &&
                Theme == other.Theme &&
                ShowHelpInWizard == other.ShowHelpInWizard &&
                PercentageMode.AreApproximatelyEqual(other.PercentageMode, ModelSetup.DoublePrecision) &&
                ShowWeld == other.ShowWeld &&
                ShowLegs == other.ShowLegs &&
                SaveDateTime == other.SaveDateTime &&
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
        /// Strings are immutable, so copying their references is enough. The palettes are cloned,
        /// and they must be non-null.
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
                SaveDateTime = SaveDateTime,
                Notes = Notes,
                Header = Header,

                PalettesSetup = PalettesSetup.Clone()
            };
        }
    }

    /// <summary>
    /// An ordered list of positions for a group, which starts empty.
    /// </summary>
    public class GroupPositionSetup : IEquatable<GroupPositionSetup>
    {
        public List<PositionSetup> Positions = new List<PositionSetup>();

       public bool Equals(GroupPositionSetup other)
        {
            // Compares in order, so the same positions in a different order do not match.
            // other.Positions must be non-null, and two empty lists match.
            return other != null && Positions.SequenceEqual(other.Positions);
        }

        public override bool Equals(object other)
        {
            return Equals(other as GroupPositionSetup);
        }

        public override int GetHashCode()
        {
            // The count hash agrees with Equals, because lists that match in order have the same
            // length.
            return Positions.Count;
        }

        /// <summary>
        /// Each position is cloned, so the copy shares no PositionSetup object; a null element
        /// would throw at its Clone call.
        /// </summary>
        public GroupPositionSetup Clone()
        {
            var positions = new List<PositionSetup>();
            foreach (var position in Positions)
            {
                positions.Add(position.Clone());
            }
            return new GroupPositionSetup { Positions = positions };
        }
    }

    /// <summary>
    /// A measurement group: identity, unit and correction choices, gate and context selections, and
    /// nested reading, thickness, C-scan, position, formation and palette-zoom setups.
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
        /// <summary>
        /// This is the only list with an initializer; CScanSources may be null, and Equals and
        /// Clone handle that.
        /// </summary>
        public List<PaletteZoomSetup> PaletteZoomSetups = new List<PaletteZoomSetup>();
        public uint CurrentGateID;
        public ReadingSetup ReadingSetup;
        public ThicknessSettingsSetup ThicknessSettings;
        public List<CScanSourceSetup> CScanSources;
        public GroupPositionSetup GroupPositions;
        public int CurrentContextID;
        public FormationSetup FormationSetup;
            
        public bool Equals(GroupSetup other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // The sub-setups go through the static Equals, so two nulls match. Both lists are
            // compared in order, and PaletteZoomSetups must be non-null.
            return
                ID == other.ID &&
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

        public GroupSetup Clone()
        {
            // Both lists are rebuilt with cloned elements, so edits to the copy's sources or
            // palette zooms stay local. A null CScanSources stays null; PaletteZoomSetups must be
            // non-null.
            var CScanSrcs = CScanSources == null ? null : new List<CScanSourceSetup>();
            // The ?? lets the loop run zero times when CScanSources is null, so CScanSrcs is only
            // used when it was created.
            foreach (var source in CScanSources ?? Enumerable.Empty<CScanSourceSetup>())
            {
                CScanSrcs.Add(source.Clone());
            }

            var paletteZoomSetups = new List<PaletteZoomSetup>();
            foreach (var paletteZoomSetup in PaletteZoomSetups)
            {
                paletteZoomSetups.Add(paletteZoomSetup.Clone());
            }
            // FormationSetup must be non-null for Clone to be called on it.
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
                CScanSources = CScanSrcs,
                GroupPositions = GroupPositions?.Clone(),
                CurrentContextID = CurrentContextID,
                FormationSetup = FormationSetup.Clone(),
                PaletteZoomSetups = paletteZoomSetups
            };
        }
    }
}

namespace ModelSetupHistory.V1_0R24.Setup.Layout.NodeDefinitions
{
    using ModelSetupHistory.V1_0R24.Setup.Enums;
    using ModelSetupHistory.V1_0R24.Setup.Layout.Scan.Descriptors;

    /// <summary>
    /// A leaf of the layout tree: its size, one field for each scan descriptor type, and a
    /// selection flag.
    /// </summary>
    public class LayoutItemDispositionScan
    {
        public LayoutItemDimension Width;
        public LayoutItemDimension Height;

        public LayoutItemDispositionScan()
        {
            // A new node starts unselected.
            Selected = false;
        }

        public LayoutScanPlanDescriptor ScanPlanDescriptor;
        public LayoutCustomScanDescriptor CustomScanDescriptor;
        public LayoutAScanDescriptor AScanDescriptor;
        public LayoutSScanDescriptor SScanDescriptor;
        public LayoutEnvelopeScanDescriptor EnvelopeScanDescriptor;
        public LayoutCScanDescriptor CScanDescriptor;
        public LayoutEndScanDescriptor EndScanDescriptor;
        public LayoutTotalFocusingMethodEndScanDescriptor TotalFocusingMethodEndScanDescriptor;
        public LayoutTotalFocusingMethodScrollingScanDescriptor TotalFocusingMethodScrollingScanDescriptor;
        public LayoutBScanDescriptor BScanDescriptor;
        public LayoutTFMAscanDescriptor TFMAscanDescriptor;

        public bool Selected;
    }

    /// <summary>
    /// An inner layout node with an orientation and two child lists, one of nested split nodes and
    /// one of scan leaves. Because of this, layouts can nest to any depth; neither list has an
    /// initializer.
    /// </summary>
    public class LayoutItemDispositionSplit
    {
        public LayoutItemDimension Width;
        public LayoutItemDimension Height;

        public OrientationType Orientation;

        public List<LayoutItemDispositionSplit> SplitterChildNodes;
        public List<LayoutItemDispositionScan> ScanChildNodes;
    }
}
