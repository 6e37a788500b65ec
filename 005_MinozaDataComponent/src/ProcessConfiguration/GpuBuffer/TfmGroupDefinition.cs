/*
 * Describes one TFM group: its identifiers, its column ids with exactly one current column, an
 * enable flag and requested data type held in SharedProperty instances, and an array of gate
 * definitions. The constructor checks the column ids and then creates a single disabled gate A
 * that spans the first to the last column id. The gate array is swapped as a whole under a lock,
 * and readers get copies made under the same lock. Equality and hashing depend only on
 * GroupProgrammingIndex.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Minoza.DataComponent.GpuBuffer;
using Minoza.DataComponent.ProcessConfiguration.Shared;

namespace Minoza.DataComponent.ProcessConfiguration.GpuBuffer
{
    public sealed class TfmGroupDefinition : IDescriptable
    {
        #region CONSTANTS
        /// <summary>
        /// Flag combination used as the initial RequestedDataType. Unlike the phased-array group,
        /// this setter checks against no mask.
        /// </summary>
        public const GpuDataType DefaultDataType = GpuDataType.AscanData |
                                                   GpuDataType.TfmTopData |
                                                   GpuDataType.TfmSideData |
                                                   GpuDataType.TfmEndData |
                                                   GpuDataType.TfmTopGateData |
                                                   GpuDataType.TfmSideGateData;
        #endregion CONSTANTS
        #region MEMBERS
        /// <summary>
        /// Never changed in place. UpdateGatesDefinitions replaces the whole array under
        /// _gateDefinitionsLock.
        /// </summary>
        private TfmGateDefinition[] _gateDefinitions;
        /// <inheritdoc cref="SharedProperty{T}"/>
        internal SharedProperty<bool> SharedEnable;

        /// <inheritdoc cref="SharedProperty{T}"/>
        internal SharedProperty<GpuDataType> SharedDataType;

        private readonly object _gateDefinitionsLock = new object();
        #endregion MEMBERS

        #region PROPERTIES

        public uint GroupProgrammingIndex { get; }
        public uint ModelGroupId { get; }
        public IReadOnlyIdCollection ColumnIds { get; }
        public ISwappableIdCollection CurrentColumnId { get; }
        public bool Enable
        {
            get => SharedEnable.Value;
            set => SharedEnable.Value = value;
        }

        /// <inheritdoc cref="SharedDataType"/>
        public GpuDataType RequestedDataType
        {
            get => SharedDataType.Value;
            set => SharedDataType.Value = value;
        }
        #endregion PROPERTIES

        #region CONSTRUCTORS
        public TfmGroupDefinition(uint groupProgrammingIndex, uint groupId,
            IReadOnlyIdCollection columnIds, ISwappableIdCollection currentColumnId)
        {
            if (columnIds == null)
            {
                throw new ArgumentNullException(nameof(columnIds));
            }

            if (currentColumnId == null)
            {
                throw new ArgumentNullException(nameof(currentColumnId));
            }

            // An empty collection is rejected here because GetDefaultTfmGateDefinition reads its
            // first and last ids.
            if (columnIds.Count == 0)
            {
                throw new ArgumentException(nameof(columnIds));
            }

            if (currentColumnId.Count != 1)
            {
                throw new ArgumentException(nameof(columnIds));
            }

            // The single current column must be one of the group's columns. Validate checks the
            // same rule again later.
            if (!columnIds.Contains(currentColumnId.First))
            {
                throw new ArgumentException(nameof(currentColumnId));
            }

            ModelGroupId = groupId;
            GroupProgrammingIndex = groupProgrammingIndex;
            CurrentColumnId = currentColumnId;
            ColumnIds = columnIds;
            // Activate the data by default
            SharedEnable = new SharedProperty<bool>(defaultValue: true);
            SharedDataType = new SharedProperty<GpuDataType>(DefaultDataType);
            // Must run after ColumnIds is assigned, because the default gate reads it.
            _gateDefinitions = GetDefaultTfmGateDefinition();
        }
        #endregion CONSTRUCTORS
        #region FUNCTIONS

        /// <summary>
        /// Swap the gates information to the given ones.
        /// 
        /// <remarks>Thread-safe.</remarks>
        /// </summary>
        /// <param name="gatesDefinitions"></param>
        public void UpdateGatesDefinitions(IReadOnlyList<TfmGateDefinition> gatesDefinitions)
        {
            // The copy is made before the lock is taken, so the lock covers only the reference
            // swap.
            var tmp = gatesDefinitions.CloneList().ToArray();

            lock (_gateDefinitionsLock)
            {
                _gateDefinitions = tmp;
            }
        }

        /// <summary>
        /// Thread-safe.
        /// </summary>
        public IReadOnlyList<TfmGateDefinition> GetGatesDefinitions()
        {
            lock (_gateDefinitionsLock)
            {
                // Copies under the lock, so the caller never holds the stored array.
                return _gateDefinitions.CloneList();
            }
        }

        public void Validate()
        {
            if (CurrentColumnId.Count != 1)
            {
                throw new ArgumentException(
                    $"{nameof(CurrentColumnId)} must contain exactly one column ID (actual count: {CurrentColumnId.Count}).");
            }

            var currentColumnId = CurrentColumnId.First;
            if (!ColumnIds.Contains(currentColumnId))
            {
                throw new ArgumentException(
                    "Current column ID should be found in this group columns list");
            }
            // Each gate applies its own start-not-after-end checks for index and depth.
            foreach (var gateDefinition in _gateDefinitions)
            {
                ValidateGate(gateDefinition);
            }
        }

        public ISerializableDescription GetDescription()
        {
            // Unlike the phased-array group, the gate definitions are part of the description,
            // under the field's own name.
            var properties = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.IReadOnlyCollection<string>>
            {
                ["ModelGroupId"] = new[] { $"{ModelGroupId}" },
                ["GroupProgrammingIndex"] = new[] { $"{GroupProgrammingIndex}" },
                ["RequestedDataType"] = new[] { $"{RequestedDataType}" },
                ["Enable"] = new[] { $"{Enable}" },
                ["CurrentColumnId"] = CurrentColumnId.ReadOnlySnapshot().Select(id => $"{id}").ToArray(),
                ["ColumnIds"] = ColumnIds.Select(id => $"{id}").ToArray(),
                [nameof(_gateDefinitions)] = _gateDefinitions.Select(g => g.ToString()).ToArray()
            };

            return new SerializableDescription(nameof(TfmGroupDefinition), properties);
        }

        public override string ToString()
        {
            return GetDescription().ToString();
        }

        #region EQUALITY FUNCTIONS
        /// <summary>
        /// Two groups with the same GroupProgrammingIndex are equal even if their columns or gates
        /// differ.
        /// </summary>
        public bool Equals(TfmGroupDefinition other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return GroupProgrammingIndex == other.GroupProgrammingIndex;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // An exact type match is required before the typed comparison runs.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((TfmGroupDefinition)obj);
        }

        public override int GetHashCode()
        {
            // Uses only GroupProgrammingIndex, so it stays consistent with Equals. For example,
            // index 1 gives 397 ^ 1 = 396.
            return 397 ^ (int)GroupProgrammingIndex;
        }

        #endregion EQUALITY FUNCTIONS

        private void ValidateGate(TfmGateDefinition gate)
        {
            gate.Validate();
        }

        private TfmGateDefinition[] GetDefaultTfmGateDefinition()
        {
            // Uses the ids in ColumnIds enumeration order. For example, ids 3, 4, 5 give gate A
            // with index 3..5, depth 0..0, disabled.
            var firstColumnId = (int)ColumnIds.First();
            var lastColumnId = (int)ColumnIds.Last();
            var gateA = new TfmGateDefinition(TfmGateId.A, false, firstColumnId, lastColumnId, 0, 0);
            return new[] {gateA};
        }

        #endregion FUNCTIONS
    }
}
