namespace Minoza.Model.File
{
    /// <summary>
    /// Settings of this instrument kept between sessions, apart from the setups.
    /// </summary>
    public interface ILocalSettings
    {
        bool IsGeoLocationEnabled { get; set; }

        /// <summary>
        /// The traceability form last used.
        /// </summary>
        string LastTraceabilityForm { get; set; }

        /// <summary>
        /// Writes the settings to their storage.
        /// </summary>
        void Save();
    }
}
