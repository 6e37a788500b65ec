/*
 * Converts a setup model from the V1_0R31 shape into the V1_0R32 shape. Unqualified type names
 * here are the R31 source types, OutgoingSetup names the R32 target namespace, and Enums names the
 * R31 enums. Most members are passed to the caller's automaticConvert delegate with their source
 * and target types, and the returned object is cast to the target type; a few plain values are
 * copied directly. The model's device-level members are gathered into one DeviceSetup. A TFM PCI
 * white-noise-filtering palette and its zoom entry are not read from the source but built from
 * fixed defaults.
 */
using System.Collections.Generic;
using ModelSetupHistory.V1_0R31.Setup;
using Minoza.SetupHistoryConverter;

using OutgoingSetup = ModelSetupHistory.V1_0R32.Setup;
using Enums = ModelSetupHistory.V1_0R31.Setup.Enums;
using ModelSetupHistory.V1_0R32.Setup.Layout.Scan.Descriptors;

namespace ModelSetupHistory.V1_0R32
{
	/// <summary>
	/// Holds no fields; each method depends only on its arguments and the supplied delegate.
	/// </summary>
	internal static class SetupConverter
	{
		/// <summary>
		/// Each member conversion depends on automaticConvert returning an object of the requested
		/// target type, or null. Anything else makes the explicit cast throw InvalidCastException.
		/// </summary>
		public static OutgoingSetup.ModelSetup Convert(ModelSetup setup, ReflectionConverter.AutomaticConvertHandler automaticConvert)
		{
			// Returning first keeps a null model from failing on the first member access; a
			// missing setup simply stays missing.
			if (setup == null)
			{
				return null;
			}

			// SaveFileName is assigned straight across without the delegate. typeof(Version)
			// resolves to the R31 Version type, because this file does not import System.
			OutgoingSetup.ModelSetup result = new OutgoingSetup.ModelSetup
			{
				Cursors = (OutgoingSetup.CursorsSetup)automaticConvert(setup.Cursors, typeof(CursorsSetup), typeof(OutgoingSetup.CursorsSetup)),
				SoftwareInformation = (OutgoingSetup.SoftwareInformationSetup)automaticConvert(setup.SoftwareInformation, typeof(SoftwareInformationSetup), typeof(OutgoingSetup.SoftwareInformationSetup)),
				GeneralDisplay = (OutgoingSetup.GeneralDisplaySetup)automaticConvert(setup.GeneralDisplay, typeof(GeneralDisplaySetup), typeof(OutgoingSetup.GeneralDisplaySetup)),
				Ascan = (OutgoingSetup.AscanSetup)automaticConvert(setup.Ascan, typeof(AscanSetup), typeof(OutgoingSetup.AscanSetup)),
				Specimen = (OutgoingSetup.SpecimenSetup)automaticConvert(setup.Specimen, typeof(SpecimenSetup), typeof(OutgoingSetup.SpecimenSetup)),
				SaveFileName = setup.SaveFileName,
				CreationVersion = (OutgoingSetup.Version)automaticConvert(setup.CreationVersion, typeof(Version), typeof(OutgoingSetup.Version)),
				EncoderPresetSetup = (OutgoingSetup.EncoderPresetSetup)automaticConvert(setup.EncoderPresetSetup, typeof(EncoderPresetSetup), typeof(OutgoingSetup.EncoderPresetSetup)),
				FileTraceability = (OutgoingSetup.FileTraceabilitySetup)automaticConvert(setup.FileTraceability, typeof(FileTraceabilitySetup), typeof(OutgoingSetup.FileTraceabilitySetup)),
				GeoCoordinate = (OutgoingSetup.GeoCoordinateSetup)automaticConvert(setup.GeoCoordinate, typeof(GeoCoordinateSetup), typeof(OutgoingSetup.GeoCoordinateSetup))
			};

			// Hardware, groups, alarms, digital inputs and both technology setups sit directly on
			// the R31 model, and they are wrapped here into one device that is then added to the
			// result.
			OutgoingSetup.DeviceSetup device = CreateDeviceSetups(setup, automaticConvert);
			// Add is called without creating DeviceSetups here, so the outgoing ModelSetup must
			// create that list when it is constructed.
			result.DeviceSetups.Add(device);

			// The returned model's members are the objects the delegate produced, so whether they
			// share state with the source depends on automaticConvert.
			return result;
		}

