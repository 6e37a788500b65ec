/*
 * Upgrades palette and group setups from the V1_0R18 model to the local model. Each Convert
 * returns null for a null input and copies plain fields directly. Every field whose type differs
 * is passed to the supplied AutomaticConvertHandler with its source and target types, and the
 * result is cast back. Beyond that mapping, the code adds data the source does not supply: a
 * default coupling-check palette list and a coupling-check entry at the end of the group's palette
 * zoom list. The handler must be able to convert each type pair named here.
 */
namespace ModelSetupHistory.V1_0R19
{
	using static Minoza.SetupHistoryConverter.ReflectionConverter;

	using Setup;

	/// <summary>
	/// Has no fields, so all data flows through the arguments and return values.
	/// </summary>
	internal static class SetupConverter
	{
		/// <summary>
		/// The five palette lists present in both models go through automaticConvert as List of
		/// V1_0R18 PaletteSetup to List of the local PaletteSetup. The results are cast directly,
		/// so a handler returning another type throws InvalidCastException, while null passes
		/// through.
		/// </summary>
		public static PalettesSetup Convert(V1_0R18.Setup.PalettesSetup setup, AutomaticConvertHandler automaticConvert)
		{
			if (setup == null)
				return null;

            // CouplingCheckPalettes is not read from the source. Each converted setup gets a
            // freshly built default list instead.
            return new PalettesSetup
            {
				AmplitudePalettes = (System.Collections.Generic.List<PaletteSetup>) automaticConvert(setup.AmplitudePalettes, typeof(System.Collections.Generic.List<V1_0R18.Setup.PaletteSetup>), typeof(System.Collections.Generic.List<PaletteSetup>)),
				PositionPalettes = (System.Collections.Generic.List<PaletteSetup>) automaticConvert(setup.PositionPalettes, typeof(System.Collections.Generic.List<V1_0R18.Setup.PaletteSetup>), typeof(System.Collections.Generic.List<PaletteSetup>)),
				TofdPalettes = (System.Collections.Generic.List<PaletteSetup>) automaticConvert(setup.TofdPalettes, typeof(System.Collections.Generic.List<V1_0R18.Setup.PaletteSetup>), typeof(System.Collections.Generic.List<PaletteSetup>)),
				TFMZoneOfInfluencePalettes = (System.Collections.Generic.List<PaletteSetup>) automaticConvert(setup.TFMZoneOfInfluencePalettes, typeof(System.Collections.Generic.List<V1_0R18.Setup.PaletteSetup>), typeof(System.Collections.Generic.List<PaletteSetup>)),
				TFMAmplitudePalettes = (System.Collections.Generic.List<PaletteSetup>) automaticConvert(setup.TFMAmplitudePalettes, typeof(System.Collections.Generic.List<V1_0R18.Setup.PaletteSetup>), typeof(System.Collections.Generic.List<PaletteSetup>)),
                CouplingCheckPalettes = CreateDefaultCouplingCheckPalette()
            };
		}

