// GENERATED, DO NOT EDIT!

using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R12.Setup.Outputs
{
	/// <summary>
	/// This File was created on 07/01/2020 15:07:05<br />
	/// Contains the description of the Formation laws. <br/>
	/// Describe the output.
	/// </summary>
	public class OutputSetup : IEquatable<OutputSetup>
	{
		public List<ContextGroupOutputSetup> ContextGroupOutputSetups = new List<ContextGroupOutputSetup>();

		public bool Equals(OutputSetup other)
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

			if (!ContextGroupOutputSetups.SequenceEqual(other.ContextGroupOutputSetups))
			{
				return false;
			}

			return true;
		}

		public override bool Equals(object other)
		{
			return Equals(other as OutputSetup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
