/*
 * Mutable value type holding a signal A-scan, its lower and upper envelopes, and a group data id.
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
