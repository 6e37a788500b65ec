/*
 * Turns business gates into model gates for one group. Each gate combines the inputs given per
 * call (refracted angle, synchronizer updater, rectification and A-scan synchronization) with
 * values drawn from the group-level getters and properties the factory holds. All gates made by
 * one factory share one playback command manager.
 */
using System;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Playback;

namespace Minoza.Model.UltrasoundTechnology.Gate
{
    /// <summary>
    /// Makes the model gates of one group. Each gate takes the percentage mode, the velocity and
    /// the group's correction and unit types as they are when it is made.
    /// </summary>
    internal sealed class ModelGateFactory : IModelGateFactory
    {
        /// <summary>
        /// Kept as a getter rather than a number, so each Create asks for the percentage mode at
        /// that moment.
        /// </summary>
        private readonly Func<double> _percentageModeGetter;
        private readonly Func<IVelocity> _velocityGetter;
        private readonly IChoiceProperty<UltrasoundCorrectionType> _ultrasoundCorrectionType;
        private readonly IValueProperty<UltrasoundUnitType> _ultrasoundUnitType;
        private readonly IPlaybackCommandManager _playbackCommandManager;

        public ModelGateFactory(Func<double> percentageModeGetter, Func<IVelocity> velocityGetter,
            IChoiceProperty<UltrasoundCorrectionType> ultrasoundCorrectionType, IValueProperty<UltrasoundUnitType> ultrasoundUnitType,
            IPlaybackCommandManager playbackCommandManager)
        {
            _percentageModeGetter = percentageModeGetter ?? throw new ArgumentNullException(nameof(percentageModeGetter));
            _velocityGetter = velocityGetter ?? throw new ArgumentNullException(nameof(velocityGetter));
            _ultrasoundCorrectionType = ultrasoundCorrectionType;
            _ultrasoundUnitType = ultrasoundUnitType;
            _playbackCommandManager = playbackCommandManager ?? throw new ArgumentNullException(nameof(playbackCommandManager));
        }

        public Gate Create(Minoza.BusinessCore.IGate businessGate, double contextRefractedAngle,
            IGateSynchronizerSourceUpdater synchronizerSourceUpdater,
            RectificationType rectificationType,
            AScanSynchronizationType ascanSynchronizationType)
        {
            // Both getters are invoked and both properties are read here, on every call. Two gates
            // made at different times can therefore hold different velocities, correction types or
            // unit types.
            return new Gate(businessGate, _percentageModeGetter(), _velocityGetter(), contextRefractedAngle,
                _ultrasoundCorrectionType.Value, _ultrasoundUnitType.Value, synchronizerSourceUpdater,
                _playbackCommandManager, rectificationType, ascanSynchronizationType);
        }
    }
}
