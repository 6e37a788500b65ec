using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Setup;

namespace Minoza.BusinessCore.FocalLaws
{
    /// <summary>
    /// Factory of BeamPositioning object that keeps position of beams for each group.
    /// </summary>
    internal interface IBeamPositioningFactory
    {
        /// <summary>
        /// Add <see cref="IProbePositioning"/> to manage <see cref="IBeamPositioning"/> created.
        /// </summary>
        /// <param name="group">Context group to store in the probe positioning.</param>
        /// <param name="probePositioning">Notification engine for beam positioning.</param>
        void AddGroup(IContextGroup group, IProbePositioning probePositioning);

        /// <summary>
        /// Remove active group from beam positioning watch list.
        /// </summary>
        void RemoveGroup(IContextGroup group);

        /// <summary>
        /// Create IInternalBeamPositioning
        /// </summary>
        IInternalBeamPositioning Create(GroupIdentifier contextGroupId, double primaryOffset, double secondaryOffset, double beamRefractedAngle, double beamSkewAngle, ISetupChangedEventRaiser setupChangedEventRaiser);

        /// <summary>
        /// Create BeamPositioningConventional
        /// </summary>
        BeamPositioningConventional CreateConventionalBeamPositioning(IProbePositioning probePositioning, double beamRefractedAngle, double beamSkewAngle, double conventionalWedgeReferencePointInMillimeter, ISetupChangedEventRaiser setupChangedEventRaiser);
    }
}
