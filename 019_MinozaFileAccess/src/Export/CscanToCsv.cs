/*
 * Writes C-scan data from an X3 file as a tab-separated grid. The first line is a header of
 * scan-axis positions, followed by one row per context in 1D or one row per index-axis cell in 2D,
 * each row starting with an index-axis label. OnBeforeExportData must run first because it builds
 * the shared _converter that formats the header, the row labels and every cell. A position with no
 * cycle in use gets the no-data status text instead of a value. Both export paths and the header
 * widen the scan range to cover at least 0 through patch size minus one, so the columns line up.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Minoza.DataComponent;
using Minoza.DataComponent.RawCycleStream;
using Minoza.DataComponent.RawData;
using Minoza.FileAccess.X3File;
using BaseUtil.Net.Unit;
using Minoza.DataComponent.ProcessConfiguration;
using Minoza.FileAccess.Export.Converters;
using Minoza.Model.Tool;
using Minoza.Model.File.Export;
using BaseUtil.Net.MemoryZone;

namespace Minoza.FileAccess.Export
{
    /// <summary>
    /// Data exporter for CScan from X3 file into CSV file
    /// </summary>
    class CscanToCsv : XscanToCsv
    {
        /// <summary>
        /// Chosen by CreateConverter from the gate settings; it stays null until OnBeforeExportData
        /// runs.
        /// </summary>
        private ConverterBase _converter;
        public GateParameters FirstGate { get; set; }
        public GateParameters SecondGate { get; set; }
        public IPositionConverter SecondToDistance { get; set; }
        /// <summary>
        /// Keyed by absolute context id; when set, each row pushes its angle into SecondToDistance
        /// before its cells are converted.
        /// </summary>
        public Dictionary<int, double> ContextAngles { get; set; }

        protected override void OnBeforeExportData(IX3File sourceFile, StreamWriter destinationFile)
        {
            // Must come before the header, which formats its values through _converter.
            CreateConverter();
            WriteScanAxisHeader(sourceFile, destinationFile);
        }

        #region Export 1D data
        protected override void OnExport1DData(IX3File sourceFile, StreamWriter destinationFile)
        {
            var indexMin = sourceFile.GetPositionMin();
            var indexMax = sourceFile.GetPositionMax();
            long scanaxisHead = indexMin.Index[0];
            long scanaxisTail = indexMax.Index[0];

            var indexaxis = IndexAxisEnd;
            var patchSize = sourceFile.GetPatchSize();

            // Widens the range to at least 0..patchSize[0]-1, the same range WriteScanAxisHeader
            // uses, so each row has one cell per header column.
            scanaxisHead = Math.Min(0, scanaxisHead);
            scanaxisTail = Math.Max(patchSize[0] - 1, scanaxisTail);

            for(var contextId = ContextIdMax; contextId >= ContextIdMin; --contextId)
            {
                // In degrees with known angles, the label is the context's angle; otherwise it is
                // a running value that starts at IndexAxisEnd and drops one resolution step per
                // row, e.g. end 20 and resolution 5 give 20, 15, 10.
                destinationFile.Write(_converter.IndexAxisToString(IndexAxisUnit == UnitType.Degree && ContextAngles != null ? ContextAngles[contextId] : indexaxis));
                destinationFile.Write('\t');
                if(ContextAngles != null)
                {
                    SecondToDistance?.SetAngle(ContextAngles[contextId]);
                }
                indexaxis -= IndexAxisResolution;

                for(var scanaxis = scanaxisHead; scanaxis <= scanaxisTail; ++scanaxis)
                {
                    var position = new Position(scanaxis);

                    IRawCycleData cycle;
                    var positionStatus = sourceFile.ReadAt(position, out cycle);
                    if(positionStatus == PositionStatus.PositionInUse)
                    {
                        ExportOneContext(destinationFile, contextId, cycle);
                    }
                    else
                    {
                        destinationFile.Write(NoDataStatus());
                    }

                    // The separator goes only between cells, so rows have no trailing tab.
                    if(scanaxis != scanaxisTail)
                    {
                        destinationFile.Write('\t');
                    }
                }

                destinationFile.WriteLine();
            }
        }
        #endregion Export 1D data

        #region Export 2D data

        protected override void OnExport2DData(IX3File sourceFile, StreamWriter destinationFile)
        {
            var indexMin = sourceFile.GetPositionMin();
            var indexMax = sourceFile.GetPositionMax();
            long scanaxisHead = indexMin.Index[0];
            long scanaxisTail = indexMax.Index[0];
            long indexaxisTail = indexMin.Index[1];
            // The head is computed from the unclamped minimum index, before the tail is clamped to
            // at most 0 below.
            long indexaxisHead = indexaxisTail + IndexAxisCellQuantity - 1;
            int vpaQuantity = ContextIdMax - ContextIdMin + 1;

            var patchSize = sourceFile.GetPatchSize();

            scanaxisHead = Math.Min(0, scanaxisHead);
            scanaxisTail = Math.Max(patchSize[0] - 1, scanaxisTail);

            indexaxisTail = Math.Min(0, indexaxisTail);
            // Rows run from the highest index cell down to the tail.
            for(long indexaxis = indexaxisHead; indexaxis >= indexaxisTail; --indexaxis)
            {
                // Must split modulo first and divide second to avoid negative values, floor division for positive values
                int contextId = (int)((indexaxis - indexaxisTail) % vpaQuantity);
                // Rounds the cell down to the first cell of its group of vpaQuantity cells; with 4
                // contexts and tail 0, cell 6 gives contextId 2 and offset 4, so the cycle is read
                // at index position 4.
                long regionNumberOffset = (indexaxis - indexaxisTail) / vpaQuantity * vpaQuantity;

                // The label is the raw cell number times the resolution, with no IndexAxisStart
                // offset.
                double indexaxisValue = indexaxis * IndexAxisResolution;
                destinationFile.Write(_converter.IndexAxisToString(indexaxisValue));
                destinationFile.Write('\t');
                if(ContextAngles != null)
                {
                    // Angles are keyed by absolute id, so the relative contextId is shifted by
                    // ContextIdMin.
                    SecondToDistance?.SetAngle(ContextAngles[ContextIdMin + contextId]);
                }

                for(long scanaxis = scanaxisHead; scanaxis <= scanaxisTail; ++scanaxis)
                {
                    // Every context of a group is read from the one cycle stored at the group's
                    // first cell.
                    var position = new Position(scanaxis, regionNumberOffset);

                    IRawCycleData cycle;
                    var positionStatus = sourceFile.ReadAt(position, out cycle);
                    if(positionStatus == PositionStatus.PositionInUse)
                    {
                        ExportOneContext(destinationFile, contextId, cycle);
                    }
                    else
                    {
                        destinationFile.Write(NoDataStatus());
                    }

                    if(scanaxis != scanaxisTail)
                    {
                        destinationFile.Write('\t');
                    }
                }

                destinationFile.WriteLine();
            }
        }
        #endregion Export 2D data

        #region toString single context
        private void ExportOneContext(TextWriter destinationFile, int contextId, IRawCycleData cycle)
        {
            // Takes this context's C-scan descriptors and raw values and lets the converter format
            // them as one cell's text.
            IMemoryZoneCollection<CscanDescriptor> descriptorPerContext = cycle.Descriptor.RawCscanDescriptorPerContext();
            IMemoryZoneCollection<RawCScan> rawCscanPerContext = cycle.RawCscanPerContext();
            IMemoryZone<CscanDescriptor> descriptors = descriptorPerContext.DiscreteMemoryZones[contextId];
            IMemoryZone<RawCScan> rawCscans = rawCscanPerContext.DiscreteMemoryZones[contextId];

            string text = _converter.Convert(descriptors, rawCscans);
            destinationFile.Write(text);
        }
        #endregion toString single context

        #region helpers

        private void CreateConverter()
        {
            // A second gate selects thickness output; otherwise the first gate's data type picks
            // amplitude or position, so FirstGate must be set when SecondGate is null.
            if(SecondGate != null)
            {
                _converter = new ThicknessConverter(FirstGate, SecondGate, SecondToDistance, ScanAxisUnit, IndexAxisUnit);
            }
            else if(FirstGate.DataType == DataType.Amplitude)
            {
                _converter = new AmplitudeConverter(FirstGate, AmplitudeMultiplier, ScanAxisUnit, IndexAxisUnit);
            }
            else
            {
                _converter = new PositionConverter(FirstGate, SecondToDistance, ScanAxisUnit, IndexAxisUnit);
            }
        }

        private void WriteScanAxisHeader(IX3FileReader sourceFile, TextWriter destinationFile)
        {
            var indexMin = sourceFile.GetPositionMin();
            var indexMax = sourceFile.GetPositionMax();
            long scanaxisHead = indexMin.Index[0];
            long scanaxisTail = indexMax.Index[0];

            var patchSize = sourceFile.GetPatchSize();

            scanaxisHead = Math.Min(0, scanaxisHead);
            scanaxisTail = Math.Max(patchSize[0] - 1, scanaxisTail);

            var indexAxisUnitHeader = ExportUtils.GetUnitText(IndexAxisUnit);
            destinationFile.Write(indexAxisUnitHeader);
            // Writes a single unit when both axes share it, otherwise index unit then " / " and
            // scan unit.
            if(IndexAxisUnit != ScanAxisUnit)
            {
                var scanAxisUnitHeader = ExportUtils.GetUnitText(ScanAxisUnit);
                destinationFile.Write(" / " + scanAxisUnitHeader);
            }
            destinationFile.Write('\t');

            // Note: Scan axis header values are float, they should be perfect multiple of resolution
            // Therefore, we no longer need to reduce floating point error
            for(var scanaxis = scanaxisHead; scanaxis <= scanaxisTail; ++scanaxis)
            {
                // The tab goes before every value except the first, keeping the header free of a
                // trailing tab.
                if(scanaxis != scanaxisHead)
                {
                    destinationFile.Write('\t');
                }

                // For example, start 10, resolution 0.5 and scanaxis 3 give 11.5.
                var value = ScanAxisStart + scanaxis * ScanAxisResolution;
                var scanaxisHeader = _converter.ScanAxisToString(value);
                destinationFile.Write(scanaxisHeader);
            }
            destinationFile.WriteLine();
        }
        #endregion helpers
    }
}
