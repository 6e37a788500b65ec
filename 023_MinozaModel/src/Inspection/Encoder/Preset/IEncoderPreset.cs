using BaseUtil.Net.Value.Presentation;
using Minoza.Model.DigitalInput;
using EncoderPresetId = Minoza.Model.Setup.Enums.EncoderPresetId;

namespace Minoza.Model.Inspection.Encoder.Preset
{
    /// <summary>
    /// The encoder setup of one scanner: type, polarity, resolution, input and travel of the scan
    /// and index encoders, and the commands of its digital inputs.
    /// </summary>
    public interface IEncoderPreset
    {
        EncoderPresetId Identifier { get; }

        string DisplayName { get; }

        EncoderType ScanType { get; }

        Polarity ScanPolarity { get; }

        INumericProperty<double> ScanResolutionPerStep { get; }

        INumericProperty<double> ScanResolution { get; }

        EncoderIdentifier ScanInput { get; }

        INumericProperty<double> ScanEnd { get; }

        EncoderType IndexType { get; }

        Polarity IndexPolarity { get; }

        INumericProperty<double> IndexResolutionPerStep { get; }

        INumericProperty<double> IndexResolution { get; }

        EncoderIdentifier IndexInput { get; }

        INumericProperty<double> IndexEnd { get; }

        bool ClickerPreset { get; }

        DigitalInputCommand? DigitalInput1 { get; }

        DigitalInputCommand? DigitalInput2 { get; }

        DigitalInputCommand? DigitalInput3 { get; }

        DigitalInputCommand? DigitalInput4 { get; }

        double ScanResolutionInMillimeter { get; }

        double IndexResolutionInMillimeter { get; }
    }
}
