/*
 * Maps a conventional probe to XML storage using only its Pulser data: naming it, giving its serie
 * and deriving its identifier. Read loads the probe part of an XML file into a new
 * ConventionalProbe. Write converts the item back to the file model and saves it to the path.
 */
using JunkyParser.Xml;

using Minoza.BusinessCore.Conventional;

namespace Minoza.Model.Probe.Persistence.Conventional
{
    internal class ConventionalProbeXmlAccessor : ITypeAccessor<ConventionalProbe>
    {
        public string GetSerie(ConventionalProbe item)
        {
            return item.Pulser.Serie;
        }

        public string GetName(ConventionalProbe item)
        {
            return GetName(item.Pulser.Model, item.Pulser.UserDefinedIdentifier);
        }

        /// <summary>
        /// GetName(item) passes the user-defined identifier as the second argument.
        /// </summary>
        public string GetName(string model, string serialNumber)
        {
            return XmlDataBase.MergedModelName(model, serialNumber);
        }

        public ConventionalProbe Read(string filePath)
        {
            IConventionalProbe conventionalProbeXmlFile = ConventionalProbeWedgeXmlFile.ReadConventionalProbe(filePath);
            ConventionalProbe readItem = new ConventionalProbe(conventionalProbeXmlFile);

            return readItem;
        }

        public void Write(ConventionalProbe item, string filePath)
        {
            ProbeWedge.IO.ConventionalProbe probeItem = ConventionalProbeWedgeXmlFile.GetProbe(item);
            Parser.Save(filePath, probeItem);
        }

        public ProbeIdentifier GetIdentifier(ConventionalProbe item)
        {
            ConventionalProbe transducerWithoutUserDefinedIdentifier = item;
            // A null user-defined identifier is set to an empty string on a new ConventionalProbe
            // built from the item before extraction. Otherwise the item is used as it is.
            if (item.Pulser.UserDefinedIdentifier == null)
            {
                transducerWithoutUserDefinedIdentifier = new ConventionalProbe(item);
                transducerWithoutUserDefinedIdentifier.Pulser.UserDefinedIdentifier = "";
            }

            return ProbeIdentifierExtractor.GetTransducerIdentifier(transducerWithoutUserDefinedIdentifier);
        }
    }
}
