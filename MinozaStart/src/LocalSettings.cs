using Minoza.Model.File;

namespace Minoza.Start
{
    /// <summary>
    /// The operator's local settings, kept for the run.
    /// </summary>
    public sealed class LocalSettings : ILocalSettings
    {
        public bool IsGeoLocationEnabled { get; set; }
        public string LastTraceabilityForm { get; set; }
        public void Save() { }
    }
}
