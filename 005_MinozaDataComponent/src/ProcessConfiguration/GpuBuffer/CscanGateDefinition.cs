/*
 * Holds the gate selection behind one C-scan view: a gate index of 0, 1 or 2, and optionally an
 * event type with per-context minimum and maximum positions, plus an optional second gate and
 * event type. Each constructor chains to the next simpler one and validates only the part it adds,
 * so GateId is checked before positions, and positions before the second gate. Validate reruns all
 * three checks in the same order. GetDescription turns the values into string lists and leaves out
 * position lists that were never set.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Minoza.DataComponent.ProcessConfiguration.GpuBuffer
{
    /// <summary>
    /// This class groups all gate parameters used for CscanData encoding and alarms
    /// </summary>
    public class CscanGateDefinition : ICloneable<CscanGateDefinition>, IDescriptable
    {
        /// <summary>
        /// Must be 0, 1 or 2. Every constructor reaches this check through the chain to the
        /// single-argument constructor.
        /// </summary>
        public int GateId { get; }
        /// <summary>
        /// Null for gate-only instances. In that case the position checks are skipped and both
        /// position lists stay null.
        /// </summary>
        public GateEventType? EventType { get; }
        public int? SecondGateId { get; }
        public GateEventType? SecondEventType { get; }
        /// <summary>
        /// Entry i pairs with MaximumPositionsForEachContext[i], so both lists must have the same
        /// count.
        /// </summary>
        public IReadOnlyList<float> MinimumPositionsForEachContext { get; }
        public IReadOnlyList<float> MaximumPositionsForEachContext { get; }

        public CscanGateDefinition(int gateId)
        {
            GateId = gateId;
            ValidateAmplitudeParameters();
        }

        public CscanGateDefinition(int gateId, GateEventType eventType,
            IEnumerable<float> minimumPositionsForEachContext, IEnumerable<float> maximumPositionsForEachContext)
            : this(gateId)
        {
            EventType = eventType;
            // Copies the caller's sequences into new lists, so later changes to the caller's
            // collections do not reach this instance.
            MinimumPositionsForEachContext = new List<float>(minimumPositionsForEachContext);
            MaximumPositionsForEachContext = new List<float>(maximumPositionsForEachContext);
            ValidatePositionParameters();
        }

        /// <summary>
        /// Through chaining, the amplitude check, then the position check, then the span check run
        /// before this body finishes.
        /// </summary>
        public CscanGateDefinition(int gateId, GateEventType eventType,
            int secondGateId, GateEventType secondEventType,
            IEnumerable<float> minimumPositionsForEachContext, IEnumerable<float> maximumPositionsForEachContext)
            : this(gateId, eventType, minimumPositionsForEachContext, maximumPositionsForEachContext)
        {
            SecondGateId = secondGateId;
            SecondEventType = secondEventType;
            ValidateSpanParameters();
        }

        public void Validate()
        {
            ValidateAmplitudeParameters();
            ValidatePositionParameters();
            ValidateSpanParameters();
        }

        public ISerializableDescription GetDescription()
        {
            var properties = new Dictionary<string, IReadOnlyCollection<string>>
            {
                ["GateId"] = new[] { $"{GateId}" },
                ["EventType"] = new[] { $"{EventType}" },
                ["SecondGateId"] = new[] { $"{SecondGateId}" },
                ["SecondEventType"] = new[] { $"{SecondEventType}" }
            };
            // Null only when no event type was given. The key is then omitted instead of being
            // written as an empty value.
            if (MinimumPositionsForEachContext != null)
            {
                properties.Add(nameof(MinimumPositionsForEachContext),
                               MinimumPositionsForEachContext.Select(p => $"{p}").ToArray());
            }

            if (MaximumPositionsForEachContext != null)
            {
                properties.Add(nameof(MaximumPositionsForEachContext),
                               MaximumPositionsForEachContext.Select(p => $"{p}").ToArray());
            }

            return new SerializableDescription(nameof(CscanGateDefinition), properties);
        }

        public CscanGateDefinition Clone()
        {
            // Shallow copy: the clone holds references to the same position lists as the original.
            return MemberwiseClone() as CscanGateDefinition;
        }

        public override string ToString()
        {
            return GetDescription().ToString();
        }

        private void ValidateAmplitudeParameters()
        {
            if ((GateId > 2) || (GateId < 0))
            {
                throw new InvalidOperationException("GateId should be 0, 1 or 2.");
            }
        }

        private void ValidatePositionParameters()
        {
            // A gate-only definition has no positions to check, so it passes.
            if (!EventType.HasValue)
            {
                return;
            }

            if (!Enum.IsDefined(typeof(GateEventType), EventType.Value))
            {
                throw new InvalidOperationException("Invalid EventType value.");
            }

            ValidatePositions();
        }

        private void ValidatePositions()
        {
            if (MinimumPositionsForEachContext.Count != MaximumPositionsForEachContext.Count)
            {
                throw new InvalidOperationException(
                    $"The number of minimum positions ({MinimumPositionsForEachContext.Count}) must equal the number of maximum positions ({MaximumPositionsForEachContext.Count}).");
            }

            for (var i = 0; i < MinimumPositionsForEachContext.Count; i++)
            {
                var min = MinimumPositionsForEachContext[i];
                var max = MaximumPositionsForEachContext[i];
                if (min > max)
                {
                    throw new InvalidOperationException(
                        $"{nameof(MinimumPositionsForEachContext)}[{i}] ({min}) should be less than or equal to {nameof(MaximumPositionsForEachContext)}[{i}] ({max}).");
                }
                // Each pair must differ by at least delta, or an OverflowException is thrown. For
                // example, min 1.0 and max 1.0 pass the min > max test but give 0 < delta, so a
                // zero-width window is rejected.
                const float delta = 2.56e-09f;
                if (max - min < delta)
                {
                    throw new OverflowException(
                        $"{nameof(MaximumPositionsForEachContext)}[{i}] ({max}) should be at least {delta} apart from {nameof(MinimumPositionsForEachContext)}[{i}] ({min}).");
                }
            }
        }

        private void ValidateSpanParameters()
        {
            // Span checks run only when both second values are set. If only one is set, nothing
            // here is checked.
            if (!SecondGateId.HasValue)
            {
                return;
            }

            if (!SecondEventType.HasValue)
            {
                return;
            }

            if (SecondGateId.Value > 2 || SecondGateId.Value < 0)
            {
                throw new InvalidOperationException("SecondGateId should be 0, 1 or 2.");
            }

            if (!Enum.IsDefined(typeof(GateEventType), SecondEventType.Value))
            {
                throw new InvalidOperationException("Invalid event type value SecondEventType.");
            }
        }
    }
}
