using System;
using Math = BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R46.Setup.Enums;

namespace BusinessSetupHistory.V1_0R46.Setup.PhasedArray
{
	/// <summary>
	/// The setup of a Dual wedge
	/// </summary>
	public class PhasedArrayDualWedgeSetup : IEquatable<PhasedArrayDualWedgeSetup>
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
		/// Damping or notdd
		/// </summary>
		public bool Damping;

		/// <summary>
		/// The angle in degrees
		/// </summary>
		public double Angle;

		/// <summary>
		/// The roof angle in degrees
		/// </summary>
		public double RoofAngle;

		/// <summary>
		/// The squint angle in degrees
		/// </summary>
		public double SquintAngle;

		/// <summary>
		/// The height in mm
		/// </summary>
		public double Height;

		/// <summary>
		/// The length in mm
		/// </summary>
		public double Length;
		/// <summary>
		/// The width in mm
		/// </summary>
		public double Width;

		/// <summary>
		/// distance between the transducers
		/// </summary>
		public double TransducerSeparation;

		/// <summary>
		/// The configuration type
		/// </summary>
		public ProbeConfigurationType ConfigurationType;

		/// <summary>
		/// The velocity in m/s
		/// </summary>
		public double Velocity;

		/// <summary>
		/// The wedge offset
		/// </summary>
		public PhasedArrayWedgeOffsetSetup Offset;

		/// <summary>
		/// The diameter of the component part in mm for the specific configuration where the wedges joint the same component.
		/// </summary>
		public double PartDiameter;

		/// <summary>
		/// The orientation of the joint part : Lens or Body.
		/// </summary>
		public WedgePartType WedgePart;

		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		public bool Equals( PhasedArrayDualWedgeSetup other )
		{
			if( other == null )
			{
				return false; // Only the same type is equal => No need to test further
			}

			if( ReferenceEquals( this, other ) )
			{
				return true; // same reference is the same object => No need to test further
			}

			// The static Equals calls accept null strings and a null Offset, as long as both sides
			// are null. Every double compares within 1e-14, so a wedge read back with tiny
			// rounding differences still counts as equal. Damping, ConfigurationType and WedgePart
			// are boxed and compared by value.
			return Equals( Model, other.Model ) &&
			       Equals( Serie, other.Serie ) &&
			       Equals( SerialNumber, other.SerialNumber ) &&
			       Equals( Damping, other.Damping ) &&
			       Math.Comparison.AreApproximatelyEqual( Angle, other.Angle, 1e-14 ) &&
			       Math.Comparison.AreApproximatelyEqual( RoofAngle, other.RoofAngle, 1e-14 ) &&
			       Math.Comparison.AreApproximatelyEqual( SquintAngle, other.SquintAngle, 1e-14 ) &&
			       Math.Comparison.AreApproximatelyEqual( Height, other.Height, 1e-14 ) &&
			       Math.Comparison.AreApproximatelyEqual( Length, other.Length, 1e-14 ) &&
			       Math.Comparison.AreApproximatelyEqual( Width, other.Width, 1e-14 ) &&
			       Math.Comparison.AreApproximatelyEqual( TransducerSeparation, other.TransducerSeparation, 1e-14 ) &&
			       Math.Comparison.AreApproximatelyEqual( Velocity, other.Velocity, 1e-14 ) &&
			       Math.Comparison.AreApproximatelyEqual( PartDiameter, other.PartDiameter, 1e-14 ) &&
			       Equals( ConfigurationType, other.ConfigurationType ) &&
			       Equals( WedgePart, other.WedgePart ) &&
			       Equals( Offset, other.Offset );
		}

		public override bool Equals( object obj )
		{
			// A null or unrelated object fails the as-cast and yields false, without reaching the
			// field checks.
			PhasedArrayDualWedgeSetup otherInMemory = obj as PhasedArrayDualWedgeSetup;
			return otherInMemory != null && Equals( otherInMemory );
		}

		#region -GetHashCode
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		#endregion
	}
}
