/*
 * Reads and writes application metadata in an HDF5-based file through UnifiedFileAccess. Most
 * values are string attributes on the "MXU/ApplicationInformation" string entry. The first write
 * creates that entry and stamps it with ApplicationSectionVersion, which the version check later
 * reads. Numbers are stored with ToString and parsed back with long.Parse, and the count readers
 * turn an empty attribute into 0. Per-group beam and column counts and the preview image are
 * separate datasets under "MXU", read and written through pinned arrays with offsets counted in
 * multiples of the element size.
 */
using Minoza.DataComponent;
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Reflection;
using System.Text;
using Minoza.DataComponent.RawData;
using Minoza.RAWCycleDataFile.RawCycleFile.NdeFile.Hdf5;
using Minoza.Foundation.ExtensibleFile;

namespace Minoza.RAWCycleDataFile.RawCycleFile.NdeFile
{
    /// <summary>
    /// Version history of the Application section
    /// 1.0.0: base
    /// 1.1.0: added GroupBeamCount
    /// 1.2.0: modified GroupBeamCount to GroupColumnCount
    /// 1.3.0: added a version to the preview
    /// 1.4.0: added encoder count applicative
    /// </summary>
    internal sealed class ApplicationInformation
    {
        /// <summary>
        /// Check if the application version is supported by this version of the plugin
        /// </summary>
        public static bool IsApplicationSectionVersionSupported(IntPtr h5File)
        {
            // Without the section there is no version attribute to inspect, so the file counts as
            // unsupported.
            if (!HasApplicationInformation(h5File))
            {
                return false;
            }

            uint major, minor, revision;
            if (!GetApplicationSectionVersion(h5File, out major, out minor, out revision))
            {
                return false;
            }

            // Only the major number decides support: "1.4.0" passes and "2.0.0" fails, whatever
            // the minor and revision numbers are.
            if (major > 1)
            {
                return false;
            }
            return true;
        }

        public static bool GetApplicationSectionVersion(IntPtr h5File, out uint major, out uint minor, out uint revision)
        {
            // Outputs are zeroed first so every early false return leaves defined values. A later
            // TryParse failure zeroes only that component, so earlier components may still hold
            // parsed numbers.
            major = 0;
            minor = 0;
            revision = 0;

            if (!HasApplicationInformation(h5File))
            {
                return false;
            }

            // An absent attribute reads as "", which splits into one token and fails the
            // three-token check; "1.3.0" yields 1, 3 and 0.
            var version = ReadApplicationInformation(h5File, "ApplicationSectionVersion");
            var tokens = version.Split('.');
            if (tokens.Length != 3)
            {
                return false;
            }

            if (!uint.TryParse(tokens[0], out major)) return false;
            if (!uint.TryParse(tokens[1], out minor)) return false;
            if (!uint.TryParse(tokens[2], out revision)) return false;
            return true;
        }

        public static void WriteBeamCountApplicative(long beamCount, IntPtr h5File)
        {
            // Each write helper goes through WriteApplicationInformation, so whichever is called
            // first also creates the section and its version stamp.
            WriteApplicationInformation(h5File, "BeamCount", beamCount.ToString());
        }

        public static void WriteHead(long head, IntPtr h5File)
        {
            WriteApplicationInformation(h5File, "Head", head.ToString());
        }

        public static void WriteTail(long tail, IntPtr h5File)
        {
            WriteApplicationInformation(h5File, "Tail", tail.ToString());
        }

        public static long ReadHead(IntPtr h5File)
        {
            // Unlike the count readers there is no default here: a missing attribute reads as ""
            // and long.Parse throws.
            return long.Parse(ReadApplicationInformation(h5File, "Head"));
        }

        public static long ReadTail(IntPtr h5File)
        {
            return long.Parse(ReadApplicationInformation(h5File, "Tail"));
        }

        public static string ReadOverlayFileName(IntPtr h5File)
        {
            // With no section this returns null; with a section but no attribute, the NoThrow read
            // returns "".
            if (!HasApplicationInformation(h5File))
            {
                return null;
            }
            return ReadApplicationInformationNoThrow(h5File, "OverlayFileName");
        }

        public static long ReadBeamCountApplicative(IntPtr h5File)
        {
            var beamsString = ReadApplicationInformationNoThrow(h5File, "BeamCount");
            // A missing BeamCount gives 0 instead of a parse exception; a present but non-numeric
            // value still throws.
            if (beamsString.IsNullOrEmpty())
            {
                return 0;
            }
            return long.Parse(beamsString);
        }

