/*
 * Stores and retrieves application-level metadata in an HDF5-backed file through
 * UnifiedFileAccess: named string attributes on the "MXU/ApplicationInformation" object, per-group
 * count datasets, and a preview blob with a version attribute. Every attribute write goes through
 * WriteApplicationInformation, which creates the information object and stamps the section version
 * the first time, so any first write sets up the section. Reads come in two kinds: a throwing kind
 * that requires the section to exist, and a tolerant kind that returns an empty string for a
 * zero-length attribute. The numeric readers turn that empty string into 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.ExceptionServices;
using System.Reflection;
using System.Diagnostics;
using Minoza.DataAbstraction.RAWCycleDataFile.RawCycleFile.NdeFile.Hdf5;
using Minoza.DataComponent;
using Minoza.DataComponent.RawData;
using Minoza.Foundation.ExtensibleFile;
using Version = Minoza.Foundation.ExtensibleFile.Version;

namespace Minoza.DataAbstraction.RAWCycleDataFile.RawCycleFile.NdeFile
{
    using Diagnostic = System.Diagnostics.Trace;

    #region Class ApplicationInformation

    /// <summary>
    /// Holds no state. Every member is static and works only through the h5File handle passed in,
    /// so the file's contents are the only thing writers and readers share.
    /// </summary>
    internal sealed class ApplicationInformation
    {
        #region Public methods


        /// <summary>
        /// Accepts any well-formed version whose major part is 0 or 1. For example, "1.4.2" gives
        /// true and "2.0.0" gives false. A missing section or a malformed version string also gives
        /// false.
        /// </summary>
        public static bool IsApplicationSectionVersionSupported(IntPtr h5File)
        {
            if (!HasApplicationInformation(h5File))
            {
                return false;
            }

            uint major, minor, revision;
            if (!GetApplicationSectionVersion(h5File, out major, out minor, out revision))
            {
                return false;
            }

            if (major > 1)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The outputs are zeroed first so a false return still leaves them defined. A partial
        /// parse such as "1.x.0" returns false with major 1 and minor 0 (TryParse zeroes on
        /// failure) and revision still 0.
        /// </summary>
        public static bool GetApplicationSectionVersion(IntPtr h5File, out uint major, out uint minor,
                                                        out uint revision)
        {
            major = 0;
            minor = 0;
            revision = 0;

            if (!HasApplicationInformation(h5File))
            {
                return false;
            }

            // The section was checked just above, so this read cannot throw for a missing section.
            // An absent attribute yields "", which splits into one part and fails the three-part
            // check.
            string[] versionParts =
                ReadApplicationInformation(h5File, "ApplicationSectionVersion").Split('.');

            if (versionParts.Length != 3)
            {
                return false;
            }

            if (!uint.TryParse(versionParts[0], out major))
            {
                return false;
            }

            if (!uint.TryParse(versionParts[1], out minor))
            {
                return false;
            }

            if (!uint.TryParse(versionParts[2], out revision))
            {
                return false;
            }

            return true;
        }

        public static void WriteBeamCountApplicative(long beamCount, IntPtr h5File)
        {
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

        /// <summary>
        /// Throws InvalidOperationException when the section is missing. long.Parse throws
        /// FormatException on the empty string returned when Head was never written.
        /// </summary>
        public static long ReadHead(IntPtr h5File)
        {
            return long.Parse(ReadApplicationInformation(h5File, "Head"));
        }

        public static long ReadTail(IntPtr h5File)
        {
            return long.Parse(ReadApplicationInformation(h5File, "Tail"));
        }

        /// <summary>
        /// Returns null when there is no section at all, but "" when the section exists without
        /// this attribute, so callers must handle both.
        /// </summary>
        public static string ReadOverlayFileName(IntPtr h5File)
        {
            return HasApplicationInformation(h5File) ? ReadApplicationInformationNoThrow(h5File, "OverlayFileName") : null;
        }

        public static long ReadBeamCountApplicative(IntPtr h5File)
        {
            // A missing or empty attribute reads as 0 instead of throwing. A non-numeric stored
            // value still makes long.Parse throw.
            var valueStr = ReadApplicationInformationNoThrow(h5File, "BeamCount");
            return valueStr.IsNullOrEmpty() ? 0 : long.Parse(valueStr);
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
            return ReadApplicationInformationNoThrow(h5File, "ScanType");
        }

        /// <summary>
        /// Throws when the section is missing, and returns "" for an attribute name that was never
        /// written.
        /// </summary>
        public static string ReadCustomInformation(IntPtr h5File, string customAttributeName)
        {
            return ReadApplicationInformation(h5File, customAttributeName);
        }

        /// <summary>
        /// Reads a single int from both count datasets at the position that WriteGroupCount uses
        /// for the same index, whatever the group's kind. The buffers start at 0 and are copied to
        /// the outputs after both reads.
        /// </summary>
        public static void ReadGroupCount(uint groupId, IntPtr file, out int beamCount, out int tfmColumnCount)
        {
            var beamCountBuf = 0;
            var tfmColumnCountBuf = 0;

            var size = new long[] { sizeof(int) };
            // Computed in uint. For example, groupId 3 gives 12, which matches the offset
            // WriteGroupCount computes as i * sizeof(int) for i = 3.
            var offset = new long[] { groupId * sizeof(int) };

            unsafe
            {
                // Pinning keeps the arrays from moving while native code holds their addresses.
                fixed (long* sizePtr = &(size[0]))
                {
                    fixed (long* offsetPtr = &(offset[0]))
                    {
                        UnifiedFileAccess.ReadApplicationDataset(file, "MXU/GroupBeamCount", offsetPtr, sizePtr, &(beamCountBuf));
                        UnifiedFileAccess.ReadApplicationDataset(file, "MXU/GroupColumnCount", offsetPtr, sizePtr, &(tfmColumnCountBuf));
                    }
                }
            }

            beamCount = beamCountBuf;
            tfmColumnCount = tfmColumnCountBuf;
        }

        /// <summary>
        /// Each group is written to exactly one of the two datasets: phased-array groups store
        /// AscanCount and the others store TfmColumnCount. For example, with [PA, TFM] both
        /// datasets are created, 0 is the PA group's offset in GroupBeamCount, and 4 is the TFM
        /// group's offset in GroupColumnCount. The first failed write throws, and entries written
        /// before it stay in the file.
        /// </summary>
        public static void WriteGroupCount(IReadOnlyList<Group> groups, IntPtr file)
        {
            // A dataset is created for each kind of group present in the list, so a mixed list
            // gets both the beam count and the column count datasets.
            var dims = new long[] { groups.Count * sizeof(int) };

            // create the data set for the beam counts and/or the column counts, depending on the groups present
            unsafe
            {
                fixed (long* dimsPtr = &(dims[0]))
                {
                    if (groups.Any(g => NdeUtilities.IsPaGroup(g)))
                    {
                        UnifiedFileAccess.CreateApplicationDataset(file, "MXU/GroupBeamCount", "GroupBeamCount", sizeof(byte), dims.Length, dimsPtr, null, 0,
                            UnifiedFileAccess.AllocationTime.Early);
                    }
                    if (groups.Any(g => !NdeUtilities.IsPaGroup(g)))
                    {
                        UnifiedFileAccess.CreateApplicationDataset(file, "MXU/GroupColumnCount", "GroupColumnCount", sizeof(byte), dims.Length, dimsPtr, null, 0,
                            UnifiedFileAccess.AllocationTime.Early);
                    }
                }
            }

            for (var i = 0; i < groups.Count; i++)
            {
                // dims is reused here as a one-element count so that each iteration writes a
                // single int.
                dims = new long[] { sizeof(int) };
                var offset = new long[] { i * sizeof(int) };
                {
                    var isPaGroup = NdeUtilities.IsPaGroup(groups[i]);
                    var datasetPath = isPaGroup ? "MXU/GroupBeamCount" : "MXU/GroupColumnCount";
                    // The dataset path and the value are chosen together from the same IsPaGroup
                    // result, which keeps the value in the dataset that ReadGroupCount reads it
                    // from.
                    int value = isPaGroup ? groups[i].AscanCount : groups[i].TfmColumnCount;

                    unsafe
                    {
                        fixed (long* dimsPtr = &(dims[0]))
                        {
                            fixed (long* offsetPtr = &(offset[0]))
                            {
                                if (!UnifiedFileAccess.WriteApplicationDataset(file, datasetPath, offsetPtr, dimsPtr, &value))
                                {
                                    throw new InvalidOperationException("Could not write application dataset " +
                                                                        datasetPath);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stores the whole buffer as one element: the element size is buffer.Length and there is
        /// one dimension of extent 1. The buffer must not be empty, because taking &amp;buffer[0]
        /// on an empty array throws IndexOutOfRangeException. Only a failure of the Version
        /// attribute write raises an exception here.
        /// </summary>
        public static void WritePreview(byte[] buffer, Version version, IntPtr h5File)
        {
            var attributeDims = new[] { 1L };
            // ReSharper disable RedundantAssignment
            var offset = new long[1]{ 0 };
            var dims = buffer.Length;
            unsafe
            {
                fixed (byte* ptr = &(buffer[0]))
                {
                    fixed (long* dimsPtr = &(attributeDims[0]))
                    {
                        fixed (long* offsetPtr = &(offset[0]))
                        {
                            UnifiedFileAccess.CreateApplicationDataset(h5File, "MXU/Preview", "Preview", dims, 1, dimsPtr, null, 0,
                                UnifiedFileAccess.AllocationTime.Early);
                            UnifiedFileAccess.WriteApplicationDataset(h5File, "MXU/Preview", offsetPtr, dimsPtr, ptr);
                        }
                    }
                }
            }
            // ReSharper restore RedundantAssignment
            if (!UnifiedFileAccess.WriteApplicationAttribute(h5File, "MXU/Preview", "Version", version.ToString()))
            {
                throw new InvalidOperationException("could not write " + "Version");
            }
        }

        /// <summary>
        /// Returns null when the preview dataset holds no data. Otherwise it reads one element of
        /// dataLength bytes, mirroring WritePreview. version is passed by ref so that it keeps the
        /// caller's value when no Version attribute is stored.
        /// </summary>
        public static byte[] ReadPreview(ref Version version, IntPtr h5File)
        {
            // long to make code easier
            var attributeDims = new[] { 1L };
            var offset = new long[1]{ 0 };

            var dataLength = UnifiedFileAccess.GetApplicationDatasetDataSize(h5File, "MXU/Preview");
            // The early return also prevents &buffer[0] from being taken on a zero-length array
            // below.
            if(dataLength == 0) return null;
            var versionLength = (int)UnifiedFileAccess.GetApplicationAttributeLength(h5File, "MXU/Preview", "Version");
            var buffer = new byte[(int) dataLength];
            unsafe
            {
                fixed (byte* ptr = &(buffer[0]))
                {
                    fixed (long* offsetPtr = &(offset[0]))
                    {
                        fixed (long* dimsPtr = &(attributeDims[0]))
                        {
                            UnifiedFileAccess.ReadApplicationDataset(h5File, "MXU/Preview", offsetPtr, dimsPtr, ptr);
                        }
                    }
                }
            }
            // The version string is decoded as UTF-8 from exactly the attribute's stored length
            // and then parsed by Version.FromString.
            if (versionLength > 0)
            {
                var versionBuffer = new byte[versionLength];
                unsafe
                {
                    fixed (byte* ptr = &(versionBuffer[0]))
                    {
                        UnifiedFileAccess.ReadApplicationAttribute(h5File, "MXU/Preview", "Version",(char*)ptr);
                    }
                }
                var versionString = System.Text.Encoding.UTF8.GetString(versionBuffer);
                version = Version.FromString(versionString);
            }
            return buffer;
        }

        /// <summary>
        /// Uses the same string-attribute scheme as BeamCount, and ReadColumnCountApplicative maps
        /// absence to 0.
        /// </summary>
        public static void WriteColumnCountApplicative(long count, IntPtr h5File)
        {
            WriteApplicationInformation(h5File, "ColumnCount", count.ToString());
        }

        public static long ReadColumnCountApplicative(IntPtr h5File)
        {
            var valueStr = ReadApplicationInformationNoThrow(h5File, "ColumnCount");
            return valueStr.IsNullOrEmpty() ? 0 : long.Parse(valueStr);
        }

        /// <summary>
        /// The encoder count follows the same write-as-string, read-with-0-default pattern.
        /// </summary>
        public static void WriteEncoderCountApplicative(long count, IntPtr h5File)
        {
            WriteApplicationInformation(h5File, "EncoderCount", count.ToString());
        }

        public static long ReadEncoderCountApplicative(IntPtr h5File)
        {
            var valueStr = ReadApplicationInformationNoThrow(h5File, "EncoderCount");
            return valueStr.IsNullOrEmpty() ? 0 : long.Parse(valueStr);
        }

        /// <summary>
        /// GetEntryAssembly can return null, for example when managed code is hosted by an
        /// unmanaged process. In that case the assembly containing this code supplies the version
        /// information.
        /// </summary>
        public static FileVersionInfo GetFileVersionInfo()
        {
            var assembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            return FileVersionInfo.GetVersionInfo(assembly.Location);
        }

        /// <summary>
        /// Matching is exact and case-sensitive. WriteDataPlacementType stores any string it is
        /// given, but only these two values map to a placement. Anything else, including "" for an
        /// absent attribute, becomes Unassigned.
        /// </summary>
        public static RawCycleDataPlacementType ReadDataPlacement(IntPtr h5File)
        {
            var value = ReadApplicationInformationNoThrow(h5File, "DataPlacement");
            if (value == "HistoricalData")
            {
                return RawCycleDataPlacementType.Historical;
            }
            if (value == "PositionalData")
            {
                return RawCycleDataPlacementType.Positional;
            }

            // return set not present.
            return RawCycleDataPlacementType.Unassigned;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// The section counts as present only when the information string has a nonzero length,
        /// which is how every method here decides whether ApplicationInformation exists.
        /// </summary>
        public static bool HasApplicationInformation(IntPtr h5File)
        {
            return UnifiedFileAccess.GetApplicationStringLength(h5File, "MXU/ApplicationInformation") != 0;
        }

        /// <summary>
        /// On the first write the information string is created before the version attribute is
        /// attached to it, because the attribute belongs to that object. An existing attribute with
        /// the same name is passed straight to WriteApplicationAttribute. Each failing step throws
        /// InvalidOperationException.
        /// </summary>
        private static void WriteApplicationInformation(IntPtr h5File, string attributeName, string attributeValue)
        {
            // See if this is the first time we write ApplicationInformation
            if (!HasApplicationInformation(h5File))
            {
                if (!UnifiedFileAccess.WriteApplicationString(h5File, "MXU/ApplicationInformation", "Application Information", true))
                {
                    throw new InvalidOperationException("Could not write application information " + attributeName);
                }

                if (!UnifiedFileAccess.WriteApplicationAttribute(h5File, "MXU/ApplicationInformation",
                                                                 "ApplicationSectionVersion",
                                                                 DatasetPaths.ApplicationSectionVersion))
                {
                    throw new InvalidOperationException("Could not write application section version");
                }
            }

            if (!UnifiedFileAccess.WriteApplicationAttribute(h5File, "MXU/ApplicationInformation", attributeName, attributeValue))
            {
                throw new InvalidOperationException("Could not write application attribute name " + attributeName + " value = " + attributeValue);
            }
        }

        /// <summary>
        /// Does not check that the section exists. A zero attribute length is treated as absent,
        /// and returning early also avoids taking &amp;attributeData[0] on an empty array.
        /// Otherwise exactly stringLength bytes are read and decoded as UTF-8.
        /// </summary>
        private static string ReadApplicationInformationNoThrow(IntPtr h5File, string attributeName)
        {
            var stringLength = (int)UnifiedFileAccess.GetApplicationAttributeLength(h5File, "MXU/ApplicationInformation", attributeName);

            if (stringLength == 0)
            {
                return "";
            }

            var attributeData = new byte[stringLength];

            unsafe
            {
                fixed (byte* ptr = &(attributeData[0]))
                {
                    UnifiedFileAccess.ReadApplicationAttribute(h5File, "MXU/ApplicationInformation", attributeName, (char*)ptr);
                }
            }

            return Encoding.UTF8.GetString(attributeData);
        }

        /// <summary>
        /// This is the strict counterpart of the NoThrow read: it fails fast when the whole section
        /// is missing but still returns "" for a single absent attribute.
        /// </summary>
        private static string ReadApplicationInformation(IntPtr h5File, string attributeName)
        {
            if (!HasApplicationInformation(h5File))
            {
                throw new InvalidOperationException("Nde File has no ApplicationInformation section");
            }

            return ReadApplicationInformationNoThrow(h5File, attributeName);
        }

        #endregion
    }

    #endregion
}
