// Stand-in for the maker's HAL environment library (HALServiceGatewayEnvironement.dll): the names
// the HAL service uses for its diagnostic dump. Without the hardware service there is no
// configuration file to edit, so activation does nothing.
namespace HALServiceGatewayEnvironement
{
    public static class HALConfigurationFileEditor
    {
        private const string DiagnosticDumpEventName = "HALServiceGateway_DiagnosticDump";
        private const string DiagnosticDumpFileName = "HALDiagnosticDump.bin";

        public static string GetDiagnosticDumpEventName()
        {
            return DiagnosticDumpEventName;
        }

        public static string GetDiagnosticDumpFileName()
        {
            return DiagnosticDumpFileName;
        }

        public static void ActivateDiagnostic()
        {
        }
    }
}
