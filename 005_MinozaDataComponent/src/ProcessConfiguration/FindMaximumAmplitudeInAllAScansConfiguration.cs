using System;
using System.Collections.Generic;

namespace Minoza.DataComponent.ProcessConfiguration
{
    /// <summary>
    /// Configuration obeying to IConfigurable interface which will configure the
    /// Minoza.DataAbstraction.IProcess ConfigurationManager for the FindMaximumAmplitudeInAllAScans
    /// processing module
    /// </summary>
    public class FindMaximumAmplitudeInAllAScansConfiguration : FindMaximumAmplitudeConfiguration<FindMaximumAmplitudeInAllAScansConfiguration>
    {
        /// <summary>
        /// Gets or sets the destination Id for the index position of the maximum Amplitude
        /// </summary>
        public uint DestinationUserIdIndexPosition { get; set; }

        /// <summary>
        /// Gets or sets the destination Id for the depth of the maximum Amplitude
        /// </summary>
        public uint DestinationUserIdDepthPosition { get; set; }

        /// <summary>
        /// Gets or sets the destination Id for the dimension X range of the maximum Amplitude
        /// </summary>
        public uint DestinationUserIdAmplitudeZone { get; set; }

        /// <summary>
        /// Each argument goes straight to a destination; nothing is checked here, so uniqueness
        /// holds only after Validate runs.
        /// </summary>
        public FindMaximumAmplitudeInAllAScansConfiguration( uint destinationContextId, uint destinationUserIdAmplitude, uint destinationUserIdIndexPosition, uint destinationUserIdDepthPosition, uint destinationUserIdAmplitudeZone, ZoneParams cursorsZone )
                : base( destinationContextId, destinationUserIdAmplitude, cursorsZone )
        {
            DestinationUserIdIndexPosition = destinationUserIdIndexPosition;
            DestinationUserIdDepthPosition = destinationUserIdDepthPosition;
            DestinationUserIdAmplitudeZone = destinationUserIdAmplitudeZone;
        }

        protected override void AddDescriptionLeaves( Dictionary<string, IReadOnlyCollection<string>> leaves )
        {
            // The "F" format gives fixed-point text with two decimals, so an id of 7 is logged as
            // "7.00".
            leaves.Add( nameof(DestinationUserIdIndexPosition), new[] { $"{DestinationUserIdIndexPosition:F}" } );
            leaves.Add( nameof(DestinationUserIdDepthPosition), new[] { $"{DestinationUserIdDepthPosition:F}" } );
            leaves.Add( nameof(DestinationUserIdAmplitudeZone), new[] { $"{DestinationUserIdAmplitudeZone:F}" } );
        }

        /// <summary>
        /// Six pairwise tests over four ids: any two destinations sharing an id would write to the
        /// same output slot, so all four must differ.
        /// </summary>
        public override void Validate()
        {
            if ( DestinationUserIdAmplitude == DestinationUserIdIndexPosition || DestinationUserIdAmplitude == DestinationUserIdDepthPosition || DestinationUserIdAmplitude == DestinationUserIdAmplitudeZone || DestinationUserIdIndexPosition == DestinationUserIdDepthPosition || DestinationUserIdIndexPosition == DestinationUserIdAmplitudeZone || DestinationUserIdDepthPosition == DestinationUserIdAmplitudeZone )
            {
                throw new ArgumentException("UserIds provided must each be unique");
            }
        }
    }
}
