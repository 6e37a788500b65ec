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

      // Pulsers and Receivers must be non-null on both sides, because SequenceEqual throws
      // ArgumentNullException on a null list. Their order matters.
      return Identifier == other.Identifier
             && Comparison.AreApproximatelyEqual(AnalogGain, other.AnalogGain)
             && ConnectorIdentifier == other.ConnectorIdentifier
             && Comparison.AreApproximatelyEqual(PulseWidth, other.PulseWidth)
             && Comparison.AreApproximatelyEqual(PulserFrequency, other.PulserFrequency)
             && Pulsers.SequenceEqual(other.Pulsers)
             && Receivers.SequenceEqual(other.Receivers)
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

      // Exact type check, so an instance of a derived type never equals a base instance here.
      return obj.GetType() == GetType() && Equals((FullMatrixCaptureSettingsSetup)obj);
    }

    public override int GetHashCode()
    {
      // Equal instances always share Identifier, so hashing on it alone stays consistent with
      // Equals.
      return Identifier;
    }
  }
}
