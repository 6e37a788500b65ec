using System;

namespace Minoza.BusinessCore.PhasedArray
{
    /// <summary>
    /// Phased array wedge adapter information
    /// </summary>
    [Serializable]
    public class PhasedArrayAdapterInformation : IPhasedArrayAdapterInformation
    {
        /// <summary>
        /// Defines the Unknown model string.
        /// </summary>
        public const string UnknownModel = "Unknown";

        /// <inheritdoc/>
        public string Model { get; set; }

        /// <summary>
        /// Creates the universal adapter information, based on <see cref="UnknownModel"/> model
        /// </summary>
        public static PhasedArrayAdapterInformation CreateUniversalAdapterInformation()
        {
            // The universal adapter is identified only by the Unknown model string; no other field
            // is set.
            return new PhasedArrayAdapterInformation
            {
                Model = UnknownModel,
            };
        }
    }
}
