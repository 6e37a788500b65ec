using System;
using System.Globalization;
using System.IO;
using BaseUtil.Net.MemoryZone;
using Minoza.DataComponent;
using Minoza.DataComponent.RawCycleStream;
using Minoza.DataComponent.RawData;
using Minoza.DataLayerToolbox.Data;
using Minoza.FileAccess.X3File;
using Minoza.FileAccess.Export.Converters;
using Minoza.Model.File.Export;
using BaseUtil.Net.Unit;

namespace Minoza.FileAccess.Export
{
    /// <summary>
    /// Data exporter for BScan from X3 file into CSV file
    /// </summary>
    class BscanToCsv : XscanToCsv
    {
        private float _gainFactorPercent;

        protected override void OnBeforeExportData(IX3File sourceFile, StreamWriter destinationFile)
        {
            destinationFile.WriteLine();
        }

        public void SetGainFactorPercent(double softGainInDecibels)
        {
            // Must be called before export; otherwise the factor stays 0 and every amplitude is
            // written as 0.
            _gainFactorPercent = ConvertDecibelsToAmplitudeRatio(softGainInDecibels);
        }


        private static float ConvertDecibelsToAmplitudeRatio(double softGainInDecibels)
        {
            var converter = new UnitConverter<double>(UnitType.AmplitudeRatio, UnitType.Decibel);
            return (float)converter.Convert(softGainInDecibels);
        }

        #region Export 1D data
        protected override void OnExport1DData(IX3File sourceFile, StreamWriter destinationFile)
        {
            var indexMin = sourceFile.GetPositionMin();
            var indexMax = sourceFile.GetPositionMax();
            long scanaxisHead = indexMin.Index[0];
            long scanaxisTail = indexMax.Index[0];

            var aScansCount = GetAScansCount(sourceFile, ContextIdMax);
            var patchSize = sourceFile.GetPatchSize();

            // The range is widened to include position 0 and the whole patch, so positions without
            // data are written as no-data lines.
            scanaxisHead = Math.Min(0, scanaxisHead);
            scanaxisTail = Math.Max(patchSize[0] - 1, scanaxisTail);

            // Contexts are written from highest to lowest, one line per context and scan position.
            for(var vpa = ContextIdMax; vpa >= ContextIdMin; --vpa)
            {
                for(var scanaxis = scanaxisHead; scanaxis <= scanaxisTail; ++scanaxis)
                {
                    transform(destinationFile, sourceFile, vpa, scanaxis, aScansCount);
                }
            }
        }

        private void transform(StreamWriter destinationFile, IX3File sourceFile, int vpa, long scanaxis, uint aScansCount)
        {
            IRawCycleData cycle;
            var position = new Position(scanaxis);
            var positionStatus = sourceFile.ReadAt(position, out cycle);

            if(positionStatus == PositionStatus.PositionInUse)
            {
                ExportOneContext(destinationFile, vpa, cycle);
    
            }
            else
            {
                // Keeps one line per position with the same column count as a real A-scan, so rows
                // stay aligned.
                WriteNoDataLine(destinationFile, aScansCount);
            }
        }

        private void ExportOneContext(TextWriter destinationFile, int contextId, IRawCycleData cycle)
        {
            var sampleConverter = SampleConverter.CreateNewFromDescriptor(cycle.Descriptor.AscanDescriptors.DiscreteMemoryZones[contextId][0], AmplitudeMultiplier);
            var rawAmplitudes = cycle.AscanAmplitude16.DiscreteReadOnlyMemoryZones[contextId];

            for(var i = 0; i < rawAmplitudes.Count; ++i)
            {
                var amplitude = sampleConverter.ToFloat(rawAmplitudes[i]) * _gainFactorPercent;
                // Invariant formatting with two decimals and no group separator keeps the
                // tab-separated output the same on every culture.
                var formattedAmplitude = amplitude.ToString("N", CreateNumberFormat(2));
                destinationFile.Write(formattedAmplitude);
                if(i != rawAmplitudes.Count - 1)
                {
                    destinationFile.Write('\t');
                }
            }

            destinationFile.WriteLine();
        }
        #endregion Export 1D data

