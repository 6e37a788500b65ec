/*
 * Round-trips small objects through the Xml and Json parsers. A Sample is saved to a temporary
 * file and to a memory stream and parsed back from each. A data-contract JsonSample is saved to a
 * stream, decoded as UTF-8 text and parsed back from that string.
 */
using System.IO;
using System.Runtime.Serialization;
using Xunit;

namespace JunkyParser.Tests
{
    /// <summary>
    /// Public fields with no attributes; the XML test checks both Name and the int array after the
    /// round trip.
    /// </summary>
    public class Sample
    {
        public string Name;
        public int[] Values;
    }

    /// <summary>
    /// Only the fields marked DataMember belong to the data contract.
    /// </summary>
    [DataContract]
    public class JsonSample
    {
        [DataMember] public string Name;
        [DataMember] public double Gain;
    }

    public class ParserTests
    {
        [Fact]
        public void XmlRoundTripThroughFileAndStream()
        {
            var sample = new Sample { Name = "probe", Values = new[] { 1, 2, 3 } };
            string path = Path.GetTempFileName();
            // The finally block deletes the temporary file even when an assertion fails.
            try
            {
                Xml.Parser.Save(path, sample);
                var fromFile = Xml.Parser.Parse<Sample>(path);
                Assert.Equal("probe", fromFile.Name);
                Assert.Equal(new[] { 1, 2, 3 }, fromFile.Values);
            }
            finally { File.Delete(path); }

            using (var stream = new MemoryStream())
            {
                Xml.Parser.Save(stream, sample);
                // Rewinding to 0 makes Parse read what Save wrote from its first byte, not from
                // where writing stopped.
                stream.Position = 0;
                var fromStream = Xml.Parser.Parse<Sample>(stream);
                Assert.Equal(new[] { 1, 2, 3 }, fromStream.Values);
            }
        }

        [Fact]
        public void JsonRoundTrip()
        {
            using (var stream = new MemoryStream())
            {
                Json.Parser.Save(stream, new JsonSample { Name = "wedge", Gain = 12.5 });
                // MemoryStream.ToArray copies the whole buffer whatever Position is, so no rewind
                // is needed before decoding.
                string json = System.Text.Encoding.UTF8.GetString(stream.ToArray());
                var parsed = Json.Parser.ParseString<JsonSample>(json);
                Assert.Equal("wedge", parsed.Name);
                Assert.Equal(12.5, parsed.Gain);
            }
        }
    }
}
