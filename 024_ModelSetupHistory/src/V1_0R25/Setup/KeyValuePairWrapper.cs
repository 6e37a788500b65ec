namespace ModelSetupHistory.V1_0R25.Setup
{
    /// <summary>
    /// Plain key and value strings; both stay null after the parameterless constructor.
    /// </summary>
    public class KeyValuePairWrapper
    {
        public string Key;
        public string Value;

        public KeyValuePairWrapper()
        {
            // Needs to a be parameterless constructor for serialization
        }

        public KeyValuePairWrapper(string key, string value)
        {
            Key = key;
            Value = value;
        }
    }
}
