/*
 * Maps a conventional probe to XML storage using only its Wedge data: naming it, giving its serie
 * and deriving its identifier. Read loads the wedge part of an XML file into a new
 * ConventionalProbe. Write converts the item to the wedge file model and saves it to the path.
 */
using JunkyParser.Xml;

using Minoza.BusinessCore.Conventional;

namespace Minoza.Model.Probe.Persistence.Conventional
{
    internal class ConventionalWedgeXmlAccessor : ITypeAccessor<ConventionalProbe>
    {
        public string GetSerie(ConventionalProbe item)
        {
            return item.Wedge.Serie;
        }

        public string GetName(ConventionalProbe item)
        {
            return GetName(item.Wedge.Model, item.Wedge.UserDefinedIdentifier);
        }

        /// <summary>
        /// GetName(item) passes the wedge's user-defined identifier as the second argument.
        /// </summary>
        public string GetName(string model, string serialNumber)
        {
            return XmlDataBase.MergedModelName(model, serialNumber);
        }

        public ConventionalProbe Read(string filePath)
        {
            IConventionalProbe conventionalWedgeXmlFile = ConventionalProbeWedgeXmlFile.ReadConventionalWedge(filePath);
            ConventionalProbe readItem = new ConventionalProbe(conventionalWedgeXmlFile);

            return readItem;
        }

        public void Write(ConventionalProbe item, string filePath)
        {
            ProbeWedge.IO.ConventionalWedge wedgeItem = ConventionalProbeWedgeXmlFile.GetWedge(item);
            Parser.Save(filePath, wedgeItem);
        }

        public ProbeIdentifier GetIdentifier(ConventionalProbe item)
        {
            ConventionalProbe wedgeWithoutUserDefinedIdentifier = item;
            // A null wedge identifier is set to an empty string on a new ConventionalProbe built
            // from the item before extraction. Otherwise the item itself is used.
            if (item.Wedge.UserDefinedIdentifier == null)
            {
                wedgeWithoutUserDefinedIdentifier = new ConventionalProbe(item);
                wedgeWithoutUserDefinedIdentifier.Wedge.UserDefinedIdentifier = "";
            }

            return ProbeIdentifierExtractor.GetWedgeIdentifier(wedgeWithoutUserDefinedIdentifier);
        }
    }
}
