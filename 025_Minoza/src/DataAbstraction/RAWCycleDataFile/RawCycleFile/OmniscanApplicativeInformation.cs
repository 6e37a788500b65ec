/*
 * Defines where application data lives inside an open file handle, and gives static helpers that
 * store and read it back. Every path joins ApplicationName and a set name with "/", so all nodes
 * sit under one application root. Beam count, column count and scan type are written as string
 * attributes on one application-information node, which is created the first time any of them is
 * written. Reading one requires that node to exist and decodes the attribute bytes as UTF-8. The
 * numeric readers parse that text back with long.Parse. A preview image is kept as its own byte
 * dataset with a version string attribute.
 */
namespace Minoza.DataAbstraction.RAWCycleDataFile.RawCycleFile
{
    using Minoza.DataAbstraction.RawCycleFile.FileAccess;
    using Minoza.Foundation.ExtensibleFile;
    using System;
    using System.Diagnostics;
    using System.Reflection;
    using System.Text;
    using Version = Minoza.Foundation.ExtensibleFile.Version;

    public class OmniscanApplicativeInformation
    {
        public const string CompanyName = "ExampleCompany";
        public const string ApplicationName = "MXU";

        public const string BusinessSetupSetPath = ApplicationName + "/BusinessSetup";
        public const string ModelSetupSetPath = ApplicationName + "/ModelSetup";

        public const string AScanDataSetName = "RawAScan";
        public const string AScanDataSetPath = ApplicationName + "/" + AScanDataSetName;
        public const string TfmDataSetName = "TFMColumn";
        public const string TfmDataSetPath = ApplicationName + "/" + TfmDataSetName;
        public const string AScanDescriptorSetName = "AscanDescriptor";
        public const string AScanDescriptorSetPath = ApplicationName + "/" + AScanDescriptorSetName;
        public const string CScanDataSetName = "RawCScan";
        public const string CScanDataSetPath = ApplicationName + "/" + CScanDataSetName;
        public const string CScanDescriptorSetName = "CscanDescriptor";
        public const string TfmDescriptorSetName = "TfmColumnDescriptor";
        /// <summary>
        /// BeamCountSetName holds the same text as BeamCountName below; the beam count helpers use
        /// BeamCountName as the attribute key.
        /// </summary>
        public const string BeamCountSetName = "BeamCount";
        public const string CScanDescriptorSetPath = ApplicationName + "/" + CScanDescriptorSetName;
        public const string TfmDescriptorSetPath = ApplicationName + "/" + TfmDescriptorSetName;
        public const string ColumnCountName = "ColumnCount";
        public const string VersionAttributeName = "Version";

        public const string PreviewSetName = "Preview";
        public const string BeamCountName = "BeamCount";
        public const string ScanTypeName = "ScanType";

        public const string PreviewSetPath = ApplicationName + "/" + PreviewSetName;
        public const string ColumnCountSetPath = ApplicationName + "/" + ColumnCountName;
        public const string ApplicationInformationPath = ApplicationName + "/ApplicationInformation";

        /// <summary>
        /// These are the intended values for WriteScanType. ReadScanType returns whatever string
        /// was stored and does not check it against them.
        /// </summary>
        public const string RasterScanType = "RasterScan";
        public const string OneLineScanType = "OneLineScan";

        /// <summary>
        /// A zero string length at ApplicationInformationPath is taken to mean the node has not
        /// been created yet.
        /// </summary>
        private static bool HasApplicationInformation(IntPtr h5File)
        {
            return UnifiedFileAccess.GetApplicationStringLength(h5File, ApplicationInformationPath) != 0;
        }

        /// <summary>
        /// The node must exist before an attribute can be attached to it, so the first call writes
        /// a placeholder string there. Later calls skip that step and only add or overwrite the
        /// attribute.
        /// </summary>
        private static void WriteApplicationInformation(IntPtr h5File, string attributeName, string attributeValue)
        {
            if (!HasApplicationInformation(h5File))
                UnifiedFileAccess.WriteApplicationString(h5File, ApplicationInformationPath, "Application Information", true);

            UnifiedFileAccess.WriteApplicationAttribute(h5File, ApplicationInformationPath, attributeName, attributeValue);
        }

        /// <summary>
        /// Throws InvalidOperationException when no attribute has ever been written. Otherwise it
        /// sizes a byte buffer from the reported attribute length, lets native code fill it and
        /// decodes the bytes as UTF-8. A reported length of zero makes the pin on element 0 throw
        /// IndexOutOfRangeException.
        /// </summary>
        private static string ReadApplicationInformation(IntPtr h5File, string attributeName)
        {
            if (!HasApplicationInformation(h5File))
                throw new InvalidOperationException("Nde File has no ApplicationInformation section");

            var attributeValueBytes = new byte[(int)UnifiedFileAccess.GetApplicationAttributeLength(h5File, ApplicationInformationPath, attributeName)];
            unsafe
            {
                // Pinning stops the garbage collector from moving the array while native code
                // writes through the pointer. The cast to char* only matches the native signature;
                // the data is still handled as raw bytes.
                fixed (byte* attributeValuePtr = &attributeValueBytes[0])
                {
                    UnifiedFileAccess.ReadApplicationAttribute(h5File, ApplicationInformationPath, attributeName, (char*)attributeValuePtr);
                }
            }
            return Encoding.UTF8.GetString(attributeValueBytes);
        }

