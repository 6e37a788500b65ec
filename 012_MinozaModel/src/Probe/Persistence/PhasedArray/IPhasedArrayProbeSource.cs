namespace Minoza.Model.Probe.Persistence.PhasedArray
{
    /// <summary>
    /// Provides an entry point to access phased array probe repositories.
    /// </summary>
    public interface IPhasedArrayProbeSource
    {
        /// <summary>
        /// Contains the phased array transducers repository.
        /// </summary>
        IPhasedArrayTransducerRepository TransducerRepository { get; }

        /// <summary>
        /// Contains the phased array wedges repository.
        /// </summary>
        IPhasedArrayWedgeRepository WedgeRepository { get; }
    }
}
