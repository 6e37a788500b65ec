using System.Collections.Generic;
using FoundationCLI.Geometry3D;
using Minoza.BusinessCore.Extensions;
using Minoza.BusinessCore.FullMatrixCapture;
using Minoza.BusinessCore.FullMatrixCapture.Tfm;
using Minoza.BusinessCore.Specimen;

namespace Minoza.BusinessCore.Pipeline.Configuration
{
    public class TotalFocusingMethodConfiguration : ConfigurationBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TotalFocusingMethodConfiguration" /> class.
        /// </summary>
        /// <param name="contextPositions">Context positions</param>
        public TotalFocusingMethodConfiguration(IReadOnlyDictionary<uint, LineSegment> contextPositions,
            ITotalFocusingMethodContextGroup group)
        {
            ContextPositions = contextPositions;
            // The cast assumes a non-negative count; a negative value would wrap to a large uint.
            PositionCountPerContext = (uint)group.ComputationZone.DepthOffsetCount.Value;
            // Unit velocities so positions are used as they stand, without velocity scaling.
            Velocities = new Velocities
            {
                Specimen = 1,
                Wedge = 1
            };
            // No scan offset for this method; only the group's index offset is applied.
            ScanOffset = 0;
            IndexOffset = group.IndexOffset.Value;
            Type = ConfigurationType.TotalFocusingMethod;
            Specimen = group.Specimen;
        }

        /// <summary>
        /// Gets the position corresponding to the first field to analyzed.
        /// </summary>
        public IReadOnlyDictionary<uint, LineSegment> ContextPositions { get; }

        /// <summary>
        /// Gets the number of positions in each line measured.
        /// </summary>
        public uint PositionCountPerContext { get; }

        /// <summary>
        /// Gets the specimen and wedge velocities data.
        /// </summary>
        public Velocities Velocities { get; }

        /// <summary>
        /// Gets the position offset in the scan direction.
        /// </summary>
        public double ScanOffset { get; }

        /// <summary>
        /// Gets the position offset in the index direction.
        /// </summary>
        public double IndexOffset { get; }

        public ISpecimen Specimen { get; }
    }
}
