/*
 * Holds two double distances used for Tofd formation. Equals compares them within a tolerance
 * rather than exactly, and Clone copies both values.
 */
namespace ModelSetupHistory.V1_0R19.Setup
{
	using System;
	using BaseUtil.Net.Math;

	public class FormationSetup : IEquatable<FormationSetup>
	{
		public double TofdTargetEntryPointDistance;
		public double TofdTargetBackwallDistance;

		public bool Equals(FormationSetup other)
		{
			if (other == null)
				return false;

			// Each distance is checked with Comparison.AreApproximatelyEqual using
			// ModelSetup.DoublePrecision as the tolerance. Both checks must pass.
			return Comparison.AreApproximatelyEqual(TofdTargetEntryPointDistance, other.TofdTargetEntryPointDistance, ModelSetup.DoublePrecision) &&
			       Comparison.AreApproximatelyEqual(TofdTargetBackwallDistance, other.TofdTargetBackwallDistance, ModelSetup.DoublePrecision);
		}

		public FormationSetup Clone()
		{
			return new FormationSetup
			{
				TofdTargetEntryPointDistance = TofdTargetEntryPointDistance,
				TofdTargetBackwallDistance = TofdTargetBackwallDistance
			};
		}
	}
}
