/*
 * Holds a connector id, two assembly flags and a leg count, with field-wise equality and a Clone.
 * Every field is a value type, so the copy is fully independent of the source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using ModelSetupHistory.V1_0R21.Setup;
using ModelSetupHistory.V1_0R21.Setup.Layout;
using ModelSetupHistory.V1_0R21.Setup.Enums;
using ModelSetupHistory.V1_0R21.Setup.Layout.Scan.Descriptors;
using BaseUtil.Net.Math;

namespace ModelSetupHistory.V1_0R21.Setup
{
	public class ProbeAssemblySetup
	{
		public int ConnectorIdentifier;
		public bool ProbeAssemblyHasReceiver;
		public bool ProbeAssemblyIsCentered;
		public int LegCount;

		public bool Equals(ProbeAssemblySetup other)
		{
			if (other == null)
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}

			// All four fields must match exactly. For example, LegCount 2 against 3 is unequal
			// even when the connector is the same.
			return ConnectorIdentifier == other.ConnectorIdentifier &&
				   ProbeAssemblyHasReceiver == other.ProbeAssemblyHasReceiver &&
				   ProbeAssemblyIsCentered == other.ProbeAssemblyIsCentered &&
				   LegCount == other.LegCount;
		}


		public override bool Equals(object other)
		{
			// An argument that is not a ProbeAssemblySetup turns into null and compares unequal.
			return Equals(other as ProbeAssemblySetup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public ProbeAssemblySetup Clone()
		{
			return new ProbeAssemblySetup
			{
				ConnectorIdentifier = ConnectorIdentifier,
				ProbeAssemblyHasReceiver = ProbeAssemblyHasReceiver,
				ProbeAssemblyIsCentered = ProbeAssemblyIsCentered,
				LegCount = LegCount
			};
		}
	}
}
