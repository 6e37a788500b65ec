namespace Minoza.DataAbstraction.RAWCycleDataFile.RawCycleFile.NdeFile
{
    public static class NdeVersion
    {
        /// <summary>
        /// This is the NDE version that added the Status flags in the channel and scan data area.
        /// </summary>
        public const string ValidDomainStatusMinVersion = "5.13.0.943";

        /// <summary>
        /// This is the current NDE version.
        /// </summary>
        public const string Current = "3.3.0";

        /// <summary>
        /// System.Version cannot parse the "-Dev" suffix directly.
        /// </summary>
        public const string Next = "4.0.0-Dev";
    }
}
