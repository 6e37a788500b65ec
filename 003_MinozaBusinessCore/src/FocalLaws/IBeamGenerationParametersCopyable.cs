namespace Minoza.BusinessCore.FocalLaws
{
    /// <summary>
    /// Interface that request for the object object to have a copyable day
    /// </summary>
    public interface IBeamGenerationParametersCopyable
    {
        /// <summary>
        /// Copies values from another parameter set into this one.
        /// </summary>
        void CopyFromSourceParameters(ICommonBeamGenerationParameters sourceParameters);
    }
}
