/*
 * Defines an XML-serializable model setup tree: a root ModelSetup that aggregates display,
 * hardware, software, specimen, connector and other sub-setups, alongside smaller setup classes
 * for palettes, positions, readings and thickness. Every class here has a Clone that deep-copies
 * its parts and an Equals that compares them field by field. Equality cascades from the root down
 * through each component's Equals, with lists compared element by element in order, and some
 * floating-point values compared approximately through a shared helper. ModelSetup's Clone checks
 * its result against the original with Equals, so each component's copy code and comparison code
 * must stay in step. ToString renders the whole tree as XML with XmlSerializer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace ModelSetupHistory.V1_0R30.Setup
{
    /// <summary>
    /// XmlSerializer writes each public field below as a child element of this root, which is what
    /// ToString relies on; fields holding null are left out of the output.
    /// </summary>
    [XmlRoot]
    public class ModelSetup : IEquatable<ModelSetup>
    {
        /// <summary>
        /// Default for the Version field: each new ModelSetup starts out referencing this one
        /// instance, and Clone gives the copy its own instance via Version.Clone.
        /// </summary>
        public static readonly Version CurrentVersion = new Version
        {
            Major = 1,
            Minor = 0,
            Type = Version.BuildType.R,
            Build = 30
        };

        public static readonly double DoublePrecision = 1e-14;

        public string SaveFileName;

        public Version Version = CurrentVersion;
        /// <summary>
        /// Left null by default; Clone copies it only when it is set.
        /// </summary>
        public Version CreationVersion;

        public FileTraceabilitySetup FileTraceability;
        public GeoCoordinateSetup GeoCoordinate;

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
        /// Full comparison. GeneralDisplay, SoftwareInformation and HardwareInformation are checked
        /// first, then the shared field set. Neither this method nor EqualsWithExclusions compares
        /// Version, CreationVersion, FileTraceability or GeoCoordinate, so setups that differ only
        /// in those are equal.
        /// </summary>
        public bool Equals(ModelSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return GeneralDisplay.Equals(other.GeneralDisplay)
                   && SoftwareInformation.Equals(other.SoftwareInformation)
                   && HardwareInformation.Equals(other.HardwareInformation)
                   && EqualsWithoutExclusions(other)
                   ;
        }

        //exclusions are latest general display, latest software and hardware information
        //as they need to always be set during deserialization to reflect the current state
        public bool EqualsWithExclusions(ModelSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // GeneralDisplay decides for itself which of its parts to ignore; SoftwareInformation
            // and HardwareInformation are not compared at all on this path.
            return GeneralDisplay.EqualsWithExclusions(other.GeneralDisplay)
                   && EqualsWithoutExclusions(other)
                ;
        }

        /// <summary>
        /// Comparison shared by both public equality methods. Each sub-setup is compared by calling
        /// its own Equals on this instance's field, so those fields are expected to be non-null
        /// here.
        /// </summary>
        private bool EqualsWithoutExclusions(ModelSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // SaveFileName uses ordinal string equality, and two null names match. Alarms and
            // DigitalInputs must match in count and order: the lists [A, B] and [B, A] are
            // unequal.
            return SaveFileName == other.SaveFileName
                   && Cursors.Equals(other.Cursors)
                   && Ascan.Equals(other.Ascan)
                   && GroupSetups.Equals(other.GroupSetups)
                   && Alarms.SequenceEqual(other.Alarms)
                   && DigitalInputs.SequenceEqual(other.DigitalInputs)
                   && Specimen.Equals(other.Specimen)
                   && ConventionalTechnologySetup.Equals(other.ConventionalTechnologySetup)
                   && EncoderPresetSetup.Equals(other.EncoderPresetSetup)
                   && PhasedArrayTechnologySetup.Equals(other.PhasedArrayTechnologySetup)
                   ;
        }

        public override bool Equals(object other)
        {
            // The as cast yields null for an argument that is not a ModelSetup, and the typed
            // overload turns that null into false.
            return Equals(other as ModelSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            // A StringWriter reports UTF-16 as its encoding, so the XML declaration in the
            // returned string names utf-16.
            var stringWriter = new StringWriter();
            var serializer = new XmlSerializer(typeof(ModelSetup));
            serializer.Serialize(stringWriter, this);
            return stringWriter.ToString();
        }

        public ModelSetup Clone()
        {
            // The object initializer first runs the field initializers that create default
            // sub-setups, then replaces them with clones, so every cloned sub-setup must be
            // non-null. SaveFileName, FileTraceability and GeoCoordinate are assigned without
            // calling Clone.
            var clone = new ModelSetup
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
                EncoderPresetSetup = EncoderPresetSetup.Clone(),
            };

            // Self-check using the full Equals. If Equals compares a field that Clone does not
            // copy, or a component's Clone and Equals disagree, this throws unless the default
            // value happens to match. Fields outside the comparison are not covered by the check.
            if (!Equals(clone))
            {
                throw new InvalidOperationException("Cloned setup is not equal to original.");
            }

            return clone;
        }
    }

    /// <summary>
    /// Holds the probe assemblies on multi-element connectors. The list may be null, and Equals and
    /// Clone keep null distinct from an empty list.
    /// </summary>
    public class MultiElementConnectorSetup
    {
        public List<ProbeAssemblySetup> ProbeAssembliesSetup;

        public bool Equals(MultiElementConnectorSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Null only equals null: both null gives true, and exactly one null gives false, even
            // when the other list is empty.
            if (ProbeAssembliesSetup == null || other.ProbeAssembliesSetup == null)
            {
                return ProbeAssembliesSetup == other.ProbeAssembliesSetup;
            }

            // This comparison is order-sensitive, element by element, through
            // ProbeAssemblySetup.Equals.
            return ProbeAssembliesSetup.SequenceEqual(other.ProbeAssembliesSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as MultiElementConnectorSetup);
        }

        public override int GetHashCode()
        {
            // The count-based hash keeps equal instances on equal hashes, because equal lists have
            // equal counts. Null and an empty list both give 0, and any list of three assemblies
            // gives 3, whatever they contain.
            return ProbeAssembliesSetup == null ? 0 : ProbeAssembliesSetup.Count;
        }

        public MultiElementConnectorSetup Clone()
        {
            // Each ProbeAssemblySetup is copied through its own Clone; a null list stays null.
            return new MultiElementConnectorSetup
            {
                ProbeAssembliesSetup = ProbeAssembliesSetup?.Select(item => item.Clone()).ToList(),
            };
        }
    }

    /// <summary>
    /// Colour lists of one palette, stored as strings. Equality is order-sensitive and compares the
    /// strings ordinally, so case matters.
    /// </summary>
    public class PaletteSetup : IEquatable<PaletteSetup>
    {
        public List<string> MainColors = new List<string>();
        public List<string> SpecialColors = new List<string>();

        public bool Equals(PaletteSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return MainColors.SequenceEqual(other.MainColors) && SpecialColors.SequenceEqual(other.SpecialColors);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PaletteSetup);
        }

        public override int GetHashCode()
        {
            // Multiplication binds tighter than XOR, so this computes (MainColors.Count * 397) ^
            // SpecialColors.Count. For example, 2 main and 3 special colours give 794 ^ 3 = 793.
            // Only the counts feed the hash, so palettes of the same sizes collide.
            return MainColors.Count * 397 ^ SpecialColors.Count;
        }

        public PaletteSetup Clone()
        {
            // Builds new lists holding the same strings. Strings are immutable, so editing either
            // palette's lists leaves the other unchanged.
            return new PaletteSetup
            {
                MainColors = new List<string>(MainColors),
                SpecialColors = new List<string>(SpecialColors)
            };
        }
    }

    /// <summary>
    /// Groups seven palette families, each stored as an ordered list of PaletteSetup.
    /// </summary>
    public class PalettesSetup : IEquatable<PalettesSetup>
    {
        public List<PaletteSetup> AmplitudePalettes = new List<PaletteSetup>();
        public List<PaletteSetup> PositionPalettes = new List<PaletteSetup>();
        public List<PaletteSetup> TofdPalettes = new List<PaletteSetup>();
        public List<PaletteSetup> TFMZoneOfInfluencePalettes = new List<PaletteSetup>();
        public List<PaletteSetup> TFMAmplitudePalettes = new List<PaletteSetup>();
        public List<PaletteSetup> TfmPhaseCoherencePalettes = new List<PaletteSetup>();
        public List<PaletteSetup> CouplingCheckPalettes = new List<PaletteSetup>();

        public bool Equals(PalettesSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // SequenceEqual uses PaletteSetup's IEquatable implementation, so each family must
            // match palette by palette, in the same order and count. Every list is dereferenced,
            // so none may be null.
            return AmplitudePalettes.SequenceEqual(other.AmplitudePalettes)
                   && PositionPalettes.SequenceEqual(other.PositionPalettes)
                   && TofdPalettes.SequenceEqual(other.TofdPalettes)
                   && TFMZoneOfInfluencePalettes.SequenceEqual(other.TFMZoneOfInfluencePalettes)
                   && TFMAmplitudePalettes.SequenceEqual(other.TFMAmplitudePalettes)
                   && TfmPhaseCoherencePalettes.SequenceEqual(other.TfmPhaseCoherencePalettes)
                   && CouplingCheckPalettes.SequenceEqual(other.CouplingCheckPalettes)
                ;
        }

        public override bool Equals(object other)
        {
            return Equals(other as PalettesSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public PalettesSetup Clone()
        {
            // Every palette in every family is cloned, so the copy shares no lists with the
            // original.
            return new PalettesSetup
            {
                AmplitudePalettes = AmplitudePalettes.Select(setup => setup.Clone()).ToList(),
                PositionPalettes = PositionPalettes.Select(setup => setup.Clone()).ToList(),
                TofdPalettes = TofdPalettes.Select(setup => setup.Clone()).ToList(),
                TFMZoneOfInfluencePalettes = TFMZoneOfInfluencePalettes.Select(setup => setup.Clone()).ToList(),
                TFMAmplitudePalettes = TFMAmplitudePalettes.Select(setup => setup.Clone()).ToList(),
                TfmPhaseCoherencePalettes = TfmPhaseCoherencePalettes.Select(setup => setup.Clone()).ToList(),
                CouplingCheckPalettes = CouplingCheckPalettes.Select(setup => setup.Clone()).ToList(),
            };
        }
    }

    /// <summary>
    /// Zoom and pan state for one palette type. Unlike PositionSetup and ThicknessSettingsSetup, it
    /// compares its doubles exactly.
    /// </summary>
    public class PaletteZoomSetup
    {
        public Layout.Scan.Descriptors.PaletteType PaletteType;
        public double Zoom;
        public double Pan;

        public PaletteZoomSetup Clone()
        {
            return new PaletteZoomSetup
            {
                PaletteType = PaletteType,
                Zoom = Zoom,
                Pan = Pan
            };
        }

        public override bool Equals(object obj)
        {
            // The is test rejects null and foreign types before the cast, so the private overload
            // never receives null from this path.
            if (!(obj is PaletteZoomSetup))
            {
                return false;
            }

            var other = obj as PaletteZoomSetup;
            return Equals(other);
        }

        private bool Equals(PaletteZoomSetup other)
        {
            // double.Equals is an exact comparison, except that it treats NaN as equal to NaN,
            // which == does not.
            return PaletteType == other.PaletteType && Zoom.Equals(other.Zoom) && Pan.Equals(other.Pan);
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiplications by 397 wrap around rather than throw in a checked
            // build; the enum value, cast to int, seeds the hash.
            unchecked
            {
                var hashCode = (int)PaletteType;
                hashCode = (hashCode * 397) ^ Zoom.GetHashCode();
                hashCode = (hashCode * 397) ^ Pan.GetHashCode();
                return hashCode;
            }
        }
    }

    /// <summary>
    /// Pairs the single-element and multi-element connector setups.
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

            // Inside this class, the two-argument Equals is object.Equals(a, b). Two nulls are
            // equal and one null is not; otherwise it dispatches to the connector's Equals(object)
            // override.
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
            // Both connector setups are cloned without null checks, so neither may be null when
            // Clone is called.
            return new PhasedArrayTechnologySetup
            {
                SingleElementConnectorSetup = SingleElementConnectorSetup.Clone(),
                MultiElementConnectorSetup = MultiElementConnectorSetup.Clone(),
            };
        }
    }

    /// <summary>
    /// A position value together with its position type and reference axis.
    /// </summary>
    public class PositionSetup : IEquatable<PositionSetup>
    {
        public double Value;
        public Enums.PositionType Type;
        public Enums.AxisType ReferenceAxisType;

        public bool Equals(PositionSetup other)
        {
            if (other == null)
            {
                return false;
            }

            // Value goes through the shared approximate-comparison helper, so tiny floating-point
            // differences don't break equality; both enums must match exactly. There is no
            // reference shortcut, but an instance still equals itself.
            return BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Value, other.Value)
                   && Type == other.Type
                   && ReferenceAxisType == other.ReferenceAxisType;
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

    /// <summary>
    /// Describes one probe assembly on a connector. It does not implement IEquatable, so
    /// SequenceEqual in the connector classes reaches the typed Equals through the Equals(object)
    /// override.
    /// </summary>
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

            return ConnectorIdentifier == other.ConnectorIdentifier
                   && ProbeAssemblyHasReceiver == other.ProbeAssemblyHasReceiver
                   && ProbeAssemblyIsCentered == other.ProbeAssemblyIsCentered
                   && LegCount == other.LegCount;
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
            return new ProbeAssemblySetup
            {
                ConnectorIdentifier = ConnectorIdentifier,
                ProbeAssemblyHasReceiver = ProbeAssemblyHasReceiver,
                ProbeAssemblyIsCentered = ProbeAssemblyIsCentered,
                LegCount = LegCount
            };
        }
    }

    /// <summary>
    /// An ordered table of reading-type lists, plus a list identifier.
    /// </summary>
    public class ReadingSetup : IEquatable<ReadingSetup>
    {
        public List<List<Enums.ReadingType>> Readings = new List<List<Enums.ReadingType>>();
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

            // Readings are compared before the identifier. IsReadingsEquals treats two null tables
            // as unequal; only the reference check above lets an instance with null Readings equal
            // itself.
            if (!IsReadingsEquals(Readings, other.Readings))
            {
                return false;
            }

            if (ReadingListId != other.ReadingListId)
            {
                return false;
            }

            return true;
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
            // ToList copies each inner list, and ReadingType values are enums, so the copy shares
            // nothing with the original; Readings must be non-null for Select to run.
            return new ReadingSetup
            {
                Readings = Readings.Select(readingList => readingList.ToList()).ToList(),
                ReadingListId = ReadingListId
            };
        }

        /// <summary>
        /// Compares two reading tables row by row, in order. A null table gives false, even when
        /// both are null, and a null row makes SequenceEqual throw ArgumentNullException. For
        /// example, [[A,B],[C]] equals [[A,B],[C]], but not [[B,A],[C]], and not [[A,B]], which
        /// fails on the count check.
        /// </summary>
        public static bool IsReadingsEquals(List<List<Enums.ReadingType>> readings1,
            List<List<Enums.ReadingType>> readings2)
        {
            if (readings1 == null || readings2 == null)
            {
                return false;
            }

            if (readings1.Count != readings2.Count)
            {
                return false;
            }

            for (int i = 0; i < readings1.Count; i++)
            {
                if (!readings1[i].SequenceEqual(readings2[i]))
                {
                    return false;
                }
            }

            return true;
        }
    }

    /// <summary>
    /// Holds the probe assemblies on single-element connectors, with the same null handling as the
    /// multi-element class.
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

            if (ProbeAssembliesSetup == null || other.ProbeAssembliesSetup == null)
            {
                return ProbeAssembliesSetup == other.ProbeAssembliesSetup;
            }

            // The same rule applies here: order-sensitive comparison.
            return ProbeAssembliesSetup.SequenceEqual(other.ProbeAssembliesSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as SingleElementConnectorSetup);
        }

        public override int GetHashCode()
        {
            // Uses the same count-based hash as the multi-element class, so null and empty lists
            // both yield 0.
            return ProbeAssembliesSetup?.Count ?? 0;
        }

        public SingleElementConnectorSetup Clone()
        {
            return new SingleElementConnectorSetup
            {
                ProbeAssembliesSetup = ProbeAssembliesSetup?.Select(item => item.Clone()).ToList(),
            };
        }
    }

    /// <summary>
    /// Application identity with a four-part version number.
    /// </summary>
    public class SoftwareInformationSetup : IEquatable<SoftwareInformationSetup>
    {
        public Enums.ApplicationType ApplicationId;
        public string ApplicationName = "";
        public int MajorVersion;
        public int MinorVersion;
        public int RevisionVersion;
        public int BuildVersion;

        public bool Equals(SoftwareInformationSetup other)
        {
            if (other == null)
            {
                return false;
            }

            // All six fields must match exactly. ApplicationName uses ordinal ==, so names that
            // differ only in case are unequal.
            return ApplicationId == other.ApplicationId
                   && ApplicationName == other.ApplicationName
                   && MajorVersion == other.MajorVersion
                   && MinorVersion == other.MinorVersion
                   && RevisionVersion == other.RevisionVersion
                   && BuildVersion == other.BuildVersion;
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
                // ApplicationName starts as an empty string, but it is a public field and can be
                // set to null, hence the guard. Each step computes (hash * 397) ^ next and wraps
                // on overflow.
                hash = hash * 397 ^ (ApplicationName != null ? ApplicationName.GetHashCode() : 0);
                hash = hash * 397 ^ MajorVersion;
                hash = hash * 397 ^ MinorVersion;
                hash = hash * 397 ^ RevisionVersion;
                hash = hash * 397 ^ BuildVersion;
                return hash;
            }
        }

        public SoftwareInformationSetup Clone()
        {
            return new SoftwareInformationSetup
            {
                ApplicationId = ApplicationId,
                ApplicationName = ApplicationName,
                MajorVersion = MajorVersion,
                MinorVersion = MinorVersion,
                RevisionVersion = RevisionVersion,
                BuildVersion = BuildVersion
            };
        }
    }

    /// <summary>
    /// Specimen geometry: plate and pipe welded parts, plus an optional custom overlay.
    /// </summary>
    public class SpecimenSetup : IEquatable<SpecimenSetup>
    {
        public WeldedPartSetup Plate = new WeldedPartSetup();
        public WeldedPartSetup Pipe = new WeldedPartSetup();
        public CustomWeldOverlaySetup CustomOverlay;

        public bool Equals(SpecimenSetup other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // object.Equals(a, b) lets any of the three parts be null on both sides and still
            // match; a null on just one side gives false.
            return Equals(Plate, other.Plate) && Equals(Pipe, other.Pipe) && Equals(CustomOverlay, other.CustomOverlay);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Requires an exact runtime type match, so an instance of a derived class never equals
            // a plain SpecimenSetup through this overload.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((SpecimenSetup) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = (Plate != null ? Plate.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Pipe != null ? Pipe.GetHashCode() : 0);
                // CustomOverlay is XORed in without a multiplication by 397, and a null part
                // contributes 0.
                hashCode = hashCode ^ (CustomOverlay != null ? CustomOverlay.GetHashCode() : 0);
                return hashCode;
            }
        }

        public SpecimenSetup Clone()
        {
            // Plate and Pipe are cloned unconditionally and must be non-null; the overlay is
            // cloned only when present.
            return new SpecimenSetup
            {
                Plate = Plate.Clone(),
                Pipe = Pipe.Clone(),
                CustomOverlay = CustomOverlay?.Clone()
            };
        }
    }

    /// <summary>
    /// Allowed thickness range, plus the gate readings the thickness comes from.
    /// </summary>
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

            // Null rules for ThicknessSource: both null is equal, and null here against a value
            // there is unequal. A value here against null there is also unequal, because
            // ThicknessSourceSetup.Equals returns false for null.
            if (ThicknessSource == null && other.ThicknessSource != null)
            {
                return false;
            }

            // The two bounds are compared with the shared approximate helper rather than exactly.
            return BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(MinimumThickness, other.MinimumThickness)
                   && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(MaximumThickness, other.MaximumThickness)
                   && (ThicknessSource == null || ThicknessSource.Equals(other.ThicknessSource));
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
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

            return Equals((ThicknessSettingsSetup) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Only the two bounds feed the hash; ThicknessSource does not.
                var hashCode = MinimumThickness.GetHashCode();
                hashCode = (hashCode * 397) ^ MaximumThickness.GetHashCode();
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

    /// <summary>
    /// Two gate measurement points, each made up of a gate, an event type and a peak type; every
    /// part is nullable.
    /// </summary>
    public class ThicknessSourceSetup
    {
        public Enums.GateID? FirstGateId;
        public Enums.GateEventType? FirstEventType;
        public Enums.GatePeakType? FirstPeakType;

        public Enums.GateID? SecondGateId;
        public Enums.GateEventType? SecondEventType;
        public Enums.GatePeakType? SecondPeakType;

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

            // Lifted == on nullable enums: null equals null, and null never equals a value.
            return FirstGateId == other.FirstGateId
                   && FirstEventType == other.FirstEventType
                   && FirstPeakType == other.FirstPeakType
                   && SecondGateId == other.SecondGateId
                   && SecondPeakType == other.SecondPeakType
                   && SecondEventType == other.SecondEventType;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ThicknessSourceSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Nullable GetHashCode returns 0 when no value is set. With all six fields null,
                // the hash is 17 * 31^6 = 15087562577, which wraps under unchecked to -2092306607.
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
            // All six fields are nullable value types, so the copy is fully independent of the
            // original.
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
}
