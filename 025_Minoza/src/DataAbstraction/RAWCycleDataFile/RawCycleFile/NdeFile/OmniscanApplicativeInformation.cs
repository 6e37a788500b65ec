using Minoza.DataComponent;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text;
using Minoza.DataAbstraction.RAWCycleDataFile.RawCycleFile.NdeFile.Hdf5;
using Minoza.DataComponent.RawData;
using Minoza.Foundation.ExtensibleFile;

namespace Minoza.DataAbstraction.RAWCycleDataFile.RawCycleFile.NdeFile
{
    /// <summary>
    /// The omniscan NDE applicative information class.
    /// </summary>
    public class OmniscanApplicativeInformation
    {
        /// <summary>
        /// The application name field.
        /// </summary>
        public const string ApplicationName = "MXU";

        /// <summary>
        /// The custom company name field
        /// </summary>
        public const string CompanyName = "ExampleCorp";

        /// <summary>
        /// The setup details applicative path
        /// </summary>
        public const string BusinessSetupSetPath = ApplicationName + "/BusinessSetup";

        /// <summary>
        /// The setup details applicative path
        /// </summary>
        public const string ModelSetupSetPath = ApplicationName + "/ModelSetup";

        /// <summary>
        /// The a-scan dataset name
        /// </summary>
        public const string AScanDataSetName = "RawAScan";

        /// <summary>
        /// The a-scan applicative dataset path
        /// </summary>
        public const string AScanDataSetPath = ApplicationName + "/" + AScanDataSetName;

        /// <summary>
        /// The tfm dataset name
        /// </summary>
        public const string TfmDataSetName = "TFMColumn";

        /// <summary>
        /// The tfm applicative dataset path
        /// </summary>
        public const string TfmDataSetPath = ApplicationName + "/" + TfmDataSetName;

        /// <summary>
        /// The a-scan descriptor dataset name
        /// </summary>
        public const string AScanDescriptorSetName = "AscanDescriptor";

        /// <summary>
        /// The a-scan descriptor applicative dataset path
        /// </summary>
        public const string AScanDescriptorSetPath = ApplicationName + "/" + AScanDescriptorSetName;

        /// <summary>
        /// The c-scan dataset name
        /// </summary>
        public const string CScanDataSetName = "RawCScan";

        /// <summary>
        /// The c-scan dataset path
        /// </summary>
        public const string CScanDataSetPath = ApplicationName + "/" + CScanDataSetName;        

        /// <summary>
        /// The c-scan descriptor dataset name
        /// </summary>
        public const string CScanDescriptorSetName = "CscanDescriptor";

        /// <summary>
        /// The Tfm descriptor dataset name
        /// </summary>
        public const string TfmDescriptorSetName = "TfmColumnDescriptor";

        /// <summary>
        /// The c-scan descriptor applicative dataset path
        /// </summary>
        public const string CScanDescriptorSetPath = ApplicationName + "/" + CScanDescriptorSetName;

        /// <summary>
        /// The Tfm descriptor applicative dataset path.
        /// </summary>
        public const string TfmDescriptorSetPath = ApplicationName + "/" + TfmDescriptorSetName;

        /// <summary>
        /// The column count attribute name
        /// </summary>
        public const string ColumnCountName = "ColumnCount";

        /// <summary>
        /// The group beam count dataset name
        /// </summary>
        public const string GroupBeamCount = "GroupBeamCount";

        /// <summary>
        /// The group Tfm count dataset name
        /// </summary>
        public const string GroupColumnCount = "GroupColumnCount";

        /// <summary>
        /// The version application attribute name
        /// </summary>
        public const string VersionAttributeName = "Version";

        /// <summary>
        /// The preview field
        /// </summary>
        public const string PreviewSetName = "Preview";

        /// <summary>
        /// The beam count field.
        /// </summary>
        public const string BeamCountName = "BeamCount";

        /// <summary>
        /// The head field.
        /// </summary>
        public const string HeadName = "Head";

        /// <summary>
        /// The tail field.
        /// </summary>
        public const string TailName = "Tail";

        /// <summary>
        /// The scan type field.
        /// </summary>
        public const string ScanTypeName = "ScanType";

