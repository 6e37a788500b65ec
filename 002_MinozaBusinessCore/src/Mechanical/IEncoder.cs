/*
 * Exposes one encoder's settings as choice, observable or bounded values, so changes can be
 * watched and kept within limits. It also calibrates the encoder from a raw count.
 */
using BaseUtil.Net.Value;
using Minoza.Model.Inspection.Encoder;

namespace Minoza.BusinessCore.Mechanical
{
    public interface IEncoder
    {
        EncoderIdentifier Identifier { get; }
        IChoiceValue<EncoderType> EncoderType { get; }
        IChoiceValue<Polarity> Polarity { get; }
        IChoiceValue<DirectionMode> DirectionMode { get; }
        IObservableValue<bool> ResetOtherEncoderOnCount { get; }
        IBoundedValue<double> Resolution { get; }
        IBoundedValue<double> Tolerance { get; }

        void SetMaximumTolerance(double maximumTolerance);

        void SetDefaultResolution(double resolution);

        /// <summary>
        /// Takes a raw encoder position and the distance in millimetres it should represent.
        /// </summary>
        EncoderCalibrationResult Calibrate(int rawEncoderPosition, double expectedDistanceInMillimeter);

        void SetPolarity(Polarity polarity);

        void SetEncoderType(Model.Inspection.Encoder.EncoderType encoderType);
    }
}
