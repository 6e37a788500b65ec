// Stand-in for the maker's probe and wedge database library (ProbeWedge.IO): how a probe or wedge
// file is read. Files are the XML that XmlSerializer makes of the public properties, the form in
// which the model writes them (JunkyParser.Xml.Parser.Save).
using System.IO;
using System.Xml.Serialization;

namespace ProbeWedge.IO
{
    internal static class XmlFile
    {
        public static T Read<T>(string filePath)
        {
            using (var stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }
    }
}
