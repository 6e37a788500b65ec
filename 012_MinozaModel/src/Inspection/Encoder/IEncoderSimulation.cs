using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Inspection.Encoder
{
    /// <summary>
    /// The simulated positions of the two encoders, shown in millimetres or in ticks.
    /// </summary>
    public interface IEncoderSimulation
    {
        INumericProperty<double> FirstEncoderPosition { get; }

        INumericProperty<double> SecondEncoderPosition { get; }

        IChoiceProperty<EncoderSimulationType> EncoderSimulationType { get; }

        /// <summary>
        /// Switches the shown positions between millimetres and ticks.
        /// </summary>
        void SwitchUnit();

        BaseUtil.Net.Unit.UnitType GetUnit();

        void SetEncoderPosition(EncoderIdentifier encoderIdentifier, double position);

        void UpdateEncoderSimulationType();

        void NotifyFirstEncoderReadOnlyPropertyChanged();

        void NotifySecondEncoderReadOnlyPropertyChanged();

        /// <summary>
        /// Moves both positions to the scan and index positions being played.
        /// </summary>
        void UpdateEncodersPositionOnPlay();
    }
}
