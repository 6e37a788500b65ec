// GENERATED, DO NOT EDIT!

using System;


namespace BusinessSetupHistory.V1_0R12.Setup.Conventional
{
	/// <summary>
	/// This File was created on 07/01/2020 15:07:05<br />
	/// Contains the description of the Formation laws. <br/>
	/// The beam current setup.
	/// </summary>
	public class ConventionalBeamSetup : IEquatable<ConventionalBeamSetup>
	{
		public double RefractedAngle;
		public double PrimaryOffset;
		public double SecondaryOffset;

		public bool Equals(ConventionalBeamSetup other)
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

      return (
	      RefractedAngle.Equals(other.RefractedAngle)
	      && PrimaryOffset.Equals(other.PrimaryOffset)
	      && SecondaryOffset.Equals(other.SecondaryOffset));
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as ConventionalBeamSetup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

	}
}
