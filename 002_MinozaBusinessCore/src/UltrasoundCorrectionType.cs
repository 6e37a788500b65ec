namespace Minoza.BusinessCore
{
    /// <summary>
    /// Sets which measure a position is reported in.
    /// </summary>
    public enum UltrasoundCorrectionType
    {
        /// <summary>Indicates the defect depth in the specimen(unit depends)</summary>
        TrueDepth = 0,
        /// <summary>Indicates the defect distance with respect to the probe center point (unit depends)</summary>
        HalfPath = 1,
        /// <summary>Indicates the time of flight of the wave from the probe transmitter to the flaw (unit: µs) </summary>
        FullPath = 2
    };
}
