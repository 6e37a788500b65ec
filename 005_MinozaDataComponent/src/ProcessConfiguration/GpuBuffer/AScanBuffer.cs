using System;
using Minoza.DataComponent.ProcessConfiguration.GpuBuffer;
using System.Collections.Generic;
using System.Linq;
using Minoza.DataComponent.ProcessConfiguration.Shared;

namespace Minoza.DataComponent.ProcessConfiguration.GpuBuffer
{
    /// <summary>
    /// AScan storage configuration.
    /// </summary>
    public class AScanBuffer : ICloneable<AScanBuffer>
    {
        /// <summary>
        /// AScan Amplitude flags.
        /// </summary>
        [Flags]
        public enum AscanAmplitudeType
        {
            /// <summary>
            /// Amplitudes 8-bit unsigned only.
            /// </summary>
            Amplitudes8 = 0x01,

            /// <summary>
            /// Amplitudes 16-bit signed only.
            /// </summary>
            Amplitudes16 = 0x02,

            /// <summary>
            /// Amplitudes 8-bit unsigned & 16-bit signed.
            /// </summary>
            AmplitudesAll = Amplitudes8 | Amplitudes16
        }

        #region Properties
        /// <summary>
        /// Gets the buffer group descriptors.
        /// </summary>
        public IReadOnlyList<GroupDescriptor> GroupDescriptors { get; }
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="groupDescriptors">AScan group descriptor collection of groups constituting this buffer</param>
        public AScanBuffer(IReadOnlyList<GroupDescriptor> groupDescriptors)
        {
            // Null is rejected up front so Validate and GetDescription can read Count without a
            // null check.
            if (groupDescriptors == null)
            {
                throw new ArgumentException("groupDescriptors");
            }

            // The list is kept by reference, not copied, so later changes by the caller show
            // through.
            GroupDescriptors = groupDescriptors;
        }
        #endregion

        /// <summary>
        /// Validates this instance.
        /// </summary>
        public void Validate()
        {
            // There should be at least one group.
            if (GroupDescriptors.Count <= 0)
            {
                // An empty buffer is a configuration error; each group is checked only after this
                // passes.
                throw new ArgumentOutOfRangeException("There should be at least one group.");
            }

            // Validates each group.
            foreach (GroupDescriptor aScanBufferGroup in GroupDescriptors)
            {
                aScanBufferGroup.Validate();
            }
        }

        #region Overridden functions
        /// <see cref="ISerializable.GetDescription"/>
        public ISerializableDescription GetDescription()
        {
            string title = "AScanBuffer";
            // Keys are "group_0", "group_1" and so on by list position, so they stay unique even
            // when two groups share a GroupId.
            var details = new Dictionary<string, IReadOnlyCollection<string>>();
            for (int i = 0; i < GroupDescriptors.Count; ++i)
            {
                GroupDescriptor aScanBufferDescriptor = GroupDescriptors[i];
                details.Add(String.Format("group_{0}", i), new[] { aScanBufferDescriptor.ToString() });
            }
            return new SerializableDescription(title, details);
        }

        /// <summary>
        /// Gets the string representation of this instance.
        /// </summary>
        public override string ToString()
        {
            return GetDescription().ToString();
        }

        /// <summary>
        /// Clone this instance.
        /// </summary>
        public AScanBuffer Clone()
        {
            // Shallow copy: the clone shares the same GroupDescriptors list and descriptor
            // objects, including their shared settings.
            return MemberwiseClone() as AScanBuffer;
        }
        #endregion

        /// <summary>
        /// Describes an AScan buffer group
        /// </summary>
        public class GroupDescriptor
        {
            /// <summary>
            /// The default stores both B-Scan and S-Scan data.
            /// </summary>
            public const GpuDataType DEFAULT_DATA_TYPE = GpuDataType.BscanData | GpuDataType.SscanData;

            #region Private Properties
            /// <summary>
            /// These fields are internal so other code in the assembly can hold the same shared
            /// instances; a change through any holder is seen by every holder.
            /// </summary>
            internal SharedProperty<long> SharedScanAxisFilter;
            internal SharedProperty<long> SharedIndexAxisFilter;
            /// <summary>
            /// Clear requests go through a shared action, so whoever subscribed to it does the
            /// actual clearing.
            /// </summary>
            internal SharedAction SharedClearRequested;
            #endregion

            #region Public Properties
            /// <summary>
            /// Accepts every axis value.
            /// </summary>
            public const long AcceptAll = long.MinValue;

            /// <summary>
            /// Gets the group Identifier.
            /// </summary>
            public uint GroupId { get; }

            /// <summary>
            /// Gets the Ascan amplitudes mask.
            /// </summary>
            public AscanAmplitudeType AscanAmplitudeMask { get; }

