using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.FocalLaws
{
    /// <summary>
    /// Create BeamGenerationParameter to generate context group <see cref="IBeamGenerationParametersFactory"/>
    /// </summary>
    public interface IContextGroupBeamGenerationParametersFactory : IBeamGenerationParametersFactory
    {
        /// <summary>
        /// Set the active context group.
        /// </summary>
        /// <param name="contextGroup">Active context group.</param>
        void SetContextGroup(IContextGroup contextGroup);

        /// <summary>
        /// Recreate a new <see cref="ICommonBeamGenerationParameters"/> using an existing <see cref="ICommonBeamGenerationParameters"/>.
        /// This method is the default call in DataArea.
        /// </summary>
        ICommonBeamGenerationParameters RecreateBeamGenerationParameters();

        /// <summary>
        /// Creates a PA <see cref="ICommonBeamGenerationParameters"/>
        /// </summary>
        ICommonBeamGenerationParameters CreatePaBeamGenerationParameters(FormationType formationType);
    }
}
