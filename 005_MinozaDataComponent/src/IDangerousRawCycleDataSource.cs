namespace Minoza.DataComponent
{
    using UltrasoundFoundation;

    /// <summary>
    /// Raw cycle data source that fulfills the requirements of <see cref="IRawCycleDataSource"/>
    /// while enabling the consumer to write raw data to disk.  This is
    /// the source for scan data collected by a single channel (there is at most one data source per
    /// channel).
    /// </summary>
    internal interface IDangerousRawCycleDataSource : IRawCycleDataSource
    {
        /// <summary>
        /// Gets the object that serializes raw cycle data to this data source.
        /// </summary>
        /// <returns>The raw cycle data serializer.</returns>
        IRawCycleDataSerializer GetRawCycleDataSerializer();
    }
}
