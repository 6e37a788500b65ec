using System;
using System.Linq;

namespace Minoza.BusinessCore.Data
{
    /// <summary>
    /// Volume position enables obtaining the 3D position of each point in the scanned part.
    /// A volume position contains three coordinates: [Depth, Index, Scan].
    /// The Depth coordinate is the distance from the beginning of the specimen.
    /// The Index refers to the probe’s translation; it represents the Scan direction if the probe sweeps a rectangular mesh (largest dimension).
    /// The Scan coordinate is the other coordinate that defines the probes position.
    /// The Depth, Index and Scan values are specimen dependent.
    /// While they can denote a relative position, they are usually absolute positions.
    /// Thus, the coordinates [0,0,0] is the part’s entry point.
    /// The Index and Scan coordinates are defined by default with respect to the specimen’s frame of reference.
    /// </summary>
    public struct VolumePosition
    {
        /// <summary>
        /// The distance from the beginning of the specimen.
        /// </summary>
        public float Depth;

        /// <summary>
        /// Distance correspond to the probes translation, its direction represents the Scan direction if the probe sweeps a rectangular mesh (largest dimension).
        /// </summary>
        public float Index;

        /// <summary>
        /// Flatten top view of Depth and Scan
        /// </summary>
        public float Scan; 

        /// <summary>
        /// Byte size of one position as three 4-byte floats (Depth, Index, Scan): 3 × 4 = 12. Keep
        /// this in step if a field is added or its type changes.
        /// </summary>
        public static int SizeOf { get; } = 12; // Size of Depth + Index + Scan(float) in bytes 

    }
}
