/*
 * Groups a multi-context C-scan source with its envelope in both uncorrected and corrected form.
 */
namespace Minoza.BusinessCore.Data
{
    public interface IMultiContextCScanEnvelopeData
    {
        ICScanDataCollectionByContext UncorrectedEnvelopeData { get; }
        ICScanDataCollectionByContext EnvelopeData { get; }
        ICScanDataCollectionByContext SourceCScanData { get; }
    }
}
