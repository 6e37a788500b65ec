/*
 * Groups three context-bunched C-scan collections, uncorrected envelope, envelope and source,
 * which are set from within the assembly and exposed through the interface as read-only
 * collections.
 */
namespace Minoza.BusinessCore.Data
{
    internal class MultiContextCScanEnvelopeData : IMultiContextCScanEnvelopeData
    {
        // Properties
        public BunchedCScanDataCollectionByContext UncorrectedEnvelopeData { get; internal set; }
        ICScanDataCollectionByContext IMultiContextCScanEnvelopeData.UncorrectedEnvelopeData { get => UncorrectedEnvelopeData; }

        public BunchedCScanDataCollectionByContext EnvelopeData { get; internal set; }
        ICScanDataCollectionByContext IMultiContextCScanEnvelopeData.EnvelopeData { get => EnvelopeData; }

        public BunchedCScanDataCollectionByContext SourceCScanData { get; internal set; }
        ICScanDataCollectionByContext IMultiContextCScanEnvelopeData.SourceCScanData { get => SourceCScanData; }

        // Methods
        public MultiContextCScanEnvelopeData Clone()
        {
            // Each collection is cloned through its own Clone; a null member stays null in the
            // copy instead of failing.
            return new MultiContextCScanEnvelopeData
            {
                UncorrectedEnvelopeData = UncorrectedEnvelopeData?.Clone(),
                EnvelopeData = EnvelopeData?.Clone(),
                SourceCScanData = SourceCScanData?.Clone()
            };
        }

        public void SetMissedStatus(bool value)
        {
            // The same missed value goes to each present collection; absent ones are skipped
            // without error.
            UncorrectedEnvelopeData?.SetMissedStatus(value);
            EnvelopeData?.SetMissedStatus(value);
            SourceCScanData?.SetMissedStatus(value);
        }
    }
}
