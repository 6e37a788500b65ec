using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Inspection.Encoder
{
    /// <summary>
    /// The settings of one encoder input, read-only while the analysis state is active.
    /// </summary>
    public interface IEncoder
    {
        EncoderIdentifier Identifier { get; }

        IChoiceProperty<EncoderType> Type { get; }

        INumericProperty<double> Resolution { get; }

        INumericProperty<double> ResolutionPerStep { get; }

        INumericProperty<double> Tolerance { get; }

        IChoiceProperty<Polarity> Polarity { get; }

        IChoiceProperty<DirectionMode> Direction { get; }

        /// <summary>
        /// Whether a preset on this encoder also presets the other encoder.
        /// </summary>
        IValueProperty<bool> DoesPresetOnOtherEncoder { get; }

        /// <summary>
        /// The resolution the encoder returns to, taken from the encoder preset.
        /// </summary>
        void SetDefaultResolution(double resolution);
    }
}
