using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.Data
{
    /// <summary>
    /// CScan data
    /// </summary>
    public interface IMutableCScanData
	{
        /// <summary>
        /// Cscan value measure in Db
        /// </summary>
        float Value { get; set; }

        /// <summary>
        /// The status of reading of the transducer
        /// </summary>
        CScanDataStatus Status { get; set; }
	}
}
