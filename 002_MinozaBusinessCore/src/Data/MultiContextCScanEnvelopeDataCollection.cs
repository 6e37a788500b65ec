/*
 * A list of multi-context envelope entries; Clone builds a new list of per-entry clones and
 * SetMissedStatus forwards the flag to each entry, which itself skips null members.
 */
using System.Collections.Generic;

namespace Minoza.BusinessCore.Data
{
    internal class MultiContextCScanEnvelopeDataCollection : List<MultiContextCScanEnvelopeData>
    {
        public MultiContextCScanEnvelopeDataCollection Clone()
        {
            var clone = new MultiContextCScanEnvelopeDataCollection();

            foreach (MultiContextCScanEnvelopeData collection in this)
            {
                clone.Add(collection.Clone());
            }

            return clone;
        }

        public void SetMissedStatus(bool value)
        {
            foreach (MultiContextCScanEnvelopeData collection in this)
            {
                collection.SetMissedStatus(value);
			}
		}
    }
}