            /// <summary>
            /// Get the context ids associated to this buffer.
            /// </summary>
            public IReadOnlyIdCollection ContextIds { get; }

            /// <summary>
            /// Gets the Ascan context ID.
            /// </summary>
            public ISwappableIdCollection CurrentContextId { get; }

            /// <summary>
            /// Gets or sets a value indicating whether to enable this Ascan buffer.
            /// </summary>
            public bool Enable
            {
                get
                {
                    return SharedEnable.Value;
                }

                set
                {
                    SharedEnable.Value = value;
                }
            }

            /// <summary>
            /// Gets or sets the type of data to save in buffer.
            /// </summary>
            public GpuDataType DataType
            {
                get
                {
                    return SharedDataType.Value;
                }
                set
                {
                    SharedDataType.Value = value;
                }
            }

            /// <summary>
            /// Enable and DataType are backed by shared holders rather than plain fields, so their
            /// values can change underneath any reader at any time.
            /// </summary>
            internal SharedProperty<bool> SharedEnable;
            internal SharedProperty<GpuDataType> SharedDataType;
            #endregion

            #region Functions
            /// <summary>
            /// Clear the corresponding data buffers
            /// </summary>
            public void RequestClear()
            {
                // Only signals the request; no buffer is touched here.
                SharedClearRequested.Invoke();
            }

            /// <summary>
            /// Gets or sets the scan axis filter.
            /// </summary>
            public long ScanAxisFilter
            {
                get
                {
                    return SharedScanAxisFilter.Value;
                }
                set
                {
                    SharedScanAxisFilter.Value = value;
                }
            }

            /// <summary>
            /// Gets or sets the index axis filter.
            /// </summary>
            public long IndexAxisFilter
            {
                get
                {
                    return SharedIndexAxisFilter.Value;
                }
                set
                {
                    SharedIndexAxisFilter.Value = value;
                }
            }

            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="groupId">A unique identifier for the group.</param>
            /// <param name="currentContextId"></param>
            /// <param name="ascanAmplitudeMask"></param>
            public GroupDescriptor(uint groupId, ISwappableIdCollection currentContextId, AScanBuffer.AscanAmplitudeType ascanAmplitudeMask = AScanBuffer.AscanAmplitudeType.Amplitudes16)
            {
                // Validate and GetDescription read CurrentContextId, so null is refused at
                // construction.
                if (currentContextId == null)
                {
                    throw new ArgumentException("currentContextId");
                }

                GroupId = groupId;
                CurrentContextId = currentContextId;
                AscanAmplitudeMask = ascanAmplitudeMask;

                // New groups start enabled, with the default data type and with both axis filters
                // accepting every value.
                SharedEnable = new SharedProperty<bool>(true);
                SharedDataType = new SharedProperty<GpuDataType>(DEFAULT_DATA_TYPE);
                // AcceptAll is long.MinValue, so that one value means "no filter" and cannot be
                // used as a real axis position.
                SharedScanAxisFilter = new SharedProperty<long>(AcceptAll);
                SharedIndexAxisFilter = new SharedProperty<long>(AcceptAll);
                SharedClearRequested = new SharedAction();
            }

            /// <summary>
            /// Validates this instance.
            /// </summary>
            public void Validate()
            {
                // Validates there is exactly one context ID. Because a swappable context ID is returned, the context ID will be evaluated at runtime.
                if (CurrentContextId.Count != 1)
                {
                    // The count is read on each call because the swappable collection may change
                    // between construction and validation.
                    throw new ArgumentException($"{nameof(CurrentContextId)} must contain exactly one context ID (actual count: {CurrentContextId.Count}).");
                }
            }

            /// <see cref="ISerializable.GetDescription"/>
            public ISerializableDescription GetDescription()
            {
                // Enable is also left out; only GroupId, the two filters and the context IDs are
                // listed.
                var details = new Dictionary<string, IReadOnlyCollection<string>>
                              // Cannot include DataType as a detail because it is a shared property whose value will change at any time.
                              {
                                  { nameof(GroupId), new[] { $"{GroupId}" } },
                                  { nameof(ScanAxisFilter), new[] { $"{ScanAxisFilter}" } },
                                  { nameof(IndexAxisFilter), new[] { $"{IndexAxisFilter}" } },
                              };
                // The context IDs are read from a snapshot so the text stays consistent while the
                // collection may swap; the null fallback gives an empty list.
                details.Add(nameof(CurrentContextId), CurrentContextId?.ReadOnlySnapshot().Select(id => $"{id}").ToArray() ?? new string[0]);

                // The title is the outer type name "AScanBuffer", not "GroupDescriptor".
                return new SerializableDescription(typeof(AScanBuffer).Name, details);
            }

            /// <summary>
            /// Gets the string representation of this instance.
            /// </summary>
            public override string ToString()
            {
                return GetDescription().ToString();
            }
            #endregion
        }
    }
}
