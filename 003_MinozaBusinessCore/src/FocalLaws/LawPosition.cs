/*
 * Immutable beam position of one focal law: refracted and skew angles, primary and secondary
 * offsets, and focusing depth. LawFileConverter supplies the offsets and depth in meters. Clone
 * returns an independent copy with the same values.
 */
namespace Minoza.BusinessCore.FocalLaws
{
    public class LawPosition
    {
        public double RefractedAngle { get; }
        public double BeamSkewAngle { get; }
        public double PrimaryOffset { get; }
        public double SecondaryOffset { get; }
        public double FocusingDepth { get; }

        public LawPosition(double refractedAngle, double beamSkewAngle, double primaryOffset, double secondaryOffset,
            double focusingDepth)
        {
            RefractedAngle = refractedAngle;
            BeamSkewAngle = beamSkewAngle;
            PrimaryOffset = primaryOffset;
            SecondaryOffset = secondaryOffset;
            FocusingDepth = focusingDepth;
        }

        public LawPosition Clone()
        {
            return new LawPosition(
                RefractedAngle,
                BeamSkewAngle,
                PrimaryOffset,
                SecondaryOffset,
                FocusingDepth
            );
        }
    }
}
