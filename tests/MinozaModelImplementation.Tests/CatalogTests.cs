using System;
using System.IO;
using System.Linq;
using Minoza.Model.DefectTypeDataSource;
using Minoza.Model.MaterialDataSource;
using Minoza.Model.Probe;
using Minoza.Model.Probe.Persistence;
using Minoza.Model.Reading;
using Minoza.Model.ReadingDataSource;
using Minoza.Start;
using Xunit;

namespace MinozaModelImplementation.Tests
{
    public class CatalogTests
    {
        [Fact]
        public void AProbeFolderListsItsProbeAndWedgeAReadOnlySourceRefusesASaveAndAUserProbeIsReadBackAtTheNextStart()
        {
            var folder = Path.Combine(Path.GetTempPath(), "Probes-" + Guid.NewGuid().ToString("N"));
            var instrumentFolder = Path.Combine(Path.GetTempPath(), "Instrument-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(folder, "S1"));
            Directory.CreateDirectory(Path.Combine(folder, "W1"));
            Directory.CreateDirectory(instrumentFolder);
            System.IO.File.WriteAllText(Path.Combine(folder, "S1", "S1;P1;;;7.xup"),
                "<ConventionalProbe><Model>P1</Model><Serie>S1</Serie><SerialNumber>7</SerialNumber><Frequency>5000000</Frequency><ElementDiameter>0.00635</ElementDiameter></ConventionalProbe>");
            System.IO.File.WriteAllText(Path.Combine(folder, "W1", ";;W1;PW1;2.xpw"), "<PhasedArrayWedge />");
            try
            {
                var probes = ProbeSourceFactory.CreateConventionalTransducerSource(folder, true);
                var wedges = ProbeSourceFactory.CreatePhasedArrayWedgeSource(folder, true);

                var probeId = Assert.Single(probes.GetIdentifiers());
                Assert.Equal("PW1", Assert.Single(wedges.GetIdentifiers()).WedgeIdentifier.Model);
                Assert.True(probes.TryGet(probeId, out var probe, out _));
                Assert.Equal("P1", probe.Pulser.Model);
                Assert.Equal(5.0, probe.Pulser.InspectionFrequency, 6);
                Assert.Throws<NotSupportedException>(() => probes.Add(probe, true));

                // Through the program's start: a probe saved in the user catalog lands in
                // User/<serie>/ and the next start on the same folder reads it back; the read-only
                // factory catalog refuses it and does not keep it either.
                var key = new ProbeKey(ProbeKeyType.Probe, "V4Cat", "PA32-7M5", "A17", "", "", ProbeConfigurationType.SingleLinearArray);
                using (var instrument = new Instrument(instrumentFolder, null))
                {
                    var sources = instrument.Controller.ProbeSources;
                    var saved = sources.ProbeFactory.CreateEditable(key);
                    saved.MultiElementTransducer.ProbeFrequency.Value = 7.5;
                    sources.UserSource.Add(saved);
                    Assert.Throws<NotSupportedException>(() => sources.FactorySource.Add(sources.ProbeFactory.CreateEditable(key)));
                    Assert.False(sources.FactorySource.TryGetValue(key, out _));
                }
                Assert.True(System.IO.File.Exists(Path.Combine(instrumentFolder, "User", "V4Cat", "V4Cat;PA32-7M5;;;A17.xpp")));
                using (var instrument = new Instrument(instrumentFolder, null))
                {
                    Assert.True(instrument.Controller.ProbeSources.UserSource.TryGetValue(key, out var readBack));
                    Assert.Equal(7.5, readBack.MultiElementTransducer.ProbeFrequency.Value, 6);
                }
            }
            finally
            {
                Directory.Delete(folder, true);
                Directory.Delete(instrumentFolder, true);
            }
        }

        [Fact]
        public void TheReadingsCatalogDefinesItsReadingsAndTheServiceOffersThoseTheFactoryDescribes()
        {
            var source = new ReadingSource();
            Assert.Equal(1u, source.GetReadingDefinition(ReadingType.APercent).DecimalDigits);
#pragma warning disable 618
            Assert.Equal(14, source.GetReadingDefinitionsByCategory().Single().Value.Count());
#pragma warning restore 618

            // The default phased-array group is offered every catalogued reading (the thickness
            // by its requirement, the others having none), and the descriptor factory makes each.
            using (var environment = new ModelEnvironment())
            {
                var settings = (ReadingsSettings)environment.Controller.ReadingsSettings;
                var category = Assert.Single(settings.ReadingService.GetReadingDefinitionsByCategory());
                var offered = category.Value.Select(definition => definition.Type).ToArray();
                Assert.Equal(new[] { ReadingType.APercent, ReadingType.Thickness, ReadingType.Amplitude, ReadingType.SoundPath, ReadingType.Depth, ReadingType.Material_Path, ReadingType.IW, ReadingType.GatedAmplitude, ReadingType.GatedLocation, ReadingType.SelectedAngle, ReadingType.CScanX, ReadingType.CScanY, ReadingType.CScanZ, ReadingType.ReferenceAmplitude }, offered);
                Assert.All(offered, type => Assert.Equal(type, Assert.Single(settings.ReadingDescriptorFactory.Create(type)).Type));
            }
        }

        [Fact]
        public void TheMaterialsCatalogGivesVelocitiesAndTheDefectTypesCatalogItsKeys()
        {
            var materials = new MaterialSource();
            Assert.True(materials.TryGet("Steel_Mild", out var steel, out _));
            Assert.Equal(5890, steel.Item1.LongitudinalWaveVelocity, 6);
            Assert.Equal(3240, steel.Item1.ShearWaveVelocity, 6);
            Assert.False(materials.TryGet("Unobtainium", out _, out var error));
            Assert.Equal("Key not found in file", error);

            var defectTypes = new DefectTypeSource();
            Assert.Contains("Porosity", defectTypes.GetKeys());
            Assert.True(defectTypes.Contains("Porosity"));
            Assert.True(defectTypes.TryGet("Slag_Inclusion", out var slag, out _));
            Assert.Equal("Slag inclusion", slag.Item2);
        }
    }
}
