/*
 * An immutable TFM gate: an id, an enabled flag, and index and depth ranges given as start and end
 * values. The constructor stores the values without checks. Validate enforces that neither start
 * exceeds its end. Clone creates a new instance with identical values. GetDescription gives
 * key/value string lists, while ToString builds its own compact one-line text instead of using the
 * description.
 */
using System;
using System.Collections.Generic;
using Minoza.DataComponent.GpuBuffer;

namespace Minoza.DataComponent.ProcessConfiguration.GpuBuffer
{
    public sealed class TfmGateDefinition : IConfiguration<TfmGateDefinition>
    {
        #region PROPERTIES
        public TfmGateId GateId { get; }
        public bool IsEnabled { get; }
        public int IndexStart { get; }
        public int IndexEnd { get; }
        public int DepthStart { get; }
        public int DepthEnd { get; }
        #endregion PROPERTIES

        #region CONSTRUCTORS
        public TfmGateDefinition(TfmGateId gateId, bool isEnabled,
            int indexStart, int indexEnd, int depthStart, int depthEnd)
        {
            GateId = gateId;
            IsEnabled = isEnabled;
            IndexStart = indexStart;
            IndexEnd = indexEnd;
            DepthStart = depthStart;
            DepthEnd = depthEnd;
        }
        #endregion CONSTRUCTORS

        #region FUNCTIONS
        public void Validate()
        {
            // Equal bounds are accepted; only a start greater than its end throws. For example,
            // IndexStart 5 with IndexEnd 3 throws, while the depth range 0..0 of the default gate
            // built by TfmGroupDefinition passes.
            if (IndexStart > IndexEnd)
            {
                throw new ArgumentException($"{nameof(IndexStart)} should be < than {nameof(IndexEnd)}");
            }

            if (DepthStart > DepthEnd)
            {
                throw new ArgumentException($"{nameof(DepthStart)} should be < than {nameof(DepthEnd)}");
            }
        }

        public TfmGateDefinition Clone()
        {
            // Builds a new instance with the same property values rather than calling
            // MemberwiseClone.
            return new TfmGateDefinition(GateId, IsEnabled, IndexStart, IndexEnd, DepthStart, DepthEnd);
        }

        public ISerializableDescription GetDescription()
        {
            const string subClassName = nameof(TfmGateDefinition);
            var properties = new Dictionary<string, IReadOnlyCollection<string>>
            {
                { nameof(GateId), new[] { GateId.ToString() } },
                { nameof(IsEnabled), new[] { IsEnabled.ToString() } },
                { nameof(IndexStart), new[] { IndexStart.ToString() } },
                { nameof(IndexEnd), new[] { IndexEnd.ToString() } },
                { nameof(DepthStart), new[] { DepthStart.ToString() } },
                { nameof(DepthEnd), new[] { DepthEnd.ToString() } }
            };

            return new SerializableDescription(subClassName, properties);
        }

        public override string ToString()
        {
            // Produces, for example, "[TfmGateDefinition] GateId=A, IsEnabled=False, Index=3..5,
            // Depth=0..0".
            return $"[{nameof(TfmGateDefinition)}] " +
                   $"{nameof(GateId)}={GateId}, {nameof(IsEnabled)}={IsEnabled}, " +
                   $"Index={IndexStart}..{IndexEnd}, Depth={DepthStart}..{DepthEnd}";
        }
        #endregion FUNCTIONS
    }
}
