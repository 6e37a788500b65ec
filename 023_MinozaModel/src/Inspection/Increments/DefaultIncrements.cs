using System.Collections.Generic;

namespace Minoza.Model.Inspection.Increments
{
    /// <summary>
    /// The steps offered for editing a value, in the unit the value is shown in, smallest first.
    /// </summary>
    public static class DefaultIncrements
    {
        public static IReadOnlyList<double> MillimeterIncrements { get; } = new[] { 0.01, 0.1, 0.5, 1.0, 5.0, 10.0, 50.0, 100.0 };

        public static IReadOnlyList<double> InchesIncrements { get; } = new[] { 0.001, 0.01, 0.02, 0.05, 0.1, 0.5, 1.0, 5.0 };

        public static IReadOnlyList<double> MeterPerSecondIncrements { get; } = new[] { 0.1, 1.0, 10.0, 100.0 };

        public static IReadOnlyList<double> InchPerMicrosecondIncrements { get; } = new[] { 0.0001, 0.001, 0.01, 0.1 };

        public static IReadOnlyList<double> FrequencyIncrements { get; } = new[] { 0.01, 0.1, 0.5, 1.0, 5.0 };

        public static IReadOnlyList<double> AngleIncrements { get; } = new[] { 0.1, 0.5, 1.0, 5.0, 10.0 };

        public static IReadOnlyList<double> PreciseAngleIncrements { get; } = new[] { 0.01, 0.1, 0.5, 1.0, 5.0 };

        public static IReadOnlyList<double> VpaIncrements { get; } = new[] { 1.0, 2.0, 5.0, 10.0 };

        public static IReadOnlyList<double> PercentIncrements { get; } = new[] { 0.1, 1.0, 5.0, 10.0 };

        public static IReadOnlyList<double> MicrosecondIncrements { get; } = new[] { 0.01, 0.1, 0.5, 1.0, 5.0, 10.0 };

        public static IReadOnlyList<double> MillisecondIncrements { get; } = new[] { 1.0, 10.0, 100.0, 1000.0 };

        public static IReadOnlyList<double> SecondIncrements { get; } = new[] { 0.1, 1.0, 10.0, 60.0 };

        /// <summary>
        /// Inserts the value into the list, which is then sorted, smallest first; a value already
        /// in the list is not added twice.
        /// </summary>
        public static List<double> GetSortedListWithValue(List<double> increments, double value)
        {
            if (!increments.Contains(value))
            {
                increments.Add(value);
            }

            increments.Sort();
            return increments;
        }
    }
}
