/*
 * Groups three per-context C-scan collections: the uncorrected envelope, the envelope, and the
 * source C-scan data.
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
