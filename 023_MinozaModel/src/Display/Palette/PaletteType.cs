namespace Minoza.Model.Display.Palette
{
    /// <summary>
    /// Palette kinds passed to IPalettes.ApplySetup to select which palette receives a setup.
    /// </summary>
    public enum PaletteType
    {
        Amplitude,
        Position,
        RF,
        TFMAim,
        TFMAmplitude,
        TfmPhaseCoherence,
        TfmPciWhiteNoiseFiltering,
        CouplingCheck
    }
}
