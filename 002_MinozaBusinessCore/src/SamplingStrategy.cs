using System.Xml.Serialization;
using BaseUtil.Net;

namespace Minoza.BusinessCore
{
	/// <summary>
	/// Available specific sampling strategies.
	/// </summary>
	public enum SamplingStrategy
	{
		/// <summary>
		/// Sampling decimation method, the sample selected for the transition is the last sample of the last sample period that has fully elapsed.
		/// </summary>
		Decimation,

		/// <summary>
		/// Sampling compression method, which keep the peak amplitude of the sample for the last sample period that has fully elapsed.
		/// </summary>
		Compression
	}
}
