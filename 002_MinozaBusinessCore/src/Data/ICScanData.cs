using BaseUtil.Net.Data;
using Minoza.Model.Data;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.Data
{
    /// <summary>
    /// CScan data
    /// </summary>
	public interface ICScanData : IUltrasoundData
	{
        /// <summary>
        /// Is in detection state
        /// </summary>
        bool IsDetected { get; }

        /// <summary>
        /// Is in synchronization state
        /// </summary>
        bool IsSynchronized { get; }

        /// <summary>
        /// Cscan cell is over the maximum threshold
        /// </summary>
        bool IsSaturated { get; }

        /// <summary>
        /// Cscan is valid
        /// </summary>
        bool IsValid { get; }

        /// <summary>
        /// Cscan is out of range
        /// </summary>
        bool IsOutOfRange { get; }

        /// <summary>
        /// Is no data status
        /// </summary>
        bool IsNoData { get; }

		/// <summary>
		/// Cscan value mesure in Db
		/// </summary>
		float Value { get; }

        /// <summary>
        /// The status of reading of the transducer
        /// </summary>
        CScanDataStatus Status { get; }

        /// <summary>
        /// Provide the DataType regarding the cscan status
        /// </summary>
        DataType Type { get; }
        
        /// <summary>
        /// Gets the axis.
        /// </summary>
        IReadOnlyAxis Axis { get; }

        /// <summary>
        /// The gate start
        /// </summary>
		float GateStart { get; }

        /// <summary>
        /// The gate limit width
        /// </summary>
		float GateRange { get; }

        /// <summary>
        /// The gate threshold
        /// </summary>
		float GateThreshold { get; }

        /// <summary>
        /// The cscan measurement method
        /// </summary>
        UltrasoundPositionCorrectionType CorrectionType { get; }

        /// <summary>
        /// Creates a CScanData from the interface.
        /// </summary>
        CScanData ToData();
	}
}
