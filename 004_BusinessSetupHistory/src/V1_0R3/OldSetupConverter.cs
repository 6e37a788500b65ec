/*
 * Converts a whole V1_0R2 business setup object graph into the matching V1_0R3 types by walking it
 * from the root down. The walk goes through overloads that all share the name Convert. The root
 * overload builds the new setup and calls the overload for each child, and each child overload
 * does the same for its own children, so control follows the shape of the object tree down to its
 * leaves. Scalar values are assigned as they stand, objects are rebuilt with null giving null,
 * lists are rebuilt element by element in the same order, and enum values are looked up in a
 * bidirectional dictionary built for each call. The class has no fields, so calls share no state
 * and need no particular order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BusinessSetupHistory.V1_0R3.Setup;
using BusinessSetupHistory.V1_0R3.Setup.Calibration;
using BusinessSetupHistory.V1_0R3.Setup.Conventional;
using BusinessSetupHistory.V1_0R3.Setup.Enums;
using BusinessSetupHistory.V1_0R3.Setup.FocalLaws;
using BusinessSetupHistory.V1_0R3.Setup.Outputs;
using BusinessSetupHistory.V1_0R3.Setup.PhasedArray;
using BusinessSetupHistory.V1_0R3.Setup.TotalFocusingMethod;
using BaseUtil.Net;
using AlarmConditionSetup = BusinessSetupHistory.V1_0R3.Setup.Alarm.AlarmConditionSetup;

namespace BusinessSetupHistory.V1_0R3
{
	/// <summary>
	/// The C# compiler picks the overload from the static type of the argument, so each V1_0R2 type
	/// needs its own overload here; if no overload fits a V1_0R2 type, the call does not compile.
	/// The V1_0R3 types are written with a leading Setup prefix, which resolves inside the
	/// enclosing V1_0R3 namespace. The V1_0R2 types are always written with their full namespace,
	/// so the two versions never clash.
	/// </summary>
	internal static class OldSetupConverter
	{

		/// <summary>
		/// Entry point for a whole setup; a null setup gives null, so a caller can pass an absent
		/// setup straight through. AcquisitionRate and InterleaveEnabled are the only root values
		/// copied as they stand, and every other branch goes through its own overload. The object
		/// initializer sets only the properties it names. Any property of the V1_0R3 setup that is
		/// not named here keeps the value its constructor gives it, so a property added to V1_0R3
		/// must be added here or it stays at that default.
		/// </summary>
		public static BusinessSetup Convert(BusinessSetupHistory.V1_0R2.Setup.BusinessSetup setup)
		{
			if (setup == null)
			{
				return null;
			}

			return new BusinessSetup()
			{
				ConventionalTechnology = Convert(setup.ConventionalTechnology),
				PhasedArrayTechnology = Convert(setup.PhasedArrayTechnology),
				FullMatrixCaptureTechnology = Convert(setup.FullMatrixCaptureTechnology),
				ContextGroupSetups = Convert(setup.ContextGroupSetups),
				SpecimenSetup = Convert(setup.SpecimenSetup),
				MechanicalSetup = Convert(setup.MechanicalSetup),
				DataAreaSetup = Convert(setup.DataAreaSetup),
				OutputSetup = Convert(setup.OutputSetup),
				AcquisitionRate = setup.AcquisitionRate,
				InterleaveEnabled = setup.InterleaveEnabled,
				DataStorageType = Convert(setup.DataStorageType),
				CreationVersion = Convert(setup.CreationVersion)
			};
		}
		/// <summary>
		/// The conventional technology carries only its connector list. An empty list becomes a new
		/// empty list, and a null list stays null.
		/// </summary>
		public static ConventionalTechnologySetup Convert(BusinessSetupHistory.V1_0R2.Setup.Conventional.ConventionalTechnologySetup setup)
		{
			if (setup == null)
			{
				return null;
			}

			return new ConventionalTechnologySetup()
			{
				Connectors = Convert(setup.Connectors)
			};
		}
		/// <summary>
		/// Builds a new list with one converted element for each input element, in the same order
		/// and of the same length. A null element becomes a null element, because the element
		/// overload returns null for null. Passing the method group Convert to Select works because
		/// the compiler resolves it to the overload whose parameter matches the element type. Every
		/// other list overload in this class follows the same pattern.
		/// </summary>
		public static List<ConventionalConnectorSetup> Convert(List<BusinessSetupHistory.V1_0R2.Setup.Conventional.ConventionalConnectorSetup> setup)
		{
			if (setup == null)
			{
				return null;
			}

			return setup.Select(Convert).ToList();
		}
		/// <summary>
		/// Identifier and the pulser and receiver indexes are copied unchanged. Any place elsewhere
		/// in the setup that holds this connector's identifier, such as a context group's or a
		/// probe positioning's ConnectorIdentifier, therefore still holds the same value after
		/// conversion.
		/// </summary>
		public static ConventionalConnectorSetup Convert(BusinessSetupHistory.V1_0R2.Setup.Conventional.ConventionalConnectorSetup setup)
		{
			if (setup == null)
			{
				return null;
			}

			return new ConventionalConnectorSetup()
			{
				Identifier = setup.Identifier,
				ProbePulser = Convert(setup.ProbePulser),
				ProbeReceiver = Convert(setup.ProbeReceiver),
				PulserVoltage = setup.PulserVoltage,
				PulserIndex = setup.PulserIndex,
				ReceiverIndex = setup.ReceiverIndex
			};
		}
		/// <summary>
		/// The probe's Pulser is rebuilt through the transducer overload, and its Wedge through the
		/// wedge overload. The ProbeType enum is mapped through the dictionary lookup.
		/// IsIntegratedWedge is copied as is and is not checked against whether Wedge is null.
		/// </summary>
		public static ConventionalProbeSetup Convert(BusinessSetupHistory.V1_0R2.Setup.Conventional.ConventionalProbeSetup setup)
		{
			if (setup == null)
			{
				return null;
			}

			return new ConventionalProbeSetup()
			{
				Pulser = Convert(setup.Pulser),
				Wedge = Convert(setup.Wedge),
				ProbeType = Convert(setup.ProbeType),
				IsIntegratedWedge = setup.IsIntegratedWedge
			};
		}
		/// <summary>
		/// Both element shapes are converted, and neither is chosen or inferred here. A transducer
		/// that has only a rectangular element keeps RoundElement as null, and the other way round.
		/// If both shapes are set, both survive.
		/// </summary>
		public static ConventionalTransducerSetup Convert(BusinessSetupHistory.V1_0R2.Setup.Conventional.ConventionalTransducerSetup setup)
		{
			if (setup == null)
			{
				return null;
			}

			return new ConventionalTransducerSetup()
			{
				ModelName = setup.ModelName,
				Serie = setup.Serie,
				SerialNumber = setup.SerialNumber,
				Frequency = setup.Frequency,
				RectangularElement = Convert(setup.RectangularElement),
				RoundElement = Convert(setup.RoundElement)
			};
		}
		/// <summary>
		/// A plain copy of the two dimensions, with no unit change and no check on range or sign.
		/// </summary>
		public static ConventionalRectangularElementSetup Convert(BusinessSetupHistory.V1_0R2.Setup.Conventional.ConventionalRectangularElementSetup setup)
		{
			if (setup == null)
			{
				return null;
			}

			return new ConventionalRectangularElementSetup()
			{
				Length = setup.Length,
				Width = setup.Width
			};
		}
		/// <summary>
		/// The diameter is copied unchanged.
		/// </summary>
		public static ConventionalRoundElementSetup Convert(BusinessSetupHistory.V1_0R2.Setup.Conventional.ConventionalRoundElementSetup setup)
		{
			if (setup == null)
			{
				return null;
			}

			return new ConventionalRoundElementSetup()
			{
				Diameter = setup.Diameter
			};
		}
		/// <summary>
		/// Most of the wedge values are copied as they stand. WaveType needs the enum lookup and
		/// Offset needs the nested offset overload, because those two use types that differ between
		/// the versions.
		/// </summary>
		public static ConventionalWedgeSetup Convert(BusinessSetupHistory.V1_0R2.Setup.Conventional.ConventionalWedgeSetup setup)
		{
			if (setup == null)
			{
				return null;
			}

			return new ConventionalWedgeSetup()
			{
				ModelName = setup.ModelName,
				Serie = setup.Serie,
				SerialNumber = setup.SerialNumber,
				Angle = setup.Angle,
				Delay = setup.Delay,
				Length = setup.Length,
				Width = setup.Width,
				Height = setup.Height,
				WaveType = Convert(setup.WaveType),
				Velocity = setup.Velocity,
				Offset = Convert(setup.Offset),
				WedgeAngle = setup.WedgeAngle,
				Inset = setup.Inset
			};
		}
		/// <summary>
		/// Makes a new BidirectionalEnumDictionaryBuilder for the two WaveType enums, fills it with
		/// AutomaticFill, builds the dictionary and looks up the single value. The pairs come
		/// wholly from the builder and are never listed by hand here, so how a member that exists
		/// in only one version is handled is decided by that builder. Nothing is cached, so every
		/// call builds the dictionary again. Every other enum overload in this class follows this
		/// same chain with the same false argument.
		/// </summary>
		public static Setup.Enums.WaveType Convert(BusinessSetupHistory.V1_0R2.Setup.Enums.WaveType setup)
		{
			return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R2.Setup.Enums.WaveType, Setup.Enums.WaveType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
		}
		/// <summary>
		/// The three offset components are copied one for one, with no reordering and no change of
		/// sign.
		/// </summary>
		public static ConventionalWedgeOffsetSetup Convert(BusinessSetupHistory.V1_0R2.Setup.Conventional.ConventionalWedgeOffsetSetup setup)
		{
			if (setup == null)
			{
				return null;
			}

			return new ConventionalWedgeOffsetSetup()
			{
				Primary = setup.Primary,
				Secondary = setup.Secondary,
				Tertiary = setup.Tertiary
			};
		}
		/// <summary>
		/// Maps the probe type with the same builder chain as the wave type conversion.
		/// </summary>
		public static Setup.Enums.ProbeType Convert(BusinessSetupHistory.V1_0R2.Setup.Enums.ProbeType setup)
		{
			return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R2.Setup.Enums.ProbeType, Setup.Enums.ProbeType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
		}
		/// <summary>
		/// The phased array technology, like the conventional one, is only a wrapper around a
		/// connector list.
		/// </summary>
		public static PhasedArrayTechnologySetup Convert(BusinessSetupHistory.V1_0R2.Setup.PhasedArray.PhasedArrayTechnologySetup setup)
		{
			if (setup == null)
			{
				return null;
			}

			return new PhasedArrayTechnologySetup()
			{
				Connectors = Convert(setup.Connectors)
			};
		}
		public static List<PhasedArrayConnectorSetup> Convert(List<BusinessSetupHistory.V1_0R2.Setup.PhasedArray.PhasedArrayConnectorSetup> setup)
		{
			if (setup == null)
			{
				return null;
			}

			return setup.Select(Convert).ToList();
		}
		/// <summary>
		/// Adapter goes through the adapter overload, which converts lists of both phased array and
		/// conventional connectors. Converting one phased array connector can therefore recurse
		/// into further connectors, and the walk ends only where an adapter or its lists are null.
		/// PulseSafety, PulserVoltage and ElementOffset are copied unchanged.
		/// </summary>
		public static PhasedArrayConnectorSetup Convert(BusinessSetupHistory.V1_0R2.Setup.PhasedArray.PhasedArrayConnectorSetup setup)
		{
			if (setup == null)
			{
				return null;
			}

			return new PhasedArrayConnectorSetup()
			{
				Identifier = setup.Identifier,
				Probe = Convert(setup.Probe),
				Adapter = Convert(setup.Adapter),
				PulseSafety = setup.PulseSafety,
				PulserVoltage = setup.PulserVoltage,
				ElementOffset = setup.ElementOffset
			};
		}
		/// <summary>
		/// Wedge and DualWedge are converted independently, so a probe that carries both keeps
		/// both. The Pulser and Receiver transducers each go through the transducer overload, and
		/// ProbeType and Orientation use enum lookups.
		/// </summary>
		public static PhasedArrayProbeSetup Convert(BusinessSetupHistory.V1_0R2.Setup.PhasedArray.PhasedArrayProbeSetup setup)
		{
			if (setup == null)
			{
				return null;
			}

			return new PhasedArrayProbeSetup()
			{
				ProbeType = Convert(setup.ProbeType),
				IsIntegratedWedge = setup.IsIntegratedWedge,
				Pulser = Convert(setup.Pulser),
				Receiver = Convert(setup.Receiver),
				Wedge = Convert(setup.Wedge),
				DualWedge = Convert(setup.DualWedge),
				Orientation = Convert(setup.Orientation)
			};
		}
		public static Setup.Enums.PhasedArrayProbeType Convert(BusinessSetupHistory.V1_0R2.Setup.Enums.PhasedArrayProbeType setup)
		{
			return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R2.Setup.Enums.PhasedArrayProbeType, Setup.Enums.PhasedArrayProbeType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
		}
		/// <summary>
		/// The two axis layouts go through the same overload separately, and the element list is
		/// rebuilt in order. Model, Serie, SerialNumber, ProgrammationDate, Frequency, Elevation
		/// and Housing are assigned directly.
		/// </summary>
		public static PhasedArrayTransducerSetup Convert(BusinessSetupHistory.V1_0R2.Setup.PhasedArray.PhasedArrayTransducerSetup setup)
		{
			if (setup == null)
			{
				return null;
			}

			return new PhasedArrayTransducerSetup()
			{
				Model = setup.Model,
				Serie = setup.Serie,
				SerialNumber = setup.SerialNumber,
				ProgrammationDate = setup.ProgrammationDate,
				Frequency = setup.Frequency,
				PrimaryAxis = Convert(setup.PrimaryAxis),
				SecondaryAxis = Convert(setup.SecondaryAxis),
				Elements = Convert(setup.Elements),
				Elevation = setup.Elevation,
				Housing = setup.Housing
			};
		}
		/// <summary>
		/// Only the layout Type needs mapping; the casing length, element gap, element length,
		/// element quantity and reference point are copied unchanged. ElementQuantity is not
		/// compared with the length of the transducer's Elements list.
		/// </summary>
		public static PhasedArrayAxisLayoutSetup Convert(BusinessSetupHistory.V1_0R2.Setup.PhasedArray.PhasedArrayAxisLayoutSetup setup)
		{
			if (setup == null)
			{
				return null;
			}

			return new PhasedArrayAxisLayoutSetup()
			{
				Type = Convert(setup.Type),
				CasingLength = setup.CasingLength,
				ElementGap = setup.ElementGap,
				ElementLength = setup.ElementLength,
				ElementQuantity = setup.ElementQuantity,
				ReferencePoint = setup.ReferencePoint
			};
		}
		public static Setup.Enums.PhasedArrayAxisLayoutType Convert(BusinessSetupHistory.V1_0R2.Setup.Enums.PhasedArrayAxisLayoutType setup)
		{
			return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R2.Setup.Enums.PhasedArrayAxisLayoutType, Setup.Enums.PhasedArrayAxisLayoutType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
		}
		/// <summary>
		/// Keeps element order, so the position of an element in the list still lines up with its
		/// Number and indexes as they were in the old setup.
		/// </summary>
		public static List<PhasedArrayElementSetup> Convert(List<BusinessSetupHistory.V1_0R2.Setup.PhasedArray.PhasedArrayElementSetup> setup)
		{
			if (setup == null)
			{
				return null;
			}

			return setup.Select(Convert).ToList();
		}
		/// <summary>
		/// Enabled, Number and the two indexes are copied unchanged. No renumbering is done, so
		/// gaps or duplicates in Number pass through.
		/// </summary>
		public static PhasedArrayElementSetup Convert(BusinessSetupHistory.V1_0R2.Setup.PhasedArray.PhasedArrayElementSetup setup)
		{
			if (setup == null)
			{
				return null;
			}

			return new PhasedArrayElementSetup()
			{
				Enabled = setup.Enabled,
				Number = setup.Number,
				PrimaryIndex = setup.PrimaryIndex,
				SecondaryIndex = setup.SecondaryIndex
			};
		}
		/// <summary>
		/// Offset goes through the phased array wedge offset overload. All other wedge dimensions
		/// and the velocity are assigned as they stand.
		/// </summary>
		public static PhasedArrayWedgeSetup Convert(BusinessSetupHistory.V1_0R2.Setup.PhasedArray.PhasedArrayWedgeSetup setup)
		{
			if (setup == null)
			{
				return null;
			}

			return new PhasedArrayWedgeSetup()
			{
				Model = setup.Model,
				Serie = setup.Serie,
				SerialNumber = setup.SerialNumber,
				Angle = setup.Angle,
				Height = setup.Height,
				Length = setup.Length,
				Width = setup.Width,
				PocketDepth = setup.PocketDepth,
				Velocity = setup.Velocity,
				Offset = Convert(setup.Offset)
			};
		}
		public static PhasedArrayWedgeOffsetSetup Convert(BusinessSetupHistory.V1_0R2.Setup.PhasedArray.PhasedArrayWedgeOffsetSetup setup)
		{
			if (setup == null)
			{
				return null;
			}

			return new PhasedArrayWedgeOffsetSetup()
			{
				Primary = setup.Primary,
				Secondary = setup.Secondary,
				Tertiary = setup.Tertiary
			};
		}
		/// <summary>
		/// The dual wedge is converted on its own and does not depend on Wedge. Offset goes through
		/// whichever Convert overload matches its declared type. The roof, squint and wedge angles,
		/// the transducer separation and the damping are copied unchanged.
		/// </summary>
		public static PhasedArrayDualWedgeSetup Convert(BusinessSetupHistory.V1_0R2.Setup.PhasedArray.PhasedArrayDualWedgeSetup setup)
		{
			if (setup == null)
			{
				return null;
			}

			return new PhasedArrayDualWedgeSetup()
			{
				Model = setup.Model,
				Serie = setup.Serie,
				SerialNumber = setup.SerialNumber,
				Damping = setup.Damping,
				Angle = setup.Angle,
				RoofAngle = setup.RoofAngle,
				SquintAngle = setup.SquintAngle,
				Height = setup.Height,
				Length = setup.Length,
				Width = setup.Width,
				TransducerSeparation = setup.TransducerSeparation,
				Velocity = setup.Velocity,
				Offset = Convert(setup.Offset)
			};
		}
		public static Setup.Enums.ProbeOrientation Convert(BusinessSetupHistory.V1_0R2.Setup.Enums.ProbeOrientation setup)
		{
			return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R2.Setup.Enums.ProbeOrientation, Setup.Enums.ProbeOrientation>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
		}
		/// <summary>
		/// The adapter's two connector lists reuse the same list overloads that the technology
		/// setups use. Conventional connectors reached through an adapter are therefore rebuilt
		/// exactly like top-level ones.
		/// </summary>
		public static PhasedArrayAdapterSetup Convert(BusinessSetupHistory.V1_0R2.Setup.PhasedArray.PhasedArrayAdapterSetup setup)
		{
			if (setup == null)
			{
				return null;
			}

			return new PhasedArrayAdapterSetup()
			{
				Model = setup.Model,
				PhasedArrayConnectorSetups = Convert(setup.PhasedArrayConnectorSetups),
				ConventionalConnectorSetups = Convert(setup.ConventionalConnectorSetups)
			};
		}
		/// <summary>
		/// The settings list and the context group list are converted separately. Each context
		/// group keeps its FullMatrixCaptureSettingsIdentifier unchanged, so it still names the
		/// same settings entry after conversion.
		/// </summary>
		public static FullMatrixCaptureTechnologySetup Convert(BusinessSetupHistory.V1_0R2.Setup.TotalFocusingMethod.FullMatrixCaptureTechnologySetup setup)
		{
			if (setup == null)
			{
				return null;
			}

			return new FullMatrixCaptureTechnologySetup()
			{
				SettingsSetups = Convert(setup.SettingsSetups),
				ContextGroupSetups = Convert(setup.ContextGroupSetups)
			};
		}
		public static List<FullMatrixCaptureSettingsSetup> Convert(List<BusinessSetupHistory.V1_0R2.Setup.TotalFocusingMethod.FullMatrixCaptureSettingsSetup> setup)
		{
			if (setup == null)
			{
				return null;
			}

			return setup.Select(Convert).ToList();
		}
		/// <summary>
		/// Pulsers and Receivers are assigned directly, without a converter, because their type is
		/// the same in both versions. The identifier, gain, pulse width and frequency are copied
		/// unchanged.
		/// </summary>
		public static FullMatrixCaptureSettingsSetup Convert(BusinessSetupHistory.V1_0R2.Setup.TotalFocusingMethod.FullMatrixCaptureSettingsSetup setup)
		{
			if (setup == null)
			{
				return null;
			}

			return new FullMatrixCaptureSettingsSetup()
			{
				Identifier = setup.Identifier,
				AnalogGain = setup.AnalogGain,
				ConnectorIdentifier = setup.ConnectorIdentifier,
				PulseWidth = setup.PulseWidth,
				PulserFrequency = setup.PulserFrequency,
				Pulsers = setup.Pulsers,
				Receivers = setup.Receivers
			};
		}
		public static List<TotalFocusingMethodContextGroupSetups> Convert(List<BusinessSetupHistory.V1_0R2.Setup.TotalFocusingMethod.TotalFocusingMethodContextGroupSetups> setup)
		{
			if (setup == null)
			{
				return null;
			}

			return setup.Select(Convert).ToList();
		}
		/// <summary>
		/// Nested parts are rebuilt through their own overloads: the context list, the computation
		/// zone and the sound velocity list. The two wave type lists go through the list of enums
		/// overload. Pulsers, Receivers, Gain and the offsets are assigned directly.
		/// </summary>
		public static TotalFocusingMethodContextGroupSetups Convert(BusinessSetupHistory.V1_0R2.Setup.TotalFocusingMethod.TotalFocusingMethodContextGroupSetups setup)
		{
			if (setup == null)
			{
				return null;
			}

			return new TotalFocusingMethodContextGroupSetups()
			{
				Identifier = setup.Identifier,
				IndexOffset = setup.IndexOffset,
				ScanOffset = setup.ScanOffset,
				ContextSetups = Convert(setup.ContextSetups),
				ComputationZoneSetup = Convert(setup.ComputationZoneSetup),
				FullMatrixCaptureSettingsIdentifier = setup.FullMatrixCaptureSettingsIdentifier,
				Pulsers = setup.Pulsers,
				Receivers = setup.Receivers,
				RectificationType = Convert(setup.RectificationType),
				WaveTypesInTransmission = Convert(setup.WaveTypesInTransmission),
				WaveTypesInReception = Convert(setup.WaveTypesInReception),
				InspectionTechnique = Convert(setup.InspectionTechnique),
				Gain = setup.Gain,
				SoundVelocities = Convert(setup.SoundVelocities)
			};
		}
		public static List<TotalFocusingMethodContextSetup> Convert(List<BusinessSetupHistory.V1_0R2.Setup.TotalFocusingMethod.TotalFocusingMethodContextSetup> setup)
		{
			if (setup == null)
			{
				return null;
			}

			return setup.Select(Convert).ToList();
		}
		/// <summary>
		/// A flat copy of the per-context offsets and the gain offset. The depth interval is not
		/// checked, so a minimum above its maximum passes through unchanged.
		/// </summary>
		public static TotalFocusingMethodContextSetup Convert(BusinessSetupHistory.V1_0R2.Setup.TotalFocusingMethod.TotalFocusingMethodContextSetup setup)
		{
			if (setup == null)
			{
				return null;
			}

			return new TotalFocusingMethodContextSetup()
			{
				Identifier = setup.Identifier,
				ScanOffset = setup.ScanOffset,
				IndexOffset = setup.IndexOffset,
				DepthOffsetIntervalMin = setup.DepthOffsetIntervalMin,
				DepthOffsetIntervalMax = setup.DepthOffsetIntervalMax,
				GainOffset = setup.GainOffset
			};
		}
		/// <summary>
		/// Copies the minimum, step and maximum for each of the scan, index and depth axes. Nothing
		/// is validated or recomputed, so a zero step or a reversed interval reaches the V1_0R3
		/// setup as it was.
		/// </summary>
		public static TotalFocusingMethodComputationZoneSetup Convert(BusinessSetupHistory.V1_0R2.Setup.TotalFocusingMethod.TotalFocusingMethodComputationZoneSetup setup)
		{
			if (setup == null)
			{
				return null;
			}

			return new TotalFocusingMethodComputationZoneSetup()
			{
				ScanOffsetIntervalMin = setup.ScanOffsetIntervalMin,
				ScanOffsetIntervalStep = setup.ScanOffsetIntervalStep,
				ScanoffsetIntervalMax = setup.ScanoffsetIntervalMax,
				IndexOffsetIntervalMin = setup.IndexOffsetIntervalMin,
				IndexOffsetIntervalStep = setup.IndexOffsetIntervalStep,
				IndexOffsetIntervalMax = setup.IndexOffsetIntervalMax,
				DepthOffsetIntervalMin = setup.DepthOffsetIntervalMin,
				DepthOffsetIntervalStep = setup.DepthOffsetIntervalStep,
				DepthOffsetIntervalMax = setup.DepthOffsetIntervalMax
			};
		}
		public static Setup.Enums.RectificationType Convert(BusinessSetupHistory.V1_0R2.Setup.Enums.RectificationType setup)
		{
			return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R2.Setup.Enums.RectificationType, Setup.Enums.RectificationType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
		}
		/// <summary>
		/// Enum values cannot be null, so only the list itself is checked. Each value is mapped
		/// through the single WaveType overload, chosen by the element type. For example, a list of
		/// two wave types gives a new list of two mapped values in the same order.
		/// </summary>
		public static List<Setup.Enums.WaveType> Convert(List<BusinessSetupHistory.V1_0R2.Setup.Enums.WaveType> setup)
		{
			if (setup == null)
			{
				return null;
			}

			return setup.Select(Convert).ToList();
		}
		public static Setup.Enums.TotalFocusingMethodInspectionTechnique Convert(BusinessSetupHistory.V1_0R2.Setup.Enums.TotalFocusingMethodInspectionTechnique setup)
		{
			return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R2.Setup.Enums.TotalFocusingMethodInspectionTechnique, Setup.Enums.TotalFocusingMethodInspectionTechnique>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
		}
		public static List<SoundVelocitySetup> Convert(List<BusinessSetupHistory.V1_0R2.Setup.SoundVelocitySetup> setup)
		{
			if (setup == null)
			{
				return null;
			}

			return setup.Select(Convert).ToList();
		}
		/// <summary>
		/// The wave type is mapped through the enum lookup and TotalVelocity is copied as is.
		/// </summary>
		public static SoundVelocitySetup Convert(BusinessSetupHistory.V1_0R2.Setup.SoundVelocitySetup setup)
		{
			if (setup == null)
			{
				return null;
			}

			return new SoundVelocitySetup()
			{
				WaveType = Convert(setup.WaveType),
				TotalVelocity = setup.TotalVelocity
			};
		}
		public static List<ContextGroupSetup> Convert(List<BusinessSetupHistory.V1_0R2.Setup.ContextGroupSetup> setup)
		{
			if (setup == null)
			{
				return null;
			}

			return setup.Select(Convert).ToList();
		}
		/// <summary>
		/// The largest node in the tree. The three beam formation setups, sectorial, linear and
		/// compound, are all converted regardless of BeamFormationType, so the type and the
		/// populated beam setup are carried over separately and never compared. ConnectorIdentifier
		/// is copied unchanged, which keeps the link to its connector. The calibration state,
		/// alarms, filter and contexts each recurse into their own overloads, and the remaining
		/// numeric and flag values are assigned directly.
		/// </summary>
		public static ContextGroupSetup Convert(BusinessSetupHistory.V1_0R2.Setup.ContextGroupSetup setup)
		{
			if (setup == null)
			{
				return null;
			}

			return new ContextGroupSetup()
			{
				ID = setup.ID,
				Gain = setup.Gain,
				AScanStart = setup.AScanStart,
				AScanRange = setup.AScanRange,
				AScanExtraRangeType = Convert(setup.AScanExtraRangeType),
				WedgeDelay = setup.WedgeDelay,
				SoundVelocity = setup.SoundVelocity,
				PulseWidth = setup.PulseWidth,
				RejectionLevel = setup.RejectionLevel,
				ReferenceAmplitude = setup.ReferenceAmplitude,
				AScanPointQuantity = setup.AScanPointQuantity,
				IsVideoFilterEnabled = setup.IsVideoFilterEnabled,
				AveragingFactor = setup.AveragingFactor,
				TransceiverMode = Convert(setup.TransceiverMode),
				RectificationType = Convert(setup.RectificationType),
				Filter = Convert(setup.Filter),
				WaveType = Convert(setup.WaveType),
				GroupTechnology = Convert(setup.GroupTechnology),
				ConnectorIdentifier = setup.ConnectorIdentifier,
				ConnectorTechnology = Convert(setup.ConnectorTechnology),
				ContextSetups = Convert(setup.ContextSetups),
				ConventionalBeamSetup = Convert(setup.ConventionalBeamSetup),
				SectorialBeamSetup = Convert(setup.SectorialBeamSetup),
				LinearBeamSetup = Convert(setup.LinearBeamSetup),
				CompoundBeamSetup = Convert(setup.CompoundBeamSetup),
				BeamFormationType = Convert(setup.BeamFormationType),
				PulseWidthType = Convert(setup.PulseWidthType),
				AScanSynchronization = setup.AScanSynchronization,
				CalibrationState = Convert(setup.CalibrationState),
				Alarms = Convert(setup.Alarms),
				IsAutoNumberOfPoints = setup.IsAutoNumberOfPoints,
				InspectionTechnique = Convert(setup.InspectionTechnique)
			};
		}
		public static Setup.Enums.AscanExtraRangeType Convert(BusinessSetupHistory.V1_0R2.Setup.Enums.AscanExtraRangeType setup)
		{
			return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R2.Setup.Enums.AscanExtraRangeType, Setup.Enums.AscanExtraRangeType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
		}
		public static Setup.Enums.TransceiverMode Convert(BusinessSetupHistory.V1_0R2.Setup.Enums.TransceiverMode setup)
		{
			return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R2.Setup.Enums.TransceiverMode, Setup.Enums.TransceiverMode>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
		}
		/// <summary>
		/// The filter Type is mapped. The cutoff and centre frequencies and HasTofdCustomization
		/// are copied without checking that the lower cutoff is below the upper one.
		/// </summary>
		public static FilterSetup Convert(BusinessSetupHistory.V1_0R2.Setup.FilterSetup setup)
		{
			if (setup == null)
			{
				return null;
			}

			return new FilterSetup()
			{
				Type = Convert(setup.Type),
				LowerCutoffFrequency = setup.LowerCutoffFrequency,
				UpperCutoffFrequency = setup.UpperCutoffFrequency,
				CenterFreq = setup.CenterFreq,
				HasTofdCustomization = setup.HasTofdCustomization
			};
		}
		public static Setup.Enums.FilterType Convert(BusinessSetupHistory.V1_0R2.Setup.Enums.FilterType setup)
		{
			return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R2.Setup.Enums.FilterType, Setup.Enums.FilterType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
		}
		public static Setup.Enums.Technology Convert(BusinessSetupHistory.V1_0R2.Setup.Enums.Technology setup)
		{
			return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R2.Setup.Enums.Technology, Setup.Enums.Technology>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
		}
		public static List<ContextSetup> Convert(List<BusinessSetupHistory.V1_0R2.Setup.ContextSetup> setup)
		{
			if (setup == null)
			{
				return null;
			}

			return setup.Select(Convert).ToList();
		}
		/// <summary>
		/// Each context rebuilds its gate list and its time corrected gain curve. SumGainMode is
		/// mapped, and the delays, gains and skew angle are copied unchanged.
		/// </summary>
		public static ContextSetup Convert(BusinessSetupHistory.V1_0R2.Setup.ContextSetup setup)
		{
			if (setup == null)
			{
				return null;
			}

			return new ContextSetup()
			{
				ID = setup.ID,
				GateSetups = Convert(setup.GateSetups),
				BeamDelay = setup.BeamDelay,
				GainOffset = setup.GainOffset,
				SumGain = setup.SumGain,
				SumGainMode = Convert(setup.SumGainMode),
				SkewAngle = setup.SkewAngle,
				TimeCorrectedGainCurve = Convert(setup.TimeCorrectedGainCurve)
			};
		}
		public static List<GateSetup> Convert(List<BusinessSetupHistory.V1_0R2.Setup.GateSetup> setup)
		{
			if (setup == null)
			{
				return null;
			}

			return setup.Select(Convert).ToList();
		}
		/// <summary>
		/// SynchronizationSourceGateId is copied unchanged, as is each gate's ID, so a gate that
		/// synchronises on another gate still names the same gate after conversion. EventType,
		/// PeakType, SignalPolarity and ConfigurationType are each mapped through their own enum
		/// overload.
		/// </summary>
		public static GateSetup Convert(BusinessSetupHistory.V1_0R2.Setup.GateSetup setup)
		{
			if (setup == null)
			{
				return null;
			}

			return new GateSetup()
			{
				ID = setup.ID,
				IsEnabled = setup.IsEnabled,
				Start = setup.Start,
				Width = setup.Width,
				Threshold = setup.Threshold,
				EventType = Convert(setup.EventType),
				PeakType = Convert(setup.PeakType),
				SignalPolarity = Convert(setup.SignalPolarity),
				ConfigurationType = Convert(setup.ConfigurationType),
				SynchronizationSourceGateId = setup.SynchronizationSourceGateId
			};
		}
		/// <summary>
		/// This is the overload for a plain GateEventType. A nullable argument binds to the
		/// nullable overload further down instead.
		/// </summary>
		public static Setup.Enums.GateEventType Convert(BusinessSetupHistory.V1_0R2.Setup.Enums.GateEventType setup)
		{
			return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R2.Setup.Enums.GateEventType, Setup.Enums.GateEventType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
		}
		public static Setup.Enums.GatePeakType Convert(BusinessSetupHistory.V1_0R2.Setup.Enums.GatePeakType setup)
		{
			return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R2.Setup.Enums.GatePeakType, Setup.Enums.GatePeakType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
		}
		public static Setup.Enums.GateSignalPolarity Convert(BusinessSetupHistory.V1_0R2.Setup.Enums.GateSignalPolarity setup)
		{
			return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R2.Setup.Enums.GateSignalPolarity, Setup.Enums.GateSignalPolarity>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
		}
		public static Setup.Enums.GateConfigurationType Convert(BusinessSetupHistory.V1_0R2.Setup.Enums.GateConfigurationType setup)
		{
			return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R2.Setup.Enums.GateConfigurationType, Setup.Enums.GateConfigurationType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
		}
		public static Setup.Enums.SumGainMode Convert(BusinessSetupHistory.V1_0R2.Setup.Enums.SumGainMode setup)
		{
			return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R2.Setup.Enums.SumGainMode, Setup.Enums.SumGainMode>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
		}
		/// <summary>
		/// TCGIndex and IsSynchro are copied, and the point list is rebuilt in order. Because the
		/// order is kept, the points keep the same sequence in time as before.
		/// </summary>
		public static TimeCorrectedGainCurveSetup Convert(BusinessSetupHistory.V1_0R2.Setup.TimeCorrectedGainCurveSetup setup)
		{
			if (setup == null)
			{
				return null;
			}

			return new TimeCorrectedGainCurveSetup()
			{
				TCGIndex = setup.TCGIndex,
				Points = Convert(setup.Points),
				IsSynchro = setup.IsSynchro
			};
		}
		public static List<TimeCorrectedGainPointSetup> Convert(List<BusinessSetupHistory.V1_0R2.Setup.TimeCorrectedGainPointSetup> setup)
		{
			if (setup == null)
			{
				return null;
			}

			return setup.Select(Convert).ToList();
		}
		/// <summary>
		/// Each point keeps its Time and Gain pair as given. Points are not sorted or merged, so
		/// duplicate times stay.
		/// </summary>
		public static TimeCorrectedGainPointSetup Convert(BusinessSetupHistory.V1_0R2.Setup.TimeCorrectedGainPointSetup setup)
		{
			if (setup == null)
			{
				return null;
			}

			return new TimeCorrectedGainPointSetup()
			{
				Time = setup.Time,
				Gain = setup.Gain
			};
		}
		/// <summary>
		/// A conventional beam only carries its refracted angle and two offsets, and all three are
		/// copied as they stand.
		/// </summary>
		public static ConventionalBeamSetup Convert(BusinessSetupHistory.V1_0R2.Setup.Conventional.ConventionalBeamSetup setup)
		{
			if (setup == null)
			{
				return null;
			}

			return new ConventionalBeamSetup()
			{
				RefractedAngle = setup.RefractedAngle,
				PrimaryOffset = setup.PrimaryOffset,
				SecondaryOffset = setup.SecondaryOffset
			};
		}
		/// <summary>
		/// The angle range, its step, the first element, the aperture and the focus depth are
		/// copied unchanged. Only FocusingDepthType is mapped. The number of beams is never
		/// computed here; for example, a range from 40 to 70 in steps of 1 is simply stored as
		/// those three numbers.
		/// </summary>
		public static SectorialBeamFormationSetup Convert(BusinessSetupHistory.V1_0R2.Setup.FocalLaws.SectorialBeamFormationSetup setup)
		{
			if (setup == null)
			{
				return null;
			}

			return new SectorialBeamFormationSetup()
			{
				FirstBeamRefractedAngle = setup.FirstBeamRefractedAngle,
				LastBeamRefractedAngle = setup.LastBeamRefractedAngle,
				BeamRefractedAngleStep = setup.BeamRefractedAngleStep,
				FirstElement = setup.FirstElement,
				ElementAperture = setup.ElementAperture,
				FocusDepth = setup.FocusDepth,
				FocusingDepthType = Convert(setup.FocusingDepthType)
			};
		}
		public static Setup.Enums.FocusingDepthType Convert(BusinessSetupHistory.V1_0R2.Setup.Enums.FocusingDepthType setup)
		{
			return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R2.Setup.Enums.FocusingDepthType, Setup.Enums.FocusingDepthType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
		}
		/// <summary>
		/// A linear scan keeps its element window, step, aperture and single refracted angle
		/// unchanged, and only the focusing depth type is mapped.
		/// </summary>
		public static LinearBeamFormationSetup Convert(BusinessSetupHistory.V1_0R2.Setup.FocalLaws.LinearBeamFormationSetup setup)
		{
			if (setup == null)
			{
				return null;
			}

			return new LinearBeamFormationSetup()
			{
				FirstElement = setup.FirstElement,
				LastElement = setup.LastElement,
				ElementAperture = setup.ElementAperture,
				ElementStep = setup.ElementStep,
				BeamRefractedAngle = setup.BeamRefractedAngle,
				FocusDepth = setup.FocusDepth,
				FocusingDepthType = Convert(setup.FocusingDepthType)
			};
		}
		/// <summary>
		/// A compound scan combines an element window with an angle range, and both are copied
		/// unchanged. FocusingDepthType goes through the same enum overload as in the sectorial and
		/// linear scans.
		/// </summary>
		public static CompoundBeamFormationSetup Convert(BusinessSetupHistory.V1_0R2.Setup.FocalLaws.CompoundBeamFormationSetup setup)
		{
			if (setup == null)
			{
				return null;
			}

			return new CompoundBeamFormationSetup()
			{
				FirstElement = setup.FirstElement,
				LastElement = setup.LastElement,
				ElementAperture = setup.ElementAperture,
				FirstBeamRefractedAngle = setup.FirstBeamRefractedAngle,
				LastBeamRefractedAngle = setup.LastBeamRefractedAngle,
				BeamRefractedAngleStep = setup.BeamRefractedAngleStep,
				FocusDepth = setup.FocusDepth,
				FocusingDepthType = Convert(setup.FocusingDepthType)
			};
		}
		public static Setup.Enums.BeamFormationType Convert(BusinessSetupHistory.V1_0R2.Setup.Enums.BeamFormationType setup)
		{
			return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R2.Setup.Enums.BeamFormationType, Setup.Enums.BeamFormationType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
		}
		public static Setup.Enums.PulseWidthType Convert(BusinessSetupHistory.V1_0R2.Setup.Enums.PulseWidthType setup)
		{
			return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R2.Setup.Enums.PulseWidthType, Setup.Enums.PulseWidthType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
		}
		/// <summary>
		/// Each of the four calibration kinds is converted on its own. A calibration that is absent
		/// stays null and is not replaced by an uncalibrated default.
		/// </summary>
		public static CalibrationStateSetup Convert(BusinessSetupHistory.V1_0R2.Setup.Calibration.CalibrationStateSetup setup)
		{
			if (setup == null)
			{
				return null;
			}

			return new CalibrationStateSetup()
			{
				VelocityCalibration = Convert(setup.VelocityCalibration),
				WedgeDelayCalibration = Convert(setup.WedgeDelayCalibration),
				SensitivityCalibration = Convert(setup.SensitivityCalibration),
				TimeCorrectedGainCalibration = Convert(setup.TimeCorrectedGainCalibration)
			};
		}
		/// <summary>
		/// Only IsCalibrated is carried over. The same holds for the wedge delay, sensitivity and
		/// time corrected gain calibrations below.
		/// </summary>
		public static VelocityCalibrationSetup Convert(BusinessSetupHistory.V1_0R2.Setup.Calibration.VelocityCalibrationSetup setup)
		{
			if (setup == null)
			{
				return null;
			}

			return new VelocityCalibrationSetup()
			{
				IsCalibrated = setup.IsCalibrated
			};
		}
		public static WedgeDelayCalibrationSetup Convert(BusinessSetupHistory.V1_0R2.Setup.Calibration.WedgeDelayCalibrationSetup setup)
		{
			if (setup == null)
			{
				return null;
			}

			return new WedgeDelayCalibrationSetup()
			{
				IsCalibrated = setup.IsCalibrated
			};
		}
		public static SensitivityCalibrationSetup Convert(BusinessSetupHistory.V1_0R2.Setup.Calibration.SensitivityCalibrationSetup setup)
		{
			if (setup == null)
			{
				return null;
			}

			return new SensitivityCalibrationSetup()
			{
				IsCalibrated = setup.IsCalibrated
			};
		}
		public static TimeCorrectedGainCalibrationSetup Convert(BusinessSetupHistory.V1_0R2.Setup.Calibration.TimeCorrectedGainCalibrationSetup setup)
		{
			if (setup == null)
			{
				return null;
			}

			return new TimeCorrectedGainCalibrationSetup()
			{
				IsCalibrated = setup.IsCalibrated
			};
		}
		public static List<Setup.Alarm.AlarmSetup> Convert(List<BusinessSetupHistory.V1_0R2.Setup.Alarm.AlarmSetup> setup)
		{
			if (setup == null)
			{
				return null;
			}

			return setup.Select(Convert).ToList();
		}
		/// <summary>
		/// SecondCondition is converted even when SecondConditionEnabled is false, so the flag and
		/// the condition pass through separately. LedOutputs, AlarmOutputs and BuzzerOutput are
		/// assigned directly, and CountToRaise, Delay and HoldTime are copied unchanged.
		/// </summary>
		public static Setup.Alarm.AlarmSetup Convert(BusinessSetupHistory.V1_0R2.Setup.Alarm.AlarmSetup setup)
		{
			if (setup == null)
			{
				return null;
			}

			return new Setup.Alarm.AlarmSetup()
			{
				ID = setup.ID,
				IsEnabled = setup.IsEnabled,
				FirstCondition = Convert(setup.FirstCondition),
				SecondConditionEnabled = setup.SecondConditionEnabled,
				SecondCondition = Convert(setup.SecondCondition),
				SecondOperator = Convert(setup.SecondOperator),
				CountToRaise = setup.CountToRaise,
				Delay = setup.Delay,
				HoldTime = setup.HoldTime,
				LedOutputs = setup.LedOutputs,
				AlarmOutputs = setup.AlarmOutputs,
				BuzzerOutput = setup.BuzzerOutput
			};
		}
		/// <summary>
		/// The gate condition and the thickness condition are both converted, and neither is
		/// dropped based on the other.
		/// </summary>
		public static AlarmConditionSetup Convert(BusinessSetupHistory.V1_0R2.Setup.Alarm.AlarmConditionSetup setup)
		{
			if (setup == null)
			{
				return null;
			}

			return new AlarmConditionSetup()
			{
				GateCondition = Convert(setup.GateCondition),
				ThicknessCondition = Convert(setup.ThicknessCondition)
			};
		}
		/// <summary>
		/// GateID is copied unchanged, so the condition still refers to the same gate ID used in
		/// the gate setups.
		/// </summary>
		public static Setup.Alarm.GateConditionSetup Convert(BusinessSetupHistory.V1_0R2.Setup.Alarm.GateConditionSetup setup)
		{
			if (setup == null)
			{
				return null;
			}

			return new Setup.Alarm.GateConditionSetup()
			{
				GateID = setup.GateID,
				SignalState = Convert(setup.SignalState),
				LimitType = Convert(setup.LimitType)
			};
		}
		public static Setup.Enums.AlarmGateSignalState Convert(BusinessSetupHistory.V1_0R2.Setup.Enums.AlarmGateSignalState setup)
		{
			return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R2.Setup.Enums.AlarmGateSignalState, Setup.Enums.AlarmGateSignalState>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
		}
		public static Setup.Enums.AlarmAmplitudeLimitType Convert(BusinessSetupHistory.V1_0R2.Setup.Enums.AlarmAmplitudeLimitType setup)
		{
			return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R2.Setup.Enums.AlarmAmplitudeLimitType, Setup.Enums.AlarmAmplitudeLimitType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
		}
		/// <summary>
		/// The two event types bind to whichever GateEventType overload matches their declared
		/// type, plain or nullable. The gate IDs and Limit are copied unchanged, and LimitType goes
		/// through the thickness limit enum overload.
		/// </summary>
		public static Setup.Alarm.ThicknessConditionSetup Convert(BusinessSetupHistory.V1_0R2.Setup.Alarm.ThicknessConditionSetup setup)
		{
			if (setup == null)
			{
				return null;
			}

			return new Setup.Alarm.ThicknessConditionSetup()
			{
				FirstGateID = setup.FirstGateID,
				FirstEventType = Convert(setup.FirstEventType),
				SecondGateID = setup.SecondGateID,
				SecondEventType = Convert(setup.SecondEventType),
				Limit = setup.Limit,
				LimitType = Convert(setup.LimitType)
			};
		}
		/// <summary>
		/// A nullable event type with no value gives null rather than a mapped default. A present
		/// value is looked up in the same way as in the plain GateEventType overload.
		/// </summary>
		public static Setup.Enums.GateEventType? Convert(BusinessSetupHistory.V1_0R2.Setup.Enums.GateEventType? setup)
		{
			if (!setup.HasValue)
			{
				return null;
			}

			return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R2.Setup.Enums.GateEventType, Setup.Enums.GateEventType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup.Value);
		}
		public static Setup.Enums.AlarmThicknessLimitType Convert(BusinessSetupHistory.V1_0R2.Setup.Enums.AlarmThicknessLimitType setup)
		{
			return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R2.Setup.Enums.AlarmThicknessLimitType, Setup.Enums.AlarmThicknessLimitType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
		}
		public static Setup.Enums.AlarmOperator Convert(BusinessSetupHistory.V1_0R2.Setup.Enums.AlarmOperator setup)
		{
			return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R2.Setup.Enums.AlarmOperator, Setup.Enums.AlarmOperator>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
		}
		public static Setup.Enums.InspectionTechnique Convert(BusinessSetupHistory.V1_0R2.Setup.Enums.InspectionTechnique setup)
		{
			return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R2.Setup.Enums.InspectionTechnique, Setup.Enums.InspectionTechnique>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
		}
		/// <summary>
		/// All three geometries, plate, pipe and bar, are converted whatever PartType says. A
		/// specimen that has more than one geometry set keeps all of them.
		/// </summary>
		public static SpecimenSetup Convert(BusinessSetupHistory.V1_0R2.Setup.SpecimenSetup setup)
		{
			if (setup == null)
			{
				return null;
			}

			return new SpecimenSetup()
			{
				PartType = Convert(setup.PartType),
				Plate = Convert(setup.Plate),
				Pipe = Convert(setup.Pipe),
				Bar = Convert(setup.Bar)
			};
		}
		public static Setup.Enums.PartType Convert(BusinessSetupHistory.V1_0R2.Setup.Enums.PartType setup)
		{
			return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R2.Setup.Enums.PartType, Setup.Enums.PartType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
		}
		/// <summary>
		/// Material and Weld recurse into their own overloads and Counterbores is rebuilt as a
		/// list. Thickness, Length and Width are copied unchanged.
		/// </summary>
		public static PlateSetup Convert(BusinessSetupHistory.V1_0R2.Setup.PlateSetup setup)
		{
			if (setup == null)
			{
				return null;
			}

			return new PlateSetup()
			{
				Material = Convert(setup.Material),
				Thickness = setup.Thickness,
				Length = setup.Length,
				Width = setup.Width,
				Weld = Convert(setup.Weld),
				Counterbores = Convert(setup.Counterbores)
			};
		}
		/// <summary>
		/// Key is copied unchanged, along with both wave velocities, the density and both
		/// attenuation coefficients. No material is looked up or refreshed from Key.
		/// </summary>
		public static MaterialSetup Convert(BusinessSetupHistory.V1_0R2.Setup.MaterialSetup setup)
		{
			if (setup == null)
			{
				return null;
			}

			return new MaterialSetup()
			{
				Key = setup.Key,
				LongitudinalWaveVelocity = setup.LongitudinalWaveVelocity,
				ShearWaveVelocity = setup.ShearWaveVelocity,
				Density = setup.Density,
				LongitudinalWaveAttenuationCoefficient = setup.LongitudinalWaveAttenuationCoefficient,
				ShearWaveAttenuationCoefficient = setup.ShearWaveAttenuationCoefficient
			};
		}
		/// <summary>
		/// The weld has its own Material, separate from the plate's or pipe's, and it is converted
		/// separately. Fill, HotPass, LandForCrossPenetration and Root each bind to the weld
		/// section overload that matches their declared type. WeldType and WeldSymmetry are mapped,
		/// and Offset is copied.
		/// </summary>
		public static WeldSetup Convert(BusinessSetupHistory.V1_0R2.Setup.WeldSetup setup)
		{
			if (setup == null)
			{
				return null;
			}

			return new WeldSetup()
			{
				Material = Convert(setup.Material),
				WeldType = Convert(setup.WeldType),
				WeldSymmetry = Convert(setup.WeldSymmetry),
				Offset = setup.Offset,
				Fill = Convert(setup.Fill),
				HotPass = Convert(setup.HotPass),
				LandForCrossPenetration = Convert(setup.LandForCrossPenetration),
				Root = Convert(setup.Root)
			};
		}
		public static Setup.Enums.WeldType Convert(BusinessSetupHistory.V1_0R2.Setup.Enums.WeldType setup)
		{
			return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R2.Setup.Enums.WeldType, Setup.Enums.WeldType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
		}
		public static Setup.Enums.WeldSymmetry Convert(BusinessSetupHistory.V1_0R2.Setup.Enums.WeldSymmetry setup)
		{
			return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R2.Setup.Enums.WeldSymmetry, Setup.Enums.WeldSymmetry>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
		}

		/// <summary>
		/// An angled weld section keeps its angle and height unchanged.
		/// </summary>
		public static AngularWeldSectionSetup Convert(BusinessSetupHistory.V1_0R2.Setup.AngularWeldSectionSetup setup)
		{
			if (setup == null)
			{
				return null;
			}

			return new AngularWeldSectionSetup()
			{
				Angle = setup.Angle,
				Height = setup.Height
			};
		}

		/// <summary>
		/// A plain weld section carries only its height.
		/// </summary>
		public static WeldSectionSetup Convert(BusinessSetupHistory.V1_0R2.Setup.WeldSectionSetup setup)
		{
			if (setup == null)
			{
				return null;
			}

			return new WeldSectionSetup()
			{
				Height = setup.Height
			};
		}
		public static List<CounterboreSetup> Convert(List<BusinessSetupHistory.V1_0R2.Setup.CounterboreSetup> setup)
		{
			if (setup == null)
			{
				return null;
			}

			return setup.Select(Convert).ToList();
		}
		/// <summary>
		/// The counterbore Type is mapped, and the slope offset, width and height are copied
		/// unchanged.
		/// </summary>
		public static CounterboreSetup Convert(BusinessSetupHistory.V1_0R2.Setup.CounterboreSetup setup)
		{
			if (setup == null)
			{
				return null;
			}

			return new CounterboreSetup()
			{
				Type = Convert(setup.Type),
				SlopeOffset = setup.SlopeOffset,
				SlopeWidth = setup.SlopeWidth,
				SlopeHeight = setup.SlopeHeight
			};
		}
		public static Setup.Enums.CounterboreType Convert(BusinessSetupHistory.V1_0R2.Setup.Enums.CounterboreType setup)
		{
			return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R2.Setup.Enums.CounterboreType, Setup.Enums.CounterboreType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
		}
		/// <summary>
		/// The inner and outer radii are copied without checking that the inner is smaller.
		/// ScanOrientation is mapped, and the weld and counterbores recurse just as they do for a
		/// plate.
		/// </summary>
		public static PipeSetup Convert(BusinessSetupHistory.V1_0R2.Setup.PipeSetup setup)
		{
			if (setup == null)
			{
				return null;
			}

			return new PipeSetup()
			{
				Material = Convert(setup.Material),
				InnerRadius = setup.InnerRadius,
				OuterRadius = setup.OuterRadius,
				Length = setup.Length,
				AngularOpening = setup.AngularOpening,
				ScanOrientation = Convert(setup.ScanOrientation),
				Weld = Convert(setup.Weld),
				Counterbores = Convert(setup.Counterbores)
			};
		}
		public static Setup.Enums.ScanOrientation Convert(BusinessSetupHistory.V1_0R2.Setup.Enums.ScanOrientation setup)
		{
			return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R2.Setup.Enums.ScanOrientation, Setup.Enums.ScanOrientation>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
		}
		/// <summary>
		/// A bar keeps its radius and length, maps its ScanOrientation and converts its material.
		/// </summary>
		public static BarSetup Convert(BusinessSetupHistory.V1_0R2.Setup.BarSetup setup)
		{
			if (setup == null)
			{
				return null;
			}

			return new BarSetup()
			{
				Material = Convert(setup.Material),
				Radius = setup.Radius,
				Length = setup.Length,
				ScanOrientation = Convert(setup.ScanOrientation)
			};
		}
		/// <summary>
		/// The probe positionings, the encoders and the inspection encoder assignments are three
		/// separate lists that are converted independently. They are linked only through the
		/// identifiers they carry, which are copied unchanged.
		/// </summary>
		public static MechanicalSetup Convert(BusinessSetupHistory.V1_0R2.Setup.MechanicalSetup setup)
		{
			if (setup == null)
			{
				return null;
			}

			return new MechanicalSetup()
			{
				ProbePositioningSetups = Convert(setup.ProbePositioningSetups),
				EncoderSetups = Convert(setup.EncoderSetups),
				InspectionType = Convert(setup.InspectionType),
				InspectionEncoderSetups = Convert(setup.InspectionEncoderSetups)
			};
		}
		public static List<ProbePositioningSetup> Convert(List<BusinessSetupHistory.V1_0R2.Setup.ProbePositioningSetup> setup)
		{
			if (setup == null)
			{
				return null;
			}

			return setup.Select(Convert).ToList();
		}
		/// <summary>
		/// ConnectorIdentifier, the scan and index offsets, the skew angle and IsReceiver are
		/// copied unchanged. A connector used for both sending and receiving can therefore still
		/// have two entries that differ only by IsReceiver.
		/// </summary>
		public static ProbePositioningSetup Convert(BusinessSetupHistory.V1_0R2.Setup.ProbePositioningSetup setup)
		{
			if (setup == null)
			{
				return null;
			}

			return new ProbePositioningSetup()
			{
				ConnectorIdentifier = setup.ConnectorIdentifier,
				ScanOffset = setup.ScanOffset,
				IndexOffset = setup.IndexOffset,
				SkewAngle = setup.SkewAngle,
				IsReceiver = setup.IsReceiver
			};
		}
		public static List<EncoderSetup> Convert(List<BusinessSetupHistory.V1_0R2.Setup.EncoderSetup> setup)
		{
			if (setup == null)
			{
				return null;
			}

			return setup.Select(Convert).ToList();
		}
		/// <summary>
		/// EncoderType, Polarity and DirectionMode are mapped. Identifier, Resolution and
		/// ResetOtherEncoderOnCount are copied unchanged, so an assignment that names this encoder
		/// by identifier still matches it.
		/// </summary>
		public static EncoderSetup Convert(BusinessSetupHistory.V1_0R2.Setup.EncoderSetup setup)
		{
			if (setup == null)
			{
				return null;
			}

			return new EncoderSetup()
			{
				Identifier = setup.Identifier,
				EncoderType = Convert(setup.EncoderType),
				Resolution = setup.Resolution,
				Polarity = Convert(setup.Polarity),
				DirectionMode = Convert(setup.DirectionMode),
				ResetOtherEncoderOnCount = setup.ResetOtherEncoderOnCount
			};
		}
		public static Setup.Enums.EncoderType Convert(BusinessSetupHistory.V1_0R2.Setup.Enums.EncoderType setup)
		{
			return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R2.Setup.Enums.EncoderType, Setup.Enums.EncoderType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
		}
		public static Setup.Enums.Polarity Convert(BusinessSetupHistory.V1_0R2.Setup.Enums.Polarity setup)
		{
			return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R2.Setup.Enums.Polarity, Setup.Enums.Polarity>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
		}
		public static Setup.Enums.DirectionMode Convert(BusinessSetupHistory.V1_0R2.Setup.Enums.DirectionMode setup)
		{
			return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R2.Setup.Enums.DirectionMode, Setup.Enums.DirectionMode>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
		}
		public static Setup.Enums.InspectionType Convert(BusinessSetupHistory.V1_0R2.Setup.Enums.InspectionType setup)
		{
			return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R2.Setup.Enums.InspectionType, Setup.Enums.InspectionType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
		}
		public static List<InspectionEncoderSetup> Convert(List<BusinessSetupHistory.V1_0R2.Setup.InspectionEncoderSetup> setup)
		{
			if (setup == null)
			{
				return null;
			}

			return setup.Select(Convert).ToList();
		}
		/// <summary>
		/// Axis is mapped and EncoderIdentifier is copied unchanged, which keeps the link from an
		/// axis to an encoder in EncoderSetups.
		/// </summary>
		public static InspectionEncoderSetup Convert(BusinessSetupHistory.V1_0R2.Setup.InspectionEncoderSetup setup)
		{
			if (setup == null)
			{
				return null;
			}

			return new InspectionEncoderSetup()
			{
				Axis = Convert(setup.Axis),
				EncoderIdentifier = setup.EncoderIdentifier
			};
		}
		public static Setup.Enums.EncoderAxis Convert(BusinessSetupHistory.V1_0R2.Setup.Enums.EncoderAxis setup)
		{
			return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R2.Setup.Enums.EncoderAxis, Setup.Enums.EncoderAxis>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
		}
		/// <summary>
		/// The scan start, end and resolution are copied as given. The number of scan steps is not
		/// derived here.
		/// </summary>
		public static DataAreaSetup Convert(BusinessSetupHistory.V1_0R2.Setup.DataAreaSetup setup)
		{
			if (setup == null)
			{
				return null;
			}

			return new DataAreaSetup()
			{
				ScanStart = setup.ScanStart,
				ScanEnd = setup.ScanEnd,
				ScanResolution = setup.ScanResolution
			};
		}
		public static Setup.Outputs.OutputSetup Convert(BusinessSetupHistory.V1_0R2.Setup.Outputs.OutputSetup setup)
		{
			if (setup == null)
			{
				return null;
			}

			return new Setup.Outputs.OutputSetup()
			{
				ContextGroupOutputSetups = Convert(setup.ContextGroupOutputSetups)
			};
		}
		public static List<Setup.Outputs.ContextGroupOutputSetup> Convert(List<BusinessSetupHistory.V1_0R2.Setup.Outputs.ContextGroupOutputSetup> setup)
		{
			if (setup == null)
			{
				return null;
			}

			return setup.Select(Convert).ToList();
		}
		/// <summary>
		/// WedgeDelay and ID are copied, and the context output list is rebuilt in order.
		/// </summary>
		public static Setup.Outputs.ContextGroupOutputSetup Convert(BusinessSetupHistory.V1_0R2.Setup.Outputs.ContextGroupOutputSetup setup)
		{
			if (setup == null)
			{
				return null;
			}

			return new Setup.Outputs.ContextGroupOutputSetup()
			{
				ContextOutputSetups = Convert(setup.ContextOutputSetups),
				ID = setup.ID,
				WedgeDelay = setup.WedgeDelay
			};
		}
		public static List<Setup.Outputs.ContextOutputSetup> Convert(List<BusinessSetupHistory.V1_0R2.Setup.Outputs.ContextOutputSetup> setup)
		{
			if (setup == null)
			{
				return null;
			}

			return setup.Select(Convert).ToList();
		}
		/// <summary>
		/// The gate outputs and both element output lists are rebuilt through their list overloads.
		/// The emitter and receiver lists use the same element overload. ID, the A-scan start and
		/// range, and BeamDelay are copied unchanged.
		/// </summary>
		public static Setup.Outputs.ContextOutputSetup Convert(BusinessSetupHistory.V1_0R2.Setup.Outputs.ContextOutputSetup setup)
		{
			if (setup == null)
			{
				return null;
			}

			return new Setup.Outputs.ContextOutputSetup()
			{
				GateOutputSetups = Convert(setup.GateOutputSetups),
				EmitterElementOutputSetups = Convert(setup.EmitterElementOutputSetups),
				ReceiverElementOutputSetups = Convert(setup.ReceiverElementOutputSetups),
				ID = setup.ID,
				AScanStart = setup.AScanStart,
				AScanRange = setup.AScanRange,
				BeamDelay = setup.BeamDelay
			};
		}
		public static List<Setup.Outputs.GateOutputSetup> Convert(List<BusinessSetupHistory.V1_0R2.Setup.Outputs.GateOutputSetup> setup)
		{
			if (setup == null)
			{
				return null;
			}

			return setup.Select(Convert).ToList();
		}
		/// <summary>
		/// Only GateConfiguration needs mapping, through the same overload that gate setups use.
		/// The enabled flag, start, range and threshold are copied.
		/// </summary>
		public static Setup.Outputs.GateOutputSetup Convert(BusinessSetupHistory.V1_0R2.Setup.Outputs.GateOutputSetup setup)
		{
			if (setup == null)
			{
				return null;
			}

			return new Setup.Outputs.GateOutputSetup()
			{
				ID = setup.ID,
				GateEnabled = setup.GateEnabled,
				GateConfiguration = Convert(setup.GateConfiguration),
				GateStart = setup.GateStart,
				GateRange = setup.GateRange,
				Threshold = setup.Threshold
			};
		}
		public static List<Setup.Outputs.ElementOutputSetup> Convert(List<BusinessSetupHistory.V1_0R2.Setup.Outputs.ElementOutputSetup> setup)
		{
			if (setup == null)
			{
				return null;
			}

			return setup.Select(Convert).ToList();
		}
		/// <summary>
		/// Delay, Index and State are copied one for one. Element order in the list is kept by the
		/// list overload.
		/// </summary>
		public static Setup.Outputs.ElementOutputSetup Convert(BusinessSetupHistory.V1_0R2.Setup.Outputs.ElementOutputSetup setup)
		{
			if (setup == null)
			{
				return null;
			}

			return new Setup.Outputs.ElementOutputSetup()
			{
				Delay = setup.Delay,
				Index = setup.Index,
				State = setup.State
			};
		}
		public static Setup.Enums.DataStorageType Convert(BusinessSetupHistory.V1_0R2.Setup.Enums.DataStorageType setup)
		{
			return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R2.Setup.Enums.DataStorageType, Setup.Enums.DataStorageType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
		}
		/// <summary>
		/// The version numbers of the old setup are kept. Major, Minor and Build are copied and
		/// Type is mapped, and nothing here stamps a new version onto the converted setup.
		/// </summary>
		public static Setup.Version Convert(BusinessSetupHistory.V1_0R2.Setup.Version setup)
		{
			if (setup == null)
			{
				return null;
			}

			return new Setup.Version()
			{
				Major = setup.Major,
				Minor = setup.Minor,
				Type = Convert(setup.Type),
				Build = setup.Build
			};
		}
		/// <summary>
		/// BuildType is nested inside Version in both namespaces. It is mapped with the same
		/// builder chain as the other enums.
		/// </summary>
		public static Setup.Version.BuildType Convert(BusinessSetupHistory.V1_0R2.Setup.Version.BuildType setup)
		{
			return new BidirectionalEnumDictionaryBuilder<BusinessSetupHistory.V1_0R2.Setup.Version.BuildType, Setup.Version.BuildType>().AutomaticFill().BuildBidirectionalDictionary(false).Convert(setup);
		}
	}
}