		/// <summary>
		/// Returns null for a null source. Seven palette lists are converted from their R31
		/// counterparts through the delegate. The white-noise-filtering list is not read from the
		/// source at all.
		/// </summary>
		public static OutgoingSetup.PalettesSetup Convert(PalettesSetup setup, ReflectionConverter.AutomaticConvertHandler automaticConvert)
		{
			if (setup == null)
			{
				return null;
			}

			// The white-noise-filtering entry is always a new one-element list holding a freshly
			// built default palette, whatever the source contains. Each converted PalettesSetup
			// therefore owns its own instance of that palette.
			return new OutgoingSetup.PalettesSetup
			{
                AmplitudePalettes = (List<OutgoingSetup.PaletteSetup>)automaticConvert(setup.AmplitudePalettes, typeof(List<PaletteSetup>), typeof(List<OutgoingSetup.PaletteSetup>)),
                PositionPalettes = (List<OutgoingSetup.PaletteSetup>)automaticConvert(setup.PositionPalettes, typeof(List<PaletteSetup>), typeof(List<OutgoingSetup.PaletteSetup>)),
                TofdPalettes = (List<OutgoingSetup.PaletteSetup>)automaticConvert(setup.TofdPalettes, typeof(List<PaletteSetup>), typeof(List<OutgoingSetup.PaletteSetup>)),
                TFMZoneOfInfluencePalettes = (List<OutgoingSetup.PaletteSetup>)automaticConvert(setup.TFMZoneOfInfluencePalettes, typeof(List<PaletteSetup>), typeof(List<OutgoingSetup.PaletteSetup>)),
                TFMAmplitudePalettes = (List<OutgoingSetup.PaletteSetup>)automaticConvert(setup.TFMAmplitudePalettes, typeof(List<PaletteSetup>), typeof(List<OutgoingSetup.PaletteSetup>)),
                TfmPhaseCoherencePalettes = (List<OutgoingSetup.PaletteSetup>)automaticConvert(setup.TfmPhaseCoherencePalettes, typeof(List<PaletteSetup>), typeof(List<OutgoingSetup.PaletteSetup>)),
                TfmPciWhiteNoiseFilteringPalettes = new List<OutgoingSetup.PaletteSetup>() { CreateTfmPciWhiteNoiseFilteringPaletteSetup() },
                CouplingCheckPalettes = (List<OutgoingSetup.PaletteSetup>)automaticConvert(setup.CouplingCheckPalettes, typeof(List<PaletteSetup>), typeof(List<OutgoingSetup.PaletteSetup>))
            };
		}


