/*
 * Converts an R39 BusinessSetup into its R40 form. The public entry point passes most top-level
 * parts to the caller's automaticConvert delegate, which takes a value together with its source
 * and target types. It then rebuilds by hand the parts whose shape changed: full matrix capture
 * settings, total focusing method context groups, and phased array context groups, which are
 * patched from the R39 output and probe data. The static type of the argument picks the Convert
 * overload. A public overload for the dual wedge fills two new fields with fixed values.
 */
using static Minoza.SetupHistoryConverter.ReflectionConverter;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R40
{
	/// <summary>
	/// Convert few Setup object from V1_0R39 to V1_0R40.
	/// </summary>
	static class SetupConverter
	{
		/// <summary>
		/// Returns null for a null input. Otherwise the result keeps the default Version that
		/// BusinessSetup starts with, the R40 CurrentVersion, because nothing here assigns it.
		/// </summary>
		public static Setup.BusinessSetup Convert(V1_0R39.Setup.BusinessSetup setup, AutomaticConvertHandler automaticConvert)
		{
			if (setup == null)
			{
				return null;
			}

			// The initializer sets every top-level field except Version,
			// FullMatrixCaptureTechnology and ContextGroupSetups. Each value is passed to
			// automaticConvert with its R39 and R40 types, and the returned object is cast to the
			// R40 type.
			var businessSetup = new Setup.BusinessSetup
			{
				ConventionalTechnology = (Setup.Conventional.ConventionalTechnologySetup)automaticConvert(setup.ConventionalTechnology, 
				                                                                                          typeof(V1_0R39.Setup.Conventional.ConventionalTechnologySetup), 
				                                                                                          typeof(Setup.Conventional.ConventionalTechnologySetup)),
				EncodingSetup = (Setup.EncodingSetup)automaticConvert(setup.EncodingSetup, 
				                                                                                typeof(V1_0R39.Setup.EncodingSetup), 
				                                                                                typeof(Setup.EncodingSetup)),
				MechanicalSetup = (Setup.MechanicalSetup)automaticConvert(setup.MechanicalSetup, 
				                                                                                        typeof(V1_0R39.Setup.MechanicalSetup), 
				                                                                                        typeof(Setup.MechanicalSetup)),
				OutputSetup = (Setup.Outputs.OutputSetup)automaticConvert(setup.OutputSetup, 
				                                                                                        typeof(V1_0R39.Setup.Outputs.OutputSetup), 
				                                                                                        typeof(Setup.Outputs.OutputSetup)),
				SpecimenSetup = (Setup.SpecimenSetup)automaticConvert(setup.SpecimenSetup,
																						   typeof(V1_0R39.Setup.SpecimenSetup),
																						   typeof(Setup.SpecimenSetup)),
				AcquisitionSettingsSetup = (Setup.AcquisitionSettingsSetup)automaticConvert(setup.AcquisitionSettingsSetup, 
				                                                                                                        typeof(V1_0R39.Setup.AcquisitionSettingsSetup), 
				                                                                                                        typeof(Setup.AcquisitionSettingsSetup)),
				DataAreaSetup = (Setup.DataAreaSetup)automaticConvert(setup.DataAreaSetup,
																													typeof(V1_0R39.Setup.DataAreaSetup),
																													typeof(Setup.DataAreaSetup)),
				DataStorageType = (Setup.Enums.DataStorageType)automaticConvert(setup.DataStorageType,
																													   typeof(V1_0R39.Setup.Enums.DataStorageType),
																													   typeof(Setup.Enums.DataStorageType)),
				PhasedArrayTechnology = (Setup.PhasedArray.PhasedArrayTechnologySetup)automaticConvert(setup.PhasedArrayTechnology, 
				                                                                                                                        typeof(V1_0R39.Setup.PhasedArray.PhasedArrayTechnologySetup), 
				                                                                                                                        typeof(Setup.PhasedArray.PhasedArrayTechnologySetup)),
			};

			//Hack because of the initializer bug
			businessSetup.FullMatrixCaptureTechnology = new Setup.TotalFocusingMethod.FullMatrixCaptureTechnologySetup();
			// Each R39 FMC settings entry goes through the private FullMatrixCaptureSettingsSetup
			// overload, picked by the loop variable's static type, so FmcMode is derived from the
			// envelope flag. The source order is kept.
			foreach (V1_0R39.Setup.TotalFocusingMethod.FullMatrixCaptureSettingsSetup fmcSettings in setup.FullMatrixCaptureTechnology.SettingsSetups)
			{
				businessSetup.FullMatrixCaptureTechnology.SettingsSetups.Add(Convert(fmcSettings, automaticConvert));
			}
			// Total focusing method context groups use their own overload, which turns the R39
			// pulser and receiver lists into first-element and aperture fields.
			foreach (V1_0R39.Setup.TotalFocusingMethod.TotalFocusingMethodContextGroupSetups contextGroupSetuos in setup.FullMatrixCaptureTechnology.ContextGroupSetups)
			{
				businessSetup.FullMatrixCaptureTechnology.ContextGroupSetups.Add(Convert(contextGroupSetuos, automaticConvert));
			}

			// Phased array context groups also need the R39 output setup and phased array
			// technology. Each converted group takes its A-scan range and start from the outputs,
			// and may have its aperture recomputed from the probe on its connector.
			businessSetup.ContextGroupSetups = Convert(setup.ContextGroupSetups, setup.OutputSetup.ContextGroupOutputSetups, setup.PhasedArrayTechnology, automaticConvert);

			return businessSetup;
		}

		/// <summary>
		/// Maps one total focusing method context group: plain values are assigned directly, while
		/// enums, lists and nested setups go through automaticConvert.
		/// </summary>
		private static Setup.TotalFocusingMethod.TotalFocusingMethodContextGroupSetups Convert(V1_0R39.Setup.TotalFocusingMethod.TotalFocusingMethodContextGroupSetups setup, AutomaticConvertHandler automaticConvert)
		{
			if (setup == null)
			{
				return null;
			}
			
			// Only the ends of each list are read. Pulsers {4, 5, 6, 7} gives FirstPulser 4 and
			// PulserAperture 7 - 4 + 1 = 4, which equals the element count only when the values
			// are contiguous and ascending. An empty Pulsers or Receivers list makes First()
			// throw.
			return new Setup.TotalFocusingMethod.TotalFocusingMethodContextGroupSetups
			{
				Identifier = setup.Identifier,
				IndexOffset = setup.IndexOffset,
				ContextSetups = (List<Setup.TotalFocusingMethod.TotalFocusingMethodContextSetup>)automaticConvert(setup.ContextSetups,
				                                                                                                  typeof(List<V1_0R39.Setup.TotalFocusingMethod.TotalFocusingMethodContextSetup>),
				                                                                                                  typeof(List<Setup.TotalFocusingMethod.TotalFocusingMethodContextSetup>)),
				ComputationZoneSetup = (Setup.TotalFocusingMethod.TotalFocusingMethodComputationZoneSetup)automaticConvert(setup.ComputationZoneSetup,
				                                                                                                          typeof(V1_0R39.Setup.TotalFocusingMethod.TotalFocusingMethodComputationZoneSetup),
				                                                                                                          typeof(Setup.TotalFocusingMethod.TotalFocusingMethodComputationZoneSetup)),
				// from Pulsers array Identifier
				FullMatrixCaptureSettingsIdentifier = setup.FullMatrixCaptureSettingsIdentifier,
				// from Pulsers array first pulser
				FirstPulser = setup.Pulsers.First(),
				// from Pulsers array last pulser
				PulserAperture = (setup.Pulsers.Last() - setup.Pulsers.First() + 1),
				// from Receivers array first receiver
				FirstReceiver = setup.Receivers.First(),
				// from Receivers array last receiver
				ReceiverAperture = (setup.Receivers.Last() - setup.Receivers.First() + 1),
				RectificationType = (Setup.Enums.RectificationType)automaticConvert(setup.RectificationType,
													typeof(V1_0R39.Setup.Enums.RectificationType),
													typeof(Setup.Enums.RectificationType)),
				WaveTypesInTransmission = (List<Setup.Enums.WaveType>)automaticConvert(setup.WaveTypesInTransmission,
				                                                                 typeof(List<V1_0R39.Setup.Enums.WaveType>),
				                                                                 typeof(List<Setup.Enums.WaveType>)),
				WaveTypesInReception = (List<Setup.Enums.WaveType>)automaticConvert(setup.WaveTypesInReception,
																 typeof(List<V1_0R39.Setup.Enums.WaveType>),
																 typeof(List<Setup.Enums.WaveType>)),
				InspectionTechnique = (Setup.Enums.TotalFocusingMethodInspectionTechnique)automaticConvert(setup.InspectionTechnique,
															 typeof(V1_0R39.Setup.Enums.TotalFocusingMethodInspectionTechnique),
															 typeof(Setup.Enums.TotalFocusingMethodInspectionTechnique)),
				Gain = setup.Gain,
				HasAReferenceGain = setup.HasAReferenceGain,
				ReferenceGain = setup.ReferenceGain,
				SoftGain = setup.SoftGain,
				SoundVelocities = (List<Setup.SoundVelocitySetup>)automaticConvert(setup.SoundVelocities,
																 typeof(List<V1_0R39.Setup.SoundVelocitySetup>),
																 typeof(List<Setup.SoundVelocitySetup>)),
				ScattererAngle = setup.ScattererAngle,
				IsScattererDirectional = setup.IsScattererDirectional,
				TCGAIMEnabled = setup.TCGAIMEnabled,
				TCGAIMGainMap = setup.TCGAIMGainMap,
				ComplianceSetup = (Setup.ComplianceSetup)automaticConvert(setup.ComplianceSetup,
													 typeof(V1_0R39.Setup.ComplianceSetup),
													 typeof(Setup.ComplianceSetup))
			};
		}

		/// <summary>
		/// Maps one FMC settings entry and replaces the R39 envelope flag with an FmcMode value.
		/// </summary>
		private static Setup.TotalFocusingMethod.FullMatrixCaptureSettingsSetup Convert(V1_0R39.Setup.TotalFocusingMethod.FullMatrixCaptureSettingsSetup setup, AutomaticConvertHandler automaticConvert)
		{
			if (setup == null)
			{
				return null;
			}

			// When the envelope flag is true the mode keeps the imaginary part the envelope needs,
			// and when it is false the mode is real only.
			var fmcMode = (setup.TFMEnvelopeEnabled)? Setup.Enums.FmcMode.FMC_Mode_Real_Img : Setup.Enums.FmcMode.FMC_Mode_Real;

			// Every field except TxMatrixSparsity and Filter is assigned as is; those two go
			// through automaticConvert.
			return new Setup.TotalFocusingMethod.FullMatrixCaptureSettingsSetup
			{
				Identifier = setup.Identifier,
				AnalogGain = setup.AnalogGain,
				ConnectorIdentifier = setup.ConnectorIdentifier,
				PulseWidth = setup.PulseWidth,
				PulserFrequency = setup.PulserFrequency,
				Pulsers = setup.Pulsers,
				Receivers = setup.Receivers,
				FmcMode = fmcMode,
				TxMatrixSparsity = (Setup.Enums.TxMatrixSparsityType)automaticConvert(setup.TxMatrixSparsity,
				                                                       typeof(V1_0R39.Setup.Enums.TxMatrixSparsityType), 
				                                                       typeof(Setup.Enums.TxMatrixSparsityType)),
				Filter = (Setup.FilterSetup)automaticConvert (setup.Filter, 
				                                  typeof(V1_0R39.Setup.FilterSetup), 
				                                  typeof(Setup.FilterSetup))
			};
		}


		/// <summary>
		/// Converts each R39 context group with automaticConvert and then patches it in place. The
		/// aperture for dual probes is fixed first, then the A-scan range and start are copied from
		/// the matching output group. The result keeps input order, and an empty input gives an
		/// empty list.
		/// </summary>
		static List<Setup.ContextGroupSetup> Convert(List<V1_0R39.Setup.ContextGroupSetup> setup, List<V1_0R39.Setup.Outputs.ContextGroupOutputSetup> setupOutput, V1_0R39.Setup.PhasedArray.PhasedArrayTechnologySetup phasedArrayTechnologySetup, AutomaticConvertHandler automaticConvert)
		{
			List<Setup.ContextGroupSetup> result = new List<Setup.ContextGroupSetup>();

			foreach (V1_0R39.Setup.ContextGroupSetup group in setup)
			{
				var convertedGroup = (Setup.ContextGroupSetup)automaticConvert(group,
				                                                                                     typeof(V1_0R39.Setup.ContextGroupSetup),
				                                                                                     typeof(Setup.ContextGroupSetup));

				FixApertureForGroupsWithProbeDual(phasedArrayTechnologySetup, convertedGroup);

				AddProgrammedAScanRangeAScanStart(setupOutput, convertedGroup);

				result.Add(convertedGroup);
			}

			return result;
		}

		/// <summary>
		/// Finds the output group whose ID equals the converted group's ID and copies the range and
		/// start of its first context output, cast to long. The loop does not stop at a match, so
		/// with duplicate IDs the last match wins. With no match the group keeps its converted
		/// values. A matching group with no context outputs makes First() throw.
		/// </summary>
		private static void AddProgrammedAScanRangeAScanStart(List<V1_0R39.Setup.Outputs.ContextGroupOutputSetup> setupOutput, Setup.ContextGroupSetup convertedGroup)
		{
			foreach (V1_0R39.Setup.Outputs.ContextGroupOutputSetup contextGroupOutput in setupOutput)
			{
				if (contextGroupOutput.ID == convertedGroup.ID)
				{
					convertedGroup.ProgrammedAScanRange = (long)contextGroupOutput.ContextOutputSetups.First().ProgrammedAScanRange;
					convertedGroup.ProgrammedAScanStart = (long)contextGroupOutput.ContextOutputSetups.First().ProgrammedAScanStart;
				}
			}
		}

		/// <summary>
		/// Recomputes the beam aperture of a group whose probe has elements on two axes; a null
		/// group is skipped.
		/// </summary>
		private static void FixApertureForGroupsWithProbeDual(V1_0R39.Setup.PhasedArray.PhasedArrayTechnologySetup phasedArrayTechnologySetup, Setup.ContextGroupSetup convertedGroup)
		{
			if (convertedGroup == null)
			{
				return;
			}

			var probe = GetProbeForConnectorId(convertedGroup.ConnectorIdentifier, phasedArrayTechnologySetup);

			// Applies only when the connector's probe is Dual and its pulser has more than one
			// element on the secondary axis. An unmatched connector, any other probe type or a
			// single secondary element leaves the group untouched.
			if (probe != null && probe.ProbeType == V1_0R39.Setup.Enums.PhasedArrayProbeType.Dual && probe.Pulser.SecondaryAxis.ElementQuantity > 1)
			{
				if (convertedGroup.SectorialBeamSetup != null)
				{
					// The aperture covers both axes: 16 primary by 2 secondary elements gives 16 *
					// 2 = 32.
					convertedGroup.SectorialBeamSetup.ElementAperture = probe.Pulser.PrimaryAxis.ElementQuantity * probe.Pulser.SecondaryAxis.ElementQuantity;
				}

				if (convertedGroup.LinearBeamSetup != null)
				{
					convertedGroup.LinearBeamSetup.ElementAperture = probe.Pulser.PrimaryAxis.ElementQuantity * probe.Pulser.SecondaryAxis.ElementQuantity;
					// LastElement is moved to match the new aperture: FirstElement 1 with aperture
					// 32 gives 1 + 32 - 1 = 32.
					convertedGroup.LinearBeamSetup.LastElement = convertedGroup.LinearBeamSetup.FirstElement + convertedGroup.LinearBeamSetup.ElementAperture - 1;
				}
			}
		}

		/// <summary>
		/// Searches the connectors in order, checking each connector before the connectors of its
		/// adapter. Returns the probe of the first one whose Identifier matches, or null when none
		/// match.
		/// </summary>
		private static V1_0R39.Setup.PhasedArray.PhasedArrayProbeSetup GetProbeForConnectorId(uint convertedGrConnectorIdentifier, V1_0R39.Setup.PhasedArray.PhasedArrayTechnologySetup paTechSetup)
		{
			foreach (V1_0R39.Setup.PhasedArray.PhasedArrayConnectorSetup connectorSetup in paTechSetup.Connectors)
			{
				if (connectorSetup.Identifier == convertedGrConnectorIdentifier)
				{
					return connectorSetup.Probe;
				}

				// Connectors reached through an adapter are searched too, so a group wired through
				// an adapter still finds its probe.
				foreach (V1_0R39.Setup.PhasedArray.PhasedArrayConnectorSetup adaptedProbeSetup in connectorSetup.Adapter.PhasedArrayConnectorSetups)
				{
					if (adaptedProbeSetup.Identifier == convertedGrConnectorIdentifier)
					{
						return adaptedProbeSetup.Probe;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Converts the dual wedge setup from V1_0R39 to V1_0R40<br/>
		/// Modifications:
		/// <list type="bullet">
		/// <item>
		/// <description>Adding the WedgePart property</description>
		/// </item>
		/// <item>
		/// <description>Adding the PartDiameter property</description>
		/// </item>
		/// </list>
		/// </summary>
		public static Setup.PhasedArray.PhasedArrayDualWedgeSetup Convert(V1_0R39.Setup.PhasedArray.PhasedArrayDualWedgeSetup setup, AutomaticConvertHandler automaticConvert)
		{
			// A null wedge converts to null.
			if (setup == null)
			{
				return null;
			}

			// The existing fields are assigned one by one, with ConfigurationType and Offset going
			// through automaticConvert. The two new fields get fixed values, PartDiameter 0 and a
			// Flat WedgePart, which are not derived from the input.
			return new Setup.PhasedArray.PhasedArrayDualWedgeSetup
			{
				ConfigurationType = (Setup.Enums.ProbeConfigurationType)automaticConvert(setup.ConfigurationType, typeof(V1_0R39.Setup.Enums.ProbeConfigurationType), typeof(Setup.Enums.ProbeConfigurationType)),
				Offset = (Setup.PhasedArray.PhasedArrayWedgeOffsetSetup)automaticConvert(setup.Offset, typeof(V1_0R39.Setup.PhasedArray.PhasedArrayWedgeOffsetSetup), typeof(Setup.PhasedArray.PhasedArrayWedgeOffsetSetup)),
				SerialNumber = setup.SerialNumber,
				RoofAngle = setup.RoofAngle,
				SquintAngle = setup.SquintAngle,
				Angle = setup.Angle,
				Damping = setup.Damping,
				Height = setup.Height,
				Length = setup.Length,
				Model = setup.Model,
				Serie = setup.Serie,
				TransducerSeparation = setup.TransducerSeparation,
				Velocity = setup.Velocity,
				Width = setup.Width,
				PartDiameter = 0,
				WedgePart = Setup.Enums.WedgePartType.Flat
			};
		}
	}
}
