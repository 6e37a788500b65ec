namespace Minoza.DataComponent
{
    using System.Collections.Generic;
    using RawData;
    using UltrasoundFoundation;

    /// <summary>
    /// Serializer that assists in constructing a logical map from RF Cscan {@link Position positions}
    /// to {@link IRawCycleAddress raw cycle addresses}.  This class enables cycle data to be written
    /// to a RF Cscan, tracking the {@link IRawCycleDescriptor descriptors} provided.  The descriptors
    /// and cycle addresses tracked by a raw cycle data serializer are used to construct the
    /// {@link IRawCycleDataSource data source} for the scan channel.  Like the raw cycle data storage
    /// backend, this class assumes operation with respect to a single scan channel.
    /// </summary>
    internal interface IRawCycleDataSerializer
    {
        /// <summary>
        /// Writes the raw waveform data provided to the raw Cscan at the position specified, tracking
        /// the raw cycle descriptor provided.  Data written to the Cscan is automatically post-aligned.
        /// The number of waveform samples for each unique descriptor must remain constant throughout the
        /// life cycle of a serializer (i.e., until <see cref="Save"/> is called).
        /// If the serializer is used to write to a separate Cscan, the serializer will have to be
        /// saved prior to use.
        /// </summary>
        /// <param name="position">The position in the scan index to write the data at.  The position is stored as
        /// provided.  If a position is specified more than once, the data stored at that position will correspond to
        /// the data from the most recent call.</param>
        /// <param name="rawCycleData">The raw cycle data to write to the Cscan.</param>
        /// <returns>The status of the data being written to disk, corresponding to the position provided.</returns>
        PositionStatus WriteRawCscanAt(Position position, RawData.IRawCycleData rawCycleData);

        /// <summary>
        /// The raw cycle descriptors that correspond to the waveforms serialized by this serializer.  The
        /// list returned includes all descriptors that have been tracked by this serializer in the
        /// order of descriptor ID. The returned list of descriptors is only guaranteed to be valid until
        /// <see cref="Save"/>
        /// is called.
        /// </summary>
        /// <returns>The list of descriptors for the serializer.</returns>
        IReadOnlyList<IRawCycleDescriptor> GetDescriptors();

        /// <summary>
        /// Saves the raw data to disk.  Subsequent calls to this method will overwrite the on-disk
        /// data, provided that the serializer continues to operate against the same Cscan that it was
        /// created to access.  If a subsequent call to write to the Cscan specifies a
        /// {@link RawCycleDescriptor descriptor} that was established in a prior save, the descriptor
        /// is expected to correspond to the same unique waveform across calls to save.
        /// </summary>
        void Save();
    }
}
