namespace Minoza.DataLayerToolbox.Tools
{
	/// <summary>
	/// Constants
	/// </summary>
	public static class Constants
	{
		/// <summary>
		/// Max amount of GPU buffers
		/// </summary>
		public const int GPU_BUFFER_MAX_COUNT = 4;

		/// <summary>
		/// Min amount of GPU buffers
		/// </summary>
		public const int GPU_BUFFER_MIN_COUNT = GPU_BUFFER_MAX_COUNT - 1;

		/// <summary>
		/// Max of cycles in a bunch
		/// </summary>
		public const int CYCLE_MAX_COUNT_IN_BUNCH = 800;
	}
}
