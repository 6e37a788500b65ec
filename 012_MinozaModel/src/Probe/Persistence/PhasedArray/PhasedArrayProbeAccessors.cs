/*
 * Adapts PhasedArrayProbe to ITypeAccessor for an XML store in two ways:
 * PhasedArrayProbeXmlAccessor names, reads, writes and identifies an item by its pulser, and
 * PhasedArrayWedgeXMLAccessor does the same by its wedge. Both build names with
 * XmlDataBase.MergedModelName and hand file work to PhasedArrayProbeWedgeXmlFile and Parser.Save.
 */
using JunkyParser.Xml;
using Minoza.BusinessCore.PhasedArray;

namespace Minoza.Model.Probe.Persistence.PhasedArray
{
    class PhasedArrayProbeXmlAccessor : ITypeAccessor<PhasedArrayProbe>
    {
        /// <summary>
        /// The name combines the pulser's model and user-defined identifier; the wedge accessor
        /// below uses the wedge's instead.
        /// </summary>
        public string GetName(PhasedArrayProbe item)
        {
            string model = item.Pulser.Model;
            string serialNumber = item.Pulser.UserDefinedIdentifier;

            return GetName(model, serialNumber);
        }

        public string GetName(string model, string serialNumber)
        {
            return XmlDataBase.MergedModelName(model, serialNumber);
        }

        public string GetSerie(PhasedArrayProbe item)
        {
            return item.Pulser.Serie;
        }

        public PhasedArrayProbe Read(string filePath)
        {
            return PhasedArrayProbeWedgeXmlFile.ReadPhasedArrayProbe(filePath);
        }

        public void Write(PhasedArrayProbe item, string filePath)
        {
            // Dual probes are written in the dual matrix form, all other probe types with
            // GetProbe.
            if (item.ProbeType == ProbeType.Dual)
            {
                var probe = PhasedArrayProbeWedgeXmlFile.GetDualMatrixProbe(item);
                Parser.Save(filePath, probe);
            }
            else
            {
                var probe = PhasedArrayProbeWedgeXmlFile.GetProbe(item);
                Parser.Save(filePath, probe);
            }
        }

        public ProbeIdentifier GetIdentifier(PhasedArrayProbe item)
        {
            PhasedArrayProbe ultrasoundPhasedArrayProbe;

            //For some calibrations, Transducer.UserDefinedIdentifier is null, but it must be a valid property when creating the identifier
            if (item.Pulser.UserDefinedIdentifier == null)
            {
                // The empty identifier is set on a PhasedArrayProbe constructed from item, not
                // directly on item; when the identifier is already set, item is used as it is.
                ultrasoundPhasedArrayProbe = new PhasedArrayProbe(item);
                ultrasoundPhasedArrayProbe.Pulser.UserDefinedIdentifier = "";
            }
            else
            {
                ultrasoundPhasedArrayProbe = item;
            }

            return ProbeIdentifierExtractor.GetTransducerIdentifier(ultrasoundPhasedArrayProbe);
        }
    }

    class PhasedArrayWedgeXMLAccessor : ITypeAccessor<PhasedArrayProbe>
    {
        public string GetName(PhasedArrayProbe item)
        {
            string model = item.Wedge.Model;
            string serialNumber = item.Wedge.UserDefinedIdentifier;

            return GetName(model, serialNumber);
        }


        public string GetSerie(PhasedArrayProbe item)
        {
            return item.Wedge.Serie;
        }

        public string GetName(string model, string serialNumber)
        {
            return XmlDataBase.MergedModelName(model, serialNumber);
        }

        public PhasedArrayProbe Read(string filePath)
        {
            return PhasedArrayProbeWedgeXmlFile.ReadPhasedArrayWedge(filePath);
        }

        public void Write(PhasedArrayProbe item, string filePath)
        {
            // The wedge's runtime type, not the probe type, chooses between the dual and the
            // single wedge form.
            if (item.Wedge is IPhasedArrayDualWedge)
            {
                var wedge = PhasedArrayProbeWedgeXmlFile.GetDualWedge(item.Wedge as IPhasedArrayDualWedge);
                Parser.Save(filePath, wedge);
            }
            else
            {
                var wedge = PhasedArrayProbeWedgeXmlFile.GetWedge(item);
                Parser.Save(filePath, wedge);
            }

        }

        public ProbeIdentifier GetIdentifier(PhasedArrayProbe item)
        {
            PhasedArrayProbe ultrasoundPhasedArrayProbe;

            // Same null handling as the pulser accessor, applied to the wedge identifier before
            // GetWedgeIdentifier runs.
            if (item.Wedge.UserDefinedIdentifier == null)
            {
                ultrasoundPhasedArrayProbe = new PhasedArrayProbe(item);
                ultrasoundPhasedArrayProbe.Wedge.UserDefinedIdentifier = "";
            }
            else
            {
                ultrasoundPhasedArrayProbe = item;
            }

            return ProbeIdentifierExtractor.GetWedgeIdentifier(ultrasoundPhasedArrayProbe);
        }
    }
}
