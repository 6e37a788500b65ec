namespace BaseUtil.Net.MemoryZone
{
	/// <summary>
	/// Tag describing the Source mode of a MemoryZoneCollection
	/// </summary>
	public enum MemoryZoneCollectionSourceMode
	{
		/// <summary>
		/// Single source mode : Only one param
		/// </summary>
		SingleSourceMode, // Must be the default value zero
		/// <summary>
		/// Multiple source mode : Param list
		/// </summary>
		MultipleSourceMode
	}
}
