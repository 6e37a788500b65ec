/*
 * Holds a string key and a string value as public fields; the parameterless constructor leaves
 * both null.
 */
namespace ModelSetupHistory.V1_0R27.Setup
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
            Key   = key;
            Value = value;
        }
    }
}
