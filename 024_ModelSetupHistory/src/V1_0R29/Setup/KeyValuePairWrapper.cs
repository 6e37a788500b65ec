/*
 * Pairs a string key with a string value; the empty constructor leaves both null, and the other
 * one sets both.
 */
namespace ModelSetupHistory.V1_0R29.Setup
{
    public class KeyValuePairWrapper
    {
        public KeyValuePairWrapper()
        {
        }

        public KeyValuePairWrapper(string key, string value)
        {
            this.Key = key;
            this.Value = value;
        }

        public string Key;

        public string Value;
    }
}
