/*
 * Tests reading setups saved by older revisions and parsing the current ones from memory. The
 * first test writes an extensible .oset file whose business and model sections hold XML from old
 * setup classes, tagged with their old versions. Reading that file upgrades each section through
 * every later revision, and the out lists name each step taken. The second test parses the current
 * setups back from XML bytes with no conversions, then checks how an unknown version and malformed
 * XML are handled.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Minoza.DataComponent;
using Minoza.FileAccess;
using Minoza.FileAccess.X3File;
using Minoza.Foundation.ExtensibleFile;
using Xunit;
using OldBusiness = BusinessSetupHistory.V1_0R44.Setup;
using OldModel = ModelSetupHistory.V1_0R20.Setup;

namespace MinozaFileAccess.Tests
{
    public class SetupFileTests
    {
        /// <summary>
        /// Serialises a setup with the shared XML helper of the X3 file tests and encodes the text
        /// as UTF-8.
        /// </summary>
        private static byte[] XmlBytes<T>(T setup) => Encoding.UTF8.GetBytes(X3FileTests.Xml(setup));

        [Fact]
        public void AnOsetSavedByAnOlderRevisionIsUpgradedAndTheStepsAreListed()
        {
            // Built with the older revision's own types, so the bytes match what that revision
            // saved.
            var business = new OldBusiness.BusinessSetup { DataStorageType = OldBusiness.Enums.DataStorageType.CScan };
            business.ContextGroupSetups.Add(new OldBusiness.ContextGroupSetup { ID = 2, Gain = 41, SoftGain = 6 });
            var model = new OldModel.ModelSetup();
            model.GeneralDisplay.Notes = "root pass";
            // A saved group holds its nine positions.
            model.GroupSetups.GroupSetupList.Add(new OldModel.GroupSetup
            {
                ID = 2,
                UserName = "weld A",
                GroupPositions = new OldModel.GroupPositionSetup { Positions = Enumerable.Range(0, 9).Select(i => new OldModel.PositionSetup { Value = i }).ToList() },
            });

            // A unique temporary path keeps runs apart; the file is deleted in finally.
            string path = Path.Combine(Path.GetTempPath(), "MinozaFileAccess-" + System.Guid.NewGuid().ToString("N") + ".oset");
            try
            {
                // An .oset written by that revision: its setup sections hold the old XML under the old version.
                using (var file = new X3FileFactory().Create(FileType.ExtensibleFile))
                {
                    // No raw cycle data is written here, so the placement is left as Unknown.
                    file.Create(path, FileMode.Create, RawCycleDataPlacementType.Unknown);
                    // The version stored with each section decides which revision's parser reads
                    // it back.
                    file.RawCycleFile.WriteBusinessSetup(XmlBytes(business), new Version(1, 0, VersionQualifier.Release, 44));
                    file.RawCycleFile.WriteModelSetup(XmlBytes(model), new Version(1, 0, VersionQualifier.Release, 20));
                    file.SaveAndClose();
                }

                // ReadSetup returns the upgraded setup and lists, per section, each revision it
                // passed through.
                var setup = Minoza.FileAccess.File.ReadSetup(path, out List<string> businessConversions, out List<string> modelConversions, out bool present);

                Assert.True(present);
                // Business goes from R44 through R45 to R50, six steps; model goes from R20
                // through R21 to R36, sixteen steps.
                Assert.Equal(Enumerable.Range(45, 6).Select(r => $"BusinessSetupHistory.V1_0R{r}.Setup"), businessConversions);
                Assert.Equal(Enumerable.Range(21, 16).Select(r => $"ModelSetupHistory.V1_0R{r}.Setup"), modelConversions);
                // After the chain of conversions, the business setup reports the current version.
                Assert.Equal(Minoza.BusinessCore.Setup.BusinessSetup.CurrentVersion, setup.Business.Version);
                Assert.Equal(Minoza.BusinessCore.Setup.Enums.DataStorageType.CScan, setup.Business.DataStorageType);
                var group = Assert.Single(Assert.Single(setup.Business.DeviceSetups).ContextGroupSetups);
                // Values written in R44 survive every conversion step unchanged.
                Assert.Equal((2u, 41.0, 6.0), (group.ID, group.Gain, group.SoftGain));
                Assert.Equal("root pass", setup.Model.GeneralDisplay.Notes);
                Assert.Equal("weld A", Assert.Single(Assert.Single(setup.Model.DeviceSetups).GroupSetups.GroupSetupList).UserName);
            }
            finally
            {
                System.IO.File.Delete(path);
            }
        }

        [Fact]
        public void MemoryParserReadsTheCurrentSetupsAndRefusesAMalformedDocument()
        {
            var business = new Minoza.BusinessCore.Setup.BusinessSetup();
            var model = new Minoza.Model.Setup.ModelSetup();
            // The version given is the current one, so no conversion runs and both lists stay
            // empty.
            Assert.True(MemoryParser.TryParseBusiness(XmlBytes(business), business.Version, out var readBusiness, out var businessConversions));
            Assert.True(MemoryParser.TryParseModel(XmlBytes(model), model.Version, out var readModel, out var modelConversions));
            Assert.Empty(businessConversions);
            Assert.Empty(modelConversions);
            // The setups are compared as XML text, so every serialised field must round-trip.
            Assert.Equal(X3FileTests.Xml(business), X3FileTests.Xml(readBusiness));

            // A version no revision carries is refused; a malformed document stops in the XML reader
            // (its exception comes through, though the summary of TryParseBusiness speaks of a false return).
            var unknown = new Minoza.BusinessCore.Setup.Version { Major = 9, Minor = 9, Type = Minoza.BusinessCore.Setup.Version.BuildType.R, Build = 99 };
            // Version 9.9 R99 matches no revision, so the parse returns false.
            Assert.False(MemoryParser.TryParseBusiness(XmlBytes(business), unknown, out _, out _));
            var malformed = Encoding.UTF8.GetBytes("<BusinessSetup><Version>");
            Assert.ThrowsAny<System.Exception>(() => MemoryParser.TryParseBusiness(malformed, business.Version, out _, out _));
            Assert.ThrowsAny<System.Exception>(() => MemoryParser.TryParseModel(malformed, model.Version, out _, out _));
        }
    }
}
