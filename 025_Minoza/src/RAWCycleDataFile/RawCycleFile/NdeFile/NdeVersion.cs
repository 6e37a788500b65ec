namespace Minoza.RAWCycleDataFile.RawCycleFile.NdeFile;

/// <summary>
/// Version strings are compared as assembly versions, not as text.
/// </summary>
public static class NdeVersion
{
    /* BUG 155533 (2023-07-28) -> Added Min version for the valid 'domain status' support.
       Please note a discrepancy between the Year. In V5.13.0.943 we have a hotfix which historical version is 2023.
       In V5.13.0.935 we have the official version which can be based on a 2024 version number....so this is a special case for NDE3.0
       Once this version is available, any NDE3.0 files which has version grater than this one will be able to import 'domainStatus' attributed. (Which is already what 2.4 is doing).
       Version comparison is supposed to be done with the class 'OvcAssemblyVersion'. */
    public const string ValidDomainStatusMinVersion = "5.13.0.943";

    // Current Version Number managed by this repository.
    public const string Current = "3.3.0";
    /// <summary>
    /// The "-Dev" suffix is not a plain four-part version, so it cannot be parsed the same way as
    /// the minimum above.
    /// </summary>
    public const string Next = "4.0.0-Dev";
}
