using System.Collections.Generic;

namespace Minoza.Model.Layout.Data
{
    /// <summary>
    /// The empty formation cycle published when no formation is available.
    /// </summary>
    internal class EmptyFormationCycle : IFormationCycle
    {
        /// <summary>
        /// Singleton instance.
        /// </summary>
        public static readonly EmptyFormationCycle Instance = new EmptyFormationCycle();

        public EmptyFormationCycle()
        {
            // Always empty. Instance is shared, so this dictionary must never be filled.
            LineCollections = new Dictionary<int, ITwoDimensionalLineWithPaletteCollection>();
        }

        public IReadOnlyDictionary<int, ITwoDimensionalLineWithPaletteCollection> LineCollections { get; }

        public IAxis XAxis => Axis.Empty;

        public IAxis YAxis => Axis.Empty;
    }
}
