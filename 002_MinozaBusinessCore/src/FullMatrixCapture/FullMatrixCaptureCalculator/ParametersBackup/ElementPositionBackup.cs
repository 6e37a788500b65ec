/*
 * Captures an element's number and primary and secondary indices as an immutable value. It has no
 * Equals override, so the other backups compare elements by default struct equality over these
 * three bytes.
 */
using DelayCalculatorCLI;

namespace Minoza.BusinessCore.FullMatrixCapture.FullMatrixCaptureCalculator.ParametersBackup
{
    internal readonly struct ElementPositionBackup
    {
        public byte Number { get; }
        public byte PrimaryIndex { get; }
        public byte SecondaryIndex { get; }

        public ElementPositionBackup(DelayCalculatorCLI.ElementPosition element)
        {
            Number = element.Number;
            PrimaryIndex = element.PrimaryIndex;
            SecondaryIndex = element.SecondaryIndex;
        }
    }
}
