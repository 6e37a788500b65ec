using Minoza.Model.Probe;
using System;

namespace Minoza.BusinessCore.Conventional
{
    /// <summary>
    /// A conventional round probe element
    /// </summary>
    public interface IConventionalRoundElement : IEquatable<IConventionalRoundElement>
    {
        /// <summary>
        /// Diameter in meters
        /// </summary>
        double Diameter { get; }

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
