/*
 * Saves a setup with non-default values in several sections through the XML parser, parses the
 * text back, and saves the result again. Equal texts show that every saved field survived the
 * round trip. The Save helper writes into a memory stream and decodes the bytes as UTF-8, so the
 * same helper produces both texts being compared.
 */
using System.Collections.Generic;
using System.IO;
using JunkyParser.Xml;
using Minoza.Model.Setup;
using Minoza.Model.Setup.Enums;
using Minoza.Model.Setup.Layout.Scan.Descriptors;
using Xunit;

namespace MinozaModelSetup.Tests
{
    public class ModelSetupXmlTests
    {
        private static string Save(ModelSetup setup)
        {
            using (var stream = new MemoryStream())
            {
                Parser.Save(stream, setup);
                return System.Text.Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        [Fact]
        public void CurrentSetupSavesAndReadsBackUnchanged()
        {
            // Each value set here differs from its default, so a field lost in parsing would
            // change the second text.
            var setup = new ModelSetup { SaveFileName = "a" };
            setup.GeneralDisplay.CurrentLayout = LayoutType.ACC;
            setup.EncoderPresetSetup.PresetId = EncoderPresetId.Wire_Encoder;
            setup.Specimen.Pipe.Weld = new WeldSetup { HasRoot = true, WeldTemplateType = WeldTemplateType.J };
            var device = new DeviceSetup();
            // XmlSerializer reads an absent list back as an empty one, so the lists start empty.
            device.ConventionalTechnologySetup.SingleElementConnectorSetup.ProbeAssembliesSetup = new List<ProbeAssemblySetup>();
            device.PhasedArrayTechnologySetup.SingleElementConnectorSetup.ProbeAssembliesSetup = new List<ProbeAssemblySetup>();
            // CScanSources starts as an empty list for the same reason as the connector lists.
            // PaletteZoomSetups is filled through a collection initializer with one TFM aim
            // palette at zoom 2.
            device.GroupSetups.GroupSetupList.Add(new GroupSetup { ID = 2, UserName = "g", CScanSources = new List<CScanSourceSetup>(), PaletteZoomSetups = { new PaletteZoomSetup { PaletteType = PaletteType.TFMAim, Zoom = 2 } } });
            setup.DeviceSetups.Add(device);

            string saved = Save(setup);
            ModelSetup parsed;
            using (var stream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(saved)))
            {
                // Parse reads from a new stream over the UTF-8 bytes of the saved text.
                parsed = Parser.Parse<ModelSetup>(stream);
            }

            // Saving what was read gives the same document, so every saved field came back.
            Assert.Equal(saved, Save(parsed));
            // The weld template and the palette type, which sit deep in the tree, are also checked
            // directly.
            Assert.Equal(WeldTemplateType.J, parsed.Specimen.Pipe.Weld.WeldTemplateType);
            Assert.Equal(PaletteType.TFMAim, parsed.DeviceSetups[0].GroupSetups.GroupSetupList[0].PaletteZoomSetups[0].PaletteType);
        }
    }
}
