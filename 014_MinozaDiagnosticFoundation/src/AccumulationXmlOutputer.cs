/*
 * Writes the batch handed over by the base class to one file as a single XmlSerializer document
 * per call.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace Minoza.DiagnosticFoundation
{
    /// <summary>
    /// Writes the accumulations to an XML file, replacing its previous content.
    /// </summary>
    public class AccumulationXmlOutputer : AccumulationOutputer
    {
        private readonly string _filePath;

        public AccumulationXmlOutputer(string filePath, AccumulationCollection accumulations) : base(accumulations)
        {
            _filePath = filePath;
        }

        protected override void Write(List<Accumulation> accumulations)
        {
            // Passing false truncates the file, so each call replaces the previous document. The
            // using block closes the writer even if serialization throws.
            using (var writer = new StreamWriter(_filePath, false))
                new XmlSerializer(typeof(List<Accumulation>)).Serialize(writer, accumulations);
        }
    }
}
