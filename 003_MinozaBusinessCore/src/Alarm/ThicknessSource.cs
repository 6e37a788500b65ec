using System.Diagnostics.CodeAnalysis;
using Minoza.Model.UltrasoundTechnology.Gate;

namespace Minoza.BusinessCore.Alarm
{
    /// <summary>Source of thickness.</summary>
    public class ThicknessSource
    {
        /// <summary>Gets first gate identifier.</summary>
        public uint FirstGateID { get; }

        /// <summary>Gets first gate event type.</summary>
        public GateEventType FirstEventType { get; }

        /// <summary>Gets second gate identifier.</summary>
        public uint? SecondGateID { get; }

        /// <summary>Gets second gate event type.</summary>
        public GateEventType? SecondEventType { get; }

        /// <summary>Initializes a new instance of the <see cref="ThicknessSource"/> class.</summary>
        /// <param name="firstGateId">First gate identifier.</param>
        /// <param name="firstEventType">First gate event type.</param>
        /// <param name="secondGateId">Second gate identifier.</param>
        /// <param name="secondEventType">Second gate event type.</param>
        internal ThicknessSource(
            uint firstGateId,
            GateEventType firstEventType,
            uint? secondGateId,
            GateEventType? secondEventType)
        {
            // Only the first gate is always present.
            FirstGateID = firstGateId;
            FirstEventType = firstEventType;

            // Both second values are null for a gate position source and both are set for a
            // two-gate thickness. The factories never set only one of them.
            SecondGateID = secondGateId;
            SecondEventType = secondEventType;
        }
    }
}