        public static void WriteOverlayFileName(string overlayFileName, IntPtr h5File)
        {
            WriteApplicationInformation(h5File, "OverlayFileName", overlayFileName);
        }

        public static void WriteScanType(string scanType, IntPtr h5File)
        {
            WriteApplicationInformation(h5File, "ScanType", scanType);
        }

        public static void WriteDataPlacementType(string placementType, IntPtr h5File)
        {
            WriteApplicationInformation(h5File, "DataPlacement", placementType);
        }

        public static string ReadScanType(IntPtr h5File)
        {
            // There is no section check, so the caller gets the raw NoThrow result, "" when the
            // attribute length is zero.
            return ReadApplicationInformationNoThrow(h5File, "ScanType");
        }

        public static string ReadCustomInformation(IntPtr h5File, string customAttributeName)
        {
            // Any attribute name can be read here, and the call throws if the section is absent.
            return ReadApplicationInformation(h5File, customAttributeName);
        }

        public static unsafe void ReadGroupCount(uint groupId, IntPtr file, out int beamCount, out int tfmColumnCount)
        {
            // Length and offset are multiples of sizeof(int): groupId 2 gives offset 8 and length
            // 4, selecting that group's single slot.
            var scalarLength = new long[] { 1 * sizeof(int) };
            var offset = new long[] { groupId * sizeof(int) };

            // Both datasets are read for every group, and the read results are not checked. bc and
            // cc start at 0 before the reads.
            int bc = 0, cc = 0;
            // fixed pins the arrays so the raw pointers stay valid during the native calls.
            fixed(long* lengthPtr = &scalarLength[0], offsetPtr = &offset[0])
            {
                UnifiedFileAccess.ReadApplicationDataset(file, "MXU/GroupBeamCount", offsetPtr, lengthPtr, &bc);
                UnifiedFileAccess.ReadApplicationDataset(file, "MXU/GroupColumnCount", offsetPtr, lengthPtr, &cc);
            }
            beamCount = bc;
            tfmColumnCount = cc;
        }

        /// <summary>
        /// The beam dataset is created when any group is phased array, and the column dataset when
        /// any group is not; each group is then written to the beam or column dataset by its own type.
        /// </summary>
        public static unsafe void WriteGroupCount(IReadOnlyList<Group> groups, IntPtr file)
        {
            // One int slot per group keeps dataset positions aligned with list indexes, so 3
            // groups give a length of 12. Both datasets are sized for all groups, so slots
            // belonging to groups of the other type are never written.
            var dataLength = new long[] { groups.Count * sizeof(int) };
            if (groups.Any(g => NdeUtilities.IsPaGroup(g)))
            {
                fixed (long* lengthPtr = &dataLength[0])
                {
                    UnifiedFileAccess.CreateApplicationDataset(file, "MXU/GroupBeamCount", "GroupBeamCount", 1, dataLength.Length, lengthPtr);
                }
            }
            if (groups.Any(g => !NdeUtilities.IsPaGroup(g)))
            {
                fixed (long* lengthPtr = &dataLength[0])
                {
                    UnifiedFileAccess.CreateApplicationDataset(file, "MXU/GroupColumnCount", "GroupColumnCount", 1, dataLength.Length, lengthPtr);
                }
            }

            // Each group fills exactly one slot in the dataset for its type: for groups [PA,
            // non-PA], the beam slot is at offset 0 and the column slot at offset 4.
            for (int groupIndex = 0; groupIndex < groups.Count; ++groupIndex)
            {
                if (NdeUtilities.IsPaGroup(groups[groupIndex]))
                {
                    var beamCount = groups[groupIndex].AscanCount;
                    dataLength = new long[] { sizeof(int) };
                    var offset = new long[] { groupIndex * sizeof(int) };

                    fixed (long* lengthPtr = &dataLength[0], offsetPtr = &offset[0])
                    {
                        if (!UnifiedFileAccess.WriteApplicationDataset(file, "MXU/GroupBeamCount", offsetPtr, lengthPtr, &beamCount))
                        {
                            throw new InvalidOperationException("Could not write application dataset MXU/GroupBeamCount");
                        }
                    }
                }
                else
                {
                    var columnCount = groups[groupIndex].TfmColumnCount;
                    dataLength = new long[] { sizeof(int) };
                    var offset = new long[] { groupIndex * sizeof(int) };

                    fixed (long* lengthPtr = &dataLength[0], offsetPtr = &offset[0])
                    {
                        if (!UnifiedFileAccess.WriteApplicationDataset(file, "MXU/GroupColumnCount", offsetPtr, lengthPtr, &columnCount))
                        {
                            throw new InvalidOperationException("Could not write application dataset MXU/GroupColumnCount");
                        }
                    }
                }
            }
        }

