/*
 * Pairs a string key with a string value in a plain class that XmlSerializer can read and write.
 */
using System.Xml.Serialization;

namespace ModelSetupHistory.V1_0R35.Setup
{
    public class KeyValuePairWrapper
    {
        public string Key;
        public string Value;

        public KeyValuePairWrapper() { }

        public KeyValuePairWrapper(string key, string value)
        {
            Key = key;
            Value = value;
        }
    }
}
