using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.FocalLaws
{
    /// <summary>
    ///  Creates beam generation parameters
    /// </summary>
    public interface IBeamGenerationParametersFactory
    {
        /// <summary>
        ///  Create <see cref="ConventionalBeamGenerationParameters"/> 
        /// </summary>
        IConventionalBeamGenerationParameters CreateConventionalBeamGenerationParameters();

        /// <summary>
        ///  Create <see cref="SectorialBeamGenerationParameters"/> 
        /// </summary>
        ISectorialBeamGenerationParameters CreateSectorialBeamGenerationParameters();

        /// <summary>
        ///  Create <see cref="SectorialBeamGenerationParameters"/> 
        /// </summary>
        ISectorialBeamGenerationParameters CreateLateralSectorialBeamGenerationParameters();

        /// <summary>
        ///  Create <see cref="LinearBeamGenerationParameters"/> 
        /// </summary>
        ILinearBeamGenerationParameters CreateLinearBeamGenerationParameters(FormationType formationType);

        /// <summary>
        ///  Creates <see cref="ICompoundBeamGenerationParameters"/>
        /// </summary>
        ICompoundBeamGenerationParameters CreateCompoundBeamGenerationParameters();
    }
}
