namespace ModelSetupHistory.V1_0R31.Setup
{
	/// <summary>
	/// Serializable wrapper for key value pairs.
	/// </summary>
	/// <remarks>Usefull for serializing structures which does not fit the XmlSerializer's constructor requirements.</remarks>
	public class KeyValuePairWrapper
	{
		public string Key;
		public string Value;

		/// <summary>
		/// XmlSerializer needs a parameterless constructor to create the object when reading.
		/// </summary>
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
