/*
 * Holds the acquisition settings of one capture set: identifier, analog gain, connector, pulse
 * width and frequency, pulser and receiver element lists, and an envelope flag. Context groups
 * refer to these through FullMatrixCaptureSettingsIdentifier, and the technology setup compares
 * lists of them in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R18.Setup.TotalFocusingMethod
{
	public class FullMatrixCaptureSettingsSetup : IEquatable<FullMatrixCaptureSettingsSetup>
	{
		public int Identifier;
		public double AnalogGain;
		public uint ConnectorIdentifier;
		public double PulseWidth;
		public double PulserFrequency;
		/// <summary>
		/// Pulsers and Receivers have no initializer, so either may be null; Equals handles that
		/// case.
		/// </summary>
		public List<int> Pulsers;
		public List<int> Receivers;
		public bool TFMEnvelopeEnabled;

		public bool Equals(FullMatrixCaptureSettingsSetup other)
		{
			if (other == null)
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}

			// Pulser and receiver element lists must match in order; two null lists match. Doubles
			// use the library's default tolerance.
			return Identifier == other.Identifier &&
				Comparison.AreApproximatelyEqual(AnalogGain, other.AnalogGain) &&
				ConnectorIdentifier == other.ConnectorIdentifier &&
				Comparison.AreApproximatelyEqual(PulseWidth, other.PulseWidth) &&
				Comparison.AreApproximatelyEqual(PulserFrequency, other.PulserFrequency) &&
				(Pulsers == other.Pulsers || (Pulsers != null && other.Pulsers != null && Pulsers.SequenceEqual(other.Pulsers))) &&
				(Receivers == other.Receivers || (Receivers != null && other.Receivers != null && Receivers.SequenceEqual(other.Receivers))) &&
				TFMEnvelopeEnabled == other.TFMEnvelopeEnabled;
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			// The exact runtime type check means an instance of a derived type never equals a base
			// instance here, even when the fields match.
			if (obj.GetType() != GetType()) return false;
			return Equals((FullMatrixCaptureSettingsSetup)obj);
		}

		public override int GetHashCode()
		{
			// Identifier is compared exactly in Equals, so equal objects always share this hash.
			return Identifier;
		}
	}
}
