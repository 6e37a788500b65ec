using System;

namespace Minoza.DiagnosticFoundation
{
    /// <summary>
    /// Entry point for values added by hand; reset and output are the owner's callbacks. A
    /// disabled accumulator does nothing.
    /// </summary>
    public class Accumulator : IAccumulator
    {
        private readonly AccumulationCollection _accumulations;
        private readonly Action _reset;
        private readonly Action _output;

        public bool IsEnabled { get; }

        public Accumulator(AccumulationCollection accumulations, Action reset, Action output, bool isEnabled)
        {
            _accumulations = accumulations;
            _reset = reset;
            _output = output;
            IsEnabled = isEnabled;
        }

        public void Accumulate(string id, double value, string unit = "")
        {
            if (IsEnabled)
                _accumulations.Accumulate(TimerId.GetValidTimerId(id), value, unit, false);
        }

        public void Reset()
        {
            if (IsEnabled)
                _reset();
        }

        public void Output()
        {
            if (IsEnabled)
                _output();
        }
    }
}
