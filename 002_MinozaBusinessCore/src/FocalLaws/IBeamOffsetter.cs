namespace Minoza.BusinessCore.FocalLaws
{
    /// <summary>
    ///  Interface to apply offset on BeamConfigurations
    /// </summary>
    internal interface IBeamOffsetter
    {
        /// <summary>
        ///  Apply <see cref="BeamGenerationParameters.BeamScanOffset"/> and <see cref="BeamGenerationParameters.BeamIndexOffset"/>
        /// </summary>
        /// <param name="beamGenerationParameters">Beam generation parameters to retrieve offsets</param>
        /// <param name="contextGroup">Context group to configure</param>
        void OffsetBeams(ICommonBeamGenerationParameters beamGenerationParameters, IPhasedArrayConventionalContextGroup contextGroup);
    }
}
