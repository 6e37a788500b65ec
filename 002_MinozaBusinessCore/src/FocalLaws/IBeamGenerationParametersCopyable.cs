namespace Minoza.BusinessCore.FocalLaws
{
	/// <summary>
	/// Represents a phased array beam generation parameters instance
	/// that may copy values from another phased array beam generation
	/// parameters.
	/// </summary>
    public interface IBeamGenerationParametersCopyable
    {
		/// <summary>
		/// Copies all values from a source beam generation parameters.
		/// </summary>
		/// <param name="sourceParameters">Ssource parameters to copy.</param>
        void CopyFromSourceParameters(ICommonBeamGenerationParameters sourceParameters);
    }
}