        public static unsafe void WritePreview(byte[] buffer, Minoza.Foundation.ExtensibleFile.Version version, IntPtr h5File)
        {
            // The preview is one element whose type size is the whole buffer, so a 5000-byte image
            // becomes a single 5000-byte element written at offset 0.
            var dataLength = new long[] { 1 };
            var offset = new long[1];

            // sizeof(byte) is 1, so datasetLen equals buffer.Length.
            var datasetLen = buffer.Length * sizeof(byte);
            fixed (void* buff = buffer)
            {
                fixed (long* lengthPtr = dataLength, offsetPtr = offset)
                {
                    // The results of creating and writing the dataset are not checked; only the
                    // Version attribute write below throws on failure.
                    UnifiedFileAccess.CreateApplicationDataset(h5File, "MXU/Preview", "Preview",
                        dimensions: lengthPtr, dimensionCount:1, dataTypeSize: datasetLen, chunkSize: null);
                    UnifiedFileAccess.WriteApplicationDataset(h5File, "MXU/Preview", dataOffset: offsetPtr, countSizes: lengthPtr, data: buff);
                }
            }

            // The Version attribute is attached after the data so it sits on the preview dataset
            // that now exists; ReadPreview reads it back.
            if (!UnifiedFileAccess.WriteApplicationAttribute(h5File, "MXU/Preview", "Version", version.ToString()))
            {
                throw new InvalidOperationException("could not write Version");
            }
        }

        /// <summary>
        /// version is ref so it keeps the caller's value when the preview has no Version attribute.
        /// </summary>
        public static unsafe byte[] ReadPreview(ref Minoza.Foundation.ExtensibleFile.Version version, IntPtr h5File)
        {
            var dataLength = new long[] { 1 };
            var offset = new long[1];

            var datasetLen = UnifiedFileAccess.GetApplicationDatasetDataSize(h5File, "MXU/Preview");

            // For old preview, null data is injected.
            if(datasetLen == 0)
            {
                // Returning before allocating matters, because &buffer[0] below would fail on a
                // zero-length array.
                return null;
            }

            // The attribute length is taken before reading so the name buffer can be sized
            // exactly; zero means no version was stored.
            var previewVersionLen = (int)UnifiedFileAccess.GetApplicationAttributeLength(h5File, "MXU/Preview", "Version");
            byte[] buffer = new byte[datasetLen];
            // The element size equals the whole buffer, so reading count 1 at offset 0 fills all
            // datasetLen bytes.
            fixed (byte* buff = &buffer[0])
            {
                fixed (long* lengthPtr = dataLength, offsetPtr = offset)
                {
                    UnifiedFileAccess.ReadApplicationDataset(h5File, "MXU/Preview", offsetPtr, lengthPtr, buff);
                }
            }

            // The version is optional: without it the preview bytes are still returned and version
            // keeps its incoming value.
            if (previewVersionLen > 0)
            {
                byte[] nameBuffer = new byte[previewVersionLen];
                fixed (byte* name = &nameBuffer[0])
                {
                    UnifiedFileAccess.ReadApplicationAttribute(h5File, "MXU/Preview", "Version", (char*)name);
                }

                // The attribute bytes are decoded as UTF-8 and parsed by Version.FromString.
                var versionString = Encoding.UTF8.GetString(nameBuffer);
                version = Minoza.Foundation.ExtensibleFile.Version.FromString(versionString);
            }

            return buffer;
        }

        public static void WriteColumnCountApplicative(long count, IntPtr h5File)
        {
            WriteApplicationInformation(h5File, "ColumnCount", count.ToString());
        }

