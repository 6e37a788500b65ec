using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R26.Setup.TotalFocusingMethod
{
	/// <summary>
	/// Setups used for the Full matrix capture technology.
	/// </summary>
	public class FullMatrixCaptureTechnologySetup : IEquatable<FullMatrixCaptureTechnologySetup>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FullMatrixCaptureTechnologySetup"/> class.
		/// </summary>
		public FullMatrixCaptureTechnologySetup()
		{
			// Both lists start empty so Equals can call SequenceEqual on a new instance. Setting
			// either one to null later makes Equals throw.
			SettingsSetups = new List<FullMatrixCaptureSettingsSetup>();
			ContextGroupSetups = new List<TotalFocusingMethodContextGroupSetups>();
		}

		/// <summary>
		/// The list of the FMC settings.
		/// </summary>
		public List<FullMatrixCaptureSettingsSetup> SettingsSetups;
		/// <summary>
		/// The list of the TFM context group setups.
		/// </summary>
		public List<TotalFocusingMethodContextGroupSetups> ContextGroupSetups;

		/// <summary>
		/// Tests if this <see cref="FullMatrixCaptureTechnologySetup"/> is the same as another one on a per
		/// element basis.
		/// </summary>
		/// <param name="other">An instance of a <see cref="FullMatrixCaptureTechnologySetup"/>.</param>
		/// <returns>true if the other <see cref="FullMatrixCaptureTechnologySetup"/> is equal to this one.</returns>
		public bool Equals(FullMatrixCaptureTechnologySetup other)
		{
			if (other == null)
				return false;
			if (ReferenceEquals(this, other))
				return true;
			// Both lists are compared in stored order using each element's own equality, so
			// reordering settings or context groups counts as a change.
			return SettingsSetups.SequenceEqual(other.SettingsSetups) &&
				   ContextGroupSetups.SequenceEqual(other.ContextGroupSetups);
		}

		/// <summary>
		/// Indicates whether the current object is equal to another object.
		/// </summary>
		/// <param name="obj">An object to compare with this object.</param>
		/// <returns>true if the current object is equal to the other parameter;
		/// otherwise, false.</returns>
		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;
			if (ReferenceEquals(this, obj))
				return true;
			// The exact runtime type is required, so a derived instance never equals a base one.
			if (obj.GetType() != GetType())
				return false;
			return Equals((FullMatrixCaptureTechnologySetup)obj);
		}

		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		/// <returns>A hash code for the current <see cref="object"/>.</returns>
		public override int GetHashCode()
		{
			unchecked { return ((SettingsSetups == null ? 0 : SettingsSetups.Count) * 397) ^ (ContextGroupSetups == null ? 0 : ContextGroupSetups.Count); }
		}
	}
}
