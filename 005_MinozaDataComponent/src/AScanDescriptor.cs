using System;
using Minoza.DataComponent.ProcessConfiguration.GpuBuffer;

namespace Minoza.DataComponent
{
    /// <summary>
    /// Descriptor of the Streams.
    /// </summary>
    public class AScanDescriptor : ICloneable<AScanDescriptor>
    {
        /// <summary>
        /// Gets the AScan amplitudes mask.
        /// </summary>
        public AScanBuffer.AscanAmplitudeType AscanAmplitudeMask { get; protected set; }

        /// <summary>
        /// Gets the AScan sample Amplitudes 16-bit signed minimum value.
        /// </summary>
        public short Amplitude16Min { get; protected set; }

        /// <summary>
        /// Gets the AScan sample Amplitudes 16-bit signed maximum value.
        /// </summary>
        public short Amplitude16Max { get; protected set; }

        /// <summary>
        /// Gets the group point quantity.
        /// </summary>
        public int PointQuantity { get; protected set; }

        /// <summary>
        /// Gets the AScan group identifier.
        /// </summary>
        public uint GroupId { get; protected set; }

        /// <summary>
        /// Clone this instance.
        /// </summary>
        public AScanDescriptor Clone()
        {
            // Shallow copy: all members are value types here, so the clone shares nothing mutable
            // with the source.
            return MemberwiseClone() as AScanDescriptor;
        }
    }
}
