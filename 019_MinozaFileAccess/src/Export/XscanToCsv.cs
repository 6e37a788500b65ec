using System;
using System.IO;
using BaseUtil.Net.Unit;
using Minoza.DataComponent;
using Minoza.FileAccess.Export.Converters;
using Minoza.FileAccess.X3File;
using Minoza.Model.File.Export;

namespace Minoza.FileAccess.Export
{
    /// <summary>
    /// Data exporter for 1D or 2D Xscan from X3 file into CSV file
    /// </summary>
    internal abstract class XscanToCsv
    {
        public int AmplitudeMultiplier
        {
            get;
            set;
        }

        public int ContextIdMin
        {
            get;
            set;
        }

        public int ContextIdMax
        {
            get;
            set;
        }

        public int VpaCount
        {
            get { return ContextIdMax - ContextIdMin + 1; }
        }

        /// <summary>
        /// Scan axis unit
        /// </summary>
        public UnitType ScanAxisUnit
        {
            get; set;
        }

        /// <summary>
        /// Scan axis start
        /// </summary>
        public double ScanAxisStart
        {
            get; set;
        }
        /// <summary>
        /// Scan axis end
        /// </summary>
        public double ScanAxisEnd
        {
            get; set;
        }
        /// <summary>
        /// Scan axis resolution
        /// </summary>
        public double ScanAxisResolution
        {
            get; set;
        }
        /// <summary>
        /// Scan axis nbr pt
        /// </summary>
        public int ScanAxisCellQuantity
        {
            get; set;
        }

        /// <summary>
        /// Index axis unit
        /// </summary>
        public UnitType IndexAxisUnit
        {
            get; set;
        }

        /// <summary>
        /// Index axis start
        /// </summary>
        public double IndexAxisStart
        {
            get; set;
        }
        /// <summary>
        /// Index axis end
        /// </summary>
        public double IndexAxisEnd
        {
            get; set;
        }
        /// <summary>
        /// Index axis resolution
        /// </summary>
        public double IndexAxisResolution
        {
            get; set;
        }
        /// <summary>
        /// Index axis nbr pt
        /// </summary>
        public int IndexAxisCellQuantity
        {
            get; set;
        }

        /// <summary>
        /// Converts Xscan data from X3 file into CSV file
        /// </summary>
        /// <param name="sourceFile">The X3 file to export</param>
        /// <param name="destinationFile">The CSV file to create</param>
        public void ExportToCsv(IX3File sourceFile, StreamWriter destinationFile)
        {
            // Check parameters validity before proceeding to conversion
            if (!ValidateInput(sourceFile))
            {
                // A file without data yields an empty export with no header, rather than an error.
                return;
            }

            OnBeforeExportData(sourceFile, destinationFile);

            ExportData(sourceFile, destinationFile);
        }

        /// <summary>
        /// Validates export parameters before proceeding to the actual conversion.
        /// </summary>
        /// <returns>Returns false if the export should be aborted.</returns>
		protected virtual bool ValidateInput(IX3File sourceFile)
		{
            if (!sourceFile.HasData)
            {
                return false;
            }

			// Values at or below float epsilon count as zero, since the resolutions are used as
			// divisors and step sizes.
			if(ScanAxisResolution <= float.Epsilon)
			{
				throw new Exception(string.Format("Invalid {0}: {1}", "ScanAxisResolution", this.ScanAxisResolution));
			}
			if(ScanAxisStart > ScanAxisEnd)
			{
				throw new Exception("ScanAxisStart should be <= ScanAxisEnd");
			}

			if(IndexAxisResolution <= float.Epsilon)
			{
				throw new Exception(string.Format("Invalid {0}: {1}", "IndexAxisResolution", this.IndexAxisResolution));
			}
			if(IndexAxisStart > IndexAxisEnd)
			{
				throw new Exception("IndexAxisStart should be <= IndexAxisEnd");
			}

			return true;
		}

        /// <summary>
        /// Exports X3 patch data to CSV file in case of 1D or 2D Xscan.
        /// </summary>
        /// <param name="sourceFile">The X3 file to export</param>
        /// <param name="destinationFile">The CSV file to create</param>
        private void ExportData(IX3File sourceFile, StreamWriter destinationFile)
        {
            var indexMin = sourceFile.GetPositionMin();
            // Only the dimension of the minimum position is checked; the whole file is assumed to
            // share it.
            if(indexMin.Dimension == PositionDimension.OneDimension)
            {
                OnExport1DData(sourceFile, destinationFile);
            }
            else if(indexMin.Dimension == PositionDimension.TwoDimension)
            {
                OnExport2DData(sourceFile, destinationFile);
            }
            else
            {
                throw new Exception($"Unsupported dimension {indexMin.Dimension}");
            }
        }

        protected abstract void OnBeforeExportData(IX3File sourceFile, StreamWriter destinationFile);
        protected abstract void OnExport1DData(IX3File sourceFile, StreamWriter destinationFile);
        protected abstract void OnExport2DData(IX3File sourceFile, StreamWriter destinationFile);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        protected static string NoDataStatus() => ConverterBase.StatusToString(16u);
    }
}
