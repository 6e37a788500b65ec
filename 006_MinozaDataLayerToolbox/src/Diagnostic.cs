namespace Minoza.DataLayerToolbox
{
    using Minoza.DiagnosticFoundation;

    /// <summary>
    /// Implementation of diagnostic singleton
    /// </summary>
    static class Diagnostic
    {
        /// <summary>
        /// Diagnostic singleton.
        /// </summary>
        public static Minoza.DiagnosticFoundation.Diagnostic Instance
        {
            // Get-only, so Instance cannot be reassigned after type initialization.
            get;
        }

        /// <summary>
        /// Assigned <see cref="Instance"/> instance.
        /// </summary>
        static Diagnostic()
        {
            // The static constructor runs once, before first use, so every caller shares this one
            // diagnostic object.
            Instance = new Minoza.DiagnosticFoundation.Diagnostic();
        }
    }
}
