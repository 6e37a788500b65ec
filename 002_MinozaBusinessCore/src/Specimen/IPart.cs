using BaseUtil.Net.Value;
using FoundationCLI.Geometry3D;

namespace Minoza.BusinessCore.Specimen
{
    /// <summary>
    /// Defines a part of the specimen
    /// </summary>
    public interface IPart
    {
        /// <summary>
        /// Retrieves the depth of the deepest point of the part
        /// </summary>
        /// <remarks>
        /// There is no invalid state: one can always calculate a depth
        /// </remarks>
        double GetDepth();

        /// <summary>
        /// Retrieves a raw part description value of the left scan offset
        /// </summary>
        /// <remarks>
        /// Preferably a negative number
        /// </remarks>
        double GetMinimumScanOffset();

        /// <summary>
        /// Retrieves a raw part description value of the left index offset
        /// </summary>
        /// <remarks>
        /// Preferably a negative number
        /// </remarks>
        double GetMinimumIndexOffset();

        /// <summary>
        /// Retrieves a raw part description value of the right scan offset
        /// </summary>
        double GetMaximumScanOffset();

        /// <summary>
        /// Retrieves a raw part description value of the right index offset
        /// </summary>
        double GetMaximumIndexOffset();

        /// <summary>
        /// Retrieves a raw part description value of the index offset resolution
        /// </summary>
        double GetIndexOffsetResolution();

        /// <summary>
        /// Retrieves a raw part description value of the scan offset resolution
        /// </summary>
        double GetScanOffsetResolution();

        /// <summary>
        /// Returns the material class of the specimen
        /// </summary>
        IMaterialClass MaterialClass { get; }

        /// <summary>
        /// The shape of this part, in surfacic coordinates (distance consistent between origin and dependent point)
        /// </summary>
        IObservableValue<ISolid> Shape { get; }

        /// <summary>
        /// Returns volumic part centroid
        /// </summary>
        Point GetCentroid();
    }
}
