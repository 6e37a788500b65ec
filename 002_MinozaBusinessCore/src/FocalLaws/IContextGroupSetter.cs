using HFocalLawCalculatorCLI;

namespace Minoza.BusinessCore.FocalLaws
{
    /// <summary>
    /// Configure <see cref="IPhasedArrayConventionalContextGroup"/> using beam calculation ranges.
    /// </summary>
    internal interface IContextGroupSetter
    {
        /// <summary>
        /// Gets or sets a value indicating whether the delays are up to date.
        /// </summary>
        bool AreDelaysUpToDate { get; set; }


        /// <summary> Configure beams and skew </summary>
        void Configure(IPhasedArrayBeamGenerationParameters beamGenerationParameters, FocalLawCalculator.InputInformations calculatorInputInformations, System.Collections.Generic.List<FocalLawCalculator.LawInformation> calculatorOutputInformations);

        /// <summary> Configure beams </summary>
        void Configure(IConventionalBeamGenerationParameters beamGenerationParameters);

        /// <summary>
        /// Remove TCG from contex group.
        /// </summary>
        void RemoveTcg();
    }
}