        /// <summary>
        /// The data placement field.
        /// </summary>
        public const string DataPlacementName = "DataPlacement";

        /// <summary>
        /// Applicative field for the overlay file name.
        /// </summary>
        public const string OverlayFileName = "OverlayFileName";

        /// <summary>
        /// The preview path
        /// </summary>
        public const string PreviewSetPath = ApplicationName + "/" + PreviewSetName;

        /// <summary>
        /// The application information applicative path
        /// </summary>
        public const string ApplicationInformationPath = ApplicationName + "/ApplicationInformation";

        /// <summary>
        /// The applicative dataset location for the beam count.
        /// </summary>
        public const string BeamCountPath = ApplicationName + "/" + GroupBeamCount;

        /// <summary>
        /// The applicative dataset location for the tfm count.
        /// </summary>
        public const string TfmCountPath = ApplicationName + "/" + GroupColumnCount;

        /// <summary>
        /// The scan type as a 2D raster, "RasterScan"
        /// </summary>
        public const string RasterScanType = "RasterScan";

        /// <summary>
        /// The scan type as a 1D or line scan, "OneLineScan"
        /// </summary>
        public const string OneLineScanType = "OneLineScan";

        /// <summary>
        /// The data placement applicative field value for Historical
        /// </summary>
        public const string HistoricalData = "HistoricalData";

        /// <summary>
        /// The data placement applicative field value for Positional
        /// </summary>
        public const string PositionalData = "PositionalData";

        /// <summary>
        /// This version follows the same naming convention as .NET Assemblies
        /// </summary>
        public static readonly string ApplicationSectionVersion
            = string.Format("{0}.{1}.{2}", ApplicationSectionVersionMajor, ApplicationSectionVersionMinor,
                ApplicationSectionVersionRevision);

        /// <summary>
        /// The name used to persist the application section version
        /// </summary>
        public const string ApplicationSectionVersionName = "ApplicationSectionVersion";

        /// <summary>
        /// The current major revision supported by this library
        /// </summary>
        public const uint ApplicationSectionVersionMajor = 1;

        /// <summary>
        /// The current minor version supported by this library
        /// </summary>
        public const uint ApplicationSectionVersionMinor = 0;

        /// <summary>
        /// The current version revision supported by this library
        /// </summary>
        public const uint ApplicationSectionVersionRevision = 0;

        /// <summary>
        /// Checks to see if ApplicationInformation has been created and in use.
        /// </summary>
        /// <param name="h5File">The raw H5 file handle</param>
        /// <returns>True iff ApplicationInformation section exists. </returns>
        private static bool HasApplicationInformation(IntPtr h5File)
        {
            // A zero-length string at this path means the section has never been written.
            return UnifiedFileAccess.GetApplicationStringLength(h5File, ApplicationInformationPath) != 0;
        }

        /// <summary>
        /// Generic string method to write application information to file
        /// </summary>
        /// <param name="h5File">The standard HDF5 file identifier created.</param>
        /// <param name="attributeName">The name of the attribute to write.</param>
        /// <param name="attributeValue">The attribute value as a string.</param>
        private static void WriteApplicationInformation(IntPtr h5File, string attributeName, string attributeValue)
        {
            // The marker string and the section version are written once, the first time any
            // attribute is stored; later writes only add attributes.
            if (!HasApplicationInformation(h5File))
            {
                if (!UnifiedFileAccess.WriteApplicationString(h5File, ApplicationInformationPath, "Application Information", true))
                {
                    throw new InvalidOperationException("Could not write application information " + attributeName);
                }
                if (!UnifiedFileAccess.WriteApplicationAttribute(h5File, ApplicationInformationPath, ApplicationSectionVersionName, ApplicationSectionVersion))
                {
                    throw new InvalidOperationException("Could not write application section version");
                }
            }

            if (!UnifiedFileAccess.WriteApplicationAttribute(h5File, ApplicationInformationPath, attributeName, attributeValue))
            {
                throw new InvalidOperationException("Could not write application attribute name " + attributeName + " value = " + attributeValue);
            }
        }

