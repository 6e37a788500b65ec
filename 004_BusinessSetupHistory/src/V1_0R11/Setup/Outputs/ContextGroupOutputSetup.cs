// GENERATED, DO NOT EDIT!

using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;


namespace BusinessSetupHistory.V1_0R11.Setup.Outputs
{
	/// <summary>
	/// This File was created on 07/01/2020 15:07:05<br />
	/// Contains the description of the Formation laws. <br/>
	/// Describe the Outputs.
	/// </summary>
	public class ContextGroupOutputSetup : IEquatable<ContextGroupOutputSetup>
	{
		public uint ID;
		public List<ContextOutputSetup> ContextOutputSetups = new List<ContextOutputSetup>();
		public double WedgeDelay;

		public void AddDefaultContext()
		{
			var context = NewContextOutputSetup();
			context.ID = ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
			ContextOutputSetups.Add(context);
		}

		public void AddCopyOf(ContextOutputSetup contextSetup)
		{
			var context = CreateCopyContextOutputSetup(contextSetup);
			context.ID = ContextOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
			ContextOutputSetups.Add(context);
		}

		protected virtual ContextOutputSetup NewContextOutputSetup() => new ContextOutputSetup();

		protected virtual ContextOutputSetup CreateCopyContextOutputSetup(ContextOutputSetup other) =>
			new ContextOutputSetup(other);


		public bool Equals(ContextGroupOutputSetup other)
		{
      if ( other == null )
			{
				return false;
			}

			// if they are the same reference
			if (ReferenceEquals(this, other))
			{
				return true;
			}

      if (!ContextOutputSetups.SequenceEqual(other.ContextOutputSetups))
      {
        return false;
      }
			
      return (
	      (ID == other.ID)
	      && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(WedgeDelay, other.WedgeDelay, 1e-14));
		}


		public override bool Equals(object other)
		{
			return Equals(other as ContextGroupOutputSetup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
