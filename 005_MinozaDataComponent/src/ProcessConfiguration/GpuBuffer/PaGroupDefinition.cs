/*
 * Describes one phased-array group's GPU processing settings. These are its identifiers, its
 * context ids with a single current context, an enable flag and requested data type held in
 * SharedProperty instances, an allowed data-type mask, an index-axis filter, a B-scan merged
 * definition and one C-scan gate definition per view. The requested data type is checked against
 * the mask on every set. The per-view gate list is guarded by a lock: readers get a copy, and
 * ChangeGateSourceLive replaces one entry and raises GateSourceChanged while still holding the
 * lock. Validate checks the current context, then every gate, then the merged definition.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Minoza.DataComponent.ProcessConfiguration.Shared;

namespace Minoza.DataComponent.ProcessConfiguration.GpuBuffer
{
    public sealed class PaGroupDefinition : IDescriptable
    {
        /// <summary>
        /// The constructor assigns this value to IndexAxisFilter.
        /// </summary>
        public const long AcceptAll = long.MinValue;

        /// <summary>
        /// Flag combination used as the initial RequestedDataType by the constructor.
        /// </summary>
        public const GpuDataType DefaultDataType = GpuDataType.BscanData | GpuDataType.BscanMerged | GpuDataType.SscanData;

        /// <summary>
        /// Helper. On live modifications of <see cref="_gatePerView"/>, we must have proper locks. However, GPU calculations are
        /// likely to read its value regularly, so a lock object is used directly.
        /// </summary>
        private readonly object _gatePerViewLock;

        /// <summary>
        /// Indexed by C-scan view. Its count is fixed at construction, because ChangeGateSourceLive
        /// only replaces entries and never adds any.
        /// </summary>
        private readonly List<CscanGateDefinition> _gatePerView;

        /// <summary>
        /// By default, we accept all color codes
        /// </summary>
        private long _scanAxisFilter;

        #region PROPERTIES
        public uint GroupProgrammingIndex { get; }
        public uint ModelGroupId { get; }
        public IReadOnlyIdCollection ContextIds { get; }
        public ISwappableIdCollection CurrentContextId { get; }

        /// <summary>
        /// This is not to be confused with <see cref="Xscans.XScanGroupDefinition.IndexAxisFilter"/>
        /// </summary>
        public long IndexAxisFilter
        {
            // Interlocked read and exchange keep the 64-bit value atomic across threads, even in
            // 32-bit processes where plain long access can tear.
            get => Interlocked.Read(ref _scanAxisFilter);
            set => Interlocked.Exchange(ref _scanAxisFilter, value);
        }

        public IReadOnlyList<CscanGateDefinition> GateSources
        {
            get
            {
                lock (_gatePerViewLock)
                {
                    // Copies the list under the lock, so callers can enumerate without holding it.
                    // The gate objects inside are the same instances.
                    return new List<CscanGateDefinition>(_gatePerView);
                }
            }
        }

        public BscanMergedDefinition BscanMergedDefinition { get; }

        /// <inheritdoc cref="SharedProperty{T}"/>
        internal SharedProperty<bool> SharedEnable;

        /// <inheritdoc cref="SharedEnable"/>
        public bool Enable
        {
            get => SharedEnable.Value;
            set => SharedEnable.Value = value;
        }

        /// <inheritdoc cref="SharedProperty{T}"/>
        internal SharedProperty<GpuDataType> SharedDataType;

        /// <inheritdoc cref="SharedDataType"/>
        public GpuDataType RequestedDataType
        {
            get => SharedDataType.Value;
            set
            {
                // Runs before the assignment, so a rejected value leaves the shared value
                // unchanged.
                ValidateRequestedDataType(value);
                SharedDataType.Value = value;
            }
        }

        /// <summary>
        /// Set only by the constructor. It bounds every later RequestedDataType assignment.
        /// </summary>
        public GpuDataType AllowedDataTypeMask { get; private set; }
        #endregion PROPERTIES

        #region CONSTRUCTORS
        /// <param name="velocity">Only relevant if set to a non default value and if there is one group</param>
        /// <param name="ascanPointResolution">Only relevant if set to a non default value and if there is one group</param>
        public PaGroupDefinition(uint groupProgrammingIndex, uint modelGroupId,
            GpuDataType allowedDataTypeMask,
            IReadOnlyIdCollection contextIds, ISwappableIdCollection currentContextId,
            IReadOnlyList<double> contextIndexOffsets = null,
            IReadOnlyList<double> contextRefractedAngles = null,
            double velocity = 0, double ascanPointResolution = 0,
            IReadOnlyList<CscanGateDefinition> gatePerView = null)
        {
            // Null is rejected with an ArgumentException whose message is the parameter name.
            if (contextIds == null)
            {
                throw new ArgumentException(nameof(contextIds));
            }

            if (currentContextId == null)
            {
                throw new ArgumentException(nameof(currentContextId));
            }

            _gatePerViewLock = new object();
            _gatePerView = new List<CscanGateDefinition>();
            // Activate the data by default
            SharedEnable = new SharedProperty<bool>(true);
            SharedDataType = new SharedProperty<GpuDataType>(DefaultDataType);
            IndexAxisFilter = AcceptAll;
            AllowedDataTypeMask = allowedDataTypeMask;
            ModelGroupId = modelGroupId;
            GroupProgrammingIndex = groupProgrammingIndex;
            CurrentContextId = currentContextId;
            ContextIds = contextIds;

            // Built from the same context ids as this group.
            BscanMergedDefinition = new BscanMergedDefinition(contextIds, contextIndexOffsets,
                contextRefractedAngles, velocity, ascanPointResolution);

            // With no gatePerView the list stays empty, and ChangeGateSourceLive then throws for
            // every index.
            if (gatePerView != null)
            {
                _gatePerView.AddRange(gatePerView);
            }
        }
        #endregion CONSTRUCTORS

        #region EVENTS
        // ReSharper disable once InconsistentlySynchronizedField
        internal event EventHandler<IReadOnlyList<CscanGateDefinition>> GateSourceChanged;
        #endregion EVENTS

        #region FUNCTIONS

        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="IndexOutOfRangeException"></exception>
        public void ChangeGateSourceLive(int cscanViewIndex, CscanGateDefinition gateSource)
        {
            if (gateSource == null)
            {
                throw new ArgumentNullException(nameof(gateSource));
            }
            // Negative indices are rejected before the lock is taken. The upper bound is checked
            // inside the lock against the current count.
            if (cscanViewIndex < 0) 
            {
                throw new IndexOutOfRangeException($"{nameof(cscanViewIndex)} must be > 0");
            }

            lock (_gatePerViewLock)
            {
                if (cscanViewIndex >= _gatePerView.Count) 
                {
                    throw new IndexOutOfRangeException(
                        $"{nameof(cscanViewIndex)} must be < {_gatePerView.Count}");
                }
                _gatePerView[cscanViewIndex] = gateSource;

                // Handlers run while the lock is held and receive the internal list itself, not a
                // copy.
                GateSourceChanged?.Invoke(this, _gatePerView);
            }
        }

        public void Validate()
        {
            // The swappable collection must hold exactly one id, and that id must appear in
            // ContextIds.
            if (CurrentContextId.Count != 1)
            {
                throw new ArgumentException(
                    $"{nameof(CurrentContextId)} must contain exactly one context ID (actual count: {CurrentContextId.Count}).");
            }

            var currentContextId = CurrentContextId.First;
            if (!ContextIds.Contains(currentContextId))
            {
                throw new ArgumentException(
                    "Current context ID should be found in this group contexts list");
            }

            // Iterates the GateSources copy, so a concurrent ChangeGateSourceLive cannot disturb
            // the enumeration.
            foreach (var gateSource in GateSources)
            {
                gateSource.Validate();
            }

            BscanMergedDefinition.Validate();
        }

        public ISerializableDescription GetDescription()
        {
            // Gate sources are not part of the description. Only the merged definition is added as
            // a sub-description.
            var properties = new Dictionary<string, IReadOnlyCollection<string>>
            {
                ["ModelGroupId"] = new[] { $"{ModelGroupId}" },
                ["GroupProgrammingIndex"] = new[] { $"{GroupProgrammingIndex}" },
                ["AllowedDataTypeMask"] = new[] { $"{AllowedDataTypeMask}" },
                ["RequestedDataType"] = new[] { $"{RequestedDataType}" },
                ["Enable"] = new[] { $"{Enable}" },
                ["CurrentContextId"] = CurrentContextId.ReadOnlySnapshot().Select(id => $"{id}").ToArray(),
                ["ContextIds"] = ContextIds.Select(id => $"{id}").ToArray()
            };

            const string subClassName = nameof(PaGroupDefinition);
            var subDescriptions = new List<ISerializableDescription>();
            if (BscanMergedDefinition != null)
            {
                subDescriptions.Add(BscanMergedDefinition.GetDescription());
            }

            return new SerializableDescription(subClassName, properties, subDescriptions);
        }

        public override string ToString()
        {
            return GetDescription().ToString();
        }

        private void ValidateRequestedDataType(GpuDataType requested)
        {
            // Any requested bit outside the mask survives this AND. For example, allowed
            // BscanData|SscanData with requested BscanData|BscanMerged leaves BscanMerged, which
            // is non-zero, so the setter throws.
            var illegalRequestedDataType = requested & ~AllowedDataTypeMask;

            if (illegalRequestedDataType != 0)
            {
                throw new ArgumentException($"GpuDataType requested {requested} but only {AllowedDataTypeMask} are allowed");
            }
        }

        #endregion FUNCTIONS
    }
}
