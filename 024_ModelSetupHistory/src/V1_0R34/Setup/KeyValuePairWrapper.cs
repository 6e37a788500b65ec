/*
 * Holds one string key and one string value; the parameterless constructor leaves both null.
 */
namespace ModelSetupHistory.V1_0R34.Setup
{
    public class KeyValuePairWrapper
    {
        public string Key;
        public string Value;

        public KeyValuePairWrapper()
        {
        }

        public KeyValuePairWrapper(string key, string value)
        {
            Key = key;
            Value = value;
        }
    }
}
