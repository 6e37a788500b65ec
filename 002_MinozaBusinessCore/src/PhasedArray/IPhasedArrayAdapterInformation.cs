namespace Minoza.BusinessCore.PhasedArray
{
    /// <summary>
    /// General information about a phased array adapter.
    /// </summary>
    public interface IPhasedArrayAdapterInformation
    {
        /// <summary>
        /// Get the adapter model.
        /// </summary>
        string Model { get; }
    }
}