        /// <summary>
        /// Generic string method to read application information from file
        /// </summary>
        /// <param name="h5File">The standard HDF5 file identifier created.</param>
        /// <param name="attributeName">The name of the attribute to read.</param>
        /// <returns>A string indicating the attribute value.</returns>
        private static unsafe string ReadApplicationInformation(IntPtr h5File, string attributeName)
        {
            if (!HasApplicationInformation(h5File))
            {
                throw new InvalidOperationException("Nde File has no ApplicationInformation section");
            }

            // The attribute length in bytes sizes the UTF-8 buffer.
            var dataSize = (int)UnifiedFileAccess.GetApplicationAttributeLength(h5File, ApplicationInformationPath, attributeName);
            // An empty byte array cannot be pinned at index 0, so a zero length returns the empty
            // string first.
            if (dataSize == 0)
            {
                // we need this special case to properly accomodate reading of empty string
                return "";
            }
            var data = new byte[dataSize];

            fixed (byte* p = &(data[0]))
            {
                UnifiedFileAccess.ReadApplicationAttribute(h5File, ApplicationInformationPath, attributeName, (char*)p);
            }

            // Bytes are decoded as UTF-8 whatever the pointer type passed to the native read.
            var value = Encoding.UTF8.GetString(data);
            return value;
        }

