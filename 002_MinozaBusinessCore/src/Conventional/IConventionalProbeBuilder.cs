using BaseUtil.Net.Value;
using Minoza.Model.Probe;

namespace Minoza.BusinessCore.Conventional
{
	/// <summary>
	/// Interface to implement by builders that create combined probes (transducer + wedge).
	/// </summary>
    public interface IConventionalProbeBuilder
    {
		/// <summary>
		/// Gets the type of probe expected to be built. A single element contact probe using the integrated wedge 
		/// or a dual element probe (transmitter and receiver).
		/// </summary>
		IChoiceValue<ProbeConfigurationType> Type { get; }
		
		/// <summary>
		/// Gets value indicating whether the wedge is integrated.
		/// </summary>
		IObservableValue<bool> IsIntegratedWedge { get; }

		/// <summary>
		/// Gets the builder for the pulser transducer.
		/// </summary>
		IConventionalTransducerBuilder PulserTransducerBuilder { get; }
		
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
        void Initialize(IConventionalTransducer pulser);

		/// <summary>
		/// Initializes properties with the provided transducer's and wedge's values.
		/// </summary>
		void Initialize(IConventionalTransducer pulser, IConventionalWedge wedge);

		/// <summary>
		/// Builds a new IConventionalProbe from the validations done by each accessor.
		/// </summary>
        ConventionalProbe BuildResult();
	}
}
