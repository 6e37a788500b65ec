/*
 * Keeps a list of A-scan sample sets, each with signal, lower-envelope and upper-envelope scans
 * plus a group id, and can deep-copy the list or set the missed flag on every scan in it.
 */
using System.Collections.Generic;

namespace Minoza.BusinessCore.Data
{
	internal class AScanSamplesCollection : List<AScanSamples>
	{
		/// <summary>
		/// Clones the all the AScanSamples items of this collection.
		/// </summary>
		/// <returns>A new AScanSamplesCollection which is a clone of this one.</returns>
		public AScanSamplesCollection Clone()
		{
			var clonedCollection = new AScanSamplesCollection();

			foreach (AScanSamples sample in this)
			{
				var clone = new AScanSamples
				{
					SignalPoints = Clone(sample.SignalPoints),
					LowerEnvelopePoints = Clone(sample.LowerEnvelopePoints),
					UpperEnvelopePoints = Clone(sample.UpperEnvelopePoints),
					GroupDataID = sample.GroupDataID,
				};

				clonedCollection.Add(clone);
			}

			return clonedCollection;
		}

		public void SetMissedStatus(bool value)
		{
			foreach (AScanSamples sample in this)
			{
				SetMissedStatus(sample.SignalPoints, value);
				SetMissedStatus(sample.LowerEnvelopePoints, value);
				SetMissedStatus(sample.UpperEnvelopePoints, value);
			}
		}

		private static IAScan Clone(IAScan source)
		{
			var scan = source as AScan;
			// A null source, or one that is not a concrete AScan, yields null, so the cloned
			// sample holds null in that slot.
			return scan?.Clone();
		}

		private static void SetMissedStatus(IAScan ascan, bool value)
		{
			var scan = ascan as AScan;
			if (scan == null)
			{
				return;
			}
			scan.IsMissed = value;
		}
	}
}
