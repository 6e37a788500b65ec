/*
 * Configures the maximum-amplitude search inside a box gate, adding position and tracking user ids
 * to the base amplitude id. When a column index is given, the instance calculates by context and
 * holds column index and soft gain in shared properties. Changes to those properties are raised
 * through internal events. Validate requires the three user ids to differ.
 */
using System;
using System.Collections.Generic;
using Minoza.DataComponent.ProcessConfiguration.Shared;

namespace Minoza.DataComponent.ProcessConfiguration
{
    public class FindMaximumAmplitudeInBoxGateConfiguration : FindMaximumAmplitudeConfiguration<FindMaximumAmplitudeInBoxGateConfiguration>
    {
        private readonly ISharedProperty<uint> _columnIndex;
        /// <summary>
        /// Starts at 1 and keeps that value unless a column index is passed to the constructor.
        /// </summary>
        private readonly ISharedProperty<double> _softGainFactor = new SharedProperty<double>(1);
        public uint DestinationUserIdTracking { get; set; }
        public uint DestinationUserIdPosition { get; set; }

        internal bool CalculateByContext { get; }
        public uint ColumnIndexValue { get => _columnIndex.Value; set => _columnIndex.Value = value; }
        public double SoftGainFactor { get => _softGainFactor.Value; set => _softGainFactor.Value = value; }
        internal event Action<uint> ColumnIndexChanged
        {
            add => _columnIndex.ValueChanged += value;
            remove => _columnIndex.ValueChanged -= value;
        }
        internal event Action<double> SoftGainChanged
        {
            add => _softGainFactor.ValueChanged += value;
            remove => _softGainFactor.ValueChanged -= value;
        }

        public FindMaximumAmplitudeInBoxGateConfiguration(uint destinationContextId, uint destinationUserIdAmplitude,
            uint destinationUserIdTracking,
            uint destinationUserIdPosition, ZoneParams zoneParams, uint? columnIndex, double softGainFactor) :
            base(destinationContextId, destinationUserIdAmplitude, zoneParams)
        {
            DestinationUserIdPosition = destinationUserIdPosition;
            DestinationUserIdTracking = destinationUserIdTracking;
            // A null columnIndex leaves CalculateByContext false, _columnIndex unassigned and the
            // soft gain at 1, so the softGainFactor argument is ignored in that case.
            CalculateByContext = columnIndex.HasValue;
            if (CalculateByContext)
            {
                _columnIndex = new SharedProperty<uint>(columnIndex.GetValueOrDefault());
                _softGainFactor.Value = softGainFactor;
            }
        }

        protected override void AddDescriptionLeaves(Dictionary<string, IReadOnlyCollection<string>> leaves)
        {
            // These two leaves are added after the base class's context and amplitude leaves and
            // are written without the base's format specifier.
            leaves.Add("DestinationUserIdPosition", new[] { $"{DestinationUserIdPosition}" });
            leaves.Add("DestinationUserIdTracking", new[] { $"{DestinationUserIdTracking}" });
        }

        public override void Validate()
        {
            // Example: amplitude 3, position 4, tracking 3 throws because amplitude and tracking
            // match, while 3, 4, 5 passes.
            if (DestinationUserIdAmplitude == DestinationUserIdPosition ||
                DestinationUserIdAmplitude == DestinationUserIdTracking ||
                DestinationUserIdPosition == DestinationUserIdTracking)
            {
                throw new ArgumentException("UserIds provided must each be unique");
            }
        }
    }
}
