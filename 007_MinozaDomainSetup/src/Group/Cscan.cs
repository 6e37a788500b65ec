/*
 * Compares two C-scan setups by value. The typed Equals checks each property in turn and stops at
 * the first mismatch. Equals(object) sends same-type objects to it. GetHashCode keeps hashing
 * consistent with that equality by giving every instance the same value.
 */
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using Minoza.Domain.Setup.Enums;

namespace Minoza.Domain.Setup.Group
{
    public class Cscan : global::System.IEquatable<Cscan>
    {
        public uint gateId { get; set; }
        public uint dataEncodingId { get; set; }
        public List<AxisType> dimensionOrders { get; set; }
        public string datasetPath { get; set; }
        public TimeReference timeReference { get; set; }
        public double timeResolution { get; set; }
        public AmplitudeAxisDataSet amplitudeSamplingAxis{ get; set; }
        public List<DataSetStatus> statuses { get; set; }

        public bool Equals(Cscan other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }

            // A null list equals only another null list, so an empty list and a null list differ.
            // List order matters. The time resolution only needs to be approximately equal, and
            // the amplitude axis goes through the static object.Equals, which reaches that type's
            // own Equals override.
            return gateId == other.gateId &&
                   dataEncodingId == other.dataEncodingId &&
                   ((dimensionOrders == null && other.dimensionOrders == null) ||
                    dimensionOrders != null && other.dimensionOrders != null &&
                    dimensionOrders.SequenceEqual(other.dimensionOrders)) &&
                   ((datasetPath == null && other.datasetPath == null) ||
                    datasetPath == other.datasetPath) &&
                   timeReference == other.timeReference &&
                   Comparison.AreApproximatelyEqual(timeResolution, other.timeResolution) &&
                   Equals(amplitudeSamplingAxis, other.amplitudeSamplingAxis) &&
                   ((statuses == null && other.statuses == null) ||
                    statuses != null && other.statuses != null && statuses.SequenceEqual(other.statuses));
        }

        public override bool Equals(object obj)
        {
            if (obj == null) { return false; }
            if (ReferenceEquals(this, obj)) { return true; }
            // The exact type check means an instance of a derived type never equals a base Cscan,
            // even with matching values.
            return obj.GetType() == GetType() && Equals((Cscan) obj);
        }

        public override int GetHashCode()
        {
            // A constant hash still agrees with approximate equality, but it puts every instance
            // in one bucket of a hash-based collection.
            return 0;
        }
    }
}
