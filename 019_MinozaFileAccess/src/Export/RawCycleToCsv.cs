/*
 * Writes the descriptors of a file's first recorded cycle as five semicolon-separated text files,
 * for C-scan, A-scan, TFM column, digital input and encoder descriptors. ExportToCsv derives an
 * output folder from the destination name and reads the cycle at the first position.
 * ExportDescriptors then opens one writer per file, and each Export method writes a header
 * followed by one row per descriptor, walking every memory zone of its collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Minoza.FileAccess.X3File;
using Minoza.DataComponent;
using Minoza.DataComponent.RawData;
using BaseUtil.Net.MemoryZone;

namespace Minoza.FileAccess.Export
{
    /// <summary>
    /// This class only export descriptions.
    /// </summary>
    internal class RawCycleToCsv
    {
        /// <summary>
        /// Used only when the destination path has no extension of its own.
        /// </summary>
        private const string Extension = ".csv";
        /// <summary>
        /// Each header, like each row, ends with a semicolon and a newline, so every line has an
        /// empty last field.
        /// </summary>
        private const string CscanDescriptorCsvHeader = "ContextId;GateId;RelativeStart;RelativeEnd;GateLevel;AmplitudeValueMin;AmplitudeValueMax;AmplitudeSampleMin;AmplitudeSampleMax;GateReference;GateEventType;\n";
        private const string AscanDescriptorCsvHeader = "ContextId;SampleQuantity;SampleCapacity;RelativeStart;RelativeEnd;AmplitudeValueMin;AmplitudeValueMax;AmplitudeSampleMin;AmplitudeSampleMax;GateReference;GateEventType;\n";
        private const string TfmDescriptorCsvHeader = "ColumnId;PointQuantity;PointCapacity;AmplitudeValueMin;AmplitudeValueMax;\n";
        private const string DigitalInputCsvHeader = "DigitalInputQuantity;AvailableDigitalInputMask;\n";
        private const string EncoderCsvHeader = "EncoderId;\n";

        public void ExportToCsv(IX3File sourceFile, string destinationFileName)
        {
            // A file without data is skipped silently, and nothing is created on disk.
            if (!sourceFile.HasData)
            {
                return;
            }

            // The folder is created before the cycle lookup, so a file with data but no positions
            // still leaves an empty folder behind when the exception below is thrown.
            string outputDirectory = CreateDirectory(destinationFileName);
            IRawCycleData typicalCycle = GetTypicalCycle(sourceFile);
            // A null cycle, whether it comes from having no positions or from the read itself,
            // stops the export before any descriptor file is opened.
            if (typicalCycle == null)
            {
                throw new Exception("File contains no cycles");
            }

            ExportDescriptors(outputDirectory, typicalCycle);
        }

        private static void ExportDescriptors(string outputDirectory, IRawCycleData typicalCycle)
        {
            // The writers are opened with append set to false, so existing files with the same
            // names are overwritten. The stacked using blocks dispose every writer already opened
            // if a later one fails.
            using (StreamWriter cscanDescriptionFile = new StreamWriter(CscanDescriptorFilename(outputDirectory), false))
            using (StreamWriter ascanDescriptionFile = new StreamWriter(AscanDescriptorFilename(outputDirectory), false))
            using (StreamWriter tfmDescriptionFile = new StreamWriter(TfmDescriptorFilename(outputDirectory), false))
            using (StreamWriter digitalInputDescriptorFile = new StreamWriter(DigitalInputDescriptorFilename(outputDirectory), false))
            using (StreamWriter encoderDescriptorFile = new StreamWriter(EncoderDescriptorFilename(outputDirectory), false))
            {
                // Only this first cycle's descriptors are written; no other cycle is read.
                IRawCycleDescriptor descriptors = typicalCycle.Descriptor;
                ExportCscanDescriptors(cscanDescriptionFile, descriptors.RawCscanDescriptorPerContext());
                ExportAscanDescriptors(ascanDescriptionFile, descriptors.AscanDescriptors);
                ExportTfmsDescriptors(tfmDescriptionFile, descriptors.TfmColumnDescriptor);
                ExportDigitalInputDescriptors(digitalInputDescriptorFile, descriptors.DigitalInputDescriptor);
                ExportEncodersDescriptors(encoderDescriptorFile, descriptors.EncodersDescriptor);
            }
        }

        private static void ExportCscanDescriptors(StreamWriter destinationFile,
            IMemoryZoneCollection<CscanDescriptor> cscanDescriptorPerCtxt)
        {
            destinationFile.Write(CscanDescriptorCsvHeader);
            // The rows of each context zone are followed by an empty line, and one more empty line
            // closes the section, so zones are separated by blank lines.
            for (int i = 0; i < cscanDescriptorPerCtxt.DiscreteMemoryZones.Count; ++i)
            {
                IMemoryZone<CscanDescriptor> memoryZone = cscanDescriptorPerCtxt.DiscreteMemoryZones[i];
                for (int j = 0; j < memoryZone.Count; ++j)
                {
                    ExportOneCscanDescriptor(destinationFile, memoryZone[j]);
                }

                destinationFile.WriteLine();
            }
            destinationFile.WriteLine();
        }

        private static void ExportOneCscanDescriptor(TextWriter destinationFile, CscanDescriptor d)
        {
            // Columns follow CscanDescriptorCsvHeader, and the GateEventType column is filled from
            // SynchroGateEventType.
            destinationFile.Write(string.Format("{0};{1};{2};{3};{4};", d.ContextId, d.GateId, d.RelativeStart, d.RelativeEnd, d.GateLevel) +
                                  string.Format("{0};{1};{2};{3};", d.AmplitudeValueMin, d.AmplitudeValueMax, d.AmplitudeSampleMin, d.AmplitudeSampleMax) +
                                  string.Format("{0};{1};\n", d.GateReference, d.SynchroGateEventType));
        }

        private static void ExportAscanDescriptors(StreamWriter destinationFile,
            IMemoryZoneCollection<AscanDescriptor> ascanDescriptorPerCtxt)
        {
            destinationFile.Write(AscanDescriptorCsvHeader);
            // Unlike the C-scan and TFM sections, this section writes no blank line between zones;
            // a single empty line ends it.
            for (int i = 0; i < ascanDescriptorPerCtxt.DiscreteMemoryZones.Count; ++i)
            {
                IMemoryZone<AscanDescriptor> memoryZone = ascanDescriptorPerCtxt.DiscreteMemoryZones[i];
                for (int j = 0; j < memoryZone.Count; ++j)
                {
                    ExportOneAscanDescriptor(destinationFile, memoryZone[j]);
                }
            }

            destinationFile.WriteLine();
        }

        private static void ExportOneAscanDescriptor(TextWriter destinationFile, AscanDescriptor d)
        {
            destinationFile.Write(string.Format("{0};{1};{2};{3};{4};", d.ContextId, d.SampleQuantity, d.SampleCapacity, d.RelativeStart, d.RelativeEnd) +
                                  string.Format("{0};{1};{2};{3};", d.AmplitudeValueMin, d.AmplitudeValueMax, d.AmplitudeSampleMin, d.AmplitudeSampleMax) +
                                  string.Format("{0};{1};\n", d.GateReference, d.GateEventType));
        }

        private static void ExportTfmsDescriptors(StreamWriter destinationFile,
            IMemoryZoneCollection<TfmColumnDescriptor> tfmDescriptorPerCtxt)
        {
            destinationFile.Write(TfmDescriptorCsvHeader);
            for (int i = 0; i < tfmDescriptorPerCtxt.DiscreteMemoryZones.Count; ++i)
            {
                IMemoryZone<TfmColumnDescriptor> memoryZone = tfmDescriptorPerCtxt.DiscreteMemoryZones[i];
                for (int j = 0; j < memoryZone.Count; ++j)
                {
                    ExportOneTfmDescriptor(destinationFile, memoryZone[j]);
                }

                destinationFile.WriteLine();
            }
            destinationFile.WriteLine();
        }

        private static void ExportOneTfmDescriptor(TextWriter destinationFile, TfmColumnDescriptor d)
        {
            destinationFile.Write(string.Format("{0};{1};{2};", d.ColumnId, d.PointQuantity, d.PointCapacity) +
                                  string.Format("{0};{1};\n", d.AmplitudeValueMin, d.AmplitudeValueMax));
        }
        
        /// <summary>
        /// Digital inputs form a single descriptor, so this section has exactly one data row.
        /// </summary>
        private static void ExportDigitalInputDescriptors(TextWriter destinationFile, DigitalInputDescriptor descriptor)
        {
            destinationFile.Write(DigitalInputCsvHeader);
            // The mask is written as 16 zero-padded hex digits, so a mask of 5 becomes
            // 0x0000000000000005.
            destinationFile.Write(string.Format("{0};0x{1:X16};\n", descriptor.DigitalInputQuantity, descriptor.AvailableDigitalInputMask));
            destinationFile.WriteLine();
        }

        private static void ExportEncodersDescriptors(TextWriter destinationFile,
            IMemoryZoneCollection<EncodersDescriptor> descriptor)
        {
            destinationFile.Write(EncoderCsvHeader);
            // Encoders from all zones are listed one Id per line, with no blank line between
            // zones.
            for (int i = 0; i < descriptor.DiscreteMemoryZones.Count; ++i)
            {
                IMemoryZone<EncodersDescriptor> memoryZone = descriptor.DiscreteMemoryZones[i];
                for (int j = 0; j < memoryZone.Count; ++j)
                {
                    destinationFile.Write(string.Format("{0};\n", memoryZone[j].EncoderId));
                }
            }

            destinationFile.WriteLine();
        }

        /// <summary>
        /// Reads the cycle at the first position in the file's list, and returns null for a file
        /// with no positions, which ExportToCsv turns into an exception.
        /// </summary>
        private static IRawCycleData GetTypicalCycle(IX3FileReader file)
        {
            IReadOnlyList<DataComponent.Position> positions = file.GetAllPositions();
            if (positions.Count == 0)
            {
                return null;
            }

            DataComponent.Position pos = positions[0];
            IRawCycleData rawCycleData;
            file.ReadAt(pos, out rawCycleData);
            return rawCycleData;
        }

        /// <summary>
        /// Every file name goes through BuildFilename, so all five files share the folder and the
        /// extension rule.
        /// </summary>
        private static string CscanDescriptorFilename(string destination)
        {
            return BuildFilename(destination, "CscanDescriptor");
        }

        private static string AscanDescriptorFilename(string destination)
        {
            return BuildFilename(destination, "AscanDescriptor");
        }

        private static string TfmDescriptorFilename(string destination)
        {
            return BuildFilename(destination, "TfmDescriptor");
        }

        private static string DigitalInputDescriptorFilename(string destination)
        {
            return BuildFilename(destination, "DigitalInputDescriptor");
        }

        private static string EncoderDescriptorFilename(string destination)
        {
            return BuildFilename(destination, "EncoderDescriptor");
        }

        /// <summary>
        /// Example: the destination C:\out\scan and the name CscanDescriptor give
        /// C:\out\scan\CscanDescriptor.csv. When the destination has an extension, that extension
        /// is reused instead of .csv.
        /// </summary>
        private static string BuildFilename(string destination, string filename)
        {
            string extension = Path.HasExtension(destination)
                ? Path.GetExtension(destination)
                : Extension;
            filename += extension;
            return Path.Combine(destination, filename);
        }

        /// <summary>
        /// Strips the extension and uses the remaining name as a subfolder beside the destination,
        /// so C:\out\scan.x3 gives the folder C:\out\scan. Directory.CreateDirectory does nothing
        /// if the folder already exists.
        /// </summary>
        private static string CreateDirectory(string destination)
        {
            string filename = Path.GetFileNameWithoutExtension(destination);
            string destinationDirectory = Path.GetDirectoryName(destination);
            string outputDirectory = Path.Combine(destinationDirectory, filename);
            Directory.CreateDirectory(outputDirectory);

            return outputDirectory;
        }
    }
}
