/*
 * Holds index and depth start and end values plus a threshold as a value type whose setters are
 * internal to the assembly, with a short ToString and a full description.
 */
using System.Collections.Generic;

namespace Minoza.DataComponent.ProcessConfiguration
{
    public struct ZoneParams : IDescriptable
    {
        public int IndexStart { get; internal set; }
        public int IndexEnd { get; internal set; }
        public int DepthStart { get; internal set; }
        public int DepthEnd { get; internal set; }
        public double Threshold { get; internal set; }

        public ZoneParams( int indexStart, int indexEnd,  int depthStart, int depthEnd, double threshold)
        {
            IndexStart = indexStart;
            IndexEnd = indexEnd;
            DepthStart = depthStart;
            DepthEnd = depthEnd;
            Threshold = threshold;
        }
        public override string ToString()
        {
            // Leaves out Threshold; for example, bounds (0, 10, 5, 20) print "Is,Ie,Ds,De:
            // (0,10,5,20)".
            return $"Is,Ie,Ds,De: ({IndexStart},{IndexEnd},{DepthStart},{DepthEnd})";
        }
        
        public ISerializableDescription GetDescription()
        {
            // Unlike ToString, this includes Threshold; each field becomes a one-string leaf.
            var leaves = new Dictionary<string, IReadOnlyCollection<string>>()
            {
                {nameof(IndexStart), new[] { $"{IndexStart}" }},
                {nameof(IndexEnd), new[] { $"{IndexEnd}" }},
                {nameof(DepthStart), new[] { $"{DepthStart}" }},
                {nameof(DepthEnd), new[] { $"{DepthEnd}" }},
                {nameof(Threshold), new[] { $"{Threshold}" }},
            };
            return new SerializableDescription(nameof(ZoneParams),leaves,null);
        }
    }
}
