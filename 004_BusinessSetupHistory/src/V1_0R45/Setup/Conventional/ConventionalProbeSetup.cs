using System;
using BusinessSetupHistory.V1_0R45.Setup.Enums;

namespace BusinessSetupHistory.V1_0R45.Setup.Conventional
{

	/// <summary>
	/// Holds a conventional probe: the transducer, the wedge, the configuration type and the
	/// integrated-wedge flag.
	/// </summary>
	public class ConventionalProbeSetup
		: IEquatable<ConventionalProbeSetup>
	{
		/// <summary>
		///     Gets or sets the setup for a conventional transducer.
		/// </summary>
		/// <value>
		///     The conventional transducer setup.
		/// </value>
		public ConventionalTransducerSetup Pulser;

		/// <summary>
		///     Gets or sets the setup for a conventional wedge.
		/// </summary>
		/// <value>
		///     The conventional wedge setup.
		/// </value>
		public ConventionalWedgeSetup Wedge;

		/// <summary>
		///     Gets or sets the type of the probe configuration.
		/// </summary>
		/// <value>
		///     The type of the probe configuration.
		/// </value>
		public ProbeConfigurationType ProbeConfigurationType;

		/// <summary>
		///     Gets or sets a value indicating whether this instance is integrated wedge.
		/// </summary>
		public bool IsIntegratedWedge;

		#region IEquatable<ConventionalProbeSetup> implementation
		public bool Equals(ConventionalProbeSetup other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			// Pulser and Wedge may be null. Two nulls match, but a null on one side only does not.
			// The enum and the flag must match exactly.
			return Equals(Pulser, other.Pulser)
				   && Equals(Wedge, other.Wedge)
				   && ProbeConfigurationType == other.ProbeConfigurationType
				&& IsIntegratedWedge == other.IsIntegratedWedge;
		}

		public override bool Equals(object other)
		{
			var otherSetup = other as ConventionalProbeSetup;
			return otherSetup != null && Equals(otherSetup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		#endregion
	}
}
