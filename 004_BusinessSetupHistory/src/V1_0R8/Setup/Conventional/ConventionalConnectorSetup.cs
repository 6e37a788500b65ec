/*
 * Describes one connector with its pulser and receiver probes, pulser voltage, identifier and
 * pulser and receiver indices, and compares two connectors on every one of them.
 */
using System;
using BaseUtil.Net.Math;
using SetupHistoryConverter;

namespace BusinessSetupHistory.V1_0R8.Setup.Conventional;

[XmlImplementsMultiInheritance]
public class ConventionalConnectorSetup : IEquatable<ConventionalConnectorSetup>
{
    public uint Identifier;

    public ConventionalProbeSetup ProbePulser;

    public ConventionalProbeSetup ProbeReceiver;

    public double PulserVoltage;

    public uint PulserIndex;

    public uint ReceiverIndex;

    public bool Equals(ConventionalConnectorSetup other)
    {
        if (other == null)
        {
            return false;
        }

        if (ReferenceEquals(this, other))
        {
            return true;
        }

        // The probes go through the static object.Equals, so nulls on both sides match; otherwise
        // ConventionalProbeSetup.Equals decides. The voltage needs only agree within 1e-14.
        return Identifier == other.Identifier
               && Comparison.AreApproximatelyEqual(PulserVoltage, other.PulserVoltage, 1e-14)
               && Equals(ProbePulser, other.ProbePulser)
               && Equals(ProbeReceiver, other.ProbeReceiver)
               && PulserIndex == other.PulserIndex
               && ReceiverIndex == other.ReceiverIndex;
    }

    public override bool Equals(object other)
    {
        return Equals(other as ConventionalConnectorSetup);
    }

    public override int GetHashCode()
    {
        // Only the two indices feed the hash, and equal connectors always share them. For example,
        // PulserIndex 2 and ReceiverIndex 3 give 794 XOR 3 = 793.
        unchecked { return (PulserIndex.GetHashCode() * 397) ^ ReceiverIndex.GetHashCode(); }
    }
}
