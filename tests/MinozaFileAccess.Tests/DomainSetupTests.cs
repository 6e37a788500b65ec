/*
 * Converts the setup of a test model environment into domain setup documents and checks the
 * result, in the 3.3.0 form and, for times and paths, the 4.0 form. One fact traces group names,
 * probe links, beam counts, time units and dataset paths for each group; another removes a
 * conventional assembly's receiver probe while its model setup still reports one; a third
 * duplicates the only device and checks that the second group's id and paths follow its index.
 * Each fact disposes its ModelEnvironment when done.
 */
using System.Linq;
using Minoza.FileAccess.Serializers.DomainSetup;
using MinozaModelImplementation.Tests;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MinozaFileAccess.Tests
{
    public class DomainSetupTests
    {
        [Fact]
        public void TheSetupBecomesIndentedNdeJsonWithItsGroupsProbesAndDatasetPaths()
        {
            using (var environment = new ModelEnvironment())
            {
                // The setup has a business half with context groups, A-scan sizes and gates, and a
                // model half with group names; both are indexed by device 0 and group position.
                var setup = environment.Controller.ExtractFullSetup();
                var business = setup.Business.DeviceSetups[0].ContextGroupSetups;
                var model = setup.Model.DeviceSetups[0].GroupSetups.GroupSetupList;
                // Gate A from 5 µs on: the setup keeps times in tenths of a nanosecond.
                foreach (var context in business.SelectMany(group => group.ContextSetups))
                    context.GateSetups[1].Start = 50000;

                // Convert builds the 3.3.0 domain object, here with false and three nulls for its
                // remaining arguments, and Serialize writes it as JSON text.
                string json = DomainSetupSerializer.Serialize(DomainSetupConverter.Convert(setup, "3.3.0", false, null, null, null));

                // Line endings are normalized first so the check holds on any platform: two-space
                // indentation with version as the first property.
                Assert.StartsWith("{\n  \"version\": \"3.3.0\",", json.Replace("\r\n", "\n"));
                var domain = JObject.Parse(json);
                Assert.Equal(DomainSetupConverter.GeneralMappingScenario, (string)domain["scenario"]);
                // These probe ids must cover every group's pulse-echo probe checked below.
                var probeIds = domain["probes"].Select(probe => (uint)probe["id"]).ToList();
                Assert.NotEmpty(probeIds);

                var groups = (JArray)domain["groups"];
                Assert.Equal(business.Count, groups.Count);
                for (int i = 0; i < groups.Count; i++)
                {
                    var group = groups[i];
                    var paut = group["paut"];
                    // A group's name is its user name, or its auto name when no user name is set.
                    Assert.Equal(model[i].UserName ?? model[i].AutoName, (string)group["name"]);
                    Assert.Contains((uint)paut["pulseEcho"]["probeId"], probeIds);
                    Assert.Equal("Transversal", (string)paut["waveMode"]);

                    // Times are written in seconds: the A-scan is 849 points of 40 ns, 33.96 µs.
                    var beams = (JArray)paut["beams"];
                    Assert.Equal(business[i].ContextSetups.Count, beams.Count);
                    // 339600 tenths of a nanosecond is 33960 ns; divided by 849 points that gives
                    // 40 ns a point.
                    Assert.Equal((849u, 339600L), (business[i].AScanPointQuantity, business[i].ProgrammedAScanRange));
                    // In seconds, 339600 × 1e-10 = 3.396e-5, compared to 15 decimal places.
                    Assert.Equal(3.396e-5, (double)beams[0]["ascanLength"], 15);
                    var gateA = paut["gates"].Single(gate => (string)gate["name"] == "Gate A");
                    Assert.Equal(beams.Count, ((JArray)gateA["starts"]).Count);
                    // The 50000 set above is 5000 ns, so the first start reads 5e-6 s.
                    Assert.Equal(5e-6, (double)gateA["starts"][0], 15);

                    var ascan = group["dataset"]["ascan"];
                    // Dataset paths are built from the group index i.
                    Assert.Equal($"/Domain/DataGroups/{i}/Datasets/0/Amplitude", (string)ascan["amplitude"]["path"]);
                    Assert.Equal($"/Domain/DataGroups/{i}/Datasets/0/Status", (string)ascan["status"]["path"]);
                    Assert.Equal(new[] { "U", "UBeam", "Ultrasound" }, ascan["amplitude"]["dimensions"].Select(dimension => (string)dimension["axis"]));
                    // The Ultrasound axis resolution is the 40 ns point spacing expressed in
                    // seconds.
                    Assert.Equal(4e-8, (double)ascan["amplitude"]["dimensions"][2]["resolution"], 15);
                }

                // The 4.0 document reads the same times.
                var domain40 = JObject.Parse(Minoza.FileAccess.Serializers.DomainSetup40.DomainSetupSerializer.Serialize(
                    Minoza.FileAccess.Serializers.DomainSetup40.DomainSetupConverter.Convert(setup, "4.0.0-Dev", "4.0.0-Dev")));
                // $..ascanLength matches every beam length anywhere in the 4.0 document.
                Assert.All(domain40.SelectTokens("$..ascanLength"), length => Assert.Equal(3.396e-5, (double)length, 15));
                // The filter picks gate entries named Gate A and reads their first start.
                Assert.Equal(5e-6, (double)domain40.SelectTokens("$..gates[?(@.name == 'Gate A')].starts[0]").First(), 15);
            }
        }

        [Fact]
        public void AConventionalAssemblyReportingAReceiverButHoldingNoReceiverProbeGivesItsPulserProbe()
        {
            using (var environment = new ModelEnvironment())
            {
                // Adds a probe assembly to the first device's conventional connector, so the
                // converted groups end with a conventional one.
                environment.Controller.Devices.Items[0].ConventionalTechnology.Connector.AddProbeAssembly();
                var setup = environment.Controller.ExtractFullSetup();
                var assembly = setup.Business.DeviceSetups[0].ConventionalTechnology.ProbeAssemblies.Single();
                // The business assembly loses its receiver while the model flag set next still
                // says it has one.
                assembly.ProbeReceiver = null;
                setup.Model.DeviceSetups[0].ConventionalTechnologySetup.SingleElementConnectorSetup.ProbeAssembliesSetup.Single().ProbeAssemblyHasReceiver = true;

                var domain = DomainSetupConverter.Convert(setup, "3.3.0", false, null, null, null);

                // The phased-array probe and the conventional pulser; no receiver probe.
                Assert.Equal(2, domain.probes.Count);
                // The last group is the conventional one; its pulse-echo probe id must resolve to
                // a listed probe.
                var pulser = domain.probes.Single(probe => probe.id == domain.groups.Last().ut.pulseEcho.probeId);
                Assert.Equal(assembly.ProbePulser.Pulser.ModelName, pulser.model);
            }
        }

        [Fact]
        public void TheGroupsOfTwoDevicesWriteTheirDatasetsUnderTheirOwnGroupIds()
        {
            using (var environment = new ModelEnvironment())
            {
                var setup = environment.Controller.ExtractFullSetup();
                // Adding the same device setup again to both halves gives two devices with
                // identical content, so only the group index tells their groups apart.
                setup.Business.DeviceSetups.Add(setup.Business.DeviceSetups[0]);
                setup.Model.DeviceSetups.Add(setup.Model.DeviceSetups[0]);

                var group = DomainSetupConverter.Convert(setup, "3.3.0", false, null, null, null).groups[1];
                Assert.Equal(1u, group.id);
                // The second group's id 1 also appears in its dataset path.
                Assert.Equal("/Domain/DataGroups/1/Datasets/0/Amplitude", group.dataset.ascan.amplitude.path);
                var group40 = Minoza.FileAccess.Serializers.DomainSetup40.DomainSetupConverter.Convert(setup, "4.0.0", "4.0.0").groups[1];
                // The 4.0 converter writes the same path without the leading slash and keeps it on
                // the group's first dataset.
                Assert.Equal("Domain/DataGroups/1/Datasets/0/Amplitude", group40.datasets[0].path);
            }
        }
    }
}
