using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R44.Setup.Conventional
{
	/// <summary>
	///     This class hold a single connector for conventional probe. 
	/// </summary>
	public class ConventionalConnectorSetup
		: IEquatable<ConventionalConnectorSetup>
	{
		/// <summary>
		///     Gets or sets the identifier for Conventional connector.
		/// </summary>
		public uint Identifier;

		/// <summary>
		///     Gets or sets the probe setup for the Pulser.
		/// </summary>
		public ConventionalProbeSetup ProbePulser;

		/// <summary>
		///     Gets or sets the prob setup for the Receiver.
		/// </summary>
		public ConventionalProbeSetup ProbeReceiver;

		/// <summary>
		///     Gets or sets the pulser voltage.
		/// </summary>
		/// <value>
		///     The pulser voltage.
		/// </value>
		public double PulserVoltage;

		/// <summary>
		///     Gets or sets the index of the beginning of the used element on the pulser side.
		/// </summary>
		/// <value>
		///     The index of the pulser.
		/// </value>
		public uint PulserIndex;

		/// <summary>
		///     Gets or sets the end index of the used element on the receiver side.
		/// </summary>
		/// <value>
		///     The index of the receiver.
		/// </value>
		public uint ReceiverIndex;

		#region IEquatable<ConventionalConnectorSetup>

		public bool Equals(ConventionalConnectorSetup other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			// PulserVoltage allows 1e-14. The probe setups go through object.Equals, so two nulls
			// count as equal.
			return Identifier == other.Identifier
				&& Comparison.AreApproximatelyEqual(PulserVoltage, other.PulserVoltage, 1e-14) 
				&& Equals(ProbePulser, other.ProbePulser) 
				&& Equals(ProbeReceiver, other.ProbeReceiver)
				&& PulserIndex == other.PulserIndex 
				&& ReceiverIndex == other.ReceiverIndex;
		}

		public override bool Equals(object other)
		{
			var otherSetup = other as ConventionalConnectorSetup;
			return otherSetup != null && Equals(otherSetup);
		}

		public override int GetHashCode()
		{
			// Only exact-compared fields; PulserVoltage is compared approximately.
			unchecked { return ((int)PulserIndex * 397) ^ (int)ReceiverIndex; }
		}
		#endregion
	}
}
