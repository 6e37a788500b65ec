namespace Minoza.BusinessCore.Conventional
{
    /// <summary>
    /// Interface to implement by builders that create contact probes (transducer only).
    /// </summary>
    public interface IConventionalContactProbeBuilder
    {
		/// <summary>
		/// Gets the builder for the transducer.
		/// </summary>
		IConventionalTransducerBuilder TransducerBuilder { get; }

		/// <summary>
		/// Gets the builder for the wedge.
		/// </summary>
		IConventionalWedgeBuilder WedgeBuilder { get; }

		/// <summary>
		/// Resets accessors to their initial values.
		/// </summary>
		void Reset();

		/// <summary>
		/// Initializes properties with the provided probe's values.
		/// </summary>
		void Initialize(IConventionalProbe probe);

		/// <summary>
		/// Initializes properties with the provided transducer's values.
		/// </summary>
		void Initialize(IConventionalTransducer transducer);

        /// <summary>
        /// Builds a new IConventionalProbe from the validations done by each accessor.
        /// </summary>
        ConventionalProbe BuildResult();
	}
}
