using System;
using System.Collections.Generic;
using BusinessSetupHistory.V1_0R46.Setup.Outputs;

namespace BusinessSetupHistory.V1_0R46.Setup.TotalFocusingMethod
{
	/// <summary>
	/// VSA law Setup
	/// </summary>
	public class VsaLawSetup : IEquatable<VsaLawSetup>
	{
		/// <summary>
		/// List of Element output setup
		/// </summary>
		public List<ElementOutputSetup> ElementsOutputSetup;

		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		/// <param name="other">The object to compare with the current object.</param>
		public bool Equals( VsaLawSetup other )
		{
			if( other == null )
			{
				return false; // Only the same type is equal => No need to test further
			}

			if( ReferenceEquals( this, other ) )
			{
				return true; // same reference is the same object => No need to test further
			}

			// A law with no outputs counts as equal to any law. See the helper below.
			return IsVsaLawSetupEquals( ElementsOutputSetup, other.ElementsOutputSetup );
		}

		public override bool Equals( object obj )
		{
			if( obj == null )
			{
				return false; // Only the same type is equal
			}

			if( ReferenceEquals( this, obj ) )
			{
				return true; // same reference is the same object
			}

			if( obj.GetType() != GetType() )
			{
				return false; // only the same type is equal
			}

			return Equals( (VsaLawSetup)obj );
		}

		public override int GetHashCode()
		{
			// The lenient rule lets lists of different length be equal, so no field can feed the
			// hash without breaking the match with Equals.
			return 0;
		}

		/// <summary>
		/// Clone this instance
		/// </summary>
		/// <returns></returns>
		public VsaLawSetup Clone()
		{
			// The clone gets its own list, but that list holds the same ElementOutputSetup
			// instances as this law. A null list stays null.
			var clone = new VsaLawSetup();
			if (ElementsOutputSetup != null)
			{
				clone.ElementsOutputSetup = new List<ElementOutputSetup>();
				clone.ElementsOutputSetup.AddRange(ElementsOutputSetup);
			}
			return clone;
		}

		private static bool IsVsaLawSetupEquals( List<ElementOutputSetup> elementsOutputSetup1, List<ElementOutputSetup> elementsOutputSetup2 )
		{
			// A null or empty list on either side matches anything. Example: an empty list equals
			// a list of three outputs, but lists of one and of two outputs differ.
			if( elementsOutputSetup1 == null || elementsOutputSetup1.Count == 0 || elementsOutputSetup2 == null || elementsOutputSetup2.Count == 0 )
			{
				return true;
			}

			if( elementsOutputSetup1.Count != elementsOutputSetup2.Count )
			{
				return false;
			}

			// Outputs compare by position, so the same outputs in another order differ.
			for( var elementId = 0; elementId < elementsOutputSetup1.Count; elementId++ )
			{
				ElementOutputSetup elementOutputSetup1 = elementsOutputSetup1[elementId];
				ElementOutputSetup elementOutputSetup2 = elementsOutputSetup2[elementId];

				if( !elementOutputSetup1.Equals( elementOutputSetup2 ) )
				{
					return false;
				}
			}

			return true;
		}
	}
}