        /// <summary>
        /// Returns true if the application section version is supported.
        /// </summary>
        /// <param name="h5File">The standard HDF5 file identifier created.</param>
        public static bool IsApplicationSectionVersionSupported(IntPtr h5File)
        {
            uint major, minor, revision;
            if (!GetApplicationSectionVersion(h5File, out major, out minor, out revision))
            {
                return false;
            }

            // Only a newer major version is rejected; newer minor and revision values are
            // accepted.
            if (major > ApplicationSectionVersionMajor)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Attempts to parse any existing ApplicationSectionVersion. 
        /// </summary>
        /// <param name="h5File">The standard HDF5 file identifier created.</param>
        /// <param name="major">A positive integer greater than or equal to 0.</param>
        /// <param name="minor">A positive integer greater than or equal to 0.</param>
        /// <param name="revision">A positive integer greater than or equal to 0.</param>
        public static bool GetApplicationSectionVersion(IntPtr h5File, out uint major, out uint minor, out uint revision)
        {
            major = 0;
            minor = 0;
            revision = 0;
            // Throws, rather than returning false, if the section does not exist.
            var version = ReadApplicationInformation(h5File, ApplicationSectionVersionName);
            var tokens = version.Split(new char[] { '.' });
            // Exactly three dot-separated parts are needed, for example "1.0.0"; "1.0" is refused.
            if (tokens.Length != 3)
            {
                return false;
            }
            if (!uint.TryParse(tokens[0], out major))
            {
                return false;
            }
            if (!uint.TryParse(tokens[1], out minor))
            {
                return false;
            }
            if (!uint.TryParse(tokens[2], out revision))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Write the beam count field.
        /// </summary>
        /// <param name="beamCount">The number of beams.</param>
        /// <param name="h5File">The standard HDF5 file identifier created.</param>
        public static void WriteBeamCountApplicative(long beamCount, IntPtr h5File)
        {
            WriteApplicationInformation(h5File, BeamCountName, beamCount.ToString());
        }

        /// <summary>
        /// Write the head field.
        /// </summary>
        /// <param name="head">The new head value.</param>
        /// <param name="h5File">The standard HDF5 file identifier created.</param>
        public static void WriteHead(long head, IntPtr h5File)
        {
            WriteApplicationInformation(h5File, HeadName, head.ToString());
        }

        /// <summary>
        /// Write the tail field.
        /// </summary>
        /// <param name="tail">The new tail value.</param>
        /// <param name="h5File">The standard HDF5 file identifier created.</param>
        public static void WriteTail(long tail, IntPtr h5File)
        {
            WriteApplicationInformation(h5File, TailName, tail.ToString());
        }

        /// <summary>
        /// Reads the head field
        /// </summary>
        /// <param name="h5File">The standard HDF5 file identifier created.</param>
        public static long ReadHead(IntPtr h5File)
        {
            // long.Parse throws on an empty or non-numeric stored value.
            return long.Parse(ReadApplicationInformation(h5File, HeadName));
        }

        /// <summary>
        /// Reads the tail field
        /// </summary>
        /// <param name="h5File">The standard HDF5 file identifier created.</param>
        public static long ReadTail(IntPtr h5File)
        {
            return long.Parse(ReadApplicationInformation(h5File, TailName));
        }

        /// <summary>
        /// Read the overlay file name from H5
        /// </summary>
        /// <param name="h5File">The file ID</param>
        /// <returns>The name of the overlay file</returns>
        public static string ReadOverlayFileName(IntPtr h5File)
        {
            return ReadApplicationInformation(h5File, OverlayFileName);
        }

        /// <summary>
        /// Read the beam count applicative to the file
        /// </summary>
        /// <param name="h5File">The file ID</param>
        /// <returns>The beam count</returns>
        public static long ReadBeamCountApplicative(IntPtr h5File)
        {
            return long.Parse(ReadApplicationInformation(h5File, BeamCountName));
        }

        /// <summary>
        /// Write the name of the associated overlay file.
        /// </summary>
        public static void WriteOverlayFileName(string overlayFileName, IntPtr h5File)
        {
            WriteApplicationInformation(h5File, OverlayFileName, overlayFileName);
        }

        /// <summary>
        /// Write the scan type field.
        /// </summary>
        /// <param name="scanType">The scan type to be written into the file</param>
        /// <param name="h5File">The standard HDF5 file identifier created.</param>
        public static void WriteScanType(string scanType, IntPtr h5File)
        {
            WriteApplicationInformation(h5File, ScanTypeName, scanType);
        }

        /// <summary>
        /// Write the data placement field.
        /// </summary>
        /// <param name="h5File">The standard HDF5 file identifier created.</param>
        public static void WriteDataPlacementType(string placementType, IntPtr h5File)
        {
            WriteApplicationInformation(h5File, DataPlacementName, placementType);
        }

        /// <summary>
        /// Reads the scan type attribute from the file
        /// </summary>
        /// <param name="h5File">The standard HDF5 file identifier created.</param>
        public static string ReadScanType(IntPtr h5File)
        {
            return ReadApplicationInformation(h5File, ScanTypeName);
        }

        /// <summary>
        /// Read an arbitrary attribute from the application information section
        /// </summary>
        /// <param name="h5File">The standard HDF5 file identifier created.</param>
        /// <param name="customAttributeName">The name of the custom attribute</param>
        /// <returns>The string value that was read</returns>
        /// <remarks>There are no safety checks to make sure that the custom attribute is specified properly</remarks>
        public static string ReadCustomInformation(IntPtr h5File, string customAttributeName)
        {
            return ReadApplicationInformation(h5File, customAttributeName);
        }

        /// <summary>
        /// Read the group count (i.e. beam count) from the file at the group
        /// </summary>
        /// <param name="groupId">Index into the group </param>
        /// <param name="file">The file ID</param>
        /// <param name="beamCount">The beam count</param>
        /// <param name="tfmColumnCount">The TFM column count</param>
        public static unsafe void ReadGroupCount(uint groupId, IntPtr file, out int beamCount, out int tfmColumnCount)
        {
            int readBeamCount = 0;
            int readTfmColumnCount = 0;
            // Each group takes a 4-byte slot, so group g is read at byte offset 4g. For example,
            // group 2 starts at offset 8.
            long[] dimensions = { 4 };
            long[] offset = { 4 * groupId };
            fixed (long* hdf5Dimensions = &(dimensions[0]))
            {
                fixed (long* hdf5Offset = &(offset[0]))
                {
                    // Read the beam count
                    UnifiedFileAccess.ReadApplicationDataset(file, BeamCountPath, hdf5Offset, hdf5Dimensions, (void*)(&readBeamCount));
                    // Both datasets are read whatever the group kind; a missing dataset leaves its
                    // count at 0.
                    UnifiedFileAccess.ReadApplicationDataset(file, TfmCountPath, hdf5Offset, hdf5Dimensions, (void*)(&readTfmColumnCount));
                }
            }

            beamCount = readBeamCount;
            tfmColumnCount = readTfmColumnCount;
        }

        /// <summary>
        /// Write the group count (i.e. beam count) to the file
        /// </summary>
        /// <param name="groups">List of groups</param>
        /// <param name="file">The file ID</param>
        public static unsafe void WriteGroupCount(IReadOnlyList<Group> groups, IntPtr file)
        {
            // Element size is 1, so the extent is 4 bytes per group, enough for one int each.
            long[] dimensionsGroup = { groups.Count * 4 };

            // Each dataset is created when at least one group of its kind is present, and the
            // loop below writes to whichever dataset matches each group.
            if (groups.Any(g => NdeUtilities.IsPaGroup(g)))
            {
                fixed (long* hdf5Dimensions = &(dimensionsGroup[0]))
                {
                    UnifiedFileAccess.CreateApplicationDataset(file,
                        BeamCountPath,
                        OmniscanApplicativeInformation.GroupBeamCount,
                        1,
                        dimensionsGroup.Length, hdf5Dimensions);
                }
            }
            if (groups.Any(g => !NdeUtilities.IsPaGroup(g)))
            {
                fixed (long* hdf5Dimensions = &(dimensionsGroup[0]))
                {
                    UnifiedFileAccess.CreateApplicationDataset(file,
                        TfmCountPath,
                        OmniscanApplicativeInformation.GroupColumnCount,
                        1,
                        dimensionsGroup.Length, hdf5Dimensions);
                }
            }

            for (int groupIdx = 0; groupIdx < groups.Count; groupIdx++)
            {
                if (NdeUtilities.IsPaGroup(groups[groupIdx]))
                {
                    var beamCount = groups[groupIdx].AscanCount;
                    dimensionsGroup = new long[] { 4 };
                    // The offset is in bytes, matching the element size of 1 above.
                    long[] groupOffset = { groupIdx * 4 };
                    fixed (long* hdf5Dimensions = &(dimensionsGroup[0]))
                    {
                        fixed (long* hdf5Offset = &(groupOffset[0]))
                        {
                            if (!UnifiedFileAccess.WriteApplicationDataset(file, BeamCountPath, hdf5Offset, hdf5Dimensions,
                                (void*)(&beamCount)))
                            {
                                throw new InvalidOperationException("Could not write application dataset " + BeamCountPath);
                            }
                        }
                    }
                }
                else
                {
                    var tfmColumnCount = groups[groupIdx].TfmColumnCount;
                    dimensionsGroup = new long[] { 4 };
                    long[] groupOffset = { groupIdx * 4 };
                    fixed (long* hdf5Dimensions = &(dimensionsGroup[0]))
                    {
                        fixed (long* hdf5Offset = &(groupOffset[0]))
                        {
                            if (!UnifiedFileAccess.WriteApplicationDataset(file, TfmCountPath, hdf5Offset, hdf5Dimensions,
                                (void*)(&tfmColumnCount)))
                            {
                                throw new InvalidOperationException("Could not write application dataset " + TfmCountPath);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the preview image to the Applicative section of the raw file.
        /// </summary>
        /// <param name="buffer">The image data in os file format.</param>
        /// <param name="version">The version of the image data format.</param>
        /// <param name="h5File">The standard HDF5 file identifier created.</param>
        public static unsafe void WritePreview(byte[] buffer, Foundation.ExtensibleFile.Version version, IntPtr h5File)
        {
            long[] dimensionsPreview = { 1 };
            long[] offset = new long[1];
            // The whole image is stored as a single element whose size is the buffer length; an
            // empty buffer throws when it is pinned.
            var bufferSize = buffer.Length;

            fixed (byte* pArrayImage = &(buffer[0]))
            {
                fixed (long* pLongDimensions = &(dimensionsPreview[0]))
                {
                    fixed (long* pLongOffset = &(offset[0]))
                    {
                        UnifiedFileAccess.CreateApplicationDataset(h5File,
                                PreviewSetPath,
                                OmniscanApplicativeInformation.PreviewSetName,
                                bufferSize,
                                1,
                                pLongDimensions);
                        // The result of this write is not checked, while the version attribute
                        // write that follows is.
                        UnifiedFileAccess.WriteApplicationDataset(h5File, PreviewSetPath, pLongOffset,
                            pLongDimensions, (void*)(pArrayImage));
                    }
                }
            }

            if (!UnifiedFileAccess.WriteApplicationAttribute(h5File, PreviewSetPath, VersionAttributeName, version.ToString()))
            {
                throw new InvalidOperationException("could not write Version");
            }
        }

        /// <summary>
        /// Reads the preview image from the Applicative section of the raw file
        /// </summary>
        /// <param name="version">The image version (os format or typical format). </param>
        /// <param name="h5File">The standard HDF5 file identifier created.</param>
        /// <returns>The preview image data as a byte array. </returns>
        public static unsafe byte[] ReadPreview(ref Foundation.ExtensibleFile.Version version, IntPtr h5File)
        {
            long[] dimensionsData = { 1 };
            long[] offsetData = new long[1];
            var dataSize = UnifiedFileAccess.GetApplicationDatasetDataSize(h5File, PreviewSetPath);
            // A zero size means no preview is stored, and null is returned.
            if (dataSize == 0)
            {
                return null;
            }
            var attributeSize = (int)UnifiedFileAccess.GetApplicationAttributeLength(h5File, PreviewSetPath, VersionAttributeName);
            var rawData = new byte[dataSize];

            fixed (byte* pArrayData = &(rawData[0]))
            {
                fixed (long* pLongDimensionsData = &(dimensionsData[0]))
                {
                    fixed (long* pLongOffsetData = &(offsetData[0]))
                    {
                        UnifiedFileAccess.ReadApplicationDataset(h5File, PreviewSetPath, pLongOffsetData, pLongDimensionsData, (void*)(pArrayData));
                    }
                }
            }

            // With no version attribute, the caller's version is left unchanged.
            if (attributeSize > 0)
            {
                var rawAttribute = new byte[attributeSize];

                fixed (byte* pArrayAttribute = &(rawAttribute[0]))
                {
                    UnifiedFileAccess.ReadApplicationAttribute(h5File, PreviewSetPath, VersionAttributeName,
                        (char*)(pArrayAttribute));
                }

                var versionString = Encoding.UTF8.GetString(rawAttribute);
                version = Foundation.ExtensibleFile.Version.FromString(versionString);
            }

            return rawData;
        }

        /// <summary>
        /// Write the c-scan column count to the file
        /// </summary>
        /// <param name="count">The number of columns in the file</param>
        /// <param name="h5File">The standard HDF5 file identifier created.</param>
        public static void WriteColumnCountApplicative(long count, IntPtr h5File)
        {
            WriteApplicationInformation(h5File, ColumnCountName, count.ToString());
        }

        /// <summary>
        /// Read the c-scan column count to the file
        /// </summary>
        /// <param name="h5File">The standard HDF5 file identifier created.</param>
        /// <returns>The column count from the file</returns>
        public static long ReadColumnCountApplicative(IntPtr h5File)
        {
            return long.Parse(ReadApplicationInformation(h5File, ColumnCountName));
        }

        /// <summary>
        /// Gets information about the version of the current executable.
        /// </summary>
        /// <returns>FileVersionInfo containing the versioning of the executable..</returns>
        public static FileVersionInfo GetFileVersionInfo()
        {
            // The entry assembly is null when called from unmanaged hosts, so the executing
            // assembly is used instead.
            var assembly = Assembly.GetEntryAssembly();
            if (assembly == null)
            {
                assembly = Assembly.GetExecutingAssembly();
            }
            return FileVersionInfo.GetVersionInfo(assembly.Location);
        }

        /// <summary>
        /// Retrieves the data placement from the file
        /// </summary>
        /// <param name="h5File">The standard HDF5 file identifier created.</param>
        public static RawCycleDataPlacementType ReadDataPlacement(IntPtr h5File)
        {
            var dataPlacement = ReadApplicationInformation(h5File, DataPlacementName);
            if (dataPlacement == HistoricalData)
            {
                return RawCycleDataPlacementType.Historical;
            }

            if (dataPlacement == PositionalData)
            {
                return RawCycleDataPlacementType.Positional;
            }

            // Any other stored string maps to Unknown; an absent section throws inside
            // ReadApplicationInformation.
            return RawCycleDataPlacementType.Unknown;
        }
    }
}
