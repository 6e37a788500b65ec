using System;
using System.Collections.Generic;
using System.Linq;
using Math = BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R46.Setup.PhasedArray
{
	/// <summary>
	/// setup of the Phased Array technology
	/// </summary>
	public class PhasedArrayTechnologySetup : IEquatable<PhasedArrayTechnologySetup>
	{
		/// <summary>
		/// The connectors
		/// </summary>
		public List<PhasedArrayConnectorSetup> Connectors;

		/// <summary>
		/// The pulser voltage
		/// </summary>
		public double PulserVoltage;


		public PhasedArrayTechnologySetup()
		{
			// Connectors is created here so Equals can call SequenceEqual without a null check. A
			// null assigned later makes Equals throw.
			Connectors = new List<PhasedArrayConnectorSetup>();
		}

		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		/// <param name="other">The object to compare with the current object.</param>
		public bool Equals( PhasedArrayTechnologySetup other )
		{
			if( other == null )
			{
				return false; 
			}

			if( ReferenceEquals( this, other ) )
			{
				return true; 
			}

			// PulserVoltage compares within 1e-14. Connectors must match one to one, in order.
			return Math.Comparison.AreApproximatelyEqual( PulserVoltage, other.PulserVoltage, 1e-14 ) &&
			       ( ( Connectors.SequenceEqual( other.Connectors ) ) );
		}

		public override bool Equals( object other )
		{
			return Equals( other as PhasedArrayTechnologySetup );
		}

		public override int GetHashCode()
		{
			return 0; //unused
		}
	}
}
