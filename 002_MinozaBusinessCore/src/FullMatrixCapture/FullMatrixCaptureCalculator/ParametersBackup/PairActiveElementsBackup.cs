/*
 * Snapshots the elements active in transmission and in reception as two arrays of element backups
 * and gives the pair value equality. Equals matches the array lengths and then the elements
 * position by position; GetHashCode sums the element hashes.
 */
using System.Linq;
using DelayCalculatorCLI;

namespace Minoza.BusinessCore.FullMatrixCapture.FullMatrixCaptureCalculator.ParametersBackup
{
    internal readonly struct PairActiveElementsBackup
    {
        public ElementPositionBackup[] ActiveElementsInTransmission { get; }
        public ElementPositionBackup[] ActiveElementsInReception { get; }

        public PairActiveElementsBackup(DelayCalculatorCLI.PairActiveElements pairActiveElements)
        {
            // GetActiveElements is called once per mode. Each result is materialised with ToArray,
            // so the backup holds its own array of element values built at construction.
            ActiveElementsInTransmission = pairActiveElements.GetActiveElements(DelayCalculatorCLI.TransmitReceiveMode.Transmission)
                                           .Select(x => new ElementPositionBackup(x)).ToArray();

            ActiveElementsInReception = pairActiveElements.GetActiveElements(DelayCalculatorCLI.TransmitReceiveMode.Reception)
                                           .Select(x => new ElementPositionBackup(x)).ToArray();
        }

        public override bool Equals(object obj)
        {
            if (!(obj is PairActiveElementsBackup otherObj))
            {
                return false;
            }

            // Lengths are checked first, so arrays of different sizes are rejected before the
            // loops run, and both loops can index the two arrays with the same i.
            if (ActiveElementsInTransmission.Length != otherObj.ActiveElementsInTransmission.Length ||
                ActiveElementsInReception.Length != otherObj.ActiveElementsInReception.Length)
            {
                return false;
            }

            // Order matters here: transmission elements {1,2} and {2,1} compare unequal even
            // though they hold the same members.
            for (int i = 0; i < ActiveElementsInTransmission.Length; i++)
            {
                if (!ActiveElementsInTransmission[i].Equals(otherObj.ActiveElementsInTransmission[i]))
                {
                    return false;
                }
            }

            for (int i = 0; i < ActiveElementsInReception.Length; i++)
            {
                if (!ActiveElementsInReception[i].Equals(otherObj.ActiveElementsInReception[i]))
                {
                    return false;
                }
            }

            return true;
        }

        public override int GetHashCode()
        {
            // The sum ignores order, so the {1,2} and {2,1} arrays above share a hash; equal pairs
            // still always hash alike. unchecked lets each running sum wrap on overflow instead of
            // throwing.
            return ActiveElementsInTransmission.Aggregate(0, (sum, x) => unchecked(sum + x.GetHashCode())) +
                   ActiveElementsInReception.Aggregate(0, (sum, x) => unchecked(sum + x.GetHashCode()));
        }
    }
}
