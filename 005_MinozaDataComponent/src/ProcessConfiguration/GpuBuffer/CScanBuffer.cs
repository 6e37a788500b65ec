/*
 * Holds GateDefinition, which describes one gate used for C-scan data and checks itself as it is
 * built. Each constructor chains to the simpler one, so checks run in layers: the gate id first,
 * then the event type and per-context position limits, then the optional second gate and event
 * type. All properties are get-only, so a definition is fixed once built, and Validate reruns the
 * same three checks. GetDescription turns the values into named string lists, which ToString
 * reuses. Clone gives a shallow copy.
 */
namespace Minoza.DataComponent.ProcessConfiguration.GpuBuffer
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    // Class
    public static class CScanBuffer
    {
        // Nested class
        public class GateDefinition : ICloneable<GateDefinition>
        {
            #region Constructor
            /// <summary>
            /// Only the gate id is set here. The event type, second gate, second event type and
            /// both position lists stay null, which the later checks treat as "no positions" and
            /// "no span".
            /// </summary>
            public GateDefinition(int gateId)
            {
                this.GateId = gateId;

                this.ValidateAmplitudeParameters();
            }

            /// <summary>
            /// The gate id is checked before anything else runs. The position sequences are copied
            /// into new lists, so later changes to the caller's collections do not reach the gate.
            /// A null sequence makes the List constructor throw ArgumentNullException.
            /// </summary>
            public GateDefinition(
                int gateId,
                GateEventType eventType,
                IEnumerable<float> minimumPositionsForEachContext,
                IEnumerable<float> maximumPositionsForEachContext)
                : this(gateId)
            {
                this.EventType                      = eventType;
                this.MinimumPositionsForEachContext = new List<float>(minimumPositionsForEachContext);
                this.MaximumPositionsForEachContext = new List<float>(maximumPositionsForEachContext);

                this.ValidatePositionParameters();
            }

            /// <summary>
            /// Both earlier validation layers run before the second gate is assigned. Because both
            /// second values come in as non-nullable arguments, the span check always runs on this
            /// path.
            /// </summary>
            public GateDefinition(
                int gateId,
                GateEventType eventType,
                int secondGateId,
                GateEventType secondEventType,
                IEnumerable<float> minimumPositionsForEachContext,
                IEnumerable<float> maximumPositionsForEachContext)
                : this(gateId, eventType, minimumPositionsForEachContext, maximumPositionsForEachContext)
            {
                this.SecondGateId        = secondGateId;
                this.SecondEventType     = secondEventType;

                this.ValidateSpanParameters();
            }
            #endregion

            #region Property
            /// <summary>
            /// represents sequential number with 0 as bottom
            /// </summary>
            public int GateId { get; }

            public GateEventType? EventType { get; }

            public int? SecondGateId { get; }

            public GateEventType? SecondEventType { get; }

            public IReadOnlyList<float> MinimumPositionsForEachContext { get; }

            public IReadOnlyList<float> MaximumPositionsForEachContext { get; }
            #endregion

            #region Method
            /// <summary>
            /// Runs the checks in the same order as the constructors, so the first failing rule
            /// decides which exception is thrown.
            /// </summary>
            public void Validate()
            {
                this.ValidateAmplitudeParameters();

                this.ValidatePositionParameters();

                this.ValidateSpanParameters();
            }

            /// <summary>
            /// Null nullable values become empty strings through interpolation. For example, a gate
            /// built only with id 1 gives GateId "1" and empty EventType, SecondGateId and
            /// SecondEventType. The two position lists are added only when they exist, one string
            /// per context.
            /// </summary>
            public ISerializableDescription GetDescription()
            {
                var items = new Dictionary<string, IReadOnlyCollection<string>>();
                items["GateId"]             = new[] { $"{this.GateId}" };
                items["EventType"]          = new[] { $"{this.EventType}" };
                items["SecondGateId"]       = new[] { $"{this.SecondGateId}" };
                items["SecondEventType"]    = new[] { $"{this.SecondEventType}" };

                if (this.MinimumPositionsForEachContext != null)
                {
                    // Add all the minimum positions
                    items.Add(
                        "MinimumPositionsForEachContext",
                        this.MinimumPositionsForEachContext
                            .Select(p => $"{p}")
                            .ToArray());
                }
            
                if (this.MaximumPositionsForEachContext != null)
                {
                    // Add all the maximum positions
                    items.Add(
                        "MaximumPositionsForEachContext",
                        this.MaximumPositionsForEachContext
                            .Select(p => $"{p}")
                            .ToArray());
                }
                
                // The category name passed here is "GateDefinition".
                return new SerializableDescription("GateDefinition", items, null);
            }
        
            /// <summary>
            /// MemberwiseClone copies references, so the clone and the original share the same
            /// position list instances.
            /// </summary>
            public GateDefinition Clone()
            {
                return this.MemberwiseClone() as GateDefinition;
            }

            public override string ToString()
            {
                return this.GetDescription().ToString();
            }

            private void ValidateAmplitudeParameters()
            {
                // --- Validate GateId
                if (this.GateId < 0 || this.GateId > 2)
                {
                    throw new ArgumentOutOfRangeException("GateId", this.GateId, "GateId should be 0, 1 or 2.");
                }
            }
            
            private void ValidatePositionParameters()
            {
                // With no event type there are no position lists to check. Going on would
                // dereference the null lists in ValidatePositions.
                if (this.EventType == null)
                {
                    return;
                }

                // --- Validate EventType
                if (Enum.IsDefined(typeof(GateEventType), this.EventType.Value) == false)
                {
                    throw new ArgumentOutOfRangeException("EventType", this.EventType.Value, "Invalid event type value.");
                }

                this.ValidatePositions();
            }

            /// <summary>
            /// Empty lists of equal length pass. Each context index pairs its minimum with its
            /// maximum.
            /// </summary>
            private void ValidatePositions()
            {
                // --- Validate that the number of minimum and maximum positions are the same
                if (this.MinimumPositionsForEachContext.Count != this.MaximumPositionsForEachContext.Count)
                {
                    throw new ArgumentOutOfRangeException(
                        $"The number of minimum positions ({this.MinimumPositionsForEachContext.Count}) must equal the number of maximum positions ({this.MaximumPositionsForEachContext.Count}).");
                }

                // --- Validate that each individual minimum and maximum positions are valid
                for (int iZone = 0; iZone < this.MinimumPositionsForEachContext.Count; iZone++)
                {
                    var minimumPosition = this.MinimumPositionsForEachContext[iZone];
                    var maximumPosition = this.MaximumPositionsForEachContext[iZone];

                    // Equal limits pass this test but are then caught by the minimum-width test
                    // below.
                    if (minimumPosition > maximumPosition)
                    {
                        throw new ArgumentOutOfRangeException(
                            $"{nameof(MinimumPositionsForEachContext)}[{iZone}] ({minimumPosition}) should be less than or equal to {nameof(MaximumPositionsForEachContext)}[{iZone}] ({maximumPosition}).");
                    }

                    // Example: minimum 0 and maximum 1e-9 differ by less than 2.56e-9, so an
                    // OverflowException is thrown, not ArgumentOutOfRangeException.
                    if ((maximumPosition - minimumPosition) < 2.56e-9f)
                    {
                        throw new OverflowException(
                            $"{nameof(MaximumPositionsForEachContext)}[{iZone}] ({maximumPosition}) should be at least {2.56e-9f} apart from {nameof(MinimumPositionsForEachContext)}[{iZone}] ({minimumPosition}).");
                    }
                }
            }

            private void ValidateSpanParameters()
            {
                // When only one of the two second values is set, no span check runs at all.
                if (this.SecondGateId == null || this.SecondEventType == null)
                {
                    return;
                }

                // --- Validate SecondGateId
                if (this.SecondGateId.Value < 0 || this.SecondGateId.Value > 2)
                {
                    throw new ArgumentOutOfRangeException("SecondGateId", this.SecondGateId, "SecondGateId should be 0, 1 or 2.");
                }

                // --- Validate SecondEventType
                if (Enum.IsDefined(typeof(GateEventType), this.SecondEventType.Value) == false)
                {
                    throw new ArgumentOutOfRangeException("SecondEventType", this.SecondEventType.Value, "Invalid event type value.");
                }
            }
            #endregion
        }

    }
}