        public static long ReadColumnCountApplicative(IntPtr h5File)
        {
            // This follows the same default-to-0 rule as the beam count.
            var columnCountString = ReadApplicationInformationNoThrow(h5File, "ColumnCount");
            if (columnCountString.IsNullOrEmpty())
            {
                return 0;
            }
            return long.Parse(columnCountString);
        }

        public static void WriteEncoderCountApplicative(long count, IntPtr h5File)
        {
            WriteApplicationInformation(h5File, "EncoderCount", count.ToString());
        }

        public static long ReadEncoderCountApplicative(IntPtr h5File)
        {
            // A missing EncoderCount also reads as 0.
            var encoderCountString = ReadApplicationInformationNoThrow(h5File, "EncoderCount");
            if (encoderCountString.IsNullOrEmpty())
            {
                return 0;
            }
            return long.Parse(encoderCountString);
        }

        public static FileVersionInfo GetFileVersionInfo()
        {
            // GetEntryAssembly can return null when the process was not started from a managed
            // entry point, so the executing assembly's location is used instead.
            return FileVersionInfo.GetVersionInfo((Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).Location);
        }

        public static RawCycleDataPlacementType ReadDataPlacement(IntPtr h5File)
        {
            var placement = ReadApplicationInformationNoThrow(h5File, "DataPlacement");
            // Matching is exact and case-sensitive; an empty or different string gives Unknown.
            if (placement == "HistoricalData")
            {
                return RawCycleDataPlacementType.Historical;
            }
            if (placement == "PositionalData")
            {
                return RawCycleDataPlacementType.Positional;
            }
            return RawCycleDataPlacementType.Unknown;
        }

        public static bool HasApplicationInformation(IntPtr h5File)
        {
            // The section's presence is judged only by a nonzero string length on the entry;
            // WriteApplicationInformation always writes a non-empty string there.
            return UnifiedFileAccess.GetApplicationStringLength(h5File, "MXU/ApplicationInformation") != 0;
        }

        private static void WriteApplicationInformation(IntPtr h5File, string attributeName, string attributeValue)
        {
            if (!HasApplicationInformation(h5File))
            {
                // The entry must exist before any attribute can be attached to it, so it is
                // created on the first write.
                if (!UnifiedFileAccess.WriteApplicationString(h5File, "MXU/ApplicationInformation",
                    "Application Information", overwritten: true))
                {
                    throw new InvalidOperationException($"Could not write application information {attributeName}");
                }

                // DatasetPaths.ApplicationSectionVersion is stamped once, at creation, and
                // IsApplicationSectionVersionSupported reads this value back.
                if (!UnifiedFileAccess.WriteApplicationAttribute(h5File, "MXU/ApplicationInformation",
                    "ApplicationSectionVersion", DatasetPaths.ApplicationSectionVersion))
                {
                    throw new InvalidOperationException($"Could not write application section version");
                }
            }

            // Later calls skip the creation block and only set this one attribute.
            if (!UnifiedFileAccess.WriteApplicationAttribute(h5File, "MXU/ApplicationInformation", attributeName, attributeValue))
            {
                throw new InvalidOperationException($"Could not write application attribute name {attributeName} value = {attributeValue}");
            }
        }

        private static unsafe string ReadApplicationInformationNoThrow(IntPtr h5File, string attributeName)
        {
            // Zero length is treated as a missing attribute, so this returns "" instead of calling
            // into the reader.
            var length = (int)UnifiedFileAccess.GetApplicationAttributeLength(h5File, "MXU/ApplicationInformation", attributeName);
            if (length == 0)
            {
                return "";
            }

            byte[] buffer = new byte[length];
            // buffer has at least one byte here, so &buffer[0] is valid. The pointer is cast to
            // char* for the native signature and the bytes are decoded as UTF-8 afterwards.
            fixed (byte* dataPointer = &buffer[0])
            {
                UnifiedFileAccess.ReadApplicationAttribute(h5File, "MXU/ApplicationInformation", attributeName, (char*)dataPointer);
            }

            return Encoding.UTF8.GetString(buffer);
        }

        private static string ReadApplicationInformation(IntPtr h5File, string attributeName)
        {
            // This strict variant turns a missing section into an exception, where the NoThrow
            // reader would return whatever the length query gives.
            if (!HasApplicationInformation(h5File))
            {
                throw new InvalidOperationException($"Nde File has no ApplicationInformation section");
            }
            return ReadApplicationInformationNoThrow(h5File, attributeName);
        }
    }
}
