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
                var setup = environment.Controller.ExtractFullSetup();
                var business = setup.Business.DeviceSetups[0].ContextGroupSetups;
                var model = setup.Model.DeviceSetups[0].GroupSetups.GroupSetupList;

                string json = DomainSetupSerializer.Serialize(DomainSetupConverter.Convert(setup, "3.3.0", false, null, null, null));

                Assert.StartsWith("{\n  \"version\": \"3.3.0\",", json.Replace("\r\n", "\n"));
                var domain = JObject.Parse(json);
                Assert.Equal(DomainSetupConverter.GeneralMappingScenario, (string)domain["scenario"]);
                var probeIds = domain["probes"].Select(probe => (uint)probe["id"]).ToList();
                Assert.NotEmpty(probeIds);

                var groups = (JArray)domain["groups"];
                Assert.Equal(business.Count, groups.Count);
                for (int i = 0; i < groups.Count; i++)
                {
                    var group = groups[i];
                    var paut = group["paut"];
                    Assert.Equal(model[i].UserName ?? model[i].AutoName, (string)group["name"]);
                    Assert.Contains((uint)paut["pulseEcho"]["probeId"], probeIds);
                    Assert.Equal("Transversal", (string)paut["waveMode"]);

                    // Times are written in seconds, the setup keeps them in picoseconds.
                    var beams = (JArray)paut["beams"];
                    Assert.Equal(business[i].ContextSetups.Count, beams.Count);
                    Assert.Equal(business[i].ProgrammedAScanRange * 1e-12, (double)beams[0]["ascanLength"], 15);
                    Assert.True((double)beams[0]["ascanLength"] > 0);
                    var gateA = paut["gates"].Single(gate => (string)gate["name"] == "Gate A");
                    Assert.Equal(beams.Count, ((JArray)gateA["starts"]).Count);
                    Assert.Equal(business[i].ContextSetups[0].GateSetups[(int)(uint)gateA["id"]].Start * 1e-12, (double)gateA["starts"][0], 15);

                    var ascan = group["dataset"]["ascan"];
                    Assert.Equal($"/Domain/DataGroups/{i}/Datasets/0/Amplitude", (string)ascan["amplitude"]["path"]);
                    Assert.Equal($"/Domain/DataGroups/{i}/Datasets/0/Status", (string)ascan["status"]["path"]);
                    Assert.Equal(new[] { "U", "UBeam", "Ultrasound" }, ascan["amplitude"]["dimensions"].Select(dimension => (string)dimension["axis"]));
                }
            }
        }
    }
}
