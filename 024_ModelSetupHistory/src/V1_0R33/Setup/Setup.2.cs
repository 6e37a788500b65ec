/*
 * Setup model types with value semantics: each class except the static Utils pairs a typed Equals
 * with an Equals(object) that reaches it, a GetHashCode and a Clone that returns a new instance.
 * Composite setups delegate to their parts: PhasedArrayTechnologySetup compares and clones its
 * connector setups, SpecimenSetup its welded parts and overlay, WeldedPartSetup its WeldSetup,
 * ThicknessSettingsSetup its ThicknessSourceSetup, and SingleElementConnectorSetup its
 * ProbeAssemblySetup list through Utils. Version also gives a compact text form through ToString.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using ModelSetupHistory.V1_0R33.Setup.Enums;
using ModelSetupHistory.V1_0R33.Setup.Layout;
using BaseUtil.Net.Value.Presentation;
using SetupHistoryConverter;
using Color = SetupHistoryConverter.Color;

namespace ModelSetupHistory.V1_0R33.Setup
{
    /// <summary>
    /// Both connector setups are created with the instance, but Clone calls Clone on each without a
    /// null check, so a caller that sets either to null makes Clone throw.
    /// </summary>
    public class PhasedArrayTechnologySetup
    {
        public SingleElementConnectorSetup SingleElementConnectorSetup = new SingleElementConnectorSetup();
        public MultiElementConnectorSetup MultiElementConnectorSetup = new MultiElementConnectorSetup();

        public bool Equals(PhasedArrayTechnologySetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Static object.Equals returns true for two nulls and false for one, and otherwise
            // calls the field type's Equals(object); for SingleElementConnectorSetup that forwards
            // to its typed Equals.
            return Equals(SingleElementConnectorSetup, other.SingleElementConnectorSetup) &&
                   Equals(MultiElementConnectorSetup, other.MultiElementConnectorSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PhasedArrayTechnologySetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public PhasedArrayTechnologySetup Clone()
        {
            return new PhasedArrayTechnologySetup
            {
                SingleElementConnectorSetup = SingleElementConnectorSetup.Clone(),
                MultiElementConnectorSetup = MultiElementConnectorSetup.Clone(),
            };
        }
    }

    public class PositionSetup : IEquatable<PositionSetup>
    {
        public double Value;
        public PositionType Type;
        public AxisType ReferenceAxisType;

        public bool Equals(PositionSetup other)
        {
            // Value goes through Comparison.AreApproximatelyEqual instead of ==, while Type and
            // ReferenceAxisType must match exactly; with no reference shortcut, comparing an
            // instance with itself still evaluates all three.
            return other != null && Comparison.AreApproximatelyEqual(Value, other.Value) &&  Type == other.Type &&
                   ReferenceAxisType == other.ReferenceAxisType;
        }

        public override bool Equals(object other)
        {
            return Equals(other as PositionSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public PositionSetup Clone()
        {
            return new PositionSetup
            {
                Value = Value,
                Type = Type,
                ReferenceAxisType = ReferenceAxisType
            };
        }
    }

    public class ProbeAssemblySetup
    {
        public int ConnectorIdentifier;
        public bool ProbeAssemblyHasReceiver;
        public bool ProbeAssemblyIsCentered;
        public int LegCount;

        public bool Equals(ProbeAssemblySetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // All four fields must match exactly; each is an int or a bool.
            return ConnectorIdentifier == other.ConnectorIdentifier &&
                   ProbeAssemblyHasReceiver == other.ProbeAssemblyHasReceiver &&
                   ProbeAssemblyIsCentered == other.ProbeAssemblyIsCentered && LegCount == other.LegCount;
        }

        public override bool Equals(object other)
        {
            return Equals(other as ProbeAssemblySetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public ProbeAssemblySetup Clone()
        {
            // Every field is an int or a bool, so the copy shares nothing with the original.
            return new ProbeAssemblySetup
            {
                ConnectorIdentifier = ConnectorIdentifier,
                ProbeAssemblyHasReceiver = ProbeAssemblyHasReceiver,
                ProbeAssemblyIsCentered = ProbeAssemblyIsCentered,
                LegCount = LegCount
            };
        }
    }

    public class ReadingSetup : IEquatable<ReadingSetup>
    {
        /// <summary>
        /// The outer list starts empty rather than null, which matters because IsReadingsEquals
        /// treats any null list as unequal.
        /// </summary>
        public List<List<ReadingType>> Readings = new List<List<ReadingType>>();
        public int ReadingListId;

        public bool Equals(ReadingSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Two setups whose Readings are both null are still unequal, because IsReadingsEquals
            // returns false for any null argument.
            if (!IsReadingsEquals(Readings, other.Readings))
            {
                return false;
            }

            return ReadingListId == other.ReadingListId;
        }

        public override bool Equals(object other)
        {
            return Equals(other as ReadingSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public ReadingSetup Clone()
        {
            // Builds a new outer list and a new inner list for each entry, so adding or removing
            // readings in the clone leaves the original alone; a null Readings makes Select throw.
            return new ReadingSetup
            {
                Readings = Readings.Select(readingList => readingList.ToList()).ToList(),
                ReadingListId = ReadingListId
            };
        }

        /// <summary>
        /// Compares position by position: the counts must match, then each inner list must hold the
        /// same items in the same order. Example: [[a,b],[c]] equals [[a,b],[c]] but not
        /// [[b,a],[c]] or [[a,b]]. Either argument null gives false, even when both are null, and a
        /// null inner list makes SequenceEqual throw.
        /// </summary>
        public static bool IsReadingsEquals(List<List<ReadingType>> readings1, List<List<ReadingType>> readings2)
        {
            if (readings1 == null || readings2 == null)
            {
                return false;
            }

            if (readings1.Count != readings2.Count)
            {
                return false;
            }

            for (var c = 0; c < readings1.Count; c++)
            {
                if (!readings1[c].SequenceEqual(readings2[c]))
                {
                    return false;
                }
            }

            return true;
        }
    }

    /// <summary>
    /// ProbeAssembliesSetup has no initializer and may be null; a null list equals only another
    /// null list and is copied as null.
    /// </summary>
    public class SingleElementConnectorSetup
    {
        public List<ProbeAssemblySetup> ProbeAssembliesSetup;

        public bool Equals(SingleElementConnectorSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // AreListEquals compares items with the default equality comparer, which reaches
            // ProbeAssemblySetup.Equals(object) and through it the field-by-field typed Equals.
            return Utils.AreListEquals(ProbeAssembliesSetup, other.ProbeAssembliesSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as SingleElementConnectorSetup);
        }

        public override int GetHashCode()
        {
            // Uses only the item count, which equal lists always share; a null list and an empty
            // list both give 0, and three probe assemblies give 3.
            return ProbeAssembliesSetup?.Count ?? 0;
        }

        public SingleElementConnectorSetup Clone()
        {
            // Each ProbeAssemblySetup is cloned into a new list, so the copy shares no items with
            // the original; a null item makes the lambda throw.
            return new SingleElementConnectorSetup
            {
                ProbeAssembliesSetup = ProbeAssembliesSetup?.Select(item => item.Clone()).ToList()
            };
        }
    }

    public class SoftwareInformationSetup : IEquatable<SoftwareInformationSetup>
    {
        public ApplicationType ApplicationId;
        public string ApplicationName = "";
        public int MajorVersion;
        public int MinorVersion;
        public int RevisionVersion;
        public int BuildVersion;
        /// <summary>
        /// FullSoftwareVersion has no initializer, so it starts null; Equals and GetHashCode both
        /// accept null strings.
        /// </summary>
        public string FullSoftwareVersion;

        public bool Equals(SoftwareInformationSetup other)
        {
            // String fields use ==, which compares contents and treats two nulls as equal; no
            // reference shortcut is taken.
            return other != null && ApplicationId == other.ApplicationId && ApplicationName == other.ApplicationName &&
                   MajorVersion == other.MajorVersion && MinorVersion == other.MinorVersion &&
                   RevisionVersion == other.RevisionVersion && BuildVersion == other.BuildVersion &&
                   FullSoftwareVersion == other.FullSoftwareVersion;
        }

        public override bool Equals(object other)
        {
            return Equals(other as SoftwareInformationSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = ApplicationId.GetHashCode();
                // * binds tighter than ^, so each step is (hash * 397) ^ next field; a null string
                // adds 0, and unchecked lets the product wrap.
                hash = hash * 397 ^ (ApplicationName != null ? ApplicationName.GetHashCode() : 0);
                hash = hash * 397 ^ MajorVersion;
                hash = hash * 397 ^ MinorVersion;
                hash = hash * 397 ^ RevisionVersion;
                hash = hash * 397 ^ BuildVersion;
                hash = hash * 397 ^ (FullSoftwareVersion != null ? FullSoftwareVersion.GetHashCode() : 0);
                return hash;
            }
        }

        public SoftwareInformationSetup Clone()
        {
            // The ints are copied and the strings shared; strings are immutable, so later changes
            // to the original cannot reach the copy through them.
            return new SoftwareInformationSetup
            {
                ApplicationId = ApplicationId,
                ApplicationName = ApplicationName,
                MajorVersion = MajorVersion,
                MinorVersion = MinorVersion,
                RevisionVersion = RevisionVersion,
                BuildVersion = BuildVersion,
                FullSoftwareVersion = FullSoftwareVersion,
            };
        }
    }

    public class SpecimenSetup : IEquatable<SpecimenSetup>
    {
        /// <summary>
        /// Plate and Pipe are created with the instance while CustomOverlay starts null; Clone
        /// relies on the first two being non-null.
        /// </summary>
        public WeldedPartSetup Plate = new WeldedPartSetup();
        public WeldedPartSetup Pipe = new WeldedPartSetup();
        public CustomWeldOverlaySetup CustomOverlay;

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

            // Each part goes through static object.Equals, so a CustomOverlay that is null on both
            // sides counts as equal and one null on only one side as unequal.
            return Equals(Plate, other.Plate) && Equals(Pipe, other.Pipe) && Equals(CustomOverlay, other.CustomOverlay);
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

            // GetType must match exactly, so through this overload a derived-type instance never
            // equals a SpecimenSetup; the typed Equals above has no such check.
            return obj.GetType() == GetType() && Equals((SpecimenSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = (Plate != null ? Plate.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Pipe != null ? Pipe.GetHashCode() : 0);
                // CustomOverlay is XORed in without the * 397 step, so its hash mixes directly
                // with the combined Plate and Pipe value.
                hashCode = hashCode ^ (CustomOverlay != null ? CustomOverlay.GetHashCode() : 0);
                return hashCode;
            }
        }

        public SpecimenSetup Clone()
        {
            // Plate and Pipe are cloned without a null check, so either being null makes Clone
            // throw; a null CustomOverlay stays null.
            return new SpecimenSetup
            {
                Plate = Plate.Clone(),
                Pipe = Pipe.Clone(),
                CustomOverlay = CustomOverlay?.Clone()
            };
        }
    }

    public class ThicknessSettingsSetup
    {
        public double MinimumThickness;
        public double MaximumThickness;
        public ThicknessSourceSetup ThicknessSource;

        public bool Equals(ThicknessSettingsSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // With this check a null source equals only a null source: null against non-null fails
            // here, non-null against null fails inside ThicknessSourceSetup.Equals, and null
            // against null passes the final condition.
            if (ThicknessSource == null && other.ThicknessSource != null)
            {
                return false;
            }

            return Comparison.AreApproximatelyEqual(MinimumThickness, other.MinimumThickness) &&
                   Comparison.AreApproximatelyEqual(MaximumThickness, other.MaximumThickness) &&
                   (ThicknessSource == null || ThicknessSource.Equals(other.ThicknessSource));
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

            return obj.GetType() == GetType() && Equals((ThicknessSettingsSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Only the two thickness limits feed the hash; the source is left out.
                var hashCode = (MinimumThickness.GetHashCode());
                hashCode = (hashCode * 397) ^ (MaximumThickness.GetHashCode());
                return hashCode;
            }
        }

        public ThicknessSettingsSetup Clone()
        {
            return new ThicknessSettingsSetup
            {
                MinimumThickness = MinimumThickness,
                MaximumThickness = MaximumThickness,
                ThicknessSource = ThicknessSource?.Clone()
            };
        }
    }

    public class ThicknessSourceSetup
    {
        /// <summary>
        /// All six fields are nullable value types, so == compares them with lifted semantics: two
        /// nulls are equal and a null never equals a value.
        /// </summary>
        public GateID? FirstGateId;
        public GateEventType? FirstEventType;
        public GatePeakType? FirstPeakType;
        public GateID? SecondGateId;
        public GateEventType? SecondEventType;
        public GatePeakType? SecondPeakType;

        public bool Equals(ThicknessSourceSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return FirstGateId == other.FirstGateId && FirstEventType == other.FirstEventType &&
                   FirstPeakType == other.FirstPeakType && SecondGateId == other.SecondGateId &&
                   SecondPeakType == other.SecondPeakType && SecondEventType == other.SecondEventType;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ThicknessSourceSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Nullable.GetHashCode gives 0 when there is no value, so with every field null
                // the result is 17 multiplied by 31 six times, wrapped by unchecked.
                int hash = 17;
                hash = hash * 31 + FirstGateId.GetHashCode();
                hash = hash * 31 + FirstEventType.GetHashCode();
                hash = hash * 31 + FirstPeakType.GetHashCode();
                hash = hash * 31 + SecondGateId.GetHashCode();
                hash = hash * 31 + SecondEventType.GetHashCode();
                hash = hash * 31 + SecondPeakType.GetHashCode();
                return hash;
            }
        }

        public ThicknessSourceSetup Clone()
        {
            // Assigning the nullable value-type fields gives a fully separate copy.
            return new ThicknessSourceSetup
            {
                FirstGateId = FirstGateId,
                FirstEventType = FirstEventType,
                FirstPeakType = FirstPeakType,
                SecondGateId = SecondGateId,
                SecondPeakType = SecondPeakType,
                SecondEventType = SecondEventType
            };
        }
    }

    public static class Utils
    {
        /// <summary>
        /// Two null lists are equal and one null list is unequal; otherwise items are compared in
        /// order with the default equality comparer. Example: [x, y] against [x, y] is true and
        /// against [y, x] is false.
        /// </summary>
        public static bool AreListEquals<T>(IReadOnlyList<T> list1, IReadOnlyList<T> list2)
        {
            if (list1 == null)
            {
                return list2 == null;
            }

            if (list2 == null)
            {
                return false;
            }

            return list1.SequenceEqual(list2);
        }

        /// <summary>
        /// Returns null for a null list; otherwise builds a new list from each item's
        /// ICloneable.Clone result cast back to T. A null item throws, and a Clone result of
        /// another type makes the cast throw InvalidCastException.
        /// </summary>
        public static List<T> CloneList<T>(IReadOnlyList<T> list) where T : ICloneable
        {
            if (list == null)
            {
                return null;
            }

            var listCreated = new List<T>();
            foreach (var item in list)
            {
                var itemCreated = (T)item.Clone();
                listCreated.Add(itemCreated);
            }

            return listCreated;
        }
    }

    /// <summary>
    /// Inside this namespace, Version names this class rather than System.Version, because types of
    /// the enclosing namespace win over those brought in by using System.
    /// </summary>
    public class Version : IEquatable<Version>
    {
        public Version()
        {
        }

        /// <summary>
        /// Copy constructor used by Clone; a null argument throws NullReferenceException on the
        /// first field read.
        /// </summary>
        public Version(Version other)
        {
            Major = other.Major;
            Minor = other.Minor;
            Type = other.Type;
            Build = other.Build;
        }

        public byte Major;
        public byte Minor;
        public BuildType Type;
        public byte Build;

        public Version Clone()
        {
            return new Version(this);
        }

        public override int GetHashCode()
        {
            // XORs the three bytes with Type cast to byte. Example: Major 1, Minor 0, Type R (3),
            // Build 33 gives 1 ^ 0 = 1, 1 ^ 3 = 2, 2 ^ 33 = 35.
            return ((Major ^ Minor) ^ (byte)Type) ^ Build;
        }

        public override bool Equals(object other)
        {
            return Equals(other as Version);
        }

        public bool Equals(Version version)
        {
            if (version is null)
            {
                return false;
            }

            if (object.ReferenceEquals(this, version))
            {
                return true;
            }

            return this.Major == version.Major && this.Minor == version.Minor && this.Type == version.Type &&
                   this.Build == version.Build;
        }

        public override string ToString()
        {
            // Writes V, Major, an underscore, Minor, the BuildType name and Build with no
            // separators, so 1, 0, R, 33 gives V1_0R33.
            return string.Format("V{0}_{1}{2}{3}", Major, Minor, Type, Build);
        }

        /// <summary>
        /// Members take the default values D = 0, A = 1, B = 2, R = 3; GetHashCode uses these
        /// numbers and ToString the names, so reordering changes hashes and renaming changes text.
        /// </summary>
        public enum BuildType : int
        {
            D,
            A,
            B,
            R,
        }
    }

    public class WeldedPartSetup : IEquatable<WeldedPartSetup>
    {
        /// <summary>
        /// Created with the instance; Clone calls Weld.Clone without a null check, so setting Weld
        /// to null makes Clone throw.
        /// </summary>
        public WeldSetup Weld = new WeldSetup();

        public bool Equals(WeldedPartSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Static object.Equals makes two null welds equal and one null weld unequal.
            return Equals(Weld, other.Weld);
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

            return obj.GetType() == GetType() && Equals((WeldedPartSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return Weld != null ? Weld.GetHashCode() : 0;
            }
        }

        public WeldedPartSetup Clone()
        {
            return new WeldedPartSetup
            {
                Weld = Weld.Clone()
            };
        }
    }

    public class WeldSetup : IEquatable<WeldSetup>
    {
        public bool HasRoot = false;
        public bool HasOffset = false;
        /// <summary>
        /// Nullable, so == in Equals treats two nulls as equal; Equals compares it but GetHashCode
        /// leaves it out, and equal instances still hash alike because both flags take part in
        /// Equals.
        /// </summary>
        public WeldTemplateType? WeldTemplateType;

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

            return HasRoot == other.HasRoot && HasOffset == other.HasOffset && WeldTemplateType == other.WeldTemplateType;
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

            return obj.GetType() == GetType() && Equals((WeldSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = HasRoot.GetHashCode();
                // Example: HasRoot true and HasOffset false give (1 * 397) ^ 0 = 397.
                hashCode = (hashCode * 397) ^ HasOffset.GetHashCode();
                return hashCode;
            }
        }

        public WeldSetup Clone()
        {
            // Copies two bools and a nullable value, so the new WeldSetup shares nothing with the
            // original.
            return new WeldSetup
            {
                HasOffset = HasOffset,
                HasRoot = HasRoot,
                WeldTemplateType = WeldTemplateType
            };
        }
    }
}
