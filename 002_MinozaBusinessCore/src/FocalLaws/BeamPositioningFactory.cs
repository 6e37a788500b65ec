/*
 * Keeps per-group settings keyed by group ID, namely technology, probe positioning, editable
 * updater and two group delegates. From these it builds a conventional or phased-array beam
 * positioning. AddGroup and UpdateGroup both overwrite the entry, and RemoveGroup drops it. Create
 * requires the group to have been added, and calls the delegates at creation time, so each new
 * positioning gets the group's current precision and editability.
 */
using System;
using System.Collections.Generic;
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Setup;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.FocalLaws
{
    internal class BeamPositioningFactory : IBeamPositioningFactory
    {
        private readonly DeviceCapabilities _deviceCapabilities;
        private readonly IDictionary<uint, GroupSettings> _groupSettings;

        /// <summary>
        /// Struct values are copied into the dictionary, so updating a group means replacing its
        /// entry.
        /// </summary>
        private struct GroupSettings
        {
            public Technology Technology;
            public IProbePositioning ProbePositioning;
            public IEditableConventionalUpdater EditableConventionalUpdater;
            /// <summary>
            /// Bound to the group instance, so Create reads the value current when it is called.
            /// </summary>
            public Func<double> GetScanOffsetPrecision;
            public Func<bool> CanEditBeamPositioningScanOffset;
        }

        public BeamPositioningFactory(DeviceCapabilities deviceCapabilities)
        {
            _deviceCapabilities = deviceCapabilities;
            _groupSettings = new Dictionary<uint, GroupSettings>();
        }

        public void Initialize(IEncoding encoding)
        {
        }

        public void AddGroup(IContextGroup group, IProbePositioning probePositioning)
        {
            // Adding an existing ID overwrites its settings.
            UpdateGroup(group, probePositioning);
        }

        public void UpdateGroup(IContextGroup group, IProbePositioning probePositioning)
        {
            GroupSettings settings = GetSettings(group, probePositioning);
            _groupSettings[group.ID] = settings;
        }

        public void RemoveGroup(IContextGroup group)
        {
            // An unknown ID is ignored.
            _groupSettings.Remove(group.ID);
        }

        public IInternalBeamPositioning Create(GroupIdentifier contextGroupId, double primaryOffset, double secondaryOffset,
                                               double beamRefractedAngle, double beamSkewAngle, ISetupChangedEventRaiser setupChangedEventRaiser)
        {
            // The dictionary indexer throws KeyNotFoundException for a group never added.
            var settings = _groupSettings[contextGroupId.Identifier];

            switch (settings.Technology)
            {
                case Technology.ConventionalUltrasound:
                    // The conventional positioning takes the primary offset and ignores
                    // secondaryOffset.
                    return new BeamPositioningConventional(settings.ProbePositioning, beamRefractedAngle, beamSkewAngle,
                        primaryOffset, setupChangedEventRaiser, settings.EditableConventionalUpdater);
                case Technology.PhasedArrayUltrasound:
                    return new BeamPositioningPhasedArray(_deviceCapabilities, settings.ProbePositioning, primaryOffset,
                        secondaryOffset, beamRefractedAngle, beamSkewAngle, settings.GetScanOffsetPrecision(), settings.CanEditBeamPositioningScanOffset(), setupChangedEventRaiser);
                default:
                    // Any technology other than conventional or phased array throws.
                    throw new InvalidOperationException("No beam positioning for this technology");
            }
        }

        /// <summary>
        /// Needs no registered group, and passes no editable updater.
        /// </summary>
        public BeamPositioningConventional CreateConventionalBeamPositioning(IProbePositioning probePositioning, double beamRefractedAngle,
            double beamSkewAngle, double conventionalWedgeReferencePointInMillimeter, ISetupChangedEventRaiser setupChangedEventRaiser)
        {
            var beamPositioning = new BeamPositioningConventional(probePositioning, beamRefractedAngle, beamSkewAngle,
                conventionalWedgeReferencePointInMillimeter, setupChangedEventRaiser, null);
            return beamPositioning;
        }

        /// <summary>
        /// EditableConventionalUpdater is null when the group does not implement that interface.
        /// </summary>
        private static GroupSettings GetSettings(IContextGroup group, IProbePositioning probePositioning)
        {
            return new GroupSettings
            {
                Technology = group.GroupTechnology,
                ProbePositioning = probePositioning,
                EditableConventionalUpdater = group as IEditableConventionalUpdater,
                GetScanOffsetPrecision = group.GetScanOffsetPrecision,
                CanEditBeamPositioningScanOffset = group.CanEditBeamPositioningScanOffset
            };
        }
    }
}
