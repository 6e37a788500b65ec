/*
 * Exercises the probe, wedge, reading, material and defect-type catalogs, both on their own and
 * through the controller that a program start or a ModelEnvironment builds. File-based tests write
 * probe files into fresh temporary folders and delete those folders in a finally block.
 * Environment and Instrument objects are disposed by using blocks. Each test builds its own state,
 * so the tests do not depend on running in any order.
 */
using System;
using System.IO;
using System.Linq;
using Minoza.Model;
using Minoza.Model.DefectTypeDataSource;
using Minoza.Model.MaterialDataSource;
using Minoza.Model.Probe;
using Minoza.Model.Probe.Persistence;
using Minoza.Model.Reading;
using Minoza.Model.ReadingDataSource;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.SingleElement;
using Minoza.Start;
using Xunit;

namespace MinozaModelImplementation.Tests
{
    /// <summary>
    /// Each Fact needs no fixture; state lives only in locals, temporary folders and disposed
    /// environments.
    /// </summary>
    public class CatalogTests
    {
        /// <summary>
        /// Reads one probe and one wedge from a folder, checks that the folder-built probe source
        /// refuses Add, then saves a user probe through one Instrument and finds it again from a
        /// second Instrument on the same folder.
        /// </summary>
        [Fact]
        public void AProbeFolderListsItsProbeAndWedgeAReadOnlySourceRefusesASaveAndAUserProbeIsReadBackAtTheNextStart()
        {
            // A new GUID per run keeps concurrent or leftover runs from sharing a folder; the "N"
            // format gives the digits without dashes.
            var folder = Path.Combine(Path.GetTempPath(), "Probes-" + Guid.NewGuid().ToString("N"));
            var instrumentFolder = Path.Combine(Path.GetTempPath(), "Instrument-" + Guid.NewGuid().ToString("N"));
            // Files sit in one subfolder per serie, and their names hold the key fields separated
            // by semicolons, with empty fields left blank.
            Directory.CreateDirectory(Path.Combine(folder, "S1"));
            Directory.CreateDirectory(Path.Combine(folder, "W1"));
            Directory.CreateDirectory(instrumentFolder);
            // The frequency is written in hertz; the source reports it in megahertz, so 5000000 Hz
            // is read back as 5.0.
            System.IO.File.WriteAllText(Path.Combine(folder, "S1", "S1;P1;;;7.xup"),
                "<ConventionalProbe><Model>P1</Model><Serie>S1</Serie><SerialNumber>7</SerialNumber><Frequency>5000000</Frequency><ElementDiameter>0.00635</ElementDiameter></ConventionalProbe>");
            // The wedge file has an empty root element, so its model PW1 can only come from the
            // file name ";;W1;PW1;2.xpw".
            System.IO.File.WriteAllText(Path.Combine(folder, "W1", ";;W1;PW1;2.xpw"), "<PhasedArrayWedge />");
            try
            {
                // Both sources are given true as the second argument; the probe source made this
                // way throws NotSupportedException on Add below.
                var probes = ProbeSourceFactory.CreateConventionalTransducerSource(folder, true);
                var wedges = ProbeSourceFactory.CreatePhasedArrayWedgeSource(folder, true);

                // Assert.Single both checks that exactly one identifier is listed and returns it
                // for the lookups that follow.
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
                // The first using block disposes this instance before the file check and before
                // the second start, so the read-back has to come from disk.
                using (var instrument = new Instrument(instrumentFolder, null))
                {
                    var sources = instrument.Controller.ProbeSources;
                    var saved = sources.ProbeFactory.CreateEditable(key);
                    saved.MultiElementTransducer.ProbeFrequency.Value = 7.5;
                    sources.UserSource.Add(saved);
                    Assert.Throws<NotSupportedException>(() => sources.FactorySource.Add(sources.ProbeFactory.CreateEditable(key)));
                    Assert.False(sources.FactorySource.TryGetValue(key, out _));
                }
                // The saved path follows the key: User, then the serie, then
                // "serie;model;;;serial" with the .xpp extension.
                Assert.True(System.IO.File.Exists(Path.Combine(instrumentFolder, "User", "V4Cat", "V4Cat;PA32-7M5;;;A17.xpp")));
                using (var instrument = new Instrument(instrumentFolder, null))
                {
                    Assert.True(instrument.Controller.ProbeSources.UserSource.TryGetValue(key, out var readBack));
                    Assert.Equal(7.5, readBack.MultiElementTransducer.ProbeFrequency.Value, 6);
                }
            }
            finally
            {
                // Recursive deletes run even when an assertion fails, so no temporary folders are
                // left behind.
                Directory.Delete(folder, true);
                Directory.Delete(instrumentFolder, true);
            }
        }

