// GENERATED, DO NOT EDIT!
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R11.Setup.PhasedArray
{
	/// <summary>
	/// This File was created on 07/01/2020 15:07:05<br />
	/// The Technology current setup.<br />
	/// </summary>
	public class PhasedArrayTechnologySetup : IEquatable<PhasedArrayTechnologySetup>
	{
		public List<PhasedArrayConnectorSetup> Connectors;

		public PhasedArrayTechnologySetup()
		{
			Connectors = new List<PhasedArrayConnectorSetup>();
		}

		public bool Equals(PhasedArrayTechnologySetup other)
		{
			if (other == null)
			{
				return false;
			}

			// if they are the same reference
			if (ReferenceEquals(this, other))
			{
				return true;
			}

			return Connectors.SequenceEqual(other.Connectors);
		}


		public override bool Equals(object other)
		{
			return Equals(other as PhasedArrayTechnologySetup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
