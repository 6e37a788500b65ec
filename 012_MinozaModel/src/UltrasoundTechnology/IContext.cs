using System;
using Minoza.Model.Data;
using Minoza.Model.UltrasoundTechnology.Sizing;

namespace Minoza.Model.UltrasoundTechnology
{
    /// <summary>
    ///     Setting here is reference from <see cref="IProbeWedgeCombination" />.
    ///     Indication here uses VPA interactively as selector, but set transmit/receive
    ///     skew to <see cref="BeamDelay" />.
    /// </summary>
    [InteractionType(ProjectInteractionType.Extended)]
    public interface IContext
    {
        event Action BeamDelayChanged;

        /// <summary>
        ///     Time delay at same time of Tx and Rx. Is reference from
        ///     <see cref="IWedge.Skew" />.
        /// </summary>
        double BeamDelay { get; set; }

        double BeamDelayMinimum { get; }

        double BeamDelayMaximum { get; }

        IBeamPositioning BeamPositioning { get; }

        double GainOffset { get; set; }

        double GainOffsetMinimum { get; }

        double GainOffsetMaximum { get; }

        double StartInDisplayUnit { get; }

        uint ID { get; }

        IReadonlyTcg TimeCorrectedGainCurve { get; }

        IReadOnlySizingCurve DistanceAmplitudeCorrection { get; }

        IReadOnlySizingCurve DistanceGainSizing { get; }
    }
}
