using Minoza.Model.Probe;
using System;

namespace Minoza.BusinessCore.Conventional
{
    /// <summary>
    /// A conventional rectangular probe element
    /// </summary>
    public interface IConventionalRectangularElement : IEquatable<IConventionalRectangularElement>
    {
        /// <summary>
        /// Length in meters
        /// </summary>
        double Length { get; }

        /// <summary>
        /// Width in meters
        /// </summary>
        double Width { get; }

        /// <summary>
        /// Element X center position in meters
        /// </summary>
        double ElementX { get; set; }

        /// <summary>
        /// Element Y center position in meters
        /// </summary>
        double ElementY { get; set; }

        /// <summary>
        /// Probe element 3D shape
        /// </summary>
        ITransformableSolid Shape { get; }
    }
}
