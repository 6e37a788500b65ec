/*
 * Converts a foundation status into a business C-scan status, copying detection, saturation,
 * synchronization, range and no-data flags while always clearing missed and cleared.
 */
using OfsStatus = UltrasoundFoundation.Data.Status;
using Minoza.BusinessCore.Data;

namespace Minoza.BusinessCore.Helpers.CoreDataHelpers
{
	static class DataComponentStatusExtensions
	{
		public  static CScanDataStatus ToBusinessStatus(this OfsStatus status)
		{
			return new CScanDataStatus(
				isDetected: status.IsDetected,
				isSaturated: status.IsSaturated,
				isSynchronized: status.IsSynchronized,
				isOutOfRange: status.IsOutOfRange,
				isMissed: false,
				isCleared: false,
				isNoData: status.IsNoData
			);
		}
	}
}
