/*
 * A mutable pair of strings. It has a public parameterless constructor, which XmlSerializer needs
 * to create instances when reading the trace list.
 */
namespace ModelSetupHistory.V1_0R33.Setup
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
			this.Key = key;
			this.Value = value;
		}
	}
}
