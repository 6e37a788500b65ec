/*
 * Tracks gaps in incoming cycle IDs by keeping the next expected ID. It adds every skipped ID to a
 * running LostCount and logs a warning for each gap. Reset starts counting again from an expected
 * ID of 0.
 */
using Minoza.DataComponent;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore
{
    public class DataLostChecker
    {
        private const string DataLostWarningFormat = "Data lost detected : cycle id expected {0} - received {1} - lost quantity {2}, total {3}.";
        private double _nextExpectedId;
        public uint LostCount { get; private set; }

        public void Reset()
        {
            LostCount = 0;
            _nextExpectedId = 0;
        }

        public void Check(ICycleData cycleData)
        {
            // Example: with 5 expected and ID 8 received, lost is 3. LostCount grows by 3, a
            // warning is logged, the expected ID becomes 8 and is then incremented to 9. A
            // repeated or lower ID gives lost below 1, so nothing is counted and the expected ID
            // just increments.
            var lost = cycleData.CycleID - _nextExpectedId;
            if (lost >= 1)
            {
                LostCount += (uint)lost;
                var warning = string.Format(DataLostWarningFormat, (ulong) _nextExpectedId, cycleData.CycleID, (uint)lost, LostCount);
                Diagnostic.DiagnosticSingleton.Instance.Logger.LogWarning(warning);
                _nextExpectedId = cycleData.CycleID;
            }
            _nextExpectedId++;
        }
    }
}
