/*
 * Bundles one A-scan signal with its lower and upper envelopes and its group data ID.
 */
namespace Minoza.BusinessCore.Data
{
	public struct AScanSamples
	{
		public IAScan SignalPoints;
		public IAScan LowerEnvelopePoints;
		public IAScan UpperEnvelopePoints;
		public int GroupDataID;
	}
}
