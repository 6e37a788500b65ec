/*
 * Upgrades setups saved at older revisions to the current ModelSetup and checks that the values
 * still hold. Upgrade saves a setup to XML, parses it back as its own type and runs the reflection
 * converter through the whole chain in Versions.Converters. StepTests uses the same helper. The
 * tests start from R0, R20 and R35 and check values that move or change type along the way.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JunkyParser.Xml;
using Minoza.SetupHistoryConverter;
using Xunit;
using Current = Minoza.Model.Setup;

namespace ModelSetupHistory.Tests
{
    /// <summary>
    /// Upgrade is internal static so StepTests can feed its setups through the same round trip.
    /// </summary>
    public class UpgradeTests
    {
        /// <summary>
        /// Saves the setup as XML, reads it back at its own revision and upgrades it to the
        /// current ModelSetup.
        /// </summary>
        internal static Current.ModelSetup Upgrade<T>(T setup)
        {
            using (var stream = new MemoryStream())
            {
                // Saving first means the upgrade starts from what a saved file holds, not from the
                // object in memory.
                Parser.Save(stream, setup);
                // Writing leaves the stream at its end, so it must be rewound or Parse would find
                // nothing to read.
                stream.Position = 0;
                T parsed = Parser.Parse<T>(stream);
                // Convert returns object, so the result is cast to the target type given as its
                // second argument.
                return (Current.ModelSetup)ReflectionConverter.Convert(typeof(T), typeof(Current.ModelSetup), parsed, Versions.Converters);
            }
        }

        [Fact]
        public void SetupSavedAtR0KeepsItsValues()
        {
            var setup = new V1_0R0.Setup.ModelSetup();
            setup.Cursors.ShowCursor = true;
            setup.GeneralDisplay.Notes = "root pass";
            setup.GeneralDisplay.PalettesSetup.AmplitudePalettes.Add(new V1_0R0.Setup.PaletteSetup { MainColors = { "ff0000", "00ff00" } });
            setup.GroupSetups.Add(new V1_0R0.Setup.GroupSetup { ID = 7, UserName = "weld A" });

            var current = Upgrade(setup);

            // The upgraded setup reports build 36, while CreationVersion keeps build 0, the
            // revision it was made at.
            Assert.Equal(36, current.Version.Build);
            Assert.Equal(0, current.CreationVersion.Build);
            Assert.True(current.Cursors.ShowCursor);
            Assert.Equal("root pass", current.GeneralDisplay.Notes);
            // The R0 list of amplitude palettes becomes a single palette whose MainColors are
            // those of the one palette added.
            Assert.Equal(new[] { "ff0000", "00ff00" }, current.GeneralDisplay.PalettesSetup.AmplitudePalettes.MainColors);
            var group = current.DeviceSetups.Single().GroupSetups.GroupSetupList.Single();
            // The ID comes back as an unsigned 7.
            Assert.Equal(7u, group.ID);
            Assert.Equal("weld A", group.UserName);
        }

        [Fact]
        public void SetupSavedAtR20KeepsItsValues()
        {
            // The "a" is checked after the upgrade, to show SaveFileName is carried over.
            var setup = new V1_0R20.Setup.ModelSetup { SaveFileName = "a" };
            setup.GeneralDisplay.Notes = "cap";
            setup.GroupSetups.GroupSetupList.Add(new V1_0R20.Setup.GroupSetup
            {
                ID = 3,
                UserName = "group 3",
                // A saved group holds its nine positions; R31 inserts two more between them.
                GroupPositions = new V1_0R20.Setup.GroupPositionSetup { Positions = Enumerable.Range(0, 9).Select(i => new V1_0R20.Setup.PositionSetup { Value = i + 0.5 }).ToList() },
                PaletteZoomSetups = new List<V1_0R20.Setup.PaletteZoomSetup> { new V1_0R20.Setup.PaletteZoomSetup { PaletteType = V1_0R20.Setup.Layout.Scan.Descriptors.PaletteType.Position, Zoom = 2.5, Pan = 0.25 } }
            });

            var current = Upgrade(setup);

            Assert.Equal("a", current.SaveFileName);
            Assert.Equal("cap", current.GeneralDisplay.Notes);
            var group = current.DeviceSetups.Single().GroupSetups.GroupSetupList.Single();
            Assert.Equal("group 3", group.UserName);
            // The saved values are 0.5, 1.5, 2.5 and so on, so the 0 at index 2 is a default
            // position inserted after the second one.
            Assert.Equal(new[] { 0.5, 1.5, 0, 2.5 }, group.GroupPositions.Positions.Take(4).Select(p => p.Value));
            var zoom = group.PaletteZoomSetups.First();
            Assert.Equal(Current.Layout.Scan.Descriptors.PaletteType.Position, zoom.PaletteType);
            Assert.Equal(2.5, zoom.Zoom);
            Assert.Equal(0.25, zoom.Pan);
        }

        [Fact]
        public void SetupSavedAtR35KeepsItsValues()
        {
            var setup = new V1_0R35.Setup.ModelSetup { SaveFileName = "b", GeoCoordinate = new V1_0R35.Setup.GeoCoordinateSetup { Latitude = 45.5, Longitude = -73.6 } };
            setup.EncoderPresetSetup.PresetId = V1_0R35.Setup.Enums.EncoderPresetId.Wire_Encoder;
            // At R35 the device level already exists, so the group is placed under it and one
            // device remains.
            setup.DeviceSetups.Add(new V1_0R35.Setup.DeviceSetup());
            setup.DeviceSetups[0].GroupSetups.GroupSetupList.Add(new V1_0R35.Setup.GroupSetup { ID = 4, UserName = "group 4" });

            var current = Upgrade(setup);

            Assert.Equal("b", current.SaveFileName);
            Assert.Equal((45.5, -73.6), (current.GeoCoordinate.Latitude, current.GeoCoordinate.Longitude));
            // The preset keeps the same name through every step, so only the value has to carry
            // over.
            Assert.Equal(Current.Enums.EncoderPresetId.Wire_Encoder, current.EncoderPresetSetup.PresetId);
            Assert.Equal("group 4", current.DeviceSetups.Single().GroupSetups.GroupSetupList.Single().UserName);
        }
    }
}
