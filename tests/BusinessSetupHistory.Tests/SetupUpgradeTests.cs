/*
 * Holds the Upgrade helper that the other setup-history tests import statically. It also tests
 * that setups saved at several revisions reach the current setup, and that an enum value with no
 * counterpart stops the conversion. Because Upgrade goes through XML first, every test also checks
 * that the old revision still saves and reads back.
 */
using System.IO;
using JunkyParser.Xml;
using Minoza.SetupHistoryConverter;
using Xunit;
using Current = Minoza.BusinessCore.Setup;

namespace BusinessSetupHistory.Tests
{
    public class SetupUpgradeTests
    {
        /// <summary>
        /// Saves the setup as XML, reads it back as its own revision and upgrades it to the
        /// current setup through the chain of Versions.Converters.
        /// </summary>
        internal static Current.BusinessSetup Upgrade<T>(T saved)
        {
            var stream = new MemoryStream();
            Parser.Save(stream, saved);
            // The stream is rewound after writing, because otherwise Parse would start reading at
            // the end.
            stream.Position = 0;
            var read = Parser.Parse<T>(stream);
            // ReflectionConverter builds the current setup from the object that was read, using
            // the revision converters, and its result is cast back to the current type.
            return (Current.BusinessSetup)ReflectionConverter.Convert(typeof(T), typeof(Current.BusinessSetup), read, Versions.Converters);
        }

        [Fact]
        public void SetupsSavedAtR0R20AndR44UpgradeToTheCurrentSetup()
        {
            var r0 = new V1_0R0.Setup.BusinessSetup();
            r0.ContextGroupSetups.Add(new V1_0R0.Setup.ContextGroupSetup { ID = 4, Gain = 12.5, WedgeDelay = 3.25 });
            r0.SpecimenSetup.PartType = V1_0R0.Setup.Enums.PartType.Pipe;

            var r20 = new V1_0R20.Setup.BusinessSetup();
            r20.ContextGroupSetups.Add(new V1_0R20.Setup.ContextGroupSetup { ID = 7, Gain = 30, RejectionLevel = 15 });
            r20.DataAreaSetup.ScanEnd = 250;

            var r44 = new V1_0R44.Setup.BusinessSetup { DataStorageType = V1_0R44.Setup.Enums.DataStorageType.CScan };
            r44.ContextGroupSetups.Add(new V1_0R44.Setup.ContextGroupSetup { ID = 2, Gain = 41, SoftGain = 6 });

            var fromR0 = Upgrade(r0);
            var fromR20 = Upgrade(r20);
            var fromR44 = Upgrade(r44);

            // R0 has no devices, so its group lands under the single device setup of the upgraded
            // result.
            var group0 = Assert.Single(Assert.Single(fromR0.DeviceSetups).ContextGroupSetups);
            Assert.Equal((4u, 12.5, 3.25), (group0.ID, group0.Gain, group0.WedgeDelay));
            Assert.Equal(Current.Enums.PartType.Pipe, fromR0.SpecimenSetup.PartType);
            // SoftGain was never set and comes out as 0.
            Assert.Equal(0, group0.SoftGain);

            var group20 = Assert.Single(Assert.Single(fromR20.DeviceSetups).ContextGroupSetups);
            Assert.Equal((7u, 30.0, 15.0), (group20.ID, group20.Gain, group20.RejectionLevel));
            Assert.Equal(250, fromR20.DataAreaSetup.ScanEnd);
            // A flag never set at R20 reads false after the upgrade.
            Assert.False(fromR20.DataAreaSetup.IsFirstBeamToZeroIndexOffsetActive);

            var group44 = Assert.Single(Assert.Single(fromR44.DeviceSetups).ContextGroupSetups);
            Assert.Equal((2u, 41.0, 6.0), (group44.ID, group44.Gain, group44.SoftGain));
            Assert.Equal(Current.Enums.DataStorageType.CScan, fromR44.DataStorageType);
            // No merged window was set at R44, so the upgrade creates none.
            Assert.Null(group44.MergedBScanWindow);
            Assert.Equal(Current.BusinessSetup.CurrentVersion, fromR44.Version);
        }
    

        /// <summary>
        /// No saved revision loses an enum member, and XmlSerializer refuses a value a revision
        /// lacks, so the mismatch is made in memory: the converter stops with its own error.
        /// </summary>
        [Fact]
        public void EnumValueWithoutCounterpartFailsWithTheConvertersError()
        {
            var r44 = new V1_0R44.Setup.BusinessSetup { DataStorageType = (V1_0R44.Setup.Enums.DataStorageType)99 };

            System.Exception inner = Assert.ThrowsAny<System.Exception>(() =>
                ReflectionConverter.Convert(typeof(V1_0R44.Setup.BusinessSetup), typeof(Current.BusinessSetup), r44, Versions.Converters));
            while (inner is System.Reflection.TargetInvocationException) inner = inner.InnerException;
            Assert.IsType<System.NotSupportedException>(inner);
            Assert.Contains("Destination enum does not contain the value", inner.Message);
        }
    }
}
