/*
 * Eight palette kinds; their implicit values count up from zero in declaration order.
 */
namespace ModelSetupHistory.V1_0R28.Setup.Layout.Scan.Descriptors
{
  public enum PaletteType {
    Amplitude,
    Position,
    RF,
    TFMAim,
    TFMAmplitude,
    TfmPhaseCoherence,
    TfmPciWhiteNoiseFiltering,
    CouplingCheck,
  }
}
