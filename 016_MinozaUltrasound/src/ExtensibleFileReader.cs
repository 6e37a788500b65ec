/*
 * Opens an inspection data file and reads its setup and raw cycle data. A legacy .opd file is
 * first converted into a temporary .odat file, and that copy is read instead. The constructor
 * opens the file with HDF5 for .nde and the extensible format otherwise, then loads the business
 * and model setups and, when the file has data, the descriptors, positions and patch size. A
 * ReadRawCycleData call stores one cycle that every zone accessor reads from. Dispose closes the
 * file and removes any temporary copy.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BaseUtil.Net.MemoryZone;
using LegacyFileAdapter;
using Minoza.BusinessCore.Setup;
using Minoza.DataComponent;
using Minoza.DataComponent.RawData;
using Minoza.FileAccess.LegacyFile;
using Minoza.FileAccess.X3File;
using Minoza.Model.Setup;

namespace Minoza.Ultrasound
{
    public class ExtensibleFileReader : IDisposable
    {
        private readonly X3File _x3File;
        private readonly string _tempFilePath;
        /// <summary>
        /// Holds the cycle from the most recent ReadRawCycleData call and is null before the first
        /// call, so the zone accessors throw until one has run.
        /// </summary>
        private IRawCycleData _rawCycleData;

        public BusinessSetup BusinessSetup { get; set; }
        public ModelSetup ModelSetup { get; set; }
        public BusinessCore.Setup.Version FileVersion { get; set; }
        public IReadOnlyList<Position> Positions { get; }
        public IReadOnlyList<IRawCycleDescriptor> Descriptors { get; }
        public DataComponent.RawCycleStream.Size PatchSize { get; }

        public ExtensibleFileReader(string filePath)
        {
            FileVersion = BusinessSetup.CurrentVersion;

            if (Path.GetExtension(filePath) == ".opd")
            {
                // The path is the temp directory joined with the source name plus ".odat", so
                // scan.opd becomes scan.opd.odat; any old copy is deleted so the converter writes
                // a fresh one.
                _tempFilePath = Path.Combine(Path.GetTempPath() + Path.GetFileName(filePath) + ".odat");
                if (File.Exists(_tempFilePath))
                    File.Delete(_tempFilePath);
                try
                {
                    LegacyFileOpenResult legacyResult = LegacyFile.ConvertDataFile(filePath, _tempFilePath);
                    // A non-null error code and any exception from the converter both surface as a
                    // plain Exception carrying the code or message.
                    if (legacyResult.ErrorCode != null)
                        throw new Exception("Converter error code: " + legacyResult.ErrorCode);
                }
                catch (ConversionException ex)
                {
                    throw new Exception("Converter error code: " + ex.Message);
                }
                catch (Exception ex)
                {
                    throw new Exception("Converter error code: " + ex.Message);
                }
                // From here on the constructor reads only the converted copy.
                filePath = _tempFilePath;
            }

            _x3File = new X3File(Path.GetExtension(filePath) == ".nde" ? FileType.Hdf5 : FileType.ExtensibleFile, false);
            // FileShare.None keeps other handles off the file until Dispose.
            _x3File.OpenExisting(filePath, true, FileMode.Open, FileShare.None);

            BusinessSetup = _x3File.ReadSetup().Business;
            ModelSetup = _x3File.ReadSetup().Model;

            // Without data, Descriptors, Positions and PatchSize keep their default of null.
            if (_x3File.HasData)
            {
                Descriptors = _x3File.GetDescriptors();
                Positions = _x3File.GetAllPositions();
                PatchSize = _x3File.GetPatchSize();
            }
        }

        public void Dispose()
        {
            _x3File?.Dispose();
            // For input that was not .opd the temp path is null, File.Exists returns false and
            // nothing is deleted.
            if (File.Exists(_tempFilePath))
                File.Delete(_tempFilePath);
        }

        public bool ReadRawCycleData(int col)
        {
            var pos = new Position(col);
            // The cycle is only usable when the status is PositionInUse. On any other status the return is
            // false, and the held cycle is whatever ReadAt put into the out parameter.
            return _x3File.ReadAt(pos, out _rawCycleData) == PositionStatus.PositionInUse;
        }

        public bool ReadRawCycleData(int row, int col)
        {
            // Row and col are read as position indexes, not physical units.
            var pos = new Position(row, col, PositionUnitType.PositionIndex);
            return _x3File.ReadAt(pos, out _rawCycleData) == PositionStatus.PositionInUse;
        }

        /// <summary>
        /// Each accessor picks one zone of the stored cycle by context id, or by context-gate id
        /// for C-scan data.
        /// </summary>
        public IMemoryZone<short> ReadAscanData(int contextId)
        {
            return _rawCycleData.AscanAmplitude16.DiscreteMemoryZones[contextId];
        }

        public IMemoryZone<RawAScan> ReadAscanStatus(int contextId)
        {
            return _rawCycleData.AscanData.DiscreteMemoryZones[contextId];
        }

        public IMemoryZone<RawCScan> ReadCscanData(int contextGateId)
        {
            return _rawCycleData.CscanData.DiscreteMemoryZones[contextGateId];
        }

        public IMemoryZone<CscanDescriptor> ReadCscanDescriptor(int contextGateId)
        {
            // This returns the zone for the contextGateId passed.
            return _rawCycleData.Descriptor.CscanDescriptors.DiscreteMemoryZones[contextGateId];
        }

        public IMemoryZone<float> ReadTfmData(int contextId)
        {
            return _rawCycleData.TfmAmplitudeNormalized.DiscreteMemoryZones[contextId];
        }

        public IMemoryZone<TFMColumn> ReadTfmStatus(int contextId)
        {
            return _rawCycleData.TFMColumnData.DiscreteMemoryZones[contextId];
        }
    }
}