		/// <summary>
		/// Builds the single R32 device from members the R31 model holds directly. Every member
		/// goes through automaticConvert with its R31 and R32 types, and the alarm and
		/// digital-input lists are converted as whole List types, not item by item here.
		/// </summary>
		private static OutgoingSetup.DeviceSetup CreateDeviceSetups(ModelSetup modelSetup, ReflectionConverter.AutomaticConvertHandler automaticConvert)
		{
			// Initializer members are evaluated in the order written, so this is also the order of
			// the delegate calls, which matters only if automaticConvert has side effects.
			return new OutgoingSetup.DeviceSetup
			{
				HardwareInformation = (OutgoingSetup.HardwareInformationSetup)automaticConvert(modelSetup.HardwareInformation, typeof(HardwareInformationSetup), typeof(OutgoingSetup.HardwareInformationSetup)),
				GroupSetups = (OutgoingSetup.GroupsSetup)automaticConvert(modelSetup.GroupSetups, typeof(GroupsSetup), typeof(OutgoingSetup.GroupsSetup)),
				Alarms = (List<OutgoingSetup.AlarmSetup>)automaticConvert(modelSetup.Alarms, typeof(List<AlarmSetup>), typeof(List<OutgoingSetup.AlarmSetup>)),
				DigitalInputs = (List<OutgoingSetup.DigitalInputSetup>)automaticConvert(modelSetup.DigitalInputs, typeof(List<DigitalInputSetup>), typeof(List<OutgoingSetup.DigitalInputSetup>)),
				ConventionalTechnologySetup = (OutgoingSetup.ConventionalTechnologySetup)automaticConvert(modelSetup.ConventionalTechnologySetup, typeof(ConventionalTechnologySetup), typeof(OutgoingSetup.ConventionalTechnologySetup)),
				PhasedArrayTechnologySetup = (OutgoingSetup.PhasedArrayTechnologySetup)automaticConvert(modelSetup.PhasedArrayTechnologySetup, typeof(PhasedArrayTechnologySetup), typeof(OutgoingSetup.PhasedArrayTechnologySetup))
			};
		}

		/// <summary>
		/// setup must not be null, because its PaletteZoomSetups is read on the first line. The
		/// converted zoom list gains one extra entry for the palette type created in the
		/// PalettesSetup conversion.
		/// </summary>
		public static OutgoingSetup.GroupSetup Convert(GroupSetup setup, ReflectionConverter.AutomaticConvertHandler automaticConvert)
		{
			// The delegate must return a non-null list here, because Add is called on it next.
			var tempPathZoomSetups = (List<OutgoingSetup.PaletteZoomSetup>)automaticConvert(setup.PaletteZoomSetups, typeof(List<PaletteZoomSetup>), typeof(List<OutgoingSetup.PaletteZoomSetup>));
			// The default is appended after the converted entries, so the source order is kept and
			// the new entry comes last. For example, two R31 entries give three R32 entries, with
			// the default at index 2.
			tempPathZoomSetups.Add(CreateTfmPciWhiteNoiseFilteringPaletteZoomSetup());

			// IDs, names, GatesByContext and TimeCorrectedGainIsModificationByContext are assigned
			// directly. Enum values such as DataSource also go through automaticConvert and are
			// unboxed by the cast, so the delegate must return a boxed value that can be unboxed
			// to the R32 enum.
			return new OutgoingSetup.GroupSetup
			{
                AutoName = setup.AutoName,
                CScanSources = (List<OutgoingSetup.CScanSourceSetup>)automaticConvert(setup.CScanSources, typeof(List<CScanSourceSetup>), typeof(List<OutgoingSetup.CScanSourceSetup>)),
                CurrentContextID = setup.CurrentContextID,
				CurrentGateID = setup.CurrentGateID,
				DataSource = (OutgoingSetup.Enums.DataSourceType)automaticConvert(setup.DataSource, typeof(Enums.DataSourceType), typeof(OutgoingSetup.Enums.DataSourceType)),
				FormationSetup = (OutgoingSetup.FormationSetup)automaticConvert(setup.FormationSetup, typeof(FormationSetup), typeof(OutgoingSetup.FormationSetup)),
				GatesByContext = setup.GatesByContext,
				GroupPositions = (OutgoingSetup.GroupPositionSetup)automaticConvert(setup.GroupPositions, typeof(GroupPositionSetup), typeof(OutgoingSetup.GroupPositionSetup)),
				ID = setup.ID,
				PaletteZoomSetups = tempPathZoomSetups,
				ReadingSetup = (OutgoingSetup.ReadingSetup)automaticConvert(setup.ReadingSetup, typeof(ReadingSetup), typeof(OutgoingSetup.ReadingSetup)),
				ThicknessSettings = (OutgoingSetup.ThicknessSettingsSetup)automaticConvert(setup.ThicknessSettings, typeof(ThicknessSettingsSetup), typeof(OutgoingSetup.ThicknessSettingsSetup)),
				TimeCorrectedGainIsModificationByContext = setup.TimeCorrectedGainIsModificationByContext,
				UltrasoundCorrectionType = (OutgoingSetup.Enums.UltrasoundCorrectionType)automaticConvert(setup.UltrasoundCorrectionType, typeof(Enums.UltrasoundCorrectionType), typeof(OutgoingSetup.Enums.UltrasoundCorrectionType)),
				UltrasoundUnitType = (OutgoingSetup.Enums.UltrasoundUnitType)automaticConvert(setup.UltrasoundUnitType, typeof(Enums.UltrasoundUnitType), typeof(OutgoingSetup.Enums.UltrasoundUnitType)),
				UserName = setup.UserName
			};
		}

