using System.Xml.Serialization;

namespace Minoza.DiagnosticFoundation
{
    /// <summary>
    /// Count, extremes, total and average of the values added under one name.
    /// </summary>
    [XmlInclude(typeof(TimerAccumulation))]
    public class Accumulation : IReadOnlyAccumulation
    {
        private readonly object _lock = new object();

        public string Name { get; set; }
        public string Unit { get; set; }
        public bool IsTimer { get; set; }
        public long Count { get; set; }
        public double Minimum { get; set; }
        public double Maximum { get; set; }
        public double Total { get; set; }
        public double Average => Count == 0 ? 0 : Total / Count;

        /// <summary>
        /// Share of the total duration spent in this accumulation; null when it does not apply.
        /// </summary>
        [XmlIgnore]
        public double? ProcessRatio { get; set; }

        public Accumulation()
        {
        }

        public Accumulation(string name, string unit = "")
        {
            Name = name;
            Unit = unit;
        }

        public void Add(double value)
        {
            lock (_lock)
            {
                if (Count == 0 || value < Minimum)
                    Minimum = value;
                if (Count == 0 || value > Maximum)
                    Maximum = value;
                Total += value;
                Count++;
            }
        }
    }
}
