/*
 * Gathers, as compile-time constants, the names of datasets, attributes and values used in the
 * data file, along with their slash-separated paths rooted at ApplicationName.
 */
namespace Minoza.RAWCycleDataFile.RawCycleFile.NdeFile
{
    internal sealed class DatasetPaths
    {
        /// <summary>
        /// Every *Path constant below is built from this prefix, so changing it moves all of them.
        /// </summary>
        public const string ApplicationName = "MXU";
        public const string CompanyName = "ExampleCo";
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
        public const string CScanDescriptorSetPath = ApplicationName + "/" + CScanDescriptorSetName;

        public const string TfmDescriptorSetName = "TfmColumnDescriptor";
        public const string TfmDescriptorSetPath = ApplicationName + "/" + TfmDescriptorSetName;

        public const string EncoderDescriptorSetName = "EncoderColumnDescriptor";
        public const string EncoderDescriptorSetPath = ApplicationName + "/" + EncoderDescriptorSetName;

        public const string DigitalInputDescriptorSetName = "DigitalInputColumnDescriptor";
        public const string DigitalInputDescriptorSetPath = ApplicationName + "/" + DigitalInputDescriptorSetName;

        /// <summary>
        /// Bare names without the ApplicationName prefix, unlike the *Path constants.
        /// </summary>
        public const string ColumnCountName = "ColumnCount";
        public const string GroupBeamCount = "GroupBeamCount";
        public const string GroupColumnCount = "GroupColumnCount";
        public const string EncoderCountName = "EncoderCount";
        public const string VersionAttributeName = "Version";

        public const string PreviewSetName = "Preview";
        public const string BeamCountName = "BeamCount";
        public const string HeadName = "Head";
        public const string TailName = "Tail";
        public const string ScanTypeName = "ScanType";
        public const string DataPlacementName = "DataPlacement";
        public const string OverlayFileName = "OverlayFileName";
        public const string PreviewSetPath = ApplicationName + "/" + PreviewSetName;
        public const string ApplicationInformationPath = ApplicationName + "/ApplicationInformation";
        /// <summary>
        /// Built from GroupBeamCount and GroupColumnCount, not from BeamCountName or
        /// ColumnCountName.
        /// </summary>
        public const string BeamCountPath = ApplicationName + "/" + GroupBeamCount;
        public const string TfmCountPath = ApplicationName + "/" + GroupColumnCount;

        /// <summary>
        /// Value strings, not names or paths.
        /// </summary>
        public const string RasterScanType = "RasterScan";
        public const string OneLineScanType = "OneLineScan";

        public const string HistoricalData = "HistoricalData";
        public const string PositionalData = "PositionalData";

        public const string ApplicationSectionVersionName = "ApplicationSectionVersion";

        /// <summary>
        /// Formatted as major.minor.revision, giving "1.0.0" from the constants below. It can use
        /// them although they are declared later, because constants are substituted at compile time
        /// instead of being initialized in order.
        /// </summary>
        public static readonly string ApplicationSectionVersion = string.Format("{0}.{1}.{2}", ApplicationSectionVersionMajor, ApplicationSectionVersionMinor, ApplicationSectionVersionRevision);

        public const uint ApplicationSectionVersionMajor = 1;
        public const uint ApplicationSectionVersionMinor = 0;
        public const uint ApplicationSectionVersionRevision = 0;
    }
}