        #region Export 2D data
        protected override void OnExport2DData(IX3File sourceFile, StreamWriter destinationFile)
        {
            var indexMin = sourceFile.GetPositionMin();
            var indexMax = sourceFile.GetPositionMax();
            long scanaxisHead = indexMin.Index[0];
            long scanaxisTail = indexMax.Index[0];
            long indexaxisHead = indexMin.Index[1];
            long indexaxisTail = indexMax.Index[1];

            long remainder;
            // The index span must be a whole multiple of the context count, because each step
            // below moves by VpaCount rows.
            Math.DivRem(indexaxisTail - indexaxisHead, VpaCount, out remainder);
            if(remainder != 0)
            {
                throw new Exception("Patch size is not a full multiple of Vpa quantity");
            }

            var aScansCount = GetAScansCount(sourceFile, ContextIdMax);

            var patchSize = sourceFile.GetPatchSize();

            scanaxisHead = Math.Min(0, scanaxisHead);
            scanaxisTail = Math.Max(patchSize[0] - 1, scanaxisTail);

            indexaxisHead = Math.Min(0, indexaxisHead);
            // The upper bound leaves room for the highest context id above the last stored row.
            indexaxisTail = Math.Max(patchSize[1] - ContextIdMax - 1, indexaxisTail);

            for(var indexaxis = indexaxisTail; indexaxis >= indexaxisHead; indexaxis-=VpaCount)
            {
                // Note: Underlying sourceFile data is organized in a 2D grid where
                // scanaxis (aka x-axis) has upto 4k items and indexaxis (aka y-axis) has thousands/hundred-thousands items.
                // The CSV export expects all Vpa in one single lines, followed by the next
                // scanaxis. Therefore, we need to read all Vpa for the same scanaxis position,
                // i.e. for each Vpa read all scanaxis values before moving to the next Vpa.
                // And since the existing PritaTor dll doesn't easily support random access to source file
                // in such manner (the source file's iterator is either scanaxis-first or indexaxis-first), we need to
                // read the full dataset 4 times, once for each Vpa.
                // This also is the reason for the additional Vpa loop located just below.
                for(var vpa = ContextIdMax; vpa >= ContextIdMin; --vpa)
                {
                    for(var scanaxis = scanaxisHead; scanaxis <= scanaxisTail; ++scanaxis)
                    {
                        transform(destinationFile, sourceFile, vpa, scanaxis, indexaxis, aScansCount);
                    }
                }
            }

        }

        private void transform(StreamWriter destinationFile, IX3File sourceFile, int vpa, long scanaxis, long indexaxis, uint aScansCount)
        {
            // CSV file needs amplitudes regardless of the dataKind
            IRawCycleData cycle = null;
            var position = new Position(scanaxis, indexaxis);
            var positionStatus = sourceFile.ReadAt(position, out cycle);

            if(positionStatus == PositionStatus.PositionInUse)
            {
                ExportOneContext(destinationFile, vpa, cycle);
            }
            else
            {
                WriteNoDataLine(destinationFile, aScansCount);
            }
        }
        #endregion Export 2D data

        private static uint GetAScansCount(IX3FileReader sourceFile, int contextId)
        {
            var indexMin = sourceFile.GetPositionMin();
            IRawCycleData cycle;
            // The sample count is taken from the first position and highest context and applied to
            // every no-data line; the read status is not checked.
            sourceFile.ReadAt(indexMin, out cycle);
            return cycle.Descriptor.AscanDescriptors.DiscreteMemoryZones[contextId][0].SampleQuantity;
        }

        private static void WriteNoDataLine(TextWriter destinationFile, uint aScansCount)
        {
            for (uint i = 0; i < aScansCount; i++)
            {
                string text = NoDataStatus();
                destinationFile.Write(text);
                if (i != aScansCount - 1)
                {
                    destinationFile.Write('\t');
                }
            }

            destinationFile.WriteLine();
        }

        /// <summary>
        /// Creates a new <see cref="NumberFormatInfo"/> instance with specified number of digit after the decimal point.
        /// </summary>
        /// <param name="numberOfDigits">Number of digits.</param>
        /// <returns>A new instance of <see cref="NumberFormatInfo"/>.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        private static NumberFormatInfo CreateNumberFormat(int numberOfDigits = 2)
        {
            // Cloned because the invariant culture's format is read-only.
            var amplitudeNumberFormat = (CultureInfo.InvariantCulture.NumberFormat.Clone() as NumberFormatInfo);
            amplitudeNumberFormat.NumberDecimalSeparator = ".";
            amplitudeNumberFormat.NumberDecimalDigits = numberOfDigits;
            amplitudeNumberFormat.NumberGroupSeparator = string.Empty;
            return amplitudeNumberFormat;
        }

    }
}
