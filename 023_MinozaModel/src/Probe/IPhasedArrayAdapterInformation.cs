namespace Minoza.Model.Probe
{
    /// <summary>
    /// Interface specifying the information of the phased array adapter.
    /// </summary>
    public interface IPhasedArrayAdapterInformation
    {
        /// <summary>
        /// Model of the phased array adapter.
        /// </summary>
        string Model { get; }
    }
}
