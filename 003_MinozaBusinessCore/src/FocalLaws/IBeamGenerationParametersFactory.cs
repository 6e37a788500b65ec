/*
 * Creates beam generation parameters for conventional, sectorial, linear and compound beams, and
 * only the linear kind takes a formation type.
 */
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.FocalLaws
{
    public interface IBeamGenerationParametersFactory
    {
        IConventionalBeamGenerationParameters CreateConventionalBeamGenerationParameters();
        ISectorialBeamGenerationParameters CreateSectorialBeamGenerationParameters();
        ILinearBeamGenerationParameters CreateLinearBeamGenerationParameters(FormationType formationType);
        ICompoundBeamGenerationParameters CreateCompoundBeamGenerationParameters();
    }
}