        /// <summary>
        /// Builds a new list on each call, holding one PaletteSetup with fixed main and special
        /// color lists. Converted setups therefore never share a list or palette instance.
        /// </summary>
        private static System.Collections.Generic.List<PaletteSetup> CreateDefaultCouplingCheckPalette()
        {
            return new System.Collections.Generic.List<PaletteSetup>()
            {
                new PaletteSetup()
                {
                    // These string literals are copied as written into MainColors. Changing or
                    // reordering them changes the default palette every converted setup receives.
                    MainColors = new System.Collections.Generic.List<string>{"808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "808080", "00ffff", "00fcff", "00faff", "00f7ff", "00f5ff", "00f2ff", "00f0ff", "00edff", "00ebff", "00e8ff", "00e6ff", "00e3ff", "00e1ff", "00deff", "00dcff", "00d9ff", "00d7ff", "00d4ff", "00d2ff", "00cfff", "00cdff", "00caff", "00c7ff", "00c5ff", "00c2ff", "00c0ff", "00bdff", "00bbff", "00b8ff", "00b6ff", "00b3ff", "00b1ff", "00aeff", "00acff", "00a9ff", "00a7ff", "00a4ff", "00a2ff", "009fff", "009dff", "009aff", "0097ff", "0095ff", "0092ff", "0090ff", "008dff", "008bff", "0088ff", "0086ff", "0083ff", "0081ff", "007eff", "007cff", "0079ff", "0077ff", "0074ff", "0072ff", "006fff", "006dff", "006aff", "0068ff", "0065ff", "0062ff", "0060ff", "005dff", "005bff", "0058ff", "0056ff", "0053ff", "0051ff", "004eff", "004cff", "0049ff", "0047ff", "0044ff", "0042ff", "003fff", "003dff", "003aff", "0038ff", "0035ff", "0032ff", "0030ff", "002dff", "002bff", "0028ff", "0026ff", "0023ff", "0021ff", "001eff", "001cff", "0019ff", "0017ff", "0014ff", "0012ff", "000fff", "000dff", "000aff", "0008ff", "0005ff", "0003ff", "0000ff", "0000ff", "0000ff", "0000ff", "0000ff", "0000ff", "0000ff", "0000ff", "0000ff", "0000ff", "0000ff", "0000ff", "0000ff", "0000ff", "0000ff", "0000ff", "0000ff", "0000ff", "0000ff", "0000ff", "0000ff", "0000ff", "0000ff", "0000ff", "0000ff", "0000ff", "0000ff", "0000ff", "0000ff", "0000ff", "0000ff", "0000ff", "0000ff", "0000ff", "0000ff", "0000ff", "0000ff", "0000ff", "0000ff", "0000ff", "0000ff", "0000ff", "0000ff", "0000ff", "0000ff", "0000ff", "0000ff", "0000ff", "0000ff", "0000ff", "0000ff", "0000ff", "0000ff"},
                    SpecialColors = new System.Collections.Generic.List<string>{"808080", "808080", "000000"}
                }
            };
        }

        /// <summary>
        /// Copies the ID, names, flags, CurrentGateID and CurrentContextID directly. Enums, nested
        /// setups and lists are sent through automaticConvert with explicit source and target
        /// types.
        /// </summary>
        public static GroupSetup Convert(V1_0R18.Setup.GroupSetup setup, AutomaticConvertHandler automaticConvert)
		{
			if (setup == null)
				return null;

			// The enum casts unbox, so they throw if the handler returns null or a boxed value of
			// another type. The casts to setup classes and lists let null through.
			GroupSetup result = new GroupSetup
			{
				ID = setup.ID,
				UltrasoundCorrectionType = (Setup.Enums.UltrasoundCorrectionType) automaticConvert(setup.UltrasoundCorrectionType, typeof(V1_0R18.Setup.Enums.UltrasoundCorrectionType), typeof(Setup.Enums.UltrasoundCorrectionType)),
				UltrasoundUnitType = (Setup.Enums.UltrasoundUnitType) automaticConvert(setup.UltrasoundUnitType, typeof(V1_0R18.Setup.Enums.UltrasoundUnitType), typeof(Setup.Enums.UltrasoundUnitType)),
				UserName = setup.UserName,
				AutoName = setup.AutoName,
				TimeCorrectedGainIsModificationByContext = setup.TimeCorrectedGainIsModificationByContext,
				DataSource = (Setup.Enums.DataSourceType) automaticConvert(setup.DataSource, typeof(V1_0R18.Setup.Enums.DataSourceType), typeof(Setup.Enums.DataSourceType)),
				GatesByContext = setup.GatesByContext,
				CurrentGateID = setup.CurrentGateID,
				ReadingSetup = (ReadingSetup) automaticConvert(setup.ReadingSetup, typeof(V1_0R18.Setup.ReadingSetup), typeof(ReadingSetup)),
				ThicknessSettings = (ThicknessSettingsSetup) automaticConvert(setup.ThicknessSettings, typeof(V1_0R18.Setup.ThicknessSettingsSetup), typeof(ThicknessSettingsSetup)),
				CScanSources = (System.Collections.Generic.List<CScanSourceSetup>) automaticConvert(setup.CScanSources, typeof(System.Collections.Generic.List<V1_0R18.Setup.CScanSourceSetup>), typeof(System.Collections.Generic.List<CScanSourceSetup>)),
				GroupPositions = (GroupPositionSetup) automaticConvert(setup.GroupPositions, typeof(V1_0R18.Setup.GroupPositionSetup), typeof(GroupPositionSetup)),
				CurrentContextID = setup.CurrentContextID,
				FormationSetup = (FormationSetup) automaticConvert(setup.FormationSetup, typeof(V1_0R18.Setup.FormationSetup), typeof(FormationSetup)),
				PaletteZoomSetups = (System.Collections.Generic.List<PaletteZoomSetup>) automaticConvert(setup.PaletteZoomSetups, typeof(System.Collections.Generic.List<V1_0R18.Setup.PaletteZoomSetup>), typeof(System.Collections.Generic.List<PaletteZoomSetup>))
			};

            // Appends a coupling-check zoom entry with Pan 0.5 and Zoom 1.0 after the converted
            // entries, so a two-entry source list yields three entries. This requires
            // automaticConvert to return a non-null list for PaletteZoomSetups, since Add is
            // called on it.
            result.PaletteZoomSetups.Add(new PaletteZoomSetup
            {
                Pan = 0.5d,
                Zoom = 1.0d,
                PaletteType = Setup.Layout.Scan.Descriptors.PaletteType.CouplingCheck
            });

            return result;
		}
	}
}
