using System;
using Minoza.Model.Setup.Layout.NodeDefinitions;

namespace Minoza.Model.Setup.Layout
{
	/// <summary>
	/// Layouts in SepLayout's list must have a unique LayoutID! Replacing a Layout (in an operation) 
	/// e.g. (ExactlyOneScan to TwoHorizontalScans) must be done using a different LayoutID. 
	/// For equality the LayoutID is used to identify if two given LayoutDispositions are equal...
	/// </summary>
	public class LayoutDisposition : IEquatable<LayoutDisposition>
	{
		/// <summary>
		/// Must be unique within the list, because equality compares this value alone.
		/// </summary>
		public int LayoutID;
		public string DebugName;
		public LayoutItemDispositionSplit Split;
		public LayoutItemDispositionScan Scan;

		public bool Equals(LayoutDisposition other) // Can be considered "simplified equals" cause only layoutID is checked
		{
			if (other == null) return false; // if other is null, they are unequal for sure
			if (ReferenceEquals(this, other)) return true; // if references are equal, they have to be equal too

			// Split, Scan and DebugName are ignored, so a layout rebuilt under the same LayoutID
			// looks unchanged.
			return LayoutID == other.LayoutID;
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as LayoutDisposition);
		}

		public override int GetHashCode()
		{
			return LayoutID.GetHashCode();
		}
	}
}
