/*
 * Stores the five numbers that place a single focal law: refracted angle, skew angle, primary and
 * secondary offsets, and focusing depth. All are read-only after construction.
 */
namespace Minoza.BusinessCore.FocalLaws
{
	public class LawPosition
	{
		public LawPosition(double refractedAngle, double beamSkewAngle, double primaryOffset, double secondaryOffset,
						   double focusingDepth)
		{
			this.RefractedAngle = refractedAngle;
			this.BeamSkewAngle = beamSkewAngle;
			this.PrimaryOffset = primaryOffset;
			this.SecondaryOffset = secondaryOffset;
			this.FocusingDepth = focusingDepth;
		}

		public double RefractedAngle { get; }

		public double BeamSkewAngle { get; }

		public double PrimaryOffset { get; }
		
		public double SecondaryOffset { get; }

		public double FocusingDepth { get; }

		/// <summary>
		/// Returns a separate instance holding the same five values; no other state exists to copy.
		/// </summary>
		public LawPosition Clone()
		{
			return new LawPosition(this.RefractedAngle,
								   this.BeamSkewAngle,
								   this.PrimaryOffset,
								   this.SecondaryOffset,
								   this.FocusingDepth);
		}
	}
}
