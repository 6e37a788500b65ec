/*
 * Carries a point in a volume as depth, index and scan doubles, all set together by the
 * constructor.
 */
namespace Minoza.Model.Data
{
    public struct VolumePosition
    {
        public double Depth;
        public double Index;
        public double Scan;

        public VolumePosition(double depth, double index, double scan)
        {
            Depth = depth;
            Index = index;
            Scan = scan;
        }
    }
}
