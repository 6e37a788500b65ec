/*
 * Holds only a focus depth and compares it approximately.
 */
using System;

namespace BusinessSetupHistory.V1_0R43.Setup.FocalLaws
{
	public class CustomBeamFormationSetup : IEquatable<CustomBeamFormationSetup>
	{
	    public double FocusDepth;

		/// <summary>
		/// FocusDepth uses the two-argument AreApproximatelyEqual overload, not the explicit 1e-14
		/// tolerance passed in the other setups.
		/// </summary>
		public bool Equals(CustomBeamFormationSetup other)
	    {
	        bool equals = true;

	        if (other == null)
	        {
	            return false;
	        }

	        if (ReferenceEquals(this, other))
	        {
	            return true;
	        }

	        equals &= BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth);

            return equals;
	    }

		public override bool Equals(object other)
		{
		    return Equals( other as CustomBeamFormationSetup );
		}

		public override int GetHashCode()
		{
			// A constant hash puts every instance in the same bucket, so equal instances always
			// share a hash whatever tolerance decided their equality.
			return 0;
		}
	}
}
