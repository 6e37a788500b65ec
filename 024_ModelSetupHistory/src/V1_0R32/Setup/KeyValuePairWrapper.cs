/*
 * A settable string key/value pair whose parameterless constructor lets XmlSerializer create it
 * when reading lists such as TraceabilityParams.
 */
namespace ModelSetupHistory.V1_0R32.Setup
{
    public class KeyValuePairWrapper
    {
        public string Key;
        public string Value;

        public KeyValuePairWrapper()
        { }

        public KeyValuePairWrapper(string key, string value)
        {
            Key = key;
            Value = value;
        }
    }
}
