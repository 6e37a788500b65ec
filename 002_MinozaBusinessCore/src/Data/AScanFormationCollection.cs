using System.Collections.Generic;

namespace Minoza.BusinessCore.Data
{
	internal class AScanFormationCollection : List<AScanFormation>
	{
		/// <summary>
		/// Clones the all the AScanFormation items of this collection.
		/// </summary>
		/// <returns>A new AScanFormationCollection which is a clone of this one.</returns>
		public AScanFormationCollection Clone()
		{
			var clonedCollection = new AScanFormationCollection();

			foreach (AScanFormation formation in this)
			{
				// A deep copy, since each formation is cloned and not shared with the source.
				clonedCollection.Add(formation.Clone());
			}

			return clonedCollection;
		}

		public void SetMissedStatus(bool value)
		{
			foreach (AScanFormation formation in this)
			{
				formation.SetMissedStatus(value);
			}
		}
	}
}
