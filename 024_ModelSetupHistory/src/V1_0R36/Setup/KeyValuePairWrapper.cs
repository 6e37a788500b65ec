/*
 * Holds a string key and a string value; the empty constructor leaves both null, while the other
 * constructor sets both.
 */
using System;

namespace ModelSetupHistory.V1_0R36.Setup
{
    public class KeyValuePairWrapper
    {
        public String Key;

        public String Value;

        public KeyValuePairWrapper() { }

        public KeyValuePairWrapper(String key, String value)
        {
            this.Key = key;
            this.Value = value;
        }
    }
}
