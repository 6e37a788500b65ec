using System.Collections.Generic;

namespace Minoza.Model.Layout.Data
{
    /// <summary>
    /// The empty AScan cycle used when no AScan configured.
    /// </summary>
    internal class EmptyAScanCycle : IAscanCycle
    {
        /// <summary>
        /// Singleton instance.
        /// </summary>
        public static readonly EmptyAScanCycle Instance = new EmptyAScanCycle();

        /// <summary>
        /// Initializes a new instance of the <see cref="EmptyAScanCycle" /> class.
        /// </summary>
        public EmptyAScanCycle()
        {
            // Always empty. Instance is shared, so these dictionaries must never be filled.
            DataSets = new Dictionary<int, ITwoDimensionalDataSet>();
            Gates = new Dictionary<int, IGate>();
        }

        /// <summary>
        /// Gets a dictionary of AScanDataSet associated to their Id.
        /// </summary>
        public IReadOnlyDictionary<int, ITwoDimensionalDataSet> DataSets { get; }

        /// <summary>
        /// Gets a dictionary of Gates associated with their Id.
        /// </summary>
        public IReadOnlyDictionary<int, IGate> Gates { get; }

        /// <summary>
        /// Gets or sets the offset ratio where both gates cross each other.
        /// It is null if there is no crossing.
        /// </summary>
        public double? GateICrossingOffsetRatio { get; set; }
    }
}