        /// <summary>
        /// Saves two probes and three angle-beam wedges in the user catalog, fits them to a
        /// conventional group and then to a TOFD group, and checks what reaches the business layer.
        /// </summary>
        [Fact]
        public void AUserAngleBeamWedgeFromTheCatalogGoesOnAConventionalAndATofdGroup()
        {
            using (var environment = new ModelEnvironment())
            {
                var sources = environment.Controller.ProbeSources;
                // Local helper: it creates an editable entry, fills it, adds it, and returns the
                // entry that the user source now holds rather than the editable instance.
                IProbeData Save(ProbeKeyType type, string serie, Action<IProbeData> fill)
                {
                    var data = sources.ProbeFactory.CreateEditable(new ProbeKey(type, serie, "W01", "1", "", "", ProbeConfigurationType.SingleElement));
                    fill(data);
                    sources.UserSource.Add(data);
                    return sources.UserSource[data.ProbeKey];
                }
                // Every wedge here is 60° at 2337 velocity; only the wave type and the delay
                // differ between them.
                void Wedge(IProbeData data, WaveType wave, double delay)
                {
                    data.SingleElementWedge.WaveType.Value = wave;
                    data.SingleElementWedge.Angle.Value = 60;
                    data.SingleElementWedge.Velocity.Value = 2337;
                    data.SingleElementWedge.ProbeDelay.Value = delay;
                }
                // Both probes use the same model "W01" and serial "1"; only the serie and the key
                // type tell the five entries apart.
                var probe5 = Save(ProbeKeyType.Probe, "P5", p => { p.SingleElementPulser.ProbeFrequency.Value = 5; p.SingleElementPulser.Diameter.Value = 10; });
                var probe10 = Save(ProbeKeyType.Probe, "P10", p => p.SingleElementPulser.ProbeFrequency.Value = 10);
                var shear = Save(ProbeKeyType.Wedge, "SW60-2337", w => Wedge(w, WaveType.Shear, 5));
                var longitudinal = Save(ProbeKeyType.Wedge, "LW60", w => Wedge(w, WaveType.Longitudinal, 3));
                var receiving = Save(ProbeKeyType.Wedge, "LW60R", w => { Wedge(w, WaveType.Longitudinal, 4); w.SingleElementWedge.ReferencePoint.Value = -12; });

                // Pulse echo: the wedge is crossed twice (2 × 5 µs); then TOFD: the pulser's and
                // the receiver's wedges once each (3 + 3 µs). The refracted angle is the wedge's 60°.
                var device = environment.Controller.Devices.Items[0];
                // The group used below is taken as the device's last one, after the assembly has
                // been added.
                var assembly = device.ConventionalTechnology.Connector.AddProbeAssembly();
                var group = device.Groups.Last();
                // Beam re-reads context 0 on every call, so each assertion sees the business state
                // after the latest change.
                Minoza.BusinessCore.IContext Beam() => ((IInternalGroup)group).BusinessPhasedArrayConventionalGroup.Contexts[0];
                void Put(IProbe probe, IProbeData transducer, IProbeData wedge)
                {
                    probe.ConfiguredTransducer.Value = transducer;
                    probe.ConfiguredWedge.Value = wedge;
                    // The wedge that is set keeps the catalog key it was saved under.
                    Assert.Equal(wedge.ProbeKey, probe.ConfiguredWedge.Value.ProbeKey);
                }
                Put(assembly.Pulser, probe5, shear);
                Assert.Equal(60, Beam().BeamPositioning.RefractedAngle, 6);
                // The pulse-echo delay is 2 × 5 µs = 10.
                Assert.Equal(10, Beam().BeamDelay, 6);

                // The receiver is enabled before the technique changes to TOFD, so the Receiver
                // value is available to Put.
                assembly.HasReceiver = true;
                group.FormationSettings.Conventional.Value.InspectionTechnique.Value = InspectionTechnique.Tofd;
                Put(assembly.Pulser, probe10, longitudinal);
                Put(assembly.Receiver.Value, probe10, longitudinal);
                Assert.Equal(60, Beam().BeamPositioning.RefractedAngle, 6);
                // In TOFD the delay is 3 µs from the pulser's wedge plus 3 µs from the receiver's
                // wedge, which gives 6.
                Assert.Equal(6, Beam().BeamDelay, 6);
                // My wedges as stored, no renamed copy in the session catalog.
                Assert.DoesNotContain(sources.SpecialProbes.Keys, key => key.Model == "W01");

                // My 5 MHz receiver on its own wedge reaches BusinessCore: 5 MHz = 5e6 Hz, its
                // 4 µs = 4e-6 s, its reference -12 mm = -0.012 m.
                Put(assembly.Receiver.Value, probe5, receiving);
                var businessGroup = ((IInternalGroup)group).BusinessPhasedArrayConventionalGroup;
                // The out variable gives the business assembly that matches this group; the bool
                // result is not checked.
                environment.Core.Devices.Items[0].TryGetProbeAssembly(businessGroup, out Minoza.BusinessCore.Conventional.IConventionalProbeAssembly businessAssembly);
                var receiver = businessAssembly.ConfiguredProbeReceiver.Value;
                Assert.Equal(5e6, receiver.Pulser.ProbeFrequency, 3);
                Assert.Equal(4e-6, receiver.Wedge.Delay, 12);
                Assert.Equal(-0.012, receiver.Wedge.Offset.Primary, 9);
                // The pulser stays my 10 MHz probe on its 3 µs wedge: 10e6 Hz, 3e-6 s.
                Assert.Equal(10e6, businessAssembly.ConfiguredProbePulser.Value.Pulser.ProbeFrequency, 3);
                Assert.Equal(3e-6, businessAssembly.ConfiguredProbePulser.Value.Wedge.Delay, 12);
                // With its probes and wedges on, the TOFD group's UT channel stays in pitch-catch.
                Assert.Equal(TransceiverMode.PitchCatch, businessGroup.TransceiverMode.Value);

                // My 5 MHz probe and shear wedge exported, removed (5 - 2 = 3 listed) and imported
                // again: listed at once, as Add lists them (5), and removable again.
                var keys = new[] { probe5.ProbeKey, shear.ProbeKey };
                // ToList captures the exported entries before the removals below.
                var exported = sources.UserSource.Export(keys).ToList();
                // Each Remove must return true; two of the five entries go, which leaves 3.
                Assert.All(keys, key => Assert.True(sources.UserSource.Remove(key)));
                Assert.Equal(3, sources.UserSource.Count);
                sources.UserSource.Import(exported);
                Assert.All(keys, key => Assert.True(sources.UserSource.ContainsKey(key)));
                Assert.Equal(5, sources.UserSource.Count);
                // An imported entry can be removed like one that was added.
                Assert.True(sources.UserSource.Remove(shear.ProbeKey));
            }
        }