        /// <summary>
        /// The count is stored as decimal text, and ReadBeamCountApplicative turns it back into a
        /// long with long.Parse. That call throws if the stored text is not a valid number.
        /// </summary>
        public static void WriteBeamCountApplicative(long beamCount, IntPtr h5File)
        {
            WriteApplicationInformation(h5File, BeamCountName, beamCount.ToString());
        }

        public static long ReadBeamCountApplicative(IntPtr h5File)
        {
            return long.Parse(ReadApplicationInformation(h5File, BeamCountName));
        }

        public static void WriteScanType(string scanType, IntPtr h5File)
        {
            WriteApplicationInformation(h5File, ScanTypeName, scanType);
        }

        public static string ReadScanType(IntPtr h5File)
        {
            return ReadApplicationInformation(h5File, ScanTypeName);
        }

        /// <summary>
        /// Creates a one-dimensional dataset of buffer.Length bytes, writes the buffer into it, and
        /// only then attaches the version string, because the attribute needs the dataset to exist.
        /// An empty buffer throws when element 0 is pinned.
        /// </summary>
        public static void WritePreview(byte[] buffer, Version version, IntPtr h5File)
        {
            unsafe
            {
                long[] offset = new long[1] { 1 };
                long[] memorySize = new long[1];

                var memory = buffer.Length;
                fixed (byte* ptr = &buffer[0])
                {
                    fixed (long* coordinates = &offset[0])
                    {
                        fixed (long* units = &memorySize[0])
                        {
                            UnifiedFileAccess.CreateApplicationDataset(h5File, PreviewSetPath, PreviewSetName, memory, 1, coordinates, null, 0);
                            UnifiedFileAccess.WriteApplicationDataset(h5File, PreviewSetPath, units, coordinates, ptr);
                        }
                    }
                }
            }

            UnifiedFileAccess.WriteApplicationAttribute(h5File, PreviewSetPath, VersionAttributeName, version.ToString());
        }

        /// <summary>
        /// Returns null when the preview dataset reports zero size, and leaves version unchanged in
        /// that case. Otherwise it reads all the bytes. It replaces version through
        /// Version.FromString only when a non-empty version attribute is present, so the caller's
        /// value stays as the default when it is missing.
        /// </summary>
        public static byte[] ReadPreview(ref Version version, IntPtr h5File)
        {
            unsafe
            {
                long[] offset = new long[1] { 1 };
                long[] memorySize = new long[1];

                var memory = (long)UnifiedFileAccess.GetApplicationDatasetDataSize(h5File, PreviewSetPath);
                if (memory == 0)
                {
                    return null;
                }

                var versionLength = (int)UnifiedFileAccess.GetApplicationAttributeLength(h5File, PreviewSetPath, VersionAttributeName);

                var result = new byte[memory];
                fixed (byte* ptr = &result[0])
                {
                    fixed (long* coordinates = &memorySize[0])
                    {
                        fixed (long* units = &offset[0])
                        {
                            UnifiedFileAccess.ReadApplicationDataset(h5File, PreviewSetPath, coordinates, units, ptr);
                        }
                    }
                }

                if (versionLength > 0)
                {
                    var versionBytes = new byte[versionLength];
                    fixed (byte* ptr = &versionBytes[0])
                    {
                        UnifiedFileAccess.ReadApplicationAttribute(h5File, PreviewSetPath, VersionAttributeName, (char*)ptr);
                    }
                    var versionString = Encoding.UTF8.GetString(versionBytes);
                    version = Version.FromString(versionString);
                }
                return result;
            }
        }

        /// <summary>
        /// Uses the same text round trip as the beam count: written with ToString and read back
        /// with long.Parse.
        /// </summary>
        public static void WriteColumnCountApplicative(long count, IntPtr h5File)
        {
            WriteApplicationInformation(h5File, ColumnCountName, count.ToString());
        }

        public static long ReadColumnCountApplicative(IntPtr h5File)
        {
            return long.Parse(ReadApplicationInformation(h5File, ColumnCountName));
        }

        /// <summary>
        /// GetEntryAssembly can return null, for example when the code is called from an unmanaged
        /// host; the executing assembly is then used instead. The version data is read from that
        /// assembly's file on disk.
        /// </summary>
        public static FileVersionInfo GetFileVersionInfo()
        {
            Assembly asm = Assembly.GetEntryAssembly();

            if (asm == null)
                asm = Assembly.GetExecutingAssembly();

            FileVersionInfo info = FileVersionInfo.GetVersionInfo(asm.Location);

            return info;
        }
    }
}
