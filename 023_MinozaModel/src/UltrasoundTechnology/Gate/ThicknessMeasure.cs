/*
 * Describes one side of a thickness reading: a gate, whether its crossing or peak event is used,
 * and which peak. Instances are immutable and compare by value on all three fields, and
 * ThicknessSource relies on this for its own equality.
 */
using System.Collections.Generic;

namespace Minoza.Model.UltrasoundTechnology.Gate
{
    public class ThicknessMeasure : IThicknessMeasure
    {
        /// <summary>
        /// Only Crossing and Peak have symbols, so ToString throws KeyNotFoundException for any
        /// other event.
        /// </summary>
        private static readonly Dictionary<GateEventType, string> TypeStringMap = new Dictionary<GateEventType, string>
        {
            {GateEventType.Crossing, "/"},
            {GateEventType.Peak, "^"}
        };

        public GateID Gate { get; }
        public GateEventType Event { get; }
        public GatePeakType PeakType { get; }

        public ThicknessMeasure(GateID gateId, GateEventType gateEvent, GatePeakType gatePeakType)
        {
            Gate = gateId;
            Event = gateEvent;
            PeakType = gatePeakType;
        }

        public override string ToString()
        {
            // A peak type suffix appears only for peaks: Highest adds nothing and First adds 1.
            // For example, a first-peak measure prints as the gate's text followed by ^1, and a
            // crossing prints as the gate followed by /.
            string peakTypeString = "";
            if (Event == GateEventType.Peak)
            {
                if (PeakType == GatePeakType.Highest)
                {
                    peakTypeString = "";
                }
                else if (PeakType == GatePeakType.First)
                {
                    peakTypeString = "1";
                }
            }

            return Gate + TypeStringMap[Event] + peakTypeString;
        }

        public override bool Equals(object obj)
        {
            if (!(obj is ThicknessMeasure tso))
            {
                return false;
            }

            return (tso.Gate == Gate) && (tso.Event == Event) && (tso.PeakType == PeakType);
        }

        public override int GetHashCode()
        {
            // Seed 23 and multiplier 13 fold the gate, event and peak type into one hash, matching
            // the fields that Equals compares.
            int hash = 23;
            hash = (13 * hash) + Gate.GetHashCode();
            hash = (13 * hash) + Event.GetHashCode();
            hash = (13 * hash) + PeakType.GetHashCode();
            return hash;
        }
    }
}
