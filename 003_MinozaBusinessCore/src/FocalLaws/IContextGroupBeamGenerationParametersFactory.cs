/*
 * Beam parameter factory tied to the context group given through SetContextGroup. It can recreate
 * that group's parameters or create phased-array parameters for a formation type.
 */
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.FocalLaws
{
    public interface IContextGroupBeamGenerationParametersFactory : IBeamGenerationParametersFactory
    {
        void SetContextGroup(IContextGroup contextGroup);
        ICommonBeamGenerationParameters RecreateBeamGenerationParameters();
        ICommonBeamGenerationParameters CreatePaBeamGenerationParameters(FormationType formationType);
    }
}
