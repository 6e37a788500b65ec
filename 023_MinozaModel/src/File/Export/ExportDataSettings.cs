/*
 * Shared base for export settings, holding the target path, data file name and date and an
 * amplitude multiplier fixed at construction, plus scan and index axes assigned afterwards.
 */
using System;

namespace Minoza.Model.File.Export
{
	public abstract class ExportDataSettings
	{
		public string FilePath { get; }
		public string DataFileName { get; }
		public DateTime DataFileDate { get; }
		public int AmplitudeMultiplier { get; }
		public int FirstContextId { get; private set; }
		public int LastContextId { get; private set; }
		public AxisSettings ScanAxis { get; set; }
		public AxisSettings IndexAxis { get; set; }

		protected ExportDataSettings(string filePath, string dataFileName, DateTime dataFileDate, int amplitudeMultiplier)
		{
			FilePath = filePath;
			DataFileName = dataFileName;
			DataFileDate = dataFileDate;
			AmplitudeMultiplier = amplitudeMultiplier;
		}

		/// <summary>
		/// The context ids arrive unsigned and are stored as int; calling this again replaces the
		/// earlier pair, and until it is called both read 0.
		/// </summary>
		public void InitializeDataLayerContextIdPair(uint firstContextId, uint lastContextId)
		{
			FirstContextId = (int)firstContextId;
			LastContextId = (int)lastContextId;
		}
	}
}
