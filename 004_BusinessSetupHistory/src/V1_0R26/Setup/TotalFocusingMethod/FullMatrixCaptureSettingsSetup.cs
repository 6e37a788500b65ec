using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R26.Setup.TotalFocusingMethod
{
	/// <summary>
	/// Full matrix capture settings for TFM inspections.
	/// </summary>
	public class FullMatrixCaptureSettingsSetup : IEquatable<FullMatrixCaptureSettingsSetup>
	{
		/// <summary>
		/// The identifier of this set of FMC settings.
		/// </summary>
		public int Identifier;
		/// <summary>
		/// The analog gain to apply to incoming (received) signals.
		/// </summary>
		public double AnalogGain;
		/// <summary>
		/// The connector index to use for this FMC.
		/// </summary>
		public uint ConnectorIdentifier;
		/// <summary>
		/// The pulse width to use when generating signals.
		/// </summary>
		public double PulseWidth;
		/// <summary>
		/// The frequency to use when generating signals.
		/// </summary>
		public double PulserFrequency;
		/// <summary>
		/// The list of pulsers.
		/// </summary>
		public List<int> Pulsers;
		/// <summary>
		/// The list of receivers.
		/// </summary>
		public List<int> Receivers;
		/// <summary>
		/// Boolean indicating whether the envelope is displayed for TFM channels for this FMC.
		/// </summary>
		public bool TFMEnvelopeEnabled;

		/// <summary>
		/// Checks that an instance of <see cref="FullMatrixCaptureSettingsSetup"/> is equal to this one on a per element basis.
		/// </summary>
		/// <param name="other">An instance of <see cref="FullMatrixCaptureSettingsSetup"/>.</param>
		/// <returns>true if other's variables are the same as this one's.</returns>
		public bool Equals(FullMatrixCaptureSettingsSetup other)
		{
			// A null argument never matches; the same instance always does.
			if (other == null)
				return false;
			if (ReferenceEquals(this, other))
				return true;
			// Pulsers and Receivers have no initializer; two null lists match, and a null list
			// never matches a non-null one. They are compared in order, so the same
			// elements reordered differ. AnalogGain, PulseWidth and PulserFrequency use the
			// default tolerance of Comparison.AreApproximatelyEqual.
			return Identifier == other.Identifier &&
				   Comparison.AreApproximatelyEqual(AnalogGain, other.AnalogGain) &&
				   ConnectorIdentifier == other.ConnectorIdentifier &&
				   Comparison.AreApproximatelyEqual(PulseWidth, other.PulseWidth) &&
				   Comparison.AreApproximatelyEqual(PulserFrequency, other.PulserFrequency) &&
				   (Pulsers == other.Pulsers || (Pulsers != null && other.Pulsers != null && Pulsers.SequenceEqual(other.Pulsers))) &&
				   (Receivers == other.Receivers || (Receivers != null && other.Receivers != null && Receivers.SequenceEqual(other.Receivers))) &&
				   TFMEnvelopeEnabled == other.TFMEnvelopeEnabled;
		}

		/// <summary>
		/// Indicates whether the current object is equal to another object.
		/// </summary>
		/// <param name="obj">An object to compare with this object.</param>
		/// <returns>true if the current object is equal to the other parameter;
		/// otherwise, false.</returns>
		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;
			if (ReferenceEquals(this, obj))
				return true;
			// The exact runtime type is required, so a derived instance never equals a base one.
			if (obj.GetType() != GetType())
				return false;
			return Equals((FullMatrixCaptureSettingsSetup)obj);
		}

		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		/// <returns>A hash code for the current <see cref="object"/>.</returns>
		public override int GetHashCode()
		{
			// Identifier is compared exactly in Equals, so equal settings always share a hash
			// code. Settings that differ only in other fields collide.
			return Identifier;
		}
	}
}
