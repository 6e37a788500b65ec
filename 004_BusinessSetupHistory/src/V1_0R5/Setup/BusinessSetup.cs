/*
 * Defines the XML-serializable object tree of an acquisition setup rooted at BusinessSetup, with
 * the group, context, gate, encoder, filter, material and pipe or plate parts nested inside it.
 * Each type compares by value: most double fields match within BusinessSetup.DoublePrecision
 * through Comparison.AreApproximatelyEqual, enums and integers match exactly, and nested setups
 * and lists defer to their own Equals, so comparing two BusinessSetup objects walks the whole
 * tree. ToString and Clone both push the tree through XmlSerializer, and the clone reads that XML
 * back into new objects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R5.Setup.Conventional;
using BusinessSetupHistory.V1_0R5.Setup.Enums;
using BusinessSetupHistory.V1_0R5.Setup.FocalLaws;
using BusinessSetupHistory.V1_0R5.Setup.Outputs;
using BusinessSetupHistory.V1_0R5.Setup.PhasedArray;
using BusinessSetupHistory.V1_0R5.Setup.TotalFocusingMethod;

// ReSharper disable CheckNamespace

namespace BusinessSetupHistory.V1_0R5.Setup
{
	[XmlRoot]
	public class BusinessSetup : IEquatable<BusinessSetup>
	{
		/// <summary>
		/// The tolerance that nearly every Equals in these types passes to
		/// Comparison.AreApproximatelyEqual, so changing it changes which setups count as equal
		/// anywhere in the tree.
		/// </summary>
		public const double DoublePrecision = 1e-14;

		/// <summary>
		/// The version written into each newly created setup through the Version field initializer:
		/// 1.0, build type R, build 5.
		/// </summary>
		internal static readonly Version CurrentVersion = new Version
		{Major = 1, Minor = 0, Type = Version.BuildType.R, Build = 5};

		public double AcquisitionRate;
		public ConventionalTechnologySetup ConventionalTechnology = new ConventionalTechnologySetup();

		/// <summary>
		/// BusinessSetup.Equals compares these in list order, so the same groups in a different
		/// order do not match.
		/// </summary>
		public List<ContextGroupSetup> ContextGroupSetups = new List<ContextGroupSetup>();

		public DataAreaSetup DataAreaSetup = new DataAreaSetup();

		public DataStorageType DataStorageType;

		public FullMatrixCaptureTechnologySetup FullMatrixCaptureTechnology = new FullMatrixCaptureTechnologySetup();

		public bool InterleaveEnabled;

		public MechanicalSetup MechanicalSetup = new MechanicalSetup();

		public OutputSetup OutputSetup = new OutputSetup();

		public PhasedArrayTechnologySetup PhasedArrayTechnology = new PhasedArrayTechnologySetup();

		public SpecimenSetup SpecimenSetup = new SpecimenSetup();
		/// <summary>
		/// Starts at CurrentVersion for every new instance. When XmlSerializer reads a setup, a
		/// Version element in the XML, if present, replaces it.
		/// </summary>
		public Version Version = CurrentVersion;
		public Version CreationVersion;

		/// <summary>
		/// Checks the flags and storage type first. It then checks each nested setup through its
		/// own Equals, the context groups in order, and the acquisition rate within
		/// DoublePrecision. Version and CreationVersion take no part, so setups that differ only in
		/// those are equal. The nested fields on this side must not be null, because Equals is
		/// called on them directly.
		/// </summary>
		public bool Equals(BusinessSetup other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			return InterleaveEnabled == other.InterleaveEnabled &&
			       DataStorageType == other.DataStorageType &&
			       ConventionalTechnology.Equals(other.ConventionalTechnology) &&
			       PhasedArrayTechnology.Equals(other.PhasedArrayTechnology) &&
			       FullMatrixCaptureTechnology.Equals(other.FullMatrixCaptureTechnology) &&
			       ContextGroupSetups.SequenceEqual(other.ContextGroupSetups) &&
			       DataAreaSetup.Equals(other.DataAreaSetup) &&
			       SpecimenSetup.Equals(other.SpecimenSetup) &&
			       MechanicalSetup.Equals(other.MechanicalSetup) &&
			       OutputSetup.Equals(other.OutputSetup) &&
			       Comparison.AreApproximatelyEqual(AcquisitionRate, other.AcquisitionRate, DoublePrecision);
		}

		public override bool Equals(object other)
		{
			return Equals(other as BusinessSetup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Returns the whole setup as XML text rather than a short label, because XmlSerializer
		/// writes every public field and follows nested objects and lists.
		/// </summary>
		public override string ToString()
		{
			var sw = new StringWriter();
			var serializer = new XmlSerializer(typeof(BusinessSetup));
			serializer.Serialize(sw, this);

			return sw.ToString();
		}

		/// <summary>
		/// Makes a deep copy by writing this setup to XML and reading it back, so the copy shares
		/// no nested objects or lists with the original. Anything XmlSerializer does not write is
		/// not carried over.
		/// </summary>
		public BusinessSetup Clone()
		{
			var sw = new StringWriter();
			var serializer = new XmlSerializer(typeof(BusinessSetup));
			serializer.Serialize(sw, this);

			// Reads back exactly the text just written. The same serializer instance handles both
			// directions.
			var reader = new StringReader(sw.ToString());

			return (BusinessSetup) serializer.Deserialize(reader);
		}
	}

	public class ContextGroupSetup : IEquatable<ContextGroupSetup>
	{
		public uint ID;
		public double Gain;
		public bool HasAReferenceGain;
		public double ReferenceGain;
		public long AScanStart;
		public long AScanRange;
		public AscanExtraRangeType AScanExtraRangeType;
		public double WedgeDelay;
		public double SoundVelocity;
		public double PulseWidth;
		public double RejectionLevel;
		public double ReferenceAmplitude;
		public uint AScanPointQuantity;
		public bool IsVideoFilterEnabled;
		public uint AveragingFactor;
		public TransceiverMode TransceiverMode;
		public RectificationType RectificationType;
		public FilterSetup Filter = new FilterSetup();
		public WaveType WaveType;
		public Technology GroupTechnology;
		public uint ConnectorIdentifier;
		public Technology ConnectorTechnology;
		public ConventionalBeamSetup ConventionalBeamSetup;
		public SectorialBeamFormationSetup SectorialBeamSetup;
		public LinearBeamFormationSetup LinearBeamSetup;
		public CompoundBeamFormationSetup CompoundBeamSetup;
		public BeamFormationType BeamFormationType;
		public PulseWidthType PulseWidthType;

		public List<ContextSetup> ContextSetups = new List<ContextSetup>();

		/// <summary>
		/// Compared with lifted ==, so null matches only null.
		/// </summary>
		public uint? AScanSynchronization;

		public List<Alarm.AlarmSetup> Alarms = new List<Alarm.AlarmSetup>();

		/// <summary>
		/// Compared through the static Equals, so two nulls match and a null never matches a set
		/// value.
		/// </summary>
		public Calibration.CalibrationStateSetup CalibrationState;
		public bool IsAutoNumberOfPoints;
		public InspectionTechnique InspectionTechnique;

		/// <summary>
		/// Returns false as soon as the contexts differ. Otherwise it checks the scalar fields, the
		/// filter, the calibration state and the alarms, and only then the beam setups.
		/// </summary>
		public bool Equals(ContextGroupSetup other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			// Contexts are compared first and in order, so two groups holding the same contexts in
			// a different order are not equal.
			if (ContextSetups.SequenceEqual(other.ContextSetups) == false)
				return false;

			// PulseWidth counts only when PulseWidthType is not Auto; both sides already share
			// that type by then. Alarms are compared in full and in list order, so 3 alarms against
			// 2 never match.
			bool equal =
				ID == other.ID &&
				Comparison.AreApproximatelyEqual(Gain, other.Gain,
					BusinessSetup.DoublePrecision) &&
				Comparison.AreApproximatelyEqual(
					ReferenceGain, other.ReferenceGain, BusinessSetup.DoublePrecision) &&
				Comparison.AreApproximatelyEqual(AScanStart, other.AScanStart,
					BusinessSetup.DoublePrecision) &&
				Comparison.AreApproximatelyEqual(AScanRange, other.AScanRange,
					BusinessSetup.DoublePrecision) &&
				Comparison.AreApproximatelyEqual(WedgeDelay, other.WedgeDelay,
					BusinessSetup.DoublePrecision) &&
				Comparison.AreApproximatelyEqual(SoundVelocity, other.SoundVelocity,
					BusinessSetup.DoublePrecision) &&
				Comparison.AreApproximatelyEqual(RejectionLevel, other.RejectionLevel,
					BusinessSetup.DoublePrecision) &&
				Comparison.AreApproximatelyEqual(
					ReferenceAmplitude, other.ReferenceAmplitude, BusinessSetup.DoublePrecision) &&
				HasAReferenceGain == other.HasAReferenceGain &&
				AScanPointQuantity == other.AScanPointQuantity &&
				IsVideoFilterEnabled == other.IsVideoFilterEnabled &&
				AveragingFactor == other.AveragingFactor &&
				TransceiverMode == other.TransceiverMode &&
				InspectionTechnique == other.InspectionTechnique &&
				RectificationType == other.RectificationType &&
				Filter.Equals(other.Filter) &&
				WaveType == other.WaveType &&
				GroupTechnology == other.GroupTechnology &&
				ConnectorIdentifier == other.ConnectorIdentifier &&
				BeamFormationType == other.BeamFormationType &&
				AScanExtraRangeType == other.AScanExtraRangeType &&
				PulseWidthType == other.PulseWidthType &&
				(PulseWidthType == PulseWidthType.Auto ||
				 Comparison.AreApproximatelyEqual(PulseWidth, other.PulseWidth,
					 BusinessSetup.DoublePrecision)) &&
				AScanSynchronization == other.AScanSynchronization &&
				Equals(CalibrationState, other.CalibrationState) &&
				Alarms.SequenceEqual(other.Alarms) &&
				IsAutoNumberOfPoints == other.IsAutoNumberOfPoints;

			// Returns here when anything above differs, so the beam-setup branches below run only
			// for groups that already match on everything else.
			if (equal == false) return equal;

			// One beam setup is expected on this side. The first non-null one, in the order
			// conventional, sectorial, linear, compound, is compared with the same field of other,
			// and the result is false if any of the other three on this side is also set. Example:
			// this group has a sectorial setup equal to other's and also a linear setup, so
			// sectorial becomes false.
			if (ConventionalBeamSetup != null)
			{
				var conventional = ConventionalBeamSetup.Equals(other.ConventionalBeamSetup);
				conventional &= SectorialBeamSetup == null && LinearBeamSetup == null && CompoundBeamSetup == null;
				equal &= conventional;
			}
			else if (SectorialBeamSetup != null)
			{
				var sectorial = SectorialBeamSetup.Equals(other.SectorialBeamSetup);
				sectorial &= ConventionalBeamSetup == null && LinearBeamSetup == null && CompoundBeamSetup == null;
				equal &= sectorial;
			}
			else if (LinearBeamSetup != null)
			{
				var linear = LinearBeamSetup.Equals(other.LinearBeamSetup);
				linear &= ConventionalBeamSetup == null && SectorialBeamSetup == null && CompoundBeamSetup == null;
				equal &= linear;
			}
			else if (CompoundBeamSetup != null)
			{
				var compound = CompoundBeamSetup.Equals(other.CompoundBeamSetup);
				compound &= ConventionalBeamSetup == null && SectorialBeamSetup == null && LinearBeamSetup == null;
				equal &= compound;
			}
			else
			{
				// A group with no beam setup equals only a group that also has no beam setup.
				equal &= other.ConventionalBeamSetup == null &&
				         other.SectorialBeamSetup == null &&
				         other.LinearBeamSetup == null &&
				         other.CompoundBeamSetup == null;
			}

			return equal;
		}

		public override bool Equals(object other)
		{
			return Equals(other as ContextGroupSetup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}

	public class ContextSetup : IEquatable<ContextSetup>
	{
		public uint ID;
		public double BeamDelay;
		public double GainOffset;

		public List<GateSetup> GateSetups = new List<GateSetup>();
		public double SumGain;
		public SumGainMode SumGainMode;
		public double SkewAngle;
		public TimeCorrectedGainCurveSetup TimeCorrectedGainCurve;

		/// <summary>
		/// SumGain counts only when SumGainMode is not Auto, and the mode itself has already been
		/// matched by then. GateSetups match when both lists are the same reference, including both
		/// null, or when both are non-null and equal in order; one null list never matches.
		/// TimeCorrectedGainCurve goes through the static Equals, so two nulls match.
		/// </summary>
		public bool Equals(ContextSetup other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			return ID == other.ID &&
			       Comparison.AreApproximatelyEqual(BeamDelay, other.BeamDelay,
				       BusinessSetup.DoublePrecision) &&
			       Comparison.AreApproximatelyEqual(GainOffset, other.GainOffset,
				       BusinessSetup.DoublePrecision) &&
			       SumGainMode == other.SumGainMode &&
			       (SumGainMode == SumGainMode.Auto || Comparison.AreApproximatelyEqual(
				        SumGain, other.SumGain, BusinessSetup.DoublePrecision)) &&
			       Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle,
				       BusinessSetup.DoublePrecision) &&
			       (GateSetups == other.GateSetups || (GateSetups != null && other.GateSetups != null && GateSetups.SequenceEqual(other.GateSetups))) &&
			       Equals(TimeCorrectedGainCurve, other.TimeCorrectedGainCurve);
		}

		public override bool Equals(object other)
		{
			return Equals(other as ContextSetup);
		}

		/// <summary>
		/// Mixes only ID, the gate count and SumGainMode, which Equals matches exactly, so equal
		/// contexts hash alike. Unchecked lets the multiply wrap on overflow. Example: ID 1 and 2
		/// gates give (1 * 397) ^ 2 = 399 before the mode is mixed in.
		/// </summary>
		public override int GetHashCode()
		{
			unchecked
			{
				var hash = ID.GetHashCode();
				hash = (hash * 397) ^ (GateSetups == null ? 0 : GateSetups.Count);
				hash = (hash * 397) ^ SumGainMode.GetHashCode();
				return hash;
			}
		}
	}

	public class CounterboreSetup : IEquatable<CounterboreSetup>
	{
		public CounterboreType Type;

		public double SlopeOffset;
		public double SlopeWidth;
		public double SlopeHeight;

		public bool Equals(CounterboreSetup other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			return Type == other.Type &&
			       Comparison.AreApproximatelyEqual(SlopeOffset, other.SlopeOffset,
				       BusinessSetup.DoublePrecision) &&
			       Comparison.AreApproximatelyEqual(
				       SlopeWidth, other.SlopeWidth, BusinessSetup.DoublePrecision) &&
			       Comparison.AreApproximatelyEqual(
				       SlopeHeight, other.SlopeHeight, BusinessSetup.DoublePrecision);
		}

		public override bool Equals(object other)
		{
			return Equals(other as CounterboreSetup);
		}

		/// <summary>
		/// Hashes only Type, which Equals matches exactly, so counterbores whose slopes agree
		/// within tolerance still share a hash.
		/// </summary>
		public override int GetHashCode()
		{
			return Type.GetHashCode();
		}
	}

	public class DataAreaSetup : IEquatable<DataAreaSetup>
	{
		public double ScanStart;
		public double ScanEnd;
		public double ScanResolution;

		/// <summary>
		/// There is no reference shortcut here, so comparing an instance with itself still runs the
		/// three tolerance checks.
		/// </summary>
		public bool Equals(DataAreaSetup other)
		{
			if (other == null) return false;

			return Comparison.AreApproximatelyEqual(ScanStart, other.ScanStart,
				       BusinessSetup.DoublePrecision) &&
			       Comparison.AreApproximatelyEqual(ScanEnd, other.ScanEnd,
				       BusinessSetup.DoublePrecision) &&
			       Comparison.AreApproximatelyEqual(ScanResolution, other.ScanResolution,
				       BusinessSetup.DoublePrecision);
		}

		public override bool Equals(object other)
		{
			return Equals(other as DataAreaSetup);
		}

		/// <summary>
		/// A constant keeps the hash consistent with the tolerance-based Equals, at the cost of
		/// putting every instance in the same hash bucket.
		/// </summary>
		public override int GetHashCode()
		{
			return 0;
		}

		/// <summary>
		/// MemberwiseClone copies the three doubles by value, so the copy is fully independent of
		/// the original.
		/// </summary>
		public DataAreaSetup Clone()
		{
			return MemberwiseClone() as DataAreaSetup;
		}
	}

	public class EncoderSetup : IEquatable<EncoderSetup>
	{
		public uint Identifier;
		public EncoderType EncoderType;
		public double Resolution;
		public Polarity Polarity;
		public DirectionMode DirectionMode;
		public bool ResetOtherEncoderOnCount;

		#region Equality members

		/// <summary>
		/// Resolution uses double.Equals, an exact match, not the tolerance check used by the other
		/// types.
		/// </summary>
		public bool Equals(EncoderSetup other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			return Identifier == other.Identifier &&
			       EncoderType == other.EncoderType &&
			       Resolution.Equals(other.Resolution) &&
			       Polarity == other.Polarity &&
			       DirectionMode == other.DirectionMode &&
			       ResetOtherEncoderOnCount == other.ResetOtherEncoderOnCount;
		}

		/// <summary>
		/// Requires exactly the same runtime type, so an instance of a derived type never equals a
		/// plain EncoderSetup.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != GetType()) return false;
			return Equals((EncoderSetup) obj);
		}

		/// <summary>
		/// Mixes the fields that Equals compares exactly, except ResetOtherEncoderOnCount, by
		/// multiplying by 397 and XORing. Unchecked lets both the overflow and the cast of the uint
		/// identifier to int wrap instead of throwing.
		/// </summary>
		public override int GetHashCode()
		{
			unchecked
			{
				int hashCode = (int) Identifier;
				hashCode = (hashCode*397) ^ ((int) EncoderType);
				hashCode = (hashCode*397) ^ Resolution.GetHashCode();
				hashCode = (hashCode*397) ^ ((int) Polarity*397);
				hashCode = (hashCode*397) ^ ((int) DirectionMode);
				return hashCode;
			}
		}

		#endregion
	}

	public class FilterSetup : IEquatable<FilterSetup>
	{
		public FilterType Type;
		public double LowerCutoffFrequency;
		public double UpperCutoffFrequency;
		public double CenterFreq;
		public bool HasTofdCustomization;

		/// <summary>
		/// The three frequencies use the Comparison overload without a tolerance argument, so they
		/// follow that overload's own default rather than BusinessSetup.DoublePrecision.
		/// </summary>
		public bool Equals(FilterSetup other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			return Type == other.Type &&
			       Comparison.AreApproximatelyEqual(LowerCutoffFrequency, other.LowerCutoffFrequency) &&
			       Comparison.AreApproximatelyEqual(UpperCutoffFrequency, other.UpperCutoffFrequency) &&
			       Comparison.AreApproximatelyEqual(CenterFreq, other.CenterFreq) &&
			       HasTofdCustomization.Equals(other.HasTofdCustomization);
		}

		public override bool Equals(object other)
		{
			return Equals(other as FilterSetup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}

	public class GateSetup : IEquatable<GateSetup>
	{
		public uint ID;
		public bool IsEnabled;
		public long Start;
		public long Width;
		public double Threshold;
		public GateEventType EventType;
		public GatePeakType PeakType;
		public GateSignalPolarity SignalPolarity;
		public GateConfigurationType ConfigurationType;
		public uint? SynchronizationSourceGateId;

		/// <summary>
		/// Start and Width are whole numbers but still go through the tolerance comparison.
		/// SynchronizationSourceGateId uses lifted ==, so two nulls match and a null never matches
		/// a value.
		/// </summary>
		public bool Equals(GateSetup other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			return ID == other.ID &&
			       IsEnabled == other.IsEnabled &&
			       Comparison.AreApproximatelyEqual(Start, other.Start,
				       BusinessSetup.DoublePrecision) &&
			       Comparison.AreApproximatelyEqual(Width, other.Width,
				       BusinessSetup.DoublePrecision) &&
			       Comparison.AreApproximatelyEqual(Threshold, other.Threshold,
				       BusinessSetup.DoublePrecision) &&
			       EventType == other.EventType &&
			       PeakType == other.PeakType &&
			       SignalPolarity == other.SignalPolarity &&
			       ConfigurationType == other.ConfigurationType &&
			       SynchronizationSourceGateId == other.SynchronizationSourceGateId;
		}

		public override bool Equals(object other)
		{
			return Equals(other as GateSetup);
		}

		/// <summary>
		/// Hashes only the fields that Equals compares exactly and leaves out Start, Width and
		/// Threshold. A null SynchronizationSourceGateId hashes as 0.
		/// </summary>
		public override int GetHashCode()
		{
			unchecked
			{
				var hash = ID.GetHashCode();
				hash = (hash * 397) ^ IsEnabled.GetHashCode();
				hash = (hash * 397) ^ EventType.GetHashCode();
				hash = (hash * 397) ^ PeakType.GetHashCode();
				hash = (hash * 397) ^ SignalPolarity.GetHashCode();
				hash = (hash * 397) ^ ConfigurationType.GetHashCode();
				hash = (hash * 397) ^ SynchronizationSourceGateId.GetHashCode();
				return hash;
			}
		}
	}

	public class InspectionEncoderSetup : IEquatable<InspectionEncoderSetup>
	{
		public EncoderAxis Axis;
		public uint EncoderIdentifier;

		#region Equality members

		public bool Equals(InspectionEncoderSetup other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			return Axis == other.Axis &&
			       EncoderIdentifier == other.EncoderIdentifier;
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != GetType()) return false;
			return Equals((InspectionEncoderSetup) obj);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				// Example: Axis 1 and identifier 5 give 397 ^ 5 = 392. Unchecked lets a large uint
				// identifier wrap when cast to int.
				return ((int) Axis*397) ^ (int) EncoderIdentifier;
			}
		}

		#endregion
	}

	public class MaterialSetup : IEquatable<MaterialSetup>
	{
		public string Key;
		public double LongitudinalWaveVelocity;
		public double? ShearWaveVelocity;
		public double Density;
		public double LongitudinalWaveAttenuationCoefficient;
		public double ShearWaveAttenuationCoefficient;

		/// <summary>
		/// Key takes no part. ShearWaveVelocity must be set on both sides or on neither, and it is
		/// compared within tolerance only when both are set. Example: 3200 against null fails at
		/// the first check, while null against null passes once the other four values match.
		/// </summary>
		public bool Equals(MaterialSetup other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			if ((ShearWaveVelocity != null) != (other.ShearWaveVelocity != null))
				return false;

			if (Comparison.AreApproximatelyEqual(LongitudinalWaveVelocity, other.LongitudinalWaveVelocity,
				    BusinessSetup.DoublePrecision) == false ||
			    Comparison.AreApproximatelyEqual(Density, other.Density, BusinessSetup.DoublePrecision) ==
			    false ||
			    Comparison.AreApproximatelyEqual(LongitudinalWaveAttenuationCoefficient,
				    other.LongitudinalWaveAttenuationCoefficient,
				    BusinessSetup.DoublePrecision) == false ||
			    Comparison.AreApproximatelyEqual(ShearWaveAttenuationCoefficient, other.ShearWaveAttenuationCoefficient,
				    BusinessSetup.DoublePrecision) == false) return false;

			if (ShearWaveVelocity != null && other.ShearWaveVelocity != null)
				return Comparison.AreApproximatelyEqual(ShearWaveVelocity.Value, other.ShearWaveVelocity.Value,
					BusinessSetup.DoublePrecision);

			return true;
		}

		public override bool Equals(object other)
		{
			return Equals(other as MaterialSetup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}

	public class MechanicalSetup : IEquatable<MechanicalSetup>
	{
		public List<ProbePositioningSetup> ProbePositioningSetups = new List<ProbePositioningSetup>();
		public List<EncoderSetup> EncoderSetups = new List<EncoderSetup>();
		public List<InspectionEncoderSetup> InspectionEncoderSetups = new List<InspectionEncoderSetup>();
		public InspectionType InspectionType;

		/// <summary>
		/// Compares the three lists without regard to their order by sorting both sides on a key
		/// first. The inspection type is matched exactly.
		/// </summary>
		public bool Equals(MechanicalSetup other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			// Probe positionings are sorted by ConnectorIdentifier and then IsReceiver, so
			// connectors [2, 1] match connectors [1, 2]. OrderBy is stable, so entries that share
			// both keys must still appear in the same relative order.
			if (ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier).ThenBy(p => p.IsReceiver).SequenceEqual(
				    other.ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier).ThenBy(p => p.IsReceiver)) == false)
				return false;

			// Encoders are matched after sorting by Identifier. Duplicate identifiers keep their
			// list order.
			if (EncoderSetups.OrderBy(e => e.Identifier).SequenceEqual(
				    other.EncoderSetups.OrderBy(e => e.Identifier)) == false)
				return false;

			if (InspectionType != other.InspectionType)
				return false;

			// Inspection encoders are matched after sorting by Axis, with the same stable-tie
			// rule.
			if (InspectionEncoderSetups.OrderBy(i => i.Axis).SequenceEqual(
				    other.InspectionEncoderSetups.OrderBy(i => i.Axis)) == false)
				return false;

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

	public class PipeSetup : IEquatable<PipeSetup>
	{
		public MaterialSetup Material = new MaterialSetup();
		public double InnerRadius;
		public double OuterRadius;
		public double Length;
		public double AngularOpening;
		public ScanOrientation ScanOrientation;

		public List<CounterboreSetup> Counterbores = new List<CounterboreSetup>();

		public WeldSetup Weld;

		/// <summary>
		/// Material and Weld go through the static Equals, so two nulls match. Counterbores are
		/// compared in list order and must be non-null on this side.
		/// </summary>
		public bool Equals(PipeSetup other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			return Equals(Material, other.Material) &&
			       Comparison.AreApproximatelyEqual(InnerRadius, other.InnerRadius,
				       BusinessSetup.DoublePrecision) &&
			       Comparison.AreApproximatelyEqual(OuterRadius, other.OuterRadius,
				       BusinessSetup.DoublePrecision) &&
			       Comparison.AreApproximatelyEqual(Length, other.Length,
				       BusinessSetup.DoublePrecision) &&
			       Comparison.AreApproximatelyEqual(AngularOpening, other.AngularOpening,
				       BusinessSetup.DoublePrecision) &&
			       ScanOrientation == other.ScanOrientation &&
			       Equals(Weld, other.Weld) &&
			       Counterbores.SequenceEqual(other.Counterbores);
		}

		public override bool Equals(object other)
		{
			return Equals(other as PipeSetup);
		}

		/// <summary>
		/// Uses ScanOrientation and the counterbore count, both of which Equals requires to match
		/// exactly, so equal pipes share a hash. Unchecked lets the multiply wrap.
		/// </summary>
		public override int GetHashCode()
		{
			unchecked { return (ScanOrientation.GetHashCode() * 397) ^ (Counterbores == null ? 0 : Counterbores.Count); }
		}
	}

	public class PlateSetup : IEquatable<PlateSetup>
	{
		public MaterialSetup Material = new MaterialSetup();
		public double Thickness;
		public double Length;
		public double Width;

		public List<CounterboreSetup> Counterbores = new List<CounterboreSetup>();

		public WeldSetup Weld;

		/// <summary>
		/// Material and Weld go through the static Equals, so two nulls match. Counterbores must
		/// match in list order.
		/// </summary>
		public bool Equals(PlateSetup other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			return Equals(Material, other.Material) &&
			       Comparison.AreApproximatelyEqual(Thickness, other.Thickness,
				       BusinessSetup.DoublePrecision) &&
			       Comparison.AreApproximatelyEqual(
				       Length, other.Length, BusinessSetup.DoublePrecision) &&
			       Comparison.AreApproximatelyEqual(Width, other.Width,
				       BusinessSetup.DoublePrecision) &&
			       Equals(Weld, other.Weld) &&
			       Counterbores.SequenceEqual(other.Counterbores);
		}

		public override bool Equals(object other)
		{
			return Equals(other as PlateSetup);
		}

		/// <summary>
		/// Plates with equal counterbore lists have equal counts, so equal plates share this hash.
		/// </summary>
		public override int GetHashCode()
		{
			return Counterbores == null ? 0 : Counterbores.Count;
		}
	}
}
