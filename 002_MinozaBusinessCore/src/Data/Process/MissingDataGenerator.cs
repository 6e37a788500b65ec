/*
 * Detects gaps in raw cycle ids and, before passing the real cycle on, sends one copy of a
 * template marked as missed for each skipped id. The first cycle after construction or ClearData
 * becomes the template, and the handler then switches from lazy initialisation to gap checking.
 * The missed-data counter is reset on clear and raised by each gap's size.
 */
namespace Minoza.BusinessCore.Data.Process
{
    using System;
    using System.Collections.Generic;
    using Minoza.BusinessCore.Diagnostic;
    using Minoza.DataComponent;

    /// <summary>
    /// This data manager will generated missed cycle flag on missed cycle data.
    /// </summary>
    internal class MissingDataGenerator : DataProcessChainableNode, IDataProcess, IDescriptable, IDataClearable
    {
        private ISerializableDescription _description;
        /// <summary>
        /// Guards the template and handler against ClearData running during WriteTo; the real cycle
        /// is passed on outside the lock.
        /// </summary>
        private readonly object _lock;
        private readonly IMissedDataCounter _missedDataCounter;

        private BusinessCycleData _templateCycle;
        private Action<BusinessCycleData> _missingDataHandler;

        public MissingDataGenerator(IMissedDataCounter missedDataCounter)
        {
            _lock = new object();
            _missedDataCounter = missedDataCounter;

            ClearData();
        }

        public void ClearData()
        {
            lock (_lock)
            {
                _templateCycle = null;
                _missingDataHandler = LazyInitHandler;
                _missedDataCounter.ResetMissedDataCount();
            }
        }

        public override bool WriteTo(BusinessCycleData cycleData)
        {
            lock (_lock)
            {
                _missingDataHandler(cycleData);
                // Runs after the handler, for the first cycle too, so the next gap is measured
                // from this cycle.
                _templateCycle.RawCycleId = cycleData.RawCycleId;
            }

            return CallNext(cycleData);
        }

        public override ISerializableDescription GetDescription()
        {
            if (_description is null)
            {
                _description = new SerializableDescription(
                    "MissingDataGenerator",
                    new Dictionary<string, IReadOnlyCollection<string>>()
                    {
                        { "IMissedDataCounter", new string[] { _missedDataCounter?.GetType().Name ?? "" } },
                    });
            }
            return _description;
        }

        private void LazyInitHandler(BusinessCycleData cycleData)
        {
            _templateCycle = cycleData.Clone();
            _templateCycle.SetMissedStatus(true);
            _missingDataHandler = ValidateAndGenerateEmpyDataHandler;
        }

        private void ValidateAndGenerateEmpyDataHandler(BusinessCycleData cycleData)
        {
            var rawCycleId = cycleData.RawCycleId;
            // Example: template id 5 and incoming 9 count 3 missed cycles and send the template
            // with ids 6, 7 and 8; consecutive ids send nothing.
            if (rawCycleId - _templateCycle.RawCycleId <= 1)
                return;

            _missedDataCounter.AddMissedDataCount((int)(rawCycleId - _templateCycle.RawCycleId - 1));
            DiagnosticSingleton.Instance.Logger.LogInformation($"Missed data detected : generated missed data for cycle id range ({_templateCycle.RawCycleId + 1} - {rawCycleId - 1}).", nameof(ValidateAndGenerateEmpyDataHandler));

            // The same template instance is sent each time with its id advanced, and the loop
            // leaves its id equal to the incoming id.
            while (++_templateCycle.RawCycleId < rawCycleId)
                CallNext(_templateCycle);
        }
    }
}
