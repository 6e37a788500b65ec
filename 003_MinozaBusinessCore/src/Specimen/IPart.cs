/*
 * Common contract for specimen parts: material, observable solid shape, depth, scan and index
 * offset limits and resolutions, and a centroid. IPlate, IPipe, IBar and IWeld each extend it.
 */
using BaseUtil.Net.Value;
using FoundationCLI.Geometry3D;


namespace Minoza.BusinessCore.Specimen
{
    public interface IPart
    {
        IMaterialClass MaterialClass { get; }
        IObservableValue<ISolid> Shape { get; }

        double GetDepth();

        double GetMinimumScanOffset();
        double GetMinimumIndexOffset();
        double GetMaximumScanOffset();
        double GetMaximumIndexOffset();
        double GetIndexOffsetResolution();
        double GetScanOffsetResolution();

        Point GetCentroid();
    }
}
