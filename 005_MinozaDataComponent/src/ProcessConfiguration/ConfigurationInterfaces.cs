using System;
using System.Collections.Generic;

namespace Minoza.DataComponent.ProcessConfiguration
{
    /// <summary>
    /// A fixed set of ids that a stage filters on.
    /// </summary>
    public interface IReadOnlyIdCollection : IReadOnlyCollection<uint>
    {
        bool Contains(uint id);

        IReadOnlyIdCollection Clone();
    }

    /// <summary>
    /// A set of ids whose members can be exchanged while a pipeline runs; its size never changes.
    /// </summary>
    public interface ISwappableIdCollection : IDescriptable
    {
        event EventHandler<SwappableIdEventArgs> FilterChanged;

        int Count { get; }

        uint First { get; }

        bool Contains(uint id);

        void Swap(uint sourceValue, uint newValue);

        IReadOnlyIdCollection ReadOnlySnapshot();

        ISwappableIdCollection Clone();
    }

    public interface IEncoderDefinition
    {
        uint EncoderId { get; }
        double StepCount { get; }
        bool PolarityReversed { get; }
        double Tolerance { get; }
    }

    public interface ICScanBaseEnvelopeConfiguration
    {
        double AutoResetRatio { get; set; }
    }
}
