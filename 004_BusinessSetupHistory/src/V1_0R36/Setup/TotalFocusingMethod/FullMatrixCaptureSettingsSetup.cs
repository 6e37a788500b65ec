/*
 * Holds the full matrix capture acquisition settings for one connector: an identifier, analog
 * gain, pulse width, pulser frequency, pulser and receiver lists, an envelope flag and a transmit
 * sparsity type. Equals compares the integers, flags and enums exactly and the three doubles
 * through Comparison.AreApproximatelyEqual. The object overload accepts only the exact runtime
 * type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R36.Setup.Enums;

namespace BusinessSetupHistory.V1_0R36.Setup.TotalFocusingMethod
{
  public class FullMatrixCaptureSettingsSetup : IEquatable<FullMatrixCaptureSettingsSetup>
  {
    public int Identifier;
    public double AnalogGain;

    public uint ConnectorIdentifier;
    public double PulseWidth;
    public double PulserFrequency;
    public List<int> Pulsers;
    public List<int> Receivers;

    public bool TFMEnvelopeEnabled;
    public TxMatrixSparsityType TxMatrixSparsity;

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

      // Pulsers and Receivers match when both are null and differ when only one is null.
      // Their order matters.
      return Identifier == other.Identifier
             && Comparison.AreApproximatelyEqual(AnalogGain, other.AnalogGain)
             && ConnectorIdentifier == other.ConnectorIdentifier
             && Comparison.AreApproximatelyEqual(PulseWidth, other.PulseWidth)
             && Comparison.AreApproximatelyEqual(PulserFrequency, other.PulserFrequency)
             && (Pulsers == other.Pulsers || (Pulsers != null && other.Pulsers != null && Pulsers.SequenceEqual(other.Pulsers)))
             && (Receivers == other.Receivers || (Receivers != null && other.Receivers != null && Receivers.SequenceEqual(other.Receivers)))
             && TFMEnvelopeEnabled == other.TFMEnvelopeEnabled
             && TxMatrixSparsity == other.TxMatrixSparsity;
    }

    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj))
      {
        return false;
      }

      if (ReferenceEquals(this, obj))
      {
        return true;
      }

      // Requiring equal GetType results rejects subclasses, unlike an as cast, which keeps the
      // comparison symmetric.
      return obj.GetType() == GetType() && Equals((FullMatrixCaptureSettingsSetup)obj);
    }

    public override int GetHashCode()
    {
      // Identifier is compared exactly in Equals, so equal instances always share this hash even
      // though the doubles are compared within a tolerance.
      return Identifier;
    }
  }
}
