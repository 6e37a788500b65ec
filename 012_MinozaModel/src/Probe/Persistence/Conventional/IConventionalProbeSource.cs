namespace Minoza.Model.Probe.Persistence.Conventional
{
    /// <summary>
    /// Provides an entry point to access conventional probe repositories.
    /// </summary>
    public interface IConventionalProbeSource
    {
        /// <summary>
        /// Contains the conventional transducers repository.
        /// </summary>
        IConventionalTransducerRepository TransducerRepository { get; }

        /// <summary>
        /// Contains the conventional wedges repository.
        /// </summary>
        IConventionalWedgeRepository WedgeRepository { get; }
    }
}