        /// <summary>
        /// Checks the standalone reading source, then the readings that the default environment
        /// offers.
        /// </summary>
        [Fact]
        public void TheReadingsCatalogDefinesItsReadingsAndTheServiceOffersThoseTheFactoryDescribes()
        {
            var source = new ReadingSource();
            // DecimalDigits is unsigned, hence 1u.
            Assert.Equal(1u, source.GetReadingDefinition(ReadingType.APercent).DecimalDigits);
#pragma warning disable 618
            // There is exactly one category, and it holds 14 definitions, the same count as the
            // offered list below.
            Assert.Equal(14, source.GetReadingDefinitionsByCategory().Single().Value.Count());
#pragma warning restore 618

            // The default phased-array group is offered every catalogued reading (the thickness
            // by its requirement, the others having none), and the descriptor factory makes each.
            using (var environment = new ModelEnvironment())
            {
                // The cast to ReadingsSettings reaches ReadingService and
                // ReadingDescriptorFactory.
                var settings = (ReadingsSettings)environment.Controller.ReadingsSettings;
                var category = Assert.Single(settings.ReadingService.GetReadingDefinitionsByCategory());
                var offered = category.Value.Select(definition => definition.Type).ToArray();
                // Assert.Equal on arrays compares in order, so the order in which readings are
                // offered is fixed too.
                Assert.Equal(new[] { ReadingType.APercent, ReadingType.Thickness, ReadingType.Amplitude, ReadingType.SoundPath, ReadingType.Depth, ReadingType.Material_Path, ReadingType.IW, ReadingType.GatedAmplitude, ReadingType.GatedLocation, ReadingType.SelectedAngle, ReadingType.CScanX, ReadingType.CScanY, ReadingType.CScanZ, ReadingType.ReferenceAmplitude }, offered);
                // Each offered type yields exactly one descriptor, and that descriptor has the
                // same type.
                Assert.All(offered, type => Assert.Equal(type, Assert.Single(settings.ReadingDescriptorFactory.Create(type)).Type));
            }
        }

