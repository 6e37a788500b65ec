using System;
using System.Collections.Generic;
using System.Linq;
using Math = BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R46.Setup.Enums;

namespace BusinessSetupHistory.V1_0R46.Setup.PhasedArray
{
	/// <summary>
	/// The setup of a transducer
	/// </summary>
	public class PhasedArrayTransducerSetup : IEquatable<PhasedArrayTransducerSetup>
	{
		/// <summary>
		/// The model
		/// </summary>
		public string Model;

		/// <summary>
		/// The serie
		/// </summary>
		public string Serie;

		/// <summary>
		/// The serial number
		/// </summary>
		public string SerialNumber;

		/// <summary>
		/// The programming date of the probe
		/// </summary>
		public DateTime ProgrammationDate;

		/// <summary>
		/// The frequency in MHz
		/// </summary>
		public double Frequency;

		/// <summary>
		/// The layout setup of the primary axis
		/// </summary>
		public PhasedArrayAxisLayoutSetup PrimaryAxis;

		/// <summary>
		/// The secondary setup of the primary axis
		/// </summary>
		public PhasedArrayAxisLayoutSetup SecondaryAxis;

		/// <summary>
		/// The elements
		/// </summary>
		public List<PhasedArrayElementSetup> Elements;
		
		/// <summary>
		/// The elevation in mm
		/// </summary>
		public double Elevation;

		/// <summary>
		/// The housing
		/// </summary>
		public string Housing;

		/// <summary>
		/// The configuration type
		/// </summary>
		public ProbeConfigurationType ProbeConfigurationType;

		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		public bool Equals( PhasedArrayTransducerSetup other )
		{
			if( other == null )
			{
				return false; // Only the same type is equal => No need to test further
			}

			if( ReferenceEquals( this, other ) )
			{
				return true; // same reference is the same object => No need to test further
			}

			// Model, Serie and Elements may be null on either side; two nulls count as equal.
			// SerialNumber and Housing may be null on either side. ProgrammationDate must match
			// exactly to the tick, and elements compare in order.
			return string.Equals( Model, other.Model ) &&
			       string.Equals( Serie, other.Serie ) &&
			       Equals( SerialNumber, other.SerialNumber ) &&
			       ProgrammationDate.Equals( other.ProgrammationDate ) &&
			       Math.Comparison.AreApproximatelyEqual( Frequency, other.Frequency, 1e-14 ) &&
			       Equals( PrimaryAxis, other.PrimaryAxis ) &&
			       Equals( SecondaryAxis, other.SecondaryAxis ) &&
			       ( ReferenceEquals( Elements, other.Elements ) || ( Elements != null && other.Elements != null && Elements.SequenceEqual( other.Elements ) ) ) &&
			       Math.Comparison.AreApproximatelyEqual( Elevation, other.Elevation, 1e-14 ) &&
			       ProbeConfigurationType == other.ProbeConfigurationType &&
			       string.Equals(Housing, other.Housing);
		}

		public override bool Equals( object obj )
		{
			// A null or unrelated object fails the as-cast and yields false.
			PhasedArrayTransducerSetup otherInMemory = obj as PhasedArrayTransducerSetup;
			return otherInMemory != null && Equals( otherInMemory );
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
