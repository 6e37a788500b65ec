using System;

namespace Minoza.BusinessCore.Conventional
{
    /// <summary>
    /// A conventional ultrasound transducer
    /// </summary>
    public interface IConventionalTransducer : ITransducer, IGeometricObject, IEquatable<IConventionalTransducer>
    {
        /// <summary>
        /// Gets the round element
        /// </summary>
        IConventionalRoundElement RoundElement { get; }

        /// <summary>
        /// Gets the rectangular element
        /// </summary>
        IConventionalRectangularElement RectangularElement { get; }

        /// <summary>
        /// <c>true</c> if unknown probe
        /// </summary>
        bool IsUnknown { get; }
    }
}