        /// <summary>
        /// Looks entries up by key in the built-in material and defect-type sources.
        /// </summary>
        [Fact]
        public void TheMaterialsCatalogGivesVelocitiesAndTheDefectTypesCatalogItsKeys()
        {
            var materials = new MaterialSource();
            // Item1 holds the velocities: 5890 longitudinal and 3240 shear for this key.
            Assert.True(materials.TryGet("Steel_Mild", out var steel, out _));
            Assert.Equal(5890, steel.Item1.LongitudinalWaveVelocity, 6);
            Assert.Equal(3240, steel.Item1.ShearWaveVelocity, 6);
            // A missing key returns false and gives the error text instead.
            Assert.False(materials.TryGet("Unobtainium", out _, out var error));
            Assert.Equal("Key not found in file", error);

            var defectTypes = new DefectTypeSource();
            Assert.Contains("Porosity", defectTypes.GetKeys());
            Assert.True(defectTypes.Contains("Porosity"));
            // Item2 is the display name, "Slag inclusion" for the key "Slag_Inclusion".
            Assert.True(defectTypes.TryGet("Slag_Inclusion", out var slag, out _));
            Assert.Equal("Slag inclusion", slag.Item2);
        }

        /// <summary>
        /// Builds a second assembly from an existing one's setup and pulser, with null after the
        /// pulser, and checks that applying the setup leaves it without a receiver.
        /// </summary>
        [Fact]
        public void AnAssemblyBuiltWithoutAReceiverProbeTakesItsSetup()
        {
            using (var environment = new ModelEnvironment())
            {
                var device = environment.Controller.Devices.Items[0];
                // The cast to ProbeAssembly gives access to ExtractSetup and InternalPulser.
                var assembly = (ProbeAssembly)device.ConventionalTechnology.Connector.AddProbeAssembly();
                var business = environment.Core.Devices.Items[0];
                var setup = ProbeAssembly.ExtractSetup(assembly);
                // The new assembly reuses the last business probe-assembly key and the
                // controller's specimen, and it is given a no-op callback.
                var single = new ProbeAssembly("Single", (IInternalDevice)device, business.ConventionalTechnology.ProbeAssemblies.Keys.Last(), setup,
                    assembly.InternalPulser, null, business.Mechanical, _ => { }, environment.Controller.Specimen);

                // The same setup is applied after construction as well, and HasReceiver must still
                // be false.
                single.ApplySetup(setup);
                Assert.False(single.HasReceiver);
            }
        }

        /// <summary>
        /// Writes two factory probes, of 128 and 160 elements, and checks that only the one fitting
        /// the instrument is listed.
        /// </summary>
        [Fact]
        public void TheCatalogListsAPhasedArrayProbeWhoseElementsFitTheInstrumentAndNotOneWithMore()
        {
            var folder = Path.Combine(Path.GetTempPath(), "Instrument-" + Guid.NewGuid().ToString("N"));
            // Builds linear phased-array XML with elements numbered from 1 and primary indexes
            // from 0; for 2 elements that is Number 1 at index 0 and Number 2 at index 1.
            string Probe(string model, int elements) => "<PhasedArrayProbe><Type>Linear</Type><Transducer><Model>" + model + "</Model><Serie>PA</Serie><SerialNumber>1</SerialNumber><Frequency>5</Frequency><ElementQuantity>" + elements + "</ElementQuantity><Elements>"
                + string.Concat(Enumerable.Range(1, elements).Select(n => "<Element><Number>" + n + "</Number><PrimaryIndex>" + (n - 1) + "</PrimaryIndex><Enabled>true</Enabled></Element>")) + "</Elements></Transducer></PhasedArrayProbe>";
            // Factory probes go under Factory/<serie>; this serie is PA.
            Directory.CreateDirectory(Path.Combine(folder, "Factory", "PA"));
            System.IO.File.WriteAllText(Path.Combine(folder, "Factory", "PA", "PA;L128;;;1.xpp"), Probe("L128", 128));
            System.IO.File.WriteAllText(Path.Combine(folder, "Factory", "PA", "PA;L160;;;1.xpp"), Probe("L160", 160));
            try
            {
                // The start's instrument has 128 elements.
                using (var instrument = new Instrument(folder, null))
                {
                    // L128 uses exactly the 128 available elements; L160 needs 32 more and is left
                    // out.
                    var models = instrument.Controller.ProbeSources.FactorySource.Keys.Select(key => key.Model).ToList();
                    Assert.Contains("L128", models);
                    Assert.DoesNotContain("L160", models);
                }
            }
            finally
            {
                // The folder is removed even if an assertion or the start throws.
                Directory.Delete(folder, true);
            }
        }
    }
}