        /// <summary>
        /// Builds the default palette for the new palette type from a fixed table of hex colour
        /// strings plus a separate list of special colours. The list order is kept as written, and
        /// each call makes a new instance with new lists, so no two callers share them.
        /// </summary>
        private static OutgoingSetup.PaletteSetup CreateTfmPciWhiteNoiseFilteringPaletteSetup()
        {
            // SpecialColors is kept apart from MainColors and holds three entries.
            return new OutgoingSetup.PaletteSetup
            {
                MainColors = new List<string>() 
                    { 
                        "e0e0e0",
                        "dddddd",
                        "dbdbdb",
                        "d8d8d8",
                        "d5d5d5",
                        "d3d3d3",
                        "d0d0d0",
                        "cdcdcd",
                        "cbcbcb",
                        "c8c8c8",
                        "c5c5c5",
                        "c3c3c3",
                        "c0c0c0",
                        "c0c0c0",
                        "afafb4",
                        "9d9da9",
                        "8c8c9d",
                        "7a7a91",
                        "696986",
                        "57577a",
                        "46466f",
                        "343463",
                        "232357",
                        "11114c",
                        "000040",
                        "000040",
                        "000d4a",
                        "001b54",
                        "00285e",
                        "003668",
                        "004372",
                        "00517c",
                        "005e86",
                        "006b90",
                        "00799a",
                        "0086a5",
                        "0094af",
                        "00a1b9",
                        "00aec3",
                        "00bccd",
                        "00c9d7",
                        "00d7e1",
                        "00e4eb",
                        "00f2f5",
                        "00ffff",
                        "00ffff",
                        "08fff7",
                        "10ffef",
                        "19ffe6",
                        "21ffde",
                        "29ffd6",
                        "31ffce",
                        "3affc5",
                        "42ffbd",
                        "4affb5",
                        "52ffad",
                        "5affa5",
                        "63ff9c",
                        "6bff94",
                        "73ff8c",
                        "7bff84",
                        "84ff7b",
                        "8cff73",
                        "94ff6b",
                        "9cff63",
                        "a5ff5a",
                        "adff52",
                        "b5ff4a",
                        "bdff42",
                        "c5ff3a",
                        "ceff31",
                        "d6ff29",
                        "deff21",
                        "e6ff19",
                        "efff10",
                        "f7ff08",
                        "ffff00",
                        "ffff00",
                        "fffa00",
                        "fff500",
                        "ffef00",
                        "ffea00",
                        "ffe500",
                        "ffe000",
                        "ffdb00",
                        "ffd500",
                        "ffd000",
                        "ffcb00",
                        "ffc600",
                        "ffc100",
                        "ffbb00",
                        "ffb600",
                        "ffb100",
                        "ffac00",
                        "ffa700",
                        "ffa100",
                        "ff9c00",
                        "ff9700",
                        "ff9200",
                        "ff8d00",
                        "ff8700",
                        "ff8200",
                        "ff7d00",
                        "ff7800",
                        "ff7200",
                        "ff6d00",
                        "ff6800",
                        "ff6300",
                        "ff5e00",
                        "ff5800",
                        "ff5300",
                        "ff4e00",
                        "ff4900",
                        "ff4400",
                        "ff3e00",
                        "ff3900",
                        "ff3400",
                        "ff2f00",
                        "ff2a00",
                        "ff2400",
                        "ff1f00",
                        "ff1a00",
                        "ff1500",
                        "ff1000",
                        "ff0a00",
                        "ff0500",
                        "ff0000",
                        "ff0000",
                        "ff0002",
                        "ff0004",
                        "ff0006",
                        "ff0008",
                        "ff000a",
                        "ff000c",
                        "ff000e",
                        "ff0010",
                        "ff0012",
                        "ff0014",
                        "ff0016",
                        "ff0018",
                        "ff001a",
                        "ff001c",
                        "ff001e",
                        "ff0020",
                        "ff0022",
                        "ff0024",
                        "ff0026",
                        "ff0028",
                        "ff002a",
                        "ff002c",
                        "ff002e",
                        "ff0030",
                        "ff0032",
                        "ff0034",
                        "ff0036",
                        "ff0038",
                        "ff003a",
                        "ff003c",
                        "ff003e",
                        "ff0040",
                        "ff0042",
                        "ff0044",
                        "ff0046",
                        "ff0048",
                        "ff004a",
                        "ff004c",
                        "ff004e",
                        "ff0050",
                        "ff0052",
                        "ff0054",
                        "ff0056",
                        "ff0058",
                        "ff005a",
                        "ff005c",
                        "ff005e",
                        "ff0060",
                        "ff0062",
                        "ff0064",
                        "ff0066",
                        "ff0068",
                        "ff006a",
                        "ff006c",
                        "ff006e",
                        "ff0070",
                        "ff0072",
                        "ff0074",
                        "ff0076",
                        "ff0078",
                        "ff007a",
                        "ff007c",
                        "ff007e",
                        "ff0081",
                        "ff0083",
                        "ff0085",
                        "ff0087",
                        "ff0089",
                        "ff008b",
                        "ff008d",
                        "ff008f",
                        "ff0091",
                        "ff0093",
                        "ff0095",
                        "ff0097",
                        "ff0099",
                        "ff009b",
                        "ff009d",
                        "ff009f",
                        "ff00a1",
                        "ff00a3",
                        "ff00a5",
                        "ff00a7",
                        "ff00a9",
                        "ff00ab",
                        "ff00ad",
                        "ff00af",
                        "ff00b1",
                        "ff00b3",
                        "ff00b5",
                        "ff00b7",
                        "ff00b9",
                        "ff00bb",
                        "ff00bd",
                        "ff00bf",
                        "ff00c1",
                        "ff00c3",
                        "ff00c5",
                        "ff00c7",
                        "ff00c9",
                        "ff00cb",
                        "ff00cd",
                        "ff00cf",
                        "ff00d1",
                        "ff00d3",
                        "ff00d5",
                        "ff00d7",
                        "ff00d9",
                        "ff00db",
                        "ff00dd",
                        "ff00df",
                        "ff00e1",
                        "ff00e3",
                        "ff00e5",
                        "ff00e7",
                        "ff00e9",
                        "ff00eb",
                        "ff00ed",
                        "ff00ef",
                        "ff00f1",
                        "ff00f3",
                        "ff00f5",
                        "ff00f7",
                        "ff00f9",
                        "ff00fb",
                        "ff00fd",
				        "ff00ff",
						"ff00ff"
                    },
                SpecialColors = new List<string>() { "000000", "ffffff", "808080" }
            };
        }

        /// <summary>
        /// Builds the default zoom entry for the new palette type with Pan 0 and Zoom 1. Each call
        /// returns a new object, so each converted group gets its own entry.
        /// </summary>
        private static OutgoingSetup.PaletteZoomSetup CreateTfmPciWhiteNoiseFilteringPaletteZoomSetup()
        {
            // PaletteType comes from the imported Layout.Scan.Descriptors namespace of the R32
            // model, not from the R31 setup types.
            return new OutgoingSetup.PaletteZoomSetup
            {
                PaletteType = PaletteType.TfmPciWhiteNoiseFiltering,
                Pan = 0,
                Zoom = 1
            };
        }
    }
}
